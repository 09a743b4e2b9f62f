/*
 * UI event of type ShowNotification that carries notification text and a ShowTime value. Both are
 * stored as passed, so a zero or negative time is not rejected here.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents
{
  public class UiShowNotificationMessage : UiEventBase
  {
    public string MessageText { get; protected set; }

    public float ShowTime { get; protected set; }

    public UiShowNotificationMessage(string messageName, string messageText, float showTime)
    {
      MessageName = messageName;
      MessageType = UiEventType.ShowNotification;
      MessageText = messageText;
      ShowTime = showTime;
    }
  }
}
