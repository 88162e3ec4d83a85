// Stand-in for the Unity engine: scene management and the two UI parts that the scripts use.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // Set by the host, which builds each scene's objects after loading it.
        public static int sceneCountInBuildSettings = 1;
        private static int s_activeIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = s_activeIndex };

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            s_activeIndex = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
