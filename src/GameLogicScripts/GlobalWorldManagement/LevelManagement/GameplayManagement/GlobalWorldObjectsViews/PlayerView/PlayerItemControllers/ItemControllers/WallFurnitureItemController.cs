/*
 * Gives the player a wall furniture placement template to hold and place. On activation it
 * switches the UI controls mode to construction, subscribes to player events, takes a template
 * from the pool or instantiates one, and enters its single idle state. Player event names and
 * their custom data are forwarded to that state, which ticks the template every frame, places the
 * item on "StartUse" and rotates the template on "RotateTemplate". Deactivation unsubscribes and
 * returns the template to the pool, nulling the reference.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WallFurnitureItems;
using static GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM.ItemControllerFsm;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class WallFurnitureItemController : BaseItemController, ISubscriber
    {
        #region member of item

        /// <summary>
        /// Assigned on activation and nulled on deactivation. The idle state reaches it through the
        /// owner, so it must not be ticked outside that window.
        /// </summary>
        protected WallFurnitureItemTemplateController WallFurnitureItemTemplateController;
        
        #endregion

        /// <summary>
        /// This is the only state, with no enter delay or separate action state. Each "StartUse" is
        /// therefore a one-shot placement rather than a held action.
        /// </summary>
        protected BaseWallPlacedItemState IdleState;

        #region base item methods

        protected override void OnInitialize()
        {
            IdleState = new WallPlacedItemIdleState(this);
        }
        
        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.ConstructionItem));
            
            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
            
            // The template is spawned before entering idle, because the idle state's Update ticks
            // it right away.
            SpawnFurnitureTemplate();

            ActionFsm.GoTo(IdleState);
        }

        private void SpawnFurnitureTemplate()
        {
            WallFurnitureItemTemplateController = GetWallPlacedTemplate();
            
            WallFurnitureItemTemplateController.SetSelectedItem(SelectedItem.Item);
        }

        /// <summary>
        /// On a pool miss the template prefab is instantiated with a null parent rather than under
        /// the hands. It is then given Initialize and OnObjectGetFromPull, like a reused instance.
        /// </summary>
        private WallFurnitureItemTemplateController GetWallPlacedTemplate()
        {
            // The "as" cast gives null on an empty pool or on an object of another type, and both
            // cases lead to instantiation.
            var template = PoolController.Pop(SelectedItem.Item.PrefabsProperties.TemplatePrefab) as
                WallFurnitureItemTemplateController;

            if (template == null)
            {
                var templateGameObject = AssetResourcesManager.InstantiateFromReferenceScaleSaving(SelectedItem.Item.PrefabsProperties.TemplatePrefab, null);
                template = templateGameObject.GetComponent<WallFurnitureItemTemplateController>();
                template.Initialize();
                template.OnObjectGetFromPull();
            }

            return template;
        }

        protected override void OnDeactivate()
        {
            // Unsubscribing first keeps events from reaching the idle state after the template
            // reference is cleared.
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            PushModelToPull();
        }

        public override void ManualDestroy()
        {
            // Only unsubscribes; a template still held is not returned to the pool here.
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }

        #endregion
        
        #region event

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // Unlike the tool controllers, this forwards CustomData, because "RotateTemplate"
            // needs its payload.
            if (baseMessage.MessageType == Topic.PlayerEvents)
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName, baseMessage.CustomData);
        }
        
        #endregion

        private void PushModelToPull()
        {
            // Uses the same template prefab key as Pop, so later activations can reuse this
            // instance.
            PoolController.Push(SelectedItem.Item.PrefabsProperties.TemplatePrefab, WallFurnitureItemTemplateController, false);
            
            WallFurnitureItemTemplateController = null;
        }
        
        #region player state

        public class BaseWallPlacedItemState : ItemControllerState
        {
            protected WallFurnitureItemController WallFurnitureItemController;
            
            public BaseWallPlacedItemState(WallFurnitureItemController wallFurnitureItemController) : base(wallFurnitureItemController.ActionFsm)
            {
                WallFurnitureItemController = wallFurnitureItemController;
            }
        }
        
        public class WallPlacedItemIdleState : BaseWallPlacedItemState
        {
            public WallPlacedItemIdleState(WallFurnitureItemController wallFurnitureItemController) : base(wallFurnitureItemController)
            {
            }

            public override void Update(float delta)
            {
                WallFurnitureItemController.WallFurnitureItemTemplateController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                // Every "StartUse" asks the template to place the item immediately; there is no
                // transition or cooldown at this level.
                if (name == "StartUse")
                {
                    WallFurnitureItemController.WallFurnitureItemTemplateController.PlaceWallFurnitureItem();
                }
                else if (name == "RotateTemplate")
                {
                    // The payload is unboxed straight to bool, so a "RotateTemplate" message must
                    // carry a bool. A missing payload or any other type throws here.
                    WallFurnitureItemController.WallFurnitureItemTemplateController.Rotate((bool)data);
                }
            }
        }

        #endregion
    }
}
