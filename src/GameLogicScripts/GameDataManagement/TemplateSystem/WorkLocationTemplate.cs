using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GameDataManagement.TemplateSystem
{
    /// <summary>
    /// One work location from the "locations" object of the work quests reference. Names[0] is
    /// the key the work controller and saves use, so "names" must hold at least one name.
    /// </summary>
    public class WorkLocationTemplate
    {
        public WorkLocationTemplate(JSONObject jsonObject)
        {
            Names = MyJsonHelper.GetListStringField(jsonObject, "names");
            LocalizedName = MyJsonHelper.GetStringField(jsonObject, "localized_name", string.Empty);
            LocalizedDescription = MyJsonHelper.GetStringField(jsonObject, "localized_description", string.Empty);
            IconName = MyJsonHelper.GetStringField(jsonObject, "icon_name", string.Empty);
            // The game location whose scene is loaded when the player goes to work here.
            GameLocationName = MyJsonHelper.GetStringField(jsonObject, "game_location_name", string.Empty);
            // A key of the "work_quests" object; the quest started on arrival.
            WorkQuest = MyJsonHelper.GetStringField(jsonObject, "work_quest", string.Empty);
            // Money the player must have to take the job; 0 when absent.
            MoneyRequirement = MyJsonHelper.GetIntField(jsonObject, "money_requirement", 0);
        }

        public List<string> Names { get; private set; }
        public string LocalizedName { get; private set; }
        public string LocalizedDescription { get; private set; }
        public string IconName { get; private set; }
        public string GameLocationName { get; private set; }
        public string WorkQuest { get; private set; }
        public int MoneyRequirement { get; private set; }
    }
}
