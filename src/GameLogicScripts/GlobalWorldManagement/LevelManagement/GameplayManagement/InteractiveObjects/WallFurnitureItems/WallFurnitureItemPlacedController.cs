/*
 * Represents one wall furniture piece already placed in the world. It keeps its item, writes its
 * position and rotation into a save model, and acts as an interactive object whose held
 * interaction puts it into move mode. Once the interaction finishes, FinishInteract tints the
 * piece green, moves it to layer 2 and publishes a MoveWallFurniture message carrying itself.
 * PlaceAt later applies the new transform, publishes a Moved update and leaves move mode, while
 * Sell publishes a Removed update and destroys the object. Initialize or RestoreFromSaveModel must
 * run first, because they cache the transform that the other methods use.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WallFurnitureItems
{
    public class WallFurnitureItemPlacedController : MonoBehaviour, 
        IBaseWorldInteractiveObject,
        ISaleObject
    {
        /// <summary>
        /// Renderers whose material colour is switched to green in move mode and back to white when
        /// it ends.
        /// </summary>
        public MeshRenderer[] MaterialRenderer;

        private Transform _cachedTransform;
        /// <summary>
        /// Stays null for a newly bought piece until GetSaveModel creates it. For a restored piece
        /// it is the instance passed in, so later saves update that object in place.
        /// </summary>
        private WallFurniturePlacedSaveModel _saveModel;
        
        private float _interactTime;
        private const float MoveInteractTime = 1.0f;
        /// <summary>
        /// Drives InteractiveType: Place while idle, Move from FinishInteract until CancelMove or
        /// PlaceAt.
        /// </summary>
        private bool _isMovingNow;
        private readonly Color _movedTemplateColor = Color.green;
        private readonly Color _defaultColor = Color.white;

        #region IBaseWorldInteractiveObject

        public int InteractiveType
        {
            get { return _isMovingNow ? (int) BaseInteractiveObject.InteractType.Move : (int) BaseInteractiveObject.InteractType.Place; }
        }

        public string Hint
        {
            get { return Localization.Get("ui-hint_move_item"); }
        }

        public int Price
        {
            get { return GetCurrentPrice(); }
        }

        #endregion

        public ItemBase MainItem
        {
            get;
            private set;
        }

        public virtual void Initialize(ItemBase mainItem)
        {
            _cachedTransform = transform;
            MainItem = mainItem;
        }

        public virtual void RestoreFromSaveModel(WallFurniturePlacedSaveModel saveModel)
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
        /// Refreshes position and rotation from the live transform on every call, so the manager
        /// always saves the current placement.
        /// </summary>
        public virtual WallFurniturePlacedSaveModel GetSaveModel()
        {
            if (_saveModel == null)
            {
                _saveModel = new WallFurniturePlacedSaveModel{ Item = MainItem };
            }

            _saveModel.Position = _cachedTransform.position;
            _saveModel.Rotation = _cachedTransform.eulerAngles;
            
            return _saveModel;
        }

        public void StartInteract(float coefficient = 1f, int interactiveType = 0, ItemBase data = null)
        {
            // Ignores its arguments and only resets the countdown, so Interact reports progress
            // from zero.
            _interactTime = MoveInteractTime;
        }

        public void FinishInteract()
        {
            _isMovingNow = true;
            NGUITools.SetLayer(gameObject, 2);
            SetMaterialColor(_movedTemplateColor);
            
            EventBus.Instance.Publish(Topic.CustomItemControllerEvents, new BaseEventBusMessage(Topic.CustomItemControllerEvents, "MoveWallFurniture", this));
        }

        public void CancelInteract()
        {
        }

        public float Interact(float deltaTime)
        {
            // Progress is 1 - remaining / 1 second: after 0.25 s of calls it returns 0.25. Past
            // one second it exceeds 1, because the timer is not clamped.
            _interactTime -= deltaTime;

            return 1 - _interactTime / MoveInteractTime;
        }

        #region MoveAction/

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
            
            EventBus.Instance.Publish(Topic.WallFurnitureUpdateEvents, new WallFurnitureUpdateMessage(this, WallFurnitureUpdateType.Moved));

            // Runs after the Moved update, so the piece leaves move mode with layer 0 and white
            // only once it has its final transform.
            CancelMove();
        }

        #endregion

        /// <summary>
        /// Sell object
        /// </summary>
        /// <returns></returns>
        public bool Sell()
        {
            // The Removed update lets the manager drop this controller from its list. The method
            // returns true in every case.
            EventBus.Instance.Publish(Topic.WallFurnitureUpdateEvents, new WallFurnitureUpdateMessage(this, WallFurnitureUpdateType.Removed));
            
            Destroy(gameObject);
            
            return true;
        }

        private void SetMaterialColor(Color color)
        {
            for (int i = 0; i < MaterialRenderer.Length; i++)
            {
                MaterialRenderer[i].material.color = color;
            }
        }
        
        private int GetCurrentPrice()
        {
            // Resale value is 80% of the shop price, rounded: a shop price of 99 gives 79.2,
            // returned as 79. The null item gives 0.
            return MainItem == ItemBase.ItemBaseNull 
                ? 0 
                : Mathf.RoundToInt(MainItem.BaseProperties.ShopPrice.Value * 0.8f);
        }
    }
}
