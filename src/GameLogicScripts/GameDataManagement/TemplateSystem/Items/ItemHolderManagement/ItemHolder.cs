/*
 * Holds a stack of one item definition together with its amount, a wear condition kept between 0
 * and 1, and the time it was last shown, and converts that state to and from an
 * ItemHolderSaveModel. Amount and condition changes are reported to the owning ItemHolderSlot once
 * SetParentSlot has been called; before that the notifications go nowhere. The shared
 * ItemHolderNull instance stands for an empty holder, and AddItemAmount and RemoveItemAmount
 * refuse to work on a holder whose item is ItemBase.ItemBaseNull.
 */
using System;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;

namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement
{
	public class ItemHolder
	{
		protected ItemHolderSlot _parentSlot;
		private readonly LockedInt _amount = new LockedInt();
		private float _condition;

		public ItemHolder()
		{
		}

		public ItemHolder(ItemBase item, int amount, float condition = 1)
		{
			_amount.Value = amount;
			Item = item;
			// The setter's change notification does nothing here because no parent slot has been
			// set yet.
			Condition = condition;
			LastShowingTime = DateTime.Now;
		}

        public ItemHolder(ItemHolderSaveModel saveModel)
		{
            _amount.Value = saveModel.Amount;
            // The item is looked up by the saved name, which is the first entry of Names that
            // GetModel writes.
            Item = ItemBasePool.Instance.GetItem(saveModel.ItemName);
            Condition = saveModel.Condition;

            var timeString = saveModel.LastShowingTime;
            // A missing, empty or unreadable saved time falls back to the current time.
            DateTime lastShowingTime;
            LastShowingTime = DateTime.TryParse(timeString, out lastShowingTime) ? lastShowingTime : DateTime.Now;
        }

		/// <summary>
		/// A single shared empty holder; the shown code tests for emptiness by comparing references
		/// against it.
		/// </summary>
		public static ItemHolderNull ItemHolderNull = new ItemHolderNull();

		public ItemBase Item { get; protected set; }

		public DateTime LastShowingTime { get; protected set; }

		public float Condition
		{
			get { return _condition; }
			set
			{
				// Out-of-range input is clamped, so 1.3 becomes 1 and -0.2 becomes 0.
				_condition = UnityEngine.Mathf.Clamp01(value);
				NotifyOnChange();
			}
		}

		public virtual ItemHolderSaveModel GetModel()
		{
			var model = new ItemHolderSaveModel();

			model.ItemName = Item.Names[0];
			model.Amount = _amount.Value;
			model.Condition = Condition;
		    model.LastShowingTime = LastShowingTime.ToString();

			return model;
		}

		public void SetParentSlot(ItemHolderSlot parentSlot)
		{
			_parentSlot = parentSlot;
		}

		/// <summary>
		/// For the same item with MaxInSlot 20 and 15 held this gives 5, a different item gives 0,
		/// and an empty holder offers the checked item's full MaxInSlot.
		/// </summary>
		public int GetFreeItemCapacity(ItemBase itemToCheck)
		{
			if (Item != ItemBase.ItemBaseNull)
			{
				if (Item.Equals(itemToCheck))
				{
					var freeCapacity = UnityEngine.Mathf.Max(0, Item.BaseProperties.MaxInSlot - _amount.Value);
					return freeCapacity;
				}
				return 0;
			}

			return itemToCheck.BaseProperties.MaxInSlot;
		}

		public int GetItemAmount()
		{
			return _amount.Value;
		}

		public void SetItemAmount(int amount)
		{
			_amount.Value = amount;
			NotifyOnChange();
		}

		public virtual bool RemoveItemAmount(int amount)
		{
			if (!IsItemBaseNull() && _amount.Value >= amount)
			{
				_amount.Value -= amount;
				NotifyOnChange();
				return true;
			}
			return false;
		}

		public virtual bool AddItemAmount(int amount)
		{
			// With MaxInSlot 20 and 15 held, adding 5 succeeds, while adding 6 fails and leaves
			// the amount unchanged.
			if (!IsItemBaseNull() && Item.BaseProperties.MaxInSlot - _amount.Value >= amount)
			{
				_amount.Value += amount;
				NotifyOnChange();
				return true;
			}
			return false;
		}

		private bool IsItemBaseNull()
		{
			return Item == ItemBase.ItemBaseNull;
		}

		protected void NotifyOnChange()
		{
		    _parentSlot?.OnItemHolderChange();
		}
	}
}
