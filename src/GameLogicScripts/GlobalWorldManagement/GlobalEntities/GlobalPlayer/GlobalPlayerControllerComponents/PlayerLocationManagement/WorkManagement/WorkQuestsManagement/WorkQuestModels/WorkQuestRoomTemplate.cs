/*
 * Parses one room of a quest template: its task templates from "room_tasks" and a house room
 * template from "room_template", both under the given room id.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement.WorkQuestModels
{
    public class WorkQuestRoomTemplate
    {
        public  HouseRoomTemplate RoomTemplate {get; private set;}
        public string RoomId { get; private set; }
        public List<WorkQuestTaskTemplate> RoomTasks = new List<WorkQuestTaskTemplate>();

        public WorkQuestRoomTemplate(string roomId, JSONObject roomJson)
        {
            RoomId = roomId;

            var taskJsonList = MyJsonHelper.ConvertToDictStringObject(roomJson, "room_tasks");
            // Task JSON is keyed by name, but the keys are discarded; each TaskId comes from the
            // task's own "task_id" field.
            foreach (var (_, json) in taskJsonList)
            {
                WorkQuestTaskTemplate task = new WorkQuestTaskTemplate(json);
                RoomTasks.Add(task);
            }
            
            RoomTemplate = new HouseRoomTemplate(roomId, roomJson["room_template"]);
        }
    }
}
