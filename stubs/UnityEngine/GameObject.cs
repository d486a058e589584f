// Stand-in for Unity's GameObject: components, activation with the MonoBehaviour messages, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>Every live object of the scene (assets loaded from files are not in it).</summary>
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool inScene;
        private bool _activeInHierarchy;
        private Transform _transform;

        public GameObject(string name) : this(name, typeof(Transform), true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), true)
        {
            foreach (var t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        internal GameObject(string name, Type transformType, bool addToScene)
        {
            this.name = name;
            _transform = (Transform)Activator.CreateInstance(transformType, true);
            _transform.gameObject = this;
            components.Add(_transform);
            if (addToScene)
            {
                AddToScene();
                RefreshActive();
            }
        }

        public GameObject gameObject => this;

        public Transform transform => _transform;

        public bool activeSelf => activeSelfField;

        /// <summary>
        /// A destroyed object reads as inactive here, while Unity throws a
        /// MissingReferenceException on access to a destroyed object.
        /// </summary>
        public bool activeInHierarchy => _activeInHierarchy && !destroyed;

        internal void AddToScene()
        {
            foreach (var t in _transform.GetComponentsInChildren<Transform>(true))
            {
                var go = t.gameObject;
                if (go.inScene) continue;
                go.inScene = true;
                sceneObjects.Add(go);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            RefreshActive();
        }

        /// <summary>Brings this object and its children to the state their parents give them, sending the messages.</summary>
        internal void RefreshActive()
        {
            if (destroyed) return;
            var parent = _transform.parent;
            bool should = inScene && activeSelfField && (parent == null || parent.gameObject._activeInHierarchy);
            if (should != _activeInHierarchy)
            {
                _activeInHierarchy = should;
                if (should)
                {
                    foreach (var c in components.ToArray())
                    {
                        if (c is MonoBehaviour mb && _activeInHierarchy) mb.Activate();
                    }
                }
                else
                {
                    foreach (var c in components.ToArray())
                    {
                        if (c is MonoBehaviour mb) mb.Deactivate();
                    }
                }
            }
            foreach (var child in _transform.children.ToArray())
            {
                child.gameObject.RefreshActive();
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(_transform is RectTransform)) ReplaceTransform();
                return _transform;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
            return c;
        }

        private void ReplaceTransform()
        {
            var old = _transform;
            var rt = new RectTransform { gameObject = this };
            rt.CopyFrom(old);
            components[components.IndexOf(old)] = rt;
            _transform = rt;
        }

        public T GetComponent<T>() => _transform.GetComponent<T>();

        public Component GetComponent(Type type) => _transform.GetComponent(type);

        public T GetComponentInChildren<T>() => _transform.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => _transform.GetComponentsInChildren<T>();

        /// <summary>An active object of the scene by name, or by a path of names from a root.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains('/'))
            {
                var path = name.TrimStart('/');
                var first = path.Split('/')[0];
                foreach (var go in sceneObjects.ToArray())
                {
                    if (go.destroyed || go._transform.parent != null || go.name != first) continue;
                    var rest = path.Substring(first.Length).TrimStart('/');
                    var found = rest.Length == 0 ? go._transform : go._transform.Find(rest);
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            return sceneObjects.FirstOrDefault(go => !go.destroyed && go.activeInHierarchy && go.name == name);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb) mb.Deactivate(true);
            components.Remove(c);
            c.destroyed = true;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in _transform.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.Deactivate(true);
            }
            _transform.DetachFromParent();
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
            _activeInHierarchy = false;
            sceneObjects.Remove(this);
        }
    }
}
