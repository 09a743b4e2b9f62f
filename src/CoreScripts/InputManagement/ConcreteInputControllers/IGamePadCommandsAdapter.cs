/*
 * Contract that receives gamepad input. Each stick method passes a GamepadStickInfo, and each of
 * the A, B, X and Y button methods passes a pressed flag.
 */
namespace CoreScripts.InputManagement.ConcreteInputControllers
{
    public interface IGamePadCommandsAdapter
    {
        void OnLeftStickValueChanged(GamepadStickInfo stickInfo);
        void OnRightStickValueChanged(GamepadStickInfo stickInfo);
        void OnAButtonPressed(bool pressed);
        void OnBButtonPressed(bool pressed);
        void OnXButtonPressed(bool pressed);
        void OnYButtonPressed(bool pressed);
    }
}
