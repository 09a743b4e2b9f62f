using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UtilityWidgetsUi
{
    /// <summary>
    /// A list of strings shown as one clickable label per item, laid out by the UIGrid found in
    /// this object's children (or under this object when there is none). Clicking a label selects
    /// its item. The labels follow Items: a change to the list, in place or by assignment, rebuilds
    /// them on the next frame, or at once on the next selection.
    /// </summary>
    public class SelectableList : MonoBehaviour
    {
        /// <summary>
        /// Called with the item that became current, by SelectItem and SetCurrentItem alike.
        /// </summary>
        public Action<string> OnUpdateView;

        /// <summary>
        /// Called only for a choice (SelectItem or a click), after OnUpdateView.
        /// </summary>
        public Action<string> OnSelectionMade;

        [SerializeField] private Color _selectedItemColor = Color.white;
        [SerializeField] private Color _itemColor = Color.grey;

        private List<string> _items = new List<string>();
        private string _currentItem;

        private readonly List<string> _shownItems = new List<string>();
        private readonly List<UILabel> _itemViews = new List<UILabel>();

        /// <summary>
        /// Never null; assigning null gives an empty list.
        /// </summary>
        public List<string> Items
        {
            get { return _items; }
            set { _items = value ?? new List<string>(); }
        }

        /// <summary>
        /// Makes the item current and shows it, without counting as a new choice. An item that is
        /// not in Items is ignored.
        /// </summary>
        public void SetCurrentItem(string item)
        {
            if (!TryMakeCurrent(item))
            {
                return;
            }

            if (OnUpdateView != null)
            {
                OnUpdateView(item);
            }
        }

        /// <summary>
        /// Chooses the item: it becomes current, is shown, and is reported as the selection. An
        /// item that is not in Items is ignored.
        /// </summary>
        public void SelectItem(string item)
        {
            if (!TryMakeCurrent(item))
            {
                return;
            }

            if (OnUpdateView != null)
            {
                OnUpdateView(item);
            }

            if (OnSelectionMade != null)
            {
                OnSelectionMade(item);
            }
        }

        private void Update()
        {
            RebuildViewsIfChanged();
        }

        private bool TryMakeCurrent(string item)
        {
            if (!_items.Contains(item))
            {
                Debug.LogWarning("SelectableList: no item " + item);
                return false;
            }

            _currentItem = item;
            RebuildViewsIfChanged();
            UpdateItemColors();
            return true;
        }

        private void OnItemClicked(GameObject itemObject)
        {
            var index = _itemViews.FindIndex(view => view != null && view.gameObject == itemObject);
            if (index >= 0)
            {
                SelectItem(_shownItems[index]);
            }
        }

        private void RebuildViewsIfChanged()
        {
            if (IsShowingItems())
            {
                return;
            }

            // Old labels are hidden at once, so the grid leaves them out before they are
            // destroyed at the end of the frame.
            foreach (var view in _itemViews)
            {
                if (view != null)
                {
                    view.gameObject.SetActive(false);
                    Destroy(view.gameObject);
                }
            }

            _itemViews.Clear();
            _shownItems.Clear();

            var grid = GetComponentInChildren<UIGrid>();
            var root = grid != null ? grid.transform : transform;

            foreach (var item in _items)
            {
                var itemObject = new GameObject(item);
                itemObject.transform.SetParent(root, false);

                var label = itemObject.AddComponent<UILabel>();
                label.text = item;
                if (grid != null)
                {
                    label.width = Mathf.RoundToInt(grid.cellWidth);
                    label.height = Mathf.RoundToInt(grid.cellHeight);
                }

                UIEventListener.Get(itemObject).onClick += OnItemClicked;

                _itemViews.Add(label);
                _shownItems.Add(item);
            }

            if (grid != null)
            {
                grid.Reposition();
            }

            UpdateItemColors();
        }

        private bool IsShowingItems()
        {
            if (_shownItems.Count != _items.Count)
            {
                return false;
            }

            for (var i = 0; i < _items.Count; i++)
            {
                if (_shownItems[i] != _items[i])
                {
                    return false;
                }
            }

            return true;
        }

        private void UpdateItemColors()
        {
            for (var i = 0; i < _itemViews.Count; i++)
            {
                if (_itemViews[i] != null)
                {
                    _itemViews[i].color = _shownItems[i] == _currentItem ? _selectedItemColor : _itemColor;
                }
            }
        }
    }
}
