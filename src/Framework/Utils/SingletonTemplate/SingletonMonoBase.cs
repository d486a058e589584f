/*
 * Lazily supplies one component of type T on a new GameObject kept across scene loads, without
 * requiring T to derive from this class.
 */
using UnityEngine;

namespace Framework.Utils.SingletonTemplate
{
    public class SingletonMonoBase<T> where T : Component
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Any T components already found are destroyed, not their GameObjects, so the
                    // returned instance is always the one created here.
                    var arr = Object.FindObjectsOfType(typeof(T));

                    if (arr != null && arr.Length >= 1)
                    {
                        foreach (var item in arr)
                        {
                            Object.Destroy(item);
                        }
                        
                    }

                    GameObject go = new GameObject("Mgr::" + typeof(T).Name);
                    _instance = go.AddComponent<T>();
          
                    Object.DontDestroyOnLoad(go);
                }

                return _instance;
            }
        }
    }
}
