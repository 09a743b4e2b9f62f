/*
 * Controls the sale terminal held in the player's hands through a three-state machine: a
 * half-second enter delay, idle, and an action state whose Enter calls SaleObject once per press.
 * Activation switches the UI to melee controls, asks for the interaction hint to be hidden,
 * subscribes to player events, takes the in-hand tool from the pool or instantiates it, then
 * starts in the enter state. ReceiveMessage forwards each player event name to the current state.
 * Deactivation unsubscribes and returns the tool to the pool under its prefab key.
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
    public class SaleTerminalItemController : BaseItemController, ISubscriber
    {
        public class BaseSaleTerminalState : ItemControllerState
        {
            /// <summary>
            /// The field has the same name as its type, so inside the states
            /// SaleTerminalItemController refers to this owning instance.
            /// </summary>
            protected SaleTerminalItemController SaleTerminalItemController;

            public BaseSaleTerminalState(SaleTerminalItemController saleTerminalItemController) : base(
                saleTerminalItemController.ActionFsm)
            {
                SaleTerminalItemController = saleTerminalItemController;
            }
        }

        public class SaleTerminalEnterState : BaseSaleTerminalState
        {
            private float _animationTime;

            public SaleTerminalEnterState(SaleTerminalItemController saleTerminalItemController) :
                base(saleTerminalItemController)
            {
            }

            public override void Enter()
            {
                _animationTime = 0.5f;
            }

            public override void Update(float delta)
            {
                // Counting down from 0.5 s with a 0.02 s delta reaches zero after about 25 updates
                // and moves to idle. The tool is not updated meanwhile.
                _animationTime -= delta;

                if (_animationTime <= 0)
                {
                    GoTo(SaleTerminalItemController.IdleState);
                }
            }
        }

        public class SaleTerminalIdleState : BaseSaleTerminalState
        {
            public SaleTerminalIdleState(SaleTerminalItemController saleTerminalItemController) :
                base(saleTerminalItemController)
            {
            }

            public override void Enter()
            {
                SaleTerminalItemController.HandsController.SetAnimationTrigger("Idle");
            }

            public override void Update(float delta)
            {
                SaleTerminalItemController.SaleTerminalToolController.ManualUpdate(delta);
            }

            public override void Exit()
            {
                SaleTerminalItemController.HandsController.ResetAnimationTrigger("Idle");
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                // Any StartUse goes to the action state. Unlike the putty knife and tile
                // controllers, no flag on the tool is checked first.
                if (name == "StartUse")
                {
                    GoTo(SaleTerminalItemController.ActionState);
                }
            }
        }

        public class SaleTerminalActionState : BaseSaleTerminalState
        {
            public SaleTerminalActionState(SaleTerminalItemController saleTerminalItemController) :
                base(saleTerminalItemController)
            {
            }

            public override void Enter()
            {
                SaleTerminalItemController.HandsController.SetAnimationTrigger("Action");
                // The sale runs once on entering, not per frame. Holding the button does not sell
                // again until StopUse returns to idle and a new StartUse arrives.
                SaleTerminalItemController.SaleTerminalToolController.SaleObject();
            }

            public override void Exit()
            {
                // Only the trigger is reset; this state never changes the tool's interact state.
                SaleTerminalItemController.HandsController.ResetAnimationTrigger("Action");
            }

            public override void Update(float delta)
            {
                SaleTerminalItemController.SaleTerminalToolController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                if (name == "StopUse")
                {
                    GoTo(SaleTerminalItemController.IdleState);
                }
            }
        }

        /// <summary>
        /// Protected and built once in OnInitialize; the states reach them through the
        /// back-reference.
        /// </summary>
        protected BaseSaleTerminalState EnterState;
        protected BaseSaleTerminalState IdleState;
        protected BaseSaleTerminalState ActionState;

        protected SaleTerminalToolController SaleTerminalToolController;

        protected override void OnInitialize()
        {
            EnterState = new SaleTerminalEnterState(this);
            IdleState = new SaleTerminalIdleState(this);
            ActionState = new SaleTerminalActionState(this);
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.MeleeItem));

            // A second UI message, with its event type repeated inside the payload, asks for the
            // interaction hint to be hidden each time the terminal is equipped.
            UiEventsBroadcaster.Instance.Publish(UiEventType.InteractWithObject,
                new UiEventBase(UiEventType.InteractWithObject, "HideInteractionHint"));

            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);

            SpawnToolInHand();

            // Started last so that the idle state's ManualUpdate calls find the tool already
            // assigned.
            ActionFsm.GoTo(EnterState);
        }

        protected override void OnDeactivate()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            PushModelToPull();
        }

        public override void ManualDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // Passes null as data; neither idle nor action reads it.
            if (baseMessage.MessageType == Topic.PlayerEvents)
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName, null);
        }

        private void SpawnToolInHand()
        {
            SaleTerminalToolController = GetToolModel();
            SaleTerminalToolController.SetSelectedItem(SelectedItem.Item);
        }

        private SaleTerminalToolController GetToolModel()
        {
            // A null result, from an empty pool or a component of another type, leads to
            // instantiation.
            var controller = PoolController.Pop(SelectedItem.Item.PrefabsProperties.InHandPrefab) as SaleTerminalToolController;

            if (controller != null)
                return controller;
            
            // Uses the scale-saving variant under the weapon placer; the putty knife and tile
            // controllers use the scale-and-position variant.
            var model = AssetResourcesManager.InstantiateFromReferenceScaleSaving(
                SelectedItem.Item.PrefabsProperties.InHandPrefab, HandsController.WeaponPlacer);

            var component = model.GetComponent<SaleTerminalToolController>();

            component.Initialize();
            component.OnObjectGetFromPull();

            return component;
        }

        private void PushModelToPull()
        {
            PoolController.Push(SelectedItem.Item.PrefabsProperties.InHandPrefab, SaleTerminalToolController);
            // Clearing the reference drops this controller's handle to an object the pool now
            // holds.
            SaleTerminalToolController = null;
        }
    }
}
