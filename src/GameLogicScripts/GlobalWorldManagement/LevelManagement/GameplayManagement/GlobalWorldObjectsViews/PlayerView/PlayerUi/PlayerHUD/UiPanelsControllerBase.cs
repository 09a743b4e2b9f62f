/*
 * Base for UI controllers driven by their owner: ManualUpdate and ManualDestroy forward to
 * overridable hooks that do nothing by default.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
	public class UiPanelsControllerBase
	{
		public void ManualUpdate(float deltaTime)
		{
			OnManualUpdate(deltaTime);
		}

		protected virtual void OnManualUpdate(float deltaTime)
		{
		
		}

		public void ManualDestroy()
		{
			OnManualDestroy();
		}

		protected virtual void OnManualDestroy()
		{
		
		}
	}
}
