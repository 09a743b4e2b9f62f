/*
 * Runs a paint roller held in hand through four states: a timed enter state, idle, painting, and
 * taking paint from a bucket. OnActivate switches the HUD to melee controls, subscribes to player
 * events, takes the in-hand tool from the pool or instantiates it under the weapon placer, gives
 * it the selected item, and enters the enter state. After half a second the enter state moves to
 * idle. In idle, "StartUse" leads to the get-paint state when the tool can take paint from a
 * bucket, otherwise to the painting state, and in both cases only if the tool can interact.
 * "StopUse" returns to idle. Deactivation unsubscribes and pools the tool.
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
    public class PaintRollerItemController : BaseItemController, ISubscriber
    {
        /// <summary>
        /// All four states are created once in OnInitialize and reused across activations; the
        /// nested states switch between them through these private fields.
        /// </summary>
        private BasePaintRollerWeaponState _enterState;

        private BasePaintRollerWeaponState _idleState;

        private BasePaintRollerWeaponState _actionState;

        private BasePaintRollerWeaponState _getPaintState;

        /// <summary>
        /// Set in OnActivate and nulled on deactivate; idle, action and get-paint states use it
        /// without a null check.
        /// </summary>
        private PaintRollerToolController _toolController;

        protected override void OnInitialize()
        {
            _enterState = new PaintRollerEnterState(this);
            _idleState = new PaintRollerIdleState(this);
            _actionState = new PaintRollerActionState(this);
            _getPaintState = new PaintRollerGetPaintState(this);
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.MeleeItem));

            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);

            // The tool is spawned before the FSM starts; the enter state does not touch it, but
            // every later state does.
            SpawnToolInHand();

            // Each activation starts from the enter state, so the half-second delay runs again
            // every time the roller is equipped.
            ActionFsm.GoTo(_enterState);
        }

        protected override void OnDeactivate()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);

            // Unlike the move controllers, this one has no placed object to cancel; it only
            // unsubscribes and pools the tool.
            PushModelToPull();
        }

        public override void ManualDestroy()
        {
            // Only the subscription is dropped here; the tool is pooled in OnDeactivate.
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        private void SpawnToolInHand()
        {
            _toolController = GetToolModel();
            
            // Runs for pooled and newly created tools alike, so the tool always gets the currently
            // selected item.
            _toolController.SetSelectedItem(SelectedItem.Item);
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.PlayerEvents)
            {
                // Only the message name is forwarded, so the states here always receive data as
                // null.
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName);
            }
        }

        private PaintRollerToolController GetToolModel()
        {
            // The `as` cast yields null on an empty pool or on a pooled object of another type,
            // and both cases lead to instantiation.
            var model = PoolController.Pop(SelectedItem.Item.PrefabsProperties.InHandPrefab) as PaintRollerToolController;

            if (model == null)
            {
                // A new tool is parented to the hand's weapon placer, keeping the prefab's
                // reference scale and position.
                var t = AssetResourcesManager.InstantiateFromReferenceScaleAndPositionSaving(SelectedItem.Item.PrefabsProperties.InHandPrefab, HandsController.WeaponPlacer);
                model = t.GetComponent<PaintRollerToolController>();
                
                // A fresh tool is initialized and then given the same OnObjectGetFromPull callback
                // a pooled one gets.
                model.Initialize();
                model.OnObjectGetFromPull();
            }

            return model;
        }

        private void PushModelToPull()
        {
            // The tool returns under the same InHandPrefab key used by Pop.
            PoolController.Push(SelectedItem.Item.PrefabsProperties.InHandPrefab, _toolController, false);

            _toolController = null;
        }

        /// <summary>
        /// Gives the nested states access to the controller's private states, tool and hands.
        /// </summary>
        public class BasePaintRollerWeaponState : ItemControllerState
        {
            protected PaintRollerItemController PaintRollerController;

            public BasePaintRollerWeaponState(PaintRollerItemController paintRollerController) : base(paintRollerController.ActionFsm)
            {
                PaintRollerController = paintRollerController;
            }
        }
        
        public class PaintRollerEnterState : BasePaintRollerWeaponState
        {
            /// <summary>
            /// Counts down from 0.5 seconds on each entry; the tool is not updated while it runs.
            /// </summary>
            private float _animationTime;

            public PaintRollerEnterState(PaintRollerItemController paintRollerController) : base(paintRollerController)
            {
            }
            
            public override void Enter()
            {
                // Reset on every Enter, so re-entering restarts the full delay.
                _animationTime = 0.5f;
            }

            public override void Update(float delta)
            {
                _animationTime -= delta;

                // For example, with a delta of 0.2 each update the time goes 0.5, 0.3, 0.1, then
                // -0.1, and the switch to idle happens on the third update.
                if (_animationTime <= 0)
                {
                    GoTo(PaintRollerController._idleState);
                }
            }
        }
        
        public class PaintRollerIdleState : BasePaintRollerWeaponState
        {
            public PaintRollerIdleState(PaintRollerItemController paintRollerController) : base(paintRollerController)
            {
            }

            public override void Enter()
            {
                // Set in Enter and reset in Exit; the action and get-paint states pair their
                // triggers the same way.
                PaintRollerController.HandsController.SetAnimationTrigger("Idle");
            }

            public override void Update(float delta)
            {
                // The tool is updated in idle, action and get-paint, but not during the enter
                // delay.
                PaintRollerController._toolController.ManualUpdate(delta);
            }

            public override void Exit()
            {
                PaintRollerController.HandsController.ResetAnimationTrigger("Idle");
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                if (name == "StartUse")
                {
                    // If paint can be taken from the bucket but CanInteract is false, nothing
                    // happens; the code does not fall back to the action state.
                    if (PaintRollerController._toolController.CanGetPaintFromBucket)
                    {
                        if (PaintRollerController._toolController.CanInteract)
                        {
                            GoTo(PaintRollerController._getPaintState);
                        }
                    }
                    else
                    {
                        // The target scale and color are recalculated before the CanInteract
                        // check, so this runs even when the state does not change.
                        PaintRollerController._toolController.RecalcPaintRollerTargetScaleAndColor();
                        
                        if (PaintRollerController._toolController.CanInteract)
                        {
                            GoTo(PaintRollerController._actionState);
                        }
                    }
                }
            }
        }
        
        public class PaintRollerActionState : BasePaintRollerWeaponState
        {
            public PaintRollerActionState(PaintRollerItemController paintRollerController) : base(paintRollerController)
            {
            }

            public override void Enter()
            {
                PaintRollerController.HandsController.SetAnimationTrigger("Action");
                // This controller sets the tool's interact flag to true only in the Enter of this
                // state and of get-paint, and resets it to false in their Exit.
                PaintRollerController._toolController.SetInteractState(true);
            }

            public override void Exit()
            {
                PaintRollerController.HandsController.ResetAnimationTrigger("Action");
                PaintRollerController._toolController.SetInteractState(false);
            }
            
            public override void Update(float delta)
            {
                PaintRollerController._toolController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                // Only "StopUse" leaves this state; there is no timed exit and no direct move to
                // get-paint.
                if (name == "StopUse")
                {
                    GoTo(PaintRollerController._idleState);
                }
            }
        }
        
        public class PaintRollerGetPaintState : BasePaintRollerWeaponState
        {
            public PaintRollerGetPaintState(PaintRollerItemController paintRollerController) : base(paintRollerController)
            {
            }

            public override void Enter()
            {
                PaintRollerController.HandsController.SetAnimationTrigger("GetPaint");
                // Interaction is switched on for taking paint as well as for painting, and it is
                // switched off again in Exit.
                PaintRollerController._toolController.SetInteractState(true);
            }

            public override void Exit()
            {
                PaintRollerController.HandsController.ResetAnimationTrigger("GetPaint");
                PaintRollerController._toolController.SetInteractState(false);
            }
            
            public override void Update(float delta)
            {
                PaintRollerController._toolController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                // Stays in get-paint until "StopUse", then returns to idle, where the next
                // "StartUse" checks the bucket again.
                if (name == "StopUse")
                {
                    GoTo(PaintRollerController._idleState);
                }
            }
        }
    }
}
