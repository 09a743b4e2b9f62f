/*
 * Keeps an extra, growable inventory for the player, loaded from PlayerPrefs as an AES-encrypted
 * JSON string and written back on every change. The constructor either restores the saved
 * inventory and compacts it, or creates an empty one of 16 slots, and then subscribes to it. Each
 * "OnInventoryChange" event it receives rewrites the whole save. Adds are not refused for lack of
 * room: when an item does not fit, ExpandForItemsCount first grows the inventory in steps of 4
 * slots. ClearOnDestroy saves one last time and then unsubscribes.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using UnityEngine;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using System.Collections.Generic;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement
{
    public class PlayerInboxController : IModelViewSubscriber
    {
        private Inventory _inboxInventory;
        private const int INIT_SLOTS_AMOUNT = 16;

        private bool _clearInbox;
        
        public PlayerInboxController()
        {
            // A missing save yields a model whose InboxInventorySaveModel is null, and that sends
            // control to InitializeDefaults.
            var saveModel = ReadSaveModel();
            if (saveModel.InboxInventorySaveModel != null && !_clearInbox)
            {
                _inboxInventory = new Inventory(saveModel.InboxInventorySaveModel);
                OptimizeInventory();
            }
            else
            {
                InitializeDefaults();
            }
            
            // Subscribing comes last, so changes made while restoring and compacting do not
            // trigger a save.
            _inboxInventory.Subscribe(this);
        }

        public void OnNewMessage(IModelViewEventBroadcaster model, string type, object body = null)
        {
            if (type == "OnInventoryChange")
            {
                OnInventoryChange();
            }
        }

        public Inventory GetInventory()
        {
            return _inboxInventory;
        }        
        
        /// <summary>
        /// Each entry is added on its own, so the inventory may grow once for each entry.
        /// </summary>
        public void AddToInventory(Dictionary<ItemBase, int> itemsToAdd)
        {
            foreach (var keyValue in itemsToAdd)
            {
                AddToInventory(keyValue.Key, keyValue.Value);
            }
        }
        
        public void AddToInventory(ItemBase item, int amount = 1)
        {
            if (item == ItemBase.ItemBaseNull)
            {
                return;
            }

            if (_inboxInventory.CanBeAddedItem(item, amount) == false)
            {
                // The slot count is a ceiling division of the amount by the stack limit. For 25
                // items with MaxInSlot 10 it is (24 / 10) + 1 = 3. Room left in existing stacks is
                // not counted.
                var requiredCellsAmount = ((amount - 1) / item.BaseProperties.MaxInSlot) + 1;
                ExpandForItemsCount(requiredCellsAmount);
            }
            
            _inboxInventory.AddItemsPack(item, amount);
        }

        public void AddItemHolder(ItemHolder itemHolder)
        {
            // Uses the same slot estimate as the item overload, taken from the holder's item and
            // amount.
            if (_inboxInventory.CanBeAddedItem(itemHolder.Item, itemHolder.GetItemAmount()) == false)
            {
                var requiredCellsAmount = ((itemHolder.GetItemAmount() - 1) / itemHolder.Item.BaseProperties.MaxInSlot) + 1;
                ExpandForItemsCount(requiredCellsAmount);
            }
            
            _inboxInventory.Add(itemHolder);
        }

        public void ClearOnDestroy()
        {
            // Writes the save before unsubscribing, so the final state reaches PlayerPrefs.
            if (_inboxInventory != null)
            {
                WriteSaveModelToDisk();
                _inboxInventory.Unsubscribe(this);
            }
        }
		
        /// <summary>
        /// The argument is a slot count passed by the add methods. Free slots are subtracted first,
        /// and any shortfall is rounded up to a multiple of 4. Needing 5 slots with 0 free gives
        /// ((5 - 1) / 4) + 1 = 2 steps, so MaxSlotsAmount + 8 is passed. A shortfall of zero or
        /// less changes nothing.
        /// </summary>
        public void ExpandForItemsCount(int itemsCount)
        {
            itemsCount -= _inboxInventory.GetFreeSlotsAmount();
            if (itemsCount > 0)
            {
                var cellsToExpand = ((itemsCount - 1) / 4) + 1;
                _inboxInventory.ExpandInventory(_inboxInventory.MaxSlotsAmount + cellsToExpand * 4);
            }
        }
		
        private void OnInventoryChange()
        {
            WriteSaveModelToDisk();
        }

        private void InitializeDefaults()
        {
            _inboxInventory = new Inventory(INIT_SLOTS_AMOUNT);
        }
        
        private void OptimizeInventory()
        {
            // Passes the same step of 4 used by ExpandForItemsCount and the initial size of 16
            // used by InitializeDefaults.
            _inboxInventory.CompressAndOptimizeInventory(4, INIT_SLOTS_AMOUNT);
        }
        
        /// <summary>
        /// Returns an empty model when the key is absent. Otherwise the stored string is decrypted,
        /// parsed as JSON and wrapped.
        /// </summary>
        private PlayerInboxSaveModel ReadSaveModel()
        {
            if (PlayerPrefs.HasKey("PlayerInboxSave"))
            {
                var encryptedSaveModel = PlayerPrefs.GetString("PlayerInboxSave");
                var decryptedMessage = AES.Decrypt(encryptedSaveModel, "YOUR_SAVE_ENCRYPTION_KEY");
                var deserializedJson = new JSONObject(decryptedMessage);
                var saveModel = new PlayerInboxSaveModel(deserializedJson);
                return saveModel;
            }

            return new PlayerInboxSaveModel();
        }

        /// <summary>
        /// Rebuilds the full save model from the current inventory on every call and flushes
        /// PlayerPrefs with Save, so every change costs one serialize, encrypt and write.
        /// </summary>
        private void WriteSaveModelToDisk()
        {
            var playerInventorySaveModel = new PlayerInboxSaveModel();
            playerInventorySaveModel.InboxInventorySaveModel = _inboxInventory.GetInventoryBaseSaveModel();
            var serializedJson = playerInventorySaveModel.GetSerializedJson().ToString();
            var encryptedSaveModel = AES.Encrypt(serializedJson, "YOUR_SAVE_ENCRYPTION_KEY");
            PlayerPrefs.SetString("PlayerInboxSave", encryptedSaveModel);
            PlayerPrefs.Save();
        }
    }
}
