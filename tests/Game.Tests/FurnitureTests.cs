/*
 * Drives furniture placement end to end through the HUD. Each test boots into the test house,
 * picks a shop item by publishing the shop's selection message, stands and aims the player, and
 * taps or holds the on-screen buttons while the engine runs frames. Assertions then read the
 * placed controllers found in the scene, the player's money and the furniture manager's comfort
 * and cost totals. The helpers work on the shared game singletons, so each test starts with Boot,
 * which by default deletes the save first.
 */
using System.IO;
using System.Linq;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CeilingItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.InteriorPlacerItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WallFurnitureItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using UnityEngine;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using Firebase.Analytics;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using Xunit;

namespace Game.Tests
{
    public class FurnitureTests
    {
        /// <summary>
        /// Looked up through LevelManager on each use rather than kept, so after GoToHouse it
        /// refers to the level current at that time.
        /// </summary>
        private static PlayerViewController Player => LevelManager.Instance.GameplayManager.Player;

        /// <summary>Boots into the test house with the template's table moved out of the way and the given money.</summary>
        private static void Boot(int money, bool fresh = true)
        {
            // With fresh false the save on disk is kept, and the template's tables are left where
            // they are.
            if (fresh)
                TestGame.DeleteSave();
            // Called before Boot so that the house rooms are built as the scene Boot loads comes
            // up.
            TestHouse.BuildWhenNextSceneLoads();
            TestGame.Boot();
            // Two and a half seconds of engine time pass before the scene is searched for tables
            // and clutter.
            Engine.RunSeconds(2.5f);
            // The template's table and the random dirt and garbage leave the rooms free.
            if (fresh)
                foreach (var table in All<FurnitureItemPlacedController>())
                    table.transform.position = new Vector3(30, 0, 30);
            // The Cast to Component lets the garbage and dirt arrays be joined into one sequence.
            // Both kinds are deactivated, not destroyed.
            foreach (var clutter in All<GarbageInteractive>().Cast<Component>().Concat(All<DirtySpotInteractive>()))
                clutter.gameObject.SetActive(false);
            HardCurrency.Instance.WriteMoney(money, 0);
            // Purchase money is zeroed too, and the tests then expect GetTotalMoneyAmount to be
            // the given money minus what they buy, e.g. 500 - 150 after one table.
            HardCurrency.Instance.WritePurchaseMoney(0, 0);
        }

        /// <summary>Stands the player at feet and turns the view to the point, then lets the view settle.</summary>
        private static void Aim(Vector3 feet, Vector3 target)
        {
            Player.CachedTransform.position = feet;
            // The eye is 1.6 above the feet, and yaw is measured from +z toward +x. For feet (0,
            // 0, -1.5) and target (0.52, 0, 0.83), d is (0.52, -1.6, 2.33). That gives a yaw of
            // atan2(0.52, 2.33), about 12.6 degrees, and a pitch of atan2(-1.6, 2.39), about -33.8
            // degrees, negative for a point below the eye.
            var d = target - (feet + Vector3.up * 1.6f);
            var move = Player.PlayerMovementController;
            move.RotationHorizontal = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            move.RotationVertical = Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg;
            // Twenty frames let the view and the placement template follow the new angles before
            // the caller asserts or presses.
            Engine.RunFrames(20);
        }

        /// <summary>What the items shop sends once the PDA is put away: the picked item into the shared slot.</summary>
        private static void Pick(string item)
        {
            // The item holder is created with a count of 1 of the named item, and three frames run
            // after the publish.
            EventBus.Instance.Publish(Topic.InventoryEvents, new BaseEventBusMessage(Topic.InventoryEvents, "SelectShopItem",
                ItemHolderFactory.Instance.GetItem(item, 1)));
            Engine.RunFrames(3);
        }

        /// <summary>
        /// Paths are relative to the controls panel. Transform.Find returns null for a wrong path,
        /// so reading gameObject then throws.
        /// </summary>
        private static GameObject Hud(string path) =>
            Object.FindObjectOfType<UiPlayerControlsPanel>().transform.Find(path).gameObject;

        private static void Use()
        {
            // A tap: press, two frames, release, two frames. The move test holds the press for 1.5
            // seconds instead.
            var use = Hud("ActionButtons/UseButton");
            UIEventListener.Get(use).onPress(use, true);
            Engine.RunFrames(2);
            UIEventListener.Get(use).onPress(use, false);
            Engine.RunFrames(2);
        }

        private static void Click(string path)
        {
            var go = Hud(path);
            // Calls the button's click handler directly, with no press and release around it.
            UIEventListener.Get(go).onClick(go);
            Engine.RunFrames(2);
        }

