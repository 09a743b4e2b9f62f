/*
 * Implements IAnalyticsAdapter with Unity Analytics custom events. Sessions and screens become
 * fixed-name events, and LogEvent sends the category as the event name, with the action, label and
 * value as parameters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace CoreScripts.DataManagement.NetworkManagement.AnalyticsManagement
{
	public class UnityAnalyticsAdapter : MonoBehaviour, IAnalyticsAdapter
	{
		public bool PrepareAnalyticsSystem()
		{
			// Needs no setup, so it always reports ready.
			return true;
		}

		public void StartSession() { Analytics.CustomEvent("start_session"); }

		public void LogScreen(string screen)
		{
			var param = new Dictionary<string, object> { { "screen_name", screen } };
			Analytics.CustomEvent("screen_view", param);
		}

		public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 1)
		{
			var param = new Dictionary<string, object> { { "eventAction", eventAction }, { "eventLabel", eventLabel }, { "value", value } };
			Analytics.CustomEvent(eventCategory, param);
		}
	}
}
