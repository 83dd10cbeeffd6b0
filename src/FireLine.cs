/*
 * Predicts a shot's path by stepping velocity and gravity at the fixed physics time step and
 * bouncing off the side walls and ceiling from a PhysicsSetting. It stores the path as evenly
 * spaced points relative to the start. UpdatePoints rebuilds the whole line, and PointCount,
 * PointAt and LineLength read the result afterwards.
 */
using UnityEngine;

public class FireLine {
    public static readonly int MaxPointCount = 40;
	static readonly float DistanceStep = 0.25f;
	PhysicsSetting setting;

	Vector3[] points = new Vector3[MaxPointCount];
	int pointCount;

	Vector2 startPos;
	Vector2 curPos;
	Vector2 curVel;

	float lineLength;

	public FireLine(PhysicsSetting setting) {
		this.setting = setting;
	}

	public int PointCount { get {
			return pointCount;
		} }
	
	public Vector3 PointAt(int i) {
		return points[i];
	}

	public float LineLength { get { return lineLength; } }

	/// <summary>
	/// d is the signed distance past a wall along its inward normal dir. A negative d pushes the
	/// position and velocity back by k times the overshoot, e.g. d = -0.2 with bounciness 0.5 moves
	/// pos 0.3 inward.
	/// </summary>
	void Bounce(Vector2 origin, Vector2 dir, ref Vector2 pos) {
		float d = Vector2.Dot(pos - origin, dir);
		if (d < 0) {
			float k = 1 + setting.bounciness;
			pos -= dir * (d * k);
			var vd = Vector2.Dot(curVel, dir);
			curVel -= dir * (vd * k);
		}
	}

	void AddPoint(Vector2 pos, bool force) {
		if (pointCount >= MaxPointCount) {
			return;
		}
		pos -= startPos;
		if (pointCount == 0 || force) {
			points[pointCount++] = pos;
		} else {
			// Fills in points exactly DistanceStep apart toward pos. For example, from 0 to 0.6 it
			// adds 0.25 and 0.5 and leaves 0.1 for later steps, so a step shorter than 0.25 adds
			// nothing.
			while (pointCount < MaxPointCount) {
				var prevPos = (Vector2)points[pointCount - 1];
				var newLine = pos - prevPos;
				var dist = newLine.magnitude;
				if (dist >= DistanceStep) {
					points[pointCount] = prevPos + newLine * (DistanceStep / dist);
					++pointCount;
				} else {
					break;
				}
			}
		}
	}

	void MoveTo(Vector2 pos) {
		// Only the side wall the shot is heading toward is tested, and the ceiling only while
		// rising.
		if (curVel.x > 0) {
			Bounce(new Vector2(setting.maxPos.x - setting.bulletRadius, 0), Vector2.left, ref pos);
		} else {
            Bounce(new Vector2(setting.minPos.x + setting.bulletRadius, 0), Vector2.right, ref pos);
		}
		if (curVel.y > 0) {
			Bounce(new Vector2(0, setting.maxPos.y - setting.bulletRadius), Vector2.down, ref pos);
		}
		AddPoint(pos, false);
		curPos = pos;
	}

	public void UpdatePoints(Vector2 startPos, Vector2 vel, Vector2 g) {
		var dt = Time.fixedDeltaTime;
		this.startPos = startPos;
		curPos = startPos;
		curVel = vel;
		pointCount = 0;
		lineLength = 0;

		AddPoint(curPos, true);

		// The loop ends only when the point buffer is full.
		while (pointCount < MaxPointCount) {
			curVel += g * dt;
			var newPos = curPos + curVel * dt;
			MoveTo(newPos);
		}

		// Each point after the first is DistanceStep from the previous one and the buffer ends
		// full, so this comes to about 39 × 0.25 = 9.75.
		for (int i = 1; i < pointCount; ++i) {
			lineLength += (points[i] - points[i - 1]).magnitude;
		}
	}
}
