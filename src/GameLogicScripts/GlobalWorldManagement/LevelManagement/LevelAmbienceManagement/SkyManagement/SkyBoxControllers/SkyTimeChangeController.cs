/*
 * Drives the scene's TOD_Sky clock from game time. The constructor finds the sky and its child
 * camera, and each ManualUpdate converts the game's smoothed day-cycle fraction into an hour.
 * Without a sky in the scene every update returns at once.
 */
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.SkyManagement.SkyBoxControllers
{
    public class SkyTimeChangeController
    {
        public TOD_Sky SkyController;

        public GameObject SkyboxCamera;

        private const float HOURS_IN_ONE_DAY = 24f;

        private LevelAmbienceManager _levelAmbienceManager;


        private float _cyclePercentSmooth;

        public SkyTimeChangeController(LevelAmbienceManager levelAmbienceManager)
        {
            _levelAmbienceManager = levelAmbienceManager;
            

            InitializeSkyController();
        }


        private void InitializeSkyController()
        {
            // Takes the first TOD_Sky found in the loaded scene. WeatherManager reads this field
            // in its own constructor, so it must be set here.
            SkyController = Object.FindObjectOfType<TOD_Sky>();
            if (SkyController != null)
            {
                Camera camera = SkyController.gameObject.GetComponentInChildren<Camera>();
                if (camera != null)
                {
                    SkyboxCamera = camera.gameObject;
                }

                // The sky clock starts at noon until the first update sets it from the game time.
                SkyController.Cycle.Hour = 12f;
            }
        }

        public void ManualUpdate(float deltaTime)
        {
            if (SkyController == null)
            {
                return;
            }

            _cyclePercentSmooth = GameTimeController.Instance.GetDayNightCycleSmoothPercent();
            // A cycle fraction of 0.75 sets the sky hour to 18.
            SkyController.Cycle.Hour = _cyclePercentSmooth * HOURS_IN_ONE_DAY;
        }

        public void ManualDestroy()
        {
        }
    }
}
