/*
 * Tracks at most two simultaneous touches in two reusable slots, fed from Input.touches or by
 * direct calls such as those from MouseTouchEmulation. Each event finds a slot by finger id,
 * updates it and passes the slot object to the adapter. A start takes a free slot, which has id
 * -1. A third simultaneous touch, and moves or finishes for untracked ids, are dropped. On finish,
 * the adapter is called before the slot is released.
 */
namespace CoreScripts.InputManagement.ConcreteInputControllers
{
    using UnityEngine;

    public class TouchScreenInputController
    {
        private ITouchScreenCommandsAdapter _commandsAdapter;

        private readonly ScreenTouchInfo _touch1Info = new ScreenTouchInfo();
        private readonly ScreenTouchInfo _touch2Info = new ScreenTouchInfo();

        public void ConnectToTouchScreen(ITouchScreenCommandsAdapter commandsAdapter)
        {
            _commandsAdapter = commandsAdapter;
        }

        public void ManualUpdate(float deltaTime)
        {
            // Without an adapter, hardware touches are not read. The public OnTouch methods still
            // update slots when called directly.
            if (_commandsAdapter == null)
                return;

            ProcessTouchesFromTouchScreen();
        }

        private void ProcessTouchesFromTouchScreen()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                var t = Input.touches[i];

                // Only Began, Moved, Ended and Canceled are handled. Stationary touches raise no
                // event.
                if (t.phase == TouchPhase.Began)
                {
                    OnTouchStart(t.fingerId, t.position);
                }
                else if (t.phase == TouchPhase.Moved)
                {
                    OnTouchMove(t.fingerId, t.position);
                }
                else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    OnTouchFinish(t.fingerId, t.position);
                }
            }
        }

        public void OnTouchStart(int fingerId, Vector2 touchPosition)
        {
            // A start for a finger id that already holds a slot reuses that slot, without a finish
            // for the earlier touch.
            var touchInfo = GetTouchById(fingerId);
            if (touchInfo == null)
            {
                touchInfo = GetTouchById(-1);
            }

            if (touchInfo == null)
                return;

            touchInfo.OnStart(touchPosition, fingerId);
            if (_commandsAdapter != null)
            {
                _commandsAdapter.OnTouchStart(touchInfo);
            }
        }

        public void OnTouchMove(int fingerId, Vector2 touchPosition)
        {
            var touchInfo = GetTouchById(fingerId);
            if (touchInfo == null)
                return;

            touchInfo.OnMove(touchPosition);
            if (_commandsAdapter != null)
            {
                _commandsAdapter.OnTouchMove(touchInfo);
            }
        }

        public void OnTouchFinish(int fingerId, Vector2 touchPosition)
        {
            var touchInfo = GetTouchById(fingerId);
            if (touchInfo == null)
                return;

            touchInfo.OnFinish(touchPosition);
            if (_commandsAdapter != null)
            {
                _commandsAdapter.OnTouchFinish(touchInfo);
            }
            // Released after the adapter call, so the adapter still sees the finger id. The slot
            // then becomes free for a new touch.
            touchInfo.ReleaseTouch();
        }

        /// <summary>
        /// The first slot is checked first. With -1, this returns the first free slot, or null when
        /// both slots are in use.
        /// </summary>
        private ScreenTouchInfo GetTouchById(int touchId)
        {
            if (_touch1Info.FingerId == touchId)
                return _touch1Info;

            if (_touch2Info.FingerId == touchId)
                return _touch2Info;

            return null;
        }
    }
}
