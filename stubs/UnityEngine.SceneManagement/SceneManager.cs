// Stand-in for UnityEngine.SceneManagement.SceneManager: a scene is loaded at the end of the frame by the builder the start registered.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);
    }
}
