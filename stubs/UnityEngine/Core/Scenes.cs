// Stand-in for UnityEngine.SceneManagement: scenes come from the host's table (Runtime.AddScene).
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly int index;
        readonly string nm;
        internal Scene(int index, string name) { this.index = index; nm = name; }
        public string name { get { return nm; } }
        public int buildIndex { get { return index; } }
        public bool isLoaded { get { return index >= 0; } }
        public bool IsValid() { return index >= 0; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects() { return Runtime.Roots().Where(g => !g.keep).ToArray(); }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return Runtime.SceneCount; } }
        public static Scene GetActiveScene() { return Runtime.active; }
        public static void LoadScene(string sceneName) { Runtime.RequestLoad(-1, sceneName, false); }
        public static void LoadScene(int sceneBuildIndex) { Runtime.RequestLoad(sceneBuildIndex, null, false); }
        /// <summary>
        /// The mode is ignored, so an Additive load replaces the current scene here, unlike Unity,
        /// which keeps the loaded scenes and adds the new one.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Runtime.RequestLoad(-1, sceneName, true); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Runtime.RequestLoad(sceneBuildIndex, null, true); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(sceneBuildIndex); }
    }
}
