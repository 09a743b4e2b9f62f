/*
 * Moves a floating icon that follows a dragged item slot, driven by OnDragItemHolderSlot UI
 * events. "OnDragStart" copies the icon and amount from the dragged slot view, places the widget
 * on that view and shows it. "OnDragObjectMove" shifts it by the reported delta, and
 * "OnDragFinish" hides it again. The widget starts hidden after initialize.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemsUi;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement.PlayerInventoryUi
{
    public class InventoryDraggableItem  : UiBaseWidgetView, IUiEventSubscriber
    {
        [SerializeField] private UISprite _iconSprite = null;
        [SerializeField] private UILabel _amountLabel = null;
        
        private Transform _cachedTransform = null;
        private float _pixelSizeAdjust;
        protected override void OnInitialize()
        {
            _cachedTransform = transform;
            // The UI scale factor is read once here, so later changes to it are not picked up
            // while dragging.
            _pixelSizeAdjust = DisplayManager.Instance.GetUiPixelSizeAdjustement();
            UiEventsBroadcaster.Instance.Subscribe(UiEventType.OnDragItemHolderSlot, this);
            
            Disable(false);
        }
        
        /// <summary>
        /// The amount label shows only for stackable items; other items get an empty label.
        /// </summary>
        private void SetItemHolderSlot(GameDataManagement.TemplateSystem.Items.InventoryManagement.ItemHolderSlot itemHolderSlot)
        {
            var itemHolder = itemHolderSlot.GetItem();
            if (itemHolder.Item.BaseProperties.IsStackable)
            {
                _amountLabel.text = itemHolder.GetItemAmount().ToString();
            }
            else
            {
                _amountLabel.text = string.Empty;
            }
            
            GameHelper.SetSprite(_iconSprite, itemHolder.Item.BaseProperties.Icon);
            GameHelper.SetSpriteSizeByHeight(_iconSprite, _iconSprite.height, _iconSprite.height);
        }

        public void ReceiveUiEvent(UiEventBase uiEvent)
        {
            if (uiEvent.MessageType == UiEventType.OnDragItemHolderSlot)
            {
                // DragData has a different type per message: the slot view controller on
                // "OnDragStart" and a Vector2 delta on "OnDragObjectMove".
                var dragEvent = uiEvent as GameDataManagement.CommonGameUi.ConcreteUiEvents.UiOnDragItemHolderSlot;
                if (uiEvent.MessageName == "OnDragStart")
                {
                    var view = dragEvent.DragData as GameDataManagement.TemplateSystem.Items.ItemsUi.ItemHolderSlotViewController;
                    SetItemHolderSlot(view.ItemHolderSlot);
                    _cachedTransform.position = view.transform.position;
                    Enable();
                }
                else if (uiEvent.MessageName == "OnDragObjectMove")
                {
                    OnDragObjectMove((Vector2)dragEvent.DragData);
                }
                else if (uiEvent.MessageName == "OnDragFinish")
                {
                    Disable(false);
                }
            }
        }

        /// <summary>
        /// The delta is scaled by the pixel-size factor and added to the local position, leaving z
        /// untouched. A delta of (10, -4) with a factor of 2 moves the widget by (20, -8).
        /// </summary>
        private void OnDragObjectMove(Vector2 moveDelta)
        {
            Vector3 pos = _cachedTransform.localPosition;
            pos.x += moveDelta.x * _pixelSizeAdjust;
            pos.y += moveDelta.y * _pixelSizeAdjust;
            _cachedTransform.localPosition = pos;
        }
    }
}
