/*
 * Receives left and right joystick input as separate Vector2 updates.
 */
using UnityEngine;

namespace CoreScripts.InputManagement.ConcreteInputControllers
{
    public interface IScreenMovementJoystickCommandsAdapter
    {
        void OnJoystickLeftInputChanged(Vector2 joystickInput);
        void OnJoystickRightInputChanged(Vector2 joystickInput);
    }
}
