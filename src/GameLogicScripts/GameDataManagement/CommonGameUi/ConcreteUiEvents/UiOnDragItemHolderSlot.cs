/*
 * UI event of type OnDragItemHolderSlot with an untyped drag payload, which only this class can
 * set.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents
{
  public class UiOnDragItemHolderSlot : UiEventBase
  {
    public object DragData { get; private set; }

    public UiOnDragItemHolderSlot(string messageName, object dragData)
    {
      MessageType = UiEventType.OnDragItemHolderSlot;
      MessageName = messageName;
      DragData = dragData;
    }
  }
}
