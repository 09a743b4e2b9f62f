/*
 * Stacks list items vertically by setting only their local y, so the chosen main item always sits
 * in the last row, below all the others.
 */
using System.Collections.Generic;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkUi
{
    public class UiSwappingItemsListView : UiBaseWidgetView
    {
        [SerializeField]
        private int _itemHeight = 0;

        private List<ISwappingListItem> _items = new List<ISwappingListItem>();

        private ISwappingListItem _mainItem;

        public void AddItem(ISwappingListItem listItem)
        {
            _items.Add(listItem);
        }

        public void SetMainItem(ISwappingListItem listItem)
        {
            _mainItem = listItem;
            SwapItems();
        }

        private void SwapItems()
        {
            // Other items keep their insertion order from row 0 downward. For example, items A, B
            // and C with main B and _itemHeight 50 put A at 0, C at -50 and B at -100.
            int toSwapItemId = 0;
            foreach (ISwappingListItem swappingListItem in _items)
            {
                if (swappingListItem != _mainItem)
                {
                    MoveItemToPosition(swappingListItem, toSwapItemId);
                    toSwapItemId++;
                }
            }

            MoveItemToPosition(_mainItem, toSwapItemId);
        }

        private void MoveItemToPosition(ISwappingListItem listItem, int placeId)
        {
            Vector3 itemPosition = listItem.GetTransform().localPosition;
            itemPosition.y = placeId * -_itemHeight;
            listItem.GetTransform().localPosition = itemPosition;
        }
    }
}
