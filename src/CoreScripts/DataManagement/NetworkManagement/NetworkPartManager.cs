/*
 * Sets up analytics by adding a UnityAnalyticsAdapter to its own game object and exposing it as
 * Analytics; a session starts only if the adapter reports it is prepared.
 */
using CoreScripts.DataManagement.NetworkManagement.AnalyticsManagement;
using UnityEngine;

namespace CoreScripts.DataManagement.NetworkManagement
{
	public class NetworkPartManager : MonoBehaviour
	{
		public IAnalyticsAdapter Analytics { get; private set; }

		public void Initialize()
		{
			StartAnalytics();
		}

		private void StartAnalytics()
		{
			Analytics = gameObject.AddComponent<UnityAnalyticsAdapter>();

			bool analyticsPrepared = Analytics.PrepareAnalyticsSystem();
			if (analyticsPrepared) Analytics.StartSession();
		}
	}
}
