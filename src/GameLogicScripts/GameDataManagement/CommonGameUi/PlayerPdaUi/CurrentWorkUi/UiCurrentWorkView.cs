/*
 * PDA panel for the player's current job. It links the leave-work button to itself, initializes
 * its description and progress widgets, and passes the work location to both. UpdateView refreshes
 * only the progress widget. Leaving work sends the player straight to their first owned house when
 * no quest is running. Otherwise it opens a confirmation dialog, and the dialog's close result
 * decides whether the quest ends first.
 */
using System.Collections.Generic;
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.RealtyManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement;
using GameLogicScripts.GlobalWorldManagement;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi.CurrentWorkUi
{
  public class UiCurrentWorkView : UiBaseWidgetView, IUiButtonLinkedView
  {
    [SerializeField] private UILabel _titleLabel;
    [SerializeField] private UiCurrentWorkDescriptionWidget _workDescriptionWidget;
    [SerializeField] private UiCurrentWorkProgressWidget _workProgressWidget;
    [SerializeField] private UiButtonController _leaveWorkButton;

    private WorkLocationController _workLocation;

    protected override void OnInitialize()
    {
      // Registering this view with the button routes its clicks to ButtonClicked below.
      _leaveWorkButton.Initialize(this);

      _workDescriptionWidget.Initialize();
      _workProgressWidget.Initialize();
    }
    
    public void SetWorkLocation(WorkLocationController workLocation)
    {
      _workLocation = workLocation;

      _titleLabel.text = Localization.Get(_workLocation.GetTemplate().LocalizedName);
      _workDescriptionWidget.SetWorkLocation(_workLocation);
      _workProgressWidget.SetWorkLocation(_workLocation);
    }

    public void UpdateView()
    {
      _workProgressWidget.UpdateView();
    }

    public void ButtonClicked(UiButtonController button)
    {
      if (button == _leaveWorkButton)
        OnLeaveWorkClicked();
    }

    public void ButtonPressed(UiButtonController button, bool pressed)
    {
      // ignored
    }

    private void OnLeaveWorkClicked()
    {
      // With no quest running there is nothing to end, so the player is sent home without a
      // dialog.
      WorkQuest quest = GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerQuestManager.CurrentQuest;
      
      if (quest == null)
        GoToFirstAvailableHouse();
      else
      {
        Dictionary<string, object> showParams = new Dictionary<string, object>
        {
          {"depth", 5005},
        };

        UiLeavingWorkDialogView view = DisplayManager.Instance.ShowDialogView("LeavingWorkDialogView", showParams) as UiLeavingWorkDialogView;
        // Ending the quest and travelling wait until the dialog reports how it closed.
        view.OnWindowClosedAction += OnLeavingWorkDialogClosed;
      }
    }

    private void OnLeavingWorkDialogClosed(string closeParam)
    {
      // Only the "leave_work" result ends the quest and travels; any other close result keeps the
      // player at work.
      if (closeParam == "leave_work")
      {
        GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerQuestManager.EndCurrentQuest();
        GoToFirstAvailableHouse();
      }
    }

    /// <summary>
    /// Walks the player's houses in list order and sends the player to the first one they own. If
    /// they own none, nothing happens.
    /// </summary>
    private void GoToFirstAvailableHouse()
    {
      PlayerRealtyController playerRealtyController = GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerRealtyController;
      List<RealtyHouseController> allHouses = playerRealtyController.GetAllHouses();

      foreach (RealtyHouseController house in allHouses)
      {
        if (house.IsPlayerOwner())
        {
          playerRealtyController.GoToHouse(house);

          break;
        }
      }
    }
  }
}
