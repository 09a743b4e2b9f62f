/*
 * Five-member enum in which ItemsShop is 0 and so the default value.
 */
namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi
{
    public enum SelectedPdaCategory
    {
        ItemsShop,
        InappShop,
        Settings,
        Property,
        Work
    }
}
