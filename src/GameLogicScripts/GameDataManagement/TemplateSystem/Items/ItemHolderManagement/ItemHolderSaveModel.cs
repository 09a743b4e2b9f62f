/*
 * A plain record of one holder's saved fields that is read from and written to JSON and turned
 * back into an ItemHolder through ItemHolderFactory. An ItemName of "ItemHolderNull" marks an
 * empty holder, and for it only the name is written and read.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;

namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement
{
	public class ItemHolderSaveModel
	{
		public string ItemName;
		public int Amount;
	    public int AmmoAmount;
		public float Condition;
	    public string LastShowingTime;

        public ItemHolderSaveModel()
		{
		}

		public ItemHolderSaveModel(JSONObject jsonObject)
		{
		    if (!jsonObject.HasField("ItemName"))
		    {
		        ItemName = "ItemHolderNull";
		    }
		    else
		    {
		        ItemName = jsonObject["ItemName"].str;
		    }

		    if (ItemName == "ItemHolderNull")
		    {
		        return;
		    }

		    // Amount is read without a presence check, while AmmoAmount and Condition default to 0
		    // when they are absent.
		    Amount = (int)jsonObject["Amount"].n;
		    AmmoAmount = !jsonObject.HasField("AmmoAmount") ? 0 : (int)jsonObject["AmmoAmount"].n;
		    Condition = !jsonObject.HasField("Condition") ? 0 : jsonObject["Condition"].n;
		    LastShowingTime = MyJsonHelper.GetStringField(jsonObject, "LastShowingTime", string.Empty);
        }

		public JSONObject GetSerializedJson()
		{
			var jObject = new JSONObject();

		    // An empty name is replaced by the marker, which also changes this object's own
		    // ItemName.
		    if (string.IsNullOrEmpty(ItemName))
		    {
		        ItemName = "ItemHolderNull";
		    }
			jObject.AddField("ItemName", ItemName);
			if (ItemName == "ItemHolderNull")
			{
				return jObject;
			}

			jObject.AddField("Amount", Amount);
		    // ItemHolder.GetModel does not set AmmoAmount, so holders saved that way write 0 here.
		    jObject.AddField("AmmoAmount", AmmoAmount);
		    jObject.AddField("Condition", Condition);
		    jObject.AddField("LastShowingTime", LastShowingTime);

			return jObject;
		}

		public ItemHolder BuildItemHolder()
		{
		    if (string.IsNullOrEmpty(ItemName))
		    {
		        return ItemHolder.ItemHolderNull;
		    }

		    return ItemHolderFactory.Instance.GetItem(this);
		}
	}
}
