/*
 * Drives one ceiling item already placed in the world. It can be restored from or saved to a
 * CeilingItemPlacedSaveModel, picked up for moving through a timed interaction, set down at a new
 * pose, or sold. State changes go out on the event bus: Moved and Removed go to
 * CeilingItemUpdateEvents, which CeilingItemsManager listens to. A MoveCeilingItem message goes to
 * CustomItemControllerEvents when moving starts. While moving, the object sits on layer 2 with a
 * green tint; CancelMove returns it to layer 0 in white.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using EventBusController = CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CeilingItems
{
    public class CeilingItemPlacedController : MonoBehaviour, IBaseWorldInteractiveObject, ISaleObject
    {
        public MeshRenderer[] MaterialRenderer;
        
        private Transform _cachedTransform;
        
        private CeilingItemPlacedSaveModel _saveModel;
        
        /// <summary>
        /// Seconds of interaction needed before the item is picked up.
        /// </summary>
        private const float MoveInteractTime = 1f;

        private float _interactTime;
        private readonly Color _movedTemplateColor = Color.green;
        protected bool _isMovingNow = false;
        private readonly Color _defaultColor = Color.white;

        /// <summary>
        /// Reports Move while the item is being moved and Place otherwise.
        /// </summary>
        public int InteractiveType => _isMovingNow ? (int) BaseInteractiveObject.InteractType.Move : (int) BaseInteractiveObject.InteractType.Place;

        public string Hint => Localization.Get("ui-hint_move_item");

        public int Price => GetCurrentPrice();

        public ItemBase MainItem { get; private set; }

        public virtual void Initialize(ItemBase mainItem)
        {
            // Newly bought items come through here. The transform cached here is what
            // GetCachedTransform returns, so this must run before callers use that method.
            _cachedTransform = transform;
            MainItem = mainItem;
        }

        public virtual void RestoreFromSaveModel(CeilingItemPlacedSaveModel saveModel)
        {
            _saveModel = saveModel;
            // The transform is cached here too, because items rebuilt from a save come through
            // this method without Initialize.
            _cachedTransform = transform;

            MainItem = _saveModel.Item;
            _cachedTransform.position = _saveModel.Position;
            _cachedTransform.eulerAngles = _saveModel.Rotation;
        }

        public Transform GetCachedTransform()
        {
            return _cachedTransform;
        }
        
        public virtual CeilingItemPlacedSaveModel GetSaveModel()
        {
            // The model is created on first use, with Item fixed at that point; position and
            // rotation are refreshed from the transform on every call.
            if (_saveModel == null)
            {
                _saveModel = new CeilingItemPlacedSaveModel();
                _saveModel.Item = MainItem;
            }

            _saveModel.Position = _cachedTransform.position;
            _saveModel.Rotation = _cachedTransform.eulerAngles;

            return _saveModel;
        }

        public void StartInteract(float coefficient = 1, int interactiveType = 0, ItemBase data = null)
        {
            // Resets the countdown to the full duration; the parameters are ignored.
            _interactTime = MoveInteractTime;
        }

        public void FinishInteract() 
        {
            _isMovingNow = true;
            // Layer 2 is left out of the raycast and box masks in CeilingItemTemplateController,
            // so the item being moved does not block its own new placement.
            NGUITools.SetLayer(gameObject, 2);
            SetMaterialColor(_movedTemplateColor);
            
            EventBusController.EventBus.Instance.Publish(EventBusController.Topic.CustomItemControllerEvents,
                new BaseEventBusMessage(EventBusController.Topic.CustomItemControllerEvents, "MoveCeilingItem", this));
        }
        
        public void CancelInteract() { }

        public float Interact(float deltaTime)
        {
            _interactTime -= deltaTime;
            
            // Returns progress as the fraction of the duration used: 0.25 s in total gives 0.25
            // and 1 s gives 1. The value is not clamped.
            return (1f - _interactTime / MoveInteractTime);
        }
        
        public void CancelMove()
        {
            // The guard means a call while not moving leaves the layer and colour unchanged.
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
            
            // Sent before CancelMove; CeilingItemsManager marks itself dirty on this message, so
            // the new pose is written on the next save.
            EventBusController.EventBus.Instance.Publish(EventBusController.Topic.CeilingItemUpdateEvents,
                new CeilingItemUpdateMessage(this, CeilingItemUpdateType.Moved));
            
            CancelMove();
        }

        public bool Sell()
        {
            // The Removed message makes CeilingItemsManager drop the item from the list it saves;
            // the sale always reports success.
            EventBusController.EventBus.Instance.Publish(EventBusController.Topic.CeilingItemUpdateEvents,
                new CeilingItemUpdateMessage(this, CeilingItemUpdateType.Removed));

            Destroy(gameObject);

            return true;
        }

        private void SetMaterialColor(Color color)
        {
            int matCount = MaterialRenderer.Length;
            for (int i = 0; i < matCount; i++)
            {
                MaterialRenderer[i].material.color = color;
            }
        }

        private int GetCurrentPrice()
        {
            // The sale price is 80% of the shop price, rounded to the nearest whole number: 125
            // gives 100, and 37 gives 29.6, which rounds to 30. With no item it is 0.
            if (MainItem !=  ItemBase.ItemBaseNull)
            {
                return Mathf.RoundToInt(MainItem.BaseProperties.ShopPrice.Value * 0.8f);
            }

            return 0;
        }
    }
}
