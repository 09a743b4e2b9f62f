/*
 * Reads the optional construction_detail_properties block of an item: a construction type name,
 * its ConstructionObjectType value and an optional list of 3D positions. Initialized is true only
 * when the block is present. Otherwise the name and Positions stay null, and ConstructionType
 * keeps the enum's default value. NameToConstructionObjectType is public and static, so other code
 * can map the same names without building an item.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using UnityEngine;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties
{
    public class ItemPropertiesConstructionDetail
    {
        public ItemPropertiesConstructionDetail(JSONObject itemJson)
        {
            Initialized = false;

            // Every value below comes from the nested object, not from the item's top level.
            if (itemJson.HasField("construction_detail_properties"))
            {
                var propertyJson = itemJson["construction_detail_properties"];

                ConstructionTypeName = MyJsonHelper.GetStringField(propertyJson, "construction_type");
                // The enum value is derived from the name at once, so the two properties agree for
                // any initialized item.
                ConstructionType = NameToConstructionObjectType(ConstructionTypeName);

                // Positions stays null, not an empty list, when the block has no positions array.
                if (propertyJson.HasField("positions"))
                {
                    Positions = new List<Vector3>();
                    var list = propertyJson["positions"].list;
                    // Walks the array's elements; each one must hold at least three numbers.
                    foreach (JSONObject vectorJson in list)
                    {
                        // Each entry is read as x, y, z; for example, [1, 0, 2.5] becomes
                        // Vector3(1, 0, 2.5).
                        var position = new Vector3(vectorJson[0].f, vectorJson[1].f, vectorJson[2].f);
                        Positions.Add(position);
                    }
                }

                Initialized = true;
            }
        }

        /// <summary>
        /// Exact, case-sensitive lookup of the JSON names. Several names differ in word order from
        /// the enum members: "foundation_stairs" gives StairsFoundation, and
        /// "foundation_stairs_triangle" gives StairsFoundationTriangle. Any other string, including
        /// null, "" or "Wall", gives None, so a misspelt type becomes None without an error.
        /// </summary>
        public static ConstructionObjectType NameToConstructionObjectType(string constructionName)
        {
            if (constructionName == "foundation")
            {
                return ConstructionObjectType.Foundation;
            }
            else if (constructionName == "wall")
            {
                return ConstructionObjectType.Wall;
            }
            else if (constructionName == "wall_window")
            {
                return ConstructionObjectType.WallWindow;
            }
            else if (constructionName == "wall_door")
            {
                return ConstructionObjectType.WallDoor;
            }
            else if (constructionName == "stairs")
            {
                return ConstructionObjectType.Stairs;
            }
            else if (constructionName == "ceiling")
            {
                return ConstructionObjectType.Ceiling;
            }
            else if (constructionName == "foundation_rounded")
            {
                return ConstructionObjectType.FoundationRounded;
            }
            else if (constructionName == "roof_edge")
            {
                return ConstructionObjectType.RoofEdge;
            }
            else if (constructionName == "roof_corner")
            {
                return ConstructionObjectType.RoofCorner;
            }
            else if (constructionName == "roof_corner_inner")
            {
                return ConstructionObjectType.RoofCornerInner;
            }
            else if (constructionName == "roof_flat")
            {
                return ConstructionObjectType.RoofFlat;
            }
            else if (constructionName == "foundation_stairs")
            {
                return ConstructionObjectType.StairsFoundation;
            }
            else if (constructionName == "foundation_stairs_triangle")
            {
                return ConstructionObjectType.StairsFoundationTriangle;
            }
            else if (constructionName == "wall_half")
            {
                return ConstructionObjectType.WallHalf;
            }
            else if (constructionName == "foundation_fence_rounded")
            {
                return ConstructionObjectType.FoundationFenceRounded;
            }
            else if (constructionName == "foundation_fence")
            {
                return ConstructionObjectType.FoundationFence;
            }
            else if (constructionName == "door")
            {
                return ConstructionObjectType.Door;
            }
            else if (constructionName == "elevator_shaft")
            {
                return ConstructionObjectType.ElevatorShaft;
            }
            else if (constructionName == "garage_ramp")
            {
                return ConstructionObjectType.GarageRamp;
            }
            else if (constructionName == "wall_rounded")
            {
                return ConstructionObjectType.WallRounded;
            }
            else if (constructionName == "ceiling_rounded")
            {
                return ConstructionObjectType.CeilingRounded;
            }
            else if (constructionName == "roof_rounded")
            {
                return ConstructionObjectType.RoofRounded;
            }
            else if (constructionName == "roof_triangle")
            {
                return ConstructionObjectType.RoofTriangle;
            }
            else
            {
                return ConstructionObjectType.None;
            }
        }

        public ConstructionObjectType ConstructionType { get; private set; }
        public string ConstructionTypeName { get; private set; }
        public List<Vector3> Positions { get; private set; }

        public bool Initialized { get; private set; }
    }
}
