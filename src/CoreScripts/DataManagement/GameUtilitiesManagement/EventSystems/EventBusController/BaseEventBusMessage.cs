namespace CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController
{
    /// <summary>
    ///     This is a basic last message which can be stored to be retrieved further
    /// </summary>
    public class BaseEventBusMessage
    {
        /// <summary>
        /// Leaves every property at its default; subclasses fill them through the protected
        /// setters.
        /// </summary>
        public BaseEventBusMessage()
        {
        }

        /// <summary>
        /// customData stays null when omitted.
        /// </summary>
        public BaseEventBusMessage(
            Topic messageType,
            string messageName,
            object customData = null)
        {
            MessageType = messageType;
            MessageName = messageName;
            CustomData = customData;
        }

        /// <summary>
        /// Setters are protected, so receivers can only read the message.
        /// </summary>
        public Topic MessageType { get; protected set; }
        public string MessageName { get; protected set; }
        public object CustomData { get; protected set; }
    }
}
