/*
 * A scene singleton that spawns and pools particle effects. Fire loads "fx/" plus a name through
 * GameObjectFactory, attaches or reuses an FxControl, records it in the active list with its
 * index, and starts it with the manager's pause state. When an effect ends, FxControl calls
 * OnFxEnd and the effect is swap-removed from the list and returned to the pool. Pause pushes the
 * pause state to every active effect. A duplicate manager disables itself in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class FxManager : MonoBehaviour {
    static FxManager instance;
    public static FxManager Instance {
        get { return instance; }
    }

    Transform root;
    bool paused = false;

    GameObjectFactory factory = new GameObjectFactory();
    /// <summary>
    /// Active effects. Each FxControl stores its own index here, so removal takes constant time.
    /// </summary>
    List<FxControl> objects = new List<FxControl>();

    // Use this for initialization
    void Awake () {
        if (instance == null) {
            instance = this;
            Init();
        }
    }

    void Start() {
        if (object.ReferenceEquals(instance, this)) {
            // do nothing
        } else {
            // A duplicate whose Awake did not claim the singleton turns itself off.
            gameObject.SetActive(false);
        }
    }

    void OnDestroy() {
        if (object.ReferenceEquals(instance, this)) {
            instance = null;
        }
    }

    void Init() {
        root = transform;
    }

    public void Clear() {
        // Iterates backwards because each FreeObject shrinks the list by one.
        for (int i = objects.Count - 1; i >= 0; i--) {
            FreeObject(objects[i]);
        }
    }

    void FreeObject(FxControl obj) {
        obj.Deactivate();
        
        // Swap-remove example: with [A, B, C], freeing A moves C into slot 0 and leaves [C, B]
        // with C's index set to 0.
        int lastIndex = objects.Count - 1;
        FxControl last = objects[lastIndex];
        objects[obj.fxObjectIndex] = last;
        objects.RemoveAt(lastIndex);

        last.fxObjectIndex = obj.fxObjectIndex;
        // Assigned after the previous line so that, when the freed object is itself the last item,
        // its index ends at -1.
        obj.fxObjectIndex = -1;
        
        // The prefab name set in Fire selects the pool, so it must match the name used to create
        // the object.
        factory.FreeObject(obj.prefabName, obj.gameObject);
    }

    public void OnFxEnd(FxControl obj) {
        FreeObject(obj);
    }

    public void Fire(string name, Vector3 position) {
        // Effects take the manager's depth, whatever z the caller passed.
        position.z = transform.position.z;

        string prefabName = "fx/" + name;
        GameObject prefab, obj;
        // Fails only for an empty name, because the built prefab name is never empty.
        if (!factory.CreateObject(prefabName, out prefab, out obj)) {
            return;
        }

        FxControl fxCtrl = MeshRendererUtil.GetOrAddComponent<FxControl>(obj);
        // The current Count becomes the index, because Add places the effect at the end.
        fxCtrl.fxObjectIndex = objects.Count;
        objects.Add(fxCtrl);

        fxCtrl.prefabName = prefabName;
        fxCtrl.Setup(this);

        fxCtrl.transform.SetParent(root);
        fxCtrl.StartFx(position, paused);
    }

    public void Pause(bool paused) {
        // Skips redundant calls, so effects are not paused or resumed twice.
        if (this.paused == paused) {
            return;
        }

        this.paused = paused;
        foreach (FxControl fx in objects) {
            fx.Pause(paused);
        }
    }
}
