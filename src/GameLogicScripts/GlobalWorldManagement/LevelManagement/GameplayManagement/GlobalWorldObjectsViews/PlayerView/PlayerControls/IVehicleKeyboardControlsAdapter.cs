/*
 * Receives control data as a Vector2, plus an exit request that takes no arguments.
 */
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls
{
    public interface IVehicleKeyboardControlsAdapter
    {
        void ControlsDataUpdate(Vector2 controlsData);

        void ExitVehicle();
    }
}
