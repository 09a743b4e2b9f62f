/*
 * Owns the per-location subsystems: the object pool, the ambience and the gameplay. It creates
 * them fresh when a location loads, tears them down when a new scene starts loading, and drives
 * their per-frame updates only while a location is active. Initialize sets the static Instance, so
 * it must run before other code reads LevelManager.Instance. The _onLocation flag gates teardown
 * and updates.
 */
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.ObjectPooling;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.NavMeshComponents;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement
{
    public class LevelManager : MonoBehaviour
    {
        public bool EnableDebug;
        private GlobalWorldController _globalWorldController;
        /// <summary>
        /// This is true between OnLocationLoad and the next OnStartNewSceneLoading. While it is
        /// false, the subsystem properties may be null or may belong to a location that was torn
        /// down.
        /// </summary>
        private bool _onLocation;
        
        public ObjectPoolController ObjectPoolController { get; private set; }
        public LevelAmbienceManager LevelAmbienceManager { get; private set; }
        public GameplayManager GameplayManager { get; private set; }
        
        public static LevelManager Instance { get; private set; }

        public void Initialize(GlobalWorldController globalWorldController)
        {
            Instance = this;
            _globalWorldController = globalWorldController;
        }

        #region Location Flow

        public void OnLocationLoad()
        {
            _onLocation = true;
            
            ObjectPoolController = new ObjectPoolController();
            LevelAmbienceManager = new LevelAmbienceManager();
            GameplayManager = new GameplayManager();
            // GameplayManager needs an explicit Initialize after construction, which the other two
            // subsystems don't.
            GameplayManager.Initialize();

        }
        
        public void OnStartNewSceneLoading()
        {
            // The early return keeps a second call, or a call made before any location loaded,
            // from touching null or already-destroyed subsystems.
            if (!_onLocation) return;
            _onLocation = false;

            ObjectPoolController.ClearAll();
            LevelAmbienceManager.ManualDestroy();
            GameplayManager.ManualDestroy();
            
            BoxNavMeshBaker.ClearStaticData();

            // This runs after every subsystem's ManualDestroy, so subscribers those calls removed
            // are already gone when the bus is swept.
            EventBus.Instance.ClearEmptySubscribers();
        }
        
        public void RestoreFromModel()
        {
            // Unlike the other flow methods this one doesn't check _onLocation, so it must come
            // after OnLocationLoad.
            GameplayManager.RestoreFromSaveData();
        }

        #endregion

        #region LifeCycle

        public void ManualUpdate(float deltaTime)
        {
            if (!_onLocation) return;
            
            LevelAmbienceManager.ManualUpdate(deltaTime);
            GameplayManager.ManualUpdate(deltaTime);
        }
        #endregion
    }
}
