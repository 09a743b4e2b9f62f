/*
 * Sits on a spawned interior item and remembers which ItemBase it shows, so its InteriorPlacer can
 * report and save it. Selling broadcasts "removed_object" with this controller, which frees the
 * matching placer and marks the items manager dirty. It then destroys the item's GameObject.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using UnityEngine;
using UnityInput = UnityEngine.Input;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.InteriorPlacerItems
{
    public class InteriorPlacerItemPlacedController : MonoBehaviour, ISaleObject
    {
        #region External Data

        public int Price
        {
            // Resale value is 75% of the shop price, truncated toward zero by the int cast: a shop
            // price of 10 gives 7, and the null item gives 0.
            get { return _mainItem != ItemBase.ItemBaseNull ? (int) (0.75f * _mainItem.BaseProperties.ShopPrice.Value) : 0; }
        }

        #endregion

        #region Inner Data

        private ItemBase _mainItem;

        #endregion

        #region External Methods

        public void Initialize(ItemBase mainItem)
        {
            _mainItem = mainItem;
        }

        public ItemBase GetMainItem()
        {
            return _mainItem;
        }

        public bool Sell()
        {
            // Publishing comes before Destroy, so listeners get this controller while its
            // GameObject still exists.
            EventBus.Instance.
                Publish(Topic.InteriorPlacerUpdateEvents, new BaseEventBusMessage(Topic.InteriorPlacerUpdateEvents, "removed_object", this));

            Destroy(gameObject);

            return true;
        }

        #endregion
    }
}
