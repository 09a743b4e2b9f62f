/*
 * End-to-end tests of the renovation tools that play the booted game as a player would. A tool is
 * selected by publishing an inventory message, the camera is turned by writing yaw and pitch onto
 * the movement controller, and the HUD's use button is pressed through its UIEventListener. Each
 * input is followed by simulated seconds or frames so the game reacts before the asserts read
 * surfaces, room counts, money, the house save text and the HouseEvents messages this instance
 * collects. Each test starts with Boot and ends with TestGame.Quit. xUnit gives each test a fresh
 * instance, so _events starts empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement.ShopUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RenovationToolsTests : ISubscriber
    {
        /// <summary>
        /// Filled by ReceiveMessage with the HouseEvents messages published after Boot subscribes;
        /// tests search it by MessageName and, for surface changes, by CustomData reference.
        /// </summary>
        private readonly List<BaseEventBusMessage> _events = new List<BaseEventBusMessage>();

        public void ReceiveMessage(BaseEventBusMessage message)
        {
            _events.Add(message);
        }

        /// <summary>
        /// Resolved anew on each access through the LevelManager singleton, so it points at the
        /// player of the level currently booted.
        /// </summary>
        private static PlayerViewController Player => LevelManager.Instance.GameplayManager.Player;

        /// <summary>Boots a fresh game whose level holds the test house.</summary>
        private void Boot()
        {
            // Deleting the save first makes the boot start a new game instead of loading one left
            // by an earlier test.
            TestGame.DeleteSave();
            // Must be queued before TestGame.Boot, since the house is built when the next scene
            // loads.
            TestHouse.BuildWhenNextSceneLoads();
            TestGame.Boot();
            // Gives the level time to load before anything touches the player or the house.
            Engine.RunSeconds(2.5f);
            // Subscribing only now means messages raised while loading never reach _events.
            EventBus.Instance.Subscribe(Topic.HouseEvents, this);
        }

        private static void Send(string name, object data = null)
        {
            // Tools are chosen by message name on InventoryEvents, e.g. SelectMop; data carries an
            // item holder for SelectShopItem.
            EventBus.Instance.Publish(Topic.InventoryEvents, new BaseEventBusMessage(Topic.InventoryEvents, name, data));
            // The 0.6 s wait lets the switch of held item finish before the next aim or press.
            Engine.RunSeconds(0.6f);
        }

        /// <summary>Stands the player at feet and turns its camera's centre ray onto target.</summary>
        private static void Aim(Vector3 feet, Vector3 target)
        {
            Player.CachedTransform.position = feet;
            var movement = Player.PlayerMovementController;
            var cam = Player.PlayerCameraFxController.PlayerCamera.GetCamera().transform;
            // Each pass recomputes the direction from where the camera is now, so the aim settles
            // even if the camera's position shifts after the teleport or as it turns.
            for (var i = 0; i < 3; i++)
            {
                var dir = target - cam.position;
                // Yaw from the horizontal components: a target straight along +z gives 0°, one at
                // equal +x and +z gives 45°.
                movement.RotationHorizontal = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
                // Pitch from the vertical share of the direction: a target 1 m up and 1 m away
                // horizontally gives dy/|d| ≈ 0.707, so 45°, positive upward.
                movement.RotationVertical = Mathf.Asin(dir.y / dir.magnitude) * Mathf.Rad2Deg;
                // Ten frames let the controller apply the angles before the next pass reads the
                // camera again.
                Engine.RunFrames(10);
            }
        }

        /// <summary>From the room's middle, aims at the first of the objects that the centre ray reaches.</summary>
        private static T AimAtOneOf<T>(RoomController room) where T : Component
        {
            // Each candidate must carry its Collider on the same object, since that collider's
            // bounds centre is the aim point.
            foreach (var candidate in room.GetComponentsInChildren<T>())
            {
                // Stands slightly off the room's centre, at feet height 0.05, for every candidate.
                Aim(room.transform.position + new Vector3(0.3f, 0.05f, 0.3f), candidate.GetComponent<Collider>().bounds.center);
                // A candidate counts only if the ray's first hit is its own collider, so ones
                // hidden behind furniture or walls are skipped.
                if (Player.WorldInteractionController.RaycastInCenterCameraIgnorePlayer(out var hit) && hit.collider.gameObject == candidate.gameObject)
                    return candidate;
            }
            // Null when no candidate is reachable or the room has none.
            return null;
        }

        /// <summary>Holds the HUD's use button for the given seconds, after whileHeld has run.</summary>
        private static void Use(float seconds, System.Action whileHeld = null)
        {
            // The UseButton is looked up by path under the controls panel; press and release go
            // through its UIEventListener onPress.
            var panel = Object.FindObjectOfType<UiPlayerControlsPanel>();
            var use = panel.transform.Find("ActionButtons/UseButton").gameObject;
            UIEventListener.Get(use).onPress(use, true);
            // whileHeld runs after the press and before the timed hold, so any time it spends adds
            // to the hold.
            whileHeld?.Invoke();
            Engine.RunSeconds(seconds);
            UIEventListener.Get(use).onPress(use, false);
            // Two frames let the release reach the tool before the caller asserts.
            Engine.RunFrames(2);
        }

        /// <summary>
        /// First name of the item the save model records as applied; the walls used here report
        /// putty_wall before any finish is laid.
        /// </summary>
        private static string Finish(InteractiveSurface surface) => surface.GetSaveModel().AppliedItem.Names[0];

        /// <summary>Picks the item in the PDA's items shop, as the player does, and places its bucket on the floor at position.</summary>
        private static T BuyBucket<T>(string item, Vector3 position) where T : SurfacePlacingItemPlacedController
        {
            // Opens the PDA through the HUD's PdaButton; the wait lets the panel and its items
            // shop appear.
            var pdaButton = Object.FindObjectOfType<UiPlayerControlsPanel>().transform.Find("ActionButtons/PdaButton").gameObject;
            UIEventListener.Get(pdaButton).onClick(pdaButton);
            Engine.RunSeconds(1);
            // Slots are searched including inactive ones, so the item needs no page switch; First
            // throws if no slot sells it.
            var slot = Object.FindObjectOfType<UiPlayerPdaPanel>().GetComponentsInChildren<ShopSlotView>(true).First(s => s.SlotItem.Names[0] == item);
            UIEventListener.Get(slot.gameObject).onClick(slot.gameObject);
            Engine.RunSeconds(1);
            // Stands 1.5 m along +z from the spot and looks down at it; a short use places the
            // selected bucket there.
            Aim(position + new Vector3(0, 0.05f, 1.5f), position);
            Use(0.2f);
            // Single demands exactly one placed T within 0.3 m of the spot, so a second bucket
            // nearby or a missed placement fails here.
            return Object.FindObjectsOfType<T>().Single(b => Vector3.Distance(b.transform.position, position) < 0.3f);
        }

        /// <summary>Aims at the bathroom's first wall (z = 2, putty, never holes), its dirt cleared away.</summary>
        private static InteractiveSurface AimAtBathroomWall()
        {
            var wall = TestHouse.Room("bathroom").Walls[0].InteractiveSurface;
            // FinishInteract removes each dirt spot, so the centre ray reaches the wall itself.
            foreach (var dirt in wall.GetComponentsInChildren<DirtySpotInteractive>())
                dirt.FinishInteract();
            // From 1.2 m in front of the wall, at the wall's x, aiming 1.4 m up.
            Aim(new Vector3(3, 0.05f, 0.8f), new Vector3(3, 1.4f, 2));
            return wall;
        }

        [Fact]
        public void TheMopCleansADirtSpotAndTheSaveForgetsIt()
        {
            Boot();
            var room = TestHouse.Room("living_room");
            var count = room.GetDirtySpotsCountInThisRoom();
            // Counts surface_id keys in the house save text; cleaning one spot must drop this by
            // exactly one.
            var saved = Regex.Matches(TestHouse.HouseManager.GetSaveData(), "surface_id").Count;
            Send("SelectMop");
            var spot = AimAtOneOf<DirtySpotInteractive>(room);
            Use(4f);
            // Unity's overloaded == makes a destroyed object compare equal to null.
            Assert.True(spot == null);
            Assert.Contains(_events, e => e.MessageName == "DestroyDirtySpot");
            Assert.Equal(count - 1, room.GetDirtySpotsCountInThisRoom());
            Assert.Equal(saved - 1, Regex.Matches(TestHouse.HouseManager.GetSaveData(), "surface_id").Count);
            TestGame.Quit();
        }

        [Fact]
        public void EmptyHandsPickUpGarbageAndTheVacuumTakesGlassShards()
        {
            Boot();
            var room = TestHouse.Room("bathroom");
            var count = room.GetGarbageCountInThisRoom();
            Send("SelectEmptyHands");
            var garbage = AimAtOneOf<GarbageInteractive>(room);
            Use(3f);
            Assert.True(garbage == null);
            Assert.Equal(count - 1, room.GetGarbageCountInThisRoom());

            // Nothing in the game generates shards: the test puts some into the living room.
            var shards = new GameObject("Shards");
            shards.transform.position = new Vector3(-1.5f, 1f, 0.8f); // on a shelf, above what lies on the floor
            // The collider is what the centre ray hits; without it the vacuum has nothing to aim
            // at.
            shards.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.1f, 0.5f);
            shards.AddComponent<VacuumCleanerGarbageInteractive>().Initialize("living_room_floor", "Shards");
            Send("SelectVacuumCleaner");
            // From 0.8 m in front of the shelf, looking up at the shards.
            Aim(new Vector3(-1.5f, 0.05f, 0), shards.transform.position);
            Use(3f);
            Assert.True(shards == null);
            Assert.Contains(_events, e => e.MessageName == "DestroyVacuumCleanerGarbage");
            TestGame.Quit();
        }

        [Fact]
        public void TheRollerPaintsAWallOnlyAfterTakingPaintFromABucket()
        {
            Boot();
            var money = HardCurrency.Instance.GetTotalMoneyAmount();
            var bucket = BuyBucket<PaintBucketInteractive>("paint_white", new Vector3(3, 0, -1.5f));
            Assert.Equal(money - 40, HardCurrency.Instance.GetTotalMoneyAmount()); // paint_white's shop price
            Send("SelectPaintRoller");
            var wall = AimAtBathroomWall();
            Use(3f);
            Assert.Equal("putty_wall", Finish(wall)); // no paint loaded

            // Stands 1.5 m in front of the bucket placed at z = -1.5 and aims at its collider's
            // centre.
            Aim(new Vector3(3, 0.05f, 0), bucket.GetComponent<Collider>().bounds.center);
            Use(2f);
            // Loading paint spends one of the bucket's uses, so CurrentRetries falls by one from
            // MaxRetries.
            Assert.Equal(bucket.MaxRetries - 1, bucket.CurrentRetries);
            // Re-aims, because the player turned to the bucket.
            AimAtBathroomWall();
            Use(4f);
            Assert.Equal("paint_white", Finish(wall));
            // CustomData is compared by reference, so the event must carry this very surface.
            Assert.Contains(_events, e => e.MessageName == "SurfaceChanged" && e.CustomData == wall);
            Assert.Contains("paint_white", TestHouse.HouseManager.GetSaveData());
            TestGame.Quit();
        }

        [Fact]
        public void ThePuttyKnifeFillsTheWallsHolesThenPuttiesTheWall()
        {
            Boot();
            var room = TestHouse.Room("living_room");
            var wall = room.Walls[0].InteractiveSurface;
            // Holes come by chance (dirt cubed): without any, the test lets the room generate them for sure.
            if (wall.GetComponentsInChildren<BrickHoleInteractive>().Length == 0)
                room.GenerateDirt("live_room_garbage", 1f, 0f, true);
            // A clear view and floor: no dirt, garbage or table in the room.
            foreach (var dirt in room.GetComponentsInChildren<DirtySpotInteractive>())
                dirt.FinishInteract();
            foreach (var garbage in room.GetComponentsInChildren<GarbageInteractive>())
                garbage.FinishInteract();
            // Moves the room's table to z = -6, out of the bucket placement and the sight lines
            // used below.
            Object.FindObjectOfType<FurnitureItemPlacedController>().transform.position = new Vector3(0, 0, -6);
            // One frame so the moved collider is in place before the raycasts.
            Engine.RunFrames(1);
            // Read after the optional generation, so it holds every hole the knife must fill.
            var holes = wall.GetComponentsInChildren<BrickHoleInteractive>();
            // A 3×3 grid on the wall plane z = 2 (x -1.5, 0, 1.5; y 0.5, 1.4, 2.3) ordered by each
            // point's distance to its nearest hole, largest first: the chosen point is the one
            // farthest from any hole.
            var bare = new[] { -1.5f, 0f, 1.5f }.SelectMany(x => new[] { 0.5f, 1.4f, 2.3f }.Select(y => new Vector3(x, y, 2)))
                .OrderByDescending(p => holes.Min(h => Vector3.Distance(p, h.transform.position))).First();
            var bucket = BuyBucket<PuttyBucketInteractive>("putty_bucket", new Vector3(0, 0, -1.5f));
            Send("SelectPuttyKnife");
            // Each hole, then the bare point, gets a fresh load: 3 s on the bucket, then 4 s on
            // the target.
            foreach (var target in holes.Select(h => h.transform.position).Append(bare))
            {
                Aim(new Vector3(0, 0.05f, 0), bucket.GetComponent<Collider>().bounds.center);
                Use(3f);
                // Stands halfway along x toward the target and 1.2 m from the wall.
                Aim(new Vector3(target.x * 0.5f, 0.05f, 0.8f), target);
                Use(4f);
            }
            // Every hole must be filled, and the pass on bare wall gives the wall its putty
            // finish.
            Assert.All(holes, h => Assert.True(h.InPuttyState));
            Assert.Equal("putty_wall", Finish(wall));
            Assert.Contains(_events, e => e.MessageName == "SurfaceChanged" && e.CustomData == wall);
            TestGame.Quit();
        }

        /// <summary>
        /// Total money is the sum of both amounts, so zeroing purchase money makes the total equal
        /// money.
        /// </summary>
        private static void SetMoney(int money)
        {
            HardCurrency.Instance.WriteMoney(money, 0);
            HardCurrency.Instance.WritePurchaseMoney(0, 0);
        }

        [Fact]
        public void TilesAndWallpaperChangeTheWallAndChargeTheShopPriceOnlyWhenItCanBePaid()
        {
            Boot();
            // 50 is below the tile's price; the 200 - 110 below shows tile_ceramic_white costs 90.
            SetMoney(50);
            Send("SelectShopItem", ItemHolderFactory.Instance.CreateItemHolder(ItemBasePool.Instance.GetItem("tile_ceramic_white"), 1, 1.0f));
            var wall = AimAtBathroomWall();
            Use(4f);
            Assert.Equal("putty_wall", Finish(wall)); // 50 < 90
            // A refused job charges nothing.
            Assert.Equal(50, HardCurrency.Instance.GetTotalMoneyAmount());

            SetMoney(200);
            // Turning to the ceiling, which takes no tiles, while use is held stops the job on the wall.
            Aim(new Vector3(3, 0.05f, 0.8f), new Vector3(3, 2.8f, 0)); // the tool weighs the money when the wall comes into sight
            AimAtBathroomWall();
            // The press starts on the wall; after 0.5 s whileHeld turns the view to the ceiling,
            // and the hold goes on 4 s there.
            Use(4f, () =>
            {
                Engine.RunSeconds(0.5f);
                Aim(new Vector3(3, 0.05f, 0.8f), new Vector3(3, 2.8f, 0));
            });
            Assert.Equal("putty_wall", Finish(wall));
            // Nothing is charged for a job broken off.
            Assert.Equal(200, HardCurrency.Instance.GetTotalMoneyAmount());

            // The same look away and back as before the broken-off try, then a full 4 s hold on
            // the wall.
            Aim(new Vector3(3, 0.05f, 0.8f), new Vector3(3, 2.8f, 0));
            AimAtBathroomWall();
            Use(4f);
            Assert.Equal("tile_ceramic_white", Finish(wall));
            // 200 - 90 = 110.
            Assert.Equal(110, HardCurrency.Instance.GetTotalMoneyAmount());

            Send("SelectShopItem", ItemHolderFactory.Instance.CreateItemHolder(ItemBasePool.Instance.GetItem("wallpaper_flowers"), 1, 1.0f));
            AimAtBathroomWall();
            Use(4f);
            Assert.Equal("wallpaper_flowers", Finish(wall));
            // Wallpaper charges 60: 110 - 60 = 50.
            Assert.Equal(50, HardCurrency.Instance.GetTotalMoneyAmount());
            // Only the two finished jobs, tiles then wallpaper, raise SurfaceChanged for this
            // wall.
            Assert.Equal(2, _events.Count(e => e.MessageName == "SurfaceChanged" && e.CustomData == wall));
            TestGame.Quit();
        }
    
        [Fact]
        public void TheSaleTerminalSellsThePlacedTableForFourFifthsOfItsPrice()
        {
            Boot();
            SetMoney(100);
            Send("SelectSaleTerminal");
            var table = Object.FindObjectOfType<FurnitureItemPlacedController>();
            var target = table.GetComponent<Collider>().bounds.center;
            // Stands 1.3 m beside the table along x, on the side nearer x = 0, level with its
            // centre in z.
            Aim(new Vector3(target.x > 0 ? target.x - 1.3f : target.x + 1.3f, 0.05f, target.z), target);
            // Read before the sale, while the table still exists.
            var price = table.Price;
            Use(0.2f);
            Assert.True(table == null);
            // The sale price is the shop price times 0.8, rounded: a shop price of 150 would give
            // 120.
            Assert.Equal(Mathf.RoundToInt(table.MainItem.BaseProperties.ShopPrice.Value * 0.8f), price);
            // The sale pays the price onto money.
            Assert.Equal(100 + price, HardCurrency.Instance.GetTotalMoneyAmount());
            TestGame.Quit();
        }
    
        [Fact]
        public void SwitchingTheItemWhileUseIsHeldStopsTheToolFirst()
        {
            Boot();
            var room = TestHouse.Room("living_room");
            Send("SelectMop");
            var spot = AimAtOneOf<DirtySpotInteractive>(room);
            // The use button is pressed by hand here, so the item switch can fall between press
            // and release.
            var panel = Object.FindObjectOfType<UiPlayerControlsPanel>();
            var use = panel.transform.Find("ActionButtons/UseButton").gameObject;
            UIEventListener.Get(use).onPress(use, true);
            Engine.RunSeconds(0.5f);
            // Send waits 0.6 s, so the switch completes while the button is still down.
            Send("SelectPaintRoller");
            UIEventListener.Get(use).onPress(use, false);
            Engine.RunSeconds(3f);
            Assert.True(spot != null); // the mop stopped with the switch
            // The roller's controller object is active, so the switch itself went through.
            Assert.True(Object.FindObjectOfType<PaintRollerToolController>().gameObject.activeInHierarchy);
            TestGame.Quit();
        }
    }
}
