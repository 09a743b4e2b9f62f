/*
 * UI event of type ShowCenterHint that carries the hint text. The text is stored unchanged, and no
 * localization is applied here.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents
{
  public class UiShowCenterHintMessage : UiEventBase
  {
    public string MessageText { get; protected set; }

    public UiShowCenterHintMessage(string messageName, string messageText)
    {
      MessageName = messageName;
      MessageType = UiEventType.ShowCenterHint;
      MessageText = messageText;
    }
  }
}
