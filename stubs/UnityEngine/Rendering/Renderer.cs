// Stand-in for Unity's UnityEngine.Renderer and MeshRenderer (engine not available here): keep their materials and enabled state; draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        // Arrays are replaced, never written in place, so a shallow copy of a renderer keeps its
        // own list. _owned[i] tells that material i is this renderer's own instance; a copy of the
        // renderer (Instantiate) owns none, so its first read of material makes its own.
        private Material[] _materials = new Material[0];
        [System.NonSerialized]
        private bool[] _owned = new bool[0];

        public bool enabled { get; set; } = true;

        /// <summary>
        /// The first material as assigned, shared with whoever else uses it.
        /// </summary>
        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { SetMaterial(0, value, false); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set
            {
                _materials = value == null ? new Material[0] : (Material[])value.Clone();
                _owned = new bool[_materials.Length];
            }
        }

        /// <summary>
        /// The first material as this renderer's own copy: the first read after a shared material
        /// was assigned makes the copy, so changes to it touch this renderer only.
        /// </summary>
        public Material material
        {
            get { return _materials.Length > 0 ? OwnMaterial(0) : null; }
            set { SetMaterial(0, value, false); }
        }

        /// <summary>
        /// Every material as this renderer's own copy (see material); a new array each time.
        /// </summary>
        public Material[] materials
        {
            get
            {
                var result = new Material[_materials.Length];
                for (var i = 0; i < result.Length; i++)
                    result[i] = OwnMaterial(i);
                return result;
            }
            set { sharedMaterials = value; }
        }

        private Material OwnMaterial(int index)
        {
            var source = _materials[index];
            if (source == null || (index < _owned.Length && _owned[index]))
                return source;
            var copy = new Material(source);
            copy.name = source.name + " (Instance)";
            SetMaterial(index, copy, true);
            return copy;
        }

        private void SetMaterial(int index, Material value, bool owned)
        {
            var count = System.Math.Max(_materials.Length, index + 1);
            var materials = new Material[count];
            var ownedFlags = new bool[count];
            System.Array.Copy(_materials, materials, _materials.Length);
            System.Array.Copy(_owned, ownedFlags, System.Math.Min(_owned.Length, count));
            materials[index] = value;
            ownedFlags[index] = owned;
            _materials = materials;
            _owned = ownedFlags;
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
