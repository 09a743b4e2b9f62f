/*
 * Receives a touch's start, move and finish, each passed with a ScreenTouchInfo.
 */
namespace CoreScripts.InputManagement.ConcreteInputControllers
{
    public interface ITouchScreenCommandsAdapter
    {
        void OnTouchStart(ScreenTouchInfo touchInfo);
        void OnTouchMove(ScreenTouchInfo touchInfo);
        void OnTouchFinish(ScreenTouchInfo touchInfo);
    }
}
