// Stands in for UnityEngine.SceneManagement (src names the namespace): SceneManager, empty.
namespace UnityEngine.SceneManagement {
    public static class SceneManager {
    }
}
