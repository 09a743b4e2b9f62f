/*
 * Turns keyboard callbacks into vehicle controls for an IVehicleKeyboardControlsAdapter connected
 * through Connect. Pressing E asks the adapter to exit the vehicle. Held W, S, A and D accumulate
 * into _moveDirection, and AllDataSent passes that sum on and clears it. Unlike PcFpsControls,
 * this class has no enable toggle, and it sends the direction unnormalized.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.InputManagement.ConcreteInputControllers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls
{
    public class VehicleKeyboardController : IKeyboardCommandsAdapter
    {
        private IVehicleKeyboardControlsAdapter _controlsAdapter;
        /// <summary>
        /// Summed per pass, so W with D gives (1, 1) with a length of about 1.41, and W with S
        /// cancels to zero.
        /// </summary>
        private Vector2 _moveDirection = Vector2.zero;

        public VehicleKeyboardController()
        {
        }

        public void Connect(IVehicleKeyboardControlsAdapter controlsAdapter)
        {
            _controlsAdapter = controlsAdapter;
        }

        public void OnKeyboardKeyDown(KeyCode keyCode)
        {
            if (_controlsAdapter == null)
            {
                return;
            }

            if (keyCode == KeyCode.E)
            {
                ExitVehicle();
            }
        }

        public void OnKeyboardKeyUp(KeyCode keyCode)
        {
            if (_controlsAdapter == null)
            {
                return;
            }
        }

        public void OnKeyboardKeyStayPressed(KeyCode keyCode)
        {
            if (_controlsAdapter == null)
            {
                return;
            }

            if (keyCode == KeyCode.W)
            {
                _moveDirection += Vector2.up;
            }
            else if (keyCode == KeyCode.S)
            {
                _moveDirection += Vector2.down;
            }
            else if (keyCode == KeyCode.A)
            {
                _moveDirection += Vector2.left;
            }
            else if (keyCode == KeyCode.D)
            {
                _moveDirection += Vector2.right;
            }
        }

        public void AllDataSent()
        {
            // Expects an adapter to be connected before it runs. The reset afterwards means each
            // pass starts from zero.
            _controlsAdapter.ControlsDataUpdate(_moveDirection);
            _moveDirection = Vector2.zero;
        }

        private void ExitVehicle()
        {
            _controlsAdapter.ExitVehicle();
        }
    }
}
