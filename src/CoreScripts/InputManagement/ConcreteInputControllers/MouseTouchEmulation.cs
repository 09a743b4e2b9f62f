/*
 * Adapter that feeds left mouse button events into a TouchScreenInputController as touches with
 * one fixed finger id, so code that handles touches also handles the mouse. The constructor
 * registers this object with the mouse controller, so forwarding starts once it is constructed and
 * the mouse controller has been ticked.
 */
namespace CoreScripts.InputManagement.ConcreteInputControllers
{
    using UnityEngine;

    public class MouseTouchEmulation : IMouseCommandsAdapter
    {
        private MouseInputController _mouseInput;
        private TouchScreenInputController _touchScreenInput;

        /// <summary>
        /// Differs from -1, which ScreenTouchInfo uses to mark a free slot. A value of -1 here
        /// would let the emulated touch match an empty slot.
        /// </summary>
        private const int MOUSE_TOUCH_ID = -2;

        public MouseTouchEmulation(MouseInputController mouseInput, TouchScreenInputController touchScreenInput)
        {
            _mouseInput = mouseInput;
            _touchScreenInput = touchScreenInput;

            _mouseInput.ConnectToMouse(this);
        }

        public void OnLeftMouseButtonDown(Vector2 mousePosition)
        {
            // The touch controller gives this id a free slot, if one exists. Later moves and
            // finishes are dropped when none was free.
            _touchScreenInput.OnTouchStart(MOUSE_TOUCH_ID, mousePosition);
        }

        public void OnLeftMouseButtonPressedPositionChange(Vector2 mousePosition)
        {
            _touchScreenInput.OnTouchMove(MOUSE_TOUCH_ID, mousePosition);
        }

        public void OnLeftMouseButtonUp(Vector2 mousePosition)
        {
            _touchScreenInput.OnTouchFinish(MOUSE_TOUCH_ID, mousePosition);
        }
    }
}
