// Stand-in for the game engine's scene loading (not the engine itself): scenes are not written; a
// load at the end of the frame destroys what is not kept and makes that scene the active one.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        internal static Scene active;
        internal static Scene? pending;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex) => pending = new Scene { buildIndex = sceneBuildIndex };
        public static void LoadScene(string sceneName) => pending = new Scene { buildIndex = -1, name = sceneName };
    }
}
