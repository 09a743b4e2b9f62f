using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems;

namespace GameLogicScripts.GameDataManagement.EventBusMessages
{
    /// <summary>
    /// Message describing a change to a floor furniture item; the UpdateType field says which kind
    /// of change it is.
    /// </summary>
    public class FurnitureUpdateMessage: BaseEventBusMessage
    {
        public FurnitureItemPlacedController FurnitureController { get; private set; }
        public FurnitureUpdateType UpdateType { get; private set; }

        public FurnitureUpdateMessage(FurnitureItemPlacedController furniture, FurnitureUpdateType updateType)
        {
            MessageType = Topic.FurnitureUpdateEvents;
            
            FurnitureController = furniture;

            UpdateType = updateType;
        }
    }
}
