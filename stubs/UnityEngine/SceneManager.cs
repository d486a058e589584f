// Stand-in for Unity's scene management: scenes are not loaded, a load only switches the active scene's name.
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public enum LocalPhysicsMode
    {
        None,
        Physics2D,
        Physics3D
    }

    public struct Scene
    {
        public Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public bool IsValid() => name != null;

        public GameObject[] GetRootGameObjects() =>
            GameObject.sceneObjects.Where(g => !g.destroyed && g.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        internal static string ActiveSceneName = "Boot";

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(ActiveSceneName);

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            ActiveSceneName = sceneName;
            sceneLoaded?.Invoke(GetActiveScene(), mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new SceneOperation();
            EngineLoop.Post(() =>
            {
                LoadScene(sceneName, mode);
                op.Finish();
            });
            return op;
        }

        private class SceneOperation : AsyncOperation
        {
            public void Finish() => Complete();
        }
    }
}
