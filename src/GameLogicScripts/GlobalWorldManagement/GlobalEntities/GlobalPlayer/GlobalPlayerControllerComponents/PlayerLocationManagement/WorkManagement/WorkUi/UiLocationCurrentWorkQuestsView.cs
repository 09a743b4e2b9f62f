/*
 * Drives the work-quest panel on a location. It stays hidden until the level finishes loading.
 * Then, if the player has a current work quest, it shows a leave-work button, an overall progress
 * widget and one task widget per quest room. After the "OnLoadFinished" level event it swaps its
 * level subscription for house events, and each "PlayerCurrentRoomChanged" event then unfolds only
 * the widget of the room the player is in. Leaving work jumps straight to the first owned house
 * when there is no quest; otherwise it asks through a dialog and ends the quest first. Per-frame
 * updates and destruction are forwarded to the child widgets.
 */
using System.Collections;
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.RealtyManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkUi
{
    public class UiLocationCurrentWorkQuestsView : UiBaseWidgetView, ISubscriber
    {
        [SerializeField]
        private GameObject _leaveWorkButton = null;

        [SerializeField]
        private GameObject _roomsInfoGo = null;

        [SerializeField]
        private AllRoomsProgressWidget _homeProgressWidget = null;

        [SerializeField]
        private UIWidget _tasksWidget = null;

        private PlayerQuestManager _questManager;
        private PlayerRoomController _playerRoomController;
        private UiRoomTasksInfoWidget _currentRoomWidget;
        private readonly List<UiRoomTasksInfoWidget> _roomsList = new List<UiRoomTasksInfoWidget>();
        /// <summary>
        /// Maps each quest room to its info widget; ShowCurrentRoomInfo, OnManualUpdate and
        /// OnDestroy all go through this map. A repeated room controller replaces the earlier
        /// entry, while _roomsList keeps both widgets.
        /// </summary>
        private readonly Dictionary<WorkQuestRoomController, UiRoomTasksInfoWidget> _tasksDict = new Dictionary<WorkQuestRoomController, UiRoomTasksInfoWidget>();

        protected override void OnInitialize()
        {
            // Everything starts hidden, so no controls show before the quest state is known.
            _leaveWorkButton.SetActive(false);
            _roomsInfoGo.SetActive(false);
            _homeProgressWidget.gameObject.SetActive(false);
            EventBus.Instance.Subscribe(Topic.LevelStateEvents, this);
        }

        private void OnLeaveWorkClicked(GameObject go)
        {
            WorkQuest currentQuest = _questManager.CurrentQuest;
            // With no active quest there is nothing to confirm, so the player is sent home without
            // the dialog.
            if (currentQuest == null)
            {
                GoToFirstAvailableHouse();
                return;
            }

            Dictionary<string, object> dataDict = new Dictionary<string, object>
            {
                { "depth", 5005}
            };

            UiLeavingWorkDialogView uiDialog = DisplayManager.Instance.ShowDialogView("LeavingWorkDialogView", dataDict) as UiLeavingWorkDialogView;
            // The quest is only ended in OnLeavingWorkDialogClosed, after the player answers the
            // dialog.
            uiDialog.OnWindowClosedAction += OnLeavingWorkDialogClosed;
        }

        private void OnLeavingWorkDialogClosed(string closeParam)
        {
            // Any close parameter other than "leave_work" just dismisses the dialog and keeps the
            // quest running.
            if (closeParam != "leave_work")
            {
                return;
            }

            _questManager.EndCurrentQuest();
            GoToFirstAvailableHouse();
        }

        /// <summary>
        /// Goes to the first house, in GetAllHouses order, that the player owns. If no house is
        /// owned, nothing happens and the player stays where they are.
        /// </summary>
        private void GoToFirstAvailableHouse()
        {
            PlayerRealtyController realtyManager = GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerRealtyController;
            List<RealtyHouseController> housesList = realtyManager.GetAllHouses();
            foreach (RealtyHouseController houseController in housesList)
            {
                if (houseController.IsPlayerOwner())
                {
                    realtyManager.GoToHouse(houseController);
                    return;
                }
            }
        }

        private void InitializeMainData()
        {
            _questManager = GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerQuestManager;

            // Without a current quest the panel stays hidden, the button gets no click handler and
            // no house events are subscribed.
            if (_questManager.CurrentQuest == null)
            {
                return;
            }

            _leaveWorkButton.SetActive(true);
            _homeProgressWidget.gameObject.SetActive(true);
            _roomsInfoGo.SetActive(true);
            // The click handler is attached here rather than in OnInitialize, so the button only
            // responds once a quest was found.
            UIEventListener.Get(_leaveWorkButton).onClick += OnLeaveWorkClicked;

            if (_questManager.CurrentQuest != null)
            {
                InitializeViewsFromCurrentQuest();
                EventBus.Instance.Subscribe(Topic.HouseEvents, this);
            }

            // Runs after the room widgets exist, so ShowCurrentRoomInfo can find the player's
            // starting room in _tasksDict.
            StartCoroutine(WaitAndShowCurrentRoomView());
        }

        private void InitializeViewsFromCurrentQuest()
        {
            WorkQuest currentQuest = GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerQuestManager.CurrentQuest;

            List<WorkQuestRoomController> rooms = currentQuest.GetAllQuestRoomControllers();

            // The progress widget is initialized before it receives its rooms, the same order used
            // for every room widget below.
            _homeProgressWidget.Initialize();
            _homeProgressWidget.SetRooms(rooms);

            foreach (WorkQuestRoomController questRoomController in rooms)
            {
                UiRoomTasksInfoWidget roomTasksInfo = CreateRoomInfoWidget();
                roomTasksInfo.Initialize();
                roomTasksInfo.SetQuestRoomController(questRoomController);
                _tasksDict[questRoomController] = roomTasksInfo;
                _roomsList.Add(roomTasksInfo);
            }
        }

        private UiRoomTasksInfoWidget CreateRoomInfoWidget()
        {
            GameObject roomInfoWidget = AssetResourcesManager.AddChildFromReference(_tasksWidget.gameObject, "RoomTasksInfoWidget");
            UiRoomTasksInfoWidget uiRoomInfoWidget = roomInfoWidget.GetComponent<UiRoomTasksInfoWidget>();
            return uiRoomInfoWidget;
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.HouseEvents)
            {
                if (baseMessage.MessageName == "PlayerCurrentRoomChanged")
                {
                    // The payload must be a RoomController or null, since the cast throws for
                    // anything else; a null room folds every widget and unfolds none.
                    ShowCurrentRoomInfo((RoomController) baseMessage.CustomData);
                }
            }
            else if (baseMessage.MessageType == Topic.LevelStateEvents && baseMessage.MessageName == "OnLoadFinished")
            {
                // Initialization runs once: the level subscription is dropped before
                // InitializeMainData, so a later load event does not build a second set of
                // widgets.
                EventBus.Instance.Unsubscribe(Topic.LevelStateEvents, this);
                InitializeMainData();
            }
        }

        protected override void OnManualUpdate(float timeDelta)
        {
            // Room widgets poll their room's progress inside their own update, so this loop is
            // what keeps their percentages current.
            foreach (KeyValuePair<WorkQuestRoomController, UiRoomTasksInfoWidget> keyValuePair in _tasksDict)
            {
                keyValuePair.Value.ManualUpdate(timeDelta);
            }

            _homeProgressWidget.ManualUpdate(timeDelta);
        }

        private void OnDestroy()
        {
            foreach (KeyValuePair<WorkQuestRoomController, UiRoomTasksInfoWidget> keyValuePair in _tasksDict)
            {
                // Lets each room widget tear down its task rows, which unsubscribe from their
                // tasks.
                keyValuePair.Value.ManualDestroy();
            }

            // Also runs when no quest existed and the house subscription was never made.
            EventBus.Instance.Unsubscribe(Topic.HouseEvents, this);
        }

        private void ShowCurrentRoomInfo(RoomController roomController)
        {
            // All widgets are folded first so at most one stays open; then the matching room's
            // widget is unfolded with its animation.
            foreach (KeyValuePair<WorkQuestRoomController, UiRoomTasksInfoWidget> keyValuePair in _tasksDict)
            {
                keyValuePair.Value.FoldView();
            }

            if (_currentRoomWidget != null)
            {
                _currentRoomWidget.FoldView();
            }

            WorkQuestRoomController currentQuestRoomController = GetWorkQuestRoomController(roomController);
            if (currentQuestRoomController != null)
            {
                // Remembers the unfolded widget so the next room change can fold it.
                _currentRoomWidget = _tasksDict[currentQuestRoomController];
                _tasksDict[currentQuestRoomController].UnfoldView();
            }
        }

        private WorkQuestRoomController GetWorkQuestRoomController(RoomController currentRoomController)
        {
            if (currentRoomController != null)
            {
                // Rooms are matched to quest rooms through the quest manager by UniqueId, not by
                // object reference.
                return _questManager.GetQuestRoomController(currentRoomController.UniqueId);
            }

            return null;
        }

        private IEnumerator WaitAndShowCurrentRoomView()
        {
            // Waits until the end of the current frame before asking the gameplay player which
            // room it is in.
            yield return new WaitForEndOfFrame();
            ShowCurrentRoomInfo(LevelManager.Instance.GameplayManager.Player.PlayerRoomController.CurrentRoomController);
        }
    }
}
