/*
 * Holds at most one ItemHolder for an inventory, using the shared ItemHolder.ItemHolderNull rather
 * than null to mean an empty slot. SetItem is the one place the contents change. It moves the
 * holder's parent-slot link from the old holder to the new one, then publishes "OnItemChange" to
 * subscribers. Condition, amount and stacking calls are passed on to the placed holder. A slot is
 * restored from an InventorySlotSaveModel through ItemHolderFactory and saved back with GetModel.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement
{
    public class ItemHolderSlot : IModelViewEventBroadcaster
    {
        /// <summary>
        /// Chains to the save-model constructor first, so the item is placed before _baseInventory
        /// is assigned. The change event raised in that step reaches no one, because nothing can
        /// have subscribed to a slot that is still being built.
        /// </summary>
        public ItemHolderSlot(Inventory baseInventory, InventorySlotSaveModel saveModel = null)
            : this(saveModel)
        {
            _baseInventory = baseInventory;
        }

        public ItemHolderSlot(InventorySlotSaveModel saveModel = null)
        {
            // A save model without a placed item, or no model at all, gives an empty slot.
            if (saveModel != null && saveModel.PlacedItemSaveModel != null)
            {
                SetItem(ItemHolderFactory.Instance.GetItem(saveModel.PlacedItemSaveModel));
            }
            else
            {
                SetItem(ItemHolder.ItemHolderNull);
            }
        }

        public void SetItem(ItemHolder holder)
        {
            // _placedItem is still null on the first call from a constructor, hence the null
            // check. The sentinel is skipped because it never had a parent slot set.
            if (_placedItem != null && _placedItem != ItemHolder.ItemHolderNull)
            {
                _placedItem.SetParentSlot(null);
            }

            _placedItem = holder;

            // Only a real holder is linked back to this slot. The sentinel is one static instance
            // shared by every empty slot, so it never gets a parent.
            if (_placedItem != ItemHolder.ItemHolderNull)
            {
                _placedItem.SetParentSlot(this);
            }

            NotifyOnChange();
        }

        public ItemHolder GetItem()
        {
            return _placedItem;
        }

        public Inventory GetParentInventory()
        {
            return _baseInventory;
        }

        public float GetItemCondition()
        {
            // Returns 0 for an empty slot instead of reading the sentinel's condition.
            return !IsFree() ? _placedItem.Condition : 0;
        }

        public void SetItemCondition(float condition)
        {
            // Both condition setters do nothing on an empty slot, so the shared sentinel is never
            // changed.
            if (!IsFree())
            {
                _placedItem.Condition = condition;
            }
        }

        public void ChangeItemCondition(float conditionDelta)
        {
            if (!IsFree())
            {
                _placedItem.Condition += conditionDelta;
            }
        }

        public bool NeedAutoWearout()
        {
            // False for a slot built with the constructor that takes no inventory.
            return _baseInventory != null && _baseInventory.NeedAutoWearout();
        }

        public InventorySlotSaveModel GetModel()
        {
            InventorySlotSaveModel model = new InventorySlotSaveModel();
            // An empty slot also writes a model: the one returned by the sentinel's GetModel.
            model.PlacedItemSaveModel = _placedItem.GetModel();
            return model;
        }

        public void ClearIfEmpty()
        {
            // An amount of 0 or below, for example after removing the last 3 of 3, resets the slot
            // through SetItem. That call unlinks the holder and notifies subscribers.
            if (_placedItem != ItemHolder.ItemHolderNull && _placedItem.GetItemAmount() <= 0)
            {
                SetItem(ItemHolder.ItemHolderNull);
            }
        }

        public bool IsFree()
        {
            return _placedItem == ItemHolder.ItemHolderNull;
        }

        public int HasItemAmount(string itemName)
        {
            var r = 0;
            if (!IsFree())
            {
                // Matches any alias in the item's Names list. A holder of 5 items named ["axe",
                // "stone_axe"] returns 5 for either name and 0 for any other.
                if (_placedItem.Item.Names.Contains(itemName))
                {
                    r = _placedItem.GetItemAmount();
                }
            }

            return r;
        }

        public int HasItemAmount(ItemBase item)
        {
            var r = 0;
            if (!IsFree())
            {
                // Uses ItemBase.Equals, which tests whether the placed item's Names contains the
                // given item's first name.
                if (_placedItem.Item.Equals(item))
                {
                    r = _placedItem.GetItemAmount();
                }
            }

            return r;
        }

        /// <summary>
        /// Asks the placed holder how many more units of the given holder's item it can take.
        /// </summary>
        public int CanStackItem(ItemHolder itemHolder)
        {
            return _placedItem.GetFreeItemCapacity(itemHolder.Item);
        }

        public bool RemoveItemAmount(int count)
        {
            return _placedItem.RemoveItemAmount(count);
        }

        public bool AddItemAmount(int count)
        {
            return _placedItem.AddItemAmount(count);
        }

        #region EventSystem

        private readonly ModelViewEventBroadcaster _eventBroadcaster = new ModelViewEventBroadcaster();

        public void Subscribe(IModelViewSubscriber subscriber)
        {
            _eventBroadcaster.Subscribe(subscriber);
        }

        public void Unsubscribe(IModelViewSubscriber subscriber)
        {
            _eventBroadcaster.Unsubscribe(subscriber);
        }

        /// <summary>
        /// The mainBroadcaster argument is not used; the slot always passes itself as the event
        /// source.
        /// </summary>
        public void Publish(string type, object body = null, IModelViewEventBroadcaster mainBroadcaster = null)
        {
            _eventBroadcaster.Publish(type, body, this);
        }

        protected void NotifyOnChange()
        {
            Publish("OnItemChange");
        }

        /// <summary>
        /// Called when the placed holder changes. A holder that has run out is dropped before
        /// subscribers hear about the change.
        /// </summary>
        public void OnItemHolderChange()
        {
            ClearIfEmpty();
            NotifyOnChange();
        }
        #endregion

        #region FieldsAndProperties

        private Inventory _baseInventory;
        private ItemHolder _placedItem;

        #endregion
    }
}
