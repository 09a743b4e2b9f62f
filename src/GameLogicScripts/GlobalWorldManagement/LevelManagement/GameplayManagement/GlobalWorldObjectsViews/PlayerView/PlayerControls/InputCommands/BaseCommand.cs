namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	/// <summary>
	/// Base command for player Input Handlers
	/// </summary>
	public abstract class BaseCommand
	{
		/// <summary>
		/// Run methods to be overwriten
		/// </summary>
		/// <param name="data">Input data</param>
		public virtual void Run(object data = null)
		{
		}
	}
}
