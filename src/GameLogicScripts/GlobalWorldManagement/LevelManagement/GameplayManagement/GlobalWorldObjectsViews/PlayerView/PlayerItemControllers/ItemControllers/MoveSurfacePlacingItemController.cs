/*
 * Lets the player move an already placed surface item by showing a template of it and passing
 * player input to that template. SetSurfacePlacingItem has to be called before activation, because
 * OnActivate reads the template prefab from the placed item's MainItem, pops or builds the
 * template and hands it the placed item. While active, player events from the event bus go to the
 * current state. The idle state updates the template, places it on "StartUse" and rotates it on
 * "RotateTemplate". Deactivation unsubscribes, cancels the move on the placed item and returns the
 * template to the pool.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using static GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM.ItemControllerFsm;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class MoveSurfacePlacingItemController : BaseItemController, ISubscriber
    {
        /// <summary>
        /// The only state this controller enters; it is built once in OnInitialize and reused on
        /// every activation.
        /// </summary>
        protected BaseMoveSurfacePlacingItemState IdleState;

        /// <summary>
        /// Valid only between OnActivate and OnDeactivate: it is set when spawned and cleared to
        /// null after being pushed back to the pool.
        /// </summary>
        protected SurfacePlacingItemTemplateController SurfacePlacingItemTemplate;

        /// <summary>
        /// The same reference supplies the prefab key for both Pop and Push, so it must not change
        /// while the controller is active.
        /// </summary>
        protected SurfacePlacingItemPlacedController SurfacePlacingItemPlacedController;

        protected override void OnInitialize()
        {
            IdleState = new MoveSurfacePlacingItemIdleState(this);
        }

        /// <summary>
        /// Must run before activation; GetFurnitureTemplate dereferences this value's MainItem
        /// without a null check.
        /// </summary>
        public void SetSurfacePlacingItem(SurfacePlacingItemPlacedController surfacePlacingItemPlacedController)
        {
            SurfacePlacingItemPlacedController = surfacePlacingItemPlacedController;
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.ConstructionItem));

            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);

            // The template is spawned before entering IdleState because the idle state's Update
            // and event handling use SurfacePlacingItemTemplate without a null check.
            SpawnFurnitureTemplate();
            
            ActionFsm.GoTo(IdleState);
        }

        protected override void OnDeactivate()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            
            // Cancels the move on the placed item, if one was set, before the template is returned
            // to the pool.
            if (SurfacePlacingItemPlacedController != null)
            {
                SurfacePlacingItemPlacedController.CancelMove();
            }
            
            // The template goes back under the same TemplatePrefab key it was popped with.
            PushModelToPull();
        }

        /// <summary>
        /// Only drops the subscription; the template is returned to the pool in OnDeactivate, not
        /// here.
        /// </summary>
        public override void ManualDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        private void SpawnFurnitureTemplate()
        {
            SurfacePlacingItemTemplate = GetFurnitureTemplate();
            
            // Runs for both pooled and newly created templates, so each activation passes the
            // current placed item.
            SurfacePlacingItemTemplate.SetMoveSurfacePlacingData(SurfacePlacingItemPlacedController);
        }

        private SurfacePlacingItemTemplateController GetFurnitureTemplate()
        {
            // The `as` cast gives null both on a pool miss and when the pooled object is of
            // another type; either case falls through to instantiation.
            var model = PoolController.Pop(SurfacePlacingItemPlacedController.MainItem.PrefabsProperties.TemplatePrefab) as SurfacePlacingItemTemplateController;

            if (model == null)
            {
                var t = AssetResourcesManager.InstantiateFromReferenceScaleSaving(SurfacePlacingItemPlacedController.MainItem.PrefabsProperties.TemplatePrefab);
                model = t.GetComponent<SurfacePlacingItemTemplateController>();
                
                // A new instance is initialized and then given OnObjectGetFromPull, so it goes
                // through the same retrieval callback a pooled one would.
                model.Initialize();
                model.OnObjectGetFromPull();
            }

            return model;
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // Only PlayerEvents messages are forwarded, with their name and custom data unchanged,
            // to whichever state is current.
            if (baseMessage.MessageType == Topic.PlayerEvents)
            {
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName, baseMessage.CustomData);
            }
        }

        private void PushModelToPull()
        {
            PoolController.Push(SurfacePlacingItemPlacedController.MainItem.PrefabsProperties.TemplatePrefab, SurfacePlacingItemTemplate, false);

            SurfacePlacingItemTemplate = null;
        }

        /// <summary>
        /// Holds the owning controller so nested states can reach its protected template field.
        /// </summary>
        public class BaseMoveSurfacePlacingItemState : ItemControllerState
        {
            protected MoveSurfacePlacingItemController MoveSurfacePlacingItemController;

            public BaseMoveSurfacePlacingItemState(MoveSurfacePlacingItemController moveSurfacePlacingItemController) : base(moveSurfacePlacingItemController.ActionFsm)
            {
                MoveSurfacePlacingItemController = moveSurfacePlacingItemController;
            }
        }

        public class MoveSurfacePlacingItemIdleState : BaseMoveSurfacePlacingItemState
        {
            public MoveSurfacePlacingItemIdleState(MoveSurfacePlacingItemController moveSurfacePlacingItemController) : base(moveSurfacePlacingItemController)
            {
            }

            public override void Update(float delta)
            {
                // Drives the template through ManualUpdate with the delta passed to this state.
                MoveSurfacePlacingItemController.SurfacePlacingItemTemplate.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                // Placing does not change state; the controller stays in IdleState until it is
                // deactivated.
                if (name == "StartUse")
                {
                    MoveSurfacePlacingItemController.SurfacePlacingItemTemplate.PlaceItem();
                    return;
                }
                
                if (name == "RotateTemplate")
                {
                    // The payload must be a boxed bool; unboxing null or any other type throws.
                    MoveSurfacePlacingItemController.SurfacePlacingItemTemplate.Rotate((bool)data);
                    return;
                }
            }
        }
    }
}
