/*
 * A loading panel with a progress bar and two buttons: one resets the graphics settings and one
 * starts a new game while loading runs. Each button first stops the game's loading, then opens a
 * dialog whose close callback either starts a new game or resumes loading. The bar is not driven
 * by real load progress: Update fills it at a fixed rate up to 1. HideScreen jumps it to full,
 * hides the content and fades the background, and the panel then destroys itself.
 */
using System.Collections;
using GameLogicScripts;
using System.Collections.Generic;

using UnityEngine;

using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi;

namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers
{
	public class LoaderScreen : UiBasePanelView {

		public GameObject ResetSettingsButton;
		public GameObject StartNewGameButton;
		public UITexture LoaderBackgroundImage;
		public GameObject LoaderContent;
		public UiProgressBarController LoadingBar;

		private AsyncOperation _loadLevelAsyncOperation;
		private bool _loadingLevel;
		private float _loadingProgress;

		/// <summary>
		/// The buttons start hidden. DisplayManager turns them on through
		/// ActivateLoadingControlButtons.
		/// </summary>
		protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            ResetSettingsButton.gameObject.SetActive(false);
		    StartNewGameButton.gameObject.SetActive(false);
        }

        public void ActivateLoadingControlButtons()
        {
            ResetSettingsButton.gameObject.SetActive(true);
            StartNewGameButton.gameObject.SetActive(true);

		    // Listeners are added with +=, so each call of this method adds one more handler per
		    // button.
		    UIEventListener.Get(ResetSettingsButton).onClick += OnResetSettingsClicked;		
		    UIEventListener.Get(StartNewGameButton).onClick += OnStartNewGameClicked;		
        }

        protected override void OnShow()
        {
            // Showing resets progress to 0 and enables the bar, so Update restarts the fill.
            _loadingProgress = 0f;
            LoadingBar.Enable();
        }

        private void OnStartNewGameClicked(GameObject go)
        {
            MainGameLogicManager.Instance.StopLoading();
            
            // The text and title values are localization keys. The dialog base class reads "depth"
            // as an int and applies it with NGUITools.AdjustDepth.
            var dialogParams = new Dictionary<string, object>
            {
                {"text", "ui-confirm_delete_progress"}, 
                {"title", "ui-warning"},
                {"depth", 5002}
            };
            
            // The result is cast with "as", so the prefab must be a UiConfirmDialogView for the
            // subscription to take hold.
            UiBaseDialogView dialog = DisplayManager.Instance.ShowDialogView("ConfirmDialogView", dialogParams);
            (dialog as UiConfirmDialogView).OnWindowClosedAction += OnStartNewGameDialogClosed;
        }

        private void OnStartNewGameDialogClosed(string closeParam)
        {
            // Any other close parameter leaves loading stopped.
            if(closeParam == "confirm_button")
            {
                StartNewGame();
            }
            else if (closeParam == "cancel_button")
            {
                ContinueGameLoading();
            }
        }

        private void StartNewGame()
        {
            MainGameLogicManager.Instance.StartNewGame();
        }

        private void OnResetSettingsClicked(GameObject go)
        {
            MainGameLogicManager.Instance.StopLoading();

            // The settings are reset and saved before the dialog opens, so the reset holds however
            // the dialog is closed.
            GameManager.Instance.DataManager.ResourcesManager.SettingsManager.CurrentPreset.GraphicsSettings.Reset();
            GameManager.Instance.DataManager.ResourcesManager.SettingsManager.SaveSettings();

            var dialogParams = new Dictionary<string, object>
            {
                {"text", "ui-settings_were_restored_to_defaults"}, 
                {"title", "ui-warning"},
                {"depth", 5002}
            };
            
            UiBaseDialogView dialog = DisplayManager.Instance.ShowDialogView("WarningDialogView", dialogParams);
            (dialog as UiWarningDialogView).OnWindowClosedAction += OnResetSettingsDialogClosed;
        }

        private void OnResetSettingsDialogClosed(string closeParam)
        {
            // Any way of closing the warning resumes loading.
            ContinueGameLoading();
        }

        private void ContinueGameLoading()
        {
            MainGameLogicManager.Instance.ContinueLoadingGame();
        }

        public void HideScreen()
        {
            // The coroutine waits 1 s before fading, so the content hides and the bar stops at
            // once while the background lingers.
            StartCoroutine(FadeBackground());

            LoaderContent.SetActive(false);
            _loadingProgress = 1.0f;
            LoadingBar.Disable();
        }

        /// <summary>
        /// Unity calls this after a scene loads, which hides the screen the same way.
        /// </summary>
        private void OnLevelWasLoaded(int level)
        {
            HideScreen();
        }

        private IEnumerator FadeBackground()
        {
            yield return new WaitForSeconds(1.0f);
            
            // Alpha falls linearly from 1 to 0 over 2 s. For example, 0.5 s into the fade it is
            // 0.75.
            var fadeTimeMax = 2.0f;
            var fadeTime = fadeTimeMax;
            var rootWidget = MainRoot.GetComponent<UIWidget>();
            while (fadeTime > 0.0f)
            {
                rootWidget.alpha = fadeTime/fadeTimeMax;
                yield return new WaitForEndOfFrame();
                fadeTime -= Time.deltaTime;
            }

            ManualDestroy();
        }

		private void Update()
		{
		    if (LoadingBar.IsEnabled())
		    {
                LoadingBar.SetFillAmount(_loadingProgress);
                
		        if (_loadingProgress < 1.0f)
		        {
		            // At 0.2 per second, the bar takes about 5 s to fill from 0.
		            _loadingProgress += Time.deltaTime * 0.2f;
                }
		        else
		        {
		            // Clamped to 1, because the last step can overshoot.
		            _loadingProgress = 1.0f;
                    LoadingBar.Disable();
		        }
            }
        }
    }
}
