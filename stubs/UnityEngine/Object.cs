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

        /// <summary>
        /// The type appears here by its short name, so a GameObject named Cube prints as "Cube
        /// (GameObject)"; Unity writes the full name with its namespace, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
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

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        private static Object Clone(Object original, Transform parent)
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
            if (parent != null) clone.transform.AttachTo(parent);
            if (parent == null || parent.gameObject.inScene) clone.AddToScene();
            clone.RefreshActive();
            return original is GameObject ? clone : (Object)map[original];
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            EngineLoop.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        /// <summary>
        /// allowDestroyingAssets is never read, so DestroyNow runs whatever the flag says; Unity
        /// refuses to destroy an asset unless the flag is true and logs an error instead.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (obj == null) return;
            obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        /// <summary>Scene loads only switch the scene's name and destroy nothing, so every object already stays.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        /// <summary>The active objects and components of the scene that are of the type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (var go in GameObject.sceneObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c)) result.Add(c);
            }
            return result.ToArray();
        }
    }

    public enum HideFlags
    {
        HideAndDontSave = 61
    }
}
