/*
 * Empty base type for property groups; ItemBase.GetItemProperty uses it as its constraint and
 * lookup key type.
 */
namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement
{
    public class ItemProperties
    {
    }
}
