/*
 * Turns raw keyboard callbacks into first-person actions for an IPcFpsControlsAdapter. Key down
 * and key up events trigger jump, use and attack at once. Held movement keys and Shift only
 * accumulate into _moveDirection and _runMode. AllDataSent then sends the combined, normalized
 * direction and the run flag once and clears both for the next pass. Input is ignored until P
 * turns _enabled on and an adapter has been connected through ConnectToFpsControls.
 */
using CoreScripts.InputManagement.ConcreteInputControllers;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls
{
    public class PcFpsControls : IKeyboardCommandsAdapter
    {
        private IPcFpsControlsAdapter _controlsAdapter;
        private Vector2 _moveDirection;
        private bool _runMode;

        /// <summary>
        /// Starts false, so no input reaches the adapter until P is pressed once; a second P turns
        /// it off again.
        /// </summary>
        private bool _enabled;

        public PcFpsControls()
        {
        }

        public void ConnectToFpsControls(IPcFpsControlsAdapter controlsAdapter)
        {
            _controlsAdapter = controlsAdapter;
        }


        public void OnKeyboardKeyDown(KeyCode keyCode)
        {
            // P is checked before the enabled and adapter guard, so it toggles even when no
            // adapter is connected.
            if (keyCode == KeyCode.P)
            {
                _enabled = !_enabled;
                return;
            }

            if (!_enabled || _controlsAdapter == null)
            {
                return;
            }

            if (keyCode == KeyCode.Space)
            {
                OnJumpClicked();
            }
            else if (keyCode == KeyCode.E)
            {
                OnUseStateChanged(true);
            }
            else if (keyCode == KeyCode.Q)
            {
                OnAttackStateChanged(true);
            }
        }

        public void OnKeyboardKeyUp(KeyCode keyCode)
        {
            if (!_enabled || _controlsAdapter == null)
            {
                return;
            }

            if (keyCode == KeyCode.Q)
            {
                OnAttackStateChanged(false);
            }
            else if (keyCode == KeyCode.E)
            {
                OnUseStateChanged(false);
            }
        }

        /// <summary>
        /// Called once per held key per pass; each key adds its direction.
        /// </summary>
        public void OnKeyboardKeyStayPressed(KeyCode keyCode)
        {
            if (!_enabled || _controlsAdapter == null)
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
            else if (keyCode == KeyCode.LeftShift)
            {
                _runMode = true;
            }
        }

        private void OnAttackStateChanged(bool pressed)
        {
            _controlsAdapter.AttackState(pressed);
        }

        private void OnJumpClicked()
        {
            _controlsAdapter.OnJumpClicked();
        }

        private void OnUseStateChanged(bool pressed)
        {
            _controlsAdapter.UseState(pressed);
        }

        public void AllDataSent()
        {
            if (!_enabled || _controlsAdapter == null)
            {
                return;
            }

            // W with S cancels to zero, which is sent as it is. W with D gives (1, 1), which is
            // normalized to about (0.707, 0.707), so diagonal input has the same length as a
            // single key.
            if (_moveDirection != Vector2.zero)
            {
                _moveDirection.Normalize();
            }

            _controlsAdapter.UpdateMovement(_moveDirection);
            // Both accumulators reset after sending, so a key or Shift must be reported again in
            // the next pass to keep moving or running.
            _moveDirection = Vector2.zero;

            _controlsAdapter.RunState(_runMode);
            _runMode = false;
        }
    }
}
