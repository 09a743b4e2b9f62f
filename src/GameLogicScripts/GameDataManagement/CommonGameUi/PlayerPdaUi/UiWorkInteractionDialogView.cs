/*
 * Dialog shown when the player picks a work location. From the show parameters it reads the dialog
 * type, the work location controller and the money requirement. It fills the icon, name,
 * description and requirement text, shows either the OK widget or the money-requirement widget,
 * and plays the show animation with a sound. Clicking the background or the go-to-work button
 * starts an animated close. After a 0.7 second wait, OnWindowClosedAction receives "close" or
 * "go_to_work", and then the dialog closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi
{
    public class UiWorkInteractionDialogView : UiBaseDialogView
    {
        [SerializeField] private UISprite _houseIconSprite;
        [SerializeField] private UILabel _houseNameLabel;
        [SerializeField] private UILabel _houseDescriptionLabel;
        [SerializeField] private UILabel _houseMoneyRequirement;

        [SerializeField] private UIWidget _okWidget;
        [SerializeField] private UIWidget _moneyRequireWidget;

        [SerializeField] private GameObject _closingBackground;
        [SerializeField] private GameObject _goToWorkButton;
        
        
        /// <summary>
        /// Invoked with the close reason before Close runs; UiWorkLocationItemView subscribes here
        /// and acts on "go_to_work".
        /// </summary>
        public Action<string> OnWindowClosedAction;

        protected Animation _dialogAnimation;

        /// <summary>
        /// Set once a close starts, so repeated clicks during the hide animation neither restart
        /// the animation nor start a second coroutine.
        /// </summary>
        protected bool _hideAnimationPlaying;
        
        
        void Awake()
        {
            _dialogAnimation = GetComponent<Animation>();
            // Places the root at y -2000 when the component wakes, before OnInitialize starts the
            // show animation.
            MainRoot.transform.position = new Vector3(0, -2000, 0);

        }

        protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            // The keys "dialog_type", "house_controller" and "money_requirement" must all be
            // present; a missing key throws from the dictionary indexer, and a value of the wrong
            // type throws on the cast.
            var dialogType = (WorkInteractionDialogType)showParams["dialog_type"];
            SetDialogType(dialogType);

            UIEventListener.Get(_closingBackground).onClick += CloseClicked;
            UIEventListener.Get(_goToWorkButton).onClick += GoToWorkClicked;

            var workLocationController = (WorkLocationController)showParams["house_controller"];

            _houseMoneyRequirement.text = showParams["money_requirement"].ToString();

            GameHelper.SetSprite(_houseIconSprite, workLocationController.GetTemplate().IconName);
            GameHelper.SetSpriteSizeByHeight(_houseIconSprite, 300, 500);
            
            _houseNameLabel.text = Localization.Get(workLocationController.GetTemplate().LocalizedName);
            _houseDescriptionLabel.text = Localization.Get(workLocationController.GetTemplate().LocalizedDescription);

            _dialogAnimation.Play("DialogShowAnimation");
            SoundManager.Instance.PlayUiSound("ui_slide_2", 0, 1, false);
        }
        
        private void GoToWorkClicked(GameObject go)
        {
            StartAnimatedClose("go_to_work");
        }

        private void CloseClicked(GameObject go)
        {
            StartAnimatedClose("close");
        }

        private void SetDialogType(WorkInteractionDialogType dialogType)
        {
            // Both widgets are hidden first, so a type other than Ok or MoneyRequirement leaves
            // neither of them visible.
            DisableAllWidgets();

            switch (dialogType)
            {
                case WorkInteractionDialogType.Ok:
                    _okWidget.gameObject.SetActive(true);
                    break;
                case WorkInteractionDialogType.MoneyRequirement:
                    _moneyRequireWidget.gameObject.SetActive(true);
                    break;
            }
        }
        
        private void DisableAllWidgets()
        {
            _okWidget.gameObject.SetActive(false);
            _moneyRequireWidget.gameObject.SetActive(false);
        }
        
        protected void StartAnimatedClose(string closeParam)
        {
            if (_hideAnimationPlaying)
            {
                return;
            }

            _hideAnimationPlaying = true;
            
            SoundManager.Instance.PlayUiSound("ui_slide_1", 0, 0.3f, false);
            _dialogAnimation.Play("DialogHideAnimation");
            
            StartCoroutine(CloseAnimationCoroutine(closeParam));
        }


        private IEnumerator CloseAnimationCoroutine(string closeParam)
        {
            // Gives the hide animation 0.7 seconds to play before the callback fires and Close
            // runs.
            yield return new WaitForSeconds(0.7f);
            
            if (OnWindowClosedAction != null)
                OnWindowClosedAction(closeParam);

            Close();
        }
    }
}
