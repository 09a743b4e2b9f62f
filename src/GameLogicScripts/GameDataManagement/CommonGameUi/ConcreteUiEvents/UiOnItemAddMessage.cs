/*
 * UI event of type OnItemAdd that names an item and the amount added. Amount is stored as given,
 * with no check for zero or negative values.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents
{
  public class UiOnItemAddMessage : UiEventBase
  {
    public ItemBase Item { get; protected set; }

    public int Amount { get; protected set; }

    public UiOnItemAddMessage(string messageName, ItemBase item, int amount)
    {
      MessageName = messageName;
      MessageType = UiEventType.OnItemAdd;
      Item = item;
      Amount = amount;
    }
  }
}
