/*
 * Rain weather that scales particles, clouds, rain sound and sky light with the event's strength
 * and adds lightning flashes while it is at full strength. StartEvent turns on the rain object and
 * emission, records a reduced target light and starts the looped rain sound silent.
 * UpdateStateData then interpolates everything from default to rain values by power, and StopEvent
 * switches the visuals off and stops the sound. Flashes run as a coroutine on LevelManager because
 * this class is not a MonoBehaviour.
 */
using System.Collections;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.SkyManagement.WeatherManagement
{
    public class NormalRainWeatherEvent : BaseWeatherEvent
    {
        protected const float RainCloudsBrightness = 0.4f;
        protected const float RainCloudsCoverage = 0.9f;
        protected const float RainCloudsOpacity = 1f;
        protected const float RainCloudsSize = 6f;
        private float _startLightIntens;
        private float _rainLightIntens;
        private Coroutine _flashCoroutine;

        /// <summary>
        /// Peak emission rate; power 0.5 gives 12.5.
        /// </summary>
        private readonly int _rateOverTimeMultiplier = 25;
        /// <summary>
        /// Seconds of full strength before the first flash; later gaps are drawn from 10 to 30
        /// seconds.
        /// </summary>
        private float _flashTimer = 5;

        protected override void UpdateStateData(float power)
        {
            base.UpdateStateData(power);

            ParticleSystem.EmissionModule emission = RainParticleSystem.emission;
            emission.rateOverTimeMultiplier = _rateOverTimeMultiplier * power;

            // Below 0.99 power the same interpolation runs, but any flash coroutine is stopped and
            // no new one starts. At 0.99 and above the flash timer counts down.
            if (power < 0.99f)
            {
                // Power 0.5 gives brightness 0.7, coverage 0.5, opacity 0.6 and size 4.5.
                SkyController.Clouds.Brightness = Mathf.Lerp(1, RainCloudsBrightness, power);
                SkyController.Clouds.Coverage = Mathf.Lerp(DefaultCloudsCoverage, RainCloudsCoverage, power);
                SkyController.Clouds.Opacity = Mathf.Lerp(DefaultCloudsOpacity, RainCloudsOpacity, power);
                SkyController.Clouds.Size = Mathf.Lerp(DefaultCloudsSize, RainCloudsSize, power);

                GameManager.SoundManager.SetAtmosphereVolume("rain_looped", power);

                if (SkyController.IsDay)
                {
                    // The active half of the cycle lerps from the light recorded when
                    // WeatherManager was created toward the rain light. The other half is reset to
                    // its recorded value, so it is unchanged when the sky switches.
                    SkyController.Day.LightIntensity = Mathf.Lerp(
                        (float) LevelAmbienceManager.NatureAmbienceManager.WeatherManager.DayLightIntens
                        , _rainLightIntens, power);
                    SkyController.Night.LightIntensity =
                        LevelAmbienceManager.NatureAmbienceManager.WeatherManager.NightLightIntens;
                }
                else
                {
                    SkyController.Night.LightIntensity = Mathf.Lerp(
                        (float) LevelAmbienceManager.NatureAmbienceManager.WeatherManager.NightLightIntens
                        , _rainLightIntens, power);
                    SkyController.Day.LightIntensity =
                        LevelAmbienceManager.NatureAmbienceManager.WeatherManager.DayLightIntens;
                }

                if (_flashCoroutine != null)
                {
                    // Stopping a flash midway skips its restore step, but the values set above on
                    // this call stay in place.
                    LevelManager.Instance.StopCoroutine(_flashCoroutine);
                }
            }
            else
            {
                SkyController.Clouds.Brightness = Mathf.Lerp(1, RainCloudsBrightness, power);
                SkyController.Clouds.Coverage = Mathf.Lerp(DefaultCloudsCoverage, RainCloudsCoverage, power);
                SkyController.Clouds.Opacity = Mathf.Lerp(DefaultCloudsOpacity, RainCloudsOpacity, power);
                SkyController.Clouds.Size = Mathf.Lerp(DefaultCloudsSize, RainCloudsSize, power);

                GameManager.SoundManager.SetAtmosphereVolume("rain_looped", power);

                if (SkyController.IsDay)
                {
                    SkyController.Day.LightIntensity = Mathf.Lerp(
                        (float) LevelAmbienceManager.NatureAmbienceManager.WeatherManager.DayLightIntens
                        , _rainLightIntens, power);
                    SkyController.Night.LightIntensity =
                        LevelAmbienceManager.NatureAmbienceManager.WeatherManager.NightLightIntens;
                }
                else
                {
                    SkyController.Night.LightIntensity = Mathf.Lerp(
                        (float) LevelAmbienceManager.NatureAmbienceManager.WeatherManager.NightLightIntens
                        , _rainLightIntens, power);
                    SkyController.Day.LightIntensity =
                        LevelAmbienceManager.NatureAmbienceManager.WeatherManager.DayLightIntens;
                }

                // Time.deltaTime is read directly because UpdateStateData receives only power.
                _flashTimer -= Time.deltaTime;
                if (_flashTimer < 0)
                {
                    _flashCoroutine = LevelManager.Instance.StartCoroutine(LightFlash());
                    // A new gap between 10 and 30 seconds is drawn each time a flash starts.
                    _flashTimer = Random.Range(10f, 30f);
                }
            }
        }

        protected override void StartEvent()
        {
            base.StartEvent();

            ParticleSystem.EmissionModule emission = RainParticleSystem.emission;
            emission.enabled = true;

            RainObject.SetActive(true);

            // The light of whichever half is active at start, night if the sky reports night, sets
            // the rain target to 0.4 of it.
            _startLightIntens = (float) SkyController.Day.LightIntensity;
            if (SkyController.IsNight)
            {
                _startLightIntens = (float) SkyController.Night.LightIntensity;
            }

            _rainLightIntens = _startLightIntens * (float) RainCloudsBrightness;

            // The volume starts at 0 and UpdateStateData raises it with power.
            GameManager.SoundManager.PlayAtmoshere("rain_looped", 0f, 0f);
        }

        protected override void StopEvent()
        {
            base.StopEvent();

            ParticleSystem.EmissionModule emission = RainParticleSystem.emission;
            emission.enabled = false;

            RainObject.SetActive(false);

            GameManager.SoundManager.StopAtmosphere("rain_looped", 0f);
        }

        private IEnumerator LightFlash()
        {
            float currentTime = 0f;
            // The flash ramps up over 0.2 s, taken from the default cloud opacity constant, and
            // then back down.
            float flashTime = DefaultCloudsOpacity;
            float inputIntensity = SkyController.Day.LightIntensity;
            float cloudsBrightness = SkyController.Clouds.Brightness;

            while (currentTime < flashTime)
            {
                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
                // Intensity and cloud brightness rise from 0.4 toward 1.9 as currentTime reaches
                // 0.2, then fall back toward 0.4 in the second loop.
                SkyController.Day.LightIntensity = RainCloudsBrightness + 1.5f * currentTime / flashTime;
                SkyController.Clouds.Brightness = RainCloudsBrightness + 1.5f * currentTime / flashTime;
            }

            while (currentTime > 0)
            {
                currentTime -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
                SkyController.Day.LightIntensity = RainCloudsBrightness + 1.5f * currentTime / flashTime;
                SkyController.Clouds.Brightness = RainCloudsBrightness + 1.5f * currentTime / flashTime;
            }

            // Restoring the values read at the start of the flash undoes the ramp.
            SkyController.Day.LightIntensity = inputIntensity;
            SkyController.Clouds.Brightness = cloudsBrightness;

            // Random.Range(0, 100) gives 0 to 99, so 51 of the 100 outcomes pick the near thunder.
            string soundName = Random.Range(0, 100) <= 50 ? "thunder_near" : "thunder_far";
            // The thunder sound follows the end of the flash by 0.6 s.
            yield return new WaitForSeconds(0.6f);
            GameManager.SoundManager.PlayAtmosphereFx(soundName);
        }
    }
}
