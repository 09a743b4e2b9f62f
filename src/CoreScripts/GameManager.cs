/*
 * Singleton root that creates the data, display, sound, input and game logic subsystems once and
 * drives their per-frame updates. Only the first instance to reach Start registers itself; later
 * ones log an error and destroy their own GameObject. The order of creation matters, because sound
 * volumes are read from the DataManager's settings, so the DataManager must exist first. After
 * that, Update ticks input, display and game logic in that order, so display and logic see the
 * input of the same frame.
 */
namespace CoreScripts
{
    using DataManagement;
    using DataManagement.ResourcesManagement.ConcreteResourcesManagers;
    using DisplayManagement;
    using GameLogicScripts;
    using InputManagement;
    using SoundManagement;
    using UnityEngine;

    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Stays false on a duplicate that is being destroyed, so its Update does nothing during
        /// the frame before Destroy takes effect.
        /// </summary>
        private bool _initialized;

        public DisplayManager DisplayManager { get; private set; }

        public SoundManager SoundManager { get; private set; }

        public InputManager InputManager { get; protected set; }

        public DataManager DataManager { get; private set; }

        public MainGameLogicManager MainGameLogic { get; private set; }

        /// <summary>
        /// Set in Start, not Awake, so code that reads Instance before this Start has run sees
        /// null.
        /// </summary>
        public static GameManager Instance { get; private set; }


        void Start()
        {
            if (IsAnotherInstanceOfGameManagerExists())
                return;

            Instance = this;
            Initialize();
            // Set after Initialize, so if Initialize throws, Update skips the partly built
            // managers.
            _initialized = true;
        }

        private bool IsAnotherInstanceOfGameManagerExists()
        {
            if (Instance != null)
            {
                Debug.LogError("Second GameManager creating attempt!");
                Destroy(gameObject);
                return true;
            }

            return false;
        }

        private void Initialize()
        {
            // The DataManager goes on its own child object. Display and sound share the
            // "GameManagerScripts" child.
            var dataManagerObject = AssetResourcesManager.CreateEmptyGameObject("DataManagerScripts", transform);
            DataManager = dataManagerObject.AddComponent<DataManager>();
            DataManager.Initialize(this);
            
            var gameObjecct = AssetResourcesManager.CreateEmptyGameObject("GameManagerScripts", transform);
            DisplayManager = gameObjecct.AddComponent<DisplayManager>();
            DisplayManager.Initialize();

            SoundManager = gameObjecct.AddComponent<SoundManager>();
            SoundManager.Initialize();
            // Mute flags turn into volume 0 when set and 1 otherwise. No other volume level is
            // restored here.
            SoundManager.SetCommonFxVolume(DataManager.ResourcesManager.SettingsManager.CurrentPreset.MuteSounds ? 0 : 1);
            SoundManager.SetCommonMusicVolume(DataManager.ResourcesManager.SettingsManager.CurrentPreset.MuteMusic ? 0 : 1);
             
            // Created as a plain object, not a component, so it is ticked only through the Update
            // call below.
            InputManager = new InputManager();

            var gameLogicObject = AssetResourcesManager.CreateEmptyGameObject("MainGameLogic", transform);
            MainGameLogic = gameLogicObject.AddComponent<MainGameLogicManager>();
            MainGameLogic.Initialize();
        }

        void Update()
        {
            if (_initialized)
            {
                var deltaTime = Time.deltaTime;
                InputManager.ManualUpdate(deltaTime);
                DisplayManager.ManualUpdate(deltaTime);
                MainGameLogic.ManualUpdate(deltaTime);
            }
        }
    }
}
