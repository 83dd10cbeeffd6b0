/*
 * A persistent system-data singleton built from the "mirolix/SystemData" prefab in Resources.
 * Instance returns null outside play mode, and creates the object on first access when none
 * exists. After the live instance is destroyed, a static flag stops it from being created again,
 * so late calls get null. The first Awake claims the slot, and Start keeps that object across
 * scene loads or disables duplicates.
 */
using UnityEngine;
using UnityEngine.UI;

public class MirolixSystem : MonoBehaviour {
    static MirolixSystem instance = null;
    static bool destroyed = false;

    public string translationsUrl;
    public Font DefaultFont;

    public static MirolixSystem Instance {
        get {
            if (!Application.isPlaying) {
                Debug.LogError("MirolixSystem.Instance where not playing!");
                return null;
            }

            if (instance == null && !destroyed) {
                // Creates the object from the loaded prefab's GameObject; its Awake then claims
                // the instance slot.
                instance = Util.Instantiate<MirolixSystem>(LoadData().gameObject, null);
            }
            return instance;
        }
    }

    public static MirolixSystem LoadData() {
        return Resources.Load<MirolixSystem>("mirolix/SystemData");
    }

    private void Awake() {
        if (instance == null && !destroyed) {
            Debug.Log("MirolixSystem.Awake");
            instance = this;
            // The rename drops the "(Clone)" suffix from the instantiated copy.
            name = "SystemData";
        }
    }

    private void Start() {
        if (object.ReferenceEquals(instance, this)) {
            GameObject.DontDestroyOnLoad(gameObject);
        } else {
            gameObject.SetActive(false);
        }
    }

    private void OnDestroy() {
        if (object.ReferenceEquals(instance, this)) {
            Debug.Log("MirolixSystem.OnDestroy");
            // Once set, the flag is never cleared, so neither Instance nor Awake will claim the
            // slot again for the rest of the session.
            destroyed = true;
            instance = null;
        }
    }
}
