// Stand-in for Unity's scene management: scenes are not loaded, a load only switches the active scene's name.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public enum LocalPhysicsMode
    {
        None
    }

    public struct Scene
    {
        public Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public GameObject[] GetRootGameObjects() =>
            GameObject.sceneObjects.Where(g => !g.destroyed && g.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        internal static string ActiveSceneName = "Boot";

        public static Scene GetActiveScene() => new Scene(ActiveSceneName);

        public static void LoadScene(string sceneName) => ActiveSceneName = sceneName;
    }
}
