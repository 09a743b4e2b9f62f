/*
 * Shows a confirmation dialog that appears when the player wants to leave the current work
 * location before finishing its quest. It does not read its content from the show parameters. It
 * reads the current work location and active quest from the global player location manager and
 * shows the place, the reward that would be paid now, and the quest progress. Only two results are
 * possible: the leave button reports "leave_work", and the background reports "close". Both go
 * through the same guarded animated close as the house dialog. The listener gets the string after
 * the hide delay, just before the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GlobalWorldManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi
{
    //обработка выхода из очага работы.
    public class UiLeavingWorkDialogView : UiBaseDialogView
    {
        [SerializeField]
        private UISprite _workPlaceIconSprite;
        [SerializeField]
        private UILabel _workPlaceNameLabel;
        [SerializeField]
        private UILabel _workResultsDescriptionLabel;
        /// <summary>
        /// Its fillAmount shows the quest's total progress directly, so that value is treated as a
        /// 0–1 fraction.
        /// </summary>
        [SerializeField]
        private UISprite _workProgressSprite;

        [SerializeField]
        private GameObject _leaveWorkButton;
        [SerializeField]
        private GameObject _closingBackground;

        //Action для передачи закрывающего dialog сигнала - в выбранный wiidget
        public Action<string> OnWindowClosedAction;

        protected Animation _dialogAnimation;
        /// <summary>
        /// Latches on the first close request so that one dialog reports one result.
        /// </summary>
        protected bool _hideAnimationPlaying;

        private void Awake()
        {
            _dialogAnimation = GetComponent<Animation>();

            // Places the root at (0, -2000, 0) before OnInitialize starts the show animation.
            MainRoot.transform.position = new Vector3(0f, -2000f, 0f);
        }

        protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            // There must be a current work location and a CurrentQuest; UiRealtyItemView opens
            // this dialog only after it has checked that CurrentQuest is not null.
            var playerLocationManager = GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager;
            WorkLocationController workLocationController = playerLocationManager.PlayerWorkController.GetCurrentWorkLocation();

            GameHelper.SetSprite(_workPlaceIconSprite, workLocationController.GetTemplate().IconName);
            GameHelper.SetSpriteSizeByHeight(_workPlaceIconSprite, 300, 500);

            _workPlaceNameLabel.text = Localization.Get(workLocationController.GetTemplate().LocalizedName);

            // The text is built as localized text, a space, the reward and "$"; for example, a
            // reward of 150 gives "<localized text> 150$".
            _workResultsDescriptionLabel.text = Localization.Get("if_you_will_leave_work")
                                                + " " + playerLocationManager.PlayerQuestManager.CurrentQuest.GetCurrentRewardPrice() + "$";
            _workProgressSprite.fillAmount = playerLocationManager.PlayerQuestManager.CurrentQuest.GetTotalProgress();

            UIEventListener.Get(_leaveWorkButton).onClick += new UIEventListener.VoidDelegate(LeaveWorkClicked);
            UIEventListener.Get(_closingBackground).onClick += new UIEventListener.VoidDelegate(CloseClicked);

            _dialogAnimation.Play("DialogShowAnimation");

            SoundManager.Instance.PlayUiSound("ui_slide_2");
        }

        private void LeaveWorkClicked(GameObject go)
        {
            StartAnimatedClose("leave_work");
        }

        private void CloseClicked(GameObject go)
        {
            StartAnimatedClose("close");
        }

        protected void StartAnimatedClose(string closeParam)
        {
            // Ignores every click after the first, so "leave_work" and "close" cannot both be
            // reported.
            if (_hideAnimationPlaying)
            {
                return;
            }

            _hideAnimationPlaying = true;

            SoundManager.Instance.PlayUiSound("ui_slide_1", 0f, 0.3f);

            _dialogAnimation.Play("DialogHideAnimation");
            StartCoroutine(CloseAnimationCoroutine(closeParam));
        }

        private IEnumerator CloseAnimationCoroutine(string closeParam)
        {
            yield return new WaitForSeconds(0.7f);

            if (OnWindowClosedAction != null)
            {
                // Fires before Close(), which gives the listener the choice while the dialog is
                // still open.
                OnWindowClosedAction(closeParam);
            }

            Close();
        }
    }
}
