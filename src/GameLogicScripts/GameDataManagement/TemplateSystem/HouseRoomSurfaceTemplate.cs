/*
 * Ties a room surface id to the ItemBase that ItemBasePool returns for the JSON surface_item name,
 * resolved once when the template is built.
 */
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;

namespace GameLogicScripts.GameDataManagement.TemplateSystem
{
    public class HouseRoomSurfaceTemplate
    {
        public string SurfaceId { get; private set; }
        public ItemBase SurfaceItem { get; private set; }

        public HouseRoomSurfaceTemplate(string surfaceId, JSONObject surfaceJson)
        {
            SurfaceId = surfaceId;
            SurfaceItem = ItemBasePool.Instance.GetItem(surfaceJson["surface_item"].str);
        }
    }
}
