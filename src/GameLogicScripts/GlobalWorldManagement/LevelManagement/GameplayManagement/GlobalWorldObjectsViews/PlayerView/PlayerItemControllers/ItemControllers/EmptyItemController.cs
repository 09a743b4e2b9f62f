/*
 * Handles the player's empty hands through an EmptyHandsToolController found under the hands'
 * WeaponPlacer. Activation switches the UI to empty-hands controls, subscribes to PlayerEvents and
 * enters the idle state. A StartUse message moves to the interact state, which turns the tool's
 * interact mode on at Enter and off at Exit, and StopUse returns to idle. Both states update the
 * tool every tick.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class EmptyItemController : BaseItemController, ISubscriber
    {
        private BaseEmptyState _idleState;
        private BaseEmptyState _interactState;

        private EmptyHandsToolController _emptyHandsController;

        public EmptyItemController() : base()
        {
        }

        protected override void OnInitialize()
        {
            _idleState = new EmptyIdleState(this);
            _interactState = new InteractWithObjectState(this);

            // WeaponPlacer must hold an EmptyHandsToolController somewhere in its hierarchy; it is
            // found once here and reused for every activation.
            _emptyHandsController = HandsController.WeaponPlacer.GetComponentInChildren<EmptyHandsToolController>();
            _emptyHandsController.Initialize();
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.EmptyHands));

            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
            ActionFsm.GoTo(_idleState);
        }

        protected override void OnDeactivate()
        {
            // The base Deactivate has already sent the machine to the zero state, so an active
            // interact state has run Exit and turned interact mode off before this unsubscribes.
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        public override void ManualDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.PlayerEvents)
            {
                // Only the message name is forwarded, not its CustomData, so the states here act
                // on names alone.
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName);
            }
        }

        public class BaseEmptyState : ItemControllerFsm.ItemControllerState
        {
            protected EmptyItemController EmptyItemController;

            public BaseEmptyState(EmptyItemController emptyItemController) : base(emptyItemController.ActionFsm)
            {
                EmptyItemController = emptyItemController;
            }
        }

        public class EmptyIdleState : BaseEmptyState
        {
            public EmptyIdleState(EmptyItemController emptyItemController) : base(emptyItemController)
            {
            }

            public override void Update(float delta)
            {
                // The tool is updated in both states; only its interact flag differs between them.
                EmptyItemController._emptyHandsController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                if (name == "StartUse")
                {
                    // The interact state's Enter runs as part of this transition and turns on the
                    // tool's interact mode. A repeated StartUse while interacting reaches that
                    // state, which ignores it.
                    GoTo(EmptyItemController._interactState);
                }
            }
        }

        public class InteractWithObjectState : BaseEmptyState
        {
            public InteractWithObjectState(EmptyItemController emptyItemController) : base(emptyItemController)
            {
            }

            public override void Enter()
            {
                EmptyItemController._emptyHandsController.SetInteractState(true);
            }

            public override void Exit()
            {
                EmptyItemController._emptyHandsController.SetInteractState(false);
            }

            public override void Update(float delta)
            {
                EmptyItemController._emptyHandsController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                if (name == "StopUse")
                {
                    // StopUse, as published by StopUseCommand, ends interaction; in the idle state
                    // the same message is ignored.
                    GoTo(EmptyItemController._idleState);
                }
            }
        }
    }
}
