/*
 * UI event of type OnItemDrop that names an item and the amount dropped. Amount is stored as
 * given, with no check for zero or negative values.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents
{
  public class UiOnItemDropMessage : UiEventBase
  {
    public ItemBase Item { get; protected set; }

    public int Amount { get; protected set; }

    public UiOnItemDropMessage(string messageName, ItemBase item, int amount)
    {
      MessageName = messageName;
      MessageType = UiEventType.OnItemDrop;
      Item = item;
      Amount = amount;
    }
  }
}
