/*
 * A lazily created singleton that turns an item id or a save model into an ItemHolder. It returns
 * the shared ItemHolderNull whenever the pool has no item for the given name.
 */
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement
{
	public class ItemHolderFactory
	{
		private static ItemHolderFactory _instance;

		public static ItemHolderFactory Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ItemHolderFactory();
				}

				return _instance;
			}
		}

		public ItemHolder GetItem(string itemId, int amount, float condition = 1)
		{
			ItemHolder itemHolder;
			var item = ItemBasePool.Instance.GetItem(itemId);
			if (item != ItemBase.ItemBaseNull)
			{
				// The requested amount is capped at the slot maximum, so asking for 30 with
				// MaxInSlot 20 gives a holder of 20.
				itemHolder = CreateItemHolder(item, Mathf.Min(item.BaseProperties.MaxInSlot, amount), condition);
			}
			else
			{
				return ItemHolder.ItemHolderNull;
			}

			return itemHolder;
		}

		public ItemHolder GetItem(ItemHolderSaveModel savedItemHolder)
		{
			ItemHolder itemHolder;

			var item = ItemBasePool.Instance.GetItem(savedItemHolder.ItemName);
			if (item != ItemBase.ItemBaseNull)
			{
				// The saved amount is taken as it is, without the cap applied in the id-based
				// overload.
				itemHolder = new ItemHolder(savedItemHolder);
			}
			else
			{
				return ItemHolder.ItemHolderNull;
			}

			return itemHolder;
		}

		public ItemHolder CreateItemHolder(ItemBase item, int itemAmount, float condition = 1)
		{
			if (item == ItemBase.ItemBaseNull)
			{
				return ItemHolder.ItemHolderNull;
			}
			
			return new ItemHolder(item, itemAmount, condition);
		}
	}
}
