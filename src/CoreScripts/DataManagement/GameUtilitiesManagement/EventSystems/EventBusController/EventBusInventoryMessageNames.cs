namespace CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController
{
    /// <summary>
    /// Message names published on Topic.InventoryEvents. Each value is the string that
    /// PlayerItemsEquipment switches on.
    /// </summary>
    public static class EventBusInventoryMessageNames
    {
        public const string SelectPda = "SelectPda";
    }
}
