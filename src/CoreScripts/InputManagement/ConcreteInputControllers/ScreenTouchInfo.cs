/*
 * Mutable record for one touch slot: finger id, start position and current position in screen
 * pixels, plus conversions to viewport coordinates. TouchScreenInputController reuses the same
 * instances across touches.
 */
namespace CoreScripts.InputManagement.ConcreteInputControllers
{
    using UnityEngine;

    public class ScreenTouchInfo
    {
        public ScreenTouchInfo()
        {
            // -1 marks a free slot. GetTouchById(-1) uses this value to find a slot for a new
            // touch.
            FingerId = -1;
        }

        public int FingerId { get; private set; }
        public Vector2 StartTouchPos { get; private set; }
        public Vector2 TouchPos { get; private set; }

        public void OnStart(Vector2 touchPos, int fingerId)
        {
            StartTouchPos = touchPos;
            TouchPos = touchPos;
            FingerId = fingerId;
        }

        public void OnMove(Vector2 touchPos)
        {
            TouchPos = touchPos;
        }

        public void OnFinish(Vector2 touchPos)
        {
            TouchPos = touchPos;
        }

        public void ReleaseTouch()
        {
            // Only the id is reset, so the positions of the last touch stay readable until the
            // next OnStart.
            FingerId = -1;
        }

        public Vector2 GetStartViewPortPos(Camera camera)
        {
            // ScreenToViewportPoint maps the camera's viewport to 0..1 on each axis, and z is
            // dropped in the Vector2 conversion.
            var v3ViewportPos = camera.ScreenToViewportPoint(StartTouchPos);
            return v3ViewportPos;
        }

        public Vector2 GetViewPortPos(Camera camera)
        {
            var v3ViewportPos = camera.ScreenToViewportPoint(TouchPos);
            return v3ViewportPos;
        }
    }
}
