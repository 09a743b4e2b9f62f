using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// One temporary persistentDataPath for the test process; each test starts the engine anew.
    /// </summary>
    public static class TestGame
    {
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        public static void NewEngine()
        {
            Environment.SetEnvironmentVariable(Application.DataPathVariable, DataFolder);
            Engine.Reset();
        }
    }
}
