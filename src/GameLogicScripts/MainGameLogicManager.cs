/*
 * Drives the top-level game flow through a finite state machine. Its states resume or reset the
 * save, load the global world or a level, restore a level from save data, and switch autosave on
 * or off. Initialize builds the models, the scene manager and GlobalWorldController, then creates
 * the machine, routes scene-load completions into it, and starts a three-second wait that
 * continues the saved game unless StopLoading cancels it. LoadNewScene puts the machine into a
 * waiting state and tears down the level before the async load, and the completion then leads to
 * the level path or the map path.
 */
using GameLogicScripts.GameDataManagement;
using GameLogicScripts.GameScenesManagement;
using GameLogicScripts.GlobalWorldManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DisplayManagement;
using Firebase;
using Firebase.Analytics;
using CoreScripts.DataManagement.GameUtilitiesManagement.FiniteStateMachine;
using UnityEngine;
using System.Collections;
using Plugins.Android;

namespace GameLogicScripts
{
    public class MainGameLogicManager : MonoBehaviour
    {
        public static MainGameLogicManager Instance;

        public GlobalWorldController GlobalWorldController { get; private set; }

        public GameScenesManager GameScenesManager { get; private set; }

        public ModelsData ModelsData { get; private set; }

        private MainGameLogicStateMachine _gameLogicStateMachine;
        /// <summary>
        /// This holds the pending auto-continue wait. It becomes null once the wait fires or is
        /// stopped, which is how StopLoading knows whether it cancelled anything.
        /// </summary>
        private Coroutine _waitCoroutine;

        public void Initialize()
        {
            Instance = this;
            
            GameObject mainGameLogicObject = AssetResourcesManager.CreateEmptyGameObject("MainGameLogicScripts", transform);
            ModelsData = new ModelsData();
            GameScenesManager = new GameScenesManager();
            
            // GlobalWorldController is added to a child object created just above and is
            // initialized before the state machine exists.
            GlobalWorldController = mainGameLogicObject.AddComponent<GlobalWorldController>();
            GlobalWorldController.Initialize(this);

            _gameLogicStateMachine = new MainGameLogicStateMachine(this);

            // After this, each completed scene load chooses the next state through
            // OnSceneLoadComplete.
            GameScenesManager.OnSceneLoadComplete += OnSceneLoadComplete;

            // After three seconds this calls ContinueLoadingGame unless StopLoading runs first.
            _waitCoroutine = StartCoroutine(WaitLoadingCoroutine());
            
            InitializeFirebaseAndGooglePlayGames();
        }

        public GameState GetCurrentGameState()
        {
            return _gameLogicStateMachine.CurrentGameState;
        }

        /// <summary>
        /// Returns true only when the wait was still pending and was cancelled.
        /// </summary>
        public bool StopLoading()
        {
            if (_waitCoroutine != null)
            {
                StopCoroutine(_waitCoroutine);
                _waitCoroutine = null;
                return true;
            }

            return false;
        }
        public void ContinueLoadingGame()
        {
            _gameLogicStateMachine.GoTo<GameLogicContinueGameInitState>();
        }

        public void StartNewGame()
        {
            _gameLogicStateMachine.GoTo<GameLogicStartNewGameInitState>();
        }

        public void LoadNewScene(string sceneName)
        {
            // Switching states first means the local-level or map state's Exit publishes
            // DisableAutoSave before the level subsystems are destroyed.
            _gameLogicStateMachine.GoTo<GameLogicWaitForLoadingSceneState>();
            LevelManager.Instance.OnStartNewSceneLoading();
            GameScenesManager.LoadLevelOnAsync(sceneName);
        }

        #region LifeCycle

        private void OnApplicationPause(bool pauseStatus)
        {
            // A save is tried only when the app pauses, not when it resumes.
            if (pauseStatus)
            {
                TrySaveGame();
            }
        }

        private void OnApplicationQuit()
        {
            TrySaveGame();
        }

