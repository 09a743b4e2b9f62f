/*
 * Shows one entry of a pack's contents: the item icon, resized from the current icon size, and its
 * count prefixed with x, so 3 shows as x3.
 */
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement.ShopUi
{
    public class ShopPackContentItemView : MonoBehaviour
    {
        [SerializeField] private UISprite _icon;
        [SerializeField] private UILabel _amountlabel;

        public void SetItem(ItemBase item, int amount)
        {
            GameHelper.SetSprite(_icon, item.BaseProperties.Icon);
            GameHelper.SetSpriteSizeByHeight(_icon, _icon.height, _icon.width);

            SetAmount(amount);
        }

        public void SetAmount(int amount)
        {
            _amountlabel.text = "x" + amount;
        }
    }
}
