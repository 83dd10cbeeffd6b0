// Stands in for UnityEngine.SceneManagement (src names the namespace): SceneManager.LoadScene.
namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
    }
}
