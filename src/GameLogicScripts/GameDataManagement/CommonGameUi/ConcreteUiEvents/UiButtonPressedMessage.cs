/*
 * UI event of type UiButtonPressed that reports a named button's pressed state. LongTap defaults
 * to false, so it stays false unless the sender passes true.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents
{
  public class UiButtonPressedMessage : UiEventBase
  {
    public bool Pressed { get; protected set; }

    public bool LongTap { get; protected set; }

    public UiButtonPressedMessage(string messageName, bool pressed, bool longTap = false)
    {
      MessageName = messageName;
      MessageType = UiEventType.UiButtonPressed;
      Pressed = pressed;
      LongTap = longTap;
    }
  }
}
