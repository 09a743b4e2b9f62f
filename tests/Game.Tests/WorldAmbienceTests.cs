/*
 * Xunit tests that boot the whole game through TestGame, put the clock, level or sound into a
 * chosen state, run frames with Engine, and check what the game shows, publishes or keeps. Every
 * test boots anew: the local Boot deletes the save unless newGame is false, and hooks
 * SceneManager.sceneLoaded only while booting, so buildScene can add test objects to the level's
 * scene. Recorder captures the clock's GameTimeStateUpdate messages from the EventBus between
 * Subscribe and Unsubscribe. The clock numbers below follow from the asserts: a full day cycle is
 * 1200 s, and day 120 counted from 0 is May 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.SoundManagement;
using CoreScripts.SoundManagement.SoundSourcesManagement;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GlobalWorldManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.EnvironmentManagement.Cars;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.ObjectPooling;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class WorldAmbienceTests
    {
        /// <summary>
        /// Keeps every message published on the topic it is subscribed to; the cast throws
        /// InvalidCastException if any other message type arrives.
        /// </summary>
        private class Recorder : ISubscriber
        {
            public readonly List<GameTimeStateUpdateMessage> Messages = new List<GameTimeStateUpdateMessage>();
            public void ReceiveMessage(BaseEventBusMessage m) { Messages.Add((GameTimeStateUpdateMessage)m); }
        }

        /// <summary>Boots a new game (or continues the save); the level's scene holds what buildScene makes.</summary>
        private static GameTimeController Boot(bool newGame = true, Action buildScene = null)
        {
            // Waits for pending save writes before deleting, so the boot starts a new game; with
            // newGame false the save left by the last Quit is loaded.
            if (newGame)
                TestGame.DeleteSave();
            // The handler lives only for this boot and is removed in finally, so scene loads after
            // the boot, or after a failed boot, do not build the test objects again.
            Action<Scene, LoadSceneMode> onLoad = (s, m) => buildScene?.Invoke();
            SceneManager.sceneLoaded += onLoad;
            try { TestGame.Boot(); }
            finally { SceneManager.sceneLoaded -= onLoad; }
            // TestGame.Boot stops silently after 2000 frames; this turns a boot that never reached
            // the local level state into a failure.
            Assert.True(TestGame.InLevel());
            return GameTimeController.Instance;
        }

        /// <summary>
        /// Reads the text of the "Label" child under the named widget; a missing panel, widget or
        /// label throws NullReferenceException instead of failing an assert.
        /// </summary>
        private static string Hud(string widget) =>
            UnityEngine.Object.FindObjectOfType<UiPlayerControlsPanel>().transform.Find(widget + "/Label").GetComponent<UILabel>().text;

        private static SoundSourceController Playing(List<SoundSourceController> sources, string name)
        {
            // Null when no source with that name is playing, so tests can assert that a sound has
            // stopped.
            return sources.FirstOrDefault(s => s.SoundName == name && s.GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void ClockPublishesPhasesShowsOnTheHudAndSurvivesASave()
        {
            // Day 122 is May 3: May 1 is day 120. The HUD is checked only after one frame has run.
            var clock = Boot();
            Assert.Equal(122, clock.GetCurrentGameDay());
            Engine.RunFrames(1);
            Assert.Equal("May 3", Hud("GameDate"));
            var recorder = new Recorder();
            EventBus.Instance.Subscribe(Topic.GameTimeStateUpdate, recorder);
            // 0.01 s before the cycle ends, the next frame crosses midnight into day 123 at night.
            // Jumping to 612.5 s gives the Day phase, so exactly two messages are expected.
            clock.SetCurrentCycleTime(clock.GetFullCycleTime() - 0.01f);
            Engine.RunFrames(1);
            clock.SetCurrentCycleTime(612.5f);
            Engine.RunFrames(1);
            EventBus.Instance.Unsubscribe(Topic.GameTimeStateUpdate, recorder);
            Assert.Equal(new[] { GameTimeController.DayState.Night, GameTimeController.DayState.Day },
                recorder.Messages.Select(m => m.CurrentDayState));
            Assert.All(recorder.Messages, m => Assert.Equal(123, m.CurrentDay));

            Engine.RunFrames(1);
            Assert.Equal("May 4", Hud("GameDate"));
            // 612.5 / 1200 × 24 = 12.25 hours, shown as 12 : 15.
            Assert.Equal("12 : 15", Hud("GameTime"));

            // The continued game keeps day 123. The cycle time must not go back before 612.5 s; up
            // to 640 s allows for time passing during quit and boot.
            TestGame.Quit();
            clock = Boot(newGame: false);
            Assert.Equal(123, clock.GetCurrentGameDay());
            Assert.InRange(clock.GetCurrentCycleTime(), 612.5f, 640f);
        }

        [Fact]
        public void MonthChangesAfterItsEndDay()
        {
            var clock = Boot();
            var recorder = new Recorder();
            EventBus.Instance.Subscribe(Topic.GameTimeStateUpdate, recorder);
            // Day 150 is May 31, so crossing midnight gives day 151, June 1, with June's
            // temperatures.
            clock.SetCurrentGameDay(150);
            clock.SetCurrentCycleTime(clock.GetFullCycleTime() - 0.01f);
            Engine.RunFrames(1);
            EventBus.Instance.Unsubscribe(Topic.GameTimeStateUpdate, recorder);
            Assert.Equal(151, clock.GetCurrentGameDay());
            Assert.Equal("June", clock.MonthName);
            Assert.Equal(1, clock.MonthDay);
            Assert.Equal(23f, clock.DayTemp);
            Assert.Equal(13f, clock.NightTemp);
            // The single message must carry the very MonthData object the clock now holds.
            Assert.Same(clock.GetCurrentMonthData(), recorder.Messages.Single().CurrentMonthData);
        }

        [Fact]
        public void ClockRulesOfflineSecondsAndYearEnd()
        {
            var clock = Boot();
            // 1800 s offline from day 122 at 600 s is day 124 at 0 s.
            clock.RestoreFromSaveModel(new GlobalAmbienceSaveModel { CurrentGameDay = 122, CurrentCycleTime = 600, LogoutTs = DateTime.Now.AddSeconds(-1800) });
            Assert.Equal(124, clock.GetCurrentGameDay());
            // The 0–2 s range allows for time elapsed since DateTime.Now was read.
            Assert.InRange(clock.GetCurrentCycleTime(), 0f, 2f);
            // Day 124 − 120 + 1 = the 5th.
            Assert.Equal(5, clock.MonthDay);
            // The last day of the year rolls over to the 1st of January.
            clock.SetCurrentGameDay(365);
            clock.SetCurrentCycleTime(clock.GetFullCycleTime() - 0.01f);
            Engine.RunFrames(1);
            Assert.Equal(0, clock.GetCurrentGameDay());
            Assert.Equal("January", clock.MonthName);
            Assert.Equal(1, clock.MonthDay);
            // Offline time past the year's end wraps the day too.
            clock.AddRealTimeSeconds(365 * 1200);
            Assert.Equal(0, clock.GetCurrentGameDay());
        }

        [Fact]
        public void TemperatureFollowsDayNightAndHeight()
        {
            // The 200 × 200 box has its top at y 0. It is kept so the test can lift it later.
            BoxCollider floor = null;
            var clock = Boot(buildScene: () =>
            {
                floor = new GameObject("Floor").AddComponent<BoxCollider>();
                floor.size = new Vector3(200f, 1f, 200f);
                floor.transform.position = new Vector3(0, -0.5f, 0);
            });
            var temperature = GlobalWorldController.Instance.GlobalAmbienceManager.GameTemperatureController;

            clock.SetCurrentCycleTime(0f);
            // Every temperature assert comes after 3.1 s of game time following a clock change.
            Engine.RunSeconds(3.1f);
            Assert.Equal(9, temperature.GetCurrentTemperature());
            Engine.RunFrames(1);
            Assert.Equal("9 °C", Hud("GameTemperature"));

            clock.SetCurrentCycleTime(600f);
            Engine.RunSeconds(3.1f);
            Assert.InRange(temperature.GetCurrentTemperature(), 18, 19);
            Assert.Equal(temperature.GetCurrentTemperature() + " °C", Hud("GameTemperature"));

            // The floor top goes to y 100 with the player just above it. At midday the expected
            // reading drops from 18–19 to 13–14.
            floor.transform.position = new Vector3(0, 99.5f, 0);
            LevelManager.Instance.GameplayManager.Player.transform.position = new Vector3(0, 100.1f, 0);
            Engine.RunSeconds(3.1f);
            Assert.InRange(temperature.GetCurrentTemperature(), 13, 14);
        }

        [Fact]
        public void RainComesOnADayOfCertainChanceTheSkyFollowsTheClockAndBothEndWithTheLevel()
        {
            // Adds the TOD_Sky whose hour the test reads through weather.SkyController.
            var clock = Boot(buildScene: () => new GameObject("Sky").AddComponent<TOD_Sky>());
            var weather = LevelManager.Instance.LevelAmbienceManager.NatureAmbienceManager.WeatherManager;
            var rain = weather.RainObject;
            Assert.False(rain.activeSelf);
            // Sets RainChance through reflection on the current month's data, so the next day's
            // chance is 100.
            typeof(MonthData).GetProperty("RainChance").SetValue(clock.GetCurrentMonthData(), 100f);

            clock.SetCurrentCycleTime(clock.GetFullCycleTime() - 0.01f);
            Engine.RunFrames(2);
            // Two frames after midnight, the sky hour must equal the smooth day percent × 24, to
            // two decimals.
            Assert.Equal(clock.GetDayNightCycleSmoothPercent() * 24f, weather.SkyController.Cycle.Hour, 2);
            // Steps the clock through the day in 5% steps, one frame each, and stops as soon as
            // rain appears.
            for (var part = 0.05f; part < 0.9f && !rain.activeSelf; part += 0.05f)
            {
                clock.SetCurrentCycleTime(part * clock.GetFullCycleTime());
                Engine.RunFrames(1);
            }
            Assert.True(rain.activeSelf);
            Assert.True(weather.RainParticleSystem.emission.enabled);
            var atmosphere = SoundManager.Instance.SoundSources.AtmosphereSources;
            Assert.NotNull(Playing(atmosphere, "rain_looped"));

            // Entering the house ends the level. The rain loop stops, and rain == null uses
            // Unity's overloaded equality to see that the object was destroyed.
            GlobalWorldController.Instance.GameLocationManager.EnterToLocation("default_player_house");
            Engine.RunFrames(1);
            Assert.Null(Playing(atmosphere, "rain_looped"));
            Assert.True(rain == null);
        }

        [Fact]
        public void SoundChannelsPlayAndStopAtTheirVolumes()
        {
            Boot();
            var sound = SoundManager.Instance;
            // Right after boot, music_1 is already playing at 0.15.
            var music = Playing(sound.SoundSources.MusicSources, "music_1");
            Assert.Equal(0.15f, music.GetComponent<AudioSource>().volume, 3);

            // The rain loop starts at volume 0 and reaches 0.8 after 1.2 s. SetAtmosphereVolume
            // then changes the volume within the same frame.
            sound.PlayAtmoshere("rain_looped", 1f, 0.8f);
            var atmosphere = Playing(sound.SoundSources.AtmosphereSources, "rain_looped");
            Assert.Equal(0f, atmosphere.GetComponent<AudioSource>().volume);
            Engine.RunSeconds(1.2f);
            Assert.Equal(0.8f, atmosphere.GetComponent<AudioSource>().volume, 3);
            sound.SetAtmosphereVolume("rain_looped", 0.3f);
            Assert.Equal(0.3f, atmosphere.GetComponent<AudioSource>().volume, 3);

            sound.StopMusic("music_1");
            sound.StopAtmosphere("rain_looped");
            // Unlike the atmosphere, this effect has its 0.5 volume at once.
            sound.PlayGameFx("money", 0f, 0.5f);
            var fx = Playing(sound.SoundSources.GameFxSources, "money");
            Assert.Equal(0.5f, fx.GetComponent<AudioSource>().volume);
            Engine.RunFrames(2);
            // Two frames after the stops, no source is busy.
            Assert.False(music.IsBusy || atmosphere.IsBusy || fx.IsBusy);
        }

        [Fact]
        public void CarRunsAlongATestBuiltPathAndReturnsToThePool()
        {
            Boot(buildScene: () =>
            {
                // A straight road at z 50 from x 0 to x 30.
                var road = new GameObject("Road").AddComponent<CarPath>();
                road.Points = new[] { new Vector3(0, 0, 50), new Vector3(30, 0, 50) }
                    .Select(p => { var t = new GameObject("Point").transform; t.position = p; return t; }).ToArray();
            });
            CarController car = null;
            // Waits up to 600 s of game time, one second per step, for a car to spawn.
            for (var i = 0; i < 600 && car == null; i++)
            {
                Engine.RunSeconds(1f);
                car = UnityEngine.Object.FindObjectOfType<CarController>();
            }
            Assert.NotNull(car);
            Assert.Equal(50f, car.transform.position.z, 1);
            Assert.InRange(car.transform.position.x, 0f, 30f);

            // After 5 more seconds the car is inactive and back in the pool, under one of the two
            // prefab keys; ?? tries grey first, then red.
            Engine.RunSeconds(5f);
            Assert.False(car.gameObject.activeSelf);
            var pool = LevelManager.Instance.ObjectPoolController;
            Assert.Same(car, pool.Pop("CarGrayPrefab") ?? pool.Pop("CarRedPrefab"));
        }

        [Fact]
        public void PoolGivesBackLastInFirstAndClearDestroysOnlyItsOwn()
        {
            Boot();
            // A separate pool, not the level's, so only the test's cars are inside.
            var pool = new ObjectPoolController();
            var cars = Enumerable.Range(0, 3).Select(i => new GameObject("Car" + i).AddComponent<CarController>()).ToArray();
            pool.Push("car", cars[0]);
            pool.Push("car", cars[1]);
            pool.Push("car", cars[2], false);
            Assert.False(cars[2].gameObject.activeSelf);
            // The last car pushed comes out first and is active again; pushing with false had
            // deactivated it.
            Assert.Same(cars[2], pool.Pop("car"));
            Assert.True(cars[2].gameObject.activeSelf);
            // An unknown key gives null.
            Assert.Null(pool.Pop("bus"));

            pool.Push("car", cars[2], false);
            // One frame after ClearAll, the cars pushed with the default argument are destroyed.
            // The car pushed with false survives, and the pool is empty.
            pool.ClearAll();
            Engine.RunFrames(1);
            Assert.True(cars[0] == null && cars[1] == null);
            Assert.False(cars[2] == null);
            Assert.Null(pool.Pop("car"));
        }
    }
}
