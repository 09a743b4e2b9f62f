/*
 * Acts as the single entry point for the game's display: it holds the one instance, the atlas
 * manager and the main camera, and forwards screen, dialog, panel and tooltip requests to the UI
 * screen controller. Initialize must run before anything else here, because it creates the atlas
 * manager, finds and initializes the screen controller and opens the loader. Views are registered
 * in two lists, and camera-independent views switch the main camera off while any of them is
 * registered. ManualUpdate passes each frame's delta time down to the screen controller.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using CoreScripts.DisplayManagement.UiManagement.SpiteAtlasManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;

namespace CoreScripts.DisplayManagement
{
    /// <summary>
    /// Other code reaches it through Instance, and the members set in Initialize stay null until
    /// that runs.
    /// </summary>
    public class DisplayManager : MonoBehaviour
    {
        public static DisplayManager Instance { get; private set; }
        public AtlasManager AtlasManager { get; private set; }
        public Camera CurrentMainCamera { get; private set; }

        private UiScreenController _uiScreenController;

        /// <summary>
        /// _activeViews holds every registered view without duplicates.
        /// _activeCameraIndependentViews is filled only through AddActiveCameraIndependentView,
        /// which also registers the view in _activeViews.
        /// </summary>
        private readonly List<UiBaseView> _activeViews = new List<UiBaseView>();
        private readonly List<UiBaseView> _activeCameraIndependentViews = new List<UiBaseView>();

        private LoaderScreen _currentLoaderScreen;

        /// <summary>
        /// Stays at 1 until Initialize fills it from the UI root's adjustment for the current
        /// screen height.
        /// </summary>
        private float _uiPixelSizeAdjustement = 1.0f;

        public void Initialize()
        {
            // A second manager logs an error, destroys its own object and stops, so Instance keeps
            // the first one.
            if (Instance != null)
            {
                Debug.LogError("Attempt of creating second Display Manager");
                Destroy(gameObject);
                return;
            }

            Instance = this;

            AtlasManager = new AtlasManager();
            
            // The screen controller must be found and initialized before the Show calls below,
            // since they all go through it.
            _uiScreenController = FindObjectOfType<UiScreenController>();
            _uiScreenController.Initialize();

            // Order matters here: the screen view opens first, then ShowLoader creates the loader
            // panel and sets _currentLoaderScreen, and only after that can its control buttons be
            // switched on.
            ShowScreenView("MainLoadingPauseScreenView");
            ShowLoader();

            _currentLoaderScreen.ActivateLoadingControlButtons();

            // Screen.height is read once here, so the value changes only when
            // UpdateUiPixelSizeAdjustement is called again.
            UpdateUiPixelSizeAdjustement(Screen.height);
        }

        private void InitializeTargetFramerate()
        {
            Application.targetFrameRate = 30;
        }

        public void ShowLoader()
        {
            // Clearing the lists drops every registration without going through
            // RemoveActiveCameraIndependentView, so the main camera is not re-enabled by this
            // step.
            ResetAllActiveViews();

            // Any previous loader is destroyed first, so only one loader is alive at a time. The
            // "as" cast leaves _currentLoaderScreen null if the panel is not a LoaderScreen.
            if (_currentLoaderScreen != null)
                _currentLoaderScreen.ManualDestroy();
            
            _currentLoaderScreen = ShowPanelView("Loader", null, true) as LoaderScreen;
        }

        public void HideLoader()
        {
            // Does nothing when no loader is open. HideScreen fades the loader out and destroys it
            // after the fade.
            if (_currentLoaderScreen != null) {
                _currentLoaderScreen.HideScreen();
            }
        }

        public void ShowFullScreenText(string text, float fadeInTime, float showTime, float fadeOutTime)
        {
            // The panel is cast with "as", so textView is null if the prefab's panel is not a
            // FullScreenTextController.
            FullScreenTextController textView = ShowPanelView("FullScreenText", null, true) as FullScreenTextController;
            textView.ShowText(text, fadeInTime, showTime, fadeOutTime);
        }

        public void InitializeGameMenu()
        {
            ShowScreenView("GamePlayScreen");
        }

        public void SetMainCamera(Camera currentMainCamera)
        {
            CurrentMainCamera = currentMainCamera;
        }

        public void EnableMainCamera()
        {
            if (CurrentMainCamera != null)
            {
                CurrentMainCamera.enabled = true;
            }
        }
        
        public void DisableMainCamera()
        {
            if (CurrentMainCamera != null)
            {
                CurrentMainCamera.enabled = false;
            }
        }

        public void ManualUpdate(float deltaTime)
        {
            _uiScreenController.ManualUpdate(deltaTime);
        }

        public void AddActiveCameraIndependentView(UiBaseView view)
        {
            AddActiveView(view);
            
            // The Contains check keeps duplicates out, so a view added twice needs only one
            // removal.
            if (!_activeCameraIndependentViews.Contains(view))
                _activeCameraIndependentViews.Add(view);
            
            // Example: adding views A and B leaves the count at 2 and the camera off. Removing A
            // leaves 1, so the camera stays off until B is removed as well.
            if (_activeCameraIndependentViews.Count > 0)
                DisableMainCamera();
        }
        
        public void RemoveActiveCameraIndependentView(UiBaseView view)
        {
            RemoveActiveView(view);
            
            if (_activeCameraIndependentViews.Contains(view))
                _activeCameraIndependentViews.Remove(view);
            
            if (_activeCameraIndependentViews.Count == 0)
                EnableMainCamera();
        }

        public void AddActiveView(UiBaseView view)
        {
            if (!_activeViews.Contains(view))
                _activeViews.Add(view);
            
            // The lock is recomputed from the list size after each add or remove, rather than
            // toggled, so it is true while at least one view is registered.
            SetPlayerMoveLock(_activeViews.Count > 0);
        }

        public void RemoveActiveView(UiBaseView view)
        {
            if (_activeViews.Contains(view))
                _activeViews.Remove(view);
            
            SetPlayerMoveLock(_activeViews.Count > 0);
        }

        public void ResetAllActiveViews()
        {
            _activeViews.Clear();
            _activeCameraIndependentViews.Clear();
        }

        public float GetUiPixelSizeAdjustement()
        {
            return _uiPixelSizeAdjustement;
        }

        public void UpdateUiPixelSizeAdjustement(int screenHeight)
        {
            // Needs _uiScreenController from Initialize. The value comes from the UI root's own
            // calculation for the given height.
            _uiPixelSizeAdjustement = _uiScreenController.UIRoot.GetPixelSizeAdjustment(screenHeight);
        }

        public UiBaseScreenView ShowScreenView(string viewPrefabName)
        {
            return _uiScreenController.ShowScreenView(viewPrefabName);
        }

        public UiBaseScreenView GetCurrentScreenView()
        {
            return _uiScreenController.GetCurrentScreenView();
        }

        public void ShowCurrentScreenView()
        {
            _uiScreenController.ShowCurrentScreenView();
        }

        public void HideCurrentScreenView()
        {
            _uiScreenController.HideCurrentScreenView();
        }

        public UiBaseDialogView ShowDialogView(string viewPrefabName, Dictionary<string, object> showParams = null)
        {
            return _uiScreenController.ShowDialogView(viewPrefabName, showParams);
        }

        public UiBasePanelView ShowPanelView(string viewPrefabName, Dictionary<string, object> showParams = null, bool showInSpecialRoot = false)
        {
            return _uiScreenController.ShowPanelView(viewPrefabName, showParams);
        }

        public UIbaseTooltip ShowTooltip(UiTooltipType tooltipType, Dictionary<string, object> showParams = null)
        {
            return _uiScreenController.ShowTooltip(tooltipType, showParams);
        }

        private void SetPlayerMoveLock(bool locked)
        {
		}
    }
}
