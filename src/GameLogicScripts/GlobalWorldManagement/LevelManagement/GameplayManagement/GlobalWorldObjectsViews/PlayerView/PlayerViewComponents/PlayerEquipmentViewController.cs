/*
 * Switches which item controller drives the player's hands, based on event-bus messages.
 * Initialize subscribes to the slot-selection and custom-controller topics, fills a string-keyed
 * table of controllers, binds each one to the HandsController child of the same type and hides
 * every child, then activates the empty controller. When a slot is selected, the held item's
 * controller type picks an entry, falling back to the empty controller. A move message instead
 * loads a placed object into a move controller and switches straight to it. After Initialize
 * exactly one controller is current and receives ManualUpdate ticks, and ManualDestroy
 * unsubscribes and tears down every controller.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents
{
    public class PlayerEquipmentViewController : MonoBehaviour, ISubscriber
    {
        /// <summary>
        /// Keys are the controller-type strings carried by HandsController prefabs and item
        /// properties; a type missing from this table falls back to the empty controller when
        /// selected.
        /// </summary>
        private readonly Dictionary<string, BaseItemController> _allControllers = new Dictionary<string, BaseItemController>();
        /// <summary>
        /// Null until Initialize runs. ManualUpdate calls it without a check, so Initialize must
        /// come before the first update.
        /// </summary>
        private BaseItemController _currentItemController;

        /// <summary>
        /// Order matters: the table must be filled before OnItemInHandsChange looks up a key, and
        /// the last call leaves _currentItemController non-null.
        /// </summary>
        public void Initialize()
        {
            SubscribeToTopics();
            InitializeItemControllers();
            OnItemInHandsChange(ItemHolder.ItemHolderNull);
        }

        private void InitializeItemControllers()
        {
            // Collected before the table is filled. By default Unity returns only active children,
            // and each child found here is deactivated in the loop below.
            var controllersArray = GetComponentsInChildren<HandsController>();
            _allControllers["empty_item_controller"] = new EmptyItemController();
            _allControllers["mop_item_controller"] = new MopItemController();
            _allControllers["vacuum_cleaner_item_controller"] = new VacuumCleanerItemController();
            _allControllers["furniture_item_controller"] = new FurnitureItemController();
            _allControllers["move_furniture_item_controller"] = new MoveFurnitureItemController();
            _allControllers["wall_furniture_item_controller"] = new WallFurnitureItemController();
            _allControllers["move_wall_furniture_item_controller"] = new MoveWallFurnitureItemController();
            _allControllers["interior_placer_item_controller"] = new InteriorPlacerItemController();
            _allControllers["paint_roller_item_controller"] = new PaintRollerItemController();
            _allControllers["pda_item_controller"] = new PdaItemController();
            _allControllers["sale_terminal_item_controller"] = new SaleTerminalItemController();
            _allControllers["putty_knife_item_controller"] = new PuttyKnifeItemController();
            _allControllers["wallpaper_item_controller"] = new WallpaperItemController();
            _allControllers["tile_item_controller"] = new TileItemController();
            _allControllers["ceiling_item_controller"] = new CeilingItemController();
            _allControllers["move_ceiling_item_controller"] = new MoveCeilingItemController();
            _allControllers["surface_placing_item_controller"] = new SurfacePlacingItemController();
            _allControllers["move_surface_placing_item_controller"] = new MoveSurfacePlacingItemController();

            // dictionary now has all controllers and we are ready to initialize them
            foreach (var itemPrefab in controllersArray)
            {
                // A prefab whose type has no entry is still initialized and hidden, only left
                // unbound. If two prefabs share a type, that controller is initialized with each
                // of them in turn.
                if (_allControllers.ContainsKey(itemPrefab.ItemControllerType))
                    _allControllers[itemPrefab.ItemControllerType].Initialize(itemPrefab);
                itemPrefab.Initialize();
                itemPrefab.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only the current controller is ticked; inactive controllers get no updates.
        /// </summary>
        public void ManualUpdate(float deltaTime)
        {
            _currentItemController.ManualUpdate(deltaTime);
        }

        private void OnItemInHandsChange(ItemHolder itemHolder)
        {
            BaseItemController newController;

            // Three cases fall back to the empty controller: no item held, an item with a blank
            // controller type, or a type not in the table. For example, "mop_item_controller"
            // selects the mop controller and an unlisted type selects the empty one.
            if (itemHolder == ItemHolder.ItemHolderNull || string.IsNullOrEmpty(itemHolder.Item.BaseProperties.ItemControllerType) ||
                !_allControllers.TryGetValue(itemHolder.Item.BaseProperties.ItemControllerType, out newController))
            {
                newController = _allControllers["empty_item_controller"];
            }

            ActivateItemController(newController, itemHolder);
        }

        private void ActivateItemController(BaseItemController itemController, ItemHolder itemHolder)
        {
            // This is null only for the first activation, made from Initialize.
            if (_currentItemController != null)
            {
                // There is no sameness check, so reselecting an item that uses the same controller
                // deactivates and reactivates that instance.
                _currentItemController.Deactivate();
            }

            _currentItemController = itemController;
            _currentItemController.Activate(itemHolder);
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.ItemSlotSelected)
            {
                // Custom data that is null or not an ItemHolderSlot counts as empty hands.
                var selectedSlot = baseMessage.CustomData as ItemHolderSlot;

                var itemHolder = selectedSlot == null ? ItemHolder.ItemHolderNull : selectedSlot.GetItem();
                OnItemInHandsChange(itemHolder);
            }

            if (baseMessage.MessageType == Topic.CustomItemControllerEvents)
            {
                if (baseMessage.MessageName == "MoveFurniture")
                {
                    // Move messages skip the item lookup. The placed object arrives in CustomData,
                    // is handed to the matching move controller, and that controller is activated
                    // with ItemHolderNull.
                    var controller = _allControllers["move_furniture_item_controller"] as MoveFurnitureItemController;

                    // we will switch controller, so now not we do not need check not null
                    controller.SetFurniture((InteractiveObjects.FurnitureItems.FurnitureItemPlacedController) baseMessage.CustomData);
                    ActivateItemController(controller, ItemHolder.ItemHolderNull);
                }else if (baseMessage.MessageName == "MoveWallFurniture")
                {
                    var controller = _allControllers["move_wall_furniture_item_controller"] as MoveWallFurnitureItemController;

                    // we will switch controller, so now not we do not need check not null
                    controller.SetWallFurniture((InteractiveObjects.WallFurnitureItems.WallFurnitureItemPlacedController) baseMessage.CustomData);
                    ActivateItemController(controller, ItemHolder.ItemHolderNull);
                }else if (baseMessage.MessageName == "MoveCeilingItem")
                {
                    var controller = _allControllers["move_ceiling_item_controller"] as MoveCeilingItemController;

                    // we will switch controller, so now not we do not need check not null
                    controller.SetCeilingItem((InteractiveObjects.CeilingItems.CeilingItemPlacedController) baseMessage.CustomData);
                    ActivateItemController(controller, ItemHolder.ItemHolderNull);
                }else if (baseMessage.MessageName == "MoveSurfacePlacingItemr")
                {
                    var controller = _allControllers["move_surface_placing_item_controller"] as MoveSurfacePlacingItemController;

                    // we will switch controller, so now not we do not need check not null
                    controller.SetSurfacePlacingItem((InteractiveObjects.SurfacePlacingItems.SurfacePlacingItemPlacedController) baseMessage.CustomData);
                    ActivateItemController(controller, ItemHolder.ItemHolderNull);
                }
                
            }
        }

        /// <summary>
        /// These are the two topics that ReceiveMessage handles.
        /// </summary>
        private void SubscribeToTopics()
        {
            EventBus.Instance.Subscribe(Topic.ItemSlotSelected, this);
            EventBus.Instance.Subscribe(Topic.CustomItemControllerEvents, this);
        }

        private void UnsubscribeFromTopics()
        {
            EventBus.Instance.Unsubscribe(Topic.ItemSlotSelected, this);
            EventBus.Instance.Unsubscribe(Topic.CustomItemControllerEvents, this);
        }

        /// <summary>
        /// Unsubscribing first keeps a late message from switching controllers during teardown. The
        /// current controller is not deactivated separately; it is destroyed along with the rest.
        /// </summary>
        public void ManualDestroy()
        {
            UnsubscribeFromTopics();
            foreach (var itemController in _allControllers.Values)
            {
                itemController.ManualDestroy();
            }
        }
    }
}
