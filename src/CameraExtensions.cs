using UnityEngine;

/// <summary>
/// Camera helpers.
/// </summary>
public static class CameraExtensions
{
	#region title=Publiс interfaces.
	/// <summary>
	/// The world point under screenPos on the plane z = const of a perspective camera: the ray
	/// through two depths of the screen point is cut with that plane.
	/// </summary>
	public static Vector3 ScreenToWorldPointForPerspectiveCamera(this Camera camera, Vector3 screenPos, float z)
	{
		Vector3 near = camera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, camera.nearClipPlane));
		Vector3 far = camera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, camera.nearClipPlane + 1f));
		Vector3 dir = far - near;
		if (Mathf.Abs(dir.z) < 1e-6f)
		{
			return new Vector3(near.x, near.y, z);
		}
		float t = (z - near.z) / dir.z;
		return near + dir * t;
	}
	#endregion
}
