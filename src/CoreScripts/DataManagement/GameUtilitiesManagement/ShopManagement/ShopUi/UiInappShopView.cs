/*
 * Widget that shows in-app purchase offers and a watch-ad button. On initialization it takes the
 * ShopManager from GameManager. If the store controller reports ready, it adds one slot per entry
 * of ShopData.MoneyItems to a grid, in list order, and then repositions the grid. If the store is
 * not ready, no slots are created, and nothing here checks again later.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement.ShopUi
{
	public class UiInappShopView : UiBaseWidgetView, IUiButtonLinkedView
	{
		[SerializeField] private UiButtonController _watchAdButton;
		[SerializeField] private UIGrid _inappSlotsGrid;

		private ShopManager _shopManager;

		protected override void OnInitialize()
		{
			// Passes this view, as IUiButtonLinkedView, to the button; ButtonClicked below is
			// where the ad button is handled.
			_watchAdButton.Initialize(this);

			// Must be assigned before CreateInappSlots, which reads it.
			_shopManager = GameManager.Instance.DataManager.ShopManager;
			
			CreateInappSlots();
		}

		private void CreateInappSlots()
		{
			if (_shopManager.InAppPurchasesController.IsStoreControllerReady())
			{
				var itemsCount = InAppPurchasesController.ShopData.MoneyItems.Count;

				for (var currentItemIndex = 0; currentItemIndex < itemsCount; currentItemIndex++)
				{
					CreateInAppSlotView(currentItemIndex);
				}

				_inappSlotsGrid.Reposition();
			}
		}

		private void CreateInAppSlotView(int itemIndex)
		{
			List<ShopItemMoneyModel> currentShopItems = InAppPurchasesController.ShopData.MoneyItems;

			GameObject itemGameObject = AssetResourcesManager.AddChildFromReference(_inappSlotsGrid.gameObject, "ShopInappSlot");
			// Index-based names, such as slot_0 and slot_1, keep the slots apart in the hierarchy.
			itemGameObject.name = "slot_" + itemIndex;

			ShopInappSlotView itemSlotView = itemGameObject.GetComponent<ShopInappSlotView>();
			itemSlotView.Initialize(currentShopItems[itemIndex]);
		}

		public void ButtonClicked(UiButtonController button)
		{
			// Only the ad button is handled; clicks from any other button are ignored.
			if (button == _watchAdButton)
			{
				_shopManager.AdPlayer.PlayAd();
			}
		}

		public void ButtonPressed(UiButtonController button, bool pressed)
		{
			
		}
	}
}
