/*
 * Launches a sprite from a position with a physics velocity and raises onGround each time it hits
 * a collider tagged Ground.
 */
using System;
using UnityEngine;

public class FlyingCharacter : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    Rigidbody2D body;

    /// <summary>
    /// Starting with an empty handler lets onGround be invoked when nothing has subscribed.
    /// </summary>
    public event Action onGround = () => { };

    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
    }

    public float GetGravityScale()
    {
        return body.gravityScale;
    }

    public void Fire(Vector2 position, Vector2 dir)
    {
        transform.position = position;
        // The velocity is the opposite of dir, so callers pass the reverse of the flight
        // direction.
        body.velocity = -dir;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.tag == "Ground")
        {
            onGround();
        }
    }

    public void SetImage(Sprite s)
    {
        spriteRenderer.sprite = s;
    }
}
