/*
 * Panel that exposes a screen-effects controller for other code to trigger.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi
{
	public class UiScreenEffectsPanel : UiBasePanelView
	{
		public UiScreenEffectsController UiScreenEffects;
	}
}
