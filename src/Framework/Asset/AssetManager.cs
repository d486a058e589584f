/*
 * Wraps one YooAsset package for synchronous asset loading. Loaded handles are cached by full
 * location in two maps: one whose entries UnLoadAssets can release by folder, and one kept for the
 * lifetime of the manager. Repeated loads of the same path return the cached asset. OnCreateMgr
 * must have created the package before any load, since every load goes through _package.
 */
using System.Collections.Generic;
using System.Linq;
using Framework.Utils.SingletonTemplate;
using UnityEngine;
using YooAsset;

namespace Framework.Asset
{
    /// <summary>
    /// 资源管理（YooAsset）。不以 "Assets/" 开头的路径位于 Assets/GameRes/ 下；没有扩展名的路径匹配同名文件
    /// </summary>
    public class AssetManager : MgrBase<AssetManager>
    {
        private const string PackageName = "DefaultPackage";

        private ResourcePackage _package;

        /// <summary>
        /// 可卸载的资源句柄，按路径记录
        /// </summary>
        private readonly Dictionary<string, AssetHandle> _handles = new Dictionary<string, AssetHandle>();

        /// <summary>
        /// 常驻资源句柄，不会被 UnLoadAssets 卸载
        /// </summary>
        private readonly Dictionary<string, AssetHandle> _alwaysHandles = new Dictionary<string, AssetHandle>();

        protected override void OnCreateMgr()
        {
            YooAssets.Initialize();
            _package = YooAssets.CreatePackage(PackageName);
            YooAssets.SetDefaultPackage(_package);
        }

        private static string ToLocation(string path)
        {
            // For example, "UI/Main.prefab" becomes "Assets/GameRes/UI/Main.prefab", while
            // "Assets/Other/a.png" is kept as given.
            return path.StartsWith("Assets/") ? path : "Assets/GameRes/" + path;
        }

        private T Load<T>(string path, Dictionary<string, AssetHandle> handles) where T : Object
        {
            var location = ToLocation(path);
            // A cached handle is reused when its asset has the requested type; otherwise it is
            // released and replaced by a fresh load of type T.
            if (handles.TryGetValue(location, out var loaded))
            {
                if (loaded.AssetObject is T asset) return asset;
                loaded.Release();
            }

            var handle = _package.LoadAssetSync<T>(location);
            // Missing assets are not recorded, so a later call tries the load again.
            if (handle.AssetObject == null)
            {
                Debug.LogWarning("资源不存在：" + location);
                return null;
            }

            handles[location] = handle;
            return handle.AssetObject as T;
        }

        /// <summary>
        /// 加载资源，可由 UnLoadAssets 卸载；不存在时返回 null
        /// </summary>
        public T LoadAsset<T>(string path) where T : Object
        {
            return Load<T>(path, _handles);
        }

        /// <summary>
        /// 加载常驻资源；不存在时返回 null
        /// </summary>
        public T LoadAlwaysAsset<T>(string path) where T : Object
        {
            return Load<T>(path, _alwaysHandles);
        }

        /// <summary>
        /// 加载目录下所有该类型的资源
        /// </summary>
        public List<T> LoadAssets<T>(string folder) where T : Object
        {
            // Each path goes through LoadAsset, so the results are recorded in _handles and
            // released by UnLoadAssets for the same folder; missing assets are dropped.
            return GetResourceLocation(folder).Select(LoadAsset<T>).Where(asset => asset != null).ToList();
        }

        /// <summary>
        /// 加载目录下的预制体，取其根节点上的组件
        /// </summary>
        public List<T> LoadAssetsForComponent<T>(string folder) where T : Component
        {
            // Prefabs without a T on their root object are left out.
            return LoadAssets<GameObject>(folder).Select(go => go.GetComponent<T>()).Where(c => c != null).ToList();
        }

        /// <summary>
        /// 加载资源并返回句柄，由调用者释放
        /// </summary>
        public AssetHandle LoadAssetRequest<T>(string path) where T : Object
        {
            // This handle is kept in neither map, so UnLoadAssets does not touch it.
            return _package.LoadAssetSync<T>(ToLocation(path));
        }

        /// <summary>
        /// 目录下的资源路径
        /// </summary>
        public IEnumerable<string> GetResourceLocation(string folder)
        {
            return _package.GetAssetPaths(ToLocation(folder));
        }

        /// <summary>
        /// 卸载目录下由 LoadAsset 加载的资源
        /// </summary>
        public void UnLoadAssets(string folder)
        {
            // The trailing slash keeps folder "UI" from matching locations under "UIExtra/"; both
            // "UI" and "UI/" become "Assets/GameRes/UI/".
            var root = ToLocation(folder).TrimEnd('/') + "/";
            // The keys are copied with ToList because removing entries while enumerating the
            // dictionary would throw.
            foreach (var location in _handles.Keys.Where(l => l.StartsWith(root)).ToList())
            {
                _handles[location].Release();
                _handles.Remove(location);
            }
        }

        /// <summary>
        /// 资源包版本
        /// </summary>
        public static string GetCurVersion()
        {
            // Returns null when the package has not been created yet.
            return YooAssets.GetPackage(PackageName)?.GetPackageVersion();
        }
    }
}
