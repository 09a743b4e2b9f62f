/*
 * Three-member enum in which None is 0, so a default-initialized value is None.
 */
namespace CoreScripts.InputManagement.ConcreteInputControllers
{
    public enum GamepadStickType
    {
        None,
        Left,
        Right
    }
}
