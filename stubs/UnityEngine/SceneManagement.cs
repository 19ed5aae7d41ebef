// Stands in for UnityEngine.SceneManagement: a scene is built by the builder the Player registered under its
// name; a load asked in a frame happens at that frame's end.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal SceneData data;
        public string name => data.name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { data = Engine.activeScene };
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName, false);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestScene(sceneName, true);
    }
}
