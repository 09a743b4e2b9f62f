/*
 * Runs the in-game pause menu. OnInitialize registers this view as the click handler of six
 * buttons, and ButtonClicked routes each click to one private action. Save and respawn publish
 * messages on the EventBus. The errors log, options and exit confirmation are opened as further
 * dialogs through DisplayManager. Some actions close this menu and others leave it open
 * underneath. Exit only takes effect through the confirm dialog's close callback, which publishes
 * a save and then quits.
 */
using System.Collections.Generic;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi
{
    public class UiIngameOptionsView : CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.UiBaseDialogView, IUiButtonLinkedView
    {
        public UiButtonController CloseWindowButton;
        public UiButtonController SaveButton;
        public UiButtonController ErrorsButton;
        public UiButtonController OptionsButton;
        public UiButtonController ExitButton;
        public UiButtonController RespawnButton;

        /// <summary>
        /// Each button is handed this view so its clicks come back through ButtonClicked; a button
        /// left out here would not reach the dispatch below.
        /// </summary>
        protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            CloseWindowButton.Initialize(this);
            SaveButton.Initialize(this);
            ErrorsButton.Initialize(this);
            OptionsButton.Initialize(this);
            ExitButton.Initialize(this);
            RespawnButton.Initialize(this);
        }

        /// <summary>
        /// Buttons are matched by reference against the fields, so a button that matches none of
        /// them does nothing. Save closes the menu in this branch, while errors log and respawn
        /// close it inside their own helpers.
        /// </summary>
        public void ButtonClicked(UiButtonController button)
        {
            if (button == CloseWindowButton)
            {
                CloseWindow();
            }
            else if (button == ErrorsButton)
            {
                ShowErrorsLog();
            }
            else if (button == SaveButton)
            {
                SaveGame();
                CloseWindow();
            }
            else if (button == OptionsButton)
            {
                ShowOptionsDialog();
            }
            else if (button == ExitButton)
            {
                ShowExitGameDialog();
            }
            else if (button == RespawnButton)
            {
                RespawnPlayer();
            }
        }

        private void CloseWindow()
        {
            Close();
        }

        private void ShowErrorsLog()
        {
            DisplayManager.Instance.ShowDialogView("ErrorsLogPanel", null);
            Close();
        }
        private void SaveGame()
        {
            // The notification is published before the save message, and nothing here waits for or
            // checks the result of the save.
            UiEventsBroadcaster.Instance.Publish(UiEventType.ShowNotification, new UiShowNotificationMessage("ShowPlayerNotification", Localization.Get("ui-game_saved"), 1f));
            EventBus.Instance.Publish(Topic.SaveGame, new BaseEventBusMessage(Topic.SaveGame, "SaveGame", null));
        }

        private void ShowOptionsDialog()
        {
            DisplayManager.Instance.ShowDialogView("MainMenuOptionsDialog", null);
        }

        /// <summary>
        /// Confirm saves and quits; cancel leaves the game running with this menu open.
        /// </summary>
        private void ShowExitGameDialog()
        {
            // The confirm dialog receives these entries as its show parameters.
            var dialogParams = new Dictionary<string, object>
            {
                {"text", "ui-confirm_exit_game"},
                {"title", "ui-exit"},
                {"depth", 5002}
            };

            // The view registered as "ConfirmDialogView" must be a UiConfirmDialogView, because
            // the result of the as cast is used without a check.
            var dialog = DisplayManager.Instance.ShowDialogView("ConfirmDialogView", dialogParams);
            (dialog as UiConfirmDialogView).OnWindowClosedAction += OnExitGameDialogClosed;
        }

        private void OnExitGameDialogClosed(string closeParam)
        {
            // Only the exact string "confirm_button" leads to quitting; every other close
            // parameter leaves the game running.
            if (closeParam == "confirm_button")
            {
                ExitFromGame();
            }
        }

        private void ExitFromGame()
        {
            // The save message is published before Application.Quit is requested. Application.Quit
            // has no effect inside the Unity editor.
            EventBus.Instance.Publish(Topic.SaveGame, new BaseEventBusMessage(Topic.SaveGame, "SaveGame", null));
            Application.Quit();
        }

        private void RespawnPlayer()
        {
            // The respawn is requested first, then the menu closes so play can resume.
            EventBus.Instance.Publish(Topic.PlayerEvents, new BaseEventBusMessage(Topic.PlayerEvents, "Respawn", null));
            Close();
        }
        /// <summary>
        /// Press and release events are not used; this empty body only satisfies
        /// IUiButtonLinkedView.
        /// </summary>
        public void ButtonPressed(UiButtonController button, bool pressed)
        {

        }
    }
}
