// Stand-in for the Unity engine's UnityEngine.SceneManagement, which can't be had outside Unity: the members src/Scripts call.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string active, pending;
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) { pending = sceneName; }//takes effect at the end of the frame
    }
}
