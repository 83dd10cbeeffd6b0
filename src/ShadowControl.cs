/*
 * Moves a shadow away from its rest position as its owner rises, and lets callers swap the shadow
 * texture.
 */
using UnityEngine;

public class ShadowControl : MonoBehaviour
{
    public Renderer shadowRenderer;
    Vector3 originPos;
    public float moveScale = 0.5f;

    private void Awake()
    {
        originPos = transform.localPosition;
    }

    public void SetShadowTexture(Texture tex)
    {
        // Reading material gives this renderer its own material instance, so other renderers keep
        // their texture.
        shadowRenderer.material.mainTexture = tex;
    }

    public void SetShadowPosition(float h)
    {
        // Example: h 2 with moveScale 0.5 and local scale y 1 moves the shadow 1 unit along its
        // rotated up. Negative heights leave it at rest.
        h *= moveScale;
        transform.localPosition = originPos + transform.localRotation * Vector3.up * (Mathf.Max(0, h) * transform.localScale.y);
    }
}
