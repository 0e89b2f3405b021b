// Stand-in for the Unity engine's SceneManager: scenes are built by the builders that the start registers.
using EngineStub;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_name;
        public string name { get { return m_name; } }
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { m_name = Engine.ActiveScene }; }

        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
