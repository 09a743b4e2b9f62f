/*
 * Enum of construction object kinds with None at 0, so an unset value reads as None. Values follow
 * declaration order up to RoofTriangle at 23, so inserting a member shifts every later number.
 */
namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties
{
    public enum ConstructionObjectType
    {
        None,
        Foundation,
        Wall,
        WallWindow,
        WallDoor,
        Door,
        Ceiling,
        Stairs,
        FoundationRounded,
        FoundationFenceRounded,
        FoundationFence,
        RoofEdge,
        RoofCorner,
        RoofFlat,
        RoofCornerInner,
        StairsFoundation,
        StairsFoundationTriangle,
        WallHalf,
        ElevatorShaft,
        WallRounded,
        CeilingRounded,
        RoofRounded,
        GarageRamp,
        RoofTriangle
    }
}
