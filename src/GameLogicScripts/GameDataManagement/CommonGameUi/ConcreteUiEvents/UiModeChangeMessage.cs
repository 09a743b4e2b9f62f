/*
 * UI event of type UiModeChange. The mode type name travels as MessageName, and the mode
 * description is an untyped object the receiver must cast.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents
{
  public class UiModeChangeMessage : UiEventBase
  {
    public object ModeDescription { get; protected set; }
    

    public UiModeChangeMessage(string modeTypeName, object modeDescription)
    {
      MessageType = UiEventType.UiModeChange;
      MessageName = modeTypeName;
      ModeDescription = modeDescription;
    }
  }
}
