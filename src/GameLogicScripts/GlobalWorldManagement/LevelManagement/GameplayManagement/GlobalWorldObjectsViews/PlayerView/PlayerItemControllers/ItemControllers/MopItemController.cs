/*
 * Drives a mop held in the player's hands through three FSM states: a timed enter state, an idle
 * state and an action state. Activation switches the UI to melee controls, subscribes to player
 * events, gets the in-hand tool from the pool or creates it, and starts in the enter state. Player
 * events reach the current state through ReceiveMessage. StartUse moves idle to action and StopUse
 * moves action back to idle, and each change sets or resets a hand animation trigger and the
 * tool's interact flag. Deactivation unsubscribes and returns the tool to the pool.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using static GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM.ItemControllerFsm;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class MopItemController : BaseItemController, ISubscriber
    {
        /// <summary>
        /// The three states are created once in OnInitialize and shared across activations. States
        /// move between them by reading these fields from the controller.
        /// </summary>
        protected BaseMopState EnterState;
        protected BaseMopState IdleState;
        protected BaseMopState ActionState;
        
        /// <summary>
        /// Holds the in-hand tool while the mop is active. It is null after PushModelToPull.
        /// </summary>
        protected MopToolController MopController;

        protected override void OnInitialize()
        {
            EnterState = new MopEnterState(this);
            IdleState = new MopIdleState(this);
            ActionState = new MopActionState(this);
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.MeleeItem));
            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
            // The tool must exist before the FSM reaches idle or action, since both of those
            // states call ManualUpdate on it.
            SpawnToolInHand();
            // Every activation starts at EnterState, so the half-second wait restarts each time
            // the mop is selected.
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

        public class BaseMopState : ItemControllerState
        {
            protected MopItemController MopItemController;

            public BaseMopState(MopItemController mopItemController) : base(mopItemController.ActionFsm)
            {
                MopItemController = mopItemController;
            }
        }

        public class MopEnterState : BaseMopState
        {
            /// <summary>
            /// This is the remaining wait in seconds before the state hands over to idle.
            /// </summary>
            private float _animationTime;

            public MopEnterState(MopItemController mopItemController) : base(mopItemController)
            {
            }

            public override void Enter()
            {
                // The timer is reset on every Enter because the same state object is reused across
                // activations.
                _animationTime = 0.5f;
            }

            public override void Update(float delta)
            {
                // With a delta of 0.2 per update, the timer goes 0.5, 0.3, 0.1, then -0.1, so the
                // switch to idle happens on the third Update. The tool gets no ManualUpdate during
                // this wait, and player events are ignored because this state handles none.
                _animationTime -= delta;
                if (_animationTime <= 0f)
                {
                    GoTo(MopItemController.IdleState);
                }
            }
        }

        public class MopIdleState : BaseMopState
        {
            public MopIdleState(MopItemController mopItemController) : base(mopItemController)
            {
            }

            public override void Enter()
            {
                // Exit resets this same trigger, so each Set of Idle here is paired with a Reset
                // when leaving the state.
                MopItemController.HandsController.SetAnimationTrigger("Idle");
            }

            public override void Update(float delta)
            {
                // Both idle and action forward the frame to the tool, so it keeps updating whether
                // or not it is interacting.
                MopItemController.MopController.ManualUpdate(delta);
            }

            public override void Exit()
            {
                MopItemController.HandsController.ResetAnimationTrigger("Idle");
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                // Only StartUse leaves idle. Other event names, including StopUse, are ignored
                // here.
                if (name == "StartUse")
                {
                    GoTo(MopItemController.ActionState);
                }
            }
        }

        public class MopActionState : BaseMopState
        {
            public MopActionState(MopItemController mopItemController) : base(mopItemController)
            {
            }

            public override void Enter()
            {
                MopItemController.HandsController.SetAnimationTrigger("Action");
                // The interact flag is true exactly while this state is current. Enter sets it and
                // Exit clears it, so any GoTo out of action also turns it off.
                MopItemController.MopController.SetInteractState(true);
            }
            
            public override void Exit()
            {
                MopItemController.HandsController.ResetAnimationTrigger("Action");
                MopItemController.MopController.SetInteractState(false);
            }

            public override void Update(float delta)
            {
                MopItemController.MopController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                // StopUse is the only way out of action. A repeated StartUse while in this state
                // is ignored.
                if (name == "StopUse")
                {
                    GoTo(MopItemController.IdleState);
                }
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.PlayerEvents)
            {
                // Only the event name is passed on. Mop states never use the data argument.
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName);
            }
        }

        private void SpawnToolInHand()
        {
            MopController = GetToolModel();
            MopController.SetSelectedItem(SelectedItem.Item);
        }

        private MopToolController GetToolModel()
        {
            // The as cast yields null when the pool gives nothing or gives an object that is not a
            // MopToolController. Either case falls through to creating a new one.
            var toolPrefab =
                PoolController.Pop(SelectedItem.Item.PrefabsProperties.InHandPrefab) as MopToolController;
            if (toolPrefab == null)
            {
                var newToolModel =
                    AssetResourcesManager.InstantiateFromReferenceScaleSaving(SelectedItem.Item.PrefabsProperties.InHandPrefab,
                        HandsController.WeaponPlacer);
                toolPrefab = newToolModel.GetComponent<MopToolController>();
                // A fresh tool gets Initialize and then OnObjectGetFromPull, in that order.
                toolPrefab.Initialize();
                toolPrefab.OnObjectGetFromPull();
            }

            return toolPrefab;
        }

        private void PushModelToPull()
        {
            // The push key is the same InHandPrefab used by GetToolModel, so pop and push stay
            // matched to one pool entry.
            PoolController.Push(SelectedItem.Item.PrefabsProperties.InHandPrefab, MopController);
            MopController = null;
        }
    }
}
