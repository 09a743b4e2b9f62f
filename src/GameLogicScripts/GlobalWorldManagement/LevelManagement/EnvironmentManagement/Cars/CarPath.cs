namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.EnvironmentManagement.Cars
{
	using UnityEngine;

	/// <summary>
	/// Single car path
	/// </summary>
	public class CarPath : MonoBehaviour
	{
		/// <summary>
		/// Order defines the route a car drives, from the first point to the last. At least two
		/// points are required.
		/// </summary>
		public Transform[] Points;
	}
}
