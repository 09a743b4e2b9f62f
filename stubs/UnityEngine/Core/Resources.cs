// Stand-in for Unity's UnityEngine.Resources and TextAsset (engine not available here). Text assets are
// Resources/**.json|.txt|.csv files next to the program; prefabs are Resources/**.prefab files, a small JSON tree of
// game objects with their components and field values (see PrefabLoader); art of any other type is a blank
// placeholder named after its path.
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }

        public byte[] bytes
        {
            get { return System.Text.Encoding.UTF8.GetBytes(_text); }
        }
    }

    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".json", ".txt", ".csv", ".bytes", ".xml" };
        private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();

        /// <summary>The folder that holds the resources: Resources/ beside the program.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            var key = type.FullName + ":" + path;
            if (Cache.TryGetValue(key, out var cached) && cached != null)
                return cached;
            var loaded = LoadUncached(path, type);
            if (loaded != null)
                Cache[key] = loaded;
            return loaded;
        }

        private static Object LoadUncached(string path, Type type)
        {
            var file = Path.Combine(Root, path);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
            {
                if (File.Exists(file + ".prefab"))
                {
                    var prefab = PrefabLoader.Load(File.ReadAllText(file + ".prefab"), Path.GetFileName(path));
                    return type == typeof(GameObject) || type == typeof(Object) ? prefab : (Object)prefab.GetComponent(type);
                }
                if (type != typeof(Object))
                    return null;
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (var extension in TextExtensions)
                    if (File.Exists(file + extension))
                        return new TextAsset(File.ReadAllText(file + extension)) { name = Path.GetFileName(path) };
                return null;
            }
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
