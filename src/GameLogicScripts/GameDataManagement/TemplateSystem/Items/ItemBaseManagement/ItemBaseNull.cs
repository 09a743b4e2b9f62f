/*
 * Sentinel ItemBase whose only name is "ItemBaseNull". It has no property groups, and its JSON
 * constructor ignores the JSON it is given.
 */
namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement
{
    using System.Collections.Generic;


    public class ItemBaseNull : ItemBase
    {
        public ItemBaseNull()
        {
            Names = new List<string>();
            Names.Add("ItemBaseNull");
        }

        public ItemBaseNull(JSONObject jsonObj) : this()
        {
        }
    }
}
