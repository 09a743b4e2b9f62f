/*
 * One entry in the work locations list. SetLocationModel stores the work location controller and
 * fills in the icon and the localized name and description. It also shows the maximum reward from
 * the quest template the location points to, and subscribes to clicks on the item. A click opens
 * the work interaction dialog as Ok when the player has enough money to enter, and as the
 * money-requirement type otherwise. When that dialog closes with "go_to_work", the controller
 * sends the player to the location.
 */
using System.Collections.Generic;
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi
{
    public class UiWorkLocationItemView : UiBaseWidgetView
    {
        [SerializeField] private UISprite _locationIconSprite;
        [SerializeField] private UILabel _locationNameLabel;
        [SerializeField] private UILabel _workDescriptionLabel;
        [SerializeField] private UILabel _maxRewardLabel;

        public WorkLocationController WorkLocationController;
        
        private UiWorkInteractionDialogView _houseInteractionDialog;


        public void SetLocationModel(WorkLocationController workLocationController)
        {
            WorkLocationController = workLocationController;
            
            GameHelper.SetSprite(_locationIconSprite, WorkLocationController.GetTemplate().IconName);
            GameHelper.SetSpriteSizeByHeight(_locationIconSprite, 290, 500);

            _locationNameLabel.text = Localization.Get(WorkLocationController.GetTemplate().LocalizedName);
            _workDescriptionLabel.text = Localization.Get(WorkLocationController.GetTemplate().LocalizedDescription);

            var questTemplates = PlayerQuestManager.QuestTemplates;
            
            // The location template's WorkQuest is the key into the quest templates.
            var questTemplate = questTemplates[workLocationController.GetTemplate().WorkQuest];
            // The reward text comes from that quest's FullRewardPrice; for example, a price of 150
            // is shown as "+150$".
            _maxRewardLabel.text = "+" + questTemplate.FullRewardPrice + "$";
            
            // Subscription uses +=, so each call to SetLocationModel adds one more click handler.
            UIEventListener.Get(gameObject).onClick += OnItemClicked;
        }

        private void OnItemClicked(GameObject go)
        {
            // Defaults to the money-requirement type and switches to Ok only when
            // IsEnoughMoneyToEnter returns true.
            var dialogType = WorkInteractionDialogType.MoneyRequirement;
            
            if (WorkLocationController.IsEnoughMoneyToEnter())
                dialogType = WorkInteractionDialogType.Ok;

            var viewParams = new Dictionary<string, object>
            {
                { "text", "ui-confirm_delete_progress" },
                { "title", "ui-warning" },
                { "depth", 5002 },
                { "dialog_type", dialogType },
                {"house_controller", WorkLocationController},
                {"money_requirement", WorkLocationController.GetMoneyRequirement()},
            };

            _houseInteractionDialog =
                DisplayManager.Instance.ShowDialogView("WorkInteractionDialogView", viewParams) as
                    UiWorkInteractionDialogView;
            // The handler is attached to the dialog instance just shown, which calls it with its
            // close reason.
            _houseInteractionDialog.OnWindowClosedAction += OnWorkInteractionDialogClosed;
        }

        public void OnWorkInteractionDialogClosed(string value)
        {
            // Only "go_to_work" moves the player; "close" and any other value do nothing.
            if (value == "go_to_work")
            {
                WorkLocationController.GoToWorkLocation();
            }
        }
    }
}
