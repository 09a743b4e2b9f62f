/*
 * Represents one countable room objective: TaskAmount counts down from StartTaskAmount as matching
 * events arrive, and progress is derived from the two. A task is created fresh from a template or
 * restored from a save model, and it writes itself back into a new save model. Model-view
 * subscribers get a "TaskChanged" event on every decrement. Task types travel as strings in JSON
 * and are converted by the two static helpers.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement.WorkQuestModels;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement
{
    public class WorkQuestTask : IModelViewEventBroadcaster
    {
        /// <summary>
        /// These are public fields so the room controller can overwrite them from live room counts.
        /// StartTaskAmount is also the task's weight in quest progress.
        /// </summary>
        public int StartTaskAmount;
        public int TaskAmount;
        public string TaskId { get; private set; }
        public bool IsCompleted { get; private set; }
        public WorkQuestTaskType TaskType { get; private set; }
        /// <summary>
        /// True only for tasks built from a template. Restored tasks always get false, so live
        /// counts no longer reset their start amount.
        /// </summary>
        public bool NewTask { get; private set; }
        public ItemBase RequiredItem { get; private set; }

        private ModelViewEventBroadcaster _eventBroadcaster = new ModelViewEventBroadcaster();
        
        public WorkQuestTask(WorkQuestTaskSaveModel saveModel)
        {
            TaskId = saveModel.TaskId;
            TaskType = saveModel.TaskType;
            TaskAmount = saveModel.RemainingAmount;
            StartTaskAmount = saveModel.StartAmount;
            IsCompleted = saveModel.IsCompleted;
            RequiredItem = saveModel.RequiredItem;
            NewTask = false;
        }

        public WorkQuestTask(WorkQuestTaskTemplate taskTemplate)
        {
            TaskId = taskTemplate.TaskId;
            TaskType = taskTemplate.TaskType;
            IsCompleted = false;
            RequiredItem = taskTemplate.RequiredItem;
            StartTaskAmount = taskTemplate.RequiredCount;
            TaskAmount = StartTaskAmount;
            NewTask = true;
        }

        /// <summary>
        /// The amount never drops below zero, and reaching zero marks the task completed: with 1
        /// left, removing 3 gives 0 and sets IsCompleted. Subscribers are notified on every call.
        /// </summary>
        public void RemoveTaskAmount(int amountToRemove = 1)
        {
            TaskAmount -= amountToRemove;

            if (TaskAmount <= 0)
            {
                IsCompleted = true;
                TaskAmount = 0;
            }
            
            this.Publish("TaskChanged");
        }

        /// <summary>
        /// A remaining count of 1 out of 4 gives 1 - 0.25 = 0.75. The clamp turns a remaining count
        /// above the start into 0 progress, and a start of zero counts as done.
        /// </summary>
        public float GetProgress()
        {
            if (StartTaskAmount > 0)
            {
                return 1f - Mathf.Clamp01((float)TaskAmount / StartTaskAmount);
            }

            return 1f;
        }

        /// <summary>
        /// Any other string, including null, falls back to RemoveGarbage.
        /// </summary>
        public static WorkQuestTaskType TaskTypeFromString(string taskType)
        {
            if (taskType ==  "remove_garbage")
                return WorkQuestTaskType.RemoveGarbage;
            
            if (taskType == "remove_dirt")
                return WorkQuestTaskType.RemoveDirt;
            
            if (taskType == "change_room_surface_item")
                return WorkQuestTaskType.ChangeRoomSurfaceItem;
            
            if (taskType == "place_item")
                return WorkQuestTaskType.PlaceItem;

            return WorkQuestTaskType.RemoveGarbage;
        }

        /// <summary>
        /// Inverse of TaskTypeFromString, using the same four strings so types survive a save and
        /// load.
        /// </summary>
        public static string TaskTypeToString(WorkQuestTaskType taskType)
        {
            if (taskType == WorkQuestTaskType.RemoveGarbage)
                return "remove_garbage";
            
            if (taskType == WorkQuestTaskType.RemoveDirt)
                return  "remove_dirt";
            
            if (taskType == WorkQuestTaskType.ChangeRoomSurfaceItem)
                return "change_room_surface_item";
            
            if (taskType == WorkQuestTaskType.PlaceItem)
                return "place_item";

            return "remove_garbage";
        }

        public WorkQuestTaskSaveModel GetSaveModel()
        {
            WorkQuestTaskSaveModel saveModel = new WorkQuestTaskSaveModel();
            saveModel.TaskId = TaskId;
            saveModel.TaskType = TaskType;
            saveModel.StartAmount = StartTaskAmount;
            saveModel.RemainingAmount = TaskAmount;
            saveModel.IsCompleted = IsCompleted;
            saveModel.RequiredItem = RequiredItem;

            return saveModel;
        }

        public void Subscribe(IModelViewSubscriber subscriber)
        {
            _eventBroadcaster.Subscribe(subscriber);
        }

        public void Unsubscribe(IModelViewSubscriber subscriber)
        {
            _eventBroadcaster.Unsubscribe(subscriber);
        }

        /// <summary>
        /// The mainBroadcaster argument is ignored; this task is always passed as the source.
        /// </summary>
        public void Publish(string type, object body = null, IModelViewEventBroadcaster mainBroadcaster = null)
        {
            _eventBroadcaster.Publish(type, body, this);
        }
    }
    /// <summary>
    /// Flat snapshot of a task, written and read as one JSON object per task.
    /// </summary>
    public class WorkQuestTaskSaveModel
    {
        public string TaskId;
        public WorkQuestTaskType TaskType;
        public int StartAmount;
        public int RemainingAmount;
        public bool IsCompleted;
        public ItemBase RequiredItem;

        public WorkQuestTaskSaveModel()
        {
            
        }
        public WorkQuestTaskSaveModel(JSONObject saveJson)
        {
            TaskId = MyJsonHelper.GetStringField(saveJson, "task_id");
            TaskType = WorkQuestTask.TaskTypeFromString(MyJsonHelper.GetStringField(saveJson, "task_type"));
            StartAmount = MyJsonHelper.GetIntField(saveJson, "start_amount");
            RemainingAmount = MyJsonHelper.GetIntField(saveJson, "remaining_amount");
            IsCompleted = MyJsonHelper.GetBoolField(saveJson, "is_completed");
            // Unlike the template, no default item name is given here.
            RequiredItem = ItemBasePool.Instance.GetItem(MyJsonHelper.GetStringField(saveJson, "required_item"));
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject json = new JSONObject();
            json.AddField("task_id", TaskId);
            json.AddField("task_type", WorkQuestTask.TaskTypeToString(TaskType));
            json.AddField("start_amount", StartAmount);
            json.AddField("remaining_amount", RemainingAmount);
            json.AddField("is_completed", IsCompleted);
            // The item is saved by its first name and looked up again through ItemBasePool on
            // load, so RequiredItem must be set and have at least one name.
            json.AddField("required_item", RequiredItem.Names[0]);

            return json;
        }
    }
}
