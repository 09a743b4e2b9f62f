/*
 * Polls the gamepad buttons and sticks through Unity's legacy Input axes named "Joystick ..." and
 * forwards the results to an IGamePadCommandsAdapter. Each button reports true on the frame it
 * goes down and false on the frame it comes up. A stick is reported only when its filtered value
 * changes from the previous frame. Nothing is read until ConnectToGamepad supplies an adapter. The
 * axis and button names must be defined in the project's input settings.
 */
namespace CoreScripts.InputManagement.ConcreteInputControllers
{
    using System;
    using UnityEngine;

    public class GamepadInputController
    {
        private GamepadStickInfo _leftStick;
        private GamepadStickInfo _rightStick;

        private Vector2 _leftStickAxisValue;
        private Vector2 _rightStickAxisValue;
        /// <summary>
        /// Dead zone applied to each axis on its own: a reading with absolute value at or below
        /// 0.01 counts as 0. For example, a raw value of (0.005, 0.4) becomes (0, 0.4).
        /// </summary>
        private const float _stickMoveTreshold = 0.01f;

        private IGamePadCommandsAdapter _commandsAdapter;

        public GamepadInputController()
        {
            _leftStick = new GamepadStickInfo(GamepadStickType.Left);
            _rightStick = new GamepadStickInfo(GamepadStickType.Right);
        }

        public void ConnectToGamepad(IGamePadCommandsAdapter commandsAdapter)
        {
            _commandsAdapter = commandsAdapter;
        }

        public void ManualUpdate(float deltaTime)
        {
            if (_commandsAdapter == null)
                return;

            // Because of the else-if, only the press is reported when a button goes down and up in
            // the same frame. The same applies to each button below.
            if (Input.GetButtonDown("Joystick A"))
            {
                _commandsAdapter.OnAButtonPressed(true);
            }
            else if (Input.GetButtonUp("Joystick A"))
            {
                _commandsAdapter.OnAButtonPressed(false);
            }

            if (Input.GetButtonDown("Joystick B"))
            {
                _commandsAdapter.OnBButtonPressed(true);
            }
            else if (Input.GetButtonUp("Joystick B"))
            {
                _commandsAdapter.OnBButtonPressed(false);
            }

            if (Input.GetButtonDown("Joystick X"))
            {
                _commandsAdapter.OnXButtonPressed(true);
            }
            else if (Input.GetButtonUp("Joystick X"))
            {
                _commandsAdapter.OnXButtonPressed(false);
            }
            
            if (Input.GetButtonDown("Joystick Y"))
            {
                _commandsAdapter.OnYButtonPressed(true);
            }
            else if (Input.GetButtonUp("Joystick Y"))
            {
                _commandsAdapter.OnYButtonPressed(false);
            }
            

            // Sticks are handled after the buttons, so in each frame the adapter receives button
            // events before stick changes.
            UpdateAxisData();
        }

        private void UpdateAxisData()
        {
            // Values are reset every frame, so a stick that returns to the dead zone reads exactly
            // zero rather than keeping its last value.
            _leftStickAxisValue = Vector2.zero;
            _rightStickAxisValue = Vector2.zero;


            if (Math.Abs(Input.GetAxis("Joystick Horizontal 1")) > _stickMoveTreshold)
            {
                _leftStickAxisValue.x = Input.GetAxis("Joystick Horizontal 1");
            }

            if (Math.Abs(Input.GetAxis("Joystick Vertical 1")) > _stickMoveTreshold)
            {
                _leftStickAxisValue.y = Input.GetAxis("Joystick Vertical 1");
            }
            //--------------------
            if (Math.Abs(Input.GetAxis("Joystick Horizontal 2")) > _stickMoveTreshold)
            {
                _rightStickAxisValue.x = Input.GetAxis("Joystick Horizontal 2");
            }

            if (Math.Abs(Input.GetAxis("Joystick Vertical 2")) > _stickMoveTreshold)
            {
                _rightStickAxisValue.y = Input.GetAxis("Joystick Vertical 2");
            }
            //--------------------
            bool leftChanged = _leftStick.ChangeAxisData(_leftStickAxisValue);
            bool rightChanged = _rightStick.ChangeAxisData(_rightStickAxisValue);

            if (leftChanged)
            {
                _commandsAdapter.OnLeftStickValueChanged(_leftStick);
            }

            if (rightChanged)
            {
                _commandsAdapter.OnRightStickValueChanged(_rightStick);
            }

        }
    }
}
