// Stand-in for Unity's Component and Behaviour: the lookups of components on an object, its children and its parents.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectField;

        public GameObject gameObject
        {
            get => gameObjectField;
            internal set => gameObjectField = value;
        }

        public Transform transform => gameObjectField.transform;

        public override string name
        {
            get => gameObjectField != null ? gameObjectField.name : base.name;
            set
            {
                if (gameObjectField != null) gameObjectField.name = value;
                else base.name = value;
            }
        }

        public string tag
        {
            get => gameObjectField.tag;
            set => gameObjectField.tag = value;
        }

        public bool CompareTag(string t) => gameObjectField.tag == t;

        private static bool Fits(Component c, Type type) => !c.destroyed && type.IsInstanceOfType(c);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => gameObjectField.components.FirstOrDefault(c => Fits(c, type));

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => gameObjectField.components.Where(c => Fits(c, typeof(T))).Cast<T>().ToArray();

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component[] GetComponents(Type type) => gameObjectField.components.Where(c => Fits(c, type)).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public Component GetComponentInChildren(Type type) => Collect(type, false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect(typeof(T), includeInactive).Cast<T>().ToArray();

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        private List<Component> Collect(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            void Walk(Transform t)
            {
                var go = t.gameObject;
                if (!includeInactive && !go.activeSelf) return;
                list.AddRange(go.components.Where(c => Fits(c, type)));
                foreach (var child in t.children) Walk(child);
            }
            Walk(transform);
            return list;
        }

        public T GetComponentInParent<T>() => GetComponentsInParent<T>(false).FirstOrDefault();

        public T GetComponentInParent<T>(bool includeInactive) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy && t.gameObject.inScene) continue;
                list.AddRange(t.gameObject.components.Where(c => Fits(c, typeof(T))).Cast<T>());
            }
            return list.ToArray();
        }

        /// <summary>Calls the method on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in gameObjectField.components.ToArray())
            {
                var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Transform) throw new InvalidOperationException("Can't destroy Transform component.");
            gameObjectField?.RemoveComponent(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                OnEnabledChanged();
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy;

        internal virtual void OnEnabledChanged()
        {
        }
    }
}
