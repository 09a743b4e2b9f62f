/*
 * Callback contract that receives a string message type, an optional body and a broadcaster
 * reference.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent
{
    public interface IModelViewSubscriber
    {
        void OnNewMessage(IModelViewEventBroadcaster model, string type, object body = null);
    }
}
