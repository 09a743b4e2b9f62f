/*
 * Computes the current temperature at most once every three seconds of update time. The result is
 * the calendar value blended between the current month's day and night temperatures by cycle
 * position, plus the level's own temperature while a local level is active. The widget reads the
 * cached result through GetCurrentTemperature.
 */
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.TemperatureManagement
{
    public class GameTemperatureController
    {
        private GameTimeController _gameTimeController;
        private int _currentTemperature;
        private int _calendarTemperature;
        private int _islandTemperature;

        /// <summary>
        /// Starts at 0, so the first ManualUpdate computes a temperature at once.
        /// </summary>
        private float _timer = 0f;
        private float _updateTimeout = 3f;
        
        public GameTemperatureController(GameTimeController gameTimeController)
        {
            _gameTimeController = gameTimeController;
        }

        public int GetCurrentTemperature()
        {
            return _currentTemperature;
        }

        public void ManualUpdate(float delta)
        {
            // Worked example: with timer 0 and delta 0.02, the timer drops to -0.02, so the
            // temperature updates and the timer resets to 3. About 150 such frames then pass
            // before the next update.
            if (_timer >= 0)
            {
                _timer -= delta;

                if (_timer <= 0)
                {
                    UpdateTemperature();
                    _timer = _updateTimeout;
                }
            }
        }
        
        private void UpdateTemperature()
        {
            _calendarTemperature = GetCalendarTemperature();
            _islandTemperature = GetIslandTemperature();
            // Outside the local level state the level part is 0, so only the calendar value
            // counts.
            _currentTemperature = _calendarTemperature + _islandTemperature;
        }
        
        private int GetIslandTemperature()
        {
            if (MainGameLogicManager.Instance.GetCurrentGameState() == GameState.GameLogicLocalLevelState)
            {
                return LevelManager.Instance.LevelAmbienceManager.NatureAmbienceManager.LevelTemperatureController.GetCurrentTemperature();
            }
            return 0;
        }

        private int GetCalendarTemperature()
        {
            // Measures distance from mid-cycle on a 0 to 1 scale: fraction 0.5 gives 0 (day
            // temperature) and 0 or 1 gives 1 (night temperature). With DayTemp 20, NightTemp 10
            // and fraction 0.75, the weight is 0.5 and the result is 15. The int cast truncates
            // any fraction.
            var dayNightPercent = Mathf.Abs((_gameTimeController.GetDayNightCycleSmoothPercent() - 0.5f) * 2f);
            return (int)Mathf.Lerp(_gameTimeController.DayTemp, _gameTimeController.NightTemp, dayNightPercent);
        }
    }
}
