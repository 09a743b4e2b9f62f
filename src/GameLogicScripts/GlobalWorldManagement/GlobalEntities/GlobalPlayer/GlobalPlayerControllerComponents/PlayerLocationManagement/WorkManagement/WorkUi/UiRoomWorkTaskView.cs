/*
 * Shows a single task row that can stand for several tasks of the same type in one room. It names
 * the active task and shows how much of it is done. Each task added through AddLinkedTask is
 * subscribed to, and its "TaskChanged" messages choose which task is active before the labels are
 * redrawn. OnManualDestroy removes those subscriptions.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkUi
{
    public class UiRoomWorkTaskView : UiBaseWidgetView, IModelViewSubscriber
    {
        [SerializeField]
        private UILabel _taskNameLabel = null;

        [SerializeField]
        private UILabel _taskAmountLabel = null;

        private WorkQuestTask _activeTask = null;
        /// <summary>
        /// All tasks sharing this row; each one stays subscribed until OnManualDestroy.
        /// </summary>
        private readonly List<WorkQuestTask> _linkedTasks = new List<WorkQuestTask>();

        public void AddLinkedTask(WorkQuestTask roomTaskModel)
        {
            _linkedTasks.Add(roomTaskModel);
            roomTaskModel.Subscribe(this);
            // Passing the current active task keeps it unless it is null or completed, so the
            // first call picks the first incomplete linked task.
            UpdateActiveTask(_activeTask);
            UpdateView();
        }

        private void UpdateView()
        {
            if (_activeTask != null)
            {
                if (_activeTask.TaskType == WorkQuestTaskType.RemoveGarbage)
                {
                    _taskNameLabel.text = Localization.Get("task_name-remove_garbage");
                }
                else if (_activeTask.TaskType == WorkQuestTaskType.RemoveDirt)
                {
                    _taskNameLabel.text = Localization.Get("task_name-clean_dirt");
                }
                else if (_activeTask.TaskType == WorkQuestTaskType.ChangeRoomSurfaceItem)
                {
                    // Surface tasks combine a hint chosen by the item's surface type with the
                    // item's localized name in quotes.
                    _taskNameLabel.text = string.Format("{0} \"{1}\"", Localization.Get(GetHintBySurfaceItemItem(_activeTask.RequiredItem)), Localization.Get(_activeTask.RequiredItem.BaseProperties.LocalizedName));
                }
                else if (_activeTask.TaskType == WorkQuestTaskType.PlaceItem)
                {
                    _taskNameLabel.text = string.Format("{0} : \"{1}\"", Localization.Get("task_name-place_item"), Localization.Get(_activeTask.RequiredItem.BaseProperties.LocalizedName));
                }

                // Shows done over total: a task that started at 5 with 2 left reads "3/5".
                _taskAmountLabel.text = string.Format("{0}/{1}", _activeTask.StartTaskAmount-_activeTask.TaskAmount, _activeTask.StartTaskAmount);
            }
            else
            {
                _taskNameLabel.text = string.Empty;
                _taskAmountLabel.text = string.Empty;
            }
        }

        public void OnNewMessage(IModelViewEventBroadcaster model, string type, object body = null)
        {
            if (type == "TaskChanged")
            {
                // A model that is not a WorkQuestTask becomes null here, which makes
                // UpdateActiveTask pick the first incomplete task.
                UpdateActiveTask(model as WorkQuestTask);
                UpdateView();
            }
        }

        protected override void OnManualDestroy()
        {
            foreach (WorkQuestTask questTask in _linkedTasks)
            {
                if (questTask != null)
                {
                    questTask.Unsubscribe(this);
                }
            }
        }

        private void UpdateActiveTask(WorkQuestTask lastUpdatedTask)
        {
            // When the updated task is missing or done, the first incomplete linked task in
            // insertion order takes over. For example, with tasks A, B and C, finishing A makes B
            // active.
            if (lastUpdatedTask == null || lastUpdatedTask.IsCompleted)
            {
                foreach (WorkQuestTask workQuestTask in _linkedTasks)
                {
                    if (!workQuestTask.IsCompleted)
                    {
                        _activeTask = workQuestTask;
                        return;
                    }
                }
            }

            // Reached when the updated task is still open, or when every linked task is done; in
            // the latter case the finished task stays shown.
            _activeTask = lastUpdatedTask;
        }

        private string GetHintBySurfaceItemItem(ItemBase item)
        {
            ItemPropertiesSurface surfaceProperties = item.SurfaceProperties;
            // Uninitialized surface properties give an empty key.
            if (surfaceProperties.Initialized)
            {
                if (surfaceProperties.SurfaceType == GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects.SurfaceState.Paint)
                {
                    return "task_name-change_room_surface_paint";
                }
                if (surfaceProperties.SurfaceType == GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects.SurfaceState.Wallpaper)
                {
                    return "task_name-change_room_surface_wallpaper";
                }

                // Any surface type other than paint or wallpaper gets the tile hint.
                return "task_name-change_room_surface_tile";
            }

            return string.Empty;
        }
    }
}
