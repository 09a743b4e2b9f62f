/*
 * Keeps a resizable list of ItemHolderSlots and the operations that query, fill, empty, reorder
 * and resize them. Every slot is subscribed to the inventory, so an "OnItemChange" from a slot,
 * like most edits made here, runs NotifyChanged: the owner's OnInventoryChange is called first,
 * then "OnInventoryChange" is published to subscribers. When adding, free room in existing holders
 * is filled by TryStackItem before new holders take free slots, and CreateItem checks room with
 * CanBeAddedItem first. Contents round-trip through InventorySaveModel, one entry per slot in
 * order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;

namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement
{
    public class Inventory : IModelViewSubscriber, IModelViewEventBroadcaster
    {
        private readonly ModelViewEventBroadcaster _eventBroadcaster = new ModelViewEventBroadcaster();
        
        private IInventoryOwner _inventoryOwner;
        
        private readonly List<ItemHolderSlot> _slots = new List<ItemHolderSlot>();
        /// <summary>
        /// Defaults to true; this class only stores the flag and never acts on it.
        /// </summary>
        private bool _needAutowearout = true;

        /// <summary>
        /// Each new slot gets this inventory as its parent and is subscribed to it, which is how
        /// slot changes reach NotifyChanged. A count of zero or less leaves the inventory with no
        /// slots.
        /// </summary>
        public Inventory(int slotsAmount = 1)
        {
            for (var i = 0; i < slotsAmount; i++)
            {
                ItemHolderSlot itemHolder = new ItemHolderSlot(this);
                itemHolder.Subscribe(this);
                _slots.Add(itemHolder);
            }
        }

        /// <summary>
        /// Builds one slot per saved slot model in list order, so slot indices match the saved
        /// ones.
        /// </summary>
        public Inventory(InventorySaveModel saveModel)
        {
            for (var i = 0; i < saveModel.Slots.Count; i++)
            {
                ItemHolderSlot itemHolder = new ItemHolderSlot(this, saveModel.Slots[i]);
                itemHolder.Subscribe(this);
                _slots.Add(itemHolder);
            }
        }

        public int MaxSlotsAmount => _slots.Count;

        #region Notifier

        public void SetOwner(IInventoryOwner owner)
        {
            _inventoryOwner = owner;
        }

        /// <summary>
        /// Only "OnItemChange" is acted on; any other message type is ignored.
        /// </summary>
        public void OnNewMessage(IModelViewEventBroadcaster model, string type, object body = null)
        {
            if (type == "OnItemChange")
            {
                 ItemHolderSlot slot = model as ItemHolderSlot;
                 NotifyChanged();
            }
        }
        
        #endregion

        #region Getting data

        public ItemHolder GetItemHolderAtSlotIndex(int index)
        {
            var slot = GetInventorySlotAtIndex(index);

            return slot != null ? slot.GetItem() : null;
        }
        
        /// <summary>
        /// Only the upper bound is checked. An index at or past the end returns null, while a
        /// negative index reaches the list indexer and throws.
        /// </summary>
        public ItemHolderSlot GetInventorySlotAtIndex(int index)
        {
            if(index < _slots.Count)
                return _slots[index];

            return null;
        }
        
        /// <summary>
        /// Adds up what each slot's HasItemAmount reports for the name, so stacks spread over
        /// several slots count together. GetAmountResource does the same for an ItemBase.
        /// </summary>
        public int GetAmountResourceByName(string name)
        {
            int amount = 0;
            foreach (var itemHolderSlot in _slots)
            {
                amount += itemHolderSlot.HasItemAmount(name);
            }

            return amount;
        }

        public int GetAmountResource(ItemBase item)
        {
            int amount = 0;
            foreach (var itemHolderSlot in _slots)
            {
                amount += itemHolderSlot.HasItemAmount(item);
            }

            return amount;
        }
        
        public int GetFreeSlotsAmount()
        {
            int freeSlots = 0;

            foreach (var itemHolderSlot in _slots)
            {
                if (itemHolderSlot.IsFree())
                    freeSlots++;
            }
            return freeSlots;
        }
        
        /// <summary>
        /// Looks for a single slot that holds at least the requested amount; totals across slots
        /// are not combined. With stacks of 3 and 3, a request for 5 returns null.
        /// </summary>
        public ItemHolder GetItemHolderByItemName(string itemName, int amount = 1)
        {
            foreach (var itemHolderSlot in _slots)
            {
                if (itemHolderSlot.HasItemAmount(itemName) >= amount)
                {
                    return itemHolderSlot.GetItem();
                }
            }

            return null;
        }
        #endregion

        #region Other methods
        
        /// <summary>
        /// Ceiling division of itemAmount by MaxInSlot. With MaxInSlot 10 and 25 items, the
        /// remainder is 5, (25 - 5) / 10 = 2, and one more slot is added for the remainder, giving
        /// 3; an amount of 0 needs 0 slots. MaxInSlot must be positive, or the modulo throws.
        /// </summary>
        public static int GetEmptySlotsAmountToPlaceItems(ItemBase item, int itemAmount)
        {
            var remainder = itemAmount % item.BaseProperties.MaxInSlot;
            var needSlots = (itemAmount - remainder) / item.BaseProperties.MaxInSlot;

            if (remainder > 0)
                needSlots += 1;
            return needSlots;
        }
        
        /// <summary>
        /// Sums the free capacity that each occupied holder reports for this item and skips free
        /// slots. It returns as soon as the sum reaches amount, so the result can exceed amount.
        /// </summary>
        public int AmountCanBePlacedInExistingItemHolders(ItemBase item, int amount)
        {
            int canBePlacedInExistingItemHolders = 0;

            foreach (var itemHolderSlot in _slots)
            {
                if (itemHolderSlot.IsFree())
                    continue;
                canBePlacedInExistingItemHolders += itemHolderSlot.GetItem().GetFreeItemCapacity(item);
                if (canBePlacedInExistingItemHolders >= amount)
                    return canBePlacedInExistingItemHolders;
            }

            return canBePlacedInExistingItemHolders;
        }
        
        public bool CanBeAddedItem(string itemName, int amount)
        {
            return CanBeAddedItem(ItemBasePool.Instance.GetItem(itemName), amount);
        }
        
        /// <summary>
        /// Checks capacity without changing anything. Stackable items first use room in existing
        /// holders, and only the shortfall needs free slots; non-stackable items need slots for the
        /// whole amount. Example: with MaxInSlot 10, one holder of 7 and an amount of 15, 3 fit
        /// into that holder and the other 12 need 2 free slots.
        /// </summary>
        public bool CanBeAddedItem(ItemBase item, int amount)
        {
            if (item == ItemBase.ItemBaseNull)
                return false;
            if (item.BaseProperties.IsStackable)
            {
                int canBePlacedInExistingItemHolders = AmountCanBePlacedInExistingItemHolders(item, amount);

                if (canBePlacedInExistingItemHolders < amount)
                {
                    if (GetEmptySlotsAmountToPlaceItems(item, amount - canBePlacedInExistingItemHolders) > GetFreeSlotsAmount())
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (GetEmptySlotsAmountToPlaceItems(item, amount) > GetFreeSlotsAmount())
                {
                    return false;
                }
            }

            return true;
        }
        
        public bool NeedAutoWearout()
        {
            return _needAutowearout;
        }

        public void SetAutoWearout(bool needAutoWearout)
        {
            _needAutowearout = needAutoWearout;
        }
        
        public InventorySaveModel GetInventoryBaseSaveModel()
        {
            InventorySaveModel model = new InventorySaveModel();
            foreach (var itemHolderSlot in _slots)
            {
                model.Slots.Add(itemHolderSlot.GetModel());
            }
            return model;
        }
        
        /// <summary>
        /// Scans in index order, so new holders go to the lowest free index; returns null when
        /// every slot is occupied.
        /// </summary>
        public ItemHolderSlot GetFirstFreeSlot()
        {
            foreach (var itemHolderSlot in _slots)
            {
                if (itemHolderSlot.IsFree())
                    return itemHolderSlot;
            }
            return null;
        }
        #endregion

        #region EditionMethods

        /// <summary>
        /// The owner is told before subscribers; with no owner set, only the broadcast happens.
        /// </summary>
        private void NotifyChanged()
        {
            _inventoryOwner?.OnInventoryChange(this);
            Publish("OnInventoryChange");
        }
        /// <summary>
        /// Appends newSize minus the current count as fresh subscribed slots. A newSize no larger
        /// than the current count adds nothing but still notifies.
        /// </summary>
        public void ExpandInventory(int newSize)
        {
            for (var i = newSize - _slots.Count; i > 0; i--)
            {
                    ItemHolderSlot itemHolder = new ItemHolderSlot(this);
                    itemHolder.Subscribe(this);
                    _slots.Add(itemHolder);
            }
            NotifyChanged();
        }
        
        /// <summary>
        /// Drops slots from the end together with any items they hold; a newSize at or above the
        /// count removes nothing. With needDefragmentation, items are packed toward the front
        /// first, so the trailing slots are the empty ones.
        /// </summary>
        public void TrimInventory(int newSize, bool needDefragmentation = true)
        {
            var dif = _slots.Count - newSize;

            if (needDefragmentation && dif > 0)
            {
                Defragmentation();
            }

            for (var i = dif; i > 0; i--)
            {
                _slots.RemoveAt(_slots.Count - 1);
            }
            NotifyChanged();
        }

        /// <summary>
        /// Packs items toward the front and merges stacks, without calling NotifyChanged itself.
        /// Each occupied slot scans the earlier slots. At the first empty one, its holder moves
        /// there and the scan stops. An earlier holder that reports free capacity for the item
        /// takes up to that much, and a holder that runs out has its slot cleared and stops. With
        /// MaxInSlot 10, the slots [empty, 4, 3] of one item become [7, empty, empty].
        /// </summary>
        public void Defragmentation()
        {
            for (var currentSlotIndex = 0; currentSlotIndex < MaxSlotsAmount; currentSlotIndex++)
            {
                var currentSlot = _slots[currentSlotIndex];

                if (!currentSlot.IsFree())
                {
                    for (var slotIndex = 0; slotIndex < currentSlotIndex; slotIndex++)
                    {
                        var slot = _slots[slotIndex];
                        if (slot.IsFree())
                        {
                            var movedHolder = currentSlot.GetItem();
                            currentSlot.SetItem(ItemHolder.ItemHolderNull);
                            slot.SetItem(movedHolder);
                            break;
                        }
                        else
                        {
                            var freeCapacity = slot.GetItem().GetFreeItemCapacity(currentSlot.GetItem().Item);

                            if (freeCapacity > 0)
                            {
                                // Moves no more than the current holder has, so a small stack
                                // merges whole and a large one is split.
                                freeCapacity = Mathf.Min(currentSlot.GetItem().GetItemAmount(), freeCapacity);

                                slot.GetItem().AddItemAmount(freeCapacity);
                                currentSlot.GetItem().RemoveItemAmount(freeCapacity);

                                if (currentSlot.GetItem().GetItemAmount() <= 0)
                                {
                                    currentSlot.SetItem(ItemHolder.ItemHolderNull);
                                    break;
                                }
                            }
                        }

                    }
                }
            }
        }
        
        /// <summary>
        /// Pads the slot count up to a whole number of rows, then trims whole empty rows, never
        /// going below minSlotAmount. A non-positive row length returns before any modulo by it.
        /// Example: with 10 slots, rows of 4 and 3 items, the remainder of 2 expands the inventory
        /// to 12. The 9 free slots make (9 - 1) / 4 = 2 whole rows, so it trims to
        /// max(minSlotAmount, 12 - 8) = 4.
        /// </summary>
        public void CompressAndOptimizeInventory(int oneLineSlotsCount, int minSlotAmount)
        {
            if (oneLineSlotsCount <= 0)
            {
                return;
            }

            // Defragmenting first leaves the empty slots at the end, which is why the later trim
            // skips its own defragmentation.
            Defragmentation();
            var remainder = MaxSlotsAmount % oneLineSlotsCount;
            
            int newSize;

            if (remainder > 0)
            {
                newSize = MaxSlotsAmount + oneLineSlotsCount - remainder;
                ExpandInventory(newSize);
            }
            var freeSlotsAmount = GetFreeSlotsAmount();
            
            if (freeSlotsAmount >= oneLineSlotsCount)
            {
                var remainderFreeSlots = (freeSlotsAmount - freeSlotsAmount % oneLineSlotsCount) / oneLineSlotsCount;
                
                TrimInventory(Mathf.Max(minSlotAmount, MaxSlotsAmount - (remainderFreeSlots * oneLineSlotsCount)), false);
            }
        }

        /// <summary>
        /// Stacks the holder's amount into existing holders and writes the leftover back into the
        /// holder. If some remains, this same holder object goes into the first free slot. Returns
        /// 0 when everything was stored, otherwise the amount left in the holder because no slot
        /// was free. ItemHolder.ItemHolderNull returns 0 without notifying.
        /// </summary>
        public int Add(ItemHolder item)
        {
            if (item == ItemHolder.ItemHolderNull)
                return 0;

            item.SetItemAmount(TryStackItem(item.Item, item.GetItemAmount()));

            if (item.GetItemAmount() > 0)
            {
                var firstAvaliableSlot = GetFirstFreeSlot();

                if (firstAvaliableSlot != null)
                {
                    firstAvaliableSlot.SetItem(item);
                    item = ItemHolder.ItemHolderNull;
                }
            }
            NotifyChanged();

            return item != ItemHolder.ItemHolderNull ? item.GetItemAmount() : 0;
        }

        /// <summary>
        /// An index past the end changes nothing and sends no notification.
        /// </summary>
        public void SetAt(ItemHolder item, int index)
        {
            var slot = GetInventorySlotAtIndex(index);

            if (slot != null)
            {
                slot.SetItem(item);
                NotifyChanged();
            }
        }
        
        /// <summary>
        /// After stacking, fills free slots with new holders of at most MaxInSlot each until the
        /// amount is used up or no slot is free, and returns what did not fit. For example, 25
        /// items with MaxInSlot 10 and no existing stacks become holders of 10, 10 and 5.
        /// </summary>
        public int AddItemsPack(ItemBase item, int amount)
        {
            amount = TryStackItem(item, amount);

            if (amount > 0)
            {
                ItemHolderSlot firstAvaliableSlot;
                do
                {
                    firstAvaliableSlot = GetFirstFreeSlot();

                    if (firstAvaliableSlot != null)
                    {
                        ItemHolder itemHolder = CreateItemHolder(item, ref amount);
                        firstAvaliableSlot.SetItem(itemHolder);
                    }
                } while (amount > 0 && firstAvaliableSlot != null);
            }
            NotifyChanged();
            return amount;
        }
        
        /// <summary>
        /// All-or-nothing: nothing is added unless CanBeAddedItem accepts the whole amount, which
        /// is why the leftover from AddItemsPack is not examined.
        /// </summary>
        public bool CreateItem(ItemBase item, int amount = 1)
        {
            if (CanBeAddedItem(item, amount))
            {
                AddItemsPack(item, amount);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Empties the slot and notifies; an index past the end is ignored.
        /// </summary>
        public void Remove(int index, bool notify = true)
        {
            var slot = GetInventorySlotAtIndex(index);
            if (slot != null)
            {
                slot.SetItem(ItemHolder.ItemHolderNull);
                NotifyChanged();
            }
        }
        
        /// <summary>
        /// Clears the first slot whose holder compares equal to item with ==, returning true, or
        /// returns false when no slot matches.
        /// </summary>
        public bool Remove(ItemHolder item)
        {
            for (var i = 0; i < MaxSlotsAmount; i++)
            {
                if (GetInventorySlotAtIndex(i).GetItem() == item)
                {
                    Remove(i);
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Checks the total first, so a shortfall returns false with nothing removed. Slots are
        /// then drained in index order, clearing whole stacks and reducing the last one. With
        /// stacks of 5 and 4 and an amount of 7, the 5 is cleared and the 4 drops to 2.
        /// </summary>
        public bool RemoveAmountResourceByName(string name, int amount)
        {
            if (GetAmountResourceByName(name) < amount)
                return false;
            
            for (var i = 0; i < MaxSlotsAmount; i++)
            {
                ItemHolderSlot holderSlot = GetInventorySlotAtIndex(i);
                int holderAmount = holderSlot.HasItemAmount(name);

                if (holderAmount > 0)
                {
                    if (amount >= holderAmount)
                    {
                        amount = amount - holderAmount;
                        holderSlot.SetItem(ItemHolder.ItemHolderNull);
                    }
                    else
                    {
                        holderSlot.RemoveItemAmount(amount);
                        amount = 0;
                    }
                }

                if (amount <= 0)
                    break;
            }
            NotifyChanged();
            return true;
        }

        /// <summary>
        /// remove as many items as there are in the inventory and return the number of unfilled items
        /// </summary>
        /// <param name="item"> removable item</param>
        /// <param name="amount"> remove amount item</param>
        /// <returns>if returned value 0 it mean that all items removed</returns>
        public int RemoveAmountResourceAndReturnNotRemovedAmount(ItemBase item, int amount)
        {
            // Uses the item's first name, so item.Names must not be empty.
            return RemoveAmountResourceAndReturnNotRemovedAmount(item.Names[0], amount);
        }
        
        /// <summary>
        /// Removes what exists without checking first and returns the shortfall. For example,
        /// stacks of 5 and 2 with an amount of 8 are both cleared, and 1 is returned.
        /// </summary>
        public int RemoveAmountResourceAndReturnNotRemovedAmount(string itemName, int amount)
        {
            for (var i = 0; i < MaxSlotsAmount; i++)
            {
                ItemHolderSlot holderSlot = GetInventorySlotAtIndex(i);
                int holderAmount = holderSlot.HasItemAmount(itemName);

                if (holderAmount > 0)
                {
                    if (amount >= holderAmount)
                    {
                        amount = amount - holderAmount;
                        holderSlot.SetItem(ItemHolder.ItemHolderNull);
                    }
                    else
                    {
                        holderSlot.RemoveItemAmount(amount);
                        amount = 0;
                    }
                }
            }
            NotifyChanged();
            
            return amount;
        }
        
        /// <summary>
        /// Empties every slot and sends a single NotifyChanged at the end.
        /// </summary>
        public void Clear()
        {
            for (var i = 0; i < MaxSlotsAmount; i++)
            {
                var slot = GetInventorySlotAtIndex(i);
                slot.SetItem(ItemHolder.ItemHolderNull);
            }
            NotifyChanged();
        }

        /// <summary>
        /// Non-stackable and null items return amount unchanged. Otherwise occupied holders are
        /// filled in index order up to the free capacity each reports, and the rest is returned.
        /// With room for 3 and 10 and an amount of 8, the first takes 3 and the second takes 5,
        /// returning 0.
        /// </summary>
        private int TryStackItem(ItemBase item, int amount)
        {
            if (item != ItemBase.ItemBaseNull && item.BaseProperties.IsStackable)
            {
                for (var i = 0; i < MaxSlotsAmount; i++)
                {
                    ItemHolderSlot currentSlot = GetInventorySlotAtIndex(i);
                    ItemHolder itemHolder = currentSlot.GetItem();

                    if (itemHolder == ItemHolder.ItemHolderNull)
                        continue;

                    int freeCapacity = itemHolder.GetFreeItemCapacity(item);

                    if (freeCapacity > 0)
                    {
                        if (amount <= freeCapacity)
                        {
                            itemHolder.AddItemAmount(amount);
                            return 0;
                        }
                        amount = amount - freeCapacity;
                        itemHolder.AddItemAmount(freeCapacity);
                    }
                }
            }

            return amount;
        }
        
        /// <summary>
        /// Resizes to exactly expectedSize, defragmenting when it shrinks; an equal size returns
        /// without notifying.
        /// </summary>
        public void OptimizeInventory(int expectedSize)
        {
            if (MaxSlotsAmount == expectedSize)
                return;

            if (MaxSlotsAmount > expectedSize)
            {
                TrimInventory(expectedSize, true);
            }
            else
            {
                ExpandInventory(expectedSize);
            }
        }

        /// <summary>
        /// An empty from does nothing, and an empty to receives the holder. Otherwise as much as to
        /// can stack moves over, and if it can stack none, the holders swap. Nothing here calls
        /// NotifyChanged.
        /// </summary>
        public static void SwapOrStackSlots(ItemHolderSlot from, ItemHolderSlot to)
        {
            if (!from.IsFree())
            {
                if (to.IsFree())
                {
                    var newIdenticalHolder = from.GetItem();

                    from.SetItem(ItemHolder.ItemHolderNull);
                    to.SetItem(newIdenticalHolder);
                    return;
                }
                else
                {
                    var freeCapacity = to.CanStackItem(from.GetItem());

                    if (freeCapacity > 0)
                    {
                        var amount = Mathf.Min(freeCapacity, from.GetItem().GetItemAmount());

                        to.AddItemAmount(amount);
                        from.RemoveItemAmount(amount);
                        return;
                    }
                    else
                    {
                        var currentHolder = to.GetItem();
                        var addedHolder = from.GetItem();

                        // Both slots are emptied before reassignment, so each SetItem call goes
                        // into an empty slot.
                        to.SetItem(ItemHolder.ItemHolderNull);
                        from.SetItem(ItemHolder.ItemHolderNull);

                        to.SetItem(addedHolder);
                        from.SetItem(currentHolder);
                    }
                }
            }
        }
        
        /// <summary>
        /// Takes up to MaxInSlot out of the caller's amount through ref: with an amount of 25 and
        /// MaxInSlot 10, it creates a holder of 10 and leaves amount at 15.
        /// </summary>
        public static ItemHolder CreateItemHolder(ItemBase item, ref int amount)
        {
            var holderAmount = Mathf.Min(amount, item.BaseProperties.MaxInSlot);

            amount = amount - holderAmount;

            return ItemHolderFactory.Instance.CreateItemHolder(item, holderAmount);
        }

        #endregion


        #region Subscription
        
        public void Subscribe(IModelViewSubscriber subscriber)
        {
            _eventBroadcaster.Subscribe(subscriber);
        }

        public void Unsubscribe(IModelViewSubscriber subscriber)
        {
            _eventBroadcaster.Unsubscribe(subscriber);
        }

        /// <summary>
        /// mainBroadcaster is ignored; the inventory always passes itself as the source.
        /// </summary>
        public void Publish(string type, object body = null, IModelViewEventBroadcaster mainBroadcaster = null)
        {
            _eventBroadcaster.Publish(type, body, this);
        }
        #endregion

    }
}