        /// <summary>
        /// Other scene types leave the machine in its current state.
        /// </summary>
        private void OnSceneLoadComplete(GameSceneData gameSceneData)
        {
            if (gameSceneData.SceneType == GameSceneType.GameLevel)
            {
                _gameLogicStateMachine.GoTo<GameLogicOnLevelLoadState>();
                return;
            }

            if (gameSceneData.SceneType == GameSceneType.GlobalWorld)
            {
                _gameLogicStateMachine.GoTo<GameLogicGlobalMapState>();
                return;
            }
        }

        private IEnumerator WaitLoadingCoroutine()
        {
            yield return new WaitForSeconds(3f);
            // Cleared before continuing, so a later StopLoading returns false.
            _waitCoroutine = null;
            ContinueLoadingGame();
        }

        private void TrySaveGame()
        {
            // The null check covers a pause or quit that comes before Initialize. Saves are
            // requested only from the local-level and global-map states.
            if (_gameLogicStateMachine != null &&
                (_gameLogicStateMachine.CurrentStateType == typeof(GameLogicLocalLevelState) ||
                 _gameLogicStateMachine.CurrentStateType == typeof(GameLogicGlobalMapState)))
            {
                EventBus.Instance.Publish(Topic.SaveGame, new BaseEventBusMessage(Topic.SaveGame, "SaveGame"));
            }
        }

        public void ManualUpdate(float deltaTime)
        {
            // Of the states defined here, only GameLogicLocalLevelState overrides ManualUpdate,
            // which forwards to GlobalWorldController.
            _gameLogicStateMachine.CurrentState.ManualUpdate(deltaTime);
        }
        
        private void InitializeFirebaseAndGooglePlayGames()
        {
            // The callback runs once the dependency check finishes, and analytics collection is
            // enabled only if the check reports Available.
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                if (task.Result == DependencyStatus.Available)
                {
                    FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
                }
            });
            
