/*
 * Shows how many of a quest's rooms are fully done, as a "done / total" label plus a sprite that
 * appears only when every tracked room is finished. SetRooms fills the tracked list, and each
 * "RoomTaskChanged" house event triggers a recount. The view therefore refreshes on events, not
 * every frame. The widget subscribes to house events when initialized and unsubscribes when
 * destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkUi
{
    public class AllRoomsProgressWidget : UiBaseWidgetView, ISubscriber
    {
        [SerializeField]
        private UILabel _completedPercentLabel = null;

        [SerializeField]
        private UISprite _completedSprite = null;

        /// <summary>
        /// Holds only the rooms that had tasks when SetRooms ran; rooms without tasks never count
        /// toward the total.
        /// </summary>
        private readonly List<WorkQuestRoomController> _roomsList = new List<WorkQuestRoomController>();
        private int _currentProgress = 0;

        protected override void OnInitialize()
        {
            EventBus.Instance.Subscribe(Topic.HouseEvents, this);
        }

        public void SetRooms(List<WorkQuestRoomController> roomsList)
        {
            // Clearing first makes repeated calls replace the previous set instead of appending to
            // it.
            _roomsList.Clear();

            foreach (WorkQuestRoomController roomController in roomsList)
            {
                if (roomController.HasTasks())
                {
                    _roomsList.Add(roomController);
                }
            }

            UpdateProgress();
        }

        private void OnDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.HouseEvents, this);
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.HouseEvents && baseMessage.MessageName == "RoomTaskChanged")
            {
                UpdateProgress();
            }
        }

        private void UpdateView()
        {
            _completedPercentLabel.text = string.Format("{0} / {1}", _currentProgress, _roomsList.Count);
            // With an empty list the label reads "0 / 0" and the sprite shows, since 0 equals 0.
            _completedSprite.enabled = _currentProgress == _roomsList.Count;
        }

        private void UpdateProgress()
        {
            // Starts from the total and subtracts each room whose progress is below 1. For
            // example, progresses 1, 0.5 and 1 give 2 and the label "2 / 3".
            int completedRoomAmount = _roomsList.Count;
            foreach (WorkQuestRoomController workQuestRoomController in _roomsList)
            {
                if (workQuestRoomController.GetProgress() < 1)
                {
                    completedRoomAmount--;
                }
            }

            _currentProgress = completedRoomAmount;

            UpdateView();
        }
    }
}
