/*
 * Lets the player move a piece of furniture that has already been placed, by showing a template
 * for it. SetFurniture must supply the placed item before activation. Activation then switches the
 * UI to construction controls, subscribes to player events, gets a template for that item's prefab
 * and binds it to the item. While active, the one idle state updates the template each frame,
 * places it on StartUse and rotates it on RotateTemplate. Deactivation unsubscribes, cancels the
 * pending move and returns the template to the pool.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using static GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM.ItemControllerFsm;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class MoveFurnitureItemController : BaseItemController, ISubscriber
    {
        /// <summary>
        /// This is the only FSM state. It is built once in OnInitialize and reused on every
        /// activation.
        /// </summary>
        protected BaseFurnitureMoveItemState IdleState;
        
        /// <summary>
        /// This is valid only between SpawnFurnitureTemplate and PushModelToPull. The idle state
        /// uses it without a null check.
        /// </summary>
        protected FurnitureItemTemplateController FurnitureTemplateController;
        /// <summary>
        /// This must be assigned through SetFurniture before OnActivate, because
        /// GetFurnitureTemplate reads its MainItem to choose the prefab.
        /// </summary>
        protected FurnitureItemPlacedController PlacedFurnitureItem;
        

        protected override void OnInitialize()
        {
            IdleState = new FurnitureMoveItemIdleState(this);
        }

        public void SetFurniture(FurnitureItemPlacedController placedFurnitureItem)
        {
            PlacedFurnitureItem = placedFurnitureItem;
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange, 
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.ConstructionItem)); 
            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);

            // The template is spawned before GoTo so that the idle Update never runs against a
            // null template.
            SpawnFurnitureTemplate();
            ActionFsm.GoTo(IdleState);
        }

        protected override void OnDeactivate()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            // The move is cancelled on every deactivation while a placed item is set, whether or
            // not StartUse placed it earlier.
            if (PlacedFurnitureItem != null)
            {
                PlacedFurnitureItem.CancelMove();
            }
            PushModelToPull();
        }

        public override void ManualDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }
        
        private void SpawnFurnitureTemplate()
        {
            FurnitureTemplateController = GetFurnitureTemplate();
            // The template receives the placed furniture itself, so it works from that item rather
            // than an inventory selection.
            FurnitureTemplateController.SetMoveFurnitureData(PlacedFurnitureItem);
        }
        
        private FurnitureItemTemplateController GetFurnitureTemplate()
        {
            var furnitureTemplate =
                PoolController.Pop(PlacedFurnitureItem.MainItem.PrefabsProperties.TemplatePrefab) as FurnitureItemTemplateController;
            if (furnitureTemplate == null)
            {
                var newInteriorPlacerTemplate =
                    AssetResourcesManager.InstantiateFromReferenceScaleSaving(PlacedFurnitureItem.MainItem.PrefabsProperties.TemplatePrefab,
                        null);

                // This path runs only when the as cast yields null. The new instance gets
                // Initialize and then OnObjectGetFromPull.
                furnitureTemplate = newInteriorPlacerTemplate.GetComponent<FurnitureItemTemplateController>();
                furnitureTemplate.Initialize();
                furnitureTemplate.OnObjectGetFromPull();
            }
            
            return furnitureTemplate;
        }
        
        public class BaseFurnitureMoveItemState: ItemControllerState
        {
            protected MoveFurnitureItemController FurnitureMoveItemController;

            public BaseFurnitureMoveItemState(MoveFurnitureItemController furnitureItemController) : base(furnitureItemController.ActionFsm)
            {
                FurnitureMoveItemController = furnitureItemController;
            }
        }

        public class FurnitureMoveItemIdleState : BaseFurnitureMoveItemState
        {
            public FurnitureMoveItemIdleState(MoveFurnitureItemController furnitureItemController) : base(furnitureItemController)
            {
            }
            
            public override void Update(float delta)
            {
                FurnitureMoveItemController.FurnitureTemplateController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                if (name == "StartUse")
                {
                    FurnitureMoveItemController.FurnitureTemplateController.PlaceFurnitureItem();
                }
                // The rotate flag arrives as boxed data. The unboxing throws if the data is null
                // or is not a bool.
                if (name == "RotateTemplate")
                {
                    FurnitureMoveItemController.FurnitureTemplateController.Rotate((bool)data);
                }
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.PlayerEvents)
            {
                // Unlike the interior placer, this passes CustomData through, which RotateTemplate
                // depends on.
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName, baseMessage.CustomData);
            }
        }

        private void PushModelToPull()
        {
            // Pushing under PlacedFurnitureItem's key only matches the pop if SetFurniture was not
            // called with a different item while active.
            PoolController.Push(PlacedFurnitureItem.MainItem.PrefabsProperties.TemplatePrefab, FurnitureTemplateController);
            FurnitureTemplateController = null;
        }
    }
}
