/*
 * Holds one room's saved state, the room id plus six lists of child save models, and converts it
 * to and from a JSONObject. The constructor reads each list from its own key and passes every
 * array element to that child type's constructor. GetSerializedJson walks the same lists in the
 * same order and calls each child's GetSerializedJson. A missing key on load and an empty list on
 * save both mean an empty list. So a room with no garbage writes no garbage key and reads back
 * with an empty garbage list.
 */
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class RoomSaveModel
    {

        /// <summary>
        /// Read from and written to the room_unique_id key; it stays null when the model is built
        /// without data.
        /// </summary>
        public string RoomUniqueId;
        /// <summary>
        /// The list references are readonly, so callers fill these lists in place rather than
        /// replacing them, and the serializer reads the same instances.
        /// </summary>
        public readonly BetterList<WallSaveModel> WallSaveModels = new BetterList<WallSaveModel>();
        public readonly BetterList<FloorSaveModel> FloorSaveModels = new BetterList<FloorSaveModel>();
        public readonly BetterList<CeilingSaveModel> CeilingSaveModels = new BetterList<CeilingSaveModel>();

        public readonly BetterList<DirtySpotSaveModel> DirtySpotSaveModels = new BetterList<DirtySpotSaveModel>();
        public readonly BetterList<BrickHoleSaveModel> HolesSaveModels = new BetterList<BrickHoleSaveModel>();
        public readonly BetterList<GarbageSaveModel> GarbageSaveModels = new BetterList<GarbageSaveModel>();

        /// <summary>
        /// Passing null, the default, gives a model with empty lists and no id, which the owner
        /// fills before saving.
        /// </summary>
        public RoomSaveModel(JSONObject data = null)
        {
            WallSaveModels.Clear();
            FloorSaveModels.Clear();
            DirtySpotSaveModels.Clear();
            HolesSaveModels.Clear();
            GarbageSaveModels.Clear();

            if (data != null)
            {

                // The id is read without a HasField check, unlike the lists, which are each
                // guarded.
                RoomUniqueId = MyJsonHelper.GetStringField(data, "room_unique_id");

                // Each list key is optional and the matching list stays empty when it is absent.
                // Elements are passed to the child constructors in array order, so the saved order
                // becomes the restored order.
                if (data.HasField("room_wall_save_models"))
                {
                    var dataList = data["room_wall_save_models"].list;

                    foreach (var saveModel in dataList)
                    {
                        WallSaveModels.Add(new WallSaveModel(saveModel));
                    }
                }

                if (data.HasField("room_floor_save_models"))
                {
                    var dataList = data["room_floor_save_models"].list;

                    foreach (var saveModel in dataList)
                    {
                        FloorSaveModels.Add(new FloorSaveModel(saveModel));
                    }
                }

                if (data.HasField("room_ceiling_save_models"))
                {
                    var dataList = data["room_ceiling_save_models"].list;

                    foreach (var saveModel in dataList)
                    {
                        CeilingSaveModels.Add(new CeilingSaveModel(saveModel));
                    }
                }

                if (data.HasField("dirty_spot_save_models"))
                {
                    var dataList = data["dirty_spot_save_models"].list;

                    foreach (var saveModel in dataList)
                    {
                        DirtySpotSaveModels.Add(new DirtySpotSaveModel(saveModel));
                    }
                }

                if (data.HasField("holes_save_models"))
                {
                    var dataList = data["holes_save_models"].list;

                    foreach (var saveModel in dataList)
                    {
                        HolesSaveModels.Add(new BrickHoleSaveModel(saveModel));
                    }
                }

                if (data.HasField("garbage_save_models"))
                {
                    var dataList = data["garbage_save_models"].list;

                    foreach (var saveModel in dataList)
                    {
                        GarbageSaveModels.Add(new GarbageSaveModel(saveModel));
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new object on each call. The id key is always written, even when it is null,
        /// while each list key is written only for a non-empty list.
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            JSONObject data = new JSONObject();
            data.AddField("room_unique_id", RoomUniqueId);

            // Walls are written in list order into a JSON array; an empty list writes no key,
            // which the constructor reads back as an empty list.
            int wallCount = WallSaveModels.size;
            if (wallCount > 0)
            {
                JSONObject wallsJson = new JSONObject(JSONObject.Type.ARRAY);
                for (int i = 0; i < wallCount; i++)
                {
                    wallsJson.Add(WallSaveModels[i].GetSerializedJson());
                }

                data.AddField("room_wall_save_models", wallsJson);
            }

            int floorCount = FloorSaveModels.size;
            if (floorCount > 0)
            {
                JSONObject floorsJson = new JSONObject(JSONObject.Type.ARRAY);
                for (int i = 0; i < floorCount; i++)
                {
                    floorsJson.Add(FloorSaveModels[i].GetSerializedJson());
                }

                data.AddField("room_floor_save_models", floorsJson);
            }

            int ceilingCount = CeilingSaveModels.size;
            if (ceilingCount > 0)
            {
                JSONObject ceilingsJson = new JSONObject(JSONObject.Type.ARRAY);
                for (int i = 0; i < ceilingCount; i++)
                {
                    ceilingsJson.Add(CeilingSaveModels[i].GetSerializedJson());
                }

                data.AddField("room_ceiling_save_models", ceilingsJson);
            }

            int dirtySpotsCount = DirtySpotSaveModels.size;
            if (dirtySpotsCount > 0)
            {
                JSONObject dirtySpotsJson = new JSONObject(JSONObject.Type.ARRAY);
                for (int i = 0; i < dirtySpotsCount; i++)
                {
                    dirtySpotsJson.Add(DirtySpotSaveModels[i].GetSerializedJson());
                }

                data.AddField("dirty_spot_save_models", dirtySpotsJson);
            }

            int holesCount = HolesSaveModels.size;
            if (holesCount > 0)
            {
                JSONObject holesJson = new JSONObject(JSONObject.Type.ARRAY);
                for (int i = 0; i < holesCount; i++)
                {
                    holesJson.Add(HolesSaveModels[i].GetSerializedJson());
                }

                data.AddField("holes_save_models", holesJson);
            }

            int garbageCount = GarbageSaveModels.size;
            if (garbageCount > 0)
            {
                JSONObject garbageJson = new JSONObject(JSONObject.Type.ARRAY);
                for (int i = 0; i < garbageCount; i++)
                {
                    garbageJson.Add(GarbageSaveModels[i].GetSerializedJson());
                }

                data.AddField("garbage_save_models", garbageJson);
            }

            return data;
        }

    }
}
