/*
 * Work page of the player UI. On initialization it prepares the current work view and asks the
 * player's work controller whether the player is at work now. If not, it builds a slide screen
 * with one item per work location and disables the current work view. If so, it hides the location
 * list and shows the current work location instead. Enabling or refreshing the widget updates the
 * current work view, but only while that view is enabled.
 */
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi.CurrentWorkUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GlobalWorldManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi
{
    public class UiWorkLocationsView : UiBaseWidgetView
    {
        [SerializeField] private UiCurrentWorkView _currentWorkView;
        [SerializeField] private GameObject _viewsRoot;

        private PlayerWorkController _workController;
        
        protected override void OnInitialize()
        {
            // Initialized before the branch below, because both branches then call Disable or
            // Enable on it.
            _currentWorkView.Initialize();

            _workController = GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerWorkController;

            if (!_workController.IsOnWorkNow())
            {
                CreateWorkLocationsViews();
                _currentWorkView.Disable(false);
            }
            else
            {
                // In this branch no location items are built; only the current work view is shown.
                _viewsRoot.gameObject.SetActive(false);
                
                _currentWorkView.Enable();
                _currentWorkView.SetWorkLocation(_workController.GetCurrentWorkLocation());
            }
            
        }

        protected override void OnWidgetEnable()
        {
            UpdateCurrentView();
        }

        protected override void OnRefreshView()
        {
            UpdateCurrentView();
        }

        private void CreateWorkLocationsViews()
        {
            var rootScreenView = UiSlideScreenView.Create(_viewsRoot);
            
            var workLocations = _workController.GetAllWorkLocations();
            foreach (var workLocation in workLocations)
            {
                CreateWorkPlaceView(workLocation, rootScreenView);
            }
            
            rootScreenView.InitPageSelector();
        }

        private void CreateWorkPlaceView(WorkLocationController workLocationController, UiSlideScreenView rootScreenView)
        {
            // Each item comes from the "WorkQuestItemView" reference and must carry a
            // UiWorkLocationItemView component.
            var gameObject = AssetResourcesManager.AddChildFromReference(rootScreenView.gameObject, "WorkQuestItemView");
            var questItem = gameObject.GetComponent<UiWorkLocationItemView>();
            
            questItem.SetLocationModel(workLocationController);
            
            rootScreenView.AddSlot(gameObject);
        }

        private void UpdateCurrentView()
        {
            // Skips the update while the current work view is disabled, that is, when the location
            // list is the one shown.
            if (!_currentWorkView.IsEnabled())
                return;
            
            _currentWorkView.UpdateView();
        }
    }
}
