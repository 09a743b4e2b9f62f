/*
 * Shows the player's progress on the current work quest as a sprite fill amount. UpdateView reads
 * the fill from the player's current quest through the global world controller, so a current quest
 * must exist whenever it runs.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement;
using GameLogicScripts.GlobalWorldManagement;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi.CurrentWorkUi
{
  public class UiCurrentWorkProgressWidget : UiBaseWidgetView
  {
    [SerializeField] private UILabel _progressPercentageLabel;
    [SerializeField] private UISprite _progressFillAmountSprite;

    private WorkLocationController _workLocation;

    public void SetWorkLocation(WorkLocationController workLocation)
    {
      _workLocation = workLocation;
    }

    public void UpdateView()
    {
      _progressFillAmountSprite.fillAmount = GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerQuestManager.CurrentQuest.GetTotalProgress();
    }
  }
}
