/*
 * UI event of type ButtonColorStateChange, addressed by MessageName. It carries a color
 * description string and the kind of button content it applies to. Only this class or its
 * subclasses can set these values.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents
{
  public class UiButtonColorStateChangeMessage : UiEventBase
  {
    public string ColorDescription { get; protected set; }

    public UiButtonContentType ButtonContentType { get; protected set; }

    public UiButtonColorStateChangeMessage(string messageName, string colorDescription, UiButtonContentType contentType)
    {
      MessageName = messageName;
      MessageType = UiEventType.ButtonColorStateChange;
      ColorDescription = colorDescription;
      ButtonContentType = contentType;
    }
  }
}
