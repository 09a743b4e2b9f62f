/*
 * Widget that shows shop items in six categories. Each category is a slide screen with a page
 * selector, filled from a named list in ShopData.Items and tied to a category button. Clicking a
 * button shows its screen, colors the button as selected and scales it up; every other screen is
 * hidden, and its button is recolored and scaled back. A slot's buy action does not buy. It
 * publishes a LeavePad player event on the event bus, carrying an item holder for that item.
 */
using System;
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement.ShopUi
{
	public class UiItemsShopView : UiBaseWidgetView
	{
		[SerializeField] private GameObject _categoriesRoot;

		[SerializeField] private GameObject _roomFurnitureItemsCategoryButton;
		[SerializeField] private GameObject _bathKitchenFurnitureItemsCategoryButton;
		[SerializeField] private GameObject _techItemsCategoryButton;
		[SerializeField] private GameObject _surfaceItemsCategoryButton;
		[SerializeField] private GameObject _decorItemsCategoryButton;
		[SerializeField] private GameObject _otherItemsCategoryButton;

		[SerializeField] private Color _selectedCategoryColor;
		[SerializeField] private Color _notSelectedCategoryColor;

		/// <summary>
		/// Maps each category button to the screen it shows; OnCategoryButtonClicked walks this map
		/// to switch screens.
		/// </summary>
		private readonly Dictionary<GameObject, UiSlideScreenView> _linkToScreens = new Dictionary<GameObject, UiSlideScreenView>();
		private ShopManager _shopManager;

		protected override void OnInitialize()
		{
			_shopManager = GameManager.Instance.DataManager.ShopManager;

			CreateItemsCategories();
		}

		private void CreateItemsCategories()
		{
			CreateItemCategorySlots("room_furniture_items", _roomFurnitureItemsCategoryButton);
			CreateItemCategorySlots("bath_kitchen_furniture_items", _bathKitchenFurnitureItemsCategoryButton);
			CreateItemCategorySlots("tech_items", _techItemsCategoryButton);
			CreateItemCategorySlots("surface_items", _surfaceItemsCategoryButton);
			CreateItemCategorySlots("decor_items", _decorItemsCategoryButton);
			CreateItemCategorySlots("other_items", _otherItemsCategoryButton);

			// Runs after all six links exist, so only the room furniture screen stays visible and
			// highlighted at start.
			OnCategoryButtonClicked(_roomFurnitureItemsCategoryButton);
		}

		private void CreateItemCategorySlots(string itemsListName, GameObject categoryButton)
		{
			// Each category gets its own new screen under _categoriesRoot; the screens are
			// siblings and are switched by activation.
			UiSlideScreenView rootScreenView = UiSlideScreenView.Create(_categoriesRoot);
			List<string> allItems = InAppPurchasesController.ShopData.Items[itemsListName];

			foreach (string item in allItems)
			{
				CreateShopItemSlot(item, rootScreenView);
			}

			// Called only after every slot of this category has been added.
			rootScreenView.InitPageSelector();
			// Assignment by indexer means a button given twice points to its latest screen.
			_linkToScreens[categoryButton] = rootScreenView;
			UIEventListener.Get(categoryButton).onClick += OnCategoryButtonClicked;
		}

		private void CreateShopItemSlot(string itemName, UiSlideScreenView rootScreenView)
		{
			ItemBase item = ItemBasePool.Instance.GetItem(itemName);

			GameObject gameObject = AssetResourcesManager.AddChildFromReference(rootScreenView.gameObject, "ShopSlot");
			ShopSlotView slotView   = gameObject.GetComponent<ShopSlotView>();

			slotView.Init(item);
			// The slot's buy event goes to OnSelectItemSlot, which publishes a selection instead
			// of buying.
			slotView.OnSlotBuyClicked += OnSelectItemSlot;

			rootScreenView.AddSlot(gameObject);
		}

		private void OnCategoryButtonClicked(GameObject buttonGo)
		{
			foreach (KeyValuePair<GameObject, UiSlideScreenView> link in _linkToScreens)
			{
				if (link.Key == buttonGo)
				{
					link.Value.gameObject.SetActive(true);
					ButtonController buttonController = link.Key.GetComponent<ButtonController>();
					buttonController.SetBackgroundSpriteColor(_selectedCategoryColor);
					
					Vector3 buttonScale = buttonController.BackgroundSprite.transform.localScale;
					// Tweens up only when the background sprite's x scale is within 0.1 of 1; for
					// example, 1.05 tweens to 1.2 over 0.2 seconds. A button already near 1.2 is
					// left alone, so repeated clicks do not restart the tween.
					if(Math.Abs(buttonScale.x - 1) < 0.1f)
						buttonController.TweenScaleX(1.2f, 0.2f);
				}

				else
				{
					link.Value.gameObject.SetActive(false);
					ButtonController buttonController = link.Key.GetComponent<ButtonController>();
					buttonController.SetBackgroundSpriteColor(_notSelectedCategoryColor);

					// Mirror case: only buttons near 1.2 are tweened back to 1, and ones already
					// at rest are untouched.
					if (Math.Abs(buttonController.BackgroundSprite.transform.localScale.x - 1.2f) < 0.1f)
						buttonController.TweenScaleX(1f, 0.2f);
				}
			}
		}

		private void OnSelectItemSlot(ShopSlotView activeSlot)
		{
			// The holder is created with amount 1 and value 1.0f, keyed as SelectShopItem, on the
			// PlayerEvents topic.
			EventBus.Instance.Publish(Topic.PlayerEvents, new BaseEventBusMessage(Topic.PlayerEvents, "LeavePad",
				new KeyValuePair<string, ItemHolder>("SelectShopItem", ItemHolderFactory.Instance.CreateItemHolder(activeSlot.SlotItem, 1, 1.0f))));
		}

		/// <summary>
		/// Asks the items shop to buy the given amount of the item.
		/// </summary>
		private void OnBuyItemClicked(ItemBase itemToBuy, int amount)
		{
			bool success = _shopManager.ItemsShop.TryToBuyItem(itemToBuy, amount);
			if (!success)
			{
				// On failure, shows WarningDialogView with localization keys for text and title,
				// at depth 5002.
				var paramsDict = new Dictionary<string, object>
				{
					{"text", "ui-not_enough_money"},
					{"title", "ui-warning"},
					{"depth", 5002}
				};
				DisplayManager.Instance.ShowDialogView("WarningDialogView", paramsDict);
			}
		}
	}
}
