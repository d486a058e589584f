// Stand-in for the YooAsset package: a file database over Assets/ with load handles, and scene loads that only switch the active scene's name.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace YooAsset
{
    public static class YooAssets
    {
        private static readonly Dictionary<string, ResourcePackage> Packages = new Dictionary<string, ResourcePackage>();
        private static ResourcePackage _defaultPackage;

        static YooAssets() => EngineLoop.OnReset += () => Packages.Clear();

        /// <summary>
        /// Does nothing here; YooAsset's Initialize sets up the asset system before packages are
        /// made.
        /// </summary>
        public static void Initialize()
        {
        }

        public static ResourcePackage CreatePackage(string packageName)
        {
            if (!Packages.TryGetValue(packageName, out var package)) Packages[packageName] = package = new ResourcePackage();
            return package;
        }

        public static ResourcePackage GetPackage(string packageName) => Packages.TryGetValue(packageName, out var p) ? p : null;

        public static void SetDefaultPackage(ResourcePackage package) => _defaultPackage = package;

        /// <summary>With activateOnLoad false the load stops at 0.9 until ActivateScene.</summary>
        public static SceneHandle LoadSceneAsync(string location, LoadSceneMode sceneMode, LocalPhysicsMode physicsMode, bool activateOnLoad) =>
            new SceneHandle(location, activateOnLoad);
    }

    public class ResourcePackage
    {
        /// <summary>The version written in the project settings when the assets were built.</summary>
        public string GetPackageVersion() => ProjectSettings.Get("packageVersion", "0");

        public AssetHandle LoadAssetSync<T>(string location) where T : UnityEngine.Object => LoadAssetSync(location, typeof(T));

        private readonly Dictionary<string, int> _references = new Dictionary<string, int>();

        /// <summary>A loaded asset is shared by its handles and unloaded when the last one is released.</summary>
        public AssetHandle LoadAssetSync(string location, Type type)
        {
            var asset = AssetFiles.Load(location, type);
            if (asset == null) return new AssetHandle(null, location, null);
            _references[location] = _references.TryGetValue(location, out int n) ? n + 1 : 1;
            return new AssetHandle(asset, location, () =>
            {
                if (--_references[location] > 0) return;
                _references.Remove(location);
                AssetFiles.Unload(location);
            });
        }

        /// <summary>The asset paths under a folder.</summary>
        public string[] GetAssetPaths(string folder) => AssetFiles.List(folder);
    }

    public sealed class AssetHandle
    {
        private Action _onRelease;
        private readonly AssetInfo _info;

        internal AssetHandle(UnityEngine.Object asset, string location, Action onRelease)
        {
            AssetObject = asset;
            _info = new AssetInfo(location);
            _onRelease = onRelease;
        }

        public AssetInfo GetAssetInfo() => _info;

        public UnityEngine.Object AssetObject { get; private set; }

        public void Release()
        {
            AssetObject = null;
            _onRelease?.Invoke();
            _onRelease = null;
        }
    }

    public sealed class AssetInfo
    {
        internal AssetInfo(string assetPath)
        {
            AssetPath = assetPath;
        }

        public string AssetPath { get; }
    }

    public sealed class SceneHandle
    {
        private readonly string _sceneName;
        private bool _activated;

        internal SceneHandle(string location, bool activateOnLoad)
        {
            _sceneName = System.IO.Path.GetFileNameWithoutExtension(location);
            if (activateOnLoad) ActivateScene();
        }

        /// <summary>
        /// Progress only ever reads 0.9 or 1 here, with no values in between as a real load would
        /// report.
        /// </summary>
        public float Progress => _activated ? 1f : 0.9f;

        public bool ActivateScene()
        {
            if (_activated) return false;
            _activated = true;
            SceneManager.LoadScene(_sceneName);
            return true;
        }

        /// <summary>
        /// Leaves the active scene name as it is, while YooAsset unloads the scene.
        /// </summary>
        public void UnloadAsync()
        {
        }
    }
}
