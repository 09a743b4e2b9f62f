/*
 * Shows one quest room as a folding card: the localized room name, a completion percentage, a done
 * sprite and one row per kind of task. SetQuestRoomController, called after Initialize, groups the
 * room's tasks into at most four row views, one per task type, and each row view tracks the tasks
 * it is given. Progress is polled in OnManualUpdate and redrawn only when it changes. UnfoldView
 * plays a scale-and-fade tween, while FoldView hides the card at once.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using DG.Tweening;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkUi
{
    public class UiRoomTasksInfoWidget : UiBaseWidgetView
    {
        /// <summary>
        /// Serialized, so the starting fold state comes from the inspector. UnfoldView only
        /// animates when this is true, and FoldView only hides when it is false.
        /// </summary>
        [SerializeField]
        private bool _isFolded = false;

        [SerializeField]
        private UILabel _roomNameLabel = null;

        [SerializeField]
        private UILabel _completedPercentLabel = null;

        [SerializeField]
        private UISprite _completedSprite = null;

        [SerializeField]
        private UITable _tasksGrid = null;

        [SerializeField]
        private UIWidget _fadeGroup = null;

        /// <summary>
        /// One slot per supported task type, indexed by GetIndexByType; GetIndexByType returns -1
        /// for any other type. Each slot is filled lazily when the first task of that type arrives.
        /// </summary>
        private readonly UiRoomWorkTaskView[] _workTaskViews = new UiRoomWorkTaskView[4];

        private WorkQuestRoomController _roomController = null;
        /// <summary>
        /// Last progress drawn; SetQuestRoomController draws it as 0% before the first poll.
        /// </summary>
        private float _currentProgress = 0;

        private UIWidget _mainWidget = null;
        private UIWidget _gridWidget = null;

        protected override void OnInitialize()
        {
            _mainWidget = GetComponent<UIWidget>();
            _gridWidget = _tasksGrid.GetComponent<UIWidget>();
        }

        public void SetQuestRoomController(WorkQuestRoomController roomController)
        {
            _roomController = roomController;

            _roomNameLabel.text = Localization.Get(_roomController.GetParentRoomName());

            List<WorkQuestTask> tasks = _roomController.GetTasks();
            foreach (var questTask in tasks)
            {
                UiRoomWorkTaskView taskView = GetTaskViewByType(questTask.TaskType);
                taskView.AddLinkedTask(questTask);
            }

            // Repositions once after all rows exist, so the grid lays them out with their final
            // heights.
            _tasksGrid.Reposition();
            UpdateView();

            // These pivots are the ones in place when UnfoldView scales the card along X and the
            // grid along Y.
            _mainWidget.pivot = UIWidget.Pivot.Left;
            _gridWidget.pivot = UIWidget.Pivot.Top;
        }

        private UiRoomWorkTaskView GetTaskViewByType(WorkQuestTaskType type)
        {
            int index = GetIndexByType(type);

            UiRoomWorkTaskView result = _workTaskViews[index];
            if (result == null)
            {
                GameObject gridItem = AssetResourcesManager.AddChildFromReference(_tasksGrid.gameObject, "RoomTaskItemView");
                result = gridItem.GetComponent<UiRoomWorkTaskView>();
                if (type == WorkQuestTaskType.ChangeRoomSurfaceItem || type == WorkQuestTaskType.PlaceItem)
                {
                    // Only surface-change and place-item rows get a fixed height of 100; their
                    // labels also carry a quoted item name.
                    result.GetComponent<UIWidget>().height = 100;
                }

                _workTaskViews[index] = result;
            }

            return result;
        }

        public void UnfoldView()
        {
            if (!_isFolded)
            {
                return;
            }

            _isFolded = false;
            Enable();

            // Collapses the card to zero width, hides its contents and flattens the grid to zero
            // height, so the tweens grow them back from nothing.
            _mainWidget.cachedTransform.localScale = new Vector3(0, 1, 1);
            _fadeGroup.alpha = 0;

            _gridWidget.transform.localScale = new Vector3(1, 0, 1);

            // Three 0.2-second tweens: card width back to 1, fade alpha to 1 and grid height back
            // to 1.
            Sequence sequence = DOTween.Sequence();
            sequence.Add(_mainWidget.cachedTransform.DOScaleX(1, 0.2f));
            sequence.Add(DOTween.To(() => _fadeGroup.alpha, value => _fadeGroup.alpha = value, 1, 0.2f));
            sequence.Add(_gridWidget.cachedTransform.DOScaleY(1, 0.2f));
            sequence.Play();
        }

        public void FoldView()
        {
            if (_isFolded)
            {
                return;
            }

            _isFolded = true;
            // Folding is immediate, with no tween.
            Disable(false);
        }

        public Transform GetTransform()
        {
            return transform;
        }

        protected override void OnManualUpdate(float timeDelta)
        {
            if (_roomController != null)
            {
                // Polled on every update rather than driven by events.
                float progress = _roomController.GetProgress();

                if (_currentProgress != progress)
                {
                    _currentProgress = progress;
                    UpdateView();
                }
            }
        }

        private void UpdateView()
        {
            // Rounded to no decimals; for example, 0.456 shows "46%".
            _completedPercentLabel.text = (_currentProgress * 100).ToString("F0") + "%";
            // Any progress above 0.99 already shows the done sprite.
            if (_currentProgress > 0.99f)
            {
                _completedSprite.enabled = true;
            }
            else
            {
                _completedSprite.enabled = false;
            }
        }

        protected override void OnManualDestroy()
        {
            // Only rows that were created are destroyed; empty slots are skipped.
            for (int i = 0; i < 4; i++)
            {
                if (_workTaskViews[i] != null)
                {
                    _workTaskViews[i].ManualDestroy();
                }
            }
        }

        private int GetIndexByType(WorkQuestTaskType type)
        {
            switch (type)
            {
                case WorkQuestTaskType.RemoveDirt:
                    return 0;
                case WorkQuestTaskType.RemoveGarbage:
                    return 1;
                case WorkQuestTaskType.ChangeRoomSurfaceItem:
                    return 2;
                case WorkQuestTaskType.PlaceItem:
                    return 3;
            }

            Debug.LogError("Work Quest Task Type " + type + " is not supported");
            return -1;
        }
    }
}
