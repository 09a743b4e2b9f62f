/*
 * Drives the putty knife held in the player's hands with a four-state machine: a half-second enter
 * delay, idle, using the tool on a target, and taking putty from a bucket. OnActivate switches the
 * UI to melee controls, subscribes to player events, takes the in-hand tool from the pool or
 * instantiates it, and only then starts the machine in the enter state. ReceiveMessage hands each
 * player event name to the current state, which decides whether to switch. The nested states read
 * the controller's private state fields and tool directly, which C# allows nested types to do.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using static GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM.ItemControllerFsm;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class PuttyKnifeItemController : BaseItemController, ISubscriber
    {
        /// <summary>
        /// Common base that keeps a back-reference to the owning controller and gives the base
        /// state the owner's ActionFsm, so GoTo in each putty knife state acts on that controller's
        /// machine.
        /// </summary>
        public class BasePuttyKnifeWeaponState : ItemControllerState
        {
            protected PuttyKnifeItemController PuttyKnifeController;

            public BasePuttyKnifeWeaponState(PuttyKnifeItemController puttyKnifeController) : base(
                puttyKnifeController.ActionFsm)
            {
                PuttyKnifeController = puttyKnifeController;
            }
        }

        public class PuttyKnifeEnterState : BasePuttyKnifeWeaponState
        {
            /// <summary>
            /// Seconds left before idle; reset in every Enter, so each activation waits the full
            /// delay again.
            /// </summary>
            private float _animationTime;

            public PuttyKnifeEnterState(PuttyKnifeItemController puttyKnifeController) : base(puttyKnifeController)
            {
            }

            public override void Enter()
            {
                _animationTime = 0.5f;
            }

            public override void Update(float delta)
            {
                // With 0.5 s and a steady 60 fps delta of about 0.0167 s, idle is reached after
                // roughly 30 updates. The tool is not updated during this delay.
                _animationTime -= delta;

                if (_animationTime <= 0)
                {
                    GoTo(PuttyKnifeController._idleState);
                }
            }
        }

        public class PuttyKnifeIdleState : BasePuttyKnifeWeaponState
        {
            public PuttyKnifeIdleState(PuttyKnifeItemController puttyKnifeController) : base(puttyKnifeController)
            {
            }

            public override void Enter()
            {
                // The trigger set here is reset in Exit, so an Idle trigger the animator has not
                // consumed does not linger into the next state.
                PuttyKnifeController.HandsController.SetAnimationTrigger("Idle");
            }

            public override void Update(float delta)
            {
                // Idle updates the tool every frame, as the action and get-putty states do; only
                // the enter state skips it.
                PuttyKnifeController._toolController.ManualUpdate(delta);
            }

            public override void Exit()
            {
                PuttyKnifeController.HandsController.ResetAnimationTrigger("Idle");
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                // Only StartUse is handled here. The bucket check comes first: if both flags are
                // true the knife takes putty rather than acting, and if neither is true the press
                // does nothing.
                if (name == "StartUse")
                {
                    if (PuttyKnifeController._toolController.CanGetPuttyFromBucket)
                    {
                        GoTo(PuttyKnifeController._getPuttyState);
                    }
                    else if (PuttyKnifeController._toolController.CanInteract)
                    {
                        GoTo(PuttyKnifeController._actionState);
                    }
                }
            }
        }

        public class PuttyKnifeActionState : BasePuttyKnifeWeaponState
        {
            public PuttyKnifeActionState(PuttyKnifeItemController puttyKnifeController) : base(puttyKnifeController)
            {
            }

            public override void Enter()
            {
                PuttyKnifeController.HandsController.SetAnimationTrigger("Action");
                // Interact state is switched on for the whole hold and switched off again in Exit,
                // next to the trigger reset.
                PuttyKnifeController._toolController.SetInteractState(true);
            }

            public override void Exit()
            {
                PuttyKnifeController.HandsController.ResetAnimationTrigger("Action");
                PuttyKnifeController._toolController.SetInteractState(false);
            }

            public override void Update(float delta)
            {
                PuttyKnifeController._toolController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                // Releasing the button returns to idle; a repeated StartUse is ignored here.
                if (name == "StopUse")
                {
                    GoTo(PuttyKnifeController._idleState);
                }
            }
        }

        /// <summary>
        /// Same shape as the action state but plays the GetPutty trigger. Idle enters it only when
        /// the tool reports CanGetPuttyFromBucket.
        /// </summary>
        public class PuttyKnifeGetPaintState : BasePuttyKnifeWeaponState
        {
            public PuttyKnifeGetPaintState(PuttyKnifeItemController puttyKnifeController) : base(puttyKnifeController)
            {
            }

            public override void Enter()
            {
                PuttyKnifeController.HandsController.SetAnimationTrigger("GetPutty");
                PuttyKnifeController._toolController.SetInteractState(true);
            }

            public override void Exit()
            {
                PuttyKnifeController.HandsController.ResetAnimationTrigger("GetPutty");
                PuttyKnifeController._toolController.SetInteractState(false);
            }

            public override void Update(float delta)
            {
                PuttyKnifeController._toolController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                if (name == "StopUse")
                {
                    GoTo(PuttyKnifeController._idleState);
                }
            }
        }

        /// <summary>
        /// Built once in OnInitialize and reused across activations, so per-activation values are
        /// set in the states' Enter methods rather than in their constructors.
        /// </summary>
        private BasePuttyKnifeWeaponState _enterState;
        private BasePuttyKnifeWeaponState _idleState;
        private BasePuttyKnifeWeaponState _actionState;
        private BasePuttyKnifeWeaponState _getPuttyState;
        /// <summary>
        /// Set in SpawnToolInHand and nulled once the tool is pushed back to the pool.
        /// </summary>
        private PuttyKnifeToolController _toolController;

        protected override void OnInitialize()
        {
            _enterState = new PuttyKnifeEnterState(this);
            _idleState = new PuttyKnifeIdleState(this);
            _actionState = new PuttyKnifeActionState(this);
            _getPuttyState = new PuttyKnifeGetPaintState(this);
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.MeleeItem));

            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);

            SpawnToolInHand();

            // Started last so that states reading _toolController find it already assigned.
            ActionFsm.GoTo(_enterState);
        }

        protected override void OnDeactivate()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            // Unsubscribing first stops player events from reaching the states before the tool is
            // pooled and its field nulled.
            PushModelToPull();
        }

        public override void ManualDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        private void SpawnToolInHand()
        {
            _toolController = GetToolModel();
            _toolController.SetSelectedItem(SelectedItem.Item);
        }

        private PuttyKnifeToolController GetToolModel()
        {
            // The pool is keyed by the in-hand prefab. The as cast yields null both when the pool
            // returns nothing and when it returns another component type, and either case falls
            // through to instantiation.
            var controller = PoolController.Pop(SelectedItem.Item.PrefabsProperties.InHandPrefab) as PuttyKnifeToolController;

            if (controller != null)
                return controller;
            
            // A fresh model is parented under the hands' weapon placer, then Initialize and
            // OnObjectGetFromPull are called in that order.
            var model = AssetResourcesManager.InstantiateFromReferenceScaleAndPositionSaving(
                SelectedItem.Item.PrefabsProperties.InHandPrefab, HandsController.WeaponPlacer);

            var component = model.GetComponent<PuttyKnifeToolController>();

            component.Initialize();
            component.OnObjectGetFromPull();

            return component;
        }

        private void PushModelToPull()
        {
            // Pushed under the same prefab key that GetToolModel pops with, so the next activation
            // of this item can reuse the instance.
            PoolController.Push(SelectedItem.Item.PrefabsProperties.InHandPrefab, _toolController);
            _toolController = null;
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // Only PlayerEvents messages pass, and only the name is forwarded, so the states' data
            // parameter stays null.
            if (baseMessage.MessageType == Topic.PlayerEvents)
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName);
        }
    }
}
