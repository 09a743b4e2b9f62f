/*
 * Reads the optional surface_properties block: a color, a material name, a SurfaceState and a list
 * of BuildingPart values. Without the block, Initialized is false and BuildingParts stays null.
 */
using System;
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using UnityEngine;


namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ConcreteItemBaseProperties
{
    public class ItemPropertiesSurface : ItemProperties
    {
        public ItemPropertiesSurface(JSONObject itemJson)
        {
            Initialized = false;

            if (itemJson.HasField("surface_properties"))
            {
                var propertyJson = itemJson["surface_properties"];

                Color = MyJsonHelper.GetColorField(propertyJson, "color");
                Material = MyJsonHelper.GetStringField(propertyJson, "material");

                // Enum.Parse is case-sensitive here. It throws if surface_type is missing or
                // matches no SurfaceState member, so bad data fails while the item is being
                // loaded.
                SurfaceType = (SurfaceState) Enum.Parse(typeof(SurfaceState),
                    MyJsonHelper.GetStringField(propertyJson, "surface_type"));

                var list = MyJsonHelper.GetListStringField(propertyJson, "building_part");
                BuildingParts = new List<BuildingPart>(list.Count);

                foreach (string stringPart in list)
                {
                    // Each building_part string is parsed the same way. One unknown name throws,
                    // and the exception leaves the ItemBase constructor.
                    BuildingParts.Add((BuildingPart)Enum.Parse(typeof(BuildingPart), stringPart));
                }

                Initialized = true;
            }
        }

        public SurfaceState SurfaceType { get; private set; }
        public List<BuildingPart> BuildingParts { get; private set; }

        public Color Color { get; private set; }
        public string Material { get; private set; }

        public bool Initialized { get; private set; }
    }
}
