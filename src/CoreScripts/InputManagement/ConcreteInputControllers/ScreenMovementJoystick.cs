/*
 * Turns touches into two virtual joysticks. Touches that start over NGUI UI are ignored. A touch
 * starting on the left half of the viewport is the movement stick: its offset from the start point
 * is clamped to a circle on screen, scaled to at most length 1 and sent as left input, while UI
 * events publish the stick's position. A touch starting on the right half sends, as right input,
 * its viewport movement since the last move. Ending a tracked touch sends zero and forgets that
 * touch.
 */
namespace CoreScripts.InputManagement.ConcreteInputControllers
{
    using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
    using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
    using UnityEngine;

    public class ScreenMovementJoystick: ITouchScreenCommandsAdapter
    {
        private IScreenMovementJoystickCommandsAdapter _commandsAdapter;
        private SettingsManager _settingsManager;
        private ScreenTouchInfo _leftFingerTouch;
        private ScreenTouchInfo _rightFingerTouch;
        /// <summary>
        /// Clamp radius in viewport units along the width: 0.05 is 5 percent of the screen width.
        /// </summary>
        private const float MAX_JOYSTICK_PIXEL_OFFSET = 0.05f;

        /// <summary>
        /// Baseline for the right-stick deltas. It is set on touch start and advanced after each
        /// move.
        /// </summary>
        private Vector2 _lastRightScreenHalfTouchPosition;

        public void ConnectToScreenMovementJoystick(IScreenMovementJoystickCommandsAdapter commandsAdapter)
        {
            _commandsAdapter = commandsAdapter;
            _settingsManager = GameManager.Instance.DataManager.ResourcesManager.SettingsManager;
        }

        public void OnTouchStart(ScreenTouchInfo touchInfo)
        {
            RaycastHit hit;
            // When the touch hits an NGUI collider, it is not recorded. Its later moves and finish
            // then match neither tracked touch, unless the same slot object is still assigned from
            // an earlier touch.
            bool isUiInputWorking = UICamera.Raycast(touchInfo.TouchPos, out hit);

            if (isUiInputWorking)
            {
                return;
            }

            var touchViewportPos = touchInfo.GetStartViewPortPos(UICamera.currentCamera);

            // A second touch on the left half replaces the first as the tracked left touch.
            if (touchViewportPos.x < 0.5f)
            {
                _leftFingerTouch = touchInfo;

                UiEventsBroadcaster.Instance.Publish(
                    UiEventType.ScreenJoystickMove,
                    new GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents.UiJoystickMoveMessage("OnJoystickMoveStart", touchViewportPos));

                OnJoystickLeftInputChanged(Vector2.zero);
            }
            else
            {
                _rightFingerTouch = touchInfo;
                _lastRightScreenHalfTouchPosition = touchViewportPos;
                OnJoystickRightInputChanged(Vector2.zero);
            }
        }

        public void OnTouchMove(ScreenTouchInfo touchInfo)
        {
            // Compared by reference. TouchScreenInputController reuses its slot objects, so this
            // matches the slot that started the touch.
            if (touchInfo == _leftFingerTouch)
            {
                var touchViewportPos = touchInfo.GetViewPortPos(UICamera.currentCamera);
                var startViewportPos = touchInfo.GetStartViewPortPos(UICamera.currentCamera);
                var viewportOffset = touchViewportPos - startViewportPos;
                //normalize axis values
                viewportOffset.y /= UICamera.currentCamera.aspect;
                viewportOffset = Vector2.ClampMagnitude(viewportOffset, MAX_JOYSTICK_PIXEL_OFFSET);
                viewportOffset.y *= UICamera.currentCamera.aspect;

                touchViewportPos = startViewportPos + viewportOffset;

                UiEventsBroadcaster.Instance.Publish(
                    UiEventType.ScreenJoystickMove,
                    new GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents.UiJoystickMoveMessage("OnJoystickMove", touchViewportPos));

                // Continuing the example: (0, 0.0889 / 1.778) / 0.05 = (0, 1). At the clamp edge
                // the input length is 1.
                OnJoystickLeftInputChanged(new Vector2(viewportOffset.x, viewportOffset.y / UICamera.currentCamera.aspect) / MAX_JOYSTICK_PIXEL_OFFSET);
            }
            else if (touchInfo == _rightFingerTouch)
            {
                var touchViewportPos = _rightFingerTouch.GetViewPortPos(UICamera.currentCamera);
                // The delta is in raw viewport units and is not scaled. It is zero when a touch
                // starts and when it finishes.
                OnJoystickRightInputChanged(touchViewportPos - _lastRightScreenHalfTouchPosition);
                _lastRightScreenHalfTouchPosition = touchViewportPos;
            }
        }

        public void OnTouchFinish(ScreenTouchInfo touchInfo)
        {
            if (touchInfo == _leftFingerTouch)
            {
                UiEventsBroadcaster.Instance.Publish(
                    UiEventType.ScreenJoystickMove,
                    new GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents.UiJoystickMoveMessage("OnJoystickMoveFinish", Vector2.zero));

                OnJoystickLeftInputChanged(Vector2.zero);
                // Clearing the reference matters because slot objects are reused. Without it, a
                // later touch that reused this slot but started over the UI would still match here
                // and drive the stick.
                _leftFingerTouch = null;
            }
            else if (touchInfo == _rightFingerTouch)
            {
                OnJoystickRightInputChanged(Vector2.zero);
                _rightFingerTouch = null;
            }
        }

        private void OnJoystickLeftInputChanged(Vector2 joystickInput)
        {
            if (_commandsAdapter != null)
            {
                _commandsAdapter.OnJoystickLeftInputChanged(joystickInput);
            }
        }

        private void OnJoystickRightInputChanged(Vector2 joystickInput)
        {
            if (_commandsAdapter != null)
            {
                _commandsAdapter.OnJoystickRightInputChanged(joystickInput);
            }
        }
    }
}
