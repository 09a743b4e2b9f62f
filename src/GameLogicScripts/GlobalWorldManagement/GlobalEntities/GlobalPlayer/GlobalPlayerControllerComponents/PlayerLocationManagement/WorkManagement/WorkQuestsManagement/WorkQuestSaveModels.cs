/*
 * Plain data carriers between save JSON and the runtime quest objects. The layout is
 * {"work_quest_id", "work_quest_rooms": {roomId: {taskId: taskJson}}}: each room object holds its
 * task objects directly, keyed by task id, with no wrapper field. Each class can be built from
 * JSON, or left empty and filled by the runtime GetSaveModel methods.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement
{
    public class WorkQuestRoomSaveModel
    {
        public string RoomId;
        public List<WorkQuestTaskSaveModel> RoomTaskSaveModels = new List<WorkQuestTaskSaveModel>();

        public WorkQuestRoomSaveModel()
        {
        }
        /// <summary>
        /// The whole room object is the task map, so every field in it is read as a task.
        /// </summary>
        public WorkQuestRoomSaveModel(string roomId, JSONObject roomDataJson)
        {
            RoomId = roomId;
            var taskJsonsList = MyJsonHelper.ConvertToDictStringObject(roomDataJson);
            foreach (var (_, json) in taskJsonsList)
            {
                WorkQuestTaskSaveModel task = new WorkQuestTaskSaveModel(json);
                RoomTaskSaveModels.Add(task);
            }
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject json = new JSONObject();
            foreach (var task in RoomTaskSaveModels)
            {
                // Task ids become the keys; loading ignores them and reads "task_id" from inside
                // each task.
                json.AddField(task.TaskId, task.GetSerializedJson());
            }

            return json;
        }
    }

    public class WorkQuestSaveModel
    {
        public string WorkQuestId;

        public List<WorkQuestRoomSaveModel> RoomSaveModels = new List<WorkQuestRoomSaveModel>();

        public WorkQuestSaveModel(JSONObject saveJson)
        {
            WorkQuestId = MyJsonHelper.GetStringField(saveJson, "work_quest_id");
            // Room ids are taken from the keys here, since room JSON stores no id of its own.
            var roomsJsonList = MyJsonHelper.ConvertToDictStringObject(saveJson["work_quest_rooms"]);
            foreach (var (roomId, json) in roomsJsonList)
            {
                WorkQuestRoomSaveModel roomSaveModel = new WorkQuestRoomSaveModel(roomId, json);
                RoomSaveModels.Add(roomSaveModel);
            }
        }

        /// <summary>
        /// Empty form, filled field by field by WorkQuest.GetSaveModel.
        /// </summary>
        public WorkQuestSaveModel()
        {
            
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject json = new JSONObject();
            json.AddField("work_quest_id", WorkQuestId);

            JSONObject roomsJson = new JSONObject();
            foreach (var room in RoomSaveModels)
            {
                roomsJson.AddField(room.RoomId, room.GetSerializedJson());
            }
            json.AddField("work_quest_rooms", roomsJson);

            return json;
        }
    }
}
