// Stand-in for Unity's engine (not Unity): SceneManager and Scene; the host registers the scene builders (Host.AddScene).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        // Every live root of the loaded scene(s), the DontDestroyOnLoad ones included, in creation order.
        public GameObject[] GetRootGameObjects() => Engine.objs.FindAll(g => !g.dead && g.transform.parent is null).ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.scene };

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.nextScene = sceneName; }
    }
}
