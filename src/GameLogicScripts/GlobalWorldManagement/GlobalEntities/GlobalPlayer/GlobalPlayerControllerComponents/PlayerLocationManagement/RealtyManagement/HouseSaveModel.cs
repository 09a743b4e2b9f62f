using GameLogicScripts.GameDataManagement.TemplateSystem;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.RealtyManagement
{
    /// <summary>
    /// This mini class represents the save house data
    /// </summary>
    public class HouseSaveModel
    {
        /// <summary>
        /// The realty house data
        /// </summary>
        public RealtyHouseTemplate RealtyHouseData;
        /// <summary>
        /// The player is owner
        /// </summary>
        public bool PlayerIsOwner;
        /// <summary>
        /// The realty house info data
        /// </summary>
        public RealtyHouseInfoDataSaveModel InfoDataSaveModel;
        /// <summary>
        /// The is success
        /// </summary>
        public bool IsReady;

        /// <summary>
        /// Initializes a new instance of the <see cref="HouseSaveModel"/> class
        /// </summary>
        public HouseSaveModel()
        {
            // The parameterless form starts with empty info data, so GetSerializedJson needs only
            // RealtyHouseData to be set before it runs.
            this.InfoDataSaveModel = new RealtyHouseInfoDataSaveModel();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HouseSaveModel"/> class by passed save data string
        /// </summary>
        public HouseSaveModel(JSONObject saveJson)
        {
            // A template name not found in HousesData leaves IsReady false and RealtyHouseData
            // null. Callers must check IsReady before using the model.
            string houseTemplateName = saveJson.GetStringField("house_template_name");
            
            if (PlayerRealtyController.HousesData.ContainsKey(houseTemplateName))
            {
                this.RealtyHouseData = PlayerRealtyController.HousesData[houseTemplateName];
                this.PlayerIsOwner = saveJson.GetBoolField("player_is_owner");
                this.InfoDataSaveModel = new RealtyHouseInfoDataSaveModel(saveJson["realty_house_info_data"]);
                IsReady = true;
            }
            else
            {
                IsReady = false;
            }
        }

        /// <summary>
        /// Returns the serialized house save data json
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            JSONObject jsonObject = new JSONObject();
            // The first template name is the key written out, and it must match the key the loader
            // finds in HousesData.
            jsonObject.AddField("house_template_name", this.RealtyHouseData.Names[0]);
            jsonObject.AddField("player_is_owner", PlayerIsOwner);
            jsonObject.AddField("realty_house_info_data", this.InfoDataSaveModel.GetSerializedJson());
            return jsonObject;
        }
    }
}
