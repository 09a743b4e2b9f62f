/*
 * Shows the player's inbox inventory as a scrollable grid with one slot view for each inventory
 * slot. OnInitialize gets the inbox from the player controller, subscribes to its change messages
 * and sets up the scroll bar. The first sizing happens inside SetInventory. Later, OnShow and
 * every "OnInventoryChange" message check the view count again, adding or destroying views until
 * the count equals MaxSlotsAmount. Each time the panel is enabled, a coroutine waits briefly and
 * then resets the scroll bar and the scroll view position.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemsUi;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement.PlayerInventoryUi
{
    public class PlayerInboxPanel : UiBasePanelView, IModelViewSubscriber
    {
        [SerializeField]
        UIGrid _slotsGrid;

        [SerializeField]
        UIScrollView _scrollView;

        [SerializeField]
        UIScrollBar _scrollBar;

        private Inventory _inboxInventory;

        /// <summary>
        /// View i is bound to inventory slot i, because each new view is bound to the slot at the
        /// list's current count before it is added.
        /// </summary>
        List<ItemHolderSlotViewController> _slotViews = new List<ItemHolderSlotViewController>();

        protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            var playerController = MainGameLogicManager.Instance.GlobalWorldController.EntityManager.PlayerController;
            // SetInventory runs before the scroll bar is wired, so the first slot views already
            // exist when the scroll bar is set up.
            SetInventory(playerController.InboxController.GetInventory());

            _scrollView.verticalScrollBar = _scrollBar;
            _scrollView.OnScrollBar();
            _scrollView.showScrollBars = UIScrollView.ShowCondition.Always;

            InitScrollBar();
        }

        protected override void OnShow()
        {
            UpdateSlotViews();
        }

        void InitScrollBar()
        {
            _scrollBar.value = 1f;
            _scrollBar.alpha = 1f;
                
            // Only the x size of the bar's foreground collider changes, to 60; the other sizes
            // stay as they were.
            var collider = _scrollBar.foregroundWidget.GetComponent<BoxCollider>();
            var newSize = collider.size;
            newSize.x = 60f;
            collider.size = newSize;
        }

        void SetInventory(Inventory inboxInventory)
        {
            _inboxInventory = inboxInventory;
            // Subscribing sends the inventory's messages to OnNewMessage, which reacts only to
            // "OnInventoryChange".
            _inboxInventory.Subscribe(this);
            RoundSlotViewsCountToInventory();
            UpdateSlotViews();
        }

        public void OnNewMessage(IModelViewEventBroadcaster model, string type, object body = null)
        {
            if (type == "OnInventoryChange")
                OnInventoryChange();
        }

        void OnInventoryChange()
        {
            UpdateSlotViews();
        }

        void RoundSlotViewsCountToInventory()
        {
            // With no inventory or zero slots, every existing view is destroyed and the grid is
            // not repositioned.
            if (_inboxInventory == null || _inboxInventory.MaxSlotsAmount == 0)
            {
                ClearSlotViews();
                return;
            }

            // Example: 5 views and 3 slots give a delta of 2, so the last two views are destroyed;
            // 3 views and 6 slots give -3, so three views are created and bound to slots 3, 4 and
            // 5.
            var delta = _slotViews.Count - _inboxInventory.MaxSlotsAmount;
            if (delta > 0)
            {
                for (int i = 0; i < delta; i++)
                {
                    // Views are taken from the end of the list, so the views that stay keep their
                    // index-to-slot binding.
                    Object.Destroy(_slotViews[_slotViews.Count - 1].gameObject);
                    _slotViews.RemoveAt(_slotViews.Count - 1);
                }
            }
            else if (delta < 0)
            {
                delta = -delta;
                for (int i = 0; i < delta; i++)
                {
                    var newItemButton = CreateSlotView();

                    newItemButton.Initialize();
                    newItemButton.SetItemHolderSlot(_inboxInventory.GetInventorySlotAtIndex(_slotViews.Count));

                    _slotViews.Add(newItemButton);
                }
            }
            // Marks the grid for a new layout after views were added or removed.
            _slotsGrid.repositionNow = true;
        }

        void OnEnable()
        {
            StartCoroutine(RefreshUi());
        }

        System.Collections.IEnumerator RefreshUi()
        {
            // The scroll bar is changed only after this 0.1 second wait, not in the same frame as
            // OnEnable.
            yield return new WaitForSeconds(0.1f);
            
            _scrollBar.barSize = 0.28f;
            _scrollBar.value = 1;
            _scrollBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
            NGUITools.SetDirty(_scrollBar);
            _scrollView.UpdatePosition();
         }
             
        void ClearSlotViews()
        {
            if (_slotViews.Count == 0)
            {
                return;
            }

            foreach (var itemButton in _slotViews)
            {
                Object.Destroy(itemButton.gameObject);
            }
            _slotViews.Clear();
        }

        void UpdateSlotViews()
        {
            if (_inboxInventory == null)
            {
                return;
            }

            // The views are resized only when their count differs from the inventory's slot count,
            // so repeated calls with no change leave the views alone.
            if (_inboxInventory.MaxSlotsAmount != _slotViews.Count)
            {
                RoundSlotViewsCountToInventory();
            }

            foreach (var itemSlotView in _slotViews)
            {
            }
        }

        private ItemHolderSlotViewController CreateSlotView()
        {
            // Creates the "InboxSlot" asset as a child of the grid, so the grid lays it out with
            // the others; the view controller is read from that new object.
            var newButtonHolder = AssetResourcesManager.AddChildFromReference(_slotsGrid.gameObject, "InboxSlot");

            return newButtonHolder.GetComponent<ItemHolderSlotViewController>();
        }
    }
}
