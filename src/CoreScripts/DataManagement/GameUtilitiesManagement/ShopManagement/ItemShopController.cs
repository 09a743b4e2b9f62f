/*
 * Sells shop items for hard currency. The charge is the unit shop price times the amount. Only
 * after payment succeeds are the goods put into the player's inbox and a Buy analytics event
 * logged. Package items are expanded into their contents first.
 */
using System.Collections.Generic;
using GameLogicScripts;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement
{
    public class ItemShopController
    {
        private ShopManager _shopManager;

        public ItemShopController(ShopManager shopManager)
        {
            _shopManager = shopManager;
        }

        private bool PayPriceForItem(ItemBase item, int itemAmount)
        {
            var itemPrice = item.BaseProperties.ShopPrice.Value* itemAmount;

            // Example: a price of 15 and an amount of 3 charge 45. A negative total is rejected
            // before PayPrice, and PayPrice itself shows the warning dialog when the player cannot
            // afford it.
            return itemPrice >= 0 && HardCurrency.Instance.PayPrice (itemPrice);
        }

        public bool TryToBuyItem(ItemBase itemToBuy, int itemAmount)
        {
            if (PayPriceForItem(itemToBuy, itemAmount))
            {
                var itemsDict = GetItemsDict(itemToBuy, itemAmount);
                var playerInbox = MainGameLogicManager.Instance.GlobalWorldController.EntityManager.PlayerController.InboxController;
                playerInbox.AddToInventory(itemsDict);
                GameManager.Instance.DataManager.NetworkPart.Analytics.LogEvent("Buy", itemToBuy.Names[0], itemToBuy.Names[0], 1);

                return true;
            }

            return false;
        }

        private Dictionary<ItemBase, int> GetItemsDict(ItemBase item, int itemAmount)
        {
            var itemsDict = new Dictionary<ItemBase, int>();
            // A package is replaced by its contents, each multiplied by the amount: contents {A:2,
            // B:5} bought 3 times give A:6 and B:15, and the package item itself is not added.
            if(item.BaseProperties.ItemsInPackage.Keys.Count>0)
            {
                foreach(var itemInPackage in item.BaseProperties.ItemsInPackage)
                {
                    itemsDict[ItemBasePool.Instance.GetItem(itemInPackage.Key)] = itemInPackage.Value * itemAmount;
                }
            }
            else
            {
                itemsDict[item] = itemAmount;
            }
            return itemsDict;
        }
    }
}
