/*
 * Drives one pooled car along a CarPath's points at a fixed speed, turning toward the next point
 * on the ground plane. SetPath must run before ManualUpdate, and when the last point is reached
 * the car reports back to its CarsSimulationManager.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.EnvironmentManagement.Cars
{
	using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;

	using UnityEngine;

	/// <summary>
	/// Single car controller
	/// </summary>
	public class CarController : MonoBehaviour, ObjectPooling.IPoolObject
	{
		private Transform _cachedTransform;
		private CarsSimulationManager _manager;

		private CarPath _currentPath;
		private int _currentPathIndex;

		/// <summary>
		/// Distance per second, since it is scaled by deltaTime each update.
		/// </summary>
		private const float Speed = 7.5f;
		
		
		/// <summary>
		/// Unity awake method
		/// </summary>
		private void Awake()
		{
			_cachedTransform = transform;
		}

		/// <summary>
		/// Initializes
		/// </summary>
		public void Initialize(CarsSimulationManager manager)
		{
			_manager = manager;
		}
		

		public void ManualUpdate(float deltaTime)
		{
			var positionDir = _currentPath.Points[_currentPathIndex + 1].position - _cachedTransform.position;
			// Flattening the direction keeps the car upright and turning only around the vertical
			// axis.
			positionDir.y = 0;
			_cachedTransform.rotation = Quaternion.RotateTowards(
				_cachedTransform.rotation,
				Quaternion.LookRotation(positionDir),
				deltaTime * 90);

			//move
			_cachedTransform.position += _cachedTransform.forward * deltaTime * Speed;

			// Squared distance is compared, so the waypoint counts as reached within 3 units (3*3
			// = 9).
			if (positionDir.sqrMagnitude < 3 * 3)
			{
				// At index Length-2 the target is the last point, e.g. with 4 points, index 2
				// targets point 3, so the path ends.
				if (_currentPathIndex == _currentPath.Points.Length - 2)
					_manager.OnPathEnd(this);
				else
					_currentPathIndex++;
			}
		}

		public void SetPath(CarPath path)
		{
			_currentPath = path;
			_currentPathIndex = 0;
			_cachedTransform.position = path.Points[0].position;
			// Faces the car along the first segment so it starts already pointing at its first
			// target.
			_cachedTransform.forward = path.Points[1].position - path.Points[0].position;
		}

		#region Pool interface

		public void OnObjectPulled(){}

		public void OnObjectGetFromPull() {}

		#endregion

		public Transform GetCachedTransform()
		{
			return _cachedTransform;
		}
	}
}
