/*
 * Two-member enum in which Horizontal is 0, the default, and Vertical is 1.
 */
namespace GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts
{
    public enum ArrangementType
    {
        Horizontal,
        Vertical
    }
}
