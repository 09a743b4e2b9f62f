using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CeilingItems;

namespace GameLogicScripts.GameDataManagement.EventBusMessages
{
    /// <summary>
    /// Message describing a change to a ceiling item; the UpdateType field says which kind of
    /// change it is.
    /// </summary>
    public class CeilingItemUpdateMessage: BaseEventBusMessage
    {
        public CeilingItemPlacedController CeilingItemPlacedController { get; private set; }
        public CeilingItemUpdateType UpdateType { get; private set; }

        public CeilingItemUpdateMessage(CeilingItemPlacedController ceilingItem, CeilingItemUpdateType updateType)
        {
            MessageType = Topic.CeilingItemUpdateEvents;
            
            CeilingItemPlacedController = ceilingItem;

            UpdateType = updateType;
        }
    }
}
