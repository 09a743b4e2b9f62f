/*
 * Plays through buying, selling and visiting houses and taking a cleaning job from the PDA,
 * checking money, ownership, house prices, quest tasks and HUD labels. Each test boots from a
 * deleted save with TestHouse's rooms built when the level loads. Before any move that loads
 * another scene, the test arranges for that scene to build the rooms again, renamed to the room
 * ids the destination's house or quest expects. Moves are made by clicking PDA tabs, list items
 * and dialog buttons found through reflection. RunSettled then runs frames so that the save writes
 * a move starts finish before the next scene reads them. Money is set directly through
 * HardCurrency.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using GameLogicScripts;
using GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkUi;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class RealtyWorkTests
    {
        private static PlayerCurrentLocationManager Locations =>
            MainGameLogicManager.Instance.GlobalWorldController.EntityManager.PlayerController.CurrentLocationManager;

        /// <summary>
        /// Reads a field declared on the object's own runtime type, public or not; used here for
        /// the dialog buttons and labels.
        /// </summary>
        private static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

        private static void Click(Component c) => UIEventListener.Get(c.gameObject).onClick(c.gameObject);
        /// <summary>
        /// Dialog buttons are stored as GameObject fields, so this overload clicks them without a
        /// component.
        /// </summary>
        private static void Click(GameObject go) => UIEventListener.Get(go).onClick(go);

        private static void Boot()
        {
            // Removing a renaming hook left by an earlier test keeps it from also building and
            // renaming rooms in this boot's scene.
            SceneManager.sceneLoaded -= _build;
            TestGame.DeleteSave();
            TestHouse.BuildWhenNextSceneLoads();
            TestGame.Boot();
            // Two and a half seconds let the level load and TestHouse build before the test reads
            // anything.
            Engine.RunSeconds(2.5f);
        }

        /// <summary>Opens the PDA as the player does and shows its tab.</summary>
        private static UiPlayerPdaPanel OpenPdaTab(string tabButton)
        {
            // The PDA is opened only when its panel does not exist yet, so later tab switches
            // reuse the open panel.
            if (Object.FindObjectOfType<UiPlayerPdaPanel>() == null)
            {
                Click(Field<UiButtonController>(Object.FindObjectOfType<UiActionButtonsView>(), "_showPdaButton"));
                Engine.RunSeconds(1);
            }
            var panel = Object.FindObjectOfType<UiPlayerPdaPanel>();
            Click(Field<UiButtonController>(panel, tabButton));
            Engine.RunSeconds(1);
            return panel;
        }

        /// <summary>
        /// Builds TestHouse's two rooms when the next scene loads, with the living room and the bathroom renamed
        /// (rooms and their surfaces) to the given room ids of a house or quest template.
        /// </summary>
        private static System.Action<Scene, LoadSceneMode> _build;

        private static void BuildRoomsWhenNextSceneLoads(string livingRoomAs, string bathroomAs)
        {
            // The previous hook is removed before it is replaced, so at most one renaming hook is
            // registered.
            SceneManager.sceneLoaded -= _build;
            _build = (scene, mode) =>
            {
                // The hook removes itself first, so it runs for one scene load only.
                SceneManager.sceneLoaded -= _build;
                var house = TestHouse.Build();
                foreach (var c in house.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    // GetField with no binding flags finds only a public field named UniqueId;
                    // components without a string one are left alone.
                    var id = c.GetType().GetField("UniqueId");
                    // The prefix lengths are 11 for "living_room" and 8 for "bathroom", so the
                    // rest of the id is kept. For example, "living_room_floor" renamed as "hall"
                    // becomes "hall_floor". Ids with neither prefix stay as they are.
                    if (id != null && id.FieldType == typeof(string) && id.GetValue(c) is string value)
                        id.SetValue(c, value.StartsWith("living_room") ? livingRoomAs + value.Substring(11)
                            : value.StartsWith("bathroom") ? bathroomAs + value.Substring(8) : value);
                }
            };
            SceneManager.sceneLoaded += _build;
        }

        private static void SetMoney(int amount)
        {
            // Purchase money is zeroed first; the asserts show that GetMoneyAmount then equals the
            // amount written.
            HardCurrency.Instance.WritePurchaseMoney(0, 0);
            HardCurrency.Instance.WriteMoney(amount, 0);
        }

        private static UiRealtyItemView House(string name) =>
            Object.FindObjectsOfType<UiRealtyItemView>().Single(i => i.RealtyHouseController.GetTemplate().Names[0] == name);

        /// <summary>Clicks a list item, then the button of the dialog it opens, and lets the dialog close.</summary>
        private static void Choose<TDialog>(Component item, string button) where TDialog : Component
        {
            Click(item);
            // The dialog is looked up only after the click, because the click is what opens it.
            Click(Field<GameObject>(Object.FindObjectOfType<TDialog>(), button));
            RunSettled(1);
        }

        /// <summary>
        /// Runs frames giving the save writes that a move publishes (on the thread pool) time to end before the new
        /// scene reads those files: a scene loads here in a frame or two.
        /// </summary>
        private static void RunSettled(float seconds)
        {
            // The loop runs about seconds / Engine.FrameTime frames, one at a time.
            for (var t = 0f; t < seconds; t += Engine.FrameTime)
            {
                Engine.RunFrame();
                // Waits up to 500 ms for the thread pool queue to drain. On timeout the loop goes
                // on anyway.
                SpinWait.SpinUntil(() => ThreadPool.PendingWorkItemCount == 0, 500);
                // PendingWorkItemCount counts only queued items, not ones already running, so a
                // short sleep gives running writes time to finish.
                Thread.Sleep(20);
            }
        }

        /// <summary>Goes to the small apartment job from the PDA; its house has the quest's apartment_room and a storage room.</summary>
        private static void GoToWork(string dialogButton = "_goToWorkButton")
        {
            OpenPdaTab("_workQuestsViewButton");
            // The house's living room becomes the quest's apartment_room and its bathroom becomes
            // storage.
            BuildRoomsWhenNextSceneLoads("apartment_room", "storage");
            var job = Object.FindObjectsOfType<UiWorkLocationItemView>().Single(i => i.WorkLocationController.GetTemplate().Names[0] == "small_apartment_job");
            // The default button enters the job. Passing "_closingBackground" dismisses the dialog
            // instead.
            Choose<UiWorkInteractionDialogView>(job, dialogButton);
            RunSettled(3);
        }

        private static WorkQuestTask Task(string id) =>
            Locations.PlayerQuestManager.CurrentQuest.GetAllQuestRoomControllers().SelectMany(r => r.GetTasks()).Single(t => t.TaskId == id);

        /// <summary>Clears the apartment room's garbage and dirt and paints its two walls white, as the tools end their work.</summary>
        private static void FinishApartmentRoom()
        {
            var room = TestHouse.Room("apartment_room");
            // FinishInteract is called directly, as a finished tool would, instead of playing the
            // interaction.
            foreach (var garbage in room.GetComponentsInChildren<GarbageInteractive>())
                garbage.FinishInteract();
            foreach (var spot in room.GetComponentsInChildren<DirtySpotInteractive>())
                spot.FinishInteract();
            foreach (var wall in room.Walls)
                wall.InteractiveSurface.SetState(ItemBasePool.Instance.GetItem("paint_white"), true);
            Engine.RunFrames(2);
        }

        /// <summary>
        /// Takes the item in hand as the inventory does (when given), stands the player at feet with its camera's
        /// centre ray on target and holds the HUD's use button for the given seconds.
        /// </summary>
        private static void UseAt(string select, Vector3 feet, Vector3 target, float seconds)
        {
            // The selection is published with null data, as the inventory sends it.
            if (select != null)
                EventBus.Instance.Publish(Topic.InventoryEvents, new BaseEventBusMessage(Topic.InventoryEvents, select, null));
            var player = LevelManager.Instance.GameplayManager.Player;
            player.CachedTransform.position = feet;
            var cam = player.PlayerCameraFxController.PlayerCamera.GetCamera().transform;
            // Each round aims from the camera's current position and then lets ten frames apply
            // the new rotation, so the aim is corrected if turning moves the camera.
            for (var i = 0; i < 3; i++)
            {
                var dir = target - cam.position;
                // Yaw is atan2 of x over z in degrees: a target at (1, 0, 1) from the camera gives
                // 45. Pitch is the asin of the rise over the distance: one up and one ahead also
                // gives 45.
                player.PlayerMovementController.RotationHorizontal = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
                player.PlayerMovementController.RotationVertical = Mathf.Asin(dir.y / dir.magnitude) * Mathf.Rad2Deg;
                Engine.RunFrames(10);
            }
            var use = Object.FindObjectOfType<UiPlayerControlsPanel>().transform.Find("ActionButtons/UseButton").gameObject;
            // The use button is held for the whole interaction time, then released, and two frames
            // let the result apply.
            UIEventListener.Get(use).onPress(use, true);
            Engine.RunSeconds(seconds);
            UIEventListener.Get(use).onPress(use, false);
            Engine.RunFrames(2);
        }

        [Fact]
        public void AHouseIsBoughtAtItsStartPriceOnlyWithEnoughMoney()
        {
            Boot();
            SetMoney(1000);
            OpenPdaTab("_propertyViewButton");
            var suburb = House("suburban_house");
            // The label shows the start price of 20000, and the house the player lives in is
            // marked as current.
            Assert.Equal("Buy this house for 20000$", Field<UILabel>(suburb, "_housePriceLabel").text);
            Assert.Equal("You are in this house", Field<UILabel>(House("starter_house"), "_housePriceLabel").text);

            // With 1000 the purchase fails: the player does not own the house and no money is
            // taken.
            Choose<UiHouseInteractionDialogView>(suburb, "_buyHouseButton");
            Assert.False(suburb.RealtyHouseController.IsPlayerOwner());
            Assert.Equal(1000, HardCurrency.Instance.GetMoneyAmount());

            SetMoney(30000);
            // With 30000 the purchase succeeds at the start price: 30000 - 20000 = 10000 left.
            Choose<UiHouseInteractionDialogView>(suburb, "_buyHouseButton");
            Assert.True(suburb.RealtyHouseController.IsPlayerOwner());
            Assert.Equal(10000, HardCurrency.Instance.GetMoneyAmount());
            Assert.Equal("Your property", Field<UILabel>(suburb, "_housePriceLabel").text);
        }

        [Fact]
        public void TheHousePriceFollowsItsStateAndSellingPaysTheCurrentPrice()
        {
            Boot();
            SetMoney(30000);
            OpenPdaTab("_propertyViewButton");
            var suburb = House("suburban_house");
            Choose<UiHouseInteractionDialogView>(suburb, "_buyHouseButton");
            // The suburban house's quest rooms are hall and kitchen, so the TestHouse rooms are
            // renamed to these before the move.
            BuildRoomsWhenNextSceneLoads("hall", "kitchen");
            Choose<UiHouseInteractionDialogView>(House("suburban_house"), "_goToHouseButton");
            RunSettled(3);
            var found = suburb.RealtyHouseController.GetCurrentPriceForSale(); // set by UpdateDataFromLevel on arrival
            // All dirt and garbage are cleared so that the house's state, and with it its price,
            // improves.
            foreach (var spot in Object.FindObjectsOfType<DirtySpotInteractive>())
                spot.FinishInteract();
            foreach (var garbage in Object.FindObjectsOfType<GarbageInteractive>())
                garbage.FinishInteract();

            // Going back to the starter house builds TestHouse with its own room names.
            TestHouse.BuildWhenNextSceneLoads();
            OpenPdaTab("_propertyViewButton");
            Choose<UiHouseInteractionDialogView>(House("starter_house"), "_goToHouseButton");
            RunSettled(3);
            Assert.NotNull(TestHouse.Room("living_room"));
            var price = suburb.RealtyHouseController.GetCurrentPriceForSale(); // the house as left, cleaned
            // The price after cleaning must be above the price on arrival and must differ from the
            // start price.
            Assert.True(price > found);
            Assert.NotEqual(20000, price);
            OpenPdaTab("_propertyViewButton");
            Choose<UiHouseInteractionDialogView>(House("suburban_house"), "_sellHouseButton");
            Assert.False(suburb.RealtyHouseController.IsPlayerOwner());
            // Selling pays the current price on top of the 10000 left after buying.
            Assert.Equal(10000 + price, HardCurrency.Instance.GetMoneyAmount());
        }

        [Fact]
        public void AJobIsEnteredOnlyWithItsRequiredMoneyAndItsHouseIsBuiltFromTheQuest()
        {
            Boot();
            SetMoney(50);
            // With 50 the job dialog is dismissed, the player stays in the realty house with no
            // quest, and the plain rooms remain.
            GoToWork("_closingBackground");
            Assert.Equal(LocationType.RealtyHouse, Locations.CurrentLocationType);
            Assert.Null(Locations.PlayerQuestManager.CurrentQuest);
            Assert.NotNull(TestHouse.Room("living_room"));

            SetMoney(100);
            GoToWork();
            Assert.True(TestGame.InLevel());
            Assert.Equal(LocationType.Work, Locations.CurrentLocationType);
            Assert.Equal("small_apartment_cleaning", Locations.PlayerQuestManager.CurrentQuest.QuestId);
            var room = TestHouse.Room("apartment_room");
            // The walls start with the putty state that the quest sets up.
            Assert.Equal("putty_wall", room.Walls[0].InteractiveSurface.GetSaveModel().AppliedItem.Names[0]);
            // The dirt task starts with one count for each dirt spot in the room, and there is at
            // least one.
            Assert.Equal(room.GetDirtySpotsCountInThisRoom(), Task("apartment_room_remove_dirt").StartTaskAmount);
            Assert.True(Task("apartment_room_remove_dirt").StartTaskAmount > 0);
        }

        [Fact]
        public void CleaningADirtSpotAndPaintingAWallMoveTheRoomsTasksAndTheHudAndAreRestoredOnANewBoot()
        {
            Boot();
            SetMoney(500);
            GoToWork();
            var room = TestHouse.Room("apartment_room");
            var start = Task("apartment_room_remove_dirt").StartTaskAmount;
            var spots = room.GetComponentsInChildren<DirtySpotInteractive>();
            var spot = spots.OrderByDescending(d => d.transform.position.y).First(); // high up, over the garbage
            // The mop is used for 4 s from the room's centre, aimed at the highest spot's collider
            // centre.
            UseAt("SelectMop", new Vector3(0, 0.05f, 0), spot.GetComponent<Collider>().bounds.center, 4f);
            // The roller loads paint from a bucket (as bought and placed), then paints the first wall (z = 2) away from its dirt.
            var white = ItemBasePool.Instance.GetItem("paint_white");
            // The bucket is made from the paint's prefab and put 1.5 units behind the centre, as
            // if bought and placed.
            var bucket = AssetResourcesManager.InstantiateFromReferenceScaleSaving(white.PrefabsProperties.Prefab).GetComponent<PaintBucketInteractive>();
            bucket.Initialize(white);
            bucket.transform.position = new Vector3(0, 0, -1.5f);
            UseAt("SelectPaintRoller", new Vector3(0, 0.05f, 0), bucket.GetComponent<Collider>().bounds.center, 2f);
            // The candidates are six points on the wall at z = 2 (x of -1.5, 0 or 1.5; y of 1.4 or
            // 2.3). The chosen point is the one farthest from its nearest remaining dirt spot.
            // Destroyed spots compare equal to null and are skipped.
            var bare = new[] { -1.5f, 0f, 1.5f }.SelectMany(x => new[] { 1.4f, 2.3f }.Select(y => new Vector3(x, y, 2)))
                .OrderByDescending(p => spots.Where(d => d != null).Min(d => Vector3.Distance(p, d.transform.position))).First();
            // The player stands at half the point's x and 0.8 along z, and paints for 4 s.
            UseAt(null, new Vector3(bare.x * 0.5f, 0.05f, 0.8f), bare, 4f);
            room.Walls[1].InteractiveSurface.SetState(ItemBasePool.Instance.GetItem("brick_wall"), true); // not the task's item
            Engine.RunFrames(2);
            // One spot is cleaned and only the white wall counts, so dirt is at start - 1 and
            // painting at 1.
            Assert.Equal(start - 1, Task("apartment_room_remove_dirt").TaskAmount);
            Assert.Equal(1, Task("apartment_room_paint_walls").TaskAmount);
            var rows = Object.FindObjectsOfType<UiRoomWorkTaskView>().Select(r => Field<UILabel>(r, "_taskAmountLabel").text).ToList();
            // The HUD task rows show each task as done over total, for example "1/2" for the two
            // walls.
            Assert.Contains("1/" + start, rows);
            Assert.Contains("1/2", rows);

            TestGame.Quit();
            // The new boot loads the job again, so its rooms are renamed to the quest's ids once
            // more before the scene loads.
            BuildRoomsWhenNextSceneLoads("apartment_room", "storage");
            TestGame.Boot();
            RunSettled(1);
            // Both task counts come back from the save unchanged.
            Assert.Equal(start - 1, Task("apartment_room_remove_dirt").TaskAmount);
            Assert.Equal(1, Task("apartment_room_paint_walls").TaskAmount);
        }

        [Fact]
        public void OneFinishedRoomOfTwoIsNotShownAsAllRoomsDone()
        {
            Boot();
            SetMoney(500);
            GoToWork();
            FinishApartmentRoom();
            var widget = Object.FindObjectOfType<AllRoomsProgressWidget>();
            // Only the apartment room of the two quest rooms is done, so the widget reads "1 / 2"
            // and its completed sprite stays off.
            Assert.Equal("1 / 2", Field<UILabel>(widget, "_completedPercentLabel").text);
            Assert.False(Field<UISprite>(widget, "_completedSprite").enabled);
        }

        [Fact]
        public void LeavingWorkFromTheHudPaysTheRewardEarnedAndTakesThePlayerHome()
        {
            Boot();
            SetMoney(500);
            GoToWork();
            FinishApartmentRoom();
            var reward = Locations.PlayerQuestManager.CurrentQuest.GetCurrentRewardPrice();
            // The reward for one finished room of two is asserted to lie between 360 and 599.
            Assert.InRange(reward, 360, 599);

            TestHouse.BuildWhenNextSceneLoads();
            // The HUD's leave button opens the leaving dialog, and that dialog's own leave button
            // confirms.
            Click(Field<GameObject>(Object.FindObjectOfType<UiLocationCurrentWorkQuestsView>(), "_leaveWorkButton"));
            Click(Field<GameObject>(Object.FindObjectOfType<UiLeavingWorkDialogView>(), "_leaveWorkButton"));
            RunSettled(3);
            // The reward is added to the 500 set before the job. The quest is cleared and the
            // player is back at the starter house.
            Assert.Equal(500 + reward, HardCurrency.Instance.GetMoneyAmount());
            Assert.Null(Locations.PlayerQuestManager.CurrentQuest);
            Assert.Equal("starter_house", Locations.PlayerRealtyController.GetCurrentPlayerHouse().GetTemplate().Names[0]);
            Assert.NotNull(TestHouse.Room("living_room"));
        }

        [Fact]
        public void GoingToAHouseFromWorkAsksFirstAndStaysAtWorkWhenTheQuestionIsDismissed()
        {
            Boot();
            SetMoney(500);
            GoToWork();
            OpenPdaTab("_propertyViewButton");
            Choose<UiHouseInteractionDialogView>(House("starter_house"), "_goToHouseButton");
            // The leaving question is dismissed by its background, so the move does not happen and
            // the quest and its rooms remain.
            Click(Field<GameObject>(Object.FindObjectOfType<UiLeavingWorkDialogView>(), "_closingBackground"));
            RunSettled(3);
            Assert.Equal(LocationType.Work, Locations.CurrentLocationType);
            Assert.NotNull(Locations.PlayerQuestManager.CurrentQuest);
            Assert.NotNull(TestHouse.Room("apartment_room"));
        }
    }
}
