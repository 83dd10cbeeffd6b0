using UnityEngine;

/// <summary>
/// General helpers of the game's scripts.
/// </summary>
public static class Util {
    /// <summary>
    /// Copies prefab under parent (null: a scene root), keeping the prefab's local transform, and
    /// returns the copy's T.
    /// </summary>
    public static T Instantiate<T>(GameObject prefab, Transform parent) where T : Component {
        GameObject go = Object.Instantiate(prefab, parent);
        return go.GetComponent<T>();
    }
}
