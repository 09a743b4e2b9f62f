/*
 * Enum with a single member, ItemHolderTooltip, which is therefore also its default value.
 */
namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi
{
    public enum UiTooltipType
    {
        ItemHolderTooltip
    }
}
