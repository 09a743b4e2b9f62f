/*
 * UI event of type ShowLogText that carries a named piece of text, stored exactly as passed.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents
{
  public class UiShowLogTextMessage : UiEventBase
  {
    public string MessageText { get; protected set; }

    public UiShowLogTextMessage(string messageName, string messageText)
    {
      MessageName = messageName;
      MessageType = UiEventType.ShowLogText;
      MessageText = messageText;
    }
  }
}
