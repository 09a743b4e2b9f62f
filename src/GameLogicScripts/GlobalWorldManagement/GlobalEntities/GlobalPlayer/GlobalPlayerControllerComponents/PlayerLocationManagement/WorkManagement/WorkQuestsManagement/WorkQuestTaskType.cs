/*
 * Four task kinds numbered 0 to 3; RemoveGarbage is 0, so an unset task type reads as
 * RemoveGarbage.
 */
namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement
{
    public enum WorkQuestTaskType
    {
        RemoveGarbage,
        RemoveDirt,
        ChangeRoomSurfaceItem,
        PlaceItem
    }
}
