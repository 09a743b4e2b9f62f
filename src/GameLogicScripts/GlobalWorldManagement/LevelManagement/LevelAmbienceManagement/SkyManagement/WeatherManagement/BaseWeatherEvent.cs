/*
 * Base for timed weather whose strength ramps up, holds and ramps down within the game day.
 * Initialize converts minute durations to fractions of a day and takes the sky, rain object and
 * particle system from the level's weather manager. ManualUpdate moves Status from None to
 * Starting when the day fraction enters the window and to Stopped once it passes the end, calling
 * StartEvent and StopEvent once each. In between it passes GetPower's strength from 0 to 1 to
 * UpdateStateData for subclasses.
 */
using CoreScripts;
using GameLogicScripts.GameDataManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.SkyManagement.WeatherManagement
{
    /* starting time, lasting time, ending time*/
    public class BaseWeatherEvent
    {
        public WeatherStatus Status;

        protected GameObject RainObject;
        protected ParticleSystem RainParticleSystem;

        protected GameManager GameManager;
        protected LevelAmbienceManager LevelAmbienceManager;
        protected TOD_Sky SkyController;

        protected float StartDayTime;
        protected float EndDayTime;
        protected float StartTime;
        protected float ProcessTime;
        protected float EndTime;

        protected const float DefaultCloudsBrightness = 1f;
        protected const float DefaultCloudsCoverage = 0.1f;
        protected const float DefaultCloudsOpacity = 0.2f;
        protected const float DefaultCloudsSize = 3f;

        /// <summary>
        /// Must run while LevelManager's ambience, nature and weather managers exist, since it
        /// dereferences each of them.
        /// </summary>
        public void Initialize(float startDayTimeValue, int startInGameMinutes, int processInGameMinutes,
            int endInGameMinutes)
        {
            GameManager = GameManager.Instance;
            LevelAmbienceManager = LevelManager.Instance.LevelAmbienceManager;
            SkyController = LevelAmbienceManager.NatureAmbienceManager.WeatherManager.SkyController;
            RainParticleSystem = LevelAmbienceManager.NatureAmbienceManager.WeatherManager.RainParticleSystem;
            RainObject = LevelAmbienceManager.NatureAmbienceManager.WeatherManager.RainObject;

            StartDayTime = startDayTimeValue;
            // Example: a start of 0.3 with 30, 60 and 30 minutes gives phases of about 0.0208,
            // 0.0417 and 0.0208 of a day and an end near 0.3833.
            StartTime = startInGameMinutes / 1440f; /*( 60*24) start */
            ProcessTime = processInGameMinutes / 1440f; /*( 60*24) lasting */
            EndTime = endInGameMinutes / 1440f; /*( 60*24) end */
            EndDayTime = StartDayTime + StartTime + ProcessTime + EndTime;
            Status = WeatherStatus.None;
        }

        /* dayTimeValue to (0, 1) */
        public virtual void ManualUpdate(float dayTimeValue)
        {
            /* not active */
            if (dayTimeValue < StartDayTime)
            {
                return;
            }

            /* inactive after, WeatherManager clears this data */
            if (dayTimeValue > EndDayTime)
            {
                // The guard lets StopEvent run once; later calls return here until WeatherManager
                // drops the stopped event.
                if (Status != WeatherStatus.Stopped)
                {
                    StopEvent();
                }

                return;
            }

            if (Status == WeatherStatus.None)
            {
                StartEvent();
            }

            // UpdateStateData also runs on the same call in which StartEvent fires.
            float power = GetPower(dayTimeValue);

            UpdateStateData(power);
        }

        protected float GetPower(float dayTimeValue)
        {
            float delta = dayTimeValue - StartDayTime;

            /* first phase, 0 to 1*/
            if (delta < StartTime)
            {
                // Continuing the example, day fraction 0.3104 is halfway through ramp-up and gives
                // 0.5. Between about 0.3208 and 0.3625 the power is 1, and then it falls to 0 at
                // 0.3833.
                return delta / StartTime;
            }

            /* second phase, all restricted to 1*/
            if (delta < StartTime + ProcessTime)
            {
                return 1;
            }

            /* third phase, 1 to 0*/
            return 1 - (delta - (StartTime + ProcessTime)) / EndTime;
        }

        protected virtual void UpdateStateData(float power)
        {
        }

        protected virtual void StartEvent()
        {
            Status = WeatherStatus.Starting;
        }

        protected virtual void StopEvent()
        {
            Status = WeatherStatus.Stopped;
        }
    }
}
