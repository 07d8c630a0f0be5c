// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): the start registers the scenes
// with Engine.AddScene; a load switches at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.active.buildIndex };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.loading = new AsyncOperation { sceneIndex = sceneBuildIndex, progress = 0.9f };
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Engine.IndexOf(sceneName));
        }

        /// <summary>
        /// progress rises over a few frames, then the scene switches.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.loading = new AsyncOperation { sceneIndex = sceneBuildIndex };
            return Engine.loading;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(Engine.IndexOf(sceneName));
        }
    }
}
