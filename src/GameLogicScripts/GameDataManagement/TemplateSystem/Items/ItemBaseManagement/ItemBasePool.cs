/*
 * Singleton created on first access that finds item templates by id in ModelsData.AllItems. When
 * no id matches, it returns the ItemBaseNull sentinel instead of null.
 */
using UnityEngine;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement
{
    public class ItemBasePool
    {
        public ItemBasePool()
        {
        }

        private static ItemBasePool _instance;

        public static ItemBasePool Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ItemBasePool();
                }

                return _instance;
            }
        }

        public ItemBase GetItem(string itemId)
        {
            var r = ItemBase.ItemBaseNull;
            if (!string.IsNullOrEmpty(itemId) && ModelsData.AllItems.ContainsKey(itemId))
            {
                return ModelsData.AllItems[itemId];
            }
            else
            {
                // A missing id is logged unless it equals the sentinel's own name. Null and empty
                // ids are logged as well.
                if (itemId != ItemBase.ItemBaseNull.Names[0])
                {
                    Debug.LogWarning("Item not found : " + itemId);
                }
            }

            return r;
        }
    }
}
