/*
 * Changes scenes through an intermediate loading scene. LoadLevel records the target name, fades
 * the screen out and loads the loading scene. Once that scene has run for more than 0.3 s, its
 * Update loads the recorded target, and only once.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour {
    public static readonly string sceneName = "Loading";

    public static string prevSceneName { get; set; }
    public static string nextSceneName { get; set; }

    public static void LoadLevel(Canvas canvas, string name) {
        // The old target becomes prevSceneName; it is the scene now being left.
        prevSceneName = nextSceneName;
        nextSceneName = name;

        FadeInOutScreen.StartFadeOut(canvas, 0.2f, () => {
            Application.LoadLevel(sceneName);
        });
    }
    
    float time;
    bool loadingNextScene;
    
    void Awake() {
    }
    
    void Start() {
        time = 0;
        loadingNextScene = false;
    }

    void Update() {
        time += Time.deltaTime;
        if (!loadingNextScene && IsLoadingCompleted()) {
            // The flag is set before loading, so the target is requested once.
            loadingNextScene = true;
            OnLoadingCompleted();
        }
    }

    bool IsLoadingCompleted() {
        return time > 0.3f;
    }
    
    void OnLoadingCompleted() {
        // 혹시 모르니까 이전 이름을 복사해둔다.
        var sceneName = nextSceneName;
        // Loads the target recorded by the last LoadLevel call.
        Application.LoadLevel(sceneName);
    }
}
