/*
 * Runs the in-game clock. It advances a cycle time by each frame's delta and wraps full cycles
 * into days and days into a year. From that it derives hours, minutes, month data and the day
 * phase, and publishes an event when the phase changes. Cycle length, year length and months come
 * from a references JSON. The expected order is: construct, then SetNewGameSettings or
 * RestoreFromSaveModel, then ManualUpdate every frame. A restore also adds the real seconds that
 * passed since the saved logout.
 */
using System;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement
{
    public class GameTimeController
    {
        /// <summary>
        /// Only the first instance sets this. Later constructions log an error and leave it
        /// pointing at the first instance.
        /// </summary>
        public static GameTimeController Instance { get; private set; }

        public int TimeBetweenLastLogoutAndLogin { get; private set; }
        public int Hours { get; private set; }
        public int Minutes { get; private set; }
        public int MonthDay { get; private set; }
        public string MonthName { get; private set; }
        public float DayTemp { get; private set; }
        public float NightTemp { get; private set; }
        
        /// <summary>
        /// Starts at None, which GetCurrentDayState(float) never returns, so the first IncTime call
        /// always publishes a state event.
        /// </summary>
        private DayState _currentDayState;
        private MonthData _currentMonthData;
        private GameWorldTimeData _gameWorldTimeData;
        /// <summary>
        /// Stays false on any instance created after the first. On such an instance UpdateDayData
        /// does nothing and the month fields stay unset.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Тек время в пределах цикла дня и ночи
        /// </summary>
        private float _currentCycleTime = 530f;

        /// <summary>
        /// Полный цикл (день + ночь)
        /// </summary>
        private float _fullCycleTime = 1200;

        /// <summary>
        /// Текущий день в игре
        /// </summary>
        private int _currentDay = 122;

        /// <summary>
        /// Количество дней в году
        /// </summary>
        private int _daysInYear = 365;

        public GameTimeController()
        {
            // Configuration is read before the singleton check, so even a rejected second instance
            // holds the cycle length and year length.
            _gameWorldTimeData = new GameWorldTimeData(new JSONObject(ReferencesManager.Instance.GetReference(ReferencesNames.GameWorldTimeData)));
            _fullCycleTime = _gameWorldTimeData.CommonGameCycleTime;
            _daysInYear = _gameWorldTimeData.DaysInYear;

            if (Instance != null)
            {
                Debug.LogError("Attempt of creating secong Game Time Controller");
                return;
            }

            Instance = this;
            _initialized = true;
        }

        private void InitializeDefaultSettings()
        {
            _currentCycleTime = _gameWorldTimeData.StartGameCycleTime;
            _currentDay = _gameWorldTimeData.StartGameDay;
        }

        public void ManualUpdate(float deltaTime)
        {
            IncTime(deltaTime);
        }

        private void IncTime(float deltaTime)
        {
            _currentCycleTime += deltaTime;
            // Crossing the cycle length starts a new day and carries the overshoot over: with a
            // 1200 cycle, 1190 plus 20 becomes 10 on the next day. A day number past _daysInYear
            // goes back to 0.
            if (_currentCycleTime > _fullCycleTime)
            {
                _currentCycleTime -= _fullCycleTime;
                _currentDay++;
                if (_currentDay > _daysInYear)
                {
                    _currentDay = 0;
                }
                UpdateDayData();
            }

            // The cycle fraction maps straight onto a 24-hour clock: 900 of 1200 is 0.75, which
            // gives Hours 18 and Minutes 1080 - 1080 = 0.
            float smoothPercent = _currentCycleTime / _fullCycleTime;
            Hours = Mathf.FloorToInt(smoothPercent * 24);
            Minutes = Mathf.FloorToInt(smoothPercent * 24 * 60) - (Hours * 60);

            DayState dayState = GetCurrentDayState(smoothPercent);
            if (_currentDayState != dayState)
            {
                _currentDayState = dayState;

                // Subscribers get the month data, phase and day number only when the phase
                // changes, not every frame.
                EventBus.Instance.Publish(Topic.GameTimeStateUpdate,new GameTimeStateUpdateMessage(_currentMonthData,_currentDayState,_currentDay));
            }
        }

        public DayState GetCurrentDayState()
        {
            return _currentDayState;
        }

        /// <summary>
        /// Returns 0 at the start of a cycle and approaches 1 at its end. GameTemperatureController
        /// reads it to blend temperatures.
        /// </summary>
        public float GetDayNightCycleSmoothPercent()
        {
            return _currentCycleTime / _fullCycleTime;
        }

        public MonthData GetCurrentMonthData()
        {
            return _currentMonthData;
        }

        public float GetCurrentCycleTime()
        {
            return _currentCycleTime;
        }

        public float GetFullCycleTime()
        {
            return _fullCycleTime;
        }

        public int GetCurrentGameDay()
        {
            return _currentDay;
        }

        public void SetCurrentGameDay(int day)
        {
            _currentDay = day;
        }

        public void SetCurrentCycleTime(float time)
        {
            _currentCycleTime = time;
        }

        /// <summary>
        /// This is the new-game path: it loads the configured start values, then resolves month
        /// data. Call it after construction and before the first ManualUpdate so the month fields
        /// are filled.
        /// </summary>
        public void SetNewGameSettings()
        {
            InitializeDefaultSettings();
            UpdateDayData();
        }

        public void RestoreFromSaveModel(GlobalAmbienceSaveModel ambienceSaveModel)
        {
            SetCurrentGameDay(ambienceSaveModel.CurrentGameDay);
            SetCurrentCycleTime(ambienceSaveModel.CurrentCycleTime);
            // Real seconds since the saved logout are added as cycle time one to one, the same
            // unit as the deltaTime IncTime adds, so the clock keeps running while the game is
            // closed.
            TimeBetweenLastLogoutAndLogin = (int)DateTime.Now.Subtract(ambienceSaveModel.LogoutTs).TotalSeconds;
            AddRealTimeSeconds(TimeBetweenLastLogoutAndLogin);
        }
        
        public void AddRealTimeSeconds(int seconds)
        {
            // Converts to a fractional day count and splits it back. With day 10, cycle 600 and a
            // 1200 cycle, 300 seconds gives 10.75, so day 10 and cycle 900. 1800 seconds gives
            // 12.0, so day 12 and cycle 0. The modulo keeps the day in 0 to _daysInYear - 1.
            float dayFloatTime = _currentDay + (_currentCycleTime + seconds) / _fullCycleTime;
            _currentDay = Mathf.FloorToInt(dayFloatTime) % _daysInYear;
            _currentCycleTime = _fullCycleTime * (dayFloatTime % 1f);
            UpdateDayData();
        }

        public void AddGameHour(float hourCount)
        {
            // A game hour is 1/24 of the cycle, so with a 1200 cycle two hours add 100.
            _currentCycleTime += hourCount * _fullCycleTime / 24;
            float dayFloatTime = _currentDay +_currentCycleTime / _fullCycleTime;
            _currentDay = Mathf.FloorToInt(dayFloatTime) % _daysInYear;
            _currentCycleTime = _fullCycleTime * (dayFloatTime % 1f);
            // Month data is refreshed only when the fractional day count is above 0.
            if (dayFloatTime > 0)
            {
                UpdateDayData();
            }
        }
        
        private void UpdateDayData()
        {
            if(!_initialized)
                return;

            // The first month whose inclusive StartDay to EndDay range holds the day wins. If no
            // month matches, the month fields keep their earlier values. MonthDay counts from 1:
            // StartDay 31 and day 35 give 5.
            foreach (MonthData monthData in _gameWorldTimeData.MonthsData)
            {
                if (_currentDay >= monthData.StartDay && _currentDay <= monthData.EndDay)
                {
                    _currentMonthData = monthData;
                    MonthName = monthData.Name;
                    MonthDay = _currentDay - monthData.StartDay + 1;
                    DayTemp = monthData.DayTemp;
                    NightTemp = monthData.NightTemp;
                    return;
                }
            }
        }

        /// <summary>
        /// Maps the cycle fraction to a phase: below 0.25 is Night (hours 0 to 5), below 0.5 is
        /// Morning (6 to 11), below 0.875 is Day (12 to 20), and anything else is Evening (21 to
        /// 23).
        /// </summary>
        private DayState GetCurrentDayState(float interpolValue)
        {
            if (interpolValue < 0.25f)
                return DayState.Night;

            if (interpolValue < 0.5f)
                return DayState.Morning;

            if (interpolValue < 0.875f)
                return DayState.Day;

            return DayState.Evening;
        }

        public enum DayState {None,Morning,Day,Evening,Night}
    }
}
