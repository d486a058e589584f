// Stand-in for Unity's ScriptableObject: data objects made by CreateInstance or read from .asset files.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.AfterClone();
            return so;
        }

        /// <summary>Sends Awake and OnEnable, as the engine does when the object is made or loaded.</summary>
        internal void AfterClone()
        {
            Call("Awake");
            Call("OnEnable");
        }

        private void Call(string message)
        {
            var m = GetType().GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            m?.Invoke(this, null);
        }
    }
}
