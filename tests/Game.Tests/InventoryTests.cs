/*
 * Tests the player's inventories end to end on a booted game: stacking and overflow in the bag,
 * splitting and merging stacks by drag-and-drop through the move dialog, slot selection and
 * tooltips, the take-all command, inbox saving and defragmenting, and the commands that change
 * what is in hand or open panels. Each test starts with FreshBoot and then drives the game through
 * the same events, listener callbacks and frame runs that real input would. Private UI fields are
 * read by reflection. The game state lives in singletons, so every read goes back through them
 * after a boot.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement.ShopUi;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using GameLogicScripts;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemsUi;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement.PlayerInventoryUi;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class InventoryTests
    {
        /// <summary>
        /// These expression-bodied properties resolve through the singletons on every access, so
        /// after a new boot they read the new player and bag, not objects from an earlier session.
        /// </summary>
        private static GlobalPlayerController Player => MainGameLogicManager.Instance.GlobalWorldController.EntityManager.PlayerController;
        private static Inventory Bag => Player.InventoryController.PlayerInventory.BagInventory;
        /// <summary>
        /// White paint is the only item here; the stacks asserted below (15 becoming 10 and 5) show
        /// that its stack size is ten.
        /// </summary>
        private static ItemBase Paint => ItemBasePool.Instance.GetItem("paint_white");

        /// <summary>
        /// Deleting the save first makes the player start from the game's defaults instead of from
        /// what an earlier test left. Waiting for save writes afterwards keeps writes started by
        /// the boot from landing during the test.
        /// </summary>
        private static void FreshBoot()
        {
            TestGame.DeleteSave();
            TestGame.Boot();
            TestGame.WaitForSaveWrites();
        }

        /// <summary>
        /// Looks up a public or non-public instance field declared on the object's runtime type. A
        /// private field declared only on a base class is not found, so GetValue then fails on a
        /// null FieldInfo.
        /// </summary>
        private static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

        /// <summary>
        /// Calls the NGUI listener's onClick delegate directly, skipping raycasts and input, so the
        /// button does not need to be visible or under a pointer.
        /// </summary>
        private static void Click(Component c) => UIEventListener.Get(c.gameObject).onClick(c.gameObject);

        private static int Amount(Inventory inventory, int index) => inventory.GetItemHolderAtSlotIndex(index).GetItemAmount();

        /// <summary>Shows a second inventory as the game's ShowUiView event does.</summary>
        private static InventorySlotsPanel ShowSlaveInventory(Inventory inventory)
        {
            // Publishes the same ShowUiView message the game sends, with the panel name and the
            // inventory passed under the "inventory" key.
            UiEventsBroadcaster.Instance.Publish(UiEventType.ShowUiView, new ShowUiPanelMessage("PlayerInventoryInteractionPanel",
                new Dictionary<string, object> { { "inventory", inventory } }));
            // The last InventorySlotsPanel found is taken as the one just opened for the given
            // inventory.
            return Object.FindObjectsOfType<InventorySlotsPanel>().Last();
        }

        /// <summary>
        /// Searches inactive children too, because the unselected hands are disabled. Single throws
        /// unless exactly one HandsController has the name.
        /// </summary>
        private static HandsController Hands(string name) =>
            LevelManager.Instance.GameplayManager.Player.GetComponentsInChildren<HandsController>(true).Single(h => h.name == name);

        [Fact]
        public void ItemsStackUpToTheirStackSizeAndTheOverflowIsLeftOver()
        {
            FreshBoot();
            // All 15 fit, so the returned leftover is 0: one full stack of 10 in slot 0 and the
            // remaining 5 in slot 1.
            Assert.Equal(0, Player.InventoryController.PlayerInventory.AddItemPack(Paint, 15));
            Assert.Equal(new[] { 10, 5 }, new[] { Amount(Bag, 0), Amount(Bag, 1) });

            // The bag holds 200 in all, so 15 + 190 = 205 leaves 5 returned. With no free slot
            // left, that means twenty full stacks of ten.
            Assert.Equal(5, Player.InventoryController.PlayerInventory.AddItemPack(Paint, 190));
            Assert.Equal(0, Bag.GetFreeSlotsAmount());
            Assert.Equal(200, Bag.GetAmountResourceByName("paint_white"));
            // A full bag makes AddItem report failure instead of dropping the item.
            Assert.False(Player.InventoryController.PlayerInventory.AddItem("paint_white", 1));

            // Empty slots are room for new stacks only, not room in existing ones as well.
            var twoSlots = new Inventory(2);
            // Two slots of ten hold at most 20, so 25 cannot fit.
            Assert.False(twoSlots.CanBeAddedItem(Paint, 25));
            twoSlots.AddItemsPack(Paint, 5);
            // With 5 in slot 0, there is room for 5 more there plus 10 in the empty slot 1, which
            // makes exactly 15.
            Assert.True(twoSlots.CanBeAddedItem(Paint, 15));
        }

        [Fact]
        public void DraggingASplitsTheStackThroughTheDialogAndDraggingBackStacksIt()
        {
            FreshBoot();
            var chest = new Inventory(4);
            chest.AddItemsPack(Paint, 8);
            var views = ShowSlaveInventory(chest).InventorySlotViewControllers;

            // OnDrop is sent to the target view with the dragged view as its argument. Dropping
            // slot 0's stack on empty slot 2 opens the move dialog instead of moving the whole
            // stack.
            views[2].gameObject.SendMessage("OnDrop", views[0].gameObject);
            var dialog = Object.FindObjectOfType<MoveToInventoryPanel>();
            // Three sevenths of the bar is asserted to move four of the eight, leaving four in
            // slot 0.
            Field<UIScrollBar>(dialog, "ScrollBar").value = 3f / 7f;
            Click(Field<UiButtonController>(dialog, "_okButton"));
            Assert.Equal(new[] { 4, 4 }, new[] { Amount(chest, 0), Amount(chest, 2) });
            // The target view's label is refreshed along with the data.
            Assert.Equal("4", views[2].ItemAmountLabel.text);

            // Dropping slot 2 back onto slot 0, which holds the same item, merges 4 + 4 = 8
            // without a dialog and frees slot 2.
            views[0].gameObject.SendMessage("OnDrop", views[2].gameObject);
            Assert.Equal(8, Amount(chest, 0));
            Assert.True(chest.GetInventorySlotAtIndex(2).IsFree());
        }

        [Fact]
        public void ASelectedSlotIsHighlightedAndALongTapShowsTheItemTooltip()
        {
            FreshBoot();
            var chest = new Inventory(2);
            chest.AddItemsPack(Paint, 12);
            var views = ShowSlaveInventory(chest).InventorySlotViewControllers;

            // Clicking a view selects it: the selected background turns green and the others stay
            // grey.
            Click(views[1]);
            Assert.Equal(Color.green, views[1].Background.color);
            Assert.Equal(Color.grey, views[0].Background.color);

            // A press held for 0.6 s counts as a long tap and opens the tooltip. The tooltip shows
            // the item name in upper case.
            views[0].SendMessage("OnPress", true);
            Engine.RunSeconds(0.6f);
            var tooltip = Object.FindObjectOfType<ItemHolderTooltip>();
            Assert.Equal("WHITE PAINT", Field<UILabel>(tooltip, "_nameLabel").text);
        }

        [Fact]
        public void TakeAllMovesTheShownInventoryIntoTheBagAndNothingOnceItIsHidden()
        {
            FreshBoot();
            Player.InventoryController.PlayerInventory.AddItemPack(Paint, 5);
            var chest = new Inventory(3);
            chest.AddItemsPack(Paint, 12);
            var panel = ShowSlaveInventory(chest);

            // The command moves everything from the shown chest: 5 already in the bag plus 12
            // makes 17, and all 3 chest slots are empty again.
            EventBus.Instance.Publish(Topic.InventoryEvents, new BaseEventBusMessage(Topic.InventoryEvents, "TakeAllFromSlaveInventory"));
            Assert.Equal(17, Bag.GetAmountResourceByName("paint_white"));
            Assert.Equal(3, chest.GetFreeSlotsAmount());

            chest.AddItemsPack(Paint, 1);
            // Once the panel is hidden, the same command no longer takes from the chest, so the
            // single added paint stays there.
            panel.Hide();
            EventBus.Instance.Publish(Topic.InventoryEvents, new BaseEventBusMessage(Topic.InventoryEvents, "TakeAllFromSlaveInventory"));
            Assert.Equal(1, chest.GetAmountResourceByName("paint_white"));
        }

        [Fact]
        public void AnExpandedInboxIsSavedAndDefragmentedOnANewBootAndTheMovedStackStaysInItsSlot()
        {
            FreshBoot();
            var inbox = Player.InboxController.GetInventory();
            // The inbox is expanded by 20 slots, and a stack of 3 is placed straight into slot 18
            // through the holder factory.
            inbox.ExpandInventory(20);
            inbox.GetInventorySlotAtIndex(18).SetItem(ItemHolderFactory.Instance.GetItem("paint_white", 3));
            // Quitting ends the session. The next Boot does not delete the save, so it loads what
            // this session left.
            TestGame.Quit();

            TestGame.Boot();
            inbox = Player.InboxController.GetInventory();
            // After loading, the inbox is back to 16 slots and the stack from slot 18 is packed
            // into slot 0.
            Assert.Equal(16, inbox.MaxSlotsAmount);
            Assert.Equal(3, Amount(inbox, 0));
            // Removing through slot 0's holder frees slot 0, which shows that the loaded holder
            // belongs to that slot and not to its old index.
            inbox.GetItemHolderAtSlotIndex(0).RemoveItemAmount(3);
            Assert.True(inbox.GetInventorySlotAtIndex(0).IsFree());
        }

        [Fact]
        public void TheBagSurvivesASaveAndANewBoot()
        {
            FreshBoot();
            Player.InventoryController.PlayerInventory.AddItemPack(Paint, 15);
            TestGame.Quit();

            TestGame.Boot();
            // The same 10 and 5 split comes back from the save, in the same slots.
            Assert.Equal(new[] { 10, 5 }, new[] { Amount(Bag, 0), Amount(Bag, 1) });
        }

        [Fact]
        public void TheQuickInventoryPutsTheMopInHandWithItsTool()
        {
            FreshBoot();
            var quick = Object.FindObjectOfType<UiQuickInventoryWidget>();
            // The quick-inventory's mop button switches the active hands from EmptyHands to
            // MopHands and enables the mop tool.
            Click(Field<UiButtonController>(quick, "_mopButton"));

            Assert.True(Hands("MopHands").gameObject.activeSelf);
            Assert.False(Hands("EmptyHands").gameObject.activeSelf);
            Assert.True(Object.FindObjectOfType<MopToolController>().gameObject.activeInHierarchy);
        }

        [Fact]
        public void ThePdaOpensItsPanelAfterItsEnterClipHandsOnAShopPickAfterItsExitClipAndItsCloseButtonLeavesToEmptyHands()
        {
            FreshBoot();
            var pdaButton = Field<UiButtonController>(Object.FindObjectOfType<UiActionButtonsView>(), "_showPdaButton");
            // The PDA hands are active at once, but the panel only exists after the enter clip
            // plays, which the one-second run covers.
            Click(pdaButton);
            var pda = Hands("PdaHands");
            Assert.True(pda.gameObject.activeSelf);
            Assert.Null(Object.FindObjectOfType<UiPlayerPdaPanel>());

            Engine.RunSeconds(1);
            var panel = Object.FindObjectOfType<UiPlayerPdaPanel>();
            Assert.True(panel.gameObject.activeInHierarchy);
            Assert.True(Field<UIWidget>(panel, "_childPanelContainer").GetComponentInChildren<UiBaseView>() != null);

            // Choosing the grey sofa in the shop hides the panel. The PDA hands stay until their
            // exit clip ends, then FurnitureHands take over with the furniture template.
            Click(panel.GetComponentsInChildren<ShopSlotView>(true).First(s => s.SlotItem.Names[0] == "sofa_grey"));
            Assert.False(panel.gameObject.activeSelf);
            Assert.True(pda.gameObject.activeSelf);
            Engine.RunSeconds(1);
            Assert.False(pda.gameObject.activeSelf);
            Assert.True(Hands("FurnitureHands").gameObject.activeSelf);
            Assert.True(Object.FindObjectOfType<FurnitureItemTemplateController>().gameObject.activeInHierarchy);

            // Opening the PDA again reuses the same panel object, which the asserts below read.
            Click(pdaButton);
            Engine.RunSeconds(1);
            Assert.True(panel.gameObject.activeSelf);
            // The close button hides the panel at once, and after the exit clip the hands go back
            // to empty.
            Click(Field<UiButtonController>(panel, "_closeWindowButton"));
            Assert.False(panel.gameObject.activeSelf);
            Engine.RunSeconds(1);
            Assert.True(Hands("EmptyHands").gameObject.activeSelf);
            Assert.False(pda.gameObject.activeSelf);
        }

        [Fact]
        public void TheInventoryEquipmentAndCraftCommandsOpenTheirPanelsAndTheInboxPanelFollowsItsInventory()
        {
            FreshBoot();
            // Publishes the three HUD button messages in turn, as the buttons would, and then
            // checks for each panel.
            foreach (var name in new[] { "InventoryButtonClicked", "EquipmentButtonClicked", "CraftButtonClicked" })
                UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, name));

            Assert.NotNull(Object.FindObjectOfType<EquipmentPanel>());
            Assert.Contains(Object.FindObjectsOfType<UiBasePanelView>(), p => p.name.StartsWith("PlayerCraftPanel"));
            var inboxPanel = Object.FindObjectOfType<PlayerInboxPanel>();
            var grid = Field<UIGrid>(inboxPanel, "_slotsGrid");
            // The inbox panel starts with one grid child for each of the 16 default slots.
            Assert.Equal(16, grid.transform.childCount);

            // Adding 17 mops grows the inbox, and the panel rebuilds its grid to 20 slot views to
            // match.
            Player.InboxController.AddToInventory(ItemBasePool.Instance.GetItem("mop_level_1"), 17);
            Assert.Equal(20, grid.GetComponentsInChildren<ItemHolderSlotViewController>().Length);
        }
    }
}
