/*
 * Event-bus message on the SurfacePlacingUpdateEvents topic that pairs a
 * SurfacePlacingItemPlacedController with a SurfacePlacingeUpdateType value. Both are fixed at
 * construction through private setters, and no MessageName is set here.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems;

namespace GameLogicScripts.GameDataManagement.EventBusMessages
{
    public class SurfacePlacingUpdateMessage: BaseEventBusMessage
    {
        public SurfacePlacingItemPlacedController SurfacePlacingItemPlacedController { get; private set; }
        public SurfacePlacingeUpdateType UpdateType { get; private set; }

        public SurfacePlacingUpdateMessage(SurfacePlacingItemPlacedController surfacePlacingItem, SurfacePlacingeUpdateType updateType)
        {
            MessageType = Topic.SurfacePlacingUpdateEvents;
            
            SurfacePlacingItemPlacedController = surfacePlacingItem;

            UpdateType = updateType;
        }
    }
}