            GoogleGame.Instance().login(true, false);
        }

        #endregion
    }

    /// <summary>
    /// Loads the saved world state when entered. It is the state chosen by Activate, by
    /// ContinueLoadingGame and by the auto-continue wait.
    /// </summary>
    public class GameLogicContinueGameInitState : FsmBaseState
    {
        private MainGameLogicManager _gameLogic;

        public override void Initialize()
        {
            _gameLogic = StateParams as MainGameLogicManager;
        }
        
        public override void Enter()
        {
            _gameLogic.GlobalWorldController.LoadWorldState();
        }
    }

    /// <summary>
    /// Differs from the continue state only in that Initialize clears both the scene and the common
    /// saved component data.
    /// </summary>
    public class GameLogicStartNewGameInitState : FsmBaseState
    {
        private MainGameLogicManager _gameLogic;

        public override void Initialize()
        {
            _gameLogic = StateParams as MainGameLogicManager;
            SaveLoadManager.Instance.SceneComponentSaver.ClearAllComponentsData();
            SaveLoadManager.Instance.CommonComponentSaver.ClearAllComponentsData();
        }
        
        public override void Enter()
        {
            _gameLogic.GlobalWorldController.LoadWorldState();
        }
    }

    /// <summary>
    /// Holds the machine with no behavior between LoadNewScene and the scene-load completion.
    /// </summary>
    public class GameLogicWaitForLoadingSceneState : FsmBaseState
    {
    }

    public class GameLogicOnLevelLoadState : FsmBaseState
    {
        private MainGameLogicManager _gameLogic;

        public override void Initialize()
        {
            _gameLogic = StateParams as MainGameLogicManager;
        }
        
        /// <summary>
        /// Sets up the game menu and the level through GameLocationManager, then moves straight on
        /// to restoring from save.
        /// </summary>
        public override void Enter()
        {
            DisplayManager.Instance.InitializeGameMenu();
            _gameLogic.GlobalWorldController.GameLocationManager.OnLevelLoad();
            GoTo<GameLogicRestoreLevelFromSaveState>();
        }
    }

    public class GameLogicRestoreLevelFromSaveState : FsmBaseState
    {
        private MainGameLogicManager _gameLogic;
        
        public override void Initialize()
        {
            _gameLogic = StateParams as MainGameLogicManager;
        }

        /// <summary>
        /// Restores the level from save, then applies the in-level settings, then runs the
        /// level-load tests, in that order, before play begins.
        /// </summary>
        public override void Enter()
        {
            _gameLogic.GlobalWorldController.GameLocationManager.OnLevelRestoreFromSave();
            global::CoreScripts.GameManager.Instance.DataManager.ResourcesManager.SettingsManager.ApplySettingsInGameLevel();
            global::CoreScripts.GameManager.Instance.DataManager.Utilities.RunTestsOnLevelWasLoaded();
            GoTo<GameLogicLocalLevelState>();
        }
    }

    /// <summary>
    /// The playable level state forwards frame updates to the world, enables autosave in Enter and
    /// disables it in Exit.
    /// </summary>
    public class GameLogicLocalLevelState : FsmBaseState
    {
        private MainGameLogicManager _gameLogic;
     
        public override void Initialize()
        {
            _gameLogic = StateParams as MainGameLogicManager;
        }

        public override void ManualUpdate(float delta)
        {
            _gameLogic.GlobalWorldController.ManualUpdate(delta);
        }

        public override void Enter()
        {
            EventBus.Instance.Publish(Topic.SaveGame, new BaseEventBusMessage(Topic.SaveGame, "EnableAutoSave"));
        }

        public override void Exit()
        {
            EventBus.Instance.Publish(Topic.SaveGame, new BaseEventBusMessage(Topic.SaveGame, "DisableAutoSave"));
        }
    }

    public class GameLogicGlobalMapState : FsmBaseState
    {
        private MainGameLogicManager _gameLogic;
        
        public override void Initialize()
        {
            _gameLogic = StateParams as MainGameLogicManager;
        }
        
        public override void Enter()
        {
            // Hides the current screen view, then enables autosave for the map. Exit disables
            // autosave again.
            global::CoreScripts.GameManager.Instance.DisplayManager.HideCurrentScreenView();
            EventBus.Instance.Publish(Topic.SaveGame, new BaseEventBusMessage(Topic.SaveGame, "EnableAutoSave"));
        }

        public override void Exit()
        {
            EventBus.Instance.Publish(Topic.SaveGame, new BaseEventBusMessage(Topic.SaveGame, "DisableAutoSave"));
        }
    }

    /// <summary>
    /// On every state change it mirrors the current state type into the GameState enum.
    /// GameLogicStartNewGameInitState has no case, so entering it keeps the previous GameState.
    /// </summary>
    public class MainGameLogicStateMachine : FiniteStateMachine
    {
        public GameState CurrentGameState;

        public MainGameLogicStateMachine(MonoBehaviour mainObject) : base(mainObject)
        {
            OnStateChanged += OnStateChangedHandler;
        }

        /// <summary>
        /// Activation always starts by continuing the saved game.
        /// </summary>
        public override void Activate()
        {
            GoTo<GameLogicContinueGameInitState>();
        }

        private void OnStateChangedHandler(FiniteStateMachine finiteStateMachine)
        {
            // The cases use nameof, so renaming a state class keeps its case matching the type's
            // simple name.
            switch (finiteStateMachine.CurrentStateType.Name)
            {
                case nameof(GameLogicContinueGameInitState):
                {
                    CurrentGameState = GameState.GameLogicInitializationState;
                    break;
                }
                case nameof(GameLogicWaitForLoadingSceneState):
                {
                    CurrentGameState = GameState.GameLogicLoadingSceneState;
                    break;
                }
                case nameof(GameLogicOnLevelLoadState):
                {
                    CurrentGameState = GameState.GameLogicOnLevelLoadState;
                    break;
                }
                case nameof(GameLogicRestoreLevelFromSaveState):
                {
                    CurrentGameState = GameState.GameLogicRestoreLevelFromSaveState;
                    break;
                }
                case nameof(GameLogicLocalLevelState):
                {
                    CurrentGameState = GameState.GameLogicLocalLevelState;
                    break;
                }
                case nameof(GameLogicGlobalMapState):
                {
                    CurrentGameState = GameState.GameLogicGlobalMapState;
                    break;
                }
            }
        }
    }
}
