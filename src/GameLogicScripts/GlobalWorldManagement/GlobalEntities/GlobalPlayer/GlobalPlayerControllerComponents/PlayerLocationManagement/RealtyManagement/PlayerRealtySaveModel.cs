/*
 * Holds the realty save payload: the list of per-house save models and the name of the last
 * visited house. Both are read from and written to JSON under the keys houses and
 * last_visited_house.
 */
using System.Collections.Generic;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.RealtyManagement
{
    public class PlayerRealtySaveModel
    {
        public List<HouseSaveModel> HousesSaveModels { get; set; }
        public string LastVisitedHouse { get; set; }

        public PlayerRealtySaveModel()
        {
            HousesSaveModels = new List<HouseSaveModel>();
        }

        public PlayerRealtySaveModel(JSONObject json)
        {
            HousesSaveModels = new List<HouseSaveModel>();
            
            // Without a houses field the list stays empty, and restore builds every house from its
            // template.
            if (json.HasField("houses"))
            {
                var housesArray = json["houses"].list;
                
                foreach (var jsonHouse in housesArray)
                {
                    HouseSaveModel houseSaveModel = new HouseSaveModel(jsonHouse);
                    
                    // Entries whose HouseSaveModel is not ready are skipped, so their houses are
                    // rebuilt from templates on restore.
                    if (houseSaveModel.IsReady)
                    {
                        HousesSaveModels.Add(houseSaveModel);
                    }
                }
            }

            // Without this field LastVisitedHouse stays null, and on restore the controller then
            // falls back to its first house.
            if (json.HasField("last_visited_house"))
            {
                LastVisitedHouse = json["last_visited_house"].str;
            }
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject json = new JSONObject();
            
            JSONObject jsonHousesData = new JSONObject(JSONObject.Type.ARRAY);

            foreach (var houseSaveModel in HousesSaveModels)
            {
                jsonHousesData.Add(houseSaveModel.GetSerializedJson());
            }
            
            json.AddField("houses", jsonHousesData);
            
            json.AddField("last_visited_house", LastVisitedHouse);

            return json;
        }
    }
}
