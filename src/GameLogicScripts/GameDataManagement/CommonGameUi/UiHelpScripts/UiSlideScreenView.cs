using System.Collections.Generic;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts
{
    /// <summary>
    /// Paging container: slots are laid out in a row (or a column) of fixed-size cells, a page
    /// holds as many cells as fit in the parent's widget or panel, and only the current page's
    /// slots are active. The page selector is a row of page-number labels under the slots; clicking
    /// a number shows that page. Build it with Create, add every slot, then call InitPageSelector.
    /// </summary>
    public class UiSlideScreenView : MonoBehaviour
    {
        private const int DefaultSlotsPerPage = 3;
        private const float DefaultCellSize = 200f;
        private const float PageLabelSpacing = 40f;
        private const float PageSelectorOffset = 30f;

        [SerializeField] private ArrangementType _arrangement = ArrangementType.Horizontal;
        [SerializeField] private Color _currentPageColor = Color.white;
        [SerializeField] private Color _otherPageColor = Color.grey;

        private readonly List<GameObject> _slots = new List<GameObject>();
        private readonly List<UILabel> _pageLabels = new List<UILabel>();

        private GameObject _pageSelector;
        private Vector2 _cellSize;
        private int _slotsPerPage = DefaultSlotsPerPage;
        private int _pagesCount = 1;
        private int _currentPage;

        /// <summary>
        /// Creates an empty screen as a child of parent, on the parent's layer.
        /// </summary>
        public static UiSlideScreenView Create(GameObject parent)
        {
            var screenObject = new GameObject("UiSlideScreenView");
            screenObject.transform.SetParent(parent.transform, false);
            screenObject.layer = parent.layer;
            return screenObject.AddComponent<UiSlideScreenView>();
        }

        /// <summary>
        /// Adds a slot at the end; a slot that is not yet under this screen is moved under it,
        /// keeping its local placement. Slots take their cells when InitPageSelector runs.
        /// </summary>
        public void AddSlot(GameObject slot)
        {
            if (slot == null)
            {
                return;
            }

            if (slot.transform.parent != transform)
            {
                slot.transform.SetParent(transform, false);
            }

            _slots.Add(slot);
        }

        /// <summary>
        /// Measures the cells, splits the slots into pages, builds the page selector (only when
        /// there is more than one page) and shows the first page. Calling it again after adding
        /// more slots rebuilds everything.
        /// </summary>
        public void InitPageSelector()
        {
            _cellSize = MeasureCell();
            _slotsPerPage = CountSlotsPerPage();
            _pagesCount = Mathf.Max(1, (_slots.Count + _slotsPerPage - 1) / _slotsPerPage);

            for (var i = 0; i < _slots.Count; i++)
            {
                _slots[i].transform.localPosition = GetCellPosition(i % _slotsPerPage);
            }

            BuildPageLabels();
            ShowPage(0);
        }

        private void ShowPage(int page)
        {
            _currentPage = Mathf.Clamp(page, 0, _pagesCount - 1);

            for (var i = 0; i < _slots.Count; i++)
            {
                if (_slots[i] != null)
                {
                    _slots[i].SetActive(i / _slotsPerPage == _currentPage);
                }
            }

            for (var i = 0; i < _pageLabels.Count; i++)
            {
                _pageLabels[i].color = i == _currentPage ? _currentPageColor : _otherPageColor;
            }
        }

        private void OnPageLabelClicked(GameObject labelObject)
        {
            var page = _pageLabels.FindIndex(label => label.gameObject == labelObject);
            if (page >= 0)
            {
                ShowPage(page);
            }
        }

        private void BuildPageLabels()
        {
            if (_pageSelector != null)
            {
                _pageSelector.SetActive(false);
                Destroy(_pageSelector);
                _pageSelector = null;
            }

            _pageLabels.Clear();

            if (_pagesCount < 2)
            {
                return;
            }

            // The selector sits just past the cells: below a row, or right of a column.
            _pageSelector = new GameObject("PageSelector");
            _pageSelector.transform.SetParent(transform, false);
            _pageSelector.layer = gameObject.layer;
            _pageSelector.transform.localPosition = _arrangement == ArrangementType.Horizontal
                ? new Vector3(0f, -(_cellSize.y * 0.5f + PageSelectorOffset), 0f)
                : new Vector3(_cellSize.x * 0.5f + PageSelectorOffset, 0f, 0f);

            for (var page = 0; page < _pagesCount; page++)
            {
                var labelObject = new GameObject("Page" + (page + 1));
                labelObject.transform.SetParent(_pageSelector.transform, false);
                labelObject.layer = gameObject.layer;

                var offset = (page - (_pagesCount - 1) * 0.5f) * PageLabelSpacing;
                labelObject.transform.localPosition = _arrangement == ArrangementType.Horizontal
                    ? new Vector3(offset, 0f, 0f)
                    : new Vector3(0f, -offset, 0f);

                var label = labelObject.AddComponent<UILabel>();
                label.text = (page + 1).ToString();
                UIEventListener.Get(labelObject).onClick += OnPageLabelClicked;
                _pageLabels.Add(label);
            }
        }

        /// <summary>
        /// Cell i of a page, with the page's cells centred on this screen's origin.
        /// </summary>
        private Vector3 GetCellPosition(int cell)
        {
            var offset = cell - (_slotsPerPage - 1) * 0.5f;
            return _arrangement == ArrangementType.Horizontal
                ? new Vector3(offset * _cellSize.x, 0f, 0f)
                : new Vector3(0f, -offset * _cellSize.y, 0f);
        }

        /// <summary>
        /// The first slot's own widget size, or else that of the first widget inside it; 200x200
        /// when neither has a size.
        /// </summary>
        private Vector2 MeasureCell()
        {
            var size = new Vector2(DefaultCellSize, DefaultCellSize);
            if (_slots.Count == 0 || _slots[0] == null)
            {
                return size;
            }

            var widget = _slots[0].GetComponent<UIWidget>();
            if (widget == null)
            {
                widget = _slots[0].GetComponentInChildren<UIWidget>(true);
            }

            if (widget != null && widget.width > 0 && widget.height > 0)
            {
                size = new Vector2(widget.width, widget.height);
            }

            return size;
        }

        /// <summary>
        /// How many cells fit along the arrangement axis in the parent's widget, or in the clip
        /// region of the parent's panel; three when the parent gives no size.
        /// </summary>
        private int CountSlotsPerPage()
        {
            var space = 0f;
            var parent = transform.parent;
            if (parent != null)
            {
                var parentWidget = parent.GetComponent<UIWidget>();
                var parentPanel = parent.GetComponent<UIPanel>();
                if (parentWidget != null)
                {
                    space = _arrangement == ArrangementType.Horizontal ? parentWidget.width : parentWidget.height;
                }
                else if (parentPanel != null)
                {
                    space = _arrangement == ArrangementType.Horizontal
                        ? parentPanel.baseClipRegion.z
                        : parentPanel.baseClipRegion.w;
                }
            }

            var cell = _arrangement == ArrangementType.Horizontal ? _cellSize.x : _cellSize.y;
            if (space <= 0f || cell <= 0f)
            {
                return DefaultSlotsPerPage;
            }

            return Mathf.Max(1, Mathf.FloorToInt(space / cell));
        }
    }
}
