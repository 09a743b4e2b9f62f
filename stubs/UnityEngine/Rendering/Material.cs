// Stand-in for Unity's UnityEngine.Material (engine not available here): keeps its color, textures and float values; draws nothing.
namespace UnityEngine
{
    using System.Collections.Generic;

    public class Material : Object
    {
        private const string ColorProperty = "_Color";
        private const string MainTextureProperty = "_MainTex";

        // Each write replaces the dictionary, so a shallow copy of a material never shares
        // later changes with its source.
        private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private Dictionary<string, float> _floats = new Dictionary<string, float>();
        private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        /// <summary>
        /// A blank white material, as the resource loader's placeholder.
        /// </summary>
        internal Material()
        {
            name = "";
        }

        /// <summary>
        /// A copy of every value of the source, with the same name.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            _colors = new Dictionary<string, Color>(source._colors);
            _floats = new Dictionary<string, float>(source._floats);
            _textures = new Dictionary<string, Texture>(source._textures);
        }

        /// <summary>
        /// The "_Color" value; white until set.
        /// </summary>
        public Color color
        {
            get { return GetColor(ColorProperty); }
            set { SetColor(ColorProperty, value); }
        }

        /// <summary>
        /// The "_MainTex" texture; null until set.
        /// </summary>
        public Texture mainTexture
        {
            get { return GetTexture(MainTextureProperty); }
            set { SetTexture(MainTextureProperty, value); }
        }

        public void SetColor(string propertyName, Color value)
        {
            var copy = new Dictionary<string, Color>(_colors);
            copy[propertyName] = value;
            _colors = copy;
        }

        public Color GetColor(string propertyName)
        {
            Color value;
            return _colors.TryGetValue(propertyName, out value) ? value : Color.white;
        }

        public void SetFloat(string propertyName, float value)
        {
            var copy = new Dictionary<string, float>(_floats);
            copy[propertyName] = value;
            _floats = copy;
        }

        /// <summary>
        /// The value last set for the name, or 0.
        /// </summary>
        public float GetFloat(string propertyName)
        {
            float value;
            return _floats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            var copy = new Dictionary<string, Texture>(_textures);
            copy[propertyName] = value;
            _textures = copy;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture value;
            return _textures.TryGetValue(propertyName, out value) ? value : null;
        }
    }
}
