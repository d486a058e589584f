/*
 * Generic lazy singleton for plain classes, where T derives from MgrBase of itself and supplies
 * OnCreateMgr.
 */
using UnityEngine;

namespace Framework.Utils.SingletonTemplate
{
    /// <summary>
    /// Lazy singleton for plain classes. OnCreateMgr runs once, on the first access.
    /// </summary>
    public abstract class MgrBase<T> where T : MgrBase<T>, new()
    {
        private static T _instance; 
        protected abstract void OnCreateMgr();
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                    _instance.OnCreateMgr();
                }
                // InstanceHook runs on every access, so a subclass that returns false makes
                // Instance yield null while the created object stays cached.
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
