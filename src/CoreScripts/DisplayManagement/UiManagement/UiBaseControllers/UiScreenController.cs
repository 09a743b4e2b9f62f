/*
 * Keeps one open screen view and a list of dialog views under an NGUI UIRoot, creates them from
 * prefab names through AssetResourcesManager.AddChildFromReference, and forwards per-frame ticks
 * to them. Initialize must run first, because it takes UIRoot from the same GameObject and sets
 * the UI height from the screen's aspect ratio, and most later methods use UIRoot. Showing a new
 * screen closes the previous one. Dialogs need an open screen, and each one leaves the list
 * through its close event. Panels and tooltips are handed to the current screen view.
 */
namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers
{
    using System.Collections.Generic;
    using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
    using UnityEngine;

    public class UiScreenController : MonoBehaviour
    {
        [SerializeField]
        private UIWidget _safeAreaRoot;
        [SerializeField]
        private UIWidget _fullScreenRoot;
        [SerializeField]
        private UIWidget _fullHdRoot;
        [SerializeField]
        private GameObject _dialogsRoot;
        private UiBaseScreenView _openedScreenView;
        /// <summary>
        /// Dialogs are added here by ShowDialogView and removed only by OnDialogClosed when a
        /// dialog raises OnCloseAction.
        /// </summary>
        private List<UiBaseDialogView> _openedDialogViews = new List<UiBaseDialogView>();

        public UIRoot UIRoot { get; private set; }

        public void Initialize()
        {
            UIRoot = GetComponent<UIRoot>();
            AdjustUiSizeByCurrentScreen();
        }

        public void ManualUpdate(float deltaTime)
        {
            // Dialogs are ticked only while a screen view is open.
            if (_openedScreenView != null)
            {
                _openedScreenView.ManualUpdate(deltaTime);
                // Iterating over a copy means that a dialog whose update causes OnDialogClosed to
                // remove it does not change the list being enumerated.
                foreach (var dialogView in _openedDialogViews.ToArray())
                    dialogView.ManualUpdate(deltaTime);
            }
        }

        private void AdjustUiSizeByCurrentScreen()
        {
            // Integer screen sizes are cast to float so that the ratio keeps its fraction, for
            // example 1024/768 gives 1.333.
            float aspectRatio = (float)Screen.width / (float)Screen.height;

            const float startAspectRatio = 1920f / 1080f;
            if (aspectRatio > startAspectRatio)
            {
                // screens wider than 16 to 9 keep the 1080 pixel height
                UIRoot.list[0].manualHeight = 1080;
            }
            else
            {
                // narrower screens (4 to 3 for example) increase the ui pixel height
                // so that all content fits horizontally
                int height = Mathf.CeilToInt(1080f * startAspectRatio / aspectRatio);
                // Worked example: a 1024x768 screen has aspect 1.333, so the height is ceil(1080 *
                // 1.778 / 1.333) = 1440.
                UIRoot.list[0].manualHeight = height;
            }
        }

        #region Screens

        /// <summary>
        /// The previous screen is closed before the new prefab is created as a child of the UIRoot
        /// object. The new view is then stored as current and initialized. Open dialogs are left in
        /// their list.
        /// </summary>
        public UiBaseScreenView ShowScreenView(string viewPrefabName)
        {
            if (_openedScreenView != null)
            {
                _openedScreenView.Close();
            }

            var viewGameObject = DataManagement.ResourcesManagement.ConcreteResourcesManagers.AssetResourcesManager.AddChildFromReference(
                                     UIRoot.gameObject,
                                     viewPrefabName);
            var view = viewGameObject.GetComponent<UiBaseScreenView>();
            _openedScreenView = view;
            view.Initialize();
            return view;
        }

        public UiBaseScreenView GetCurrentScreenView()
        {
            return _openedScreenView;
        }

        public void ShowCurrentScreenView()
        {
            if (_openedScreenView != null)
            {
                _openedScreenView.Show();
            }
            else
            {
                Debug.LogWarning("No current ScreenView to show!");
            }
        }

        public void HideCurrentScreenView()
        {
            if (_openedScreenView != null)
            {
                _openedScreenView.Hide();
            }
            else
            {
                Debug.LogWarning("No current ScreenView to hide!");
            }
        }

        #endregion

        #region Dialogs

        /// <summary>
        /// Returns null without creating anything when no screen view is open. Dialogs are parented
        /// to _dialogsRoot, not to the screen view.
        /// </summary>
        public UiBaseDialogView ShowDialogView(string viewPrefabName, Dictionary<string, object> showParams = null)
        {
            if (_openedScreenView != null)
            {
                var viewGameObject = DataManagement.ResourcesManagement.ConcreteResourcesManagers.AssetResourcesManager.AddChildFromReference(
                                         _dialogsRoot,
                                         viewPrefabName);
                var view = viewGameObject.GetComponent<UiBaseDialogView>();
                view.Initialize(showParams);
                _openedDialogViews.Add(view);
                // Subscribing to the close event is the only way a dialog leaves
                // _openedDialogViews, so dialogs created elsewhere are never tracked.
                view.OnCloseAction += OnDialogClosed;

                return view;
            }

            return null;
        }

        /// <summary>
        /// Logs a warning for a dialog that is not in the list, for example one that is reported
        /// closed twice.
        /// </summary>
        private void OnDialogClosed(UiBaseDialogView dialogView)
        {
            if (_openedDialogViews.Contains(dialogView))
            {
                _openedDialogViews.Remove(dialogView);
            }
            else
            {
                Debug.LogWarning("Dialog window closed and missing in current ScreenView");
            }
        }

        #endregion

        #region Panels

        /// <summary>
        /// This needs a current screen view. Unlike the other methods, it does not check for one
        /// before using it.
        /// </summary>
        public UiBasePanelView ShowPanelView(string viewPrefabName, Dictionary<string, object> showParams = null)
        {
            return _openedScreenView.ShowPanelView(viewPrefabName, showParams, false);
        }

        #endregion

        #region Widgets

        /// <summary>
        /// Needs an open screen view and a "TooltipModel" entry in showParams. That model is passed
        /// to the screen view separately, together with the full parameter dictionary. If either is
        /// missing, an error is logged and null is returned.
        /// </summary>
        public UIbaseTooltip ShowTooltip(
            UiTooltipType tooltipType,
            Dictionary<string, object> showParams = null)
        {
            if (_openedScreenView != null)
            {
                if (showParams != null && showParams.ContainsKey("TooltipModel"))
                {
                    return _openedScreenView.ShowTooltip(tooltipType, showParams["TooltipModel"], showParams);
                }
                else
                {
                    Debug.LogError("[DisplayManager.ShowTooltip] can't find parameter \"TooltipModel\"");
                    return null;
                }
            }
            else
            {
                Debug.LogError("[DisplayManager.ShowTooltip] No opened screenView");
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Reads NGUI's pixel size adjustment from the root, so Initialize must have run.
        /// </summary>
        public float GetUiPixelSizeAdjustement()
        {
            return UIRoot.pixelSizeAdjustment;
        }
    }
}
