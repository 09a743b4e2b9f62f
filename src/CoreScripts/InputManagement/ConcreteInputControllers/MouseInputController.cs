/*
 * Tracks the left mouse button and cursor position and reports to an IMouseCommandsAdapter: press,
 * drag (only when the cursor moved while held) and release. Nothing is processed until
 * ConnectToMouse supplies an adapter.
 */
namespace CoreScripts.InputManagement.ConcreteInputControllers
{
    using UnityEngine;

    public class MouseInputController
    {
        private IMouseCommandsAdapter _commandsAdapter;
        private Vector2 _currentMousePosition;
        private Vector2 _lastMousePosition;


        public void ManualUpdate(float deltaTime)
        {
            if (_commandsAdapter == null)
                return;

            // Input.mousePosition is a Vector3 in screen pixels, and z is dropped when it is
            // stored as a Vector2.
            _currentMousePosition = Input.mousePosition;
            ProcessMouseInput();
            // Updated after processing, so the drag check compares against the previous frame's
            // position.
            _lastMousePosition = _currentMousePosition;
        }

        public void ConnectToMouse(IMouseCommandsAdapter commandsAdapter)
        {
            _commandsAdapter = commandsAdapter;
        }

        private void ProcessMouseInput()
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                _commandsAdapter.OnLeftMouseButtonDown(_currentMousePosition);
            }
            else if (Input.GetKey(KeyCode.Mouse0))
            {
                if (_currentMousePosition != _lastMousePosition)
                {
                    _commandsAdapter.OnLeftMouseButtonPressedPositionChange(_currentMousePosition);
                }
            }
            else if (Input.GetKeyUp(KeyCode.Mouse0))
            {
                _commandsAdapter.OnLeftMouseButtonUp(_currentMousePosition);
            }
        }
    }
}
