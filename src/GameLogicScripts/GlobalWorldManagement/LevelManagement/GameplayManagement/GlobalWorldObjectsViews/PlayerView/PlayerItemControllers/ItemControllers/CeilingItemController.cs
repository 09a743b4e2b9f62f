/*
 * Lets the player place ceiling items by means of a template object. Activation switches the UI to
 * construction-item controls and subscribes to PlayerEvents. It then takes a
 * CeilingItemTemplateController for the selected item from the object pool, or instantiates one,
 * and enters the idle state. While the controller is active, bus messages go to the current state,
 * which forwards StartUse and RotateTemplate to the template and updates it every tick.
 * Deactivation unsubscribes and returns the template to the pool.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CeilingItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class CeilingItemController : BaseItemController, ISubscriber
    {
        /// <summary>
        /// Holds a template only between activation and deactivation; the idle state uses it every
        /// tick and on every event.
        /// </summary>
        protected CeilingItemTemplateController CeilingItemTemplateController;

        protected BaseCeilingItemState IdleState;

        public CeilingItemController() : base()
        {
        }

        protected override void OnInitialize()
        {
            IdleState = new CeilingItemIdleState(this);
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.ConstructionItem));

            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
            // The template has to exist before the idle state is entered, because that state's
            // Update and event handling use it directly.
            SpawnFurnitureTemplate();
            ActionFsm.GoTo(IdleState);
        }

        protected override void OnDeactivate()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            PushModelToPull();
        }

        public override void ManualDestroy()
        {
            // Unsubscribes so that the bus stops calling this controller.
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        private void SpawnFurnitureTemplate()
        {
            CeilingItemTemplateController = GetFurnitureTemplate();
            CeilingItemTemplateController.SetSelectedItem(SelectedItem.Item);
        }


        private CeilingItemTemplateController GetFurnitureTemplate()
        {
            // The pool is keyed by the template prefab. The as cast yields null if the pool hands
            // back nothing or another type; a fresh instance is then created, initialized and told
            // that it was taken from the pool.
            var templateController = PoolController.Pop(SelectedItem.Item.PrefabsProperties.TemplatePrefab) as
                CeilingItemTemplateController;
            if (templateController == null)
            {
                var templatePrefab =
                    CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers.AssetResourcesManager
                        .InstantiateFromReferenceScaleSaving(SelectedItem.Item.PrefabsProperties.TemplatePrefab);
                templateController = templatePrefab.GetComponent<CeilingItemTemplateController>();
                templateController.Initialize();
                templateController.OnObjectGetFromPull();
            }

            return templateController;
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.PlayerEvents)
            {
                // The message name and its CustomData go to the current state; in the zero state
                // the call does nothing.
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName, baseMessage.CustomData);
            }
        }

        private void PushModelToPull()
        {
            // Pushed under the same prefab key that Pop uses, so a later activation of this item
            // can reuse it; clearing the field drops this controller's reference.
            PoolController.Push(SelectedItem.Item.PrefabsProperties.TemplatePrefab, CeilingItemTemplateController);
            CeilingItemTemplateController = null;
        }


        public class BaseCeilingItemState : ItemControllerFsm.ItemControllerState
        {
            protected CeilingItemController CeilingItemController;

            public BaseCeilingItemState(CeilingItemController ceilingItemController) : base(ceilingItemController
                .ActionFsm)
            {
                CeilingItemController = ceilingItemController;
            }
        }

        public class CeilingItemIdleState : BaseCeilingItemState
        {
            public CeilingItemIdleState(CeilingItemController ceilingItemController) : base(ceilingItemController)
            {
            }

            public override void Update(float delta)
            {
                CeilingItemController.CeilingItemTemplateController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                // Other message names are ignored in this state.
                if (name == "StartUse")
                {
                    CeilingItemController.CeilingItemTemplateController.PlaceCeilingItem();
                }
                else if (name == "RotateTemplate")
                {
                    // RotateTemplate must carry a boxed bool: null data throws
                    // NullReferenceException, and any other type throws InvalidCastException when
                    // unboxed.
                    CeilingItemController.CeilingItemTemplateController.Rotate((bool) data);
                }
            }
        }
    }
}
