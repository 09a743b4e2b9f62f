/*
 * Checks that a SaveGame message makes SaveLoadManager write each dirty registered common
 * component to its own file, named after GetComponentName, without the plain data, and that the
 * saver reads the data back and clears the dirty flag.
 */
using System.IO;
using System.Threading;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveLoadManagerTests
    {
        private class SavedComponent : ISavingCommonGameComponent
        {
            /// <summary>
            /// Starts dirty so the first save picks it up.
            /// </summary>
            public bool Dirty = true;
            public string Data = "{\"money\":120,\"day\":3}";

            public string GetComponentName() => "player";
            public string GetSaveData() => Data;
            public bool IsDirty() => Dirty;
            public void SetDirty(bool isDirty) => Dirty = isDirty;
        }

        [Fact]
        public void SaveGameMessageWritesEachDirtyComponentToItsAesFileAndReadsItBack()
        {
            TestGame.NewEngine();
            var file = Path.Combine(Application.persistentDataPath, "common_component_player.kgs");
            File.Delete(file);
            new HardCurrency();
            var manager = new GameObject("SaveLoad").AddComponent<SaveLoadManager>();
            manager.Initialize();
            var component = new SavedComponent();
            manager.CommonComponentSaver.AddComponentToSaveList(component);

            EventBus.Instance.Publish(Topic.SaveGame, new BaseEventBusMessage(Topic.SaveGame, "SaveGame"));

            string readBack = string.Empty;
            // The write may finish later: polls up to 100 times at 20 ms, about 2 s, treating an
            // IOException as not ready yet.
            for (var i = 0; i < 100 && readBack.Length == 0; i++)
            {
                Thread.Sleep(20);
                try { readBack = manager.CommonComponentSaver.GetCommonComponent(component); }
                catch (IOException) { }
            }
            Assert.Equal(component.Data, readBack);
            // A key of the data absent from the file shows it is stored encrypted.
            Assert.DoesNotContain("money", File.ReadAllText(file));
            Assert.False(component.IsDirty());
            // The player file holds no game's save: the next boot starts a new game.
            TestGame.DeleteSave();
        }
    }
}
