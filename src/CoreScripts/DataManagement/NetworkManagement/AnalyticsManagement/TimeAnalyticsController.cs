/*
 * Counts total play time across sessions in SecondsPlayed. It restores the count from PlayerPrefs
 * in Initialize and saves it back about every 10 seconds. Each frame it checks whether the total
 * crossed one of the fixed milestones, from 30 seconds to 3 hours, and logs a GameTime event for
 * it. Nothing runs until Initialize supplies the analytics adapter.
 */
using UnityEngine;

namespace CoreScripts.DataManagement.NetworkManagement.AnalyticsManagement
{
	public class TimeAnalyticsController : MonoBehaviour
	{
		public float SecondsPlayed;

		private IAnalyticsAdapter _analytics;
		private bool _initialized;

		/// <summary>
		/// Countdown to the next PlayerPrefs save, reset to 10 after each save.
		/// </summary>
		private float _timeToSave = 10;


		public void Initialize(IAnalyticsAdapter analytics)
		{
			_analytics = analytics;
			// Without a saved key, the count starts from the field's current value.
			if (PlayerPrefs.HasKey("SecondsPlayed")) SecondsPlayed = PlayerPrefs.GetFloat("SecondsPlayed");
			_initialized = true;
		}

		private void Update()
		{
			// Stops Update before the adapter exists, since LogEvent would otherwise be called on
			// null.
			if (!_initialized) return;

			float oldSecPlayed = SecondsPlayed;
			SecondsPlayed += Time.deltaTime;

			// A milestone fires only on the frame the total moves from below it to at or above it.
			// Because the total is restored, a milestone passed in an earlier session is not
			// logged again. The else-if chain logs at most one milestone per frame; if one frame
			// jumps past two, only the lower one is logged.
			if      (oldSecPlayed < 30 && SecondsPlayed   >= 30)   _analytics.LogEvent("GameTime", "30 sec", "30 sec");
			else if (oldSecPlayed < 60 && SecondsPlayed   >= 60)   _analytics.LogEvent("GameTime", "60 sec", "60 sec");
			else if (oldSecPlayed < 120 && SecondsPlayed  >= 120)  _analytics.LogEvent("GameTime", "2 min", "2 min");
			else if (oldSecPlayed < 180 && SecondsPlayed  >= 180)  _analytics.LogEvent("GameTime", "3 min", "3 min");
			else if (oldSecPlayed < 300 && SecondsPlayed  >= 300)  _analytics.LogEvent("GameTime", "5 min", "5 min");
			else if (oldSecPlayed < 420 && SecondsPlayed  >= 420)  _analytics.LogEvent("GameTime", "7 min", "7 min");
			else if (oldSecPlayed < 600 && SecondsPlayed  >= 600)  _analytics.LogEvent("GameTime", "10 min", "10 min");
			else if (oldSecPlayed < 900 && SecondsPlayed  >= 900)  _analytics.LogEvent("GameTime", "15 min", "15 min");
			else if (oldSecPlayed < 1200 && SecondsPlayed >= 1200) _analytics.LogEvent("GameTime", "20 min", "20 min");
			else if (oldSecPlayed < 3600 && SecondsPlayed >= 3600) _analytics.LogEvent("GameTime", "60 min", "60 min");
			else if (oldSecPlayed < 7200 && SecondsPlayed >= 7200) _analytics.LogEvent("GameTime", "2 hours", "2 hours");
			else if (oldSecPlayed < 10800 && SecondsPlayed >= 10800) _analytics.LogEvent("GameTime", "3 hours", "3 hours");

			_timeToSave -= Time.deltaTime;

			// Play time since the last save is not stored until the countdown passes zero.
			if (_timeToSave < 0)
			{
				PlayerPrefs.SetFloat("SecondsPlayed", SecondsPlayed);
				PlayerPrefs.Save();
				_timeToSave = 10;
			}
		}
	}
}
