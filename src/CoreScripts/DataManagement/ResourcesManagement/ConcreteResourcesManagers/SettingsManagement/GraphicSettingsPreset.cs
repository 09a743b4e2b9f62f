/*
 * Stores graphics options and expands compact values into concrete Unity quality parameters.
 * Setting ShadowsQuality to a level from 0 to 3 fills all six shadow properties at once, and
 * UseFullTextureRes maps onto MasterTextureLimit. Those derived properties have private setters,
 * so they change only through these two entry points. The constructor and Reset both write through
 * the same setters, and GetSerializedJson stores only the compact values, so the derived ones are
 * rebuilt on every load.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using UnityEngine;

namespace CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers.SettingsManagement
{
    public class GraphicSettingsPreset
    {
        /// <summary>
        /// The getter reads ShadowResolution back as an int. This gives the level that was set,
        /// because Unity's Low, Medium, High and VeryHigh are 0 to 3: level 2 sets High, which
        /// reads back as 2.
        /// </summary>
        public int ShadowsQuality
        {
            get { return (int) ShadowResolution; }
            set
            {
                // Values outside 0 to 3 match no case and leave every shadow property as it was.
                switch (value)
                {
                    // Level 0 turns shadows off entirely, with zero distance and no cascades.
                    case 0:
                        Shadows = ShadowQuality.Disable;
                        ShadowProjection = ShadowProjection.CloseFit;
                        ShadowDistance = 0;
                        ShadowResolution = ShadowResolution.Low;
                        ShadowNearPlaneOffset = 0;
                        ShadowCascades = 0;
                        break;
                    case 1:
                        Shadows = ShadowQuality.HardOnly;
                        ShadowProjection = ShadowProjection.CloseFit;
                        ShadowDistance = 15;
                        ShadowResolution = ShadowResolution.Medium;
                        ShadowNearPlaneOffset = 3;
                        ShadowCascades = 0;
                        break;
                    case 2:
                        Shadows = ShadowQuality.All;
                        ShadowProjection = ShadowProjection.StableFit;
                        ShadowDistance = 50;
                        ShadowResolution = ShadowResolution.High;
                        ShadowNearPlaneOffset = 10;
                        ShadowCascades = 2;
                        break;
                    // Highest level: hard and soft shadows out to 100 units, with four cascades.
                    case 3:
                        Shadows = ShadowQuality.All;
                        ShadowProjection = ShadowProjection.StableFit;
                        ShadowDistance = 100;
                        ShadowResolution = ShadowResolution.VeryHigh;
                        ShadowNearPlaneOffset = 15;
                        ShadowCascades = 4;
                        break;
                }
            }
        }

        public ShadowQuality Shadows { get; private set; }
        public ShadowProjection ShadowProjection { get; private set; }
        public float ShadowDistance { get; private set; }
        public ShadowResolution ShadowResolution { get; private set; }
        public float ShadowNearPlaneOffset { get; private set; }
        public int ShadowCascades { get; private set; }

        /// <summary>
        /// True only when no mip levels are dropped. Setting false gives a limit of 2, so textures
        /// load at a quarter of their width and height.
        /// </summary>
        public bool UseFullTextureRes
        {
            get { return MasterTextureLimit == 0; }
            set { MasterTextureLimit = (!value) ? 2 : 0; }
        }

        /// <summary>
        /// Passed directly to QualitySettings.masterTextureLimit by SettingsManager.
        /// </summary>
        public int MasterTextureLimit { get; private set; }
        /// <summary>
        /// SettingsManager compares this with 1 to switch grass on or off.
        /// </summary>
        public int GrassAmount;
        public bool UseDefferedRendering;
        public bool UseFpsLimit;
        public bool UseFullScreenRes;

        public GraphicSettingsPreset(JSONObject json)
        {
            // Missing keys fall back to the highest shadow level and full-resolution textures.
            ShadowsQuality = json.GetIntField("shadows", 3);
            UseFullTextureRes = json.GetBoolField("use_full_textures_res", true);
            // Using the field itself as the fallback keeps its initial 0 when the key is missing.
            GrassAmount = json.GetIntField("grass_amount", GrassAmount);
            UseDefferedRendering = json.GetBoolField("use_deffered_rendering", false);
            UseFpsLimit = json.GetBoolField("use_fps_limit", false);
            UseFullScreenRes = json.GetBoolField("use_full_screen_res", true);
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("shadows", ShadowsQuality);
            json.AddField("use_full_textures_res", UseFullTextureRes);
            json.AddField("grass_amount", GrassAmount);
            json.AddField("use_deffered_rendering", UseDefferedRendering);
            json.AddField("use_fps_limit", UseFpsLimit);
            json.AddField("use_full_screen_res", UseFullScreenRes);
            return json;
        }

        /// <summary>
        /// Restores defaults. Unlike a load with missing keys, this turns the FPS limit on.
        /// </summary>
        public void Reset()
        {
            ShadowsQuality = 3;
            UseFullTextureRes = true;
            GrassAmount = 0;
            UseDefferedRendering = false;
            UseFpsLimit = true;
            UseFullScreenRes = true;
        }
    }
}
