/*
 * Event-bus message on the WallFurnitureUpdateEvents topic that carries a
 * WallFurnitureItemPlacedController and a WallFurnitureUpdateType value. Both are fixed at
 * construction through private setters, and only the topic is set, not a MessageName.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WallFurnitureItems;

namespace GameLogicScripts.GameDataManagement.EventBusMessages
{
    public class WallFurnitureUpdateMessage: BaseEventBusMessage
    {
        public WallFurnitureItemPlacedController WallFurnitureController { get; private set; }
        public WallFurnitureUpdateType UpdateType { get; private set; }

        public WallFurnitureUpdateMessage(WallFurnitureItemPlacedController wallFurniture, WallFurnitureUpdateType updateType)
        {
            MessageType = Topic.WallFurnitureUpdateEvents;
            
            WallFurnitureController = wallFurniture;

            UpdateType = updateType;
        }
    }
}
