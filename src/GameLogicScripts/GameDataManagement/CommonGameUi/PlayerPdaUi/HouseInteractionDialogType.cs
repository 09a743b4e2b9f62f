/*
 * Enum with Empty at 0, the default, followed by three dialog variants.
 */
namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi
{
    public enum HouseInteractionDialogType
    {
        Empty,
        OnlyGo,
        GoOrSell,
        OnlyBuy,
    }
}
