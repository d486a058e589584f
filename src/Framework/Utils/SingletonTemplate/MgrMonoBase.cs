/*
 * Lazily creates a single MonoBehaviour manager of type T on its own GameObject, which is named
 * after the type and kept across scene loads. On the creating access any T components already in
 * the scene are destroyed first. InitMgr runs once, before the instance is cached.
 */
using UnityEngine;

namespace Framework.Utils.SingletonTemplate
{
    public abstract class MgrMonoBase<T> : MonoBehaviour where T : MgrMonoBase<T>
    {
        private static T _instance;
        
        protected abstract void InitMgr();

        public static T Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                // Destroy here removes each found T component, not its GameObject. Unity also
                // defers the removal to the end of the frame.
                var arr = FindObjectsOfType(typeof(T));

                if (arr != null && arr.Length >= 1)
                {
                    foreach (var item in arr)
                    {
                        Destroy(item);
                    }
                }

                GameObject go = new GameObject("Mgr:[" + typeof(T).Name + "]");
                T t = go.AddComponent<T>();
                // InitMgr runs before _instance is assigned, so code inside InitMgr that reads
                // Instance starts another creation.
                t.InitMgr();
                _instance = t;

                DontDestroyOnLoad(go);
                // InstanceHook is checked only on the creating access. Later accesses return the
                // instance at the early return.
                return _instance.InstanceHook() ? _instance : null;
            }
        }


        protected virtual bool InstanceHook()
        {
            return true;
        }
        
        public void Rouse()
        {
  
        }
    }
}
