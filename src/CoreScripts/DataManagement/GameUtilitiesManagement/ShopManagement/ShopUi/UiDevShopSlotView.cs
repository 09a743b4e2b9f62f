/*
 * Shows an item's icon and localized name. Each click adds one unit of that item to the player's
 * inbox, with no payment taken.
 */
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement.ShopUi
{
    public class UiDevShopSlotView : MonoBehaviour
    {
        [SerializeField] private UISprite _icon;
        [SerializeField] private UILabel _name;

        private ItemBase _itemBase;
        private PlayerInboxController _inbox;
        
        public void SetItem(ItemBase itemBase)
        {
            _itemBase = itemBase;
            // The inbox is looked up once here, so SetItem must run after the gameplay player
            // exists; later clicks use this stored inbox.
            _inbox = LevelManager.Instance.GameplayManager.Player.GlobalPlayer.InboxController;
            RefreshView();
            UIEventListener.Get(gameObject).onClick += OnSlotClicked;
        }

        private void OnSlotClicked(GameObject go)
        {
            _inbox.AddToInventory( new System.Collections.Generic.Dictionary<ItemBase, int>()
            {
                { _itemBase, 1 }
            });
        }

        private void RefreshView()
        {
            GameHelper.SetSprite(_icon, _itemBase.BaseProperties.Icon);
            _name.text = Localization.Get(_itemBase.BaseProperties.LocalizedName);
        }
    }
}
