// The start: does what the Unity player does with the startup scene. Scenes are not written, so it creates the
// scene's root objects itself, runs the frame loop for the seconds given (default: until Application.Quit), and
// ends with OnApplicationQuit.
using System.Globalization;
using System.Threading;
using CoreScripts;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DisplayManagement;
using GameLogicScripts;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : float.PositiveInfinity;
            StartupScene.Create();
            var state = (GameState)(-1);
            Object screen = null;
            while (!Engine.QuitRequested && Time.time < seconds)
            {
                Engine.RunFrame();
                var at = " at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s";
                if (DisplayManager.Instance != null && DisplayManager.Instance.GetCurrentScreenView() != screen)
                {
                    screen = DisplayManager.Instance.GetCurrentScreenView();
                    Debug.Log("Screen: " + (screen != null ? screen.name : "none") + at);
                }
                if (MainGameLogicManager.Instance != null && MainGameLogicManager.Instance.GetCurrentGameState() != state)
                {
                    state = MainGameLogicManager.Instance.GetCurrentGameState();
                    Debug.Log("Game state: " + state + at);
                }
            }
            Engine.Quit();
            // The save files are written on the thread pool; the player's process lives until they are done.
            SpinWait.SpinUntil(() => ThreadPool.PendingWorkItemCount == 0, 5000);
            Thread.Sleep(200);
        }
    }

    /// <summary>
    /// The objects that the startup scene holds: the GameManager, the UI root and the scene's services.
    /// </summary>
    public static class StartupScene
    {
        public static GameManager Create()
        {
            Object.Instantiate(Resources.Load<GameObject>("Startup/UiRoot")).name = "UiRoot";
            Object.Instantiate(Resources.Load<GameObject>("Startup/SceneServices")).name = "SceneServices";
            var gameManager = new GameObject("GameManager");
            gameManager.AddComponent<DontDestroyObject>();
            return gameManager.AddComponent<GameManager>();
        }
    }
}
