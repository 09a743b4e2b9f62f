// Stand-in for Unity's UnityEngine.Input (engine not available here): no device is attached, so keys are up, there are
// no touches and the mouse stays at 0; a test may set key, touch, button and axis states with SetKey, SetTouches,
// SetButton and SetAxis.
namespace UnityEngine
{
    using System.Collections.Generic;

    public static class Input
    {
        private sealed class KeyState
        {
            public bool Held;
            public int ChangedAtFrame = -10;
        }

        private static readonly Dictionary<KeyCode, KeyState> Keys = new Dictionary<KeyCode, KeyState>();
        private static readonly Dictionary<string, KeyState> Buttons = new Dictionary<string, KeyState>();
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        private static Touch[] _touches = new Touch[0];
        private static bool _touchScreen;

        /// <summary>
        /// For tests: presses or releases a key (mouse buttons are KeyCode.Mouse0...). GetKey
        /// follows at once; GetKeyDown or GetKeyUp is true during the next frame that runs.
        /// </summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            Set(Keys, key, pressed);
        }

        /// <summary>
        /// For tests: presses or releases a virtual button of the input settings (such as a
        /// gamepad's "Joystick A"); GetButtonDown or GetButtonUp is true during the next frame.
        /// </summary>
        public static void SetButton(string buttonName, bool pressed)
        {
            Set(Buttons, buttonName, pressed);
        }

        /// <summary>
        /// For tests: the value an axis of the input settings (such as a gamepad stick's) reports
        /// from now on.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            Axes[axisName] = value;
        }

        /// <summary>A new boot of the player: no key, button, axis or touch is set.</summary>
        internal static void Reset()
        {
            Keys.Clear();
            Buttons.Clear();
            Axes.Clear();
            _touches = new Touch[0];
            _touchScreen = false;
        }

        private static void Set<TKey>(Dictionary<TKey, KeyState> states, TKey key, bool pressed)
        {
            KeyState state;
            if (!states.TryGetValue(key, out state))
            {
                state = new KeyState();
                states[key] = state;
            }
            if (state.Held == pressed)
                return;
            state.Held = pressed;
            state.ChangedAtFrame = Time.frameCount;
        }

        /// <summary>
        /// For tests: the touches that the screen reports from now on (none by default); from
        /// the first call on, the device counts as a touch screen.
        /// </summary>
        public static void SetTouches(params Touch[] touches)
        {
            _touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
            _touchScreen = true;
        }

        public static bool GetKey(KeyCode key)
        {
            KeyState state;
            return Keys.TryGetValue(key, out state) && state.Held;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            KeyState state;
            return Keys.TryGetValue(key, out state) && state.Held && ChangedThisFrame(state);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            KeyState state;
            return Keys.TryGetValue(key, out state) && !state.Held && ChangedThisFrame(state);
        }

        private static bool ChangedThisFrame(KeyState state)
        {
            // The frame counter moves at the start of each frame, so a change made between two
            // frames (or during one) shows in the next frame.
            return Time.frameCount == state.ChangedAtFrame + 1;
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        /// <summary>
        /// No pointing device: always the screen's bottom-left corner.
        /// </summary>
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        /// <summary>
        /// No gamepad or virtual buttons: never pressed, unless a test sets one.
        /// </summary>
        public static bool GetButtonDown(string buttonName)
        {
            KeyState state;
            return Buttons.TryGetValue(buttonName, out state) && state.Held && ChangedThisFrame(state);
        }

        public static bool GetButtonUp(string buttonName)
        {
            KeyState state;
            return Buttons.TryGetValue(buttonName, out state) && !state.Held && ChangedThisFrame(state);
        }

        /// <summary>
        /// No sticks or wheel: every axis rests at 0, unless a test sets one.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>
        /// Whether the device has a touch screen: only after a test's SetTouches.
        /// </summary>
        public static bool touchSupported
        {
            get { return _touchScreen; }
        }

        public static int touchCount
        {
            get { return _touches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])_touches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }
    }
}
