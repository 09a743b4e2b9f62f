namespace CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents
{
    /// <summary>
    ///     This is a basic last message which can be stored to be retrieved further
    /// </summary>
    public class UiEventBase
    {
        /// <summary>
        /// Leaves every property at its default for subclasses to set.
        /// </summary>
        public UiEventBase()
        {
        }

        /// <summary>
        /// The same shape as BaseEventBusMessage, keyed by UiEventType. customData stays null when
        /// omitted.
        /// </summary>
        public UiEventBase(
            UiEventType messageType,
            string messageName,
            object customData = null)
        {
            MessageType = messageType;
            MessageName = messageName;
            CustomData = customData;
        }

        /// <summary>
        /// Setters are protected, so the event is read-only to receivers.
        /// </summary>
        public UiEventType MessageType { get; protected set; }
        public string MessageName { get; protected set; }
        public object CustomData { get; protected set; }
    }
}
