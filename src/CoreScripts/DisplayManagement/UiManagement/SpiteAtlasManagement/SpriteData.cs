/*
 * Holds one sprite's name and the name of its atlas, read from a JSON object's sprite_name and
 * atlas_name fields, with an empty string passed as the default for each.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace CoreScripts.DisplayManagement.UiManagement.SpiteAtlasManagement
{
	public class SpriteData 
	{
        public string SpriteName { get; set; }
        public string AtlasName { get; set; }

        public SpriteData(JSONObject json)
        {
            SpriteName = MyJsonHelper.GetStringField(json, "sprite_name", string.Empty);
            AtlasName = MyJsonHelper.GetStringField(json, "atlas_name", string.Empty);
        }
    }
}
