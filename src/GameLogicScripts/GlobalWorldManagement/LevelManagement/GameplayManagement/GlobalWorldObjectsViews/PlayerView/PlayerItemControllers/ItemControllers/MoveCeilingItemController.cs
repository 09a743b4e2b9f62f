/*
 * Lets the player move a ceiling item that has already been placed. SetCeilingItem records the
 * item. Activation then switches the UI to construction controls, subscribes to player events,
 * gets a template for that item's prefab and gives it the placed item. The single idle state
 * updates the template each frame, places it on StartUse and rotates it on RotateTemplate.
 * Deactivation unsubscribes, cancels the move on the placed item when one is set, and returns the
 * template to the pool.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using static GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM.ItemControllerFsm;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CeilingItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class MoveCeilingItemController : BaseItemController, ISubscriber
    {
        protected BaseCeilingItemMoveItemState IdleState;
        
        /// <summary>
        /// Holds the template for the current activation, and is null after PushModelToPull. The
        /// idle state reads it directly.
        /// </summary>
        protected CeilingItemTemplateController CeilingItemTemplateController;
        /// <summary>
        /// This must be set through SetCeilingItem before OnActivate, because template lookup reads
        /// its MainItem. The pool push on deactivation also reads it.
        /// </summary>
        protected CeilingItemPlacedController CeilingItemPlaced;

        protected override void OnInitialize()
        {
            IdleState = new CeilingItemMoveItemIdleState(this);
        }

        public void SetCeilingItem(CeilingItemPlacedController ceilingItem)
        {
            CeilingItemPlaced = ceilingItem;
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange, 
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.ConstructionItem)); 
            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
            
            // The template must exist before the FSM enters idle, since the idle Update calls
            // ManualUpdate on it with no null check.
            SpawnFurnitureTemplate();
            ActionFsm.GoTo(IdleState);
        }

        protected override void OnDeactivate()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            // CancelMove is called on every deactivation when an item is set, including after a
            // StartUse placement has already happened in this activation.
            if (CeilingItemPlaced != null)
            {
                CeilingItemPlaced.CancelMove();
            }
            PushModelToPull();
        }

        public override void ManualDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }
        
        private void SpawnFurnitureTemplate()
        {
            CeilingItemTemplateController = GetFurnitureTemplate();
            // The template receives the placed item itself rather than SelectedItem, which this
            // controller never reads.
            CeilingItemTemplateController.SetMoveCeilingItemData(CeilingItemPlaced);
        }
        
        private CeilingItemTemplateController GetFurnitureTemplate()
        {
            var furnitureTemplate =
                PoolController.Pop(CeilingItemPlaced.MainItem.PrefabsProperties.TemplatePrefab) as CeilingItemTemplateController;
            if (furnitureTemplate == null)
            {
                var newInteriorPlacerTemplate =
                    AssetResourcesManager.InstantiateFromReferenceScaleSaving(CeilingItemPlaced.MainItem.PrefabsProperties.TemplatePrefab,
                        null);

                // A new instance is only made when the as cast gives null. That happens when the
                // pool returns nothing or returns something other than a
                // CeilingItemTemplateController.
                furnitureTemplate = newInteriorPlacerTemplate.GetComponent<CeilingItemTemplateController>();
                furnitureTemplate.Initialize();
                furnitureTemplate.OnObjectGetFromPull();
            }
            
            return furnitureTemplate;
        }
        
        public class BaseCeilingItemMoveItemState: ItemControllerState
        {
            protected MoveCeilingItemController MoveCeilingItemController;

            public BaseCeilingItemMoveItemState(MoveCeilingItemController moveCeilingItemController) : base(moveCeilingItemController.ActionFsm)
            {
                MoveCeilingItemController = moveCeilingItemController;
            }
        }

        public class CeilingItemMoveItemIdleState : BaseCeilingItemMoveItemState
        {
            public CeilingItemMoveItemIdleState(MoveCeilingItemController moveCeilingItemController) : base(moveCeilingItemController)
            {
            }
            
            public override void Update(float delta)
            {
                MoveCeilingItemController.CeilingItemTemplateController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                if (name == "StartUse")
                {
                    MoveCeilingItemController.CeilingItemTemplateController.PlaceCeilingItem();
                }
                // The two checks are independent ifs, but one name can match only one of them.
                if (name == "RotateTemplate")
                {
                    // The payload is unboxed as bool. If data is null or is not a boxed bool, this
                    // line throws.
                    MoveCeilingItemController.CeilingItemTemplateController.Rotate((bool)data);
                }
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.PlayerEvents)
            {
                // CustomData is forwarded along with the name so that RotateTemplate gets its bool
                // argument.
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName, baseMessage.CustomData);
            }
        }

        private void PushModelToPull()
        {
            // The key is read from CeilingItemPlaced again here. Replacing that item through
            // SetCeilingItem while active would push the template under a different prefab key
            // than the one it was popped from.
            PoolController.Push(CeilingItemPlaced.MainItem.PrefabsProperties.TemplatePrefab, CeilingItemTemplateController);
            CeilingItemTemplateController = null;
        }
    }
}
