/*
 * Three-member enum in which Zero is 0, Low is 1 and Normal is 2.
 */
namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerStats
{
    public enum PlayerStatState
    {
        Zero,
        Low,
        Normal
    }
}
