/*
 * Works as a drop-down chooser. Initialize seeds a "None" item, sizes the grid cells to the
 * button, and records the list panel's original clip region. A click tweens the panel's clip
 * height up to the expanded height and hides the label and button. When the SelectableList reports
 * OnUpdateView, the label takes the chosen text and the panel tweens back to its original height,
 * after which the label and button reappear. OnSelectionMade is forwarded to OnChoose. Initialize
 * must run before any click, because both tweens use the values it records.
 */
using System;
using System.Collections.Generic;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using DG.Tweening;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UtilityWidgetsUi
{
    public class ChooseWidgetController : MonoBehaviour
    {
        /// <summary>
        /// Invoked with the chosen string when the list reports a selection; if nothing is
        /// attached, the selection is dropped.
        /// </summary>
        public Action<string> OnChoose;

        [SerializeField]
        private UILabel _label;

        [SerializeField]
        private UIWidget _button;

        [SerializeField]
        private SelectableList _selectableList;

        private UIPanel _uiPanelSelectableList;
        private Vector4 _originalViewSize;
        /// <summary>
        /// Expanded clip height, set in SettingUpGrid as visible items times button height; for
        /// example, 5 × 40 gives 200.
        /// </summary>
        private float _maxPanelHeight;

        [SerializeField]
        private int _visibleItemsCount = 5;

        public void Initialize()
        {
            _label.text = "None";
            _selectableList.Items.Add("None");

            _uiPanelSelectableList = _selectableList.GetComponent<UIPanel>();

            SettingUpGrid();

            _selectableList.OnUpdateView += OnUpdateView;
            _selectableList.OnSelectionMade += OnSelectionMade;

            UIEventListener.Get(_button.gameObject).onClick += OnClick;

            // Captured after the grid is set up; collapsing tweens back to this w, and both tweens
            // keep its x, y and z.
            _originalViewSize = new Vector4(_uiPanelSelectableList.baseClipRegion.x,
                                            _uiPanelSelectableList.baseClipRegion.y,
                                            _uiPanelSelectableList.baseClipRegion.z,
                                            _uiPanelSelectableList.baseClipRegion.w);
        }

        /// <summary>
        /// Inserts "None" at index 0 of the caller's own list, then assigns that list to Items.
        /// Passing the same list again inserts a second "None".
        /// </summary>
        public void SetItems(List<string> tempList)
        {
            _selectableList.Items.Clear();
            tempList.Insert(0, "None");

            _selectableList.Items = tempList;
        }

        public void ChooseAlreadySelectedItem(string item)
        {
            _selectableList.SetCurrentItem(item);
        }

        public void SelectItem(string item)
        {
            _selectableList.SelectItem(item);
        }

        private void OnClick(GameObject go)
        {
            // Only the w component of the clip region, the height, is tweened. The OnStart handler
            // hides the label and button as the panel becomes visible.
            DOTween.To(() => _uiPanelSelectableList.baseClipRegion.w, (value) =>
            {
                _uiPanelSelectableList.baseClipRegion = new Vector4(_originalViewSize.x, _originalViewSize.y, _originalViewSize.z, value);
            }, _maxPanelHeight, 0.2f).SetEase(Ease.InOutCubic).OnStart(() =>
            {
                _label.alpha = 0;
                _button.alpha = 0;

                _uiPanelSelectableList.alpha = 1f;
            });
        }

        private void OnUpdateView(string choosedString)
        {
            _label.text = choosedString;

            // The collapse starts after a 0.1 second delay. The label and button reappear, and the
            // panel hides, only when the tween completes.
            DOTween.To(() => _uiPanelSelectableList.baseClipRegion.w, (value) =>
            {
                _uiPanelSelectableList.baseClipRegion = new Vector4(_originalViewSize.x, _originalViewSize.y, _originalViewSize.z, value);
            }, _originalViewSize.w, 0.2f).SetEase(Ease.InOutCubic).SetDelay(0.1f).OnComplete(() =>
            {
                _label.alpha = 1;
                _button.alpha = 1;

                _uiPanelSelectableList.alpha = 0f;
            });
        }

        private void OnSelectionMade(string choosedString)
        {
            if (OnChoose != null)
            {
                OnChoose(choosedString);
            }
        }

        private void SettingUpGrid()
        {
            UIGrid grid = _uiPanelSelectableList.GetComponentInChildren<UIGrid>();
            grid.cellWidth = _button.width;
            grid.cellHeight = _button.height;

            _maxPanelHeight = (_visibleItemsCount) * _button.height;
        }

        /// <summary>
        /// Setting the delegates to null removes every subscriber to these list events, not only
        /// the handlers added in Initialize.
        /// </summary>
        private void OnDestroy()
        {
            _selectableList.OnSelectionMade = null;
            _selectableList.OnUpdateView = null;
        }
    }
}
