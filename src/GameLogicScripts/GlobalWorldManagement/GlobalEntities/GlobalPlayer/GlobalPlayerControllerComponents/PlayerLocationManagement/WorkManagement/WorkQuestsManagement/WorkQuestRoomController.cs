/*
 * Tracks the tasks of one room in a work quest and advances them from house events on the event
 * bus. The controller subscribes to the HouseEvents topic as soon as it is constructed and stays
 * subscribed until ManualDestroy. When a garbage, dirty spot, surface or item-placement event
 * names this room, the first unfinished task of the matching kind loses one unit, and a
 * "RoomTaskChanged" message is published on the same topic. UpdateStateFromRoom can instead copy
 * live garbage and dirt counts from a RoomController. The task list feeds both progress and
 * saving.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement.WorkQuestModels;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement
{
    public class WorkQuestRoomController : ISubscriber
    {
        private readonly string _roomId;
        private readonly string _roomName;
        private readonly List<WorkQuestTask> _roomTasks = new List<WorkQuestTask>();

        /// <summary>
        /// Restores a room from save data. The id comes from the save, so a room whose template is
        /// missing still keeps its id but shows the "room_default_name" placeholder as its name.
        /// </summary>
        public WorkQuestRoomController(WorkQuestRoomTemplate roomTemplate, WorkQuestRoomSaveModel saveModel)
        {
            _roomId = saveModel.RoomId;
            if (roomTemplate != null)
                _roomName = roomTemplate.RoomTemplate.LocalizedRoomName;
            else
                _roomName = "room_default_name";

            foreach (var json in saveModel.RoomTaskSaveModels)
            {
                WorkQuestTask task = new WorkQuestTask(json);
                _roomTasks.Add(task);
            }

            SubscribeToTopics();
        }
        
        /// <summary>
        /// Builds a fresh room from its template, which must not be null; every task starts with
        /// NewTask set.
        /// </summary>
        public WorkQuestRoomController(WorkQuestRoomTemplate roomTemplate)
        {
            _roomId = roomTemplate.RoomId;
            _roomName = roomTemplate.RoomTemplate.LocalizedRoomName;

            foreach (var json in roomTemplate.RoomTasks)
            {
                WorkQuestTask task = new WorkQuestTask(json);
                _roomTasks.Add(task);
            }

            SubscribeToTopics();
        }

        public string GetParentRoomId()
        {
            return _roomId;
        }

        public string GetParentRoomName()
        {
            return _roomName;
        }

        public bool HasTasks()
        {
            return _roomTasks.Count > 0;
        }

        public List<WorkQuestTask> GetTasks()
        {
            return _roomTasks;
        }

        /// <summary>
        /// This is a plain mean of task progress, not a weighted one: tasks at 0.5 and 1 give 0.75.
        /// A room with no tasks counts as finished.
        /// </summary>
        public float GetProgress()
        {
            if (HasTasks())
            {
                float sum = 0;
                foreach (var task in _roomTasks)
                {
                    sum += task.GetProgress();
                }

                return sum / _roomTasks.Count;
            }

            return 1;
        }

        /// <summary>
        /// The weight is the sum of start amounts: for example, 5 garbage plus 3 dirt gives 8, so
        /// WorkQuest values rooms with more work more highly.
        /// </summary>
        public int GetAllTasksWeight()
        {
            int totalWeight = 0;

            foreach (var task in _roomTasks)
            {
                totalWeight += task.StartTaskAmount;
            }

            return totalWeight;
        }
        /// <summary>
        /// Returns the first task of that type, or null when the room has none.
        /// </summary>
        public WorkQuestTask GetTaskByType(WorkQuestTaskType taskType)
        {
            foreach (var task in _roomTasks)
            {
                if (task.TaskType == taskType)
                {
                    return task;
                }
            }

            return null;
        }

        /// <summary>
        /// Overwrites the remaining amount of garbage and dirt tasks with the room's live counts.
        /// For a task built from a template, NewTask stays true, so each call also resets
        /// StartTaskAmount to the current count, replacing the template's RequiredCount.
        /// IsCompleted is not changed here, and surface and place-item tasks are left as they are.
        /// </summary>
        public void UpdateStateFromRoom(RoomController roomController)
        {
            foreach (var task in _roomTasks)
            {
                if (task.TaskType == WorkQuestTaskType.RemoveGarbage)
                {
                    task.TaskAmount = roomController.GetGarbageCountInThisRoom();
                    
                    if (task.NewTask)
                        task.StartTaskAmount = task.TaskAmount;
                    
                }
                else if (task.TaskType  == WorkQuestTaskType.RemoveDirt)
                {
                    task.TaskAmount = roomController.GetDirtySpotsCountInThisRoom();
                    
                    if (task.NewTask)
                        task.StartTaskAmount = task.TaskAmount;
                }
                else if (task.TaskType == WorkQuestTaskType.ChangeRoomSurfaceItem)
                {
                    
                }
                else if (task.TaskType == WorkQuestTaskType.PlaceItem)
                {
                    
                }
            }
        }
        /// <summary>
        /// Only HouseEvents messages are handled, dispatched by MessageName, and CustomData must be
        /// of the type each branch casts to. One event advances at most one task: the first
        /// unfinished task of the matching type in this room, after which the method returns. The
        /// "RoomTaskChanged" message published here arrives back on the same topic and matches no
        /// branch.
        /// </summary>
        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.HouseEvents)
            {
                if (baseMessage.MessageName == "DestroyGarbage")
                {
                    GarbageInteractive garbageInteractive = (GarbageInteractive)baseMessage.CustomData;
                    
                    if (_roomId == garbageInteractive.GetParentRoomId())
                    {
                        foreach (var task in _roomTasks)
                        {
                            if (!task.IsCompleted && task.TaskType == WorkQuestTaskType.RemoveGarbage)
                            {
                                task.RemoveTaskAmount();

                                EventBus.Instance.Publish(Topic.HouseEvents,
                                    new BaseEventBusMessage(Topic.HouseEvents, "RoomTaskChanged", null));
                                
                                return;
                            }
                        }
                    }
                }
                else if (baseMessage.MessageName == "DestroyDirtySpot")
                {
                    DirtySpotInteractive dirtySpotInteractive = (DirtySpotInteractive)baseMessage.CustomData;
                    
                    if (_roomId == dirtySpotInteractive.GetParentRoomId())
                    {
                        foreach (var task in _roomTasks)
                        {
                            if (!task.IsCompleted && task.TaskType == WorkQuestTaskType.RemoveDirt)
                            {
                                task.RemoveTaskAmount();

                                EventBus.Instance.Publish(Topic.HouseEvents,
                                    new BaseEventBusMessage(Topic.HouseEvents, "RoomTaskChanged", null));
                                
                                return;
                            }
                        }
                    }
                }
                else if (baseMessage.MessageName == "SurfaceChanged")
                {
                    // A surface change counts only for a task whose RequiredItem equals the item
                    // now applied to that surface.
                    InteractiveSurface interactiveSurface = (InteractiveSurface)baseMessage.CustomData;
                    
                    if (_roomId == interactiveSurface.ParentRoom.UniqueId)
                    {
                        foreach (var task in _roomTasks)
                        {
                            if (!task.IsCompleted && task.TaskType == WorkQuestTaskType.ChangeRoomSurfaceItem &&
                                task.RequiredItem.Equals(interactiveSurface.AppliedItem))
                            {
                                task.RemoveTaskAmount();

                                EventBus.Instance.Publish(Topic.HouseEvents,
                                    new BaseEventBusMessage(Topic.HouseEvents, "RoomTaskChanged", null));
                                
                                return;
                            }
                        }
                    }
                }
                else if (baseMessage.MessageName == "ItemPlacedInRoom")
                {
                    // Item placement arrives as an ItemPlaceMessage that carries the room id and
                    // the placed item directly, not in CustomData.
                    var message = (ItemPlaceMessage)baseMessage;

                    if (_roomId == message.RoomId)
                    {
                        foreach (var task in _roomTasks)
                        {
                            if (!task.IsCompleted && task.TaskType == WorkQuestTaskType.PlaceItem &&
                                task.RequiredItem.Equals(message.PlacedItem))
                            {
                                task.RemoveTaskAmount();

                                EventBus.Instance.Publish(Topic.HouseEvents,
                                    new BaseEventBusMessage(Topic.HouseEvents, "RoomTaskChanged", null));

                                
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After clearing, HasTasks is false, GetProgress returns 1 and the weight is 0, so the
        /// room drops out of quest progress.
        /// </summary>
        public void ManualDestroy()
        {
            _roomTasks.Clear();
            UnsubscribeFromTopics();
        }

        private void SubscribeToTopics()
        {
            EventBus.Instance.Subscribe(Topic.HouseEvents, this);
        }

        private void UnsubscribeFromTopics()
        {
            EventBus.Instance.Unsubscribe(Topic.HouseEvents, this);
        }

        /// <summary>
        /// Builds a new save model from the current task states, in list order.
        /// </summary>
        public WorkQuestRoomSaveModel GetSaveModel()
        {
            WorkQuestRoomSaveModel saveModel = new WorkQuestRoomSaveModel();
            saveModel.RoomId = _roomId;

            foreach (var task in _roomTasks)
            {
                var taskSaveModel = task.GetSaveModel();
                saveModel.RoomTaskSaveModels.Add(taskSaveModel);
            }

            return saveModel;
        }
    }
}
