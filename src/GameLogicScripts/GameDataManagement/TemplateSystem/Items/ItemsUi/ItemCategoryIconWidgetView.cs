/*
 * Shows the category icon of a holder's item, resized through GameHelper, and hides itself when
 * the item's CategoryIcon name is null or empty.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;

namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemsUi
{
    public class ItemCategoryIconWidgetView : UiBaseWidgetView
    {
        public UISprite CategoryIcon;

        /// <summary>
        /// Reads Item.BaseProperties without checks; the slot view only calls this for holders
        /// other than ItemHolderNull.
        /// </summary>
        public void UpdateView(ItemHolder itemHolder)
        {
            if (!string.IsNullOrEmpty(itemHolder.Item.BaseProperties.CategoryIcon))
            {
                GameHelper.SetSprite(CategoryIcon, itemHolder.Item.BaseProperties.CategoryIcon);
                GameHelper.SetSpriteSizeByHeight(CategoryIcon, 40, 40);
                Enable();
            }
            else
            {
                Disable(false);
            }
        }
    }
}
