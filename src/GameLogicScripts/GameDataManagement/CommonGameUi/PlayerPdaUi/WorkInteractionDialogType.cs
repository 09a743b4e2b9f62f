/*
 * Two-member enum in which Ok is 0, the default, and MoneyRequirement is 1.
 */
namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi
{
    public enum WorkInteractionDialogType
    {
        Ok,
        MoneyRequirement
    }
}
