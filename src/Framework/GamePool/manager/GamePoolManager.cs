/*
 * Groups prefab pools by name for preloading and bulk release. LoadPoolObjects loads every prefab
 * in a folder through AssetManager and makes one pool per prefab under this manager, recording the
 * folder with the group. KillForGroup destroys that group's pooled objects and unloads the
 * recorded folders.
 */
using System.Collections.Generic;
using Framework.Asset;
using Framework.Utils.SingletonTemplate;
using UnityEngine;

namespace Framework.GamePool.manager
{
    /// <summary>
    /// 按分组预加载对象池：目录下每个预制体一个池，预先创建一个对象；按分组整体销毁并卸载资源
    /// </summary>
    public class GamePoolManager : MgrMonoBase<GamePoolManager>
    {
        private readonly Dictionary<string, List<MiniGameObjectPool<Transform>>> _pools =
            new Dictionary<string, List<MiniGameObjectPool<Transform>>>();

        private readonly Dictionary<string, List<string>> _folders = new Dictionary<string, List<string>>();

        protected override void InitMgr()
        {
        }

        public void LoadPoolObjects(string folder, string group)
        {
            if (!_pools.ContainsKey(group))
            {
                _pools[group] = new List<MiniGameObjectPool<Transform>>();
                _folders[group] = new List<string>();
            }

            // Calling again for the same group adds more folders and pools; loading the same
            // folder twice yields two pools per prefab.
            _folders[group].Add(folder);
            foreach (var prefab in AssetManager.Instance.LoadAssets<GameObject>(folder))
            {
                var pool = new MiniGameObjectPool<Transform>();
                pool.InitPool(prefab.transform, transform);
                // Creating and immediately returning one instance leaves it inactive on the free
                // stack, so the first real use needs no Instantiate.
                pool.Destroy(pool.Create());
                _pools[group].Add(pool);
            }
        }

        public void KillForGroup(string group)
        {
            // Unknown groups are ignored.
            if (!_pools.TryGetValue(group, out var pools))
            {
                return;
            }

            foreach (var pool in pools)
            {
                pool.ReleasePool();
            }

            foreach (var folder in _folders[group])
            {
                AssetManager.Instance.UnLoadAssets(folder);
            }

            _pools.Remove(group);
            _folders.Remove(group);
        }
    }
}
