/*
 * Contract for an owner that holds a list of Inventory objects. It has a getter, a setter and a
 * change callback that receives a single inventory.
 */
using System.Collections.Generic;

namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement
{
    public interface IInventoryOwner
    {
        List<Inventory> GetInventoryList();
        void SetInventoryList(List<Inventory> inventoryList);
        void OnInventoryChange(Inventory inventory);
    }
}
