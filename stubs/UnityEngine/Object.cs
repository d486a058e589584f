// Stand-in for Unity's UnityEngine.Object: names, Instantiate as a deep copy, Destroy, Find and the null of a destroyed object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _id = ++_nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string _name = "";
        [NonSerialized] public HideFlags hideFlags;

        public virtual string name
        {
            get => _name;
            set => _name = value ?? "";
        }

        public override int GetHashCode() => _id;

        public override bool Equals(object other) => other is Object o && this == o;

        public override string ToString() => $"{name} ({GetType().Name})";

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object o) => o != null;

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Clone(original, parent, worldPositionStays, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clone(original, null, false, (position, rotation));

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Clone(original, parent, false, (position, rotation));

        public static Object Instantiate(Object original) => Clone(original, null, false, null);

        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null);

        private static Object Clone(Object original, Transform parent, bool worldStays, (Vector3, Quaternion)? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)ObjectCopier.CopyObject(so, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                copy.AfterClone();
                return copy;
            }
            if (original is Material material) return new Material(material) { name = material.name + "(Clone)" };
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject clone = ObjectCopier.CopyTree(source, map);
            clone.name = source.name + "(Clone)";
            if (parent != null)
            {
                clone.transform.AttachTo(parent);
                if (worldStays)
                {
                    clone.transform.position = source.transform.position;
                    clone.transform.rotation = source.transform.rotation;
                }
            }
            if (pose.HasValue)
            {
                clone.transform.position = pose.Value.Item1;
                clone.transform.rotation = pose.Value.Item2;
            }
            if (parent == null || parent.gameObject.inScene) clone.AddToScene();
            clone.RefreshActive();
            return original is GameObject ? clone : (Object)map[original];
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (obj == null) return;
            obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is GameObject g ? g : (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object =>
            (T)FindObjectsOfType(typeof(T), includeInactive).FirstOrDefault();

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object =>
            FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);

        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var result = new List<Object>();
            foreach (var go in GameObject.sceneObjects.ToArray())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c)) result.Add(c);
            }
            return result.ToArray();
        }
    }

    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }
}
