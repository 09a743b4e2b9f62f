/*
 * Reads one room's settings from JSON: its localized name, dirt and garbage levels, whether wall
 * holes may spawn, garbage type, surfaces and furniture entries. Everything is set in the
 * constructor and is read-only afterwards.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GameDataManagement.TemplateSystem
{
    public class HouseRoomTemplate
    {
        public string RoomId { get; private set; }
        public string LocalizedRoomName { get; private set; }
        
        /// <summary>
        /// RoomDirt and RoomGarbage hold the floats read from room_dirt and room_garbage; no range
        /// is enforced here.
        /// </summary>
        public float RoomDirt { get; private set; }
        
        public float RoomGarbage { get; private set; }
        
        public bool CanCreateWallHoles { get; private set; }
        public string GarbageType { get; private set; }
        
        public Dictionary<string, HouseRoomSurfaceTemplate> SurfaceTemplates { get; private set; }

        public Dictionary<string, int> Furniture { get; private set; }

        public HouseRoomTemplate(string roomId, JSONObject roomJson)
        {
            RoomId = roomId;
            LocalizedRoomName = MyJsonHelper.GetStringField(roomJson, "room_name_localized", "room_default_name");
            RoomDirt = MyJsonHelper.GetFloatField(roomJson, "room_dirt");
            RoomGarbage = MyJsonHelper.GetFloatField(roomJson, "room_garbage");
            CanCreateWallHoles = MyJsonHelper.GetBoolField(roomJson, "can_spawn_wall_holes");
            GarbageType = MyJsonHelper.GetStringField(roomJson, "garbage_type", "live_room_garbage");

            SurfaceTemplates = new Dictionary<string, HouseRoomSurfaceTemplate>();

            // Each entry under surfaces becomes a HouseRoomSurfaceTemplate stored under the same
            // key that becomes its SurfaceId, so a dictionary key always matches its template's
            // id.
            var surfaceTemplatesDictJsons = MyJsonHelper.ConvertToDictStringObject(roomJson, "surfaces");
            
            foreach (var surfaceTemplateJson in surfaceTemplatesDictJsons)
            {
                var surfaceTemplate = new HouseRoomSurfaceTemplate(surfaceTemplateJson.Key, surfaceTemplateJson.Value);
                SurfaceTemplates[surfaceTemplateJson.Key] = surfaceTemplate;
            }
            
            // Maps each key of the furniture object to the integer that GetDictStringInt reads for
            // it.
            Furniture = MyJsonHelper.GetDictStringInt(roomJson, "furniture");
        }
    }
}
