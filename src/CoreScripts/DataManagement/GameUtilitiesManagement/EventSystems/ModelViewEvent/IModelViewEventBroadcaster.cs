/*
 * Defines a broadcaster that keeps subscribers and publishes messages keyed by a string type, with
 * an optional body and an optional second broadcaster.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent
{
    public interface IModelViewEventBroadcaster
    {
        void Subscribe(IModelViewSubscriber subscriber);
        void Unsubscribe(IModelViewSubscriber subscriber);
        void Publish(string type, object body = null, IModelViewEventBroadcaster mainBroadcaster = null);
    }
}