        private class Listener : ISubscriber
        {
            public readonly System.Collections.Generic.List<BaseEventBusMessage> Received = new System.Collections.Generic.List<BaseEventBusMessage>();

            /// <summary>
            /// Subscribes on the shared bus when constructed, so it records only messages published
            /// after it exists.
            /// </summary>
            public Listener(Topic topic) => EventBus.Instance.Subscribe(topic, this);

            public void ReceiveMessage(BaseEventBusMessage message) => Received.Add(message);
        }

        private static (float Comfort, int Cost) FurnitureComfortAndCost()
        {
            float comfort = 0;
            var cost = 0;
            // The manager fills both totals through ref arguments. The tests expect the cost to
            // count every placed table, including the one Boot moved to (30, 0, 30).
            LevelManager.Instance.GameplayManager.FurnitureItemsManager.GetItemsComfortCoefficientAndTotalCost(ref comfort, ref cost);
            return (comfort, cost);
        }

        /// <summary>Picks the table, aims at the floor point, turns it once clockwise and presses use.</summary>
        private static void PlaceTable(Vector3 at)
        {
            Pick("table_wooden");
            Aim(new Vector3(0, 0, -1.5f), at);
            // One RotateRight click gives the 15-degree turn that the tests expect on the placed
            // table.
            Click("GroundplacedButtons/RotateRightButton");
            Use();
        }

        /// <summary>
        /// Tolerance is 0.001 units, and a failure message shows both vectors.
        /// </summary>
        private static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " != " + actual);

        private static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

        [Fact]
        public void FloorFurnitureFollowsTheAimRotatesAndPlacingPaysAndIsTracked()
        {
            Boot(500);
            var places = new Listener(Topic.HouseEvents);
            // Counted before acting, so the later check sees exactly one new PlaceItem analytics
            // event however many were recorded earlier.
            var logged = FirebaseAnalytics.RecordedEvents.Count(e => e.Name == "PlaceItem");
            var oneTable = FurnitureComfortAndCost().Comfort; // the template's table
            Pick("table_wooden");
            Aim(new Vector3(0, 0, -1.5f), new Vector3(0.52f, 0, 0.83f));
            // While an item is picked there is a single template, and the aim point 0.52, 0.83
            // must put it at 0.5, 0.8.
            var template = Assert.Single(All<FurnitureItemTemplateController>());
            Near(new Vector3(0.5f, 0, 0.8f), template.transform.position);
            Click("GroundplacedButtons/RotateRightButton");
            // The precision of 2 compares the angle to two decimal places.
            Assert.Equal(15f, template.transform.eulerAngles.y, 2);
            Use();
            // The x < 10 filter skips the template's table that Boot moved to x = 30.
            var table = All<FurnitureItemPlacedController>().Single(f => f.transform.position.x < 10);
            Near(new Vector3(0.5f, 0, 0.8f), table.transform.position);
            Assert.Equal(15f, table.transform.eulerAngles.y, 2);
            // One table at 150 comes out of the 500, while the cost total counts both tables, 2 ×
            // 150.
            Assert.Equal(500 - 150, HardCurrency.Instance.GetTotalMoneyAmount());
            Assert.Equal(2 * 150, FurnitureComfortAndCost().Cost);
            Assert.True(FurnitureComfortAndCost().Comfort > oneTable); // a second copy adds comfort
            // The single placement must produce exactly one HouseEvents message, and it must be an
            // ItemPlaceMessage.
            var placed = Assert.IsType<ItemPlaceMessage>(Assert.Single(places.Received));
            Assert.Equal(logged + 1, FirebaseAnalytics.RecordedEvents.Count(e => e.Name == "PlaceItem"));

            Click("GroundplacedButtons/CancelButton");
            // After Cancel no template may still be active in the hierarchy.
            Assert.Empty(All<FurnitureItemTemplateController>().Where(t => t.gameObject.activeInHierarchy));
        }

