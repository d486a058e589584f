/*
 * Exercises AssetManager and GamePoolManager against a throwaway Assets folder built for each
 * test. The constructor writes two JSON prefabs, a JSON AudioCode asset and an empty png under a
 * fresh temp root, then points Application.dataPath at it. Dispose resets that path and deletes
 * the tree. The tests load by short and full paths, unload a folder while keeping always-loaded
 * assets, and load a pool group whose clones are destroyed together with their prefabs.
 */
using System.AudioHandler;
using System.IO;
using System.Linq;
using Framework.Asset;
using Framework.GamePool;
using Framework.GamePool.manager;
using UnityEngine;
using Xunit;

namespace Game.Tests.Engine
{
    /// <summary>The asset manager and the pool manager over an Assets/ folder of the test's own.</summary>
    public class AssetTests : EngineTest
    {
        /// <summary>
        /// xUnit builds one instance per test, and each instance takes a new GUID, so every test
        /// gets its own folder.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "game-assets-" + System.Guid.NewGuid().ToString("N"));

        public AssetTests()
        {
            var dir = Path.Combine(_root, "Assets", "GameRes", "EngineTest");
            Directory.CreateDirectory(Path.Combine(dir, "Pool"));
            File.WriteAllText(Path.Combine(dir, "Pool", "Box.prefab"),
                "{\"name\":\"Box\",\"components\":[{\"type\":\"Framework.GamePool.NonePoolObject\"}],\"children\":[{\"name\":\"Lid\"}]}");
            File.WriteAllText(Path.Combine(dir, "Pool", "Ball.prefab"), "{\"name\":\"Ball\"}");
            File.WriteAllText(Path.Combine(dir, "Code.asset"), "{\"type\":\"System.AudioHandler.AudioCode\",\"fields\":{\"LobbyBgm\":\"Menu\"}}");
            File.WriteAllText(Path.Combine(dir, "Icon.png"), "");
            // Set last, after the files exist. The load paths below resolve "Assets/..." against
            // this root.
            Application.dataPath = Path.Combine(_root, "Assets");
        }

        public override void Dispose()
        {
            // Base cleanup runs first. Then dataPath is cleared before the folder is removed.
            base.Dispose();
            Application.dataPath = null;
            Directory.Delete(_root, true);
        }

        private static AssetManager Assets => AssetManager.Instance;

        [Fact]
        public void LoadsPrefabsAssetsPlaceholdersAndListingsByTheirPathRules()
        {
            Assert.Equal(new[] { "Assets/GameRes/EngineTest/Pool/Ball.prefab", "Assets/GameRes/EngineTest/Pool/Box.prefab" },
                Assets.GetResourceLocation("EngineTest/Pool"));
            // Short paths are taken relative to Assets/GameRes and need no extension. The prefab's
            // children array builds the Lid child.
            var box = Assets.LoadAsset<GameObject>("EngineTest/Pool/Box");
            Assert.NotNull(box.transform.Find("Lid"));
            // A full path with an extension also works. The fields object fills the AudioCode's
            // LobbyBgm.
            Assert.Equal("Menu", Assets.LoadAsset<AudioCode>("Assets/GameRes/EngineTest/Code.asset").LobbyBgm);
            Assert.Equal("Icon", Assets.LoadAsset<Texture2D>("EngineTest/Icon").name);
            Assert.Equal("Icon", Assets.LoadAsset<Sprite>("EngineTest/Icon.png").name);
            // Only Box lists the NonePoolObject component, so Ball is left out.
            Assert.Equal(new[] { "Box" }, Assets.LoadAssetsForComponent<NonePoolObject>("EngineTest/Pool").Select(c => c.name));
            Assert.Null(Assets.LoadAsset<GameObject>("EngineTest/Missing"));
            // Ball exists but holds no AudioCode, so the type mismatch also gives null. Only the
            // missing file's warning is checked.
            Assert.Null(Assets.LoadAsset<AudioCode>("EngineTest/Pool/Ball"));
            Assert.Contains(Logs, l => l == "Warning: 资源不存在：Assets/GameRes/EngineTest/Missing");
        }

        [Fact]
        public void UnloadDropsLoadedAssetsButKeepsAlwaysAssets()
        {
            var box = Assets.LoadAsset<GameObject>("EngineTest/Pool/Box");
            var code = Assets.LoadAsset<AudioCode>("EngineTest/Code");
            var kept = Assets.LoadAlwaysAsset<AudioCode>("EngineTest/Code");
            // LoadAlwaysAsset hands back the object that was already loaded, and from then on it
            // is kept.
            Assert.Same(code, kept);
            Assets.UnLoadAssets("EngineTest");
            // After the folder is unloaded, loading Box gives a new object. The kept asset is
            // still returned as before.
            Assert.NotSame(box, Assets.LoadAsset<GameObject>("EngineTest/Pool/Box"));
            Assert.Same(kept, Assets.LoadAsset<AudioCode>("EngineTest/Code"));
            var handle = Assets.LoadAssetRequest<GameObject>("EngineTest/Pool/Ball");
            Assert.Equal("Ball", handle.AssetObject.name);
            handle.Release();
            Assert.Null(handle.AssetObject);
        }

        [Fact]
        public void PoolGroupPreloadsEachPrefabAndIsKilledWithItsAssets()
        {
            var manager = GamePoolManager.Instance;
            manager.LoadPoolObjects("EngineTest/Pool/", "room");
            var preloaded = manager.transform.Cast<Transform>().ToList();
            // One inactive clone per prefab is created under the manager, in name order.
            Assert.Equal(new[] { "Ball(Clone)", "Box(Clone)" }, preloaded.Select(t => t.name));
            Assert.All(preloaded, t => Assert.False(t.gameObject.activeSelf));
            var prefab = Assets.LoadAsset<GameObject>("EngineTest/Pool/Box");
            manager.KillForGroup("other");
            // Killing an unknown group leaves both clones in place. A frame is stepped before each
            // count, since the removal only shows after a frame.
            Run(1 / 30f);
            Assert.Equal(2, manager.transform.childCount);
            manager.KillForGroup("room");
            Run(1 / 30f);
            Assert.Equal(0, manager.transform.childCount);
            // Killing the group also unloads its prefab, so the next load builds a new object.
            Assert.NotSame(prefab, Assets.LoadAsset<GameObject>("EngineTest/Pool/Box"));
        }
    }
}
