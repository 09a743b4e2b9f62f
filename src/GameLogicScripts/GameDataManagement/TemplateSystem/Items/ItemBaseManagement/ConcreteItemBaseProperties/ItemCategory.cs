/*
 * Five-member enum with None at 0, so a default-initialized field is None.
 */
namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties
{
    public enum ItemCategory
    {
        None,
        Equipable,
        Usable,
        Construction,
        GroundPlaced,
    }
}
