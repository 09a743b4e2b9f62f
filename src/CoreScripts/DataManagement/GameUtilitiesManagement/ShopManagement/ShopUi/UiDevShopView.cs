/*
 * Builds a dialog that turns every entry of ModelsData.AllItemsList into a slot under a grid, each
 * linked to one shared scroll view, and wires a close button to close the dialog. All slots are
 * created once in OnInitialize, and the grid is repositioned after the last one is added.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using GameLogicScripts.GameDataManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement.ShopUi
{
	public class UiDevShopView : UiBaseDialogView
	{
		[SerializeField] private GameObject _closeWindowButton;
		[SerializeField] private UIGrid      _rootGrid;
		[SerializeField] private UIScrollView _dragScrollView;

		protected override void OnInitialize(Dictionary<string, object> showParams)
		{
			UIEventListener.Get(_closeWindowButton).onClick += CloseWindow;

			CreateSlots();
		}

		private void CreateSlots()
		{
			foreach (ItemBase item in ModelsData.AllItemsList)
			{
				CreateShopItemSlot(item);
			}

			// The flag is set once after the loop, so the grid lays out all the new children
			// together.
			_rootGrid.repositionNow = true;
		}

		private void CreateShopItemSlot(ItemBase itemBase)
		{
			var                go = AssetResourcesManager.AddChildFromReference(_rootGrid.gameObject, "DevShopSlotItem");
			UiDevShopSlotView slot           = go.GetComponent<UiDevShopSlotView>();
			slot.SetItem(itemBase);
			// Without this link, drags that start on a slot would not move the list's scroll view.
			go.GetComponent<UIDragScrollView>().scrollView = _dragScrollView;
		}

		private void CloseWindow(GameObject go)
		{
			Close();
		}
	}
}
