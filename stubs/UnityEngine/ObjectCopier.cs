// Stand-in for Unity's serializer as Instantiate uses it: copies serialized fields, pointing references inside the copied tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCopier
    {
        private static readonly object Skip = new object();
        private static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Copies a GameObject tree; the map receives every original GameObject and component with its copy.</summary>
        public static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject root = CreateShells(source, null, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            }
            return root;
        }

        private static GameObject CreateShells(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType(), false);
            go.activeSelfField = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) go.transform.AttachTo(parent);
            foreach (var comp in source.components)
            {
                if (comp is Transform) continue;
                var copy = (Component)Activator.CreateInstance(comp.GetType(), true);
                copy.gameObject = go;
                copy.name = comp.name;
                go.components.Add(copy);
                map[comp] = copy;
            }
            foreach (var child in source.transform.children)
            {
                CreateShells(child.gameObject, go.transform, map);
            }
            return go;
        }

        public static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.IsPublic && !f.IsInitOnly) return true;
            if (f.GetCustomAttribute<SerializeField>() != null) return true;
            // the stand-ins keep their state in plain private fields
            return f.DeclaringType.Assembly == typeof(ObjectCopier).Assembly && !f.Name.Contains("k__BackingField");
        }

        public static FieldInfo[] Fields(Type type)
        {
            if (FieldCache.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) list.Add(f);
                }
            }
            return FieldCache[type] = list.ToArray();
        }

        public static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType()))
            {
                var value = CopyValue(f.GetValue(from), map);
                if (value != Skip) f.SetValue(to, value);
            }
        }

        /// <summary>Copies a ScriptableObject or a plain serializable object.</summary>
        public static object CopyObject(object from, Dictionary<object, object> map)
        {
            var to = Activator.CreateInstance(from.GetType(), true);
            map[from] = to;
            CopyFields(from, to, map);
            return to;
        }

        public static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object uo)
            {
                return map.TryGetValue(uo, out var mapped) ? mapped : uo;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsValueType) return value;
            // An object reached twice in one copy gives the same copy each time, so references
            // that were shared stay shared; Unity's serializer, short of [SerializeReference],
            // writes a plain serializable object inline per field, so two fields that shared one
            // instance end up with two separate copies.
            if (map.TryGetValue(value, out var done)) return done;
            // the engine serializes no dictionaries, sets or other library classes: the copy keeps its own
            if (type.Assembly == typeof(object).Assembly || type.Assembly.GetName().Name.StartsWith("System")) return Skip;
            if (type.IsSerializable) return CopyObject(value, map);
            return Skip;
        }
    }
}
