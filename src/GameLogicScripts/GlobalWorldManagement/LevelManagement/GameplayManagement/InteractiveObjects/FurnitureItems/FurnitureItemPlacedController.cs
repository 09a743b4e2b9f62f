/*
 * Represents a bought piece of furniture standing in the world. A one-second interaction picks it
 * up: FinishInteract marks it as moving, recolors it and announces a move over the event bus.
 * PlaceAt later sets the new pose and reports the item as moved, while Sell reports its removal
 * and destroys it. Its pose is copied into a save model that is reused across saves.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems
{
    public class FurnitureItemPlacedController : MonoBehaviour, IBaseWorldInteractiveObject, ISaleObject
    {
        public MeshRenderer[] MaterialRenderer;

        public int InteractiveType => _isMovingNow ? (int) BaseInteractiveObject.InteractType.Move : (int) BaseInteractiveObject.InteractType.Place;
        public string Hint => Localization.Get("ui-hint_move_item");
        /// <summary>
        /// Resale is 80 percent of the shop price, rounded, so a shop price of 125 sells for 100.
        /// </summary>
        public int Price => GetCurrentPrice();
        public ItemBase MainItem { get; private set; }

        private Transform _cachedTransform;
        private FurnitureItemPlacedSaveModel _saveModel;
        private float _interactTime;
        private bool _isMovingNow;
        private const float MoveInteractTime = 1f;

        private readonly Color _movedTemplateColor = Color.green;
        private readonly Color _defaultColor = Color.white;

        /// <summary>
        /// Initialize or RestoreFromSaveModel must run before the other members, since they set the
        /// cached transform.
        /// </summary>
        public void Initialize(ItemBase mainItem)
        {
            _cachedTransform = transform;
            MainItem = mainItem;
        }

        public void RestoreFromSaveModel(FurnitureItemPlacedSaveModel saveModel)
        {
            _saveModel = saveModel;
            _cachedTransform = transform;
            MainItem = _saveModel.Item;
            _cachedTransform.position = _saveModel.Position;
            _cachedTransform.eulerAngles = _saveModel.Rotation;
        }

        public Transform GetCachedTransform()
        {
            return _cachedTransform;
        }

        /// <summary>
        /// Creates the model on the first call, then refreshes position and rotation on that same
        /// instance each time.
        /// </summary>
        public FurnitureItemPlacedSaveModel GetSaveModel()
        {
            if (_saveModel == null)
            {
                _saveModel = new FurnitureItemPlacedSaveModel {Item = MainItem};
            }

            _saveModel.Position = _cachedTransform.position;
            _saveModel.Rotation = _cachedTransform.eulerAngles;
            return _saveModel;
        }

        public void StartInteract(float coefficient = 1, int interactiveType = 0, ItemBase data = null)
        {
            // Resets the hold timer so Interact counts progress from zero.
            _interactTime = MoveInteractTime;
        }

        public void FinishInteract()
        {
            _isMovingNow = true;
            // Layer 2 is Unity's built-in Ignore Raycast layer, so the item drops out of raycasts
            // while it is being moved; CancelMove restores the default layer 0.
            NGUITools.SetLayer(gameObject, 2);
            SetMaterialColor(_movedTemplateColor);
            EventBus.Instance.Publish(Topic.CustomItemControllerEvents, new BaseEventBusMessage(Topic.CustomItemControllerEvents, "MoveFurniture", this));
        }

        public void CancelInteract()
        {
        }

        public float Interact(float deltaTime)
        {
            _interactTime -= deltaTime;
            // Progress grows from 0 to 1 over one second of held time: after Interact(0.25) it
            // returns 0.25, and it keeps growing past 1 if calls continue.
            return 1 - (_interactTime / MoveInteractTime);
        }

        public void CancelMove()
        {
            if (_isMovingNow)
            {
                _isMovingNow = false;
                NGUITools.SetLayer(gameObject, 0);
                SetMaterialColor(_defaultColor);
            }
        }

        public void PlaceAt(Vector3 position, Vector3 eulerAngles)
        {
            _cachedTransform.position = position;
            _cachedTransform.eulerAngles = eulerAngles;
            EventBus.Instance.Publish(Topic.FurnitureUpdateEvents, new FurnitureUpdateMessage(this, FurnitureUpdateType.Moved));
            CancelMove();
        }

        public bool Sell()
        {
            EventBus.Instance.Publish(Topic.FurnitureUpdateEvents, new FurnitureUpdateMessage(this, FurnitureUpdateType.Removed));
            Destroy(gameObject);
            return true;
        }

        private void SetMaterialColor(Color color)
        {
            for (int i = 0; i < MaterialRenderer.Length; i++)
            {
                // .material gives each renderer its own instance of its first material, so only
                // that material is tinted.
                MaterialRenderer[i].material.color = color;
            }
        }

        private int GetCurrentPrice()
        {
            // The casts to object force a reference comparison with the null item, which yields a
            // price of 0.
            return (object) MainItem != (object) ItemBase.ItemBaseNull ? Mathf.RoundToInt(MainItem.BaseProperties.ShopPrice.Value * 0.8f) : 0;
        }
    }
}
