using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalMapPlaceManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;

using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement
{
	/// <summary>
	/// Game world controller for game logic and inheritable objects
	/// </summary>
	public class GlobalWorldController : MonoBehaviour
	{
		#region references

		private MainGameLogicManager _gameLogicManager;

		#endregion

		/// <summary>
		/// Ambience controller
		/// </summary>
		public GlobalAmbienceManager GlobalAmbienceManager { get; private set; }

		/// <summary>
		/// Level controller and Level system
		/// </summary>
		public LevelManager LevelManager { get; private set; }

		/// <summary>
		/// Entity and corpses managers
		/// </summary>
		public GlobalEntityManager EntityManager { get; private set; }

		/// <summary>
		/// Map places
		/// </summary>
		public GameLocationsManager GameLocationManager { get; private set; }

		/// <summary>
		/// Instance of global world controller
		/// </summary>
		public static GlobalWorldController Instance { get; private set; }
		

		/// <summary>
		/// Initializes the controller with its references
		/// </summary>
		/// <param name="gameLogicManager">The game logic manager.</param>
		public void Initialize(MainGameLogicManager gameLogicManager)
		{
			_gameLogicManager = gameLogicManager;
			// Managers are created first. LevelManager.Initialize then runs before Instance is
			// assigned, so code reached from it cannot rely on Instance pointing at this
			// controller.
			GlobalAmbienceManager = new GlobalAmbienceManager();
			EntityManager = new GlobalEntityManager(this);
			GameLocationManager = new GameLocationsManager(_gameLogicManager);

			LevelManager = gameObject.AddComponent<LevelManager>();
			LevelManager.Initialize(this);

			Instance = this;

			// Set last so that ManualUpdate does nothing until every manager exists.
			_initialized = true;
		}

		/// <summary>
		/// Loads state from saved data
		/// </summary>
		public void LoadWorldState()
		{
			//Load saved states
			GlobalAmbienceManager.RestoreFromSaveModel();
			EntityManager.RestoreFromSaveData();
		}

		private bool _initialized; 
	
		/// <summary>
		/// Manual update for the world
		/// </summary>
		/// <param name="deltaTime">Delta time since last update</param>
		public void ManualUpdate(float deltaTime)
		{
			if (!_initialized)
				return;
			
			// Per-frame update order is level, then ambience, then entities.
			LevelManager.ManualUpdate(deltaTime);
			GlobalAmbienceManager.ManualUpdate(deltaTime);
			EntityManager.ManualUpdate(deltaTime);
		}

		/// <summary>
		/// Gets the position of the current player.
		/// </summary>
		/// <returns>The position.</returns>
		public GameLocation GetCurrentPlayerLocation()
		{
			// Depends on the entity manager having a player controller.
			return EntityManager.PlayerController.CurrentLocation;
		}
	}
}
