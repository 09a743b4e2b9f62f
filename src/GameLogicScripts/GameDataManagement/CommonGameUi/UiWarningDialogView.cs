/*
 * Shows a warning or confirmation dialog whose title and text come from the show parameters, then
 * plays a show animation and a sound. Cancel, or any subclass call to StartAnimatedClose, plays
 * the hide animation and waits 0.7 seconds. It then reports the close parameter through
 * OnWindowClosedAction and closes the view. _hideAnimationPlaying makes a second close request
 * ignored while the first one runs.
 */
using System;
using System.Collections.Generic;
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.SoundManagement;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi
{
    public class UiWarningDialogView : UiBaseDialogView
    {
        public GameObject CancelButton;
        public UILabel TitleLabel;
        public UILabel WarningText;

        /// <summary>
        /// Receives the close parameter, for example "cancel_button", just before the view closes.
        /// </summary>
        public Action<string> OnWindowClosedAction;

        protected Animation _dialogAnimation;
        protected bool _hideAnimationPlaying;

        private void Awake()
        {
            _dialogAnimation = GetComponent<Animation>();
            MainRoot.transform.position = new Vector3(0.0f, -2000.0f, 0.0f);
        }

        protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            UIEventListener.Get(CancelButton).onClick = CancelButtonClicked;

            // The plain keys are looked up in Localization. The "localized" keys are checked after
            // them, so when both are given the already-localized string wins.
            if (showParams != null)
            {
                if (showParams.ContainsKey("text"))
                {
                    WarningText.text = Localization.Get(showParams["text"] as string);
                }

                if (showParams.ContainsKey("localizedText"))
                {
                    WarningText.text = (showParams["localizedText"] as string);
                }

                if (showParams.ContainsKey("title"))
                {
                    TitleLabel.text = (Localization.Get(showParams["title"] as string));
                }

                if (showParams.ContainsKey("localizedTitle"))
                {
                    TitleLabel.text = (showParams["localizedTitle"] as string);
                }
            }

            // Runs even when showParams is null, in which case the labels keep their current text.
            _dialogAnimation.Play("DialogShowAnimation");
            SoundManager.Instance.PlayUiSound("ui_slide_2");
        }
        
        protected void StartAnimatedClose(string closeParam)
        {
            // Once a close has started, repeated clicks cannot start another animation or
            // callback.
            if (_hideAnimationPlaying)
            {
                return;
            }

            _hideAnimationPlaying = true;
            SoundManager.Instance.PlayUiSound("ui_slide_1", 0.0f, 0.3f);
            _dialogAnimation.Play("DialogHideAnimation");
            StartCoroutine(CloseAnimationCoroutine(closeParam));
        }

        private System.Collections.IEnumerator CloseAnimationCoroutine(string closeParam)
        {
            // The wait gives the hide animation time to play before the callback and Close run.
            yield return new WaitForSeconds(0.7f);
            if (OnWindowClosedAction != null)
            {
                OnWindowClosedAction(closeParam);
            }
            Close();
        }

        private void CancelButtonClicked(GameObject go)
        {
            StartAnimatedClose("cancel_button");
        }
    }
}
