/*
 * A tooltip that shows an ItemHolder's localized item name in upper case together with its
 * localized description, filling both labels in SetDataContext.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemsUi
{
    public class ItemHolderTooltip : UIbaseTooltip
    {
        [SerializeField]
        private UILabel _nameLabel;
        [SerializeField]
        private UILabel _descriptionLabel;
        private ItemHolder _itemHolderModel;

        public override void SetDataContext(UiTooltipType tooltipType, object model)
        {
            base.SetDataContext(tooltipType, model);
            _itemHolderModel = model as ItemHolder;

            // A model that is not an ItemHolder leaves both labels as they were after the base
            // setup.
            if (_itemHolderModel == null) return;

            _nameLabel.text = Localization.Get(_itemHolderModel.Item.BaseProperties.LocalizedName).ToUpper();
            _descriptionLabel.text = Localization.Get(_itemHolderModel.Item.BaseProperties.LocalizedDescription);
        }
    }
}
