// Stand-in for UnityEngine.SceneManagement (Unity engine): LoadScene takes effect at the start of the next frame: every
// object not kept with DontDestroyOnLoad is destroyed and the host's builder for that scene makes the new one.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.roots.Where(go => !go.dontDestroy).ToArray();
        }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}
