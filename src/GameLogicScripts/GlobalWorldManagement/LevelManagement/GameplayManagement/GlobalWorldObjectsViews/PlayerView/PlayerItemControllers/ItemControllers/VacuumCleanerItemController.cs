/*
 * Equips an in-hand vacuum tool and runs it through a three-state action machine: enter, idle and
 * action. On activation it switches the UI controls mode, subscribes to player events, takes a
 * tool from the pool or instantiates one, and starts the timed enter state. Player event names
 * that arrive through ReceiveMessage go to whichever state is current, so "StartUse" moves idle to
 * action and "StopUse" moves it back. The idle and action states both tick the tool each frame,
 * and the action state turns the tool's interact flag on and off. Deactivation unsubscribes and
 * returns the tool to the pool, so the tool reference is only valid between activation and
 * deactivation.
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
    public class VacuumCleanerItemController : BaseItemController, ISubscriber
    {
        /// <summary>
        /// The three states are built once in OnInitialize and reused on every activation. The
        /// state classes read these fields through the outer instance to choose where to go next.
        /// </summary>
        private BaseVacuumCleanerWeaponState _enterState;
        private BaseVacuumCleanerWeaponState _idleState;
        private BaseVacuumCleanerWeaponState _actionState;

        /// <summary>
        /// Set by SpawnToolInHand on activation and nulled by PushModelToPull on deactivation. The
        /// idle and action states dereference it, so they may only run while the item is active.
        /// </summary>
        private VacuumCleanerToolController _toolController;
        
        #region base item methods

        /// <summary>
        /// The states are created here rather than on activation, so each keeps its own fields
        /// across activations. For example, the enter timer is kept and is reset in Enter instead.
        /// </summary>
        protected override void OnInitialize()
        {
            _enterState = new VacuumCleanerEnterState(this);
            _idleState = new VacuumCleanerIdleState(this);
            _actionState = new VacuumCleanerActionState(this);
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.MeleeItem));
            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
            
            // The tool is spawned before the machine leaves for the enter state, because the idle
            // and action states that follow call into _toolController.
            SpawnToolInHand();
            
            ActionFsm.GoTo(_enterState);
        }

        protected override void OnDeactivate()
        {
            // Unsubscribing before the tool is pooled and nulled keeps player events from reaching
            // states that would dereference the cleared reference.
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            PushModelToPull();
        }
        
        public override void ManualDestroy()
        {
            // Only removes the event subscription; a tool still held is not pushed back to the
            // pool here.
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        #endregion

        #region create item model

        private void SpawnToolInHand()
        {
            _toolController = GetToolModel();
            _toolController.SetSelectedItem(SelectedItem.Item);
        }
        
        /// <summary>
        /// Reuses a pooled instance keyed by the item's in-hand prefab. On a miss it instantiates
        /// that prefab under the hands' weapon placer, runs Initialize and then also calls
        /// OnObjectGetFromPull, so a new instance receives that callback too.
        /// </summary>
        private VacuumCleanerToolController GetToolModel()
        {
            // The "as" cast yields null both when nothing comes back and when the pooled object is
            // not a VacuumCleanerToolController; either case falls through to instantiation.
            var toolController = PoolController.Pop(SelectedItem.Item.PrefabsProperties.InHandPrefab) as VacuumCleanerToolController;

            if (toolController == null)
            {
                var toolGameObject = AssetResourcesManager.InstantiateFromReferenceScaleAndPositionSaving(SelectedItem.Item.PrefabsProperties.InHandPrefab, HandsController.WeaponPlacer);
                toolController = toolGameObject.GetComponent<VacuumCleanerToolController>();
                toolController.Initialize();
                toolController.OnObjectGetFromPull();
            }

            return toolController;
        }

        private void PushModelToPull()
        {
            // Pushed under the same prefab key that Pop uses, so the next activation of this item
            // can take the same instance back.
            PoolController.Push(SelectedItem.Item.PrefabsProperties.InHandPrefab, _toolController, false);
            _toolController = null;
        }

        #endregion

        #region event

        /// <summary>
        /// Only the message name is passed on; none of these states reads the data argument.
        /// </summary>
        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.PlayerEvents)
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName);
        }
        
        #endregion
        
        #region player state

        /// <summary>
        /// Shared base for the states. It binds each state to the owner's ActionFsm and keeps the
        /// owner so a state can reach its tool, hands and sibling states.
        /// </summary>
        public class BaseVacuumCleanerWeaponState : ItemControllerState
        {
            protected VacuumCleanerItemController _itemController;

            public BaseVacuumCleanerWeaponState(VacuumCleanerItemController itemController) : base(itemController.ActionFsm)
            {
                _itemController = itemController;
            }
        }
        
        public class VacuumCleanerEnterState : BaseVacuumCleanerWeaponState
        {
            /// <summary>
            /// Seconds left before switching to idle.
            /// </summary>
            private float _animationTime;
        
            public VacuumCleanerEnterState(VacuumCleanerItemController itemController) : base(itemController)
            {
            }

            public override void Enter()
            {
                // Reset on every entry, so each activation waits the full 0.5 seconds again.
                _animationTime = 0.5f;
            }
            
            /// <summary>
            /// Counts down by frame delta. With delta 0.2 the timer goes 0.3, 0.1, then -0.1, and
            /// the switch to idle happens on the third frame. This state does not override
            /// ReceiveNewEvent, so "StartUse" during the wait falls to the base state.
            /// </summary>
            public override void Update(float delta)
            {
                _animationTime -= delta;

                if (_animationTime <= 0)
                {
                    GoTo(_itemController._idleState);
                }
            }
        }

        public class VacuumCleanerIdleState : BaseVacuumCleanerWeaponState
        {
            public VacuumCleanerIdleState(VacuumCleanerItemController itemController) : base(itemController)
            {
            }

            public override void Enter()
            {
                // The Idle trigger set here is reset in Exit, so it does not stay pending once the
                // machine has moved on.
                _itemController.HandsController.SetAnimationTrigger("Idle");
            }
            
            public override void Update(float delta)
            {
                _itemController._toolController.ManualUpdate(delta);
            }

            public override void Exit()
            {
                _itemController.HandsController.ResetAnimationTrigger("Idle");
            }
            
            public override void ReceiveNewEvent(string name, object data = null)
            {
                // The state moves to action only if the tool reports CanInteract at the moment of
                // the press; otherwise the press is dropped and the player must press again.
                if (name == "StartUse" && _itemController._toolController.CanInteract)
                {
                    GoTo(_itemController._actionState);
                }
            }
        }
        
        public class VacuumCleanerActionState : BaseVacuumCleanerWeaponState
        {
            public VacuumCleanerActionState(VacuumCleanerItemController itemController) : base(itemController)
            {
            }

            /// <summary>
            /// Enter starts the hand animation and the tool's interaction together, and Exit undoes
            /// both. Leaving this state through GoTo therefore never leaves the tool interacting.
            /// </summary>
            public override void Enter()
            {
                _itemController.HandsController.SetAnimationTrigger("Action");
                _itemController._toolController.SetInteractState(true);
            }

            public override void Exit()
            {
                _itemController.HandsController.ResetAnimationTrigger("Action");
                _itemController._toolController.SetInteractState(false);
            }

            public override void Update(float delta)
            {
                _itemController._toolController.ManualUpdate(delta);
            }
            
            /// <summary>
            /// Only "StopUse" leaves the action state; any other event name is ignored here.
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
