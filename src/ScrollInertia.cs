/*
 * Tracks drag velocity and keeps the motion going after release with exponential decay. Call
 * BeginDrag, then Drag with each frame's delta, EndDrag on release, and Update every frame. When
 * Update returns true, MoveVector applies the pending delta and consumes it.
 */
using UnityEngine;

public class ScrollInertia
{
	public float decelerating = 0.135f;

	Vector2 delta;
	Vector2 velocity;
	float velocityThreshold = 1f;
	bool moving = false;
	bool dragging = false;

	public void BeginDrag()
	{
		dragging = true;
		moving = true;
		velocity = Vector2.zero;
	}

	public void Drag(Vector2 delta)
	{
		this.delta = delta;
	}

	public void EndDrag()
	{
		dragging = false;
	}

	/// <summary>
	/// If returns true, than you should call `MoveVector(pos)` to update new position.
	/// </summary>
	public bool Update(float deltaTime)
	{
		if (dragging)
		{
			// Eases velocity toward the current drag speed; at 60 fps the lerp factor is about
			// 0.33.
			velocity = Vector2.Lerp(velocity, delta / deltaTime, deltaTime * 20);
		}
		else
		{
			// Raising decelerating to the power deltaTime keeps decay independent of frame rate;
			// with the default, speed falls to 13.5% each second.
			velocity = velocity * Mathf.Clamp01(Mathf.Pow(decelerating, deltaTime));
			if (velocity.magnitude < velocityThreshold)
			{
				velocity = Vector2.zero;
				moving = false;
			}
			delta = velocity * deltaTime;
		}
		return delta.magnitude > 0;
	}

	public void Cancel()
	{
		velocity = Vector2.zero;
		delta = Vector2.zero;
		moving = false;
	}

	public Vector2 MoveVector(Vector2 pos)
	{
		var newPos = pos + delta;
		delta = Vector2.zero;
		return newPos;
	}
}
