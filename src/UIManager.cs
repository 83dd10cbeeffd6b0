/*
 * Holds the UI camera and converts world positions seen by the main camera into this object's
 * local UI space.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    static UIManager instance;
    public Camera uiCamera;

    public static UIManager Instance { get { return instance; } }

    private void Awake()
    {
        // The latest instance wins. OnDestroy clears it, so Instance is null when none is alive.
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public Vector3 WorldToUI(Vector3 pos)
    {
        var p = Camera.main.WorldToViewportPoint(pos);
        // In viewport space z is the distance from the camera; clearing it places the point at the
        // UI camera's own depth.
        p.z = 0;
        p = uiCamera.ViewportToWorldPoint(p);
        p = transform.InverseTransformPoint(p);
        // Clearing z again keeps the result flat on the UI plane.
        p.z = 0;
        return p;
    }
}
