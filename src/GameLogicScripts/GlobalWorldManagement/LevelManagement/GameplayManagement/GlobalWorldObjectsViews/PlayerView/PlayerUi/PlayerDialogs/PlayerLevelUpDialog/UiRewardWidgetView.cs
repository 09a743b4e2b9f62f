/*
 * Shows one reward in a widget: the count as label text and the icon sprite set by name through
 * GameHelper.SetSprite; both serialized references must be assigned in the inspector.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerDialogs.PlayerLevelUpDialog
{
	public class UiRewardWidgetView : UiBaseWidgetView
	{
		[SerializeField] private UILabel _countLabel;
		[SerializeField] private UISprite _icon;

		public void ShowItem(string itemIcon, int count)
		{
			_countLabel.text = count.ToString();
			GameHelper.SetSprite(_icon, itemIcon);
		}

	}
}
