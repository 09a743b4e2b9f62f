/*
 * Drives one bought item that sits on a surface. It gives the interaction system a type, a hint
 * and a resale price, and runs a one-second hold (StartInteract, then Interact) after which
 * FinishInteract switches it into move mode. The move is announced on the event bus, and the
 * template controller ends it through PlaceAt. CancelMove restores the item without moving it.
 * Initialize or RestoreFromSaveModel must run first, because both cache the transform used by
 * GetCachedTransform, GetSaveModel and PlaceAt. Moves and sales are published as
 * SurfacePlacingUpdateMessage so the manager's list and dirty flag stay current.
 */
using UnityEngine;

using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems
{
    public class SurfacePlacingItemPlacedController : MonoBehaviour, IBaseWorldInteractiveObject, ISaleObject
    {
        #region Public members

        [Space]
        [Header("SurfacePlacingItem")]
        public MeshRenderer[] MaterialRenderer;

        #endregion
        #region Non-public members

        /// <summary>
        /// True from FinishInteract until CancelMove. It picks InteractiveType and tells CancelMove
        /// whether there is anything to undo.
        /// </summary>
        protected bool IsMovingNow;

        private Transform _cachedTransform;
        private SurfacePlacingItemPlacedSaveModel _saveModel;

        /// <summary>
        /// Seconds left in the current hold, counted down by Interact.
        /// </summary>
        private float _interactTime;

        private const float MoveInteractTime = 1f;
        private readonly Color _movedTemplateColor = Color.green;
        private readonly Color _defaultColor = Color.white;

        #endregion

        #region Interface implementations

        #region IBaseWorldInteractiveObject

        public int InteractiveType
        {
            get
            {
                return IsMovingNow ? (int) InteractiveObjectType.Move : (int) InteractiveObjectType.Government;
            }
        }

        public string Hint
        {
            get
            {
                return Localization.Get("ui-hint_move_item");
            }
        }

        #endregion

        #region ISaleObject

        public int Price
        {
            get
            {
                return GetCurrentPrice();
            }
        }

        #endregion

        #endregion

        #region Implementation of IBaseWorldInteractiveObject

        public ItemBase MainItem { get; private set; }

        public virtual void Initialize(ItemBase mainItem)
        {
            _cachedTransform = transform;

            MainItem = mainItem;
        }
        
        public virtual void RestoreFromSaveModel(SurfacePlacingItemPlacedSaveModel saveModel)
        {
            // Keeping the loaded model lets later GetSaveModel calls reuse it, so fields this
            // class never writes, such as PaintBucketRetriesLeft, survive the next save.
            _saveModel = saveModel;

            _cachedTransform = transform;

            MainItem = _saveModel.Item;

            _cachedTransform.position    = _saveModel.Position;
            _cachedTransform.eulerAngles = _saveModel.Rotation;
        }

        public Transform GetCachedTransform()
        {
            return _cachedTransform;
        }

        #endregion

        #region Save system

        public virtual SurfacePlacingItemPlacedSaveModel GetSaveModel()
        {
            // Items bought during play have no model until their first save, when one is built
            // around MainItem.
            if (_saveModel == null)
            {
                _saveModel = new SurfacePlacingItemPlacedSaveModel
                {
                    Item = MainItem
                };
            }

            // The pose is copied on every call so a save always holds the latest move.
            _saveModel.Position = _cachedTransform.position;
            _saveModel.Rotation = _cachedTransform.eulerAngles;

            return _saveModel;
        }

        #endregion

        #region Interact

        public void StartInteract(float coefficient = 1, int interactiveType = 0, ItemBase data = null)
        {
            // The parameters are ignored; every hold restarts the one-second timer.
            _interactTime = MoveInteractTime;
        }

        public void FinishInteract()
        {
            IsMovingNow = true;

            // Layer 2 is Unity's Ignore Raycast layer. The template's raycast and overlap box both
            // leave it out, so the item being moved does not block its own new spot.
            NGUITools.SetLayer(gameObject, 2);

            SetMaterialColor(_movedTemplateColor);

            EventBus.Instance.Publish(Topic.CustomItemControllerEvents, new BaseEventBusMessage(Topic.CustomItemControllerEvents, "MoveSurfacePlacingItemr", this));
        }

        public void CancelInteract()
        {
        }
        
        public float Interact(float deltaTime)
        {
            _interactTime -= deltaTime;
            // Returns progress from 0 toward 1. For example, 0.25 s after StartInteract it gives 1
            // - 0.75 / 1 = 0.25. The value is not clamped, so later calls push it past 1.
            return 1f - _interactTime / MoveInteractTime;
        }

        #endregion

        #region Move

        public void CancelMove()
        {
            if (IsMovingNow)
            {
                IsMovingNow = false;

                NGUITools.SetLayer(gameObject, 0);

                SetMaterialColor(_defaultColor);
            }
        }

        public void PlaceAt(Vector3 position, Vector3 eulerAngles)
        {
            _cachedTransform.position = position;
            _cachedTransform.eulerAngles = eulerAngles;

            // The manager changes no list entry for Moved but still marks itself dirty, so the new
            // pose gets saved.
            EventBus.Instance.Publish(Topic.SurfacePlacingUpdateEvents,
                new SurfacePlacingUpdateMessage(this, SurfacePlacingeUpdateType.Moved));

            // Runs after the pose is set so the item leaves layer 2 and gets its default color
            // back in its final place.
            CancelMove();
        }

        #endregion

        #region SELL

        public bool Sell()
        {
            // Published before Destroy so the manager drops this item from its list and its save
            // data.
            EventBus.Instance.Publish(Topic.SurfacePlacingUpdateEvents,
                new SurfacePlacingUpdateMessage(this, SurfacePlacingeUpdateType.Removed));

            Destroy(gameObject);

            return true;
        }

        #endregion

        #region Non Inherited Methods

        private void SetMaterialColor(Color color)
        {
            for (int i = 0; i < MaterialRenderer.Length; i++)
            {
                MaterialRenderer[i].material.color = color;
            }
        }

        private int GetCurrentPrice()
        {
            if (MainItem != ItemBase.ItemBaseNull)
            {
                // Resale pays 80% of the shop price, rounded. A price of 99 gives 79.2, returned
                // as 79. The null item sells for 0.
                return Mathf.RoundToInt(MainItem.BaseProperties.ShopPrice.Value * 0.8f);
            }

            return 0;
        }

        #endregion
    }
}
