/*
 * Builds the realty page. On initialization it takes the player's realty controller from the
 * global world controller's current location manager, then fills a slide screen created under
 * _viewsRoot with one item view per house. Each item is instantiated from the "RealtyItemView"
 * reference as a child of that screen, given its house model and added as a slot.
 */
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GlobalWorldManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.RealtyManagement;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi
{
    public class UiRealtyView : UiBaseWidgetView
    {
        [SerializeField] private GameObject _viewsRoot;
        
        private PlayerRealtyController _realtyController;

        protected override void OnInitialize()
        {
            _realtyController = GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager
                .PlayerRealtyController;
            
            CreateHousesViews();
        }

        private void CreateHousesViews()
        {
            var rootScreenView = UiSlideScreenView.Create(_viewsRoot);
            
            var houses = _realtyController.GetAllHouses();
            foreach (var house in houses)
            {
                CreateHouseView(house, rootScreenView);
            }
            
            // Called only after the loop has added every house, so the page selector is set up
            // over the final set of slots.
            rootScreenView.InitPageSelector();
        }

        private void CreateHouseView(RealtyHouseController realtyHouseController, UiSlideScreenView rootScreenView)
        {
            var gameObject = AssetResourcesManager.AddChildFromReference(rootScreenView.gameObject, "RealtyItemView");
            var uiCurrentHouseView = gameObject.GetComponent<UiRealtyItemView>();
            
            // The model is set before AddSlot, so the item already shows its house when the screen
            // takes it.
            uiCurrentHouseView.SetHouseModel(realtyHouseController);
            
            rootScreenView.AddSlot(gameObject);
        }
    }
}
