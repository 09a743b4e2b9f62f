/*
 * Input command that shows IngameShopPanel directly through the display manager, ignoring its
 * data.
 */
using CoreScripts.DisplayManagement;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	internal class OpenShopCommand : BaseCommand
	{
		public override void Run(object data = null)
		{
			DisplayManager.Instance.ShowPanelView("IngameShopPanel", null, false);
		}
	}
}
