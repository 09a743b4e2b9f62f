/*
 * Lets the player place furniture by means of a template object. Activation switches the UI to
 * construction-item controls and subscribes to PlayerEvents. It then gets a
 * FurnitureItemTemplateController for the selected item, from the pool or by instantiating its
 * prefab, and enters the single idle state. That state updates the template every tick, turns
 * StartUse into PlaceFurnitureItem and turns RotateTemplate into Rotate. Deactivation unsubscribes
 * and pushes the template back to the pool.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class FurnitureItemController : BaseItemController, ISubscriber
    {
        /// <summary>
        /// Not null only while the controller is active; the idle state dereferences it on every
        /// Update and event.
        /// </summary>
        protected FurnitureItemTemplateController FurnitureTemplateController;

        protected BaseFurnitureItemState IdleState;

        public FurnitureItemController() : base()
        {
        }

        protected override void OnInitialize()
        {
            IdleState = new FurnitureItemIdleState(this);
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.ConstructionItem));

            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
            // The template is spawned before GoTo, because the idle state's Update and event
            // handling use it.
            SpawnFurnitureTemplate();
            ActionFsm.GoTo(IdleState);
        }

        private void SpawnFurnitureTemplate()
        {
            FurnitureTemplateController = GetFurnitureTemplate();
            // SetSelectedItem is called on pooled and new templates alike, so a reused template is
            // rebound to the current item.
            FurnitureTemplateController.SetSelectedItem(SelectedItem.Item);
        }


        private FurnitureItemTemplateController GetFurnitureTemplate()
        {
            // Pop is keyed by the item's template prefab. When it returns nothing or a controller
            // of another type, the cast gives null and a new instance is built from that same
            // prefab.
            var templateController = PoolController.Pop(SelectedItem.Item.PrefabsProperties.TemplatePrefab) as
                FurnitureItemTemplateController;
            if (templateController == null)
            {
                var templatePrefab =
                    CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers.AssetResourcesManager
                        .InstantiateFromReferenceScaleSaving(SelectedItem.Item.PrefabsProperties.TemplatePrefab);
                templateController = templatePrefab.GetComponent<FurnitureItemTemplateController>();
                templateController.Initialize();
                templateController.OnObjectGetFromPull();
            }

            return templateController;
        }

        protected override void OnDeactivate()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            // Runs after the base Deactivate has reset the state machine and while SelectedItem
            // still names the item, whose prefab is the pool key.
            PushModelToPull();
        }

        public override void ManualDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.PlayerEvents)
            {
                // The name and CustomData go to the current state; in the zero state the call does
                // nothing.
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName, baseMessage.CustomData);
            }
        }

        private void PushModelToPull()
        {
            // Uses the same prefab key as Pop, so reactivating the same kind of item can reuse
            // this template.
            PoolController.Push(SelectedItem.Item.PrefabsProperties.TemplatePrefab, FurnitureTemplateController);
            FurnitureTemplateController = null;
        }


        public class BaseFurnitureItemState : ItemControllerFsm.ItemControllerState
        {
            protected FurnitureItemController FurnitureItemController;

            public BaseFurnitureItemState(FurnitureItemController furnitureItemController) : base(furnitureItemController
                .ActionFsm)
            {
                FurnitureItemController = furnitureItemController;
            }
        }

        public class FurnitureItemIdleState : BaseFurnitureItemState
        {
            public FurnitureItemIdleState(FurnitureItemController furnitureItemController) : base(furnitureItemController)
            {
            }

            public override void Update(float delta)
            {
                FurnitureItemController.FurnitureTemplateController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                if (name == "StartUse")
                {
                    FurnitureItemController.FurnitureTemplateController.PlaceFurnitureItem();
                }
                else if (name == "RotateTemplate")
                {
                    // The RotateTemplate data is unboxed to bool: null throws
                    // NullReferenceException, and a value that is not a bool throws
                    // InvalidCastException.
                    FurnitureItemController.FurnitureTemplateController.Rotate((bool)data);
                }
            }
        }
    }
}
