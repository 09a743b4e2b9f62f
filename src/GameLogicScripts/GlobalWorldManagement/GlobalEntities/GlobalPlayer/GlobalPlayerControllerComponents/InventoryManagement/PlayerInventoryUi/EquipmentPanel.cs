/*
 * Shows the four clothing slots of the player's ClothingEquipment and mirrors them on a character
 * model. The model's clothing objects are toggled, and three body materials are faded. On
 * initialize it fetches the equipment from the global player controller, subscribes to it, binds
 * each slot view to its slot, and builds a name-to-object map from the serialized list. The full
 * refresh then runs once, and again on every "OnEquipmentChange" message.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemsUi;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement.PlayerInventoryUi
{
    /// <summary>
    /// Ui for clothing slots
    /// </summary>
    public class EquipmentPanel : UiBasePanelView, IModelViewSubscriber
    {
        [SerializeField] private ItemHolderSlotViewController _hatSlotView = null;
        [SerializeField] private ItemHolderSlotViewController _vestSlotView = null;
        [SerializeField] private ItemHolderSlotViewController _pantsSlotView = null;
        [SerializeField] private ItemHolderSlotViewController _bootsSlotView = null;
        
        [SerializeField] private Renderer _bodyRenderer = null;
        /// <summary>
        /// Each entry's ItemName is matched against an equipped item's first name. If two entries
        /// share a name, the later one wins in _linkedPlayerClothes.
        /// </summary>
        [SerializeField] private List<EquipmentObject> _playerClothes = null;
        
        [System.Serializable]
        public class EquipmentObject
        {
            public string ItemName;
            public GameObject ObjectView;
        }
        
        private PlayerClothingEquipment _equipmentInventory = null;
        private readonly Dictionary<string, GameObject> _linkedPlayerClothes = new Dictionary<string, GameObject>();
        
        protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            InitializeAfterPlayerVC();
        }
        
        private void InitializeAfterPlayerVC()
        {
            // Requires the global player controller and its inventory to be initialized already,
            // since ClothingEquipment is read at once.
            GlobalPlayerController globalPlayerController = MainGameLogicManager.Instance.GlobalWorldController.EntityManager.PlayerController;
            _equipmentInventory = globalPlayerController.InventoryController.PlayerInventory.ClothingEquipment;
            _equipmentInventory.Subscribe(this);
            
            _hatSlotView.Initialize();
            _hatSlotView.SetItemHolderSlot(_equipmentInventory.GetHatSlot());
            _vestSlotView.Initialize();
            _vestSlotView.SetItemHolderSlot(_equipmentInventory.GetVestSlot());
            _pantsSlotView.Initialize();
            _pantsSlotView.SetItemHolderSlot(_equipmentInventory.GetPantsSlot());
            _bootsSlotView.Initialize();
            _bootsSlotView.SetItemHolderSlot(_equipmentInventory.GetBootsSlot());
            
            foreach (var obj in _playerClothes)
            {
                _linkedPlayerClothes[obj.ItemName] = obj.ObjectView;
            }

            CheckEquipmentSlots();
        }
        
        public void OnNewMessage(IModelViewEventBroadcaster model, string type, object body = null)
        {
            if (type == "OnEquipmentChange")
                OnInventoryChanged();
        }

        private void OnInventoryChanged()
        {
            CheckEquipmentSlots();
        }
        
        /// <summary>
        /// Hides every clothing object first, so only items equipped now remain visible. The hat
        /// has no body part attached. Vest, pants and boots map to materials 1, 0 and 2. A slot
        /// whose item has a linked object hides its body part: an equipped vest with an object sets
        /// material 1's _Transparency to 0. An empty or unlinked slot sets it to 1.
        /// </summary>
        private void CheckEquipmentSlots()
        {
            foreach (var item in _playerClothes)
            {
                item.ObjectView.SetActive(false);
            }
            CheckSlotForClothes(_equipmentInventory.GetHatSlot().GetItem().Item);
            
            SetBodyVisibleState(!CheckSlotForClothes(_equipmentInventory.GetVestSlot().GetItem().Item));
            SetLegsVisibleState(!CheckSlotForClothes(_equipmentInventory.GetPantsSlot().GetItem().Item));
            SetFeetVisibleState(!CheckSlotForClothes(_equipmentInventory.GetBootsSlot().GetItem().Item));
        }

        /// <summary>
        /// Returns true only for a non-null item whose first name has a linked object, and
        /// activates that object as a side effect.
        /// </summary>
        private bool CheckSlotForClothes(GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ItemBase item)
        {
            if (item != GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ItemBase.ItemBaseNull && _linkedPlayerClothes.ContainsKey(item.Names[0]))
            {
                _linkedPlayerClothes[item.Names[0]].SetActive(true);
                return true;
            }

            return false;
        }

        /// <summary>
        /// _bodyRenderer needs at least three materials for these index lookups.
        /// </summary>
        private void SetBodyVisibleState(bool visible)
        {
            _bodyRenderer.materials[1].SetFloat("_Transparency", visible ? 1f : 0f);
        }
        
        private void SetLegsVisibleState(bool visible)
        {
            _bodyRenderer.materials[0].SetFloat("_Transparency", visible ? 1f : 0f);
        }
        
        private void SetFeetVisibleState(bool visible)
        {
            _bodyRenderer.materials[2].SetFloat("_Transparency", visible ? 1f : 0f);
        }
    }
}
