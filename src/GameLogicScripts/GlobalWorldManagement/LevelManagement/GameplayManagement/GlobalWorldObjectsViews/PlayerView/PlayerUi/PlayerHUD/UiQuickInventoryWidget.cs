/*
 * Runs the quick-inventory strip: a toggled row of tool buttons that publish tool selections, plus
 * an activation button whose icon mirrors the selected tool. OnInitialize links the five tool
 * buttons to this view and subscribes to player and inventory events on the EventBus. A
 * "ShowQuickInventory" player event opens or closes the strip. Clicking a tool publishes its
 * select message and closes the strip, and inventory select messages swap the activation icon.
 * OnManualDestroy must run to drop both subscriptions.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class UiQuickInventoryWidget : UiBaseWidgetView, IUiButtonLinkedView, ISubscriber
    {

        /// <summary>
        /// Objects that are hidden while the strip is open and shown again when it closes, so they
        /// and the strip never show at once.
        /// </summary>
        [SerializeField]
        private List<GameObject> _deactivateOnEnable;
    
        [SerializeField]
        private UiButtonController _armsButton;

        [SerializeField]
        private UiButtonController _mopButton;
        
        [SerializeField]
        private UiButtonController _paintRollerButton;
    
        [SerializeField]
        private UiButtonController _saleTerminalButton;
        
        [SerializeField]
        private UiButtonController _puttyKnifeButton;

        /// <summary>
        /// Not linked to this view in OnInitialize; only its icon is managed here, starting as
        /// "HandsIcon".
        /// </summary>
        [SerializeField]
        private UiButtonController _panelActivationButton;

        protected override void OnInitialize()
        {
            // Passing this links each tool button to this view, and ButtonClicked tells the
            // buttons apart by reference.
            _mopButton.Initialize(this);
            
            _armsButton.Initialize(this);
            
            _paintRollerButton.Initialize(this);
            
            _saleTerminalButton.Initialize(this);
            
            _puttyKnifeButton.Initialize(this);
            
            EventBus.Instance.Subscribe(Topic.PlayerEvents,this);
            
            EventBus.Instance.Subscribe(Topic.InventoryEvents,this);
            _panelActivationButton.SetIconSprite("HandsIcon");
            // Each icon swap in ReceiveMessage repeats this resize with the same arguments, so
            // change them together.
            GameHelper.SetSpriteSizeByHeight(_panelActivationButton.GetIconSprite(), 80, 80);

        }

        /// <summary>
        /// Each tool publishes its select message on InventoryEvents and then closes the strip. The
        /// message names match the ones ReceiveMessage uses to pick the icon, so a renamed message
        /// needs both places changed. A button not listed here, such as the activation button, does
        /// nothing.
        /// </summary>
        public void ButtonClicked(UiButtonController button)
        {
            if (button == _armsButton)
            {
                EventBus.Instance.Publish(Topic.InventoryEvents,
                    new BaseEventBusMessage(Topic.InventoryEvents, "SelectEmptyHands", null));
                DisableButtonsViews();
            }
            else if (button == _mopButton)
            {
                EventBus.Instance.Publish(Topic.InventoryEvents,
                    new BaseEventBusMessage(Topic.InventoryEvents, "SelectMop", null));
                DisableButtonsViews();
            }
            else if (button == _paintRollerButton)
            {
                EventBus.Instance.Publish(Topic.InventoryEvents,
                    new BaseEventBusMessage(Topic.InventoryEvents, "SelectPaintRoller", null));
                DisableButtonsViews();
            }
            else if (button == _saleTerminalButton)
            {
                EventBus.Instance.Publish(Topic.InventoryEvents,
                    new BaseEventBusMessage(Topic.InventoryEvents, "SelectSaleTerminal", null));
                
                DisableButtonsViews();
            }
            else if (button == _puttyKnifeButton)
            {
                EventBus.Instance.Publish(Topic.InventoryEvents,
                    new BaseEventBusMessage(Topic.InventoryEvents, "SelectPuttyKnife", null));
                
                DisableButtonsViews();
            }
            
            
                
        }

        /// <summary>
        /// Press and release are ignored; only clicks select a tool.
        /// </summary>
        public void ButtonPressed(UiButtonController button, bool pressed)
        {
        
        }

        /// <summary>
        /// Player events only open or close the strip; inventory events only change the activation
        /// icon.
        /// </summary>
        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            
            if(baseMessage.MessageType == Topic.PlayerEvents)
            {
                // Toggles the strip: an open strip is closed and a closed one is opened.
                if (baseMessage.MessageName == "ShowQuickInventory")
                {
                    if(IsEnabled())
                        DisableButtonsViews();
                    else
                    {
                        EnableButtonsViews();
                    }
                }
            }
            else if (baseMessage.MessageType == Topic.InventoryEvents)
            {
                // Each select name maps to one icon. SelectShopItem shares the hands icon with
                // SelectEmptyHands, and a name not matched here leaves the icon unchanged.
                if (baseMessage.MessageName == "SelectFurnitureItem")
                {
                    _panelActivationButton.SetIconSprite("FurnitureIcon");
                    GameHelper.SetSpriteSizeByHeight(_panelActivationButton.GetIconSprite(), 80, 80);

                }
                else if (baseMessage.MessageName == "SelectEmptyHands" || baseMessage.MessageName == "SelectShopItem")
                {
                    _panelActivationButton.SetIconSprite("HandsIcon");
                    GameHelper.SetSpriteSizeByHeight(_panelActivationButton.GetIconSprite(), 80, 80);
                }else if (baseMessage.MessageName == "SelectMop")
                {
                    _panelActivationButton.SetIconSprite("MopIcon");
                    GameHelper.SetSpriteSizeByHeight(_panelActivationButton.GetIconSprite(), 80, 80);
                }
                else if (baseMessage.MessageName == "SelectPaintRoller")
                {
                    _panelActivationButton.SetIconSprite("PaintRollerIcon");
                    GameHelper.SetSpriteSizeByHeight(_panelActivationButton.GetIconSprite(), 80, 80);

                }
                else if (baseMessage.MessageName == "SelectSaleTerminal")
                {
                    _panelActivationButton.SetIconSprite("SaleTerminalWhiteIcon");
                    GameHelper.SetSpriteSizeByHeight(_panelActivationButton.GetIconSprite(), 80, 80);
                }
                else if (baseMessage.MessageName == "SelectPuttyKnife")
                {
                    _panelActivationButton.SetIconSprite("PuttyKnifeIcon");
                    GameHelper.SetSpriteSizeByHeight(_panelActivationButton.GetIconSprite(), 80, 80);
                }
                
            }
           
        }

        /// <summary>
        /// Hides the objects in _deactivateOnEnable before enabling the strip. DisableButtonsViews
        /// does the reverse, and the two must stay mirror images.
        /// </summary>
        private void EnableButtonsViews()
        {
            foreach (GameObject toDeactivate in _deactivateOnEnable)
            {
                toDeactivate.SetActive(false);
            }
        
            Enable();
        }

        private void DisableButtonsViews()
        {
            foreach (GameObject toActivate in _deactivateOnEnable)
            {
                toActivate.SetActive(true);
            }

            Disable();
        }

        /// <summary>
        /// Drops both EventBus subscriptions taken in OnInitialize.
        /// </summary>
        protected override void OnManualDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            EventBus.Instance.Unsubscribe(Topic.InventoryEvents, this);
        }
    }
}
