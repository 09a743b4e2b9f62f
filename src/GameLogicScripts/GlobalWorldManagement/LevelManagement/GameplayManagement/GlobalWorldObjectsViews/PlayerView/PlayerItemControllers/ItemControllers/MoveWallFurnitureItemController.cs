/*
 * Lets the player move a wall furniture item that is already placed, using a pooled template of it
 * that follows player input. SetWallFurniture supplies the placed item, and it must be set before
 * OnActivate, which uses it to pick the template prefab and passes it to the template. On
 * activation the HUD switches to construction controls, player events are subscribed, and the idle
 * state is entered. The idle state forwards per-frame updates, "StartUse" placement and
 * "RotateTemplate" rotation to the template. On deactivation the move on the placed item is
 * cancelled and the template goes back to the pool.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using static GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM.ItemControllerFsm;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WallFurnitureItems;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class MoveWallFurnitureItemController : BaseItemController, ISubscriber
    {
        /// <summary>
        /// Built once in OnInitialize; the only state this controller ever enters.
        /// </summary>
        protected BaseWallFurnitureMoveItemState IdleState;

        /// <summary>
        /// Set on activation and cleared to null when pooled on deactivation, so it is usable only
        /// while active.
        /// </summary>
        protected WallFurnitureItemTemplateController WallFurnitureTemplateController;

        /// <summary>
        /// The prefab key for Pop and Push both comes from this item, so both calls use the same
        /// pool slot as long as it isn't swapped mid-use.
        /// </summary>
        protected WallFurnitureItemPlacedController PlacedWallFurnitureItem;

        protected override void OnInitialize()
        {
            IdleState = new WallFurnitureMoveItemIdleState(this);
        }

        /// <summary>
        /// Call before activation; GetFurnitureTemplate reads MainItem from this value without
        /// checking it for null.
        /// </summary>
        public void SetWallFurniture(WallFurnitureItemPlacedController placedWallFurnitureItem)
        {
            PlacedWallFurnitureItem = placedWallFurnitureItem;
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.ConstructionItem));

            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);

            // Must precede entering IdleState, whose Update and event handlers dereference the
            // template directly.
            SpawnFurnitureTemplate();
            
            ActionFsm.GoTo(IdleState);
        }

        protected override void OnDeactivate()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            
            // Cancels the pending move on the placed item, when one is set, before the template is
            // pooled.
            if (PlacedWallFurnitureItem != null)
            {
                PlacedWallFurnitureItem.CancelMove();
            }
            
            PushModelToPull();
        }

        /// <summary>
        /// Releases only the bus subscription; pooling the template is left to OnDeactivate.
        /// </summary>
        public override void ManualDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        private void SpawnFurnitureTemplate()
        {
            WallFurnitureTemplateController = GetFurnitureTemplate();
            
            // Called for pooled and new templates alike, so each activation gets the current
            // placed item.
            WallFurnitureTemplateController.SetMoveFurnitureData(PlacedWallFurnitureItem);
        }

        private WallFurnitureItemTemplateController GetFurnitureTemplate()
        {
            // A null result from the `as` cast covers both an empty pool and a pooled object of
            // the wrong type.
            var model = PoolController.Pop(PlacedWallFurnitureItem.MainItem.PrefabsProperties.TemplatePrefab) as WallFurnitureItemTemplateController;

            if (model == null)
            {
                var t = AssetResourcesManager.InstantiateFromReferenceScaleSaving(PlacedWallFurnitureItem.MainItem.PrefabsProperties.TemplatePrefab);
                model = t.GetComponent<WallFurnitureItemTemplateController>();
                
                // A fresh instance gets Initialize and then OnObjectGetFromPull, matching the
                // callback a pooled object receives.
                model.Initialize();
                model.OnObjectGetFromPull();
            }

            return model;
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // Only PlayerEvents are passed on; name and custom data reach the current state
            // unchanged.
            if (baseMessage.MessageType == Topic.PlayerEvents)
            {
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName, baseMessage.CustomData);
            }
        }

        private void PushModelToPull()
        {
            PoolController.Push(PlacedWallFurnitureItem.MainItem.PrefabsProperties.TemplatePrefab, WallFurnitureTemplateController, false);

            WallFurnitureTemplateController = null;
        }

        /// <summary>
        /// Keeps a reference to the owning controller so nested states can use its protected
        /// template.
        /// </summary>
        public class BaseWallFurnitureMoveItemState : ItemControllerState
        {
            protected MoveWallFurnitureItemController MoveWallFurnitureItemController;

            public BaseWallFurnitureMoveItemState(MoveWallFurnitureItemController moveWallFurnitureItemController) : base(moveWallFurnitureItemController.ActionFsm)
            {
                MoveWallFurnitureItemController = moveWallFurnitureItemController;
            }
        }

        public class WallFurnitureMoveItemIdleState : BaseWallFurnitureMoveItemState
        {
            public WallFurnitureMoveItemIdleState(MoveWallFurnitureItemController moveWallFurnitureItemController) : base(moveWallFurnitureItemController)
            {
            }

            public override void Update(float delta)
            {
                // Forwards this state's delta to the template's ManualUpdate.
                MoveWallFurnitureItemController.WallFurnitureTemplateController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                if (name == "StartUse")
                {
                    // The state stays idle after placing, so further events still reach the
                    // template until deactivation.
                    MoveWallFurnitureItemController.WallFurnitureTemplateController.PlaceWallFurnitureItem();
                    return;
                }

                if (name == "RotateTemplate")
                {
                    // The payload is unboxed as bool; null or a non-bool payload throws.
                    MoveWallFurnitureItemController.WallFurnitureTemplateController.Rotate((bool)data);
                    return;
                }
            }
        }
    }
}