        [Fact]
        public void WallCeilingSurfaceAndInteriorItemsArePlacedPaidAndTracked()
        {
            Boot(1000);
            Pick("painting_landscape");
            Aim(new Vector3(0, 0, 0), new Vector3(0.5f, 1.5f, 2f));
            Use();
            var painting = Assert.Single(All<WallFurnitureItemPlacedController>());
            // The painting aimed at z = 2 must sit at the aimed point and face -z.
            Near(new Vector3(0.5f, 1.5f, 2f), painting.transform.position);
            Near(new Vector3(0, 0, -1), painting.transform.forward);

            Pick("ceiling_lamp_simple");
            Aim(new Vector3(0, 0, -1f), new Vector3(0.52f, 2.8f, 0.53f));
            Use();
            var lamp = Assert.Single(All<CeilingItemPlacedController>());
            // The lamp keeps the aimed height of 2.8, with x and z brought from 0.52 and 0.53 to
            // 0.5.
            Near(new Vector3(0.5f, 2.8f, 0.5f), lamp.transform.position);

            Pick("flower_pot");
            Aim(new Vector3(0, 0, -1f), new Vector3(1.02f, 0, 0.53f));
            Use();
            var pot = Assert.Single(All<SurfacePlacingItemPlacedController>());
            Near(new Vector3(1f, 0, 0.5f), pot.transform.position);

            var placer = All<InteriorPlacer>().Single();
            // The interior placer already holds an item, which is sold first. After one frame the
            // total must be 1000 less 80, 60 and 30 for the three purchases, with no change from
            // the sale.
            Assert.True(placer.GetComponentInChildren<InteriorPlacerItemPlacedController>().Sell());
            Engine.RunFrames(1);
            Assert.Equal(1000 - 80 - 60 - 30, HardCurrency.Instance.GetTotalMoneyAmount());
            Pick("bathtub_white");
            Aim(new Vector3(5, 0, -1.5f), new Vector3(5, 0.2f, 1));
            Use();
            // The placer's item names the bathtub, and a further 250 is paid.
            Assert.Equal("bathtub_white", placer.GetPlacedItem().Names[0]);
            Assert.Equal(1000 - 80 - 60 - 30 - 250, HardCurrency.Instance.GetTotalMoneyAmount());
        }

        [Fact]
        public void HoldingUseOnAPlacedTableMovesItWithoutPayingAgain()
        {
            Boot(500);
            PlaceTable(new Vector3(0.52f, 0, 0.83f));
            Click("GroundplacedButtons/CancelButton");
            // Aims at the top of the placed table at height 0.8, then holds use for 1.5 seconds.
            Aim(new Vector3(0.5f, 0, -0.5f), new Vector3(0.5f, 0.8f, 0.8f));
            var use = Hud("ActionButtons/UseButton");
            UIEventListener.Get(use).onPress(use, true);
            Engine.RunSeconds(1.5f);
            UIEventListener.Get(use).onPress(use, false);
            Engine.RunFrames(2);
            // The second aim and tap put the table down at (-1, 0, 0.5), and the test expects it
            // to keep its 15-degree turn and be back on layer 0.
            Aim(new Vector3(0, 0, -1.5f), new Vector3(-1f, 0, 0.5f));
            Use();
            var table = All<FurnitureItemPlacedController>().Single(f => f.transform.position.x < 10);
            Near(new Vector3(-1f, 0, 0.5f), table.transform.position);
            Assert.Equal(15f, table.transform.eulerAngles.y, 2);
            Assert.Equal(0, table.gameObject.layer);
            // Moving costs nothing: the total stays at 500 - 150, and the cost total still counts
            // two tables.
            Assert.Equal(500 - 150, HardCurrency.Instance.GetTotalMoneyAmount());
            Assert.Equal(2 * 150, FurnitureComfortAndCost().Cost);
        }

        [Fact]
        public void TheSaleTerminalSellsAPlacedItemRefundsItAndTheManagerForgetsIt()
        {
            Boot(500);
            PlaceTable(new Vector3(0.52f, 0, 0.83f));
            // Selects the sale terminal with no payload, then waits a second before aiming at the
            // table.
            EventBus.Instance.Publish(Topic.InventoryEvents, new BaseEventBusMessage(Topic.InventoryEvents, "SelectSaleTerminal"));
            Engine.RunSeconds(1f);
            Aim(new Vector3(0.5f, 0, -0.5f), new Vector3(0.5f, 0.8f, 0.8f));
            Use();
            Engine.RunFrames(2);
            Assert.Single(All<FurnitureItemPlacedController>());
            // Only the template's table is left. 120 comes back for the table bought at 150, and
            // the cost total drops to one table.
            Assert.Equal(350 + 120, HardCurrency.Instance.GetTotalMoneyAmount());
            Assert.Equal(150, FurnitureComfortAndCost().Cost);
        }

