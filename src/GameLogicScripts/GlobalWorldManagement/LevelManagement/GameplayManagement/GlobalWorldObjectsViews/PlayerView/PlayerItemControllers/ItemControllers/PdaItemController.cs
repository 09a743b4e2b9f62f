/*
 * Shows the player's PDA in hand and ties its UI to the hand animation. OnActivate turns HUD
 * controls off, sets this controller as the hands' item controller, subscribes to player events,
 * gets the PDA model from the pool or instantiates it, and enters the idle state. A "LeavePad"
 * event that carries data stores that payload, closes the PDA UI and fires the "Exit" animation
 * trigger. The stored key and item holder are published on the inventory topic only when the
 * "PdaExit" animation event arrives. A "PdaEnter" animation event opens the PDA UI.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using static GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM.ItemControllerFsm;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.PlayerPda;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class PdaItemController : BaseItemController, ISubscriber
    {
        /// <summary>
        /// Controller of PDA.
        /// </summary>
        private PlayerPdaController _playerPdaController;
        
        /// <summary>
        /// The only state; created once in OnInitialize.
        /// </summary>
        private BasePdaItemState _idleState;

        /// <summary>
        /// Data that stay with us if animation not complete.
        /// </summary>
        private KeyValuePair<string, ItemHolder> LeavePadData;
        
        protected override void OnInitialize()
        {
            _idleState = new PdaItemIdleState(this);
        }

        protected override void OnActivate()
        {
            // Unlike the tool controllers, this mode switches player HUD controls off while the
            // PDA is held.
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.Off));

            // Registers this controller on the hands before the model and state are set up.
            HandsController.ItemController = this;
            
            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
            
            _playerPdaController = GetToolModel();
            
            ActionFsm.GoTo(_idleState);
        }
        
        private PlayerPdaController GetToolModel()
        {
            // A null result from the `as` cast means an empty pool or a pooled object of another
            // type, and a new model is then created.
            var model = PoolController.Pop(SelectedItem.Item.PrefabsProperties.InHandPrefab) as PlayerPdaController;

            if (model == null)
            {
                // A new PDA is created under the hand's weapon placer, keeping the prefab's
                // reference scale, and then initialized.
                var t = AssetResourcesManager.InstantiateFromReferenceScaleSaving(SelectedItem.Item.PrefabsProperties.InHandPrefab, HandsController.WeaponPlacer);
                model = t.GetComponent<PlayerPdaController>();
                
                model.Initialize();
            }

            return model;
        }

        private void PushModelToPull()
        {
            // Returned under the same InHandPrefab key it was popped with; the field is cleared so
            // it is not used after pooling.
            PoolController.Push(SelectedItem.Item.PrefabsProperties.InHandPrefab, _playerPdaController, false);

            _playerPdaController = null;
        }

        protected override void OnDeactivate()
        {
            // Unsubscribes before pooling so no player event reaches a state that would use the
            // released model.
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            
            PushModelToPull();
        }

        public override void ManualDestroy()
        {
            // Only the subscription is released; the model is pooled in OnDeactivate.
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        public override void OnAnimationEvent(string data)
        {
            if (data == "PdaExit")
            {
                // The stored key becomes the message name and the holder becomes the custom data;
                // if no "LeavePad" data was ever stored, both are the default values of the pair,
                // null and null.
                EventBus.Instance.Publish(Topic.InventoryEvents, new BaseEventBusMessage(Topic.InventoryEvents, LeavePadData.Key, LeavePadData.Value));
                
                return;
            }

            if (data == "PdaEnter")
            {
                // Opens the PDA UI when the enter animation reaches this event.
                _playerPdaController.ActivateUi();
                
                return;
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // Forwards the name and custom data of PlayerEvents messages to the current state.
            if (baseMessage.MessageType == Topic.PlayerEvents)
            {
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName, baseMessage.CustomData);
            }
        }

        /// <summary>
        /// Gives the idle state access to the controller's private PDA model and stored data.
        /// </summary>
        public class BasePdaItemState : ItemControllerState
        {
            protected PdaItemController PdaItemController;
        
            public BasePdaItemState(PdaItemController pdaItemController) : base(pdaItemController.ActionFsm)
            {
                PdaItemController = pdaItemController;
            }
        }
    
        public class PdaItemIdleState : BasePdaItemState
        {
            public PdaItemIdleState(PdaItemController pdaItemController) : base(pdaItemController)
            {
            }
        
            /// <summary>
            /// Entering and leaving idle has no side effects, and no per-frame work is done while
            /// in it.
            /// </summary>
            public override void Enter()
            {
                
            }

            public override void Update(float delta)
            {
                
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                if (name == "LeavePad")
                {
                    // A "LeavePad" event without data is ignored, so the UI stays open and no exit
                    // animation starts.
                    if (data != null)
                    {
                        // The payload is unboxed as KeyValuePair<string, ItemHolder>; any other
                        // type throws.
                        PdaItemController.LeavePadData = (KeyValuePair<string, ItemHolder>) data;
                        
                        // The UI closes at once, but the inventory message waits for the "PdaExit"
                        // animation event, and the data is kept until then.
                        PdaItemController._playerPdaController.DeactivateUi();
            
                        PdaItemController.HandsController.SetAnimationTrigger("Exit");
                    }
                }
            }

            public override void Exit()
            {
                
            }
        }
    
    }
}
