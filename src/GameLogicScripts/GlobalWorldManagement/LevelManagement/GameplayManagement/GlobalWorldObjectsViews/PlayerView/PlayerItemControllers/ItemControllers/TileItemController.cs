/*
 * Controls the tile tool held in the player's hands with a three-state machine: a half-second
 * enter delay, idle, and an action state that keeps the tool's interact state on while the button
 * is held. Activation switches the UI to melee controls, subscribes to player events, sets itself
 * as the hands controller's item controller, takes the tool from the pool or instantiates it, and
 * starts in the enter state. The animation events TilePuttyScale and DisablePutty reach
 * OnAnimationEvent and grow or hide the tool's putty transform with DOTween. Deactivation
 * unsubscribes and pools the tool again.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.SoundManagement;
using DG.Tweening;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using static GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM.ItemControllerFsm;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class TileItemController : BaseItemController, ISubscriber
    {
        public class BaseTileWeaponState : ItemControllerState
        {
            protected TileItemController _itemController;

            public BaseTileWeaponState(TileItemController itemController) : base(itemController.ActionFsm)
            {
                _itemController = itemController;
            }
        }

        public class TileEnterState : BaseTileWeaponState
        {
            /// <summary>
            /// Seconds left before idle, reset to 0.5 in each Enter.
            /// </summary>
            private float _animationTime;

            public TileEnterState(TileItemController itemController) : base(itemController)
            {
            }

            public override void Enter()
            {
                _animationTime = 0.5f;
            }

            public override void Update(float delta)
            {
                // With a 1/30 s delta this reaches zero after about 15 updates.
                _animationTime -= delta;

                if (_animationTime <= 0)
                {
                    GoTo(_itemController._idleState);
                }
            }
        }

        public class TileIdleState : BaseTileWeaponState
        {
            public TileIdleState(TileItemController itemController) : base(itemController)
            {
            }

            public override void Enter()
            {
                _itemController.HandsController.SetAnimationTrigger("Idle");
            }

            public override void Update(float delta)
            {
                _itemController.ToolController.ManualUpdate(delta);
            }

            public override void Exit()
            {
                _itemController.HandsController.ResetAnimationTrigger("Idle");
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                // All three conditions must hold at the moment of the press. If either flag is
                // false the press is dropped, and the player must press again once it turns true.
                if (name == "StartUse" && _itemController.ToolController.CanInteract
                    && _itemController.ToolController.IsEnoughMoney)
                {
                    GoTo(_itemController._actionState);
                }
            }
        }

        public class TileActionState : BaseTileWeaponState
        {
            public TileActionState(TileItemController itemController) : base(itemController)
            {
            }

            public override void Enter()
            {
                _itemController.HandsController.SetAnimationTrigger("Action");
                // Interact state stays on for the whole hold and is cleared in Exit together with
                // the trigger.
                _itemController.ToolController.SetInteractState(true);
            }

            public override void Exit()
            {
                _itemController.HandsController.ResetAnimationTrigger("Action");
                _itemController.ToolController.SetInteractState(false);
            }

            public override void Update(float delta)
            {
                _itemController.ToolController.ManualUpdate(delta);
            }

            public override void ReceiveNewEvent(string name, object data = null)
            {
                // Only StopUse leaves; this state does not check either flag again while the
                // button is held.
                if (name == "StopUse")
                {
                    GoTo(_itemController._idleState);
                }
            }
        }

        /// <summary>
        /// Created once in OnInitialize; the nested states read these private fields directly.
        /// </summary>
        private BaseTileWeaponState _enterState;
        private BaseTileWeaponState _idleState;
        private BaseTileWeaponState _actionState;

        protected TileToolController ToolController;

        protected override void OnInitialize()
        {
            _enterState = new TileEnterState(this);
            _idleState = new TileIdleState(this);
            _actionState = new TileActionState(this);
        }

        protected override void OnActivate()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange,
                new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.MeleeItem));

            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);

            // Sets this controller on the hands controller. Of the controllers in these files,
            // only this one does so, and only this one overrides OnAnimationEvent.
            HandsController.ItemController = this;

            SpawnToolInHand();

            ActionFsm.GoTo(_enterState);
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

        public override void OnAnimationEvent(string data)
        {
            switch (data)
            {
                case "TilePuttyScale":
                    // Plays the sound, then tweens the putty transform's local z scale to 0.14
                    // over 0.9 s with an InQuad ease, slow at first and faster at the end. OnStart
                    // shows the object when the tween begins, so it is visible while it grows.
                    SoundManager.Instance.PlayGameFxForced("plastering");
                    ToolController.TilePuttyTransform.DOScaleZ(0.14f, 0.90f).OnStart(() =>
                    {
                        ToolController.TilePuttyTransform.gameObject.SetActive(true);
                    }).SetEase(Ease.InQuad);
                    break;
                case "DisablePutty":
                    // A near-instant tween to z scale 0.001 over 0.0001 s, with the object hidden
                    // in OnComplete. Event names not listed fall through the switch and do
                    // nothing.
                    ToolController.TilePuttyTransform.DOScaleZ(0.001f, 0.0001f).OnComplete(() =>
                    {
                        ToolController.TilePuttyTransform.gameObject.SetActive(false);
                    });
                    break;
            }
        }

        private void SpawnToolInHand()
        {
            ToolController = GetToolModel();
            ToolController.SetSelectedItem(SelectedItem.Item);
        }

        private TileToolController GetToolModel()
        {
            var controller = PoolController.Pop(SelectedItem.Item.PrefabsProperties.InHandPrefab) as TileToolController;

            if (controller != null)
                return controller;

            var model = AssetResourcesManager.InstantiateFromReferenceScaleAndPositionSaving(
                SelectedItem.Item.PrefabsProperties.InHandPrefab, HandsController.WeaponPlacer);

            // Unity appends (Clone) to instantiated names; this gives the instance the prefab's
            // plain name. Only fresh models reach this line; pooled ones were renamed when first
            // built.
            model.name = model.name.Replace("(Clone)", string.Empty);

            var component = model.GetComponent<TileToolController>();

            component.Initialize();
            component.OnObjectGetFromPull();

            return component;
        }

        private void PushModelToPull()
        {
            // Same InHandPrefab key as the Pop in GetToolModel.
            PoolController.Push(SelectedItem.Item.PrefabsProperties.InHandPrefab, ToolController);
            ToolController = null;
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // Only the name is forwarded, so the states' data parameter keeps its default null.
            if (baseMessage.MessageType == Topic.PlayerEvents)
                ActionFsm.CurrentState.ReceiveNewEvent(baseMessage.MessageName);
        }
    }
}
