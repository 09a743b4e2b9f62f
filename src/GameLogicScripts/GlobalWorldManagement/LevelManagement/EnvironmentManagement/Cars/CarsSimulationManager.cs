/*
 * Runs the background car traffic, with at most one car driving at a time. While no car exists, a
 * timer counts down and on each expiry there is a chance to spawn a car from the object pool onto
 * a random scene CarPath. While a car exists, updates go only to that car and the timer is frozen
 * until OnPathEnd returns it to the pool. Initialize must be called first; if the scene has no
 * CarPath, ManualUpdate does nothing.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.EnvironmentManagement.Cars
{
	using System.Collections.Generic;

	using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;

	using UnityEngine;

	/// <summary>
	/// Cars simulation manager
	/// </summary>
	public class CarsSimulationManager
	{
		private List<CarPath> _availablePaths;
		
		private float _timer;

		private string _currentCarPrefabName;
		private CarController _currentCarController;
		
		
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public void Initialize()
		{
			_availablePaths = new List<CarPath>(Object.FindObjectsOfType<CarPath>());
			// The int overload excludes the maximum, so the delay is a whole number from 5 to 9
			// seconds.
			_timer = Random.Range(5, 10);
			
			_initialized = _availablePaths.Count > 0;
		}
		
		private bool _initialized;
		
		/// <summary>
		/// Manual update from manager
		/// </summary>
		public void ManualUpdate(float deltaTime)
		{
			if(!_initialized)
				return;

			// The spawn timer does not advance while a car is driving.
			if (_currentCarController != null)
			{
				_currentCarController.ManualUpdate(deltaTime);
				return;
			}
			
			_timer -= deltaTime;

			if (_timer <= 0)
			{
				_timer = Random.Range(5, 10);
				RollSpawnCarEvent();
			}

		}

		/// <summary>
		/// Manual destroy for environment cars controller
		/// </summary>
		public void ManualDestroy()
		{
			_currentCarController = null;
			_availablePaths = null;
		}

		public void OnPathEnd(CarController carController)
		{
			// Pushes the stored current car, which is the caller since only one car exists at a
			// time.
			PushModelToPull(_currentCarController);
			_currentCarController = null;
		}

		private void RollSpawnCarEvent()
		{
			// Range(0, 100) yields 0..99, so 30 of 100 values spawn a car: a 30% chance per timer
			// expiry.
			if (Random.Range(0, 100) < 30)
			{
				//spawn car on path
				_currentCarController = GetCarController();
				var path = _availablePaths[Random.Range(0, _availablePaths.Count)];
				_currentCarController.SetPath(path);
			}
		}
		
		#region car pull

		/// <summary>
		/// Gets the model controller.
		/// </summary>
		/// <returns>The model controller.</returns>
		private CarController GetCarController()
		{
			// The chosen prefab name is kept so the car can later be pushed back under the same
			// pool key.
			_currentCarPrefabName = Random.value < 0.5f ? "CarGrayPrefab" : "CarRedPrefab";
			var getFromPool = LevelManager.Instance.ObjectPoolController.Pop(_currentCarPrefabName) as CarController;

			// Initialize runs only for newly instantiated cars; a car taken from the pool keeps
			// the manager set when it was created.
			if (getFromPool == null)
			{
				var go = AssetResourcesManager.InstantiateFromReferenceScaleSaving(_currentCarPrefabName, null);
				getFromPool = go.GetComponent<CarController>();
				
				getFromPool.Initialize(this);
				getFromPool.OnObjectGetFromPull();
			}

			return getFromPool;
		}
		
		/// <summary>
		/// Puts the model to pull.
		/// </summary>
		/// <param name="carController">The model view.</param>
		private void PushModelToPull(CarController carController)
		{
			LevelManager.Instance.ObjectPoolController.Push(_currentCarPrefabName, carController, false);
		}

		#endregion
	}
}
