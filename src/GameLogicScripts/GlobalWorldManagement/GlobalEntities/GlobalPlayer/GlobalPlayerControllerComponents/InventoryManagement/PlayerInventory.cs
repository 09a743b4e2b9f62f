/*
 * Groups the player's bag inventory with the clothing and items equipment, and routes counting,
 * space checks, adding and removing to the bag alone. The three fields stay null until
 * InitializeDefault or RestoreFromModel runs, so one of them must come first. Name-based methods
 * resolve items through ItemBasePool or ItemHolderFactory and then defer to the ItemBase or
 * ItemHolder overloads. Space checks first fill room left in existing stacks of stackable items
 * and then draw on a single pool of free bag slots. GetModel gathers the three save models for
 * persistence, and Merge pulls whole holders out of another inventory.
 */
using System.Collections.Generic;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement
{
    public class PlayerInventory
    {
        public Inventory BagInventory;
        public PlayerClothingEquipment ClothingEquipment;
        public PlayerItemsEquipment ItemsEquipment;

        /// <summary>
        /// The slot count of the bag created by InitializeDefault.
        /// </summary>
        public const int BAG_SLOTS_AMOUNT = 20;

        public PlayerInventory()
        {
        }

        public void InitializeDefault()
        {
            BagInventory = new Inventory(BAG_SLOTS_AMOUNT);
            ClothingEquipment = new PlayerClothingEquipment();
            ItemsEquipment = new PlayerItemsEquipment();
        }

        /// <summary>
        /// The save model and all three of its parts must be non-null.
        /// </summary>
        public void RestoreFromModel(PlayerInventorySaveModel playerInventorySaveModel)
        {
            BagInventory = new Inventory(playerInventorySaveModel.BagInventorySaveModel);
            ClothingEquipment = new PlayerClothingEquipment(playerInventorySaveModel.ClothingEquipmentSaveModel);
            ItemsEquipment = new PlayerItemsEquipment(playerInventorySaveModel.ItemsEquipmentSaveModel);
        }

        /// <summary>
        /// Only the bag is counted; equipment slots add nothing.
        /// </summary>
        public int GetAmountResourceByName(string name)
        {
            var amount = 0;
            amount += BagInventory.GetAmountResourceByName(name);
            return amount;
        }

        public int GetAmountResource(ItemBase item)
        {
            var amount = 0;
            amount += BagInventory.GetAmountResource(item);
            return amount;
        }

        /// <summary>
        /// Each required amount is multiplied by packsAmount. A pack of {"wood": 3} with
        /// packsAmount 2 needs 6 wood. An empty pack returns true.
        /// </summary>
        public bool ContainsItemPack(Dictionary<string, int> itemPack, int packsAmount = 1)
        {
            foreach (var itemPair in itemPack)
            {
                var amount = GetAmountResourceByName(itemPair.Key);
                if (amount < itemPair.Value * packsAmount)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// All or nothing: the holder is added only if its whole amount fits, and null holders or
        /// null items return false without changes.
        /// </summary>
        public bool AddItem(ItemHolder itemHolder)
        {
            if(itemHolder == ItemHolder.ItemHolderNull || itemHolder.Item == ItemBase.ItemBaseNull)
            {
                return false;
            }

            if (BagInventory.CanBeAddedItem(itemHolder.Item, itemHolder.GetItemAmount()))
            {
                BagInventory.Add(itemHolder);
                return true;
            }
            
            return false;
        }

        public bool AddItem(string itemName, int amount)
        {
            return AddItem(ItemHolderFactory.Instance.GetItem(itemName, amount));
        }

        /// <summary>
        /// Each entry's amount is scaled by packsAmount before it is added.
        /// </summary>
        public void AddItemPackOrDropToTheGround(Dictionary<string, int> items, int packsAmount = 1)
        {
            foreach (var item in items)
            {
                AddItemPackOrDropToTheGround(item.Key, item.Value * packsAmount, false);
            }
        }
        
        public void AddItemPackOrDropToTheGround(string itemName, int amount, bool notify = true)
        {
            AddItemPackOrDropToTheGround(ItemBasePool.Instance.GetItem(itemName), amount, true);
        }
        
        public void AddItemPackOrDropToTheGround(ItemBase itemBase, int amount, bool notify = true)
        {
            var amountAdded = AddItemPack(itemBase, amount, notify);
            DropItemToTheGround(itemBase, amountAdded);
        }

        public void AddItemOrDropToTheGround(ItemHolder holder)
        {
            // The int returned by Add decides the fallback: when it is positive, the holder is
            // passed to DropItemToTheGround.
            if (BagInventory.Add(holder) > 0)
            {
                DropItemToTheGround(holder);
            }
        }
        
        public void DropItemToTheGround(ItemHolder holder)
        {
            // Null or empty holders are ignored.
            if (holder == ItemHolder.ItemHolderNull || holder.GetItemAmount() == 0)
            {
                return;
            }

            DropItemToTheGround(holder.Item, holder.GetItemAmount());
        }

        public void DropItemToTheGround(ItemBase itemBase, int amount)
        {
            // A non-positive amount returns at once.
            if (amount <= 0)
            {
                return;
            }
        }

        /// <summary>
        /// Returns the int produced by the bag's AddItemsPack.
        /// </summary>
        public int AddItemPack(ItemBase itemBase, int amount, bool notify = true)
        {
            var amountAdded = BagInventory.AddItemsPack(itemBase, amount);
            return amountAdded;
        }
        
        /// <summary>
        /// All or nothing: nothing is added unless IsEnoughPlaceForItems approves the whole
        /// dictionary.
        /// </summary>
        public bool AddItemsPack(Dictionary<ItemBase, int> itemsDict, bool notify = true)
        {
            if(IsEnoughPlaceForItems(itemsDict))
            {
                foreach (var item in itemsDict)
                {
                    var amountAdded = BagInventory.AddItemsPack(item.Key, item.Value);
                }

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Free slots form one shared budget across all entries. Example: 3 free slots, 25
        /// stackable wood, existing stacks take 5, and the remaining 20 need 2 empty slots at 10
        /// per slot, leaving 1 free slot for the next entry. Non-stackable items skip the
        /// existing-stack step. The method returns false as soon as the budget drops below zero.
        /// </summary>
        public bool IsEnoughPlaceForItems(Dictionary<ItemBase, int> itemsDict)
        {
            var emptySlotsAmount = BagInventory.GetFreeSlotsAmount();
            foreach (var item in itemsDict)
            {
                var amountLeft = item.Value;
                if (item.Key.BaseProperties.IsStackable)
                {
                    amountLeft -= AmountCanBePlacedInExistingItemHolders(item.Key, item.Value);
                    if (amountLeft > 0)
                    {
                        var emptySlotsNeeded = Inventory.GetEmptySlotsAmountToPlaceItems(item.Key, amountLeft);
                        emptySlotsAmount -= emptySlotsNeeded;
                        if (emptySlotsAmount < 0)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    var emptySlotsNeeded = Inventory.GetEmptySlotsAmountToPlaceItems(item.Key, amountLeft);
                    emptySlotsAmount -= emptySlotsNeeded;
                    if (emptySlotsAmount < 0)
                    {
                        return false;
                    }
                }
            }

            // Every decrement is checked above, so by this point the budget is never negative.
            return emptySlotsAmount >= 0;
        }
        
        public bool IsEnoughPlaceForItem(string itemName, int count)
        {
            return IsEnoughPlaceForItem(ItemBasePool.Instance.GetItem(itemName), count);
        }

        /// <summary>
        /// The single-item form of IsEnoughPlaceForItems, using the same existing-stack and
        /// empty-slot steps.
        /// </summary>
        public bool IsEnoughPlaceForItem(ItemBase item, int count)
        {
            var emptySlotsAmount = BagInventory.GetFreeSlotsAmount();
            var amountLeft = count;
            if (item.BaseProperties.IsStackable)
            {
                amountLeft -= AmountCanBePlacedInExistingItemHolders(item, count);
                if (amountLeft > 0)
                {
                    var emptySlotsNeeded = Inventory.GetEmptySlotsAmountToPlaceItems(item, amountLeft);
                    emptySlotsAmount -= emptySlotsNeeded;
                    if (emptySlotsAmount < 0)
                    {
                        return false;
                    }
                }
            }
            else
            {
                var emptySlotsNeeded = Inventory.GetEmptySlotsAmountToPlaceItems(item, amountLeft);
                emptySlotsAmount -= emptySlotsNeeded;
                if (emptySlotsAmount < 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Counts room only in the bag's current holders of this item.
        /// </summary>
        private int AmountCanBePlacedInExistingItemHolders(ItemBase item, int amount)
        {
            var amountCanBePlaced = 0;
            amountCanBePlaced += BagInventory.AmountCanBePlacedInExistingItemHolders(item, amount);
            return amountCanBePlaced;
        }
        
        /// <summary>
        /// Each amount is scaled by packsAmount, and entries are removed from the bag one after
        /// another.
        /// </summary>
        public void RemoveResourcePack(Dictionary<string, int> itemsPack, int packsAmount = 1)
        {
            foreach (var itemPair in itemsPack)
            {
                RemoveAmountResourceByName(itemPair.Key, itemPair.Value * packsAmount);
            }
        }

        public void RemoveAmountResourceByName(string itemName, int amount)
        {
            RemoveAmountResource(ItemBasePool.Instance.GetItem(itemName), amount);
        }

        public void RemoveAmountResource(ItemBase item, int amount)
        {
            amount = BagInventory.RemoveAmountResourceAndReturnNotRemovedAmount(item, amount);
        }

        public ItemHolder GetItemHolderByItemName(string itemName, int amount = 1)
        {
            var itemHolder = BagInventory.GetItemHolderByItemName(itemName, amount);
            return itemHolder;
        }

        public PlayerInventorySaveModel GetModel()
        {
            var playerModel = new PlayerInventorySaveModel();
            playerModel.BagInventorySaveModel = BagInventory.GetInventoryBaseSaveModel();
            playerModel.ClothingEquipmentSaveModel = ClothingEquipment.GetSaveModel();
            playerModel.ItemsEquipmentSaveModel = ItemsEquipment.GetSaveModel();
            return playerModel;
        }

        /// <summary>
        /// Visits every slot index of the other inventory. A holder that fits whole into the bag is
        /// added and then removed from its source slot. A holder that does not fit stays where it
        /// is. If a slot yields ItemHolderNull, AddItem returns false and the slot is left alone.
        /// </summary>
        public void Merge(Inventory inventory)
        {
            for (int i = 0; i < inventory.MaxSlotsAmount; i++)
            {
                var itemHolder = inventory.GetItemHolderAtSlotIndex(i);
                if (AddItem(itemHolder))
                {
                    inventory.Remove(i, false);
                }
            }
        }
    }
}
