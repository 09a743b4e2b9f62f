/*
 * Drives the game through its loader, HUD, PDA and options dialogs by invoking the onClick of UI
 * objects and stepping the engine, then checks stored settings in PlayerPrefs, the applied quality
 * and audio values, and save files in the data folder. Save files are written on the thread pool,
 * so every file check or deletion waits for those writes first. Tests that boot twice reuse the
 * same data folder, which lets the second boot read what the first one saved. Dispose removes the
 * stored settings and resets the language, so later tests start from the defaults.
 */
using System.IO;
using System.Linq;
using System.Threading;
using CoreScripts;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement;
using CoreScripts.SoundManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using GameLogicScripts;
using GameLogicScripts.GameDataManagement.CommonGameUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using GameLogicScripts.GlobalWorldManagement;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LoaderSaveSettingsTests : System.IDisposable
    {
        /// <summary>
        /// Tests treat this file's existence as the sign that a game save took place.
        /// </summary>
        private static readonly string PlayerFile = Path.Combine(TestGame.DataFolder, "common_component_player.kgs");

        /// <summary>
        /// xUnit makes and disposes a new instance for every test. Waiting first lets pending save
        /// work end before the settings key is removed.
        /// </summary>
        public void Dispose()
        {
            TestGame.WaitForSaveWrites();
            PlayerPrefs.DeleteKey("SavedGameSettings");
            PlayerPrefs.Save();
            Localization.language = "English";
        }

        /// <summary>
        /// Waiting before the delete stops a write still running from recreating the file
        /// afterwards, which would make a later File.Exists check pass without a new save.
        /// </summary>
        private static void DeletePlayerFile()
        {
            TestGame.WaitForSaveWrites();
            File.Delete(PlayerFile);
        }

        private static void SettleAndQuit()
        {
            TestGame.WaitForSaveWrites();
            TestGame.Quit();
        }

        /// <summary>
        /// Calls the listener's onClick directly; if no handler is set, invoking the null delegate
        /// throws.
        /// </summary>
        private static void Click(GameObject go) => UIEventListener.Get(go).onClick(go);

        /// <summary>
        /// Single throws when there are no objects of T or more than one, so every lookup also
        /// checks that exactly one exists.
        /// </summary>
        private static T Find<T>() where T : Object => Object.FindObjectsOfType<T>().Single();

        /// <summary>Starts the game as the host does and stops on the loader, before the 3 s auto-continue.</summary>
        private static LoaderScreen BootToLoader()
        {
            TestGame.NewEngine();
            StartupScene.Create();
            // Two frames give the loader screen time to appear, well before the 3 s auto-continue
            // starts.
            Engine.RunFrames(2);
            return Find<LoaderScreen>();
        }

        private static SettingsManager Settings => GameManager.Instance.DataManager.ResourcesManager.SettingsManager;

        /// <summary>
        /// Paths are relative to the controls panel; Transform.Find returns null for a wrong path,
        /// and reading gameObject then throws.
        /// </summary>
        private static GameObject Hud(string path) => Find<UiPlayerControlsPanel>().transform.Find(path).gameObject;

        /// <summary>
        /// Tests take this count as a baseline and compare it after their clicks.
        /// </summary>
        private static int ErrorsLogged => GameManager.Instance.DataManager.Utilities.GameErrorsManager.GameErrors.Count;

        /// <summary>Opens the PDA from the HUD, as the player does, and clicks its settings tab.</summary>
        private static UiSettingsView OpenPdaSettings()
        {
            Click(Hud("ActionButtons/PdaButton"));
            // The PDA panel must be open before its settings tab can be found.
            Engine.RunSeconds(1);
            Click(Find<UiPlayerPdaPanel>().transform.Find("Tabs/SettingsButton").gameObject);
            return Find<UiSettingsView>();
        }

        private static void RunUntilLevel()
        {
            // The 400-frame cap makes a stalled load fail the assertion instead of hanging the
            // test.
            for (var i = 0; i < 400 && !TestGame.InLevel(); i++)
                Engine.RunFrame();
            Assert.True(TestGame.InLevel());
        }

        [Fact]
        public void LoaderStartNewGameConfirmedStartsFromTheDefaults()
        {
            TestGame.Boot();
            var player = GlobalWorldController.Instance.EntityManager.PlayerController;
            Assert.True(player.InventoryController.PlayerInventory.AddItem("mop_level_1", 1));
            // Sets the money to 55; the later test's 77 shows that the first argument is the
            // amount read back.
            HardCurrency.Instance.WriteMoney(55, 10);
            SettleAndQuit();

            var otherLocationFile = Path.Combine(TestGame.DataFolder, "suburban_house_house_manager.kgs");
            // Only the file's existence matters: a confirmed new game must delete saves for other
            // locations too.
            File.WriteAllText(otherLocationFile, "");
            var loader = BootToLoader();
            Click(loader.StartNewGameButton);
            Engine.RunSeconds(4);
            // Four seconds on, the game is still initializing: it waits on the confirm dialog
            // rather than starting.
            Assert.Equal(GameState.GameLogicInitializationState, MainGameLogicManager.Instance.GetCurrentGameState());
            Click(Find<UiConfirmDialogView>().ConfirmButton);
            RunUntilLevel();

            player = GlobalWorldController.Instance.EntityManager.PlayerController;
            Assert.Equal(0, player.InventoryController.PlayerInventory.GetAmountResourceByName("mop_level_1"));
            // After the confirm, the mop is gone, the money is back to its default amount and the
            // player is in the default house.
            Assert.Equal(708888888, HardCurrency.Instance.GetMoneyAmount());
            Assert.Equal("default_player_house", player.CurrentLocation.Name);
            Assert.False(File.Exists(otherLocationFile));
        }

        [Fact]
        public void LoaderResetSettingsRestoresDefaultGraphicsSavesThemAndContinuesAfterTheWarning()
        {
            TestGame.Boot();
            Settings.CurrentPreset.GraphicsSettings.ShadowsQuality = 0;
            Settings.CurrentPreset.GraphicsSettings.UseFpsLimit = false;
            Settings.SaveSettings();
            SettleAndQuit();

            var loader = BootToLoader();
            Click(loader.ResetSettingsButton);
            Engine.RunSeconds(4);
            Assert.Equal(GameState.GameLogicInitializationState, MainGameLogicManager.Instance.GetCurrentGameState());
            // The defaults are stored while the warning dialog is still open. The substring checks
            // depend on the exact JSON format, with no spaces, but not on key order.
            Assert.Contains("\"shadows\":3", PlayerPrefs.GetString("SavedGameSettings"));
            Assert.Contains("\"use_fps_limit\":true", PlayerPrefs.GetString("SavedGameSettings"));
            Click(Find<UiWarningDialogView>().CancelButton);
            RunUntilLevel();
            // Cancelling the warning goes on to the level, and the default shadows are then
            // applied.
            Assert.Equal(ShadowResolution.VeryHigh, QualitySettings.shadowResolution);
        }

        [Fact]
        public void AfterALevelReloadPdaSettingsSaveAppliesTheChangesLogsNoErrorAndTheNextBootReadsThemBack()
        {
            TestGame.Boot();
            MainGameLogicManager.Instance.LoadNewScene("PlayerHouseScene");
            RunUntilLevel();
            // Resetting the graphics first gives every toggle below a known starting state.
            Settings.CurrentPreset.GraphicsSettings.Reset();
            var view = OpenPdaSettings();
            var errors = ErrorsLogged;
            // Each button is clicked once, in this order, ending with Save.
            foreach (var button in new[] { "MusicButton", "SoundButton", "ShadowsButton", "SensitivityButton", "LanguageSelector", "SaveButton" })
                Click(view.transform.Find(button).gameObject);

            SoundManager.Instance.SoundSources.Mixer.GetFloat("MusicVolume", out var music);
            SoundManager.Instance.SoundSources.Mixer.GetFloat("SoundVolume", out var sound);
            // -80 on both mixer channels is what the muted music and sounds read back as.
            Assert.Equal(-80f, music);
            Assert.Equal(-80f, sound);
            Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
            Assert.Equal("Russian", Localization.language);
            Engine.RunSeconds(1);
            Click(Find<UiPlayerPdaPanel>().transform.Find("CloseButton").gameObject);
            Engine.RunSeconds(1);
            Click(Hud("ActionButtons/OptionsButton"));
            Click(Find<UiIngameOptionsView>().OptionsButton.gameObject);
            Click(Find<UiOptionsDialogView>().GetComponentInChildren<UiSettingsView>().transform.Find("SaveButton").gameObject);
            Click(Find<UiOptionsDialogView>().CancelButton);
            Engine.RunSeconds(1);
            // Respawn is requested twice, one frame apart; the assertion below reads the HUD text
            // after the second request.
            Click(Find<UiIngameOptionsView>().RespawnButton.gameObject);
            Engine.RunFrame();
            Click(Hud("ActionButtons/OptionsButton"));
            Click(Find<UiIngameOptionsView>().RespawnButton.gameObject);
            Engine.RunFrame();
            // Split('{')[0] keeps the localized text before its first placeholder, so the number
            // filled in does not matter.
            Assert.StartsWith(Localization.Get("respawn_time_info").Split('{')[0], Hud("ActionButtons/ResourceIncome/Name").GetComponent<UILabel>().text);
            // None of these clicks may add to the game's error list.
            Assert.Equal(errors, ErrorsLogged);
            SettleAndQuit();

            TestGame.Boot();
            var preset = Settings.CurrentPreset;
            // The next boot reads back every change saved from the PDA: mute, shadows 0,
            // sensitivity 4 and Russian.
            Assert.True(preset.MuteMusic && preset.MuteSounds);
            Assert.Equal(0, preset.GraphicsSettings.ShadowsQuality);
            Assert.Equal(4f, preset.ControlSensivity);
            Assert.Equal("Russian", Localization.language);
        }

        [Fact]
        public void LevelSavesEvery30SecondsOnPauseAndOnQuitButNotWhileASceneLoads()
        {
            TestGame.Boot();
            DeletePlayerFile();
            // No autosave by 25 s, but one by 31 s: the periodic save falls between the two.
            Engine.RunSeconds(25);
            Assert.False(File.Exists(PlayerFile));
            Engine.RunSeconds(6);
            Assert.True(File.Exists(PlayerFile));

            DeletePlayerFile();
            Engine.Pause(true);
            // Checked without waiting, so the pause save has made the file by the time Pause
            // returns.
            Assert.True(File.Exists(PlayerFile));

            DeletePlayerFile();
            MainGameLogicManager.Instance.LoadNewScene("PlayerHouseScene");
            // While the new scene is loading, pausing must not write the save.
            Engine.Pause(true);
            Assert.False(File.Exists(PlayerFile));

            RunUntilLevel();
            DeletePlayerFile();
            TestGame.Quit();
            // Quitting from the loaded level saves again.
            Assert.True(File.Exists(PlayerFile));
        }

        [Fact]
        public void TheHudOpensTheOptionsWhoseSaveWritesTheGameAndWhoseErrorsButtonShowsTheLoggedErrors()
        {
            TestGame.Boot();
            DeletePlayerFile();
            Click(Hud("ActionButtons/OptionsButton"));
            Click(Find<UiIngameOptionsView>().SaveButton.gameObject);
            TestGame.WaitForSaveWrites();
            Assert.True(File.Exists(PlayerFile));
            // One frame later, the options view has closed after saving.
            Engine.RunFrames(1);
            Assert.Empty(Object.FindObjectsOfType<UiIngameOptionsView>());

            Debug.LogWarning("test warning for the log");
            Debug.LogError("test error for the log");
            Click(Hud("ActionButtons/OptionsButton"));
            Click(Find<UiIngameOptionsView>().ErrorsButton.gameObject);
            Engine.RunFrames(1);

            // Only errors reach the log panel, prefixed "Error: "; the warning logged above must
            // not show.
            Assert.Contains("Error: test error for the log", Find<UiErrorsLogPanel>().ErrorsLabel.text);
            Assert.DoesNotContain("test warning", Find<UiErrorsLogPanel>().ErrorsLabel.text);
            Assert.Empty(Object.FindObjectsOfType<UiIngameOptionsView>());
        }

        [Fact]
        public void TheOptionsDialogAppliesTheSettingsOnSaveAndOnSaveAndExitAndItsCloseButtonLeavesTheOptionsView()
        {
            TestGame.Boot();
            Settings.CurrentPreset.GraphicsSettings.Reset();
            Click(Hud("ActionButtons/OptionsButton"));
            Click(Find<UiIngameOptionsView>().OptionsButton.gameObject);
            var dialog = Find<UiOptionsDialogView>();
            var view = dialog.GetComponentInChildren<UiSettingsView>();
            Click(view.transform.Find("ShadowsButton").gameObject);
            Click(view.transform.Find("SaveButton").gameObject);
            // Save applies the shadow change at once and stores it as 0.
            Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
            Assert.Contains("\"shadows\":0", PlayerPrefs.GetString("SavedGameSettings"));
            Click(view.transform.Find("ShadowsButton").gameObject);
            Click(view.transform.Find("SaveAndExitButton").gameObject);
            // The second toggle moves the shadows to stored value 2; SaveAndExit applies it as
            // well.
            Assert.NotEqual(ShadowQuality.Disable, QualitySettings.shadows);
            Assert.Contains("\"shadows\":2", PlayerPrefs.GetString("SavedGameSettings"));

            // The dialog's cancel closes only the dialog; the in-game options view stays open.
            Click(dialog.CancelButton);
            Engine.RunSeconds(1);
            Assert.Empty(Object.FindObjectsOfType<UiOptionsDialogView>());
            Assert.Single(Object.FindObjectsOfType<UiIngameOptionsView>());
        }

        [Fact]
        public void ExitAsksFirstCancelKeepsPlayingAndConfirmSavesAndQuits()
        {
            TestGame.Boot();
            Click(Hud("ActionButtons/OptionsButton"));
            var options = Find<UiIngameOptionsView>();
            Click(options.ExitButton.gameObject);
            Assert.Equal("Save the game and quit?", Find<UiConfirmDialogView>().WarningText.text);
            Click(Find<UiConfirmDialogView>().CancelButton);
            Engine.RunSeconds(1);
            // Cancelling the exit prompt keeps the game running and closes the dialog.
            Assert.False(Engine.QuitRequested);
            Assert.Empty(Object.FindObjectsOfType<UiConfirmDialogView>());

            DeletePlayerFile();
            Click(options.ExitButton.gameObject);
            Click(Find<UiConfirmDialogView>().ConfirmButton);
            Engine.RunSeconds(1);
            // Confirming requests the quit and writes the player save, checked once the writes
            // end.
            Assert.True(Engine.QuitRequested);
            TestGame.WaitForSaveWrites();
            Assert.True(File.Exists(PlayerFile));
        }

        [Fact]
        public void CancellingTheNewGameDialogContinuesTheSavedGame()
        {
            TestGame.Boot();
            HardCurrency.Instance.WriteMoney(77, 10);
            SettleAndQuit();

            Click(BootToLoader().StartNewGameButton);
            // Cancelling the new-game prompt loads the existing save, so the money written before
            // quitting, 77, comes back.
            Click(Find<UiConfirmDialogView>().CancelButton);
            RunUntilLevel();
            Assert.Equal(77, HardCurrency.Instance.GetMoneyAmount());
        }

        [Fact]
        public void StoredSettingsWithoutGraphicsFallBackToTheDefaultPresetAndTheLanguageCycleWraps()
        {
            TestGame.NewEngine();
            // The stored JSON has no graphics section, so the whole stored preset is dropped:
            // music is not muted and the language is English, not Polish.
            PlayerPrefs.SetString("SavedGameSettings", "{\"mute_music\":true,\"CurrentLanguage\":\"Polish\"}");
            PlayerPrefs.Save();
            TestGame.Boot();
            Assert.False(Settings.CurrentPreset.MuteMusic);
            Assert.Equal("English", Settings.CurrentPreset.CurrentLanguage);

            Settings.CurrentPreset.CurrentLanguage = "Polish";
            var selector = OpenPdaSettings().transform.Find("LanguageSelector");
            Assert.Equal("Flag_Poland", selector.Find("Flag").GetComponent<UISprite>().spriteName);
            // Polish is where the cycle wraps: one click goes back to English, and the flag
            // follows it.
            Click(selector.gameObject);
            Assert.Equal("English", Localization.language);
            Assert.Equal("Flag_UsEng", selector.Find("Flag").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void AnOldSaveInPlayerPrefsIsReadAndMovedIntoItsFile()
        {
            TestGame.NewEngine();
            PlayerPrefs.SetString("common_component_old", AES.Encrypt("{\"a\":1}", "pass"));
            // The key exists only in PlayerPrefs; reading through the file helper still returns
            // the decrypted text and removes the key.
            Assert.Equal("{\"a\":1}", FileReadWriteSaveHelper.Instance.ReadDataFromFile("common_component_old", "pass"));
            Assert.False(PlayerPrefs.HasKey("common_component_old"));
            TestGame.WaitForSaveWrites();
            // Once the background write has ended, the same read succeeds from the file alone,
            // since the PlayerPrefs key is gone.
            Assert.Equal("{\"a\":1}", FileReadWriteSaveHelper.Instance.ReadDataFromFile("common_component_old", "pass"));
        }
    }
}
