/*
 * Event-bus message reporting that an item was placed in a room. It is sent under the HouseEvents
 * topic with the name "ItemPlacedInRoom" and carries the room id and the placed ItemBase.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;

namespace GameLogicScripts.GameDataManagement.EventBusMessages
{
    public class ItemPlaceMessage: BaseEventBusMessage
    {
        public string RoomId { get; private set; }
        public ItemBase PlacedItem { get; private set; }

        public ItemPlaceMessage(string roomId, ItemBase item)
        {
            MessageType = Topic.HouseEvents;
            MessageName = "ItemPlacedInRoom";

            RoomId = roomId;
            PlacedItem = item;
        }
    }
}
