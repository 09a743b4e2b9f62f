using System;
using System.IO;
using System.Reflection;
using System.Threading;
using CoreScripts;
using GameLogicScripts;
using Host;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// One temporary persistentDataPath for the test process; each test starts the engine anew, and Boot starts the
    /// game as the host does.
    /// </summary>
    public static class TestGame
    {
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        public static void NewEngine()
        {
            WaitForSaveWrites();
            Environment.SetEnvironmentVariable(Application.DataPathVariable, DataFolder);
            Engine.Reset();
            ForgetSingletons();
            // The houses' dirt, garbage and wall holes come by chance: each test sees the same ones.
            UnityEngine.Random.InitState(3);
        }

        /// <summary>
        /// A new boot is a new process for the game: its singletons (static fields of their own class's type) start
        /// empty again.
        /// </summary>
        private static void ForgetSingletons()
        {
            foreach (var type in typeof(GameManager).Assembly.GetTypes())
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (field.FieldType == type && !field.IsInitOnly && !field.IsLiteral && !type.IsGenericTypeDefinition)
                        field.SetValue(null, null);
        }

        /// <summary>Boots the game from the startup scene and runs frames until the local level state.</summary>
        public static GameManager Boot()
        {
            NewEngine();
            var game = StartupScene.Create();
            for (var i = 0; i < 2000 && !InLevel(); i++)
                Engine.RunFrame();
            return game;
        }

        public static bool InLevel()
        {
            return MainGameLogicManager.Instance != null &&
                   MainGameLogicManager.Instance.GetCurrentGameState() == GameState.GameLogicLocalLevelState;
        }

        /// <summary>Quits as the player does and waits for the save files written on the thread pool.</summary>
        public static void Quit()
        {
            WaitForSaveWrites();
            Engine.Quit();
            WaitForSaveWrites();
        }

        /// <summary>Removes the save folder once the last boot's save writes have ended: the next boot starts a new game.</summary>
        public static void DeleteSave()
        {
            WaitForSaveWrites();
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
        }

        /// <summary>Waits for the save files being written on the thread pool.</summary>
        public static void WaitForSaveWrites()
        {
            SpinWait.SpinUntil(() => ThreadPool.PendingWorkItemCount == 0, 5000);
            Thread.Sleep(200);
        }
    }
}
