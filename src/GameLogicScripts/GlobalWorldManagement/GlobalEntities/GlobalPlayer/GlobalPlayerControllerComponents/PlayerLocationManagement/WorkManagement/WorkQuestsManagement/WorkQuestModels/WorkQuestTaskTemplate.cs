/*
 * Reads one task definition from template JSON (id, type, required item and count), which seeds
 * new WorkQuestTask objects.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement.WorkQuestModels
{
    public class WorkQuestTaskTemplate
    {
        public string TaskId { get; private set; }
        public WorkQuestTaskType TaskType { get; private set; }
        public ItemBase RequiredItem { get; private set; }
        public int RequiredCount { get; private set; }

        public WorkQuestTaskTemplate(JSONObject taskJson)
        {
            TaskId = MyJsonHelper.GetStringField(taskJson, "task_id");
            // Unrecognised type strings become RemoveGarbage through TaskTypeFromString.
            TaskType = WorkQuestTask.TaskTypeFromString(MyJsonHelper.GetStringField(taskJson, "task_type"));
            // Without "required_item", the pool is asked for the name "ItemBaseNull" instead.
            RequiredItem = ItemBasePool.Instance.GetItem(MyJsonHelper.GetStringField(taskJson, "required_item", "ItemBaseNull"));
            // This count becomes both the start and the remaining amount of a fresh task.
            RequiredCount = MyJsonHelper.GetIntField(taskJson, "required_count");
        }
    }
}
