namespace CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController
{
    /// <summary>
    /// Receives the messages that EventBus publishes on the topics it subscribed to. The message
    /// can be null, since Publish takes it as optional.
    /// </summary>
    public interface ISubscriber
    {
        void ReceiveMessage(BaseEventBusMessage baseMessage);
    }
}
