/*
 * Shows the icon and localized description of a work location's template. SetWorkLocation stores
 * the location and redraws at once, so it must not be given null.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using UnityEngine;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi.CurrentWorkUi
{
  public class UiCurrentWorkDescriptionWidget : UiBaseWidgetView
  {
    [SerializeField] private UISprite _workLocationIcon;
    [SerializeField] private UILabel _workLocationDescriptionLabel;

    private WorkLocationController _workLocation;

    protected override void OnInitialize()
    {
      // ignored
    }

    public void SetWorkLocation(WorkLocationController workLocation)
    {
      _workLocation = workLocation;

      UpdateView();
    }

    private void UpdateView()
    {
      GameHelper.SetSprite(_workLocationIcon, _workLocation.GetTemplate().IconName);
      // The resize comes after the sprite swap, so GameHelper sizes the new sprite, using the
      // values 280 and 500.
      GameHelper.SetSpriteSizeByHeight(_workLocationIcon, 280, 500);
      _workLocationDescriptionLabel.text = Localization.Get(_workLocation.GetTemplate().LocalizedDescription);
    }
  }
}
