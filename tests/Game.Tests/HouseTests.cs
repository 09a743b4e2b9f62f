/*
 * Builds a small two-room house in the level scene and checks how the game's house manager fills
 * it from its template, saves it, restores it and tracks the player in it. TestHouse creates each
 * room, wall, floor, ceiling, placer, zone and yard as plain GameObjects with their controllers.
 * BootWithHouse arms that build for the next scene load, then boots the game, so the objects exist
 * before the level's managers look for them. Tests reach rooms through the HouseManager of the
 * running level. SavedHouse rounds the numbers in the save text so that two boots of the same
 * house compare equal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.InteriorPlacerItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Builds the objects that the player's house scene would hold: the rooms of the starter house template
    /// (living_room at x -2..2, bathroom at x 2..6, both 4 x 4 with a 2.8 high ceiling), each with walls
    /// ("_wall_1" facing -z at z = +2, "_wall_2" facing +x at its west side), a floor and a ceiling as
    /// quad meshes with colliders; a bathtub interior placer in the bathroom, a no-place zone in the living room and
    /// an outside space ("yard") south of the house.
    /// Scenes are not written, so the objects are built when the level's scene has loaded, before the level's
    /// managers look for them.
    /// </summary>
    public static class TestHouse
    {
        /// <summary>
        /// Walls and ceilings go on this layer; floors stay on layer 0 (see Surface).
        /// </summary>
        public const int WallLayer = 8;

        /// <summary>
        /// Holds the one-shot sceneLoaded handler so it can remove itself, and so a second call can
        /// drop a handler that has not fired yet.
        /// </summary>
        private static Action<Scene, LoadSceneMode> _pending;

        /// <summary>Builds the house as soon as the next scene has loaded (once).</summary>
        public static void BuildWhenNextSceneLoads(int livingRoomFloors = 1)
        {
            // Without this, two calls before one scene load would both fire and build two houses.
            if (_pending != null)
                SceneManager.sceneLoaded -= _pending;
            _pending = (scene, mode) =>
            {
                // Removing the handler inside itself makes the build happen only on the first
                // scene load after the call; later loads, such as LoadNewScene, do not build
                // again.
                SceneManager.sceneLoaded -= _pending;
                _pending = null;
                Build(livingRoomFloors);
            };
            SceneManager.sceneLoaded += _pending;
        }

        /// <summary>Builds the house now and returns its root.</summary>
        public static GameObject Build(int livingRoomFloors = 1)
        {
            var house = new GameObject("House");
            // Each room's surfaces run ±2 in local x and z, so an origin at x 0 gives -2..2 and x
            // 4 (the bathroom's) gives 2..6.
            var living = BuildRoom(house, "living_room", new Vector3(0, 0, 0), livingRoomFloors);
            var bathroom = BuildRoom(house, "bathroom", new Vector3(4, 0, 0), 1);

            var placer = new GameObject("BathtubPlacer");
            placer.transform.SetParent(bathroom.transform, false);
            // Bathroom local (1, 0, 1) is world (5, 0, 1); the 1.6 x 0.6 x 0.8 box is centred
            // there.
            placer.transform.localPosition = new Vector3(1, 0, 1);
            placer.AddComponent<BoxCollider>().size = new Vector3(1.6f, 0.6f, 0.8f);
            placer.AddComponent<InteriorPlacer>().PlacerType = "bathtub";
            // Relies on adding InteriorPlacer having put a UniqueIdComponent on the object;
            // otherwise GetComponent returns null and this line throws.
            placer.GetComponent<UniqueIdComponent>().UniqueId = "bathroom_bathtub_placer";

            var zone = new GameObject("NoPlaceZone");
            zone.transform.SetParent(living.transform, false);
            // With the 1.2 x 2 x 0.5 box this spans x -0.6..0.6, y 0..2 and z -2..-1.5, against
            // the living room's south edge.
            zone.transform.localPosition = new Vector3(0, 1, -1.75f);
            zone.AddComponent<BoxCollider>().size = new Vector3(1.2f, 2f, 0.5f);
            zone.AddComponent<NoPlaceableZone>();

            var yard = new GameObject("Yard");
            yard.transform.SetParent(house.transform, false);
            // The yard object sits at (2, 0, -5), south of the rooms, whose z runs -2..2; its
            // bounds are 8 x 2 x 4 around (0, 1, 0).
            yard.transform.localPosition = new Vector3(2, 0, -5);
            var outside = yard.AddComponent<OutsideSpaceController>();
            outside.UniqueId = "yard";
            outside.Bounds = new Bounds(new Vector3(0, 1, 0), new Vector3(8, 2, 4));
            return house;
        }

        /// <summary>
        /// Tests index Walls[0] and Walls[1], so the order in which walls are added fixes which one
        /// each finish check reads.
        /// </summary>
        private static RoomController BuildRoom(GameObject house, string id, Vector3 position, int floors)
        {
            var roomObject = new GameObject(id);
            roomObject.transform.SetParent(house.transform, false);
            roomObject.transform.localPosition = position;
            var room = roomObject.AddComponent<RoomController>();
            room.UniqueId = id;
            // cross(b, a) = cross((0, 1.4, 0), (2, 0, 0)) = (0, 0, -2.8), so this wall faces -z
            // into the room; it spans y 0..2.8.
            room.Walls.Add(Surface<WallController>(room, id + "_wall_1", new Vector3(0, 1.4f, 2), new Vector3(2, 0, 0), new Vector3(0, 1.4f, 0)));
            // cross((0, 1.4, 0), (0, 0, 2)) = (2.8, 0, 0): this wall faces +x, into the room from
            // its west side.
            room.Walls.Add(Surface<WallController>(room, id + "_wall_2", new Vector3(-2, 1.4f, 0), new Vector3(0, 0, 2), new Vector3(0, 1.4f, 0)));
            // Extra floors split the room's floor in strips along x.
            for (var i = 0; i < floors; i++)
            {
                // With 2 floors, width is 2: strip 0 is centred at x -1 (spanning -2..0) and strip
                // 1 at x 1 (0..2). Their names are "_floor" and "_floor_1". With 0 floors the loop
                // adds none.
                var width = 4f / floors;
                room.Floors.Add(Surface<FloorController>(room, id + "_floor" + (i == 0 ? "" : "_" + i),
                    new Vector3(-2 + width * (i + 0.5f), 0, 0), new Vector3(width / 2, 0, 0), new Vector3(0, 0, 2)));
            }
            // cross((2, 0, 0), (0, 0, 2)) = (0, -4, 0): the ceiling faces down into the room from
            // y 2.8.
            room.Ceilings.Add(Surface<CeilingController>(room, id + "_ceiling", new Vector3(0, 2.8f, 0), new Vector3(0, 0, 2), new Vector3(2, 0, 0)));
            return room;
        }

        /// <summary>
        /// A quad with half sides a and b around center (room space); its face looks along cross(b, a).
        /// </summary>
        private static T Surface<T>(RoomController room, string id, Vector3 center, Vector3 a, Vector3 b) where T : MonoBehaviour
        {
            var go = new GameObject(id);
            go.transform.SetParent(room.transform, false);
            go.transform.localPosition = center;
            // Only FloorController surfaces stay on the default layer 0.
            go.layer = typeof(T) == typeof(FloorController) ? 0 : WallLayer;
            var normal = Vector3.Cross(b, a).normalized;
            var mesh = new Mesh { name = id };
            // Corners run -a-b, -a+b, a+b, a-b; the two triangles (0, 1, 2) and (0, 2, 3) cover
            // the quad, and the UVs map -a-b to (0, 0) and a+b to (1, 1).
            mesh.vertices = new[] { -a - b, -a + b, a + b, a - b };
            mesh.normals = new[] { normal, normal, normal, normal };
            mesh.uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
            mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/BrickWall");
            go.AddComponent<MeshCollider>().sharedMesh = mesh;
            // InteractiveSurface has to be on the object before the controller's Reset runs, so
            // that Reset can link it.
            go.AddComponent<InteractiveSurface>();
            var controller = go.AddComponent<T>();
            // What the editor does when the controller is added: link the surface and set its building part.
            typeof(T).GetMethod("Reset", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, null);
            // T must declare a public instance field UniqueId and a non-public instance Reset; if
            // either is missing, the reflection lookup returns null and the call throws.
            typeof(T).GetField("UniqueId").SetValue(controller, id);
            return controller;
        }

        /// <summary>
        /// Valid only while a level is loaded: it goes through the LevelManager singleton.
        /// </summary>
        public static HouseManager HouseManager
        {
            get { return LevelManager.Instance.GameplayManager.HouseManager; }
        }

        public static RoomController Room(string id)
        {
            return HouseManager.GetRoom(id);
        }
    }

    public class HouseTests
    {
        /// <summary>
        /// With fresh set, the save folder is removed first, so the game starts new and fills the
        /// rooms from its house template. Without it, the previous boot's files are read back.
        /// </summary>
        private static void BootWithHouse(bool fresh, int livingRoomFloors = 1)
        {
            if (fresh)
                TestGame.DeleteSave();
            TestHouse.BuildWhenNextSceneLoads(livingRoomFloors);
            TestGame.Boot();
            // Lets the rooms' delayed RoomInitialized message go out.
            Engine.RunSeconds(2.5f);
        }

        /// <summary>The house's save data with its numbers to two decimals (angles pass through quaternions).</summary>
        private static string SavedHouse()
        {
            // Every decimal in the text is rounded and taken modulo 360, not only angles: 359.999
            // becomes 360 and then 0, and 400.5 becomes 40.5. Adding 0.0 turns -0 into 0, so
            // "-0.001" prints as "0". Whole numbers and exponent forms without a dot are not
            // matched and stay as written.
            return Regex.Replace(TestHouse.HouseManager.GetSaveData(), @"-?\d+\.\d+(E-?\d+)?",
                m => (Math.Round(double.Parse(m.Value, CultureInfo.InvariantCulture), 2) % 360 + 0.0).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads the name of the first item applied to the surface, as it appears in the surface's
        /// save model.
        /// </summary>
        private static string Finish(InteractiveSurface surface)
        {
            return surface.GetSaveModel().AppliedItem.Names[0];
        }

        [Fact]
        public void FirstVisitGeneratesTheRoomsFromTheHouseTemplate()
        {
            BootWithHouse(true);
            var living = TestHouse.Room("living_room");
            var bathroom = TestHouse.Room("bathroom");

            Assert.Equal("brick_wall", Finish(living.Walls[0].InteractiveSurface));
            Assert.Equal("putty_wall", Finish(living.Walls[1].InteractiveSurface));
            Assert.Equal("old_laminate_floor", Finish(living.Floors[0].InteractiveSurface));
            Assert.Equal("putty_wall", Finish(living.Ceilings[0].InteractiveSurface));

            // The template puts exactly one furniture item, the wooden table, inside the living
            // room's x and z range of -2..2.
            var table = Assert.Single(UnityEngine.Object.FindObjectsOfType<FurnitureItemPlacedController>());
            Assert.Equal("table_wooden", table.MainItem.Names[0]);
            Assert.InRange(table.transform.position.x, -2f, 2f);
            Assert.InRange(table.transform.position.z, -2f, 2f);
            var placer = UnityEngine.Object.FindObjectOfType<InteriorPlacer>();
            Assert.Equal("bathtub_white", placer.GetPlacedItem().Names[0]);

            Assert.True(living.GetDirtySpotsCountInThisRoom() > 0 && living.GetGarbageCountInThisRoom() > 0);
            Assert.True(bathroom.GetDirtySpotsCountInThisRoom() > 0 && bathroom.GetGarbageCountInThisRoom() > 0);
            // Dirt on the floor lies flat on it: its spin keeps it facing into the floor.
            var floorDirt = living.Floors[0].InteractiveSurface.MeshFilter.GetComponentsInChildren<DirtySpotInteractive>();
            Assert.NotEmpty(floorDirt);
            // The floor faces +y, so a forward of y = -1 (to 3 decimals) means each spot looks
            // down into the floor.
            Assert.All(floorDirt, spot => Assert.Equal(-1f, spot.transform.forward.y, 3));
            Assert.Equal(0, bathroom.GetWallHolesCounInThisRoom());
            // The no-place zone built in the living room is gone once the level has started.
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<NoPlaceableZone>());
        }

        [Fact]
        public void ASecondVisitAfterASaveRestoresTheSameHouse()
        {
            BootWithHouse(true);
            // Quitting writes the save files; the second boot skips DeleteSave, so it loads them
            // instead of the template.
            var saved = SavedHouse();
            TestGame.Quit();

            BootWithHouse(false);
            Assert.Equal(saved, SavedHouse());
            var bathroom = TestHouse.Room("bathroom");
            // The restored dirt count must match the spots actually recreated in the bathroom.
            Assert.Equal(bathroom.GetComponentsInChildren<DirtySpotInteractive>().Length, bathroom.GetDirtySpotsCountInThisRoom());
            // The template's table must not be placed a second time on top of the restored one.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<FurnitureItemPlacedController>());
            var placer = UnityEngine.Object.FindObjectOfType<InteriorPlacer>();
            Assert.Equal("bathtub_white", placer.GetPlacedItem().Names[0]);
            Assert.Same(bathroom, placer.ParentRoom);
        }

        /// <summary>
        /// Records each PlayerCurrentRoomChanged payload in the order it arrives.
        /// </summary>
        private class RoomChanges : ISubscriber
        {
            public readonly List<object> Rooms = new List<object>();

            public void ReceiveMessage(BaseEventBusMessage message)
            {
                if (message.MessageName == "PlayerCurrentRoomChanged")
                    Rooms.Add(message.CustomData);
            }
        }

        [Fact]
        public void RoomStatisticsFollowTheRoomAndThePlayersPlace()
        {
            BootWithHouse(true);
            var living = TestHouse.Room("living_room");
            var bathroom = TestHouse.Room("bathroom");
            // putty 0, putty 0, old laminate -10, putty 0 (the bathroom gets no wall holes).
            Assert.Equal(-2.5f, bathroom.GetSurfaceItemsComfort(), 3);

            var garbage = bathroom.GetComponentsInChildren<GarbageInteractive>();
            var dirt = bathroom.GetComponentsInChildren<DirtySpotInteractive>();
            Assert.Equal(garbage.Length, bathroom.GetGarbageCountInThisRoom());
            Assert.Equal(dirt.Length, bathroom.GetDirtySpotsCountInThisRoom());
            // Finishing one garbage and one dirt interaction must lower each room count by exactly
            // one.
            garbage[0].FinishInteract();
            dirt[0].FinishInteract();
            Assert.Equal(garbage.Length - 1, bathroom.GetGarbageCountInThisRoom());
            Assert.Equal(dirt.Length - 1, bathroom.GetDirtySpotsCountInThisRoom());

            var player = LevelManager.Instance.GameplayManager.Player;
            Assert.Same(living, player.PlayerRoomController.CurrentRoomController);
            var changes = new RoomChanges();
            EventBus.Instance.Subscribe(Topic.HouseEvents, changes);
            // x = 4 is inside the bathroom's x range 2..6; the one-second run lets the player's
            // room check notice it.
            player.CachedTransform.position = new Vector3(4, 0.1f, 0);
            Engine.RunSeconds(1);
            // x = 20 is outside both rooms, so the expected payload is null.
            player.CachedTransform.position = new Vector3(20, 0.1f, 0);
            Engine.RunSeconds(1);
            EventBus.Instance.Unsubscribe(Topic.HouseEvents, changes);
            // Exactly two changes, bathroom then null; unsubscribing first keeps later messages
            // out of the list.
            Assert.Equal(new object[] { bathroom, null }, changes.Rooms);
        }

        [Fact]
        public void ARoomWithTwoFloorsGetsTheTemplatesFurnitureOnce()
        {
            // The living room's floor is split into two strips, but the table is placed once for
            // the room.
            BootWithHouse(true, livingRoomFloors: 2);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<FurnitureItemPlacedController>());
        }
    }
}
