/*
 * Drives the player's movement, HUD and interaction code with scripted input: keys, gamepad axes
 * and buttons, and touches are set, frames are run, and the tests check the player's transform,
 * HUD widgets and event-bus messages. Boot clears every input these tests use, boots, and slides a
 * large box collider under the player so that each test starts standing on ground. The keyboard
 * does not move the player until P is tapped, so the tests that use keys tap P first. One test
 * subscribes the class itself to the event bus and records the messages it receives, in order.
 * Every test quits the game at its end.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CommonInteractiveObjects.ConcreteInteractiveObjects;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerControlsTests : ISubscriber
    {
        /// <summary>
        /// Holds each received bus message as a string, in arrival order, for the HUD button test
        /// to compare.
        /// </summary>
        private readonly List<string> _events = new List<string>();

        public void ReceiveMessage(BaseEventBusMessage message)
        {
            // A bool payload is appended as ":True" or ":False", so the rotate direction shows in
            // the string, for example "RotateTemplate:True".
            _events.Add(message.MessageName + (message.CustomData is bool b ? ":" + b : ""));
        }

        /// <summary>Boots to the level with a floor under the player; releases what an earlier test held.</summary>
        private static PlayerViewController Boot()
        {
            // Input state outlives a test, so any key, axis, button or touch an earlier test left
            // set would otherwise move the player from the first frame.
            foreach (var key in new[] { KeyCode.P, KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.E, KeyCode.Space, KeyCode.LeftShift })
                Input.SetKey(key, false);
            foreach (var axis in new[] { "Joystick Horizontal 1", "Joystick Vertical 1", "Joystick Horizontal 2", "Joystick Vertical 2" })
                Input.SetAxis(axis, 0f);
            Input.SetButton("Joystick A", false);
            Input.SetTouches();
            TestGame.Boot();
            var player = LevelManager.Instance.GameplayManager.Player;
            // The box is 1 unit tall and its centre is put 0.5 below the player, so its top is
            // exactly at the player's feet. At 200 by 200 it stays under the player through all
            // the walking here.
            var floor = new GameObject("Floor").AddComponent<BoxCollider>();
            floor.size = new Vector3(200f, 1f, 200f);
            // The player is placed before the floor, because the floor's position is taken from
            // the player's.
            player.PlaceOnDefaultPosition();
            floor.transform.position = player.CachedTransform.position + Vector3.down * 0.5f;
            // A few frames let physics settle the player onto the new floor before the test reads
            // its start position.
            Engine.RunFrames(5);
            return player;
        }

        private static void Click(UiButtonController button)
        {
            UIEventListener.Get(button.gameObject).onClick(button.gameObject);
        }

        private static void Press(UiButtonController button, bool pressed)
        {
            // Calls onPress directly, so a press and a release can be sent separately, as a held
            // button.
            UIEventListener.Get(button.gameObject).onPress(button.gameObject, pressed);
        }

        private static T Hud<T>(string path) where T : Component
        {
            // Paths are relative to the controls panel's transform. Transform.Find returns null on
            // a wrong path, which then fails at GetComponent.
            var panel = Object.FindObjectOfType<GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD.UiPlayerControlsPanel>();
            return panel.transform.Find(path).GetComponent<T>();
        }

        private static void Tap(KeyCode key)
        {
            // The key is held for one frame and released on the next, so the key-down and the
            // key-up each fall in their own frame.
            Input.SetKey(key, true);
            Engine.RunFrame();
            Input.SetKey(key, false);
            Engine.RunFrame();
        }

        [Fact]
        public void KeyboardWalksRunsAndJumpsAfterP()
        {
            var player = Boot();
            var start = player.CachedTransform.position;
            var forward = player.CachedTransform.forward;
            Input.SetKey(KeyCode.W, true);
            Engine.RunFrames(10);
            Assert.Equal(start, player.CachedTransform.position); // off until P

            Tap(KeyCode.P);
            var p0 = player.CachedTransform.position;
            Engine.RunFrames(10);
            // Progress is measured along the forward vector taken at the start, so sideways drift
            // does not count.
            var walked = Vector3.Dot(player.CachedTransform.position - p0, forward);
            Assert.True(walked > 1f, "walked " + walked);
            Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.clip != null && a.clip.name.Contains("ground_step_")); // footsteps

            Input.SetKey(KeyCode.LeftShift, true);
            var p1 = player.CachedTransform.position;
            Engine.RunFrames(10);
            // Running with LeftShift must cover more than one and a half times the walking
            // distance in the same ten frames.
            Assert.True(Vector3.Dot(player.CachedTransform.position - p1, forward) > walked * 1.5f);
            Input.SetKey(KeyCode.LeftShift, false);
            Input.SetKey(KeyCode.W, false);

            // Space stays held here; the next Boot releases it.
            Input.SetKey(KeyCode.Space, true);
            Engine.RunFrames(2);
            Assert.True(player.CachedTransform.position.y > start.y + 0.2f);
            TestGame.Quit();
        }

        [Fact]
        public void GamepadSticksMoveAndTurnAndAJumps()
        {
            var player = Boot();
            var start = player.CachedTransform.position;
            var forward = player.CachedTransform.forward;
            // Full forward deflection of the left stick for ten frames must carry the player more
            // than one unit forward.
            Input.SetAxis("Joystick Vertical 1", 1f);
            Engine.RunFrames(10);
            Input.SetAxis("Joystick Vertical 1", 0f);
            Assert.True(Vector3.Dot(player.CachedTransform.position - start, forward) > 1f);

            var yaw = player.PlayerMovementController.RotationHorizontal;
            Input.SetAxis("Joystick Horizontal 2", 1f);
            Engine.RunFrames(10);
            Input.SetAxis("Joystick Horizontal 2", 0f);
            // Full right deflection of the right stick for ten frames turns the yaw by exactly 6
            // degrees (0.6 per frame), checked to two decimals.
            Assert.Equal(yaw + 6f, player.PlayerMovementController.RotationHorizontal, 2);

            // The A button jumps, as Space does on the keyboard.
            Input.SetButton("Joystick A", true);
            Engine.RunFrames(2);
            Input.SetButton("Joystick A", false);
            Assert.True(player.CachedTransform.position.y > start.y + 0.2f);
            TestGame.Quit();
        }

        [Fact]
        public void TouchJoystickMovesThePlayerAndShowsTheHudStick()
        {
            var player = Boot();
            var start = player.CachedTransform.position;
            // The HUD stick is hidden until a finger touches its side of the screen.
            var stick = Hud<Component>("CommonControls/Joystick").gameObject;
            Assert.False(stick.activeSelf);
            // A touch that begins at (300, 300) shows the stick at once. The move to (300, 400),
            // 100 pixels up, then drives the player forward.
            Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(300, 300), phase = TouchPhase.Began });
            Engine.RunFrame();
            Assert.True(stick.activeSelf);
            Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(300, 400), phase = TouchPhase.Moved });
            Engine.RunFrames(10);
            Assert.True(Vector3.Dot(player.CachedTransform.position - start, player.CachedTransform.forward) > 1f);
            // Ending the touch and then clearing the touches hides the stick again.
            Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(300, 400), phase = TouchPhase.Ended });
            Engine.RunFrame();
            Input.SetTouches();
            Assert.False(stick.activeSelf);

            var yaw = player.PlayerMovementController.RotationHorizontal;
            // A second finger on the right of the screen acts as a look drag: 20 pixels to the
            // right must turn the yaw by more than one degree.
            Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(1500, 500), phase = TouchPhase.Began });
            Engine.RunFrame();
            Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(1520, 500), phase = TouchPhase.Moved });
            Engine.RunFrame();
            Input.SetTouches();
            Assert.True(player.PlayerMovementController.RotationHorizontal > yaw + 1f); // a look drag to the right turns right
            TestGame.Quit();
        }

        [Fact]
        public void HudButtonsReachThePlayerControls()
        {
            var player = Boot();
            // Both topics are needed: the use and movement messages come on one, the hand and
            // inventory selections on the other.
            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
            EventBus.Instance.Subscribe(Topic.InventoryEvents, this);
            var y = player.CachedTransform.position.y;
            Click(Hud<UiButtonController>("CommonControls/JumpButton"));
            Engine.RunFrames(2);
            Assert.True(player.CachedTransform.position.y > y + 0.2f);

            var use = Hud<UiButtonController>("ActionButtons/UseButton");
            // A press and then a release of the use button give StartUse then StopUse.
            Press(use, true);
            Press(use, false);
            Click(Hud<UiButtonController>("ActionButtons/InventoryButton"));
            Click(Hud<UiButtonController>("ActionButtons/PdaButton"));
            Click(Hud<UiButtonController>("GroundplacedButtons/RotateRightButton"));
            Click(Hud<UiButtonController>("GroundplacedButtons/RotateLeftButton"));
            Click(Hud<UiButtonController>("GroundplacedButtons/CancelButton"));
            // PlayerMove messages, sent while the player moves, are filtered out so that only the
            // button messages are compared, in the order the buttons were used.
            Assert.Equal(new[] { "StartUse", "StopUse", "ShowQuickInventory", "SelectPda", "RotateTemplate:True", "RotateTemplate:False", "SelectEmptyHands" },
                _events.FindAll(e => !e.StartsWith("PlayerMove")));
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
            EventBus.Instance.Unsubscribe(Topic.InventoryEvents, this);

            // What a tool in hand sends: the hint, then the progress that hides the crosshair midway.
            UiEventsBroadcaster.Instance.Publish(UiEventType.InteractWithObject, new UiEventBase(UiEventType.InteractWithObject, MessagesNames.ShowInteractionHint, "Clean"));
            // A progress of 0.4 fills the bar to 0.4, shows the title with the hint text and hides
            // the crosshair.
            UiEventsBroadcaster.Instance.Publish(UiEventType.InteractWithObject, new UiEventBase(UiEventType.InteractWithObject, MessagesNames.UpdateInteractProgress, 0.4f));
            Assert.True(Hud<UILabel>("CommonControls/Interact/Title").gameObject.activeInHierarchy);
            Assert.Equal("Clean", Hud<UILabel>("CommonControls/Interact/Title").text);
            Assert.Equal(0.4f, Hud<UISprite>("CommonControls/Interact/Progress").fillAmount);
            Assert.False(Hud<UISprite>("CommonControls/Crosshair/Sprite").gameObject.activeSelf);
            TestGame.Quit();
        }

        [Fact]
        public void UseTapOpensAndClosesADoorInReach()
        {
            var player = Boot();
            var door = new GameObject("Door");
            door.AddComponent<BoxCollider>().size = new Vector3(1f, 3f, 0.2f);
            // The door is one unit ahead of the player at a height of 1.6, inside the use reach.
            door.transform.position = player.CachedTransform.position + player.CachedTransform.forward + Vector3.up * 1.6f;
            door.AddComponent<RotatingDoor>(); // closed at 0 degrees, as the door expects
            Tap(KeyCode.P);
            // One E tap toggles the door, and 0.6 s is enough for it to swing.
            Tap(KeyCode.E);
            Engine.RunSeconds(0.6f);
            // The absolute angle difference accepts a 90-degree swing either way, to one decimal.
            Assert.Equal(90f, Mathf.Abs(Mathf.DeltaAngle(0f, door.transform.eulerAngles.y)), 1);
            Tap(KeyCode.E);
            Engine.RunSeconds(0.6f);
            // The door has no parent, so its local angle equals its world angle; back at 0 means
            // closed.
            Assert.Equal(0f, Mathf.DeltaAngle(0f, door.transform.localEulerAngles.y), 1);
            TestGame.Quit();
        }

        [Fact]
        public void RespawnFromTheOptionsReturnsThePlayerOnceIn120Seconds()
        {
            var player = Boot();
            var home = player.CachedTransform.position;
            // The options view is opened again before each respawn click, and it is looked up
            // again each time after one frame.
            System.Func<UiIngameOptionsView> options = () =>
            {
                Click(Hud<UiButtonController>("ActionButtons/OptionsButton"));
                Engine.RunFrame();
                return Object.FindObjectOfType<UiIngameOptionsView>();
            };
            // Moving the player 20 units along x gives the respawn something to undo.
            player.CachedTransform.position = home + new Vector3(20f, 0f, 0f);
            Click(options().RespawnButton);
            // The first respawn puts the player back at home exactly, to three decimals.
            Assert.Equal(0f, Vector3.Distance(home, player.CachedTransform.position), 3);

            player.CachedTransform.position = home + new Vector3(20f, 0f, 0f);
            // A second respawn inside the cooldown leaves the player 20 units away and shows the
            // remaining time instead.
            Click(options().RespawnButton);
            Engine.RunFrame();
            Assert.Equal(home.x + 20f, player.CachedTransform.position.x, 2);
            // The prefix matches a remaining time that starts with 12, as 120 does right after the
            // first respawn.
            Assert.StartsWith("You can respawn again in 12", Hud<UILabel>("ActionButtons/ResourceIncome/Name").text);
            TestGame.Quit();
        }

        [Fact]
        public void KeyboardDiagonalKeepsBothDirections()
        {
            var player = Boot();
            var start = player.CachedTransform.position;
            Tap(KeyCode.P);
            // S and A together must move the player both back and left; neither direction may
            // cancel the other.
            Input.SetKey(KeyCode.S, true);
            Input.SetKey(KeyCode.A, true);
            Engine.RunFrames(10);
            Input.SetKey(KeyCode.S, false);
            Input.SetKey(KeyCode.A, false);
            var moved = player.CachedTransform.position - start;
            // Each component is checked against the facing at the end of the run, and each must be
            // more than half a unit.
            Assert.True(Vector3.Dot(moved, player.CachedTransform.forward) < -0.5f, "back " + moved);
            Assert.True(Vector3.Dot(moved, player.CachedTransform.right) < -0.5f, "left " + moved);
            TestGame.Quit();
        }

        [Fact]
        public void WindowAndSlidingDoorOpenOnlyOnAShortTapWithinReach()
        {
            var player = Boot();
            var ahead = player.CachedTransform.forward;
            var eye = player.CachedTransform.position + Vector3.up * 1.6f;
            var window = new GameObject("Window");
            window.AddComponent<BoxCollider>();
            // Components added to an inactive object get Awake only on activation, so the window's
            // setup runs after OpeningPart is assigned.
            window.SetActive(false);
            var sash = new GameObject("Sash").transform;
            sash.parent = window.transform;
            window.AddComponent<VerticalOpenWindow>().OpeningPart = sash;
            window.SetActive(true);
            // At 2.5 units in front of the eye, the window is beyond the use reach.
            window.transform.position = eye + ahead * 2.5f;
            Tap(KeyCode.P);
            Tap(KeyCode.E);
            Engine.RunSeconds(1f);
            Assert.Equal(0f, sash.localPosition.y); // out of reach

            // At one unit ahead it is in reach, and a tap raises the sash by 1.
            window.transform.position = eye + ahead;
            Tap(KeyCode.E);
            Engine.RunSeconds(1f);
            Assert.Equal(1f, sash.localPosition.y, 3);
            // E is held through a frame and 350 ms of real time, then released by Tap. The release
            // comes after a hold, so it must not toggle the window back.
            Input.SetKey(KeyCode.E, true);
            Engine.RunFrame();
            System.Threading.Thread.Sleep(350);
            Tap(KeyCode.E); // released after a hold: not a tap
            Engine.RunSeconds(1f);
            Assert.Equal(1f, sash.localPosition.y, 3);

            // The window is moved 50 units away so that the use ray reaches the sliding door now
            // placed in its spot.
            window.transform.position = eye + ahead * 50f;
            var door = new GameObject("SlidingDoor");
            door.AddComponent<BoxCollider>();
            door.transform.position = eye + ahead;
            door.AddComponent<SlidingDoor>().HorizontalShift = 0.8f;
            Tap(KeyCode.E);
            Engine.RunSeconds(1f);
            // A sliding door starts where it was placed and opens by its HorizontalShift along
            // local x: the eye's x plus the forward x plus 0.8.
            Assert.Equal(eye.x + ahead.x + 0.8f, door.transform.localPosition.x, 3);
            TestGame.Quit();
        }

        [Fact]
        public void NotificationStaysForItsWholeTime()
        {
            Boot();
            var banner = Object.FindObjectOfType<GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD.UiInfoLogTextPanel>().transform.Find("Notification");
            var rest = banner.localPosition;
            // The notification is shown for 1 s. The 1.5 s run covers the 0.7 s slide-in and most
            // of the display time.
            UiEventsBroadcaster.Instance.Publish(UiEventType.ShowNotification, new UiShowNotificationMessage(MessagesNames.ShowPlayerNotification, "saved", 1f));
            Engine.RunSeconds(1.5f); // 0.7 s slide-in, then 1 s shown
            // While shown, the banner sits 158 units below its resting position.
            Assert.Equal(rest.y - 158f, banner.localPosition.y, 2);
            // The message text is shown in upper case.
            Assert.Equal("SAVED", banner.Find("Label").GetComponent<UILabel>().text);
            // After a further 0.7 s the banner has slid back to rest.
            Engine.RunSeconds(0.7f);
            Assert.Equal(rest.y, banner.localPosition.y, 2);
            TestGame.Quit();
        }
    }
}
