/*
 * A panel that shows one Inventory as a grid of slot widgets, one for each slot up to the
 * inventory's MaxSlotsAmount. SetInventory rebuilds the grid, subscribes the panel to the
 * inventory and registers the inventory as the player's slave inventory, which OnHide clears
 * again. Each slot widget binds directly to its own ItemHolderSlot, so item changes reach the
 * widgets without passing through this panel.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;

// ReSharper disable once CheckNamespace
namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemsUi
{
	public class InventorySlotsPanel : UiBasePanelView, IModelViewSubscriber
	{
	    public List<ItemHolderSlotViewController> InventorySlotViewControllers;
	    public UIGrid SlotsGrid;

		protected Inventory _inventory;
		protected bool _invSet;

		public int SlotsCount { get; protected set; }

		protected override void OnInitialize(Dictionary<string, object> showParams)
		{
            // The show parameters must carry the Inventory under the key "inventory".
            if (showParams != null)
				SetInventory(showParams["inventory"] as Inventory);
		}

		public void SetInventory(Inventory inventory)
		{
			_inventory = inventory;
			SlotsCount = _inventory.MaxSlotsAmount;
			InitSlots();

			_inventory.Subscribe(this);
			_invSet = true;

			MainGameLogicManager.Instance.GlobalWorldController.EntityManager.PlayerController.InventoryController.SetSlaveInventory(_inventory);
		}

		public void OnNewMessage(IModelViewEventBroadcaster model, string type, object body = null)
		{
			if (type == "OnInventoryChange")
			{
			}
		}

		protected void InitSlots()
		{
			// Destroys the widgets from an earlier SetInventory so that repeated calls do not pile
			// up extra slots.
			ClearSlots();

			for (var i = 0; i < SlotsCount; i++)
			{
				var slotGameObject = AssetResourcesManager.AddChildFromReference(SlotsGrid.gameObject, "InventorySlot");
				slotGameObject.name = "Slot_" + i;

			    var slotViewController = slotGameObject.GetComponent<ItemHolderSlotViewController>();
				InventorySlotViewControllers.Add(slotViewController);
				// Initialize must run before SetItemHolderSlot, because binding the slot draws the
				// icon using the height captured during initialization.
				slotViewController.Initialize();
				slotViewController.SetItemHolderSlot(_inventory.GetInventorySlotAtIndex(i));
			}

			// Lays the newly added children out in the grid.
			SlotsGrid.Reposition();
		}

		private void ClearSlots()
		{
			if (InventorySlotViewControllers != null)
			{
				foreach (var slotToRemove in InventorySlotViewControllers)
				{
					Destroy(slotToRemove.gameObject);
				}
				InventorySlotViewControllers.Clear();
			}
			else
			{
				InventorySlotViewControllers = new List<ItemHolderSlotViewController>();
			}
		}

		protected override void OnHide()
		{
			MainGameLogicManager.Instance.GlobalWorldController.EntityManager.PlayerController.InventoryController.SetSlaveInventory(null);
		}

		private void OnDestroy()
		{
			_inventory.Unsubscribe(this);
		}
	}
}
