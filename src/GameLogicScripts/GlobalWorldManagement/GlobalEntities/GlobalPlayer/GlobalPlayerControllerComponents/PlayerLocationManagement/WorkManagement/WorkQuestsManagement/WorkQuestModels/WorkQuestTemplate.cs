/*
 * Parses a quest definition from JSON: the display texts, the full reward price that WorkQuest
 * scales by progress, and one room template per entry of "room_templates".
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement.WorkQuestModels
{
    public class WorkQuestTemplate
    {
        public List<WorkQuestRoomTemplate> RoomTemplates = new List<WorkQuestRoomTemplate>();
        public string QuestId {get; private set;}
        public string LocalizedName { get; private set; }
        public string LocalizedDescription { get; private set; }
        public int FullRewardPrice {get; private set;}

        public WorkQuestTemplate(string questId, JSONObject questTemplateJson)
        {
            QuestId = questId;
            LocalizedName = MyJsonHelper.GetStringField(questTemplateJson, "localized_name");
            LocalizedDescription = MyJsonHelper.GetStringField(questTemplateJson, "localized_description");
            FullRewardPrice = MyJsonHelper.GetIntField(questTemplateJson, "full_reward_price");
            var roomTemplateJsonList = MyJsonHelper.ConvertToDictStringObject(questTemplateJson, "room_templates");
            // Each key of "room_templates" becomes a RoomId, the value that saved rooms are
            // matched against when a quest is restored.
            foreach (var (roomId, roomJson) in roomTemplateJsonList)
            {
                WorkQuestRoomTemplate roomTemplate = new WorkQuestRoomTemplate(roomId, roomJson);
                RoomTemplates.Add(roomTemplate);
            }
        }
    }
}
