/*
 * Equips an in-hand wallpaper tool and runs it through a three-state action machine: enter, idle
 * and action. On activation it switches the UI controls mode, subscribes to player events, takes a
 * tool from the pool or instantiates one, and starts the timed enter state. Forwarded event names
 * move idle to action on "StartUse", but only if the tool can interact and reports enough money.
 * "StopUse" moves it back. The idle and action states tick the tool each frame, and deactivation
 * unsubscribes and pools the tool, leaving the reference null until the next activation.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using static GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM.ItemControllerFsm;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class WallpaperItemController : BaseItemController, ISubscriber
    {
        /// <summary>
        /// The states are created once in OnInitialize and reused on every activation. They choose
        /// their transitions by reading these fields through the outer instance.
        /// </summary>
        private BaseWallpaperWeaponState _enterState;
        private BaseWallpaperWeaponState _idleState;
        private BaseWallpaperWeaponState _actionState;

        #region member of item

        /// <summary>
        /// Set on activation and nulled on deactivation. The idle and action states call into it,
        /// so they must only run while the item is active.
        /// </summary>
        protected WallpaperToolController ToolController;

        #endregion
        
        #region base item methods

        protected override void OnInitialize()
        {
            // Building the states here means their fields persist across activations; the enter
            // state's timer is therefore reset in Enter.
            _enterState = new WallpaperEnterState(this);
            _idleState = new WallpaperIdleState(this);
            _actionState = new WallpaperActionState(this);
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.MeleeItem));
            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
            
            // The tool is spawned before the machine moves on, because the idle and action states
            // dereference ToolController.
            SpawnToolInHand();
            
            ActionFsm.GoTo(_enterState);
        }

        protected override void OnDeactivate()
        {
            // Unsubscribing first keeps late player events from reaching states after
            // ToolController is cleared below.
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            PushModelToPull();
        }
        
        public override void ManualDestroy()
        {
            // Only unsubscribes; a tool still held is not pushed back to the pool here.
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        #endregion

        #region create item model

        private void SpawnToolInHand()
        {
            ToolController = GetToolModel();
            ToolController.SetSelectedItem(SelectedItem.Item);
        }
        
        /// <summary>
        /// On a pool miss it instantiates the in-hand prefab under the weapon placer using the
        /// transform-saving variant, unlike the vacuum's scale-and-position variant. It then runs
        /// Initialize and OnObjectGetFromPull.
        /// </summary>
        private WallpaperToolController GetToolModel()
        {
            // The "as" cast returns null for an empty pool and for a pooled object of another
            // type, and both cases lead to instantiation.
            var toolController = PoolController.Pop(SelectedItem.Item.PrefabsProperties.InHandPrefab) as WallpaperToolController;

            if (toolController == null)
            {
                var toolGameObject = AssetResourcesManager.InstantiateFromReferenceTransformSaving(SelectedItem.Item.PrefabsProperties.InHandPrefab, HandsController.WeaponPlacer);
                toolController = toolGameObject.GetComponent<WallpaperToolController>();
                toolController.Initialize();
                toolController.OnObjectGetFromPull();
            }

            return toolController;
        }

        private void PushModelToPull()
        {
            // Pushed under the same in-hand prefab key that GetToolModel pops with.
            PoolController.Push(SelectedItem.Item.PrefabsProperties.InHandPrefab, ToolController, false);
            ToolController = null;
        }

        #endregion

        #region event

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // Only the message name is forwarded; none of these states uses the data argument.
            if (baseMessage.MessageType == Topic.PlayerEvents)
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName);
        }
        
        #endregion
        
        #region player state

        /// <summary>
        /// Shared base for the states. It ties each state to the owner's ActionFsm and keeps the
        /// owner for access to its tool, hands and sibling states.
        /// </summary>
        public class BaseWallpaperWeaponState : ItemControllerState
        {
            protected WallpaperItemController _itemController;
            
            public BaseWallpaperWeaponState(WallpaperItemController itemController) : base(itemController.ActionFsm)
            {
                _itemController = itemController;
            }
        }
        
        public class WallpaperEnterState : BaseWallpaperWeaponState
        {
            /// <summary>
            /// Seconds remaining before switching to idle.
            /// </summary>
            private float _animationTime;
        
            public WallpaperEnterState(WallpaperItemController itemController) : base(itemController)
            {
            }

            public override void Enter()
            {
                // Reset on each entry, so every activation restarts the 0.5-second wait.
                _animationTime = 0.5f;
            }
            
            public override void Update(float delta)
            {
                // For example, at delta 0.25 the timer reaches 0.25 and then 0. The "<= 0" test
                // switches to idle on the second frame.
                _animationTime -= delta;

                if (_animationTime <= 0)
                {
                    GoTo(_itemController._idleState);
                }
            }
        }

        public class WallpaperIdleState : BaseWallpaperWeaponState
        {
            public WallpaperIdleState(WallpaperItemController itemController) : base(itemController)
            {
            }

            public override void Enter()
            {
                // The Idle trigger set on enter is reset in Exit so it does not linger after
                // leaving.
                _itemController.HandsController.SetAnimationTrigger("Idle");
            }
            
            public override void Update(float delta)
            {
                _itemController.ToolController.ManualUpdate(delta);
            }
            
            public override void Exit()
            {
                _itemController.HandsController.ResetAnimationTrigger("Idle");
            }
            
            public override void ReceiveNewEvent(string name, object data = null)
            {
                // All three conditions are checked at the moment of the press. If the tool cannot
                // interact or reports too little money, the press is ignored and no transition
                // happens.
                if (name == "StartUse" && _itemController.ToolController.CanInteract && _itemController.ToolController.IsEnoughMoney)
                {
                    GoTo(_itemController._actionState);
                }
            }
        }
        
        public class WallpaperActionState : BaseWallpaperWeaponState
        {
            public WallpaperActionState(WallpaperItemController itemController) : base(itemController)
            {
            }

            /// <summary>
            /// Enter turns on the hand animation and the tool's interaction together; Exit undoes
            /// both, so the tool stops interacting whenever GoTo leaves this state.
            /// </summary>
            public override void Enter()
            {
                _itemController.HandsController.SetAnimationTrigger("Action");
                _itemController.ToolController.SetInteractState(true);
            }

            public override void Exit()
            {
                _itemController.HandsController.ResetAnimationTrigger("Action");
                _itemController.ToolController.SetInteractState(false);
            }

            public override void Update(float delta)
            {
                _itemController.ToolController.ManualUpdate(delta);
            }
            
            /// <summary>
            /// "StopUse" is the only event that leaves the action state.
            /// </summary>
            public override void ReceiveNewEvent(string name, object data = null)
            {
                if (name == "StopUse")
                {
                    GoTo(_itemController._idleState);
                }
            }
        }

        #endregion
    }
}
