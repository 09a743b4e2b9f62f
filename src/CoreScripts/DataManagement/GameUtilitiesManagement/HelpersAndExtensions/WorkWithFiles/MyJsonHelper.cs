using System.Collections.Generic;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles
{
    /// <summary>
    /// Reads typed fields of a JSONObject with a fallback, and writes vectors. Every getter returns
    /// its default when the object is null, the key is absent, or the value is JSON null or of
    /// another kind; nothing here throws for missing data.
    /// </summary>
    public static class MyJsonHelper
    {
        #region Plain fields

        public static string GetStringField(this JSONObject json, string key, string defaultValue = "")
        {
            var field = GetPresentField(json, key);
            // Only a JSON string counts; a number or object under the key gives the default.
            if (field == null || !field.IsString)
            {
                return defaultValue;
            }

            return field.str;
        }

        public static int GetIntField(this JSONObject json, string key, int defaultValue = 0)
        {
            var field = GetPresentField(json, key);
            if (field == null || field.IsString)
            {
                return defaultValue;
            }

            // Numbers are read as float and rounded, so 2.6 gives 3.
            return Mathf.RoundToInt(field.n);
        }

        public static float GetFloatField(this JSONObject json, string key, float defaultValue = 0f)
        {
            var field = GetPresentField(json, key);
            if (field == null || field.IsString)
            {
                return defaultValue;
            }

            return field.n;
        }

        public static bool GetBoolField(this JSONObject json, string key, bool defaultValue = false)
        {
            var field = GetPresentField(json, key);
            if (field == null || field.IsString)
            {
                return defaultValue;
            }

            return field.b;
        }

        #endregion

        #region Vectors and colors

        /// <summary>
        /// Accepts an object {"x":..,"y":..,"z":..} (the form AddVector3 writes) or an array
        /// [x, y, z]. A missing component reads as 0, and a missing field gives Vector3.zero.
        /// </summary>
        public static Vector3 GetVector3Field(this JSONObject json, string key)
        {
            var field = GetPresentField(json, key);
            if (field == null)
            {
                return Vector3.zero;
            }

            if (field.HasField("x") || field.HasField("y") || field.HasField("z"))
            {
                return new Vector3(GetFloatField(field, "x"), GetFloatField(field, "y"), GetFloatField(field, "z"));
            }

            return new Vector3(GetListNumber(field, 0, 0f), GetListNumber(field, 1, 0f), GetListNumber(field, 2, 0f));
        }

        /// <summary>
        /// Writes the vector as an object with x, y and z under the key, in the form
        /// GetVector3Field reads back.
        /// </summary>
        public static void AddVector3(this JSONObject json, Vector3 vector, string key)
        {
            var vectorJson = new JSONObject();
            vectorJson.AddField("x", vector.x);
            vectorJson.AddField("y", vector.y);
            vectorJson.AddField("z", vector.z);
            json.AddField(key, vectorJson);
        }

        /// <summary>
        /// Accepts a hex string ("#RRGGBB" or "#RRGGBBAA", the # optional), an object with r, g, b
        /// and a, or an array [r, g, b, a]. Numbers are 0..1 channels, and alpha defaults to 1.
        /// A missing or unreadable field gives white.
        /// </summary>
        public static Color GetColorField(this JSONObject json, string key)
        {
            var field = GetPresentField(json, key);
            if (field == null)
            {
                return Color.white;
            }

            if (field.IsString)
            {
                Color parsed;
                return TryParseHexColor(field.str, out parsed) ? parsed : Color.white;
            }

            if (field.HasField("r") || field.HasField("g") || field.HasField("b"))
            {
                return new Color(GetFloatField(field, "r"), GetFloatField(field, "g"), GetFloatField(field, "b"),
                    GetFloatField(field, "a", 1f));
            }

            return new Color(GetListNumber(field, 0, 0f), GetListNumber(field, 1, 0f), GetListNumber(field, 2, 0f),
                GetListNumber(field, 3, 1f));
        }

        #endregion

        #region Ranges and lists

        /// <summary>
        /// Reads an array [min, max] or an object {"min":.., "max":..}. The two numbers given are
        /// the defaults for whichever bound is absent.
        /// </summary>
        public static IntRange GetRange(this JSONObject json, string key, int defaultMin, int defaultMax)
        {
            var range = new IntRange {Min = defaultMin, Max = defaultMax};
            var field = GetPresentField(json, key);
            if (field == null)
            {
                return range;
            }

            if (field.HasField("min") || field.HasField("max"))
            {
                range.Min = GetIntField(field, "min", defaultMin);
                range.Max = GetIntField(field, "max", defaultMax);
                return range;
            }

            range.Min = Mathf.RoundToInt(GetListNumber(field, 0, defaultMin));
            range.Max = Mathf.RoundToInt(GetListNumber(field, 1, defaultMax));
            return range;
        }

        /// <summary>
        /// The strings of an array, in order; entries that are not strings are skipped. Always
        /// returns a list, empty when the field is absent.
        /// </summary>
        public static List<string> GetListStringField(this JSONObject json, string key)
        {
            var result = new List<string>();
            var field = GetPresentField(json, key);
            if (field == null || field.list == null)
            {
                return result;
            }

            foreach (var item in field.list)
            {
                if (item != null && item.IsString)
                {
                    result.Add(item.str);
                }
            }

            return result;
        }

        /// <summary>
        /// The numbers of an array, in order; entries that are strings or null are skipped. Always
        /// returns a list, empty when the field is absent.
        /// </summary>
        public static List<float> GetListFloatField(this JSONObject json, string key)
        {
            var result = new List<float>();
            var field = GetPresentField(json, key);
            if (field == null || field.list == null)
            {
                return result;
            }

            foreach (var item in field.list)
            {
                if (item != null && !item.IsNull && !item.IsString)
                {
                    result.Add(item.n);
                }
            }

            return result;
        }

        #endregion

        #region Dictionaries

        /// <summary>
        /// The members of a JSON object keyed by name, in file order. A repeated name keeps its
        /// last value. Anything that is not an object with members gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, JSONObject> ConvertToDictStringObject(this JSONObject json)
        {
            var result = new Dictionary<string, JSONObject>();
            if (json == null || json.keys == null || json.list == null)
            {
                return result;
            }

            // keys and list run side by side: keys[i] names list[i].
            var count = Mathf.Min(json.keys.Count, json.list.Count);
            for (var i = 0; i < count; i++)
            {
                result[json.keys[i]] = json.list[i];
            }

            return result;
        }

        /// <summary>
        /// The members of the object stored under key; empty when the key is absent.
        /// </summary>
        public static Dictionary<string, JSONObject> ConvertToDictStringObject(this JSONObject json, string key)
        {
            return ConvertToDictStringObject(GetPresentField(json, key));
        }

        public static Dictionary<string, JSONObject> GetDictStringObject(this JSONObject json, string key)
        {
            return ConvertToDictStringObject(json, key);
        }

        /// <summary>
        /// The numeric members of a JSON object, rounded to int. Members that are strings or null
        /// are skipped.
        /// </summary>
        public static Dictionary<string, int> ConvertToDictStringInt(this JSONObject json)
        {
            var result = new Dictionary<string, int>();
            foreach (var pair in ConvertToDictStringObject(json))
            {
                if (pair.Value != null && !pair.Value.IsNull && !pair.Value.IsString)
                {
                    result[pair.Key] = Mathf.RoundToInt(pair.Value.n);
                }
            }

            return result;
        }

        public static Dictionary<string, int> GetDictStringInt(this JSONObject json, string key)
        {
            return ConvertToDictStringInt(GetPresentField(json, key));
        }

        #endregion

        #region Inner helpers

        /// <summary>
        /// The value under key, or null when the object is null, lacks the key, or holds JSON null
        /// there.
        /// </summary>
        private static JSONObject GetPresentField(JSONObject json, string key)
        {
            if (json == null || string.IsNullOrEmpty(key) || !json.HasField(key))
            {
                return null;
            }

            var field = json[key];
            if (field == null || field.IsNull)
            {
                return null;
            }

            return field;
        }

        private static float GetListNumber(JSONObject array, int index, float defaultValue)
        {
            if (array.list == null || index >= array.list.Count)
            {
                return defaultValue;
            }

            var item = array.list[index];
            if (item == null || item.IsNull || item.IsString)
            {
                return defaultValue;
            }

            return item.n;
        }

        private static bool TryParseHexColor(string text, out Color color)
        {
            color = Color.white;
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            var hex = text.StartsWith("#") ? text.Substring(1) : text;
            if (hex.Length != 6 && hex.Length != 8)
            {
                return false;
            }

            var channels = new float[] {0f, 0f, 0f, 1f};
            for (var i = 0; i < hex.Length / 2; i++)
            {
                int value;
                if (!int.TryParse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out value))
                {
                    return false;
                }

                channels[i] = value / 255f;
            }

            color = new Color(channels[0], channels[1], channels[2], channels[3]);
            return true;
        }

        #endregion
    }
}
