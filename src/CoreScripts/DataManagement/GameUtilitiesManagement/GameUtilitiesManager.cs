/*
 * Component that holds the game's error collector and test configuration, both created in
 * Initialize, plus a static random integer shared across the game.
 */
using System;
using CoreScripts.DataManagement.GameUtilitiesManagement.GameErrorsProcessing;
using CoreScripts.DataManagement.GameUtilitiesManagement.GameTesting;
using CoreScripts.DataManagement.ResourcesManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement {
  public class GameUtilitiesManager : MonoBehaviour {
    #region Values

    public static int RandomInt;

    #endregion

    #region Properties and Fields

    public GameTestingDataManager GameTestingDataManager { get; private set; }
    public GameErrorsManager GameErrorsManager { get; private set; }

    #endregion

    #region Methods

    
    /// <summary>
    /// Sets up error tracking and the test configuration
    /// </summary>
    public void Initialize() {
      GameErrorsManager = new GameErrorsManager();
      // Errors are hooked first, so any error logged while the test configuration loads is
      // captured.
      GameTestingDataManager = new GameTestingDataManager();
      
      var persistentManager = AssetResourcesManager
                  .CreateEmptyGameObject("UtilitiesManagerScripts", transform);
    }

    /// <summary>
    /// This throws if Initialize has not run, because GameTestingDataManager is still null then.
    /// </summary>
    public void RunTestsOnLevelWasLoaded()
    {
      GameTestingDataManager.EnableIfNeeded();
    }
    
    #endregion

    public static void GenerateRandomInt()
    {
      // Unity's integer Range excludes the upper bound, so RandomInt falls in 4..101.
      RandomInt = UnityEngine.Random.Range(4, 102);
    }
  }
}
