// Stand-in for the Unity engine's scene loading: no scene files, only the active scene's name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene activeScene;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        // A single-mode load: the named scene becomes the active one and the old one's objects end.
        public static void LoadScene(string sceneName)
        {
            Object.liveObjects.Clear();
            activeScene = new Scene { name = sceneName };
        }
    }
}
