/*
 * Holds the single current weather event of a level, the shared rain object that follows the
 * player, and the sky's baseline light values. The constructor needs the sky controller found by
 * SkyTimeChangeController; without one it returns early and ManualUpdate does nothing. Each update
 * drops an event whose Status is Stopped and otherwise feeds it the smoothed day-cycle fraction.
 * It then moves the rain object above the player.
 */
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.SkyManagement.WeatherManagement
{
    /*happens for each day*/
    public class WeatherManager
    {
        private Transform _rainPlace;
        private BaseWeatherEvent _currentEvent;

        public float DayLightIntens;
        public float NightLightIntens;

        public WeatherManager(NatureAmbienceManager natureAmbienceManager)
        {
            SkyController = natureAmbienceManager.SkyTimeChangeController.SkyController;

            if (SkyController == null)
            {
                return;
            }

            // Captured before any rain, so rain events can lerp away from these values and restore
            // them.
            DayLightIntens = SkyController.Day.LightIntensity;
            NightLightIntens = SkyController.Night.LightIntensity;

            RainObject = AssetResourcesManager.InstantiateFromReference("Rain");
            _rainPlace = RainObject.transform;
            RainParticleSystem = RainObject.GetComponentInChildren<ParticleSystem>();

            // These match the default cloud constants in BaseWeatherEvent, which are the starting
            // point of the rain interpolation.
            SkyController.Clouds.Brightness = 1f;
            SkyController.Clouds.Coverage = 0.1f;
            SkyController.Clouds.Opacity = 0.2f;
            SkyController.Clouds.Size = 3f;

            // The rain object starts hidden; NormalRainWeatherEvent shows it in StartEvent.
            _rainPlace.gameObject.SetActive(false);

            LensFlare lensFlare = SkyController.gameObject.GetComponentInChildren<LensFlare>();
            if (lensFlare != null)
            {
                lensFlare.enabled = true;
            }
        }

        public TOD_Sky SkyController { get; private set; }

        public GameObject RainObject { get; private set; }

        public ParticleSystem RainParticleSystem { get; private set; }


        public void ManualUpdate(float deltaTime)
        {
            if (SkyController == null)
            {
                return;
            }

            if (_currentEvent != null)
            {
                // A stopped event is cleared on the next update after it stops and gets no further
                // update.
                if (_currentEvent.Status == WeatherStatus.Stopped)
                {
                    _currentEvent = null;
                }
                else
                {
                    _currentEvent.ManualUpdate(GameTimeController.Instance.GetDayNightCycleSmoothPercent());
                }
            }

            Vector3 playerPos = GlobalWorldController.Instance.EntityManager.PlayerController.LocalPosition;
            // Keeps the rain volume 15 units above the player so it moves with them.
            playerPos.y += 15;
            _rainPlace.position = playerPos;
        }

        public void AddWeatherEvent(BaseWeatherEvent weatherEvent)
        {
            // Only one event is held, and a new one replaces the current reference.
            _currentEvent = weatherEvent;
        }

        public void ManualDestroy()
        {
            // Stops the rain loop directly on the sound manager in case an event is still playing
            // it.
            CoreScripts.SoundManagement.SoundManager.Instance.StopAtmosphere("rain_looped", 0f);
            Object.Destroy(RainObject);
        }
    }
}
