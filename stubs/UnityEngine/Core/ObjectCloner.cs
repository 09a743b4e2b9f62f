// Stand-in for Unity's Object.Instantiate copying (engine not available here): a copy of the object tree whose
// serialized fields are copied, with references inside the tree pointing at the copies.
namespace UnityEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    internal static class ObjectCloner
    {
        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        public static GameObject CloneTree(GameObject original, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CreateCopies(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component source)
                    CopyFields(source, pair.Value, map);
            if (parent != null)
            {
                if (worldPositionStays)
                    copy.transform.SetParentSilently(parent, original.transform.position, original.transform.rotation);
                else
                    copy.transform.AttachSilently(parent);
            }
            Engine.Refresh(copy);
            return copy;
        }

        private static GameObject CreateCopies(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name, true) { layer = original.layer, tag = original.tag };
            copy.SetActiveSilently(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null)
                copy.transform.AttachSilently(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.Components.Where(c => !(c is Transform) && !c.IsDestroyed))
            {
                var c = copy.AddComponentSilently(component.GetType());
                if (component is Behaviour b)
                    ((Behaviour)c).SetEnabledSilently(b.enabled);
                map[component] = c;
            }
            foreach (var child in original.transform.Children)
                CreateCopies(child.gameObject, copy.transform, map);
            return copy;
        }

        public static Object CloneAsset(Object original)
        {
            var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (var type = source.GetType(); type != null && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(Transform); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsCopied(field))
                        field.SetValue(target, CopyValue(field.GetValue(source), map, field.DeclaringType.Assembly == EngineAssembly));
        }

        private static bool IsCopied(FieldInfo field)
        {
            if (field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType))
                return false;
            if (field.DeclaringType.Assembly == EngineAssembly)
                return true;
            return !field.IsInitOnly && (field.IsPublic || field.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField"));
        }

        private static object CopyValue(object value, Dictionary<object, object> map, bool keepUnknown)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object obj)
                return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            // Shared references keep pointing at one copy; Unity's serializer gives each field its
            // own copy of a plain object.
            if (map.TryGetValue(value, out var done))
                return done;
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (var i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, keepUnknown), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (var item in list)
                    copy.Add(CopyValue(item, map, keepUnknown));
                return copy;
            }
            // Dictionaries are deep-copied here, though Unity does not serialize them.
            if (value is IDictionary dictionary && type.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (DictionaryEntry entry in dictionary)
                    copy[entry.Key] = CopyValue(entry.Value, map, keepUnknown);
                return copy;
            }
            if (type.IsSerializable && !(value is Delegate))
            {
                var copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(copy, CopyValue(field.GetValue(value), map, true));
                return copy;
            }
            return keepUnknown ? value : null;
        }
    }
}
