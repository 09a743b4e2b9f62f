/*
 * Enum of eleven names numbered 0 to 10 in declaration order; the trailing comma after the last
 * member adds no value.
 */
namespace CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers
{
    public enum ReferencesNames
    {
        Paths,
        MoneyShop,
        GameSettingsPresets,
        ScenesData,
        SpritesData,
        Items,
        StartGameConfiguration,
        HousesData,
        WorkQuestsData,
        GameLocationsData,
        GameWorldTimeData,
    }
}
