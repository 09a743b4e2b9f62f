/*
 * Receives keyboard input per KeyCode as down, up and held notifications, plus an AllDataSent call
 * that takes no arguments.
 */
using UnityEngine;

namespace CoreScripts.InputManagement.ConcreteInputControllers
{
    public interface IKeyboardCommandsAdapter
    {
        void OnKeyboardKeyDown(KeyCode keyCode);
        void OnKeyboardKeyUp(KeyCode keyCode);
        void OnKeyboardKeyStayPressed(KeyCode keyCode);
        void AllDataSent();
    }
}
