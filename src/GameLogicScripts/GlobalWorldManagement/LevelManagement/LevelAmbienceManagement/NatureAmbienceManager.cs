/*
 * Groups the sky clock and weather of a level and forwards per-frame updates and teardown to them.
 * The sky controller is built first because the WeatherManager constructor reads its
 * SkyController; the temperature controller is only constructed here.
 */
using GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.SkyManagement.SkyBoxControllers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.SkyManagement.WeatherManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.TemperatureManagement;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement
{
    public class NatureAmbienceManager
    {
        public NatureAmbienceManager(LevelAmbienceManager levelAmbienceManager)
        {
            SkyTimeChangeController = new SkyTimeChangeController(levelAmbienceManager);

            WeatherManager = new WeatherManager(this);

            LevelTemperatureController = new LevelTemperatureController();
        }

        public SkyTimeChangeController SkyTimeChangeController { get; private set; }

        public WeatherManager WeatherManager { get; private set; }

        public LevelTemperatureController LevelTemperatureController { get; private set; }


        public void ManualUpdate(float deltaTime)
        {
            // The sky clock is advanced before weather on each call.
            SkyTimeChangeController.ManualUpdate(deltaTime);

            WeatherManager.ManualUpdate(deltaTime);
        }


        public void ManualDestroy()
        {
            SkyTimeChangeController.ManualDestroy();

            WeatherManager.ManualDestroy();
        }
    }
}
