/*
 * Holds one running work quest as a list of room controllers, built either fresh from a quest
 * template or restored from a save model whose rooms are matched back to template rooms by RoomId.
 * Quest progress is a weighted average of room progress, and the reward price is derived from that
 * progress. Saving walks the same tree downward, quest to rooms to tasks, into a new save model.
 * Every room controller subscribes to the event bus when it is created, so ManualDestroy has to be
 * called before a quest is dropped.
 */
using System.Collections.Generic;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement.WorkQuestModels;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement
{
    public class WorkQuest
    {
        
        private readonly List<WorkQuestRoomController> _rooms = new List<WorkQuestRoomController>();
        public string QuestId { get; private set; }
        public WorkQuestTemplate QuestTemplate { get; private set; }

        public WorkQuest(WorkQuestSaveModel saveModel)
        {
            QuestId = saveModel.WorkQuestId;
            // The template is looked up by the saved quest id, and the room names come from it.
            QuestTemplate = PlayerQuestManager.QuestTemplates[QuestId];
            
            foreach (var roomJson in saveModel.RoomSaveModels)
            {
                // If several template rooms share the id, the last one wins; if none matches, the
                // room is still restored with a null template and gets a placeholder name.
                WorkQuestRoomTemplate templateRoom = null;

                foreach (var roomTemplate in QuestTemplate.RoomTemplates)
                {
                    if (roomTemplate.RoomId == roomJson.RoomId)
                        templateRoom = roomTemplate;
                }

                var quest = 
                    new WorkQuestRoomController(templateRoom, roomJson);
                _rooms.Add(quest);
            }
        }

        public WorkQuest(WorkQuestTemplate workQuestTemplate)
        {
            QuestTemplate = workQuestTemplate;
            
            QuestId = workQuestTemplate.QuestId;

            foreach (var roomTemplate in workQuestTemplate.RoomTemplates)
            {
                WorkQuestRoomController roomController = new WorkQuestRoomController(roomTemplate);
                _rooms.Add(roomController);
            }
        }

        public WorkQuestRoomController GetQuestRoomController(string roomId)
        {
            foreach (var roomController in _rooms)
            {
                if (roomController.GetParentRoomId() == roomId)
                    return roomController;
            }

            return null;
        }

        /// <summary>
        /// Returns the live list, so changes made by callers change this quest.
        /// </summary>
        public List<WorkQuestRoomController> GetAllQuestRoomControllers()
        {
            return _rooms;
        }

        public float GetTotalProgress()
        {
            float progress = 0f;
            float totalWeight = 0f;

            // The first pass sums the weights of rooms that have tasks, and the second turns each
            // room's weight into a share of that total. Example: weights 6 and 2 with progress 0.5
            // and 1 give 0.5*0.75 + 1*0.25 = 0.625.
            foreach (var room in _rooms)
            {
                if (room.HasTasks())
                {
                    totalWeight += room.GetAllTasksWeight();
                }
            }

            // With no tasks, or with all start amounts at zero, the result stays 0.
            if (totalWeight > 0f)
            {
                foreach (var room in _rooms)
                {
                    if (room.HasTasks())
                    {
                        progress += room.GetProgress() * (room.GetAllTasksWeight() / totalWeight);
                    }
                }
            }

            return progress;
        }

        public int GetCurrentRewardPrice()
        {
            var progress = GetTotalProgress();
 
            // Below 70% progress no reward is paid. From 0.7 to 1 the multiplier climbs on a cubic
            // curve from 0.6 to 1.0. For example, progress 0.85 gives blend 0.5, exp 0.125 and
            // multiplier 0.65, which is then applied to FullRewardPrice and floored.
            if (progress >= 0.7f)
            {
                float blend = Mathf.Clamp01((progress - 0.7f) / 0.3f);
                
                float exp = Mathf.Pow(blend, 3); 
 
                
                float multiplier = 0.6f + 0.4f * exp;
 
                return Mathf.FloorToInt(QuestTemplate.FullRewardPrice * multiplier);
            }
 
          
            return 0;
        }

        /// <summary>
        /// Each room unsubscribes from the event bus here; skipping this leaves rooms reacting to
        /// house events.
        /// </summary>
        public void ManualDestroy()
        {
            foreach (var room in _rooms)
            {
                room.ManualDestroy();
            }
        }
        public string GetSerializedJson()
        {
            // A new save model is built on each call, so the string is a snapshot of the current
            // task states.
            return GetSaveModel().GetSerializedJson().ToString();
        }
        private WorkQuestSaveModel GetSaveModel()
        {
            WorkQuestSaveModel saveModel = new WorkQuestSaveModel();
            saveModel.WorkQuestId = QuestId;

            foreach (var roomController in _rooms)
            {
                var roomSaveModel = roomController.GetSaveModel();
                saveModel.RoomSaveModels.Add(roomSaveModel);
            }

            return saveModel;
        }
    }
}
