/*
 * Lets the player place an item on a surface by showing a template object and driving it from
 * player events. Activation switches the UI to construction controls, subscribes, takes the
 * template from the pool or instantiates it with no parent, and enters the single idle state. That
 * state updates the template every frame, places the item on StartUse and rotates it on
 * RotateTemplate, passing the message's CustomData as the bool argument. Deactivation unsubscribes
 * and returns the template to the pool.
 */
using System;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using static GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM.ItemControllerFsm;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class SurfacePlacingItemController : BaseItemController, ISubscriber
    {
        public class BaseSurfacePlacingItemState : ItemControllerState
        {
            protected SurfacePlacingItemController SurfacePlacingItemController;

            public BaseSurfacePlacingItemState(SurfacePlacingItemController surfacePlacingItemController) :
                base(surfacePlacingItemController.ActionFsm)
            {
                SurfacePlacingItemController = surfacePlacingItemController;
            }
        }

        /// <summary>
        /// The only state: there is no enter delay or hand animation, so the template responds to
        /// input from its first update.
        /// </summary>
        public class SurfacePlacingItemIdleState : BaseSurfacePlacingItemState
        {
            public SurfacePlacingItemIdleState(SurfacePlacingItemController surfacePlacingItemController) :
                base(surfacePlacingItemController)
            {
            }

            public override void Update(float delta)
            {
                SurfacePlacingItemController.SurfacePlacingItemTemplateController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                if (name == "StartUse")
                {
                    // Each StartUse places once. With no action state to leave, StopUse is
                    // ignored.
                    SurfacePlacingItemController.SurfacePlacingItemTemplateController.PlaceItem();
                }
                else if (name == "RotateTemplate")
                {
                    // Unboxing needs data to be a boxed bool: null throws NullReferenceException
                    // and any other type throws InvalidCastException.
                    SurfacePlacingItemController.SurfacePlacingItemTemplateController.Rotate((bool)data);
                }
            }
        }

        protected SurfacePlacingItemTemplateController SurfacePlacingItemTemplateController;

        protected BaseSurfacePlacingItemState IdleState;

        protected override void OnInitialize()
        {
            IdleState = new SurfacePlacingItemIdleState(this);
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.ConstructionItem));

            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);

            SpawnFurnitureTemplate();

            ActionFsm.GoTo(IdleState);
        }

        private void SpawnFurnitureTemplate()
        {
            SurfacePlacingItemTemplateController = GetFurnitureTemplate();
            SurfacePlacingItemTemplateController.SetSelectedItem(SelectedItem.Item);
        }

        private SurfacePlacingItemTemplateController GetFurnitureTemplate()
        {            
            // Keyed by TemplatePrefab, not the in-hand prefab the tool controllers use. A null
            // from the as cast means a new template must be built.
            var controller = PoolController.Pop(SelectedItem.Item.PrefabsProperties.TemplatePrefab) as SurfacePlacingItemTemplateController;

            if (controller != null)
                return controller;

            // The parent argument is null, so the template is not put under the hands' weapon
            // placer.
            var model = AssetResourcesManager.InstantiateFromReferenceScaleSaving(
                SelectedItem.Item.PrefabsProperties.TemplatePrefab, null);

            var component = model.GetComponent<SurfacePlacingItemTemplateController>();

            component.Initialize();
            component.OnObjectGetFromPull();

            return component;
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

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // Unlike the other controllers here, CustomData is forwarded, which the RotateTemplate
            // handler needs.
            if (baseMessage.MessageType == Topic.PlayerEvents)
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName, baseMessage.CustomData);
        }

        private void PushModelToPull()
        {
            // Pushed under the same TemplatePrefab key used by Pop.
            PoolController.Push(SelectedItem.Item.PrefabsProperties.TemplatePrefab,
                SurfacePlacingItemTemplateController);
            SurfacePlacingItemTemplateController = null;
        }
    }
}
