// Stand-in for Unity's Component and Behaviour: the lookups of components on an object, its children and its parents.
using System;
using System.Collections.Generic;
using System.Linq;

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

        private static bool Fits(Component c, Type type) => !c.destroyed && type.IsInstanceOfType(c);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => gameObjectField.components.FirstOrDefault(c => Fits(c, type));

        public T[] GetComponents<T>() => gameObjectField.components.Where(c => Fits(c, typeof(T))).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect(typeof(T), includeInactive).Cast<T>().ToArray();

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

        /// <summary>The first component of the type on this object or a parent, skipping inactive objects of the scene.</summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy && t.gameObject.inScene) continue;
                var found = t.GetComponent(typeof(T));
                if (found != null) return (T)(object)found;
            }
            return default;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Unity only logs this error and keeps the Transform; this stub throws.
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