        /// <summary>Travels to the house at the named location (its rooms built as the test house) and runs until its level is up.</summary>
        private static void GoToHouse(string name)
        {
            // Reaches the realty controller through the global world controller. Single picks the
            // one house whose template location name matches and throws if none or several match.
            var realty = GameLogicScripts.MainGameLogicManager.Instance.GlobalWorldController.EntityManager.PlayerController
                .CurrentLocationManager.PlayerRealtyController;
            TestHouse.BuildWhenNextSceneLoads();
            // Pending save writes are waited for both before leaving and after the new level is
            // up.
            TestGame.WaitForSaveWrites();
            realty.GoToHouse(realty.GetAllHouses().Single(h => h.GetTemplate().GameLocationName == name));
            // Runs at most 600 frames and stops early once a player exists and the game is in the
            // level. The null-conditional chain covers frames when there is no LevelManager or
            // gameplay manager.
            for (var i = 0; i < 600 && (LevelManager.Instance?.GameplayManager?.Player == null || !TestGame.InLevel()); i++)
                Engine.RunFrame();
            Engine.RunSeconds(2.5f);
            TestGame.WaitForSaveWrites();
        }

        [Fact]
        public void PlacedItemsStayWithTheirHouseWhenThePlayerLeavesAndReturns()
        {
            Boot(1000);
            PlaceTable(new Vector3(0.52f, 0, 0.83f));
            Pick("painting_landscape");
            Aim(new Vector3(0, 0, 0), new Vector3(0.5f, 1.5f, 2f));
            Use();
            Pick("ceiling_lamp_simple");
            Aim(new Vector3(0, 0, -1f), new Vector3(0.52f, 2.8f, 0.53f));
            Use();
            Pick("flower_pot");
            Aim(new Vector3(0, 0, -1f), new Vector3(1.02f, 0, -0.47f));
            Use();
            // The current location's name is kept for the trip back.
            var home = GameLogicScripts.GlobalWorldManagement.GlobalWorldController.Instance.GetCurrentPlayerLocation().Name;

            GoToHouse("suburban_house");
            Assert.Empty(All<CeilingItemPlacedController>());
            Assert.Empty(All<SurfacePlacingItemPlacedController>());
            Assert.Empty(All<WallFurnitureItemPlacedController>());
            GoToHouse(home);
            // The table is matched by position rather than with Single, because the template's
            // table is in the house too.
            Assert.Contains(All<FurnitureItemPlacedController>(), f => Vector3.Distance(f.transform.position, new Vector3(0.5f, 0, 0.8f)) < 0.001f);
            Assert.Equal(2 * 150, FurnitureComfortAndCost().Cost);
            Near(new Vector3(0.5f, 1.5f, 2f), Assert.Single(All<WallFurnitureItemPlacedController>()).transform.position);
            Near(new Vector3(0.5f, 2.8f, 0.5f), Assert.Single(All<CeilingItemPlacedController>()).transform.position);
            // The flower pot aimed at (1.02, 0, -0.47) must come back at (1, 0, -0.45), where it
            // was placed.
            Near(new Vector3(1f, 0, -0.45f), Assert.Single(All<SurfacePlacingItemPlacedController>()).transform.position);

            GoToHouse("suburban_house");
            Assert.Empty(All<CeilingItemPlacedController>());
            Assert.Empty(All<SurfacePlacingItemPlacedController>());
            // The managers of the houses left behind are off the save list, so nothing of theirs is saved under this house.
            var saveList = (System.Collections.Generic.List<ISavingGameLocationComponent>)typeof(GameLocationComponentSaver)
                .GetField("_componentsToSave", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(SaveLoadManager.Instance.SceneComponentSaver);
            // The private _componentsToSave list of the scene saver is read by reflection. After
            // two trips each of these managers must appear on it exactly once.
            Assert.Single(saveList, c => c.GetComponentName() == "ceiling_items_manager");
            Assert.Single(saveList, c => c.GetComponentName() == "surface_placing_items_manager");
        }

        [Fact]
        public void ShortMoneyOrABlockedSpotPlacesNothing()
        {
            Boot(100);
            // With 100 money the table costing 150 is not placed: only the template's moved table
            // exists, and the money stays at 100.
            PlaceTable(new Vector3(0.52f, 0, 0.83f));
            Assert.Single(All<FurnitureItemPlacedController>());
            Assert.Equal(100, HardCurrency.Instance.GetTotalMoneyAmount());

            HardCurrency.Instance.WriteMoney(500, 0);
            // A box collider at (0.5, 0.3, 0.8) occupies the spot the player still aims at. Three
            // frames run before the press, and the press must again place nothing and take none of
            // the 500.
            var box = new GameObject("Box").AddComponent<BoxCollider>();
            box.transform.position = new Vector3(0.5f, 0.3f, 0.8f);
            Engine.RunFrames(3);
            Use();
            Assert.Single(All<FurnitureItemPlacedController>());
            Assert.Equal(500, HardCurrency.Instance.GetTotalMoneyAmount());
        }
    }
}
