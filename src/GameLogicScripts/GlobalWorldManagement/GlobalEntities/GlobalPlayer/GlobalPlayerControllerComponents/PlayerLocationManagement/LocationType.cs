/*
 * Two-member enum in which RealtyHouse is 0, the default, and Work is 1.
 */
namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement
{
    public enum LocationType
    {
        RealtyHouse,
        Work,
    }
}
