/*
 * Receives control input: a Vector2 movement direction, on/off flags for run, attack and use, and
 * a jump click that takes no arguments.
 */
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls
{
    public interface IPcFpsControlsAdapter
    {
        void UpdateMovement(Vector2 moveDirection);

        void RunState(bool runState);
        void AttackState(bool attackState);
        void UseState(bool useState);

        void OnJumpClicked();
    }
}
