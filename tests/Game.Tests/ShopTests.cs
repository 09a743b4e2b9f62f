/*
 * Tests of money, the items shop, the inbox, in-app packs and rewarded ads, each run on a freshly
 * booted game. They act through UI clicks, published UI events, a reflected non-public handler or
 * direct manager calls. They check labels, warning dialogs, inventory amounts, PlayerPrefs, error
 * logs and recorded analytics events. Money is held in two amounts, money and purchase money;
 * totals and labels show their sum, and payments draw on money first. Tests that reboot wait for
 * pending save writes first, so the reboot loads what they set.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CoreScripts;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement.ShopUi;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement;
using Firebase.Analytics;
using GameLogicScripts;
using GameLogicScripts.GameDataManagement.CommonGameUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemsUi;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.GlobalPlayerUi;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement.PlayerInventoryUi;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        private class Listener : ISubscriber
        {
            public readonly List<BaseEventBusMessage> Received = new List<BaseEventBusMessage>();

            public void ReceiveMessage(BaseEventBusMessage message) => Received.Add(message);
        }

        private static HardCurrency Money => HardCurrency.Instance;

        private static GlobalPlayerController Player => MainGameLogicManager.Instance.GlobalWorldController.EntityManager.PlayerController;

        private static void FreshBoot()
        {
            TestGame.DeleteSave();
            TestGame.Boot();
            // Lets the writes started by the boot finish before the test changes money or
            // inventory.
            TestGame.WaitForSaveWrites();
        }

        private static void SetMoney(int money, int purchaseMoney)
        {
            Money.WriteMoney(money, 0);
            Money.WritePurchaseMoney(purchaseMoney, 0);
        }

        private static void Click(GameObject go) => UIEventListener.Get(go).onClick(go);

        /// <summary>
        /// Counts warning dialogs currently in the scene.
        /// </summary>
        private static int Warnings() => Object.FindObjectsOfType<UiWarningDialogView>().Length;

        /// <summary>Opens the PDA panel as the PDA item does; it shows the items shop tab first.</summary>
        private static UiPlayerPdaPanel Pda() => (UiPlayerPdaPanel)DisplayManager.Instance.ShowPanelView("PlayerPdaPanel", null, false);

        private static UiInappShopView InappShop()
        {
            var pda = Pda();
            Click(pda.transform.Find("Tabs/InappShopButton").gameObject);
            // true includes inactive objects in the search.
            return pda.GetComponentInChildren<UiInappShopView>(true);
        }

        private static void BuyInShop(UiItemsShopView shop, string itemName, int amount)
        {
            // Calls the view's non-public OnBuyItemClicked with the item and amount; if the method
            // is renamed, GetMethod yields null and Invoke throws.
            typeof(UiItemsShopView).GetMethod("OnBuyItemClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(shop, new object[] { ItemBasePool.Instance.GetItem(itemName), amount });
        }

        private static int InInbox(string itemName) => Player.InboxController.GetInventory().GetAmountResourceByName(itemName);

        [Fact]
        public void HardCurrencyPaysRefusesShortWithAWarningAndTheWidgetAndSaveFollow()
        {
            FreshBoot();
            // The HUD widget's Amount label and the PDA's MoneyBalance label both show the total.
            var label = Object.FindObjectOfType<UiMoneyWidgetView>().transform.Find("Amount").GetComponent<UILabel>();
            var pdaLabel = Pda().transform.Find("MoneyBalance").GetComponent<UILabel>();
            SetMoney(1000, 50);
            // 1000 + 50.
            Assert.Equal("1050", label.text);
            Assert.Equal("1050", pdaLabel.text);

            // Money is drawn first: 1030 takes all 1000, then 30 of the 50 purchase money, leaving
            // 20.
            Assert.True(Money.PayPrice(1030));
            Assert.Equal(0, Money.GetMoneyAmount());
            Assert.Equal(20, Money.GetPurchaseMoneyAmount());
            Assert.Equal("20", label.text);
            Assert.Equal("20", pdaLabel.text);

            // 21 exceeds the total of 20: refused, nothing taken, and a warning dialog opens by
            // default.
            Assert.False(Money.PayPrice(21));
            Assert.Equal(20, Money.GetTotalMoneyAmount());
            var warning = Object.FindObjectOfType<UiWarningDialogView>();
            Assert.Equal("Not enough money!", warning.WarningText.text);

            // After the reboot money is 77 and purchase money is still 20, so only money changed
            // and it was saved.
            Money.WriteMoney(77, 77);
            TestGame.WaitForSaveWrites();
            TestGame.Quit();
            TestGame.Boot();
            Assert.Equal(77, Money.GetMoneyAmount());
            Assert.Equal(20, Money.GetPurchaseMoneyAmount());
        }

        [Fact]
        public void PayPriceRefusesANegativePriceAndShowsNoWarningWhenNotAsked()
        {
            FreshBoot();
            SetMoney(10, 5);
            Assert.False(Money.PayPrice(-1));
            // 16 is one over the total of 10 + 5; false suppresses the warning.
            Assert.False(Money.PayPrice(16, false));
            Assert.Equal(0, Warnings());
            // A price equal to the total is paid, emptying both amounts.
            Assert.True(Money.PayPrice(15, false));
            Assert.Equal(0, Money.GetTotalMoneyAmount());
        }

        [Fact]
        public void ItemsShopShowsTheCategoriesPagesAndBuysIntoTheInboxOrRefuses()
        {
            FreshBoot();
            var shop = Pda().GetComponentInChildren<UiItemsShopView>();
            var screens = shop.GetComponentsInChildren<UiSlideScreenView>(true);
            // Six category screens with 2, 3, 1, 6, 3 and 1 slots; only the first starts active.
            Assert.Equal(new[] { 2, 3, 1, 6, 3, 1 }, screens.Select(s => s.GetComponentsInChildren<ShopSlotView>(true).Length));
            Assert.Equal(new[] { true, false, false, false, false, false }, screens.Select(s => s.gameObject.activeSelf));

            // The Surface tab shows the fourth screen and hides the first.
            Click(shop.transform.Find("Tabs/Surface").gameObject);
            Assert.True(screens[3].gameObject.activeSelf && !screens[0].gameObject.activeSelf);
            var surfaceSlots = screens[3].GetComponentsInChildren<ShopSlotView>(true);
            // Its 6 slots are paged four at a time, so page 1 shows 4 and page 2 the other 2.
            Assert.Equal(4, surfaceSlots.Count(s => s.gameObject.activeSelf));
            Click(screens[3].transform.Find("PageSelector/Page2").gameObject);
            Assert.Equal(new[] { "tile_ceramic_white", "laminate_oak" },
                surfaceSlots.Where(s => s.gameObject.activeSelf).Select(s => s.SlotItem.Names[0]));

            var listener = new Listener();
            EventBus.Instance.Subscribe(Topic.PlayerEvents, listener);
            var sofaSlot = screens[0].GetComponentsInChildren<ShopSlotView>(true).First(s => s.SlotItem.Names[0] == "sofa_grey");
            // Clicking a slot does not buy: it publishes LeavePad on PlayerEvents with the pair
            // SelectShopItem and the item's holder.
            Click(sofaSlot.gameObject);
            var picked = (KeyValuePair<string, ItemHolder>)listener.Received.Single(m => m.MessageName == "LeavePad").CustomData;
            Assert.Equal("SelectShopItem", picked.Key);
            Assert.Equal("sofa_grey", picked.Value.Item.Names[0]);
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, listener);

            SetMoney(400, 0);
            BuyInShop(shop, "sofa_grey", 1);
            // The sofa costs 350: 400 - 350 = 50.
            Assert.Equal(50, Money.GetTotalMoneyAmount());
            Assert.Equal(1, InInbox("sofa_grey"));
            // A second sofa with 50 left is refused: money and inbox stay, and a warning shows.
            BuyInShop(shop, "sofa_grey", 1);
            Assert.Equal(50, Money.GetTotalMoneyAmount());
            Assert.Equal(1, InInbox("sofa_grey"));
            Assert.True(Warnings() > 0);
        }

        [Fact]
        public void ABuyThatDoesNotFitGrowsTheInboxByRowsOfFour()
        {
            FreshBoot();
            SetMoney(2550, 0);
            // 17 tables for 2550 is 150 each, emptying money.
            Assert.True(GameManager.Instance.DataManager.ShopManager.ItemsShop.TryToBuyItem(ItemBasePool.Instance.GetItem("table_wooden"), 17));
            Assert.Equal(0, Money.GetTotalMoneyAmount());
            // The inbox, 16 slots as its panel shows in the next test, ends with 20, one more row
            // of four, and holds all 17.
            Assert.Equal(20, Player.InboxController.GetInventory().MaxSlotsAmount);
            Assert.Equal(17, InInbox("table_wooden"));
        }

        [Fact]
        public void InboxKeepsBoughtItemsEncryptedShowsThemAndADropMovesOneIntoTheBag()
        {
            FreshBoot();
            SetMoney(300, 0);
            // Two tables at 150 use all 300.
            Assert.True(GameManager.Instance.DataManager.ShopManager.ItemsShop.TryToBuyItem(ItemBasePool.Instance.GetItem("table_wooden"), 2));
            // The inbox save in PlayerPrefs holds the item name only once it is decrypted with
            // AES.
            var saved = PlayerPrefs.GetString("PlayerInboxSave");
            Assert.DoesNotContain("table_wooden", saved);
            Assert.Contains("table_wooden", AES.Decrypt(saved, "YOUR_SAVE_ENCRYPTION_KEY"));

            // The inventory button event opens the inbox panel.
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, "InventoryButtonClicked"));
            var panel = Object.FindObjectOfType<PlayerInboxPanel>();
            var inboxSlots = panel.GetComponentsInChildren<ItemHolderSlotViewController>(true);
            // Slot 0 holds a table and slot 2 is empty.
            Assert.Equal(16, inboxSlots.Length);
            Assert.True(inboxSlots[0].ItemIcon.enabled);
            Assert.False(inboxSlots[2].ItemIcon.enabled);

            // The bag's first slot as an inventory panel shows it.
            var bagSlotView = AssetResourcesManager.AddChildFromReference(panel.gameObject, "InventorySlot").GetComponent<ItemHolderSlotViewController>();
            bagSlotView.Initialize();
            bagSlotView.SetItemHolderSlot(Player.InventoryController.PlayerInventory.BagInventory.GetInventorySlotAtIndex(0));
            // SendMessage calls the bag slot view's OnDrop with inbox slot 0 as the dropped
            // object.
            bagSlotView.gameObject.SendMessage("OnDrop", inboxSlots[0].gameObject);
            Assert.Equal(1, Player.InventoryController.PlayerInventory.BagInventory.GetAmountResourceByName("table_wooden"));
            // Slot 0 empties, so it held one table; the other stays in the inbox.
            Assert.False(inboxSlots[0].ItemIcon.enabled);

            TestGame.Quit();
            // After a reboot the inbox still holds the remaining table.
            TestGame.Boot();
            Assert.Equal(1, InInbox("table_wooden"));
        }

        [Fact]
        public void InappPackIsNotCreditedWhileBillingAnswersUnpaidAndIsCreditedWhenDelivered()
        {
            FreshBoot();
            SetMoney(0, 0);
            var shop = InappShop();
            var slots = shop.GetComponentsInChildren<ShopInappSlotView>(true);
            // Three pack slots; slot_1 sells money_pack_medium, as the error text below shows.
            Assert.Equal(new[] { "slot_0", "slot_1", "slot_2" }, slots.Select(s => s.name));
            var buy = slots[1].transform.Find("BuyButton").gameObject;
            var errors = new List<string>();
            // Error-level log lines are how the failed purchase is observed.
            Application.LogCallback log = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
            Application.logMessageReceived += log;
            try
            {
                Click(buy);
                Assert.Equal(0, Money.GetTotalMoneyAmount());
                // A purchase the store does not deliver credits nothing and logs OnPurchaseFailed
                // with the product id.
                Assert.Contains(errors, e => e.StartsWith("OnPurchaseFailed") && e.Contains("money_pack_medium"));

                StandInStore.DeliverNextPurchase = true;
                Click(buy);
                // The 2000 goes to purchase money, not to money.
                Assert.Equal(2000, Money.GetPurchaseMoneyAmount());
                Assert.Equal(0, Money.GetMoneyAmount());
            }
            finally
            {
                // The handler and the flag are restored even if an assert fails, so later tests
                // see neither.
                Application.logMessageReceived -= log;
                StandInStore.DeliverNextPurchase = false;
            }
        }

        [Fact]
        public void RewardedAdGivesNothingWithoutAnAdAndPays25WhenOneIsWatched()
        {
            FreshBoot();
            SetMoney(0, 0);
            var shop = InappShop();
            var watch = shop.transform.Find("WatchAdButton").gameObject;
            // Counts analytics events of the given name recorded so far.
            int Count(string name) => FirebaseAnalytics.RecordedEvents.Count(e => e.Name == name);
            var tries = Count("AdTryToStart");
            var notReady = Count("AdIsNotReady");
            // Two clicks, but only one attempt is counted below, so the second click adds no
            // attempt.
            Click(watch);
            Click(watch);
            Engine.RunSeconds(4.5f);
            // No not-ready report within 4.5 s; one arrives by 5.5 s.
            Assert.Equal(notReady, Count("AdIsNotReady"));
            Engine.RunSeconds(1f);
            Assert.Equal(notReady + 1, Count("AdIsNotReady"));
            Assert.Equal(tries + 1, Count("AdTryToStart"));
            // No ad watched, no reward.
            Assert.Equal(0, Money.GetTotalMoneyAmount());

            // With an ad ready, a click pays 25 into money within two frames.
            StandInAds.AdReady = true;
            Click(watch);
            Engine.RunFrames(2);
            Assert.Equal(25, Money.GetMoneyAmount());
        }
    }
}
