namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.EnvironmentManagement
{
	using Cars;

	using UnityEngine;

	/// <summary>
	/// Environment simulation controller
	/// </summary>
	public class EnvironmentManager : MonoBehaviour
	{
		/// <summary>
		/// Cars simulation manager tool
		/// </summary>
		public CarsSimulationManager CarsSimulationManager{ get; private set; }

		/// <summary>
		/// Initializes the environment simulation manager.
		/// </summary>
		public void Initialize()
		{
			//cars
			CarsSimulationManager = new CarsSimulationManager();
			// Must run before ManualUpdate, which dereferences the cars manager.
			CarsSimulationManager.Initialize();
		}

		/// <summary>
		/// Manual update from level
		/// </summary>
		/// <param name="deltaTime">Delta time</param>
		public void ManualUpdate(float deltaTime)
		{
			//Cars
			CarsSimulationManager.ManualUpdate(deltaTime);
		}

		/// <summary>
		/// Manual destroy for environment manager
		/// </summary>
		public void ManualDestroy()
		{
			CarsSimulationManager.ManualDestroy();
			CarsSimulationManager = null;
		}
	}
}
