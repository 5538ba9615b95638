// Stand-in for Unity's SceneManager: scenes are built in code by the host, loads take effect at the end of the frame; no rendering, physics or sound.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_Name;
        readonly int m_BuildIndex;

        internal Scene(string name, int buildIndex) { m_Name = name; m_BuildIndex = buildIndex; }

        public string name => m_Name;
        public int buildIndex => m_BuildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.s_Active.Name, Engine.s_Active.BuildIndex);

        // Every load replaces the active scene.
        public static void LoadScene(string sceneName)
        {
            int index = Engine.SceneIndex(sceneName);
            if (index < 0)
            {
                Engine.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            Engine.s_PendingLoad = index;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.s_SceneList.Count)
            {
                Engine.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index " + sceneBuildIndex);
                return;
            }
            Engine.s_PendingLoad = sceneBuildIndex;
        }
    }
}
