// Stand-in for the Unity engine (UnityEngine.SceneManagement): loading the scenes the host registered.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.activeScene;
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static void LoadScene(string sceneName)
        {
            // Matches the scene name only; Unity also accepts a scene's path.
            int i = Engine.scenes.FindIndex(s => s.name == sceneName);
            if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else Engine.LoadScene(i);
        }
    }
}
