/*
 * Boots a fresh game into the local level and changes the money, then quits and boots again. The
 * second start must land in the level with the saved money and the same game day.
 */
using System.IO;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using GameLogicScripts;
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void BootReachesTheLevelAndASecondBootContinuesTheSave()
        {
            TestGame.DeleteSave();
            TestGame.Boot();
            Assert.Equal(GameState.GameLogicLocalLevelState, MainGameLogicManager.Instance.GetCurrentGameState());

            HardCurrency.Instance.WriteMoney(4321, 10);
            // The day is read before quitting, and the second boot must report both this day and
            // the 4321 written above.
            var day = GameTimeController.Instance.GetCurrentGameDay();
            TestGame.Quit();
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "common_component_player.kgs")));

            TestGame.Boot();
            Assert.True(TestGame.InLevel());
            Assert.Equal(4321, HardCurrency.Instance.GetMoneyAmount());
            Assert.Equal(day, GameTimeController.Instance.GetCurrentGameDay());
        }
    }
}
