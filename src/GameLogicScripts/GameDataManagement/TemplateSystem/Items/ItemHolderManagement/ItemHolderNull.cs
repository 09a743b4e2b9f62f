/*
 * An empty-holder variant whose item is ItemBase.ItemBaseNull. Every constructor ignores its
 * arguments and removals return false, while the base AddItemAmount also fails because of the null
 * item.
 */
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;

namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement
{
	public class ItemHolderNull : ItemHolder
	{
		public ItemHolderNull()
		{
			Item = ItemBase.ItemBaseNull;
		}

		public ItemHolderNull(ItemBase item, int amount, float condition = 1) : this()
		{
		}

        public ItemHolderNull(ItemHolderSaveModel saveModel) : this()
        {
        }

        public override ItemHolderSaveModel GetModel()
		{
			var model = new ItemHolderSaveModel();
			model.ItemName = "ItemBaseNull";

			return model;
		}

		public override bool RemoveItemAmount(int amount)
		{
			return false;
		}
	}
}
