// Stand-in for Unity's UnityEngine.LayerMask (engine not available here): a layer bit mask and the project's layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        // The built-in layer names; the game refers to its own layers (9 floor, 10 placed items)
        // by number only.
        private static readonly string[] Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI"
        };

        public int value { get; set; }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { value = intVal };
        }

        /// <summary>
        /// The layer number of a layer name, or -1.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            return System.Array.IndexOf(Names, layerName);
        }

        /// <summary>
        /// The name of a layer number, or "" for a layer without a name.
        /// </summary>
        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < Names.Length ? Names[layer] : "";
        }

        /// <summary>
        /// The mask with the bits of the named layers set; unknown names add nothing.
        /// </summary>
        public static int GetMask(params string[] layerNames)
        {
            var mask = 0;
            foreach (var layerName in layerNames)
            {
                var layer = NameToLayer(layerName);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }
}
