/*
 * Polls two fixed key lists each frame and forwards the events to an IKeyboardCommandsAdapter.
 * Click keys report their press and release frames. Held keys report stay-pressed on every frame
 * they are down. After all keys, AllDataSent closes the frame's batch. Connecting null installs a
 * no-op adapter, so polling continues with no effect. Before any connection, the adapter is null
 * and ManualUpdate does nothing.
 */
namespace CoreScripts.InputManagement.ConcreteInputControllers
{
    using System.Collections.Generic;
    using UnityEngine;

    public class KeyboardInputController
    {
        private IKeyboardCommandsAdapter _commandsAdapter;
        private EmptyKeyboardCommandsAdapter _emptyAdapter;
        private List<KeyCode> _checkForClickEvents;
        private List<KeyCode> _checkForStayPressedEvents;

        public KeyboardInputController()
        {
            _emptyAdapter = new EmptyKeyboardCommandsAdapter();

            // Only process keys you define here
            _checkForClickEvents = new List<KeyCode> {
                KeyCode.E,
                KeyCode.F,
                KeyCode.I,
                KeyCode.Q,
                KeyCode.P,
                KeyCode.Space
            };

            // Keys in this list are reported on every frame they are held, not just when they
            // change, which suits continuous actions such as movement.
            _checkForStayPressedEvents = new List<KeyCode> {
                KeyCode.W,
                KeyCode.A,
                KeyCode.S,
                KeyCode.D,
                KeyCode.LeftShift
            };         
        }

        /// <summary>
        /// Null is replaced with the shared no-op adapter, so the calls in ManualUpdate never need
        /// their own null checks.
        /// </summary>
        public void ConnectToKeyboard(IKeyboardCommandsAdapter commandsAdapter)
        {
            if (commandsAdapter != null)
            {
                _commandsAdapter = commandsAdapter;
            }
            else
            {
                _commandsAdapter = _emptyAdapter;
            }
        }

        public void ManualUpdate(float deltaTime)
        {
            if (_commandsAdapter == null)
                return;

            foreach (var keyCode in _checkForClickEvents)
            {
                CheckForClickEvent(keyCode);
            }

            foreach (var keyCode in _checkForStayPressedEvents)
            {
                CheckForPressedEvent(keyCode);
            }

            // Called every frame, even when no key event was sent.
            _commandsAdapter.AllDataSent();
        }

        private void CheckForClickEvent(KeyCode keyCode)
        {
            // When a key goes down and up in the same frame, only the press is reported.
            if (Input.GetKeyDown(keyCode))
            {
                _commandsAdapter.OnKeyboardKeyDown(keyCode);
            }
            else if (Input.GetKeyUp(keyCode))
            {
                _commandsAdapter.OnKeyboardKeyUp(keyCode);
            }
        }

        private void CheckForPressedEvent(KeyCode keyCode)
        {
            if (Input.GetKey(keyCode))
            {
                _commandsAdapter.OnKeyboardKeyStayPressed(keyCode);
            }
        }
    }

    /// <summary>
    /// Adapter whose methods all do nothing. It is used when null is passed to ConnectToKeyboard.
    /// </summary>
    public class EmptyKeyboardCommandsAdapter : IKeyboardCommandsAdapter
    {
        public void OnKeyboardKeyDown(KeyCode keyCode)
        {
        }

        public void OnKeyboardKeyUp(KeyCode keyCode)
        {
        }

        public void OnKeyboardKeyStayPressed(KeyCode keyCode)
        {
        }

        public void AllDataSent()
        {
        }
    }
}
