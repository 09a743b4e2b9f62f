/*
 * Lets the player hold an interior placer item and place copies of it through a template object.
 * Activation switches the UI to interior-placer controls, announces the selected placer type,
 * subscribes to player events, gets a template from the pool or creates one, and enters the single
 * idle state. Player events go from EventBus to ReceiveMessage, then to the current FSM state,
 * then to the template. Deactivation announces deselection, unsubscribes and pushes the template
 * back to the pool under the same prefab key it was popped with.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using static GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM.ItemControllerFsm;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.InteriorPlacerItems;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class InteriorPlacerItemController : BaseItemController, ISubscriber
    {
        /// <summary>
        /// This is the only state of this controller's FSM. It is built once in OnInitialize and
        /// reused on every activation.
        /// </summary>
        private BaseInteriorPlacerItemState _idleState;

        /// <summary>
        /// Holds the template for the current activation. SpawnInteriorPlacerTemplate sets it, and
        /// PushModelToPull sets it back to null, so it is only valid between OnActivate and
        /// OnDeactivate.
        /// </summary>
        private InteriorPlacerItemTemplateController _interiorPlacerItemTemplateController;
        protected override void OnInitialize()
        {
            _idleState = new IdleInteriorPlacerItemState(this);
        }
        
        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange, 
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.InteriorPlacerItem)); 
            
            // The payload is the placer type of the currently selected item, read here at
            // activation time.
            EventBus.Instance.Publish(Topic.InteriorPlacerUpdateEvents, new BaseEventBusMessage(Topic.InteriorPlacerUpdateEvents, 
                "selected_placer_mode", SelectedItem.Item.PlacerProperties.PlacerType));
            
            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);

            // The template must be assigned before the idle state runs, because the idle Update
            // and StartUse handling dereference it without a null check.
            SpawnInteriorPlacerTemplate();
            ActionFsm.GoTo(_idleState);
        }

        private void SpawnInteriorPlacerTemplate()
        {
            _interiorPlacerItemTemplateController = GetFurnitureTemplate();
            _interiorPlacerItemTemplateController.SetSelectedItem(SelectedItem.Item);
        }

        private InteriorPlacerItemTemplateController GetFurnitureTemplate()
        {
            // The as cast gives null both when the pool returns nothing and when it returns an
            // object of another type. In either case a new instance is created below.
            var furnitureTemplate =
                PoolController.Pop(SelectedItem.Item.PrefabsProperties.TemplatePrefab) as InteriorPlacerItemTemplateController;
            if (furnitureTemplate == null)
            {
                var newInteriorPlacerTemplate =
                    AssetResourcesManager.InstantiateFromReferenceScaleSaving(SelectedItem.Item.PrefabsProperties.TemplatePrefab,
                        null);

                furnitureTemplate = newInteriorPlacerTemplate.GetComponent<InteriorPlacerItemTemplateController>();
                // A newly created instance is initialized first and then also gets
                // OnObjectGetFromPull.
                furnitureTemplate.Initialize();
                furnitureTemplate.OnObjectGetFromPull();
            }

            return furnitureTemplate;
        }

        protected override void OnDeactivate()
        {
            // The deselection message carries a null payload, unlike the selection message, which
            // carries the placer type.
            EventBus.Instance.Publish(Topic.InteriorPlacerUpdateEvents, new BaseEventBusMessage(Topic.InteriorPlacerUpdateEvents, 
                "deselected_placer_mode", null));
            
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            PushModelToPull();
        }

        /// <summary>
        /// This only drops the event subscription. It does not push the template back to the pool
        /// the way OnDeactivate does.
        /// </summary>
        public override void ManualDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        public class BaseInteriorPlacerItemState: ItemControllerState
        {
            protected InteriorPlacerItemController InteriorPlacerItemController;

            public BaseInteriorPlacerItemState(InteriorPlacerItemController interiorPlacerItemController) : base(interiorPlacerItemController.ActionFsm)
            {
                InteriorPlacerItemController = interiorPlacerItemController;
            }
        }

        public class IdleInteriorPlacerItemState : BaseInteriorPlacerItemState
        {
            public IdleInteriorPlacerItemState(InteriorPlacerItemController interiorPlacerItemController) : base(interiorPlacerItemController)
            {
            }
            
            public override void Update(float delta)
            {
                InteriorPlacerItemController._interiorPlacerItemTemplateController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                // Only StartUse is acted on. Any other player event name reaching this state is
                // ignored.
                if (name == "StartUse")
                {
                    InteriorPlacerItemController._interiorPlacerItemTemplateController.PlaceInteriorItem();
                }
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.PlayerEvents)
            {
                // Only the message name is forwarded, so states of this controller always receive
                // data as its default null.
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName);
            }
        }

        private void PushModelToPull()
        {
            // This uses the same TemplatePrefab key that GetFurnitureTemplate popped with. Once
            // the field is cleared, the idle state must not update again until OnActivate assigns
            // a new template.
            PoolController.Push(SelectedItem.Item.PrefabsProperties.TemplatePrefab, _interiorPlacerItemTemplateController);
            _interiorPlacerItemTemplateController = null;
        }
    }
}
