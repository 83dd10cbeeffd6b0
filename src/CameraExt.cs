using UnityEngine;

public static class CameraExt
{
	/// <summary>
	/// Return Viewport.xy, 
	/// (0,0) is the lower left and (1,1) is the top right
	/// note: (and z is the distance in world units from the camera).
	/// </summary>
	/// <returns>The full viewport.</returns>
	/// <param name="camera">Camera.</param>
	/// <param name="worldPos">World position.</param>
	public static Vector3 WorldToFullViewport(this Camera camera, Vector3 worldPos)
	{
		var vp = camera.WorldToViewportPoint(worldPos);
		// Maps the camera's own viewport into the whole-screen viewport; z is unchanged. E.g. rect
		// x 0.5, width 0.5 turns 0.5 into 0.75.
		vp.x = vp.x * camera.rect.width + camera.rect.min.x;
		vp.y = vp.y * camera.rect.height + camera.rect.min.y;
		return vp;
	}
}
