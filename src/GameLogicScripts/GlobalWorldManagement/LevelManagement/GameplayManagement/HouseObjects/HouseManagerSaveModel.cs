/*
 * Aggregate save data for the house manager: lists of room and outside space save models, parsed
 * from and written to a JSONObject under room_save_models and outside_space_save_models.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class HouseManagerSaveModel
    {
        public BetterList<RoomSaveModel> RoomSaveModels = new BetterList<RoomSaveModel>();

        public BetterList<OutsideSpaceSaveModel> OutsideSpaceSaveModels = new BetterList<OutsideSpaceSaveModel>();
        
        /// <summary>
        /// Null input yields empty lists. A missing key also reads as an empty list, and each array
        /// element goes to the matching model's JSON constructor.
        /// </summary>
        public HouseManagerSaveModel(JSONObject saveData = null)
        {
            RoomSaveModels.Clear();
            OutsideSpaceSaveModels.Clear();
            if (saveData != null)
            {
                if (saveData.HasField("room_save_models"))
                {
                    var roomsData = saveData["room_save_models"].list;
                    foreach (var roomData in roomsData)
                    {
                        RoomSaveModels.Add(new RoomSaveModel(roomData));
                    }
                }

                if (saveData.HasField("outside_space_save_models"))
                {
                    var outsideData = saveData["outside_space_save_models"].list;
                    foreach (var outsideData1 in outsideData)
                    {
                        OutsideSpaceSaveModels.Add(new OutsideSpaceSaveModel(outsideData1));
                    }
                }
            }
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            
            // Empty lists are left out of the output, and the constructor reads them back as
            // empty. For example, two rooms and no outside spaces give an object with only a
            // room_save_models array of two entries.
            var roomsModelCount = RoomSaveModels.size;
            if (roomsModelCount > 0)
            {
                // The array keeps list order; RestoreFromSaveData matches entries by id rather
                // than by position.
                var roomsListModel = new JSONObject(JSONObject.Type.ARRAY);
                for (int i = 0; i < roomsModelCount; ++i)
                {
                    roomsListModel.Add(RoomSaveModels[i].GetSerializedJson());
                }
                json.AddField("room_save_models", roomsListModel);
            }
            
            var outsideSpaceModelCount = OutsideSpaceSaveModels.size;
            if (outsideSpaceModelCount > 0)
            {
                var outsideListModel = new JSONObject(JSONObject.Type.ARRAY);
                for (int i = 0; i < outsideSpaceModelCount; ++i)
                {
                    outsideListModel.Add(OutsideSpaceSaveModels[i].GetSerializedJson());
                }
                json.AddField("outside_space_save_models", outsideListModel);
            }

            return json;
        }
        
        
    }
}
