// Stands in for the map's BezierSpline path script: cubic Bézier segments through control points local to its transform.
using UnityEngine;

public class BezierSpline : MonoBehaviour
{
	// 3n+1 control points: segment i runs from points[3i] to points[3i+3].
	public Vector3[] points;

	// The point at t (0..1) along the whole path, in world space.
	public Vector3 GetPoint(float t)
	{
		if (points == null || points.Length == 0)
			return transform.position;
		Vector3 local;
		int segments = (points.Length - 1) / 3;
		if (segments < 1)
		{
			local = Vector3.Lerp(points[0], points[points.Length - 1], t);
		}
		else
		{
			int i;
			if (t >= 1f)
			{
				t = 1f;
				i = segments - 1;
			}
			else
			{
				t = Mathf.Clamp01(t) * segments;
				i = Mathf.FloorToInt(t);
				t -= i;
			}
			local = Cubic(points[3 * i], points[3 * i + 1], points[3 * i + 2], points[3 * i + 3], t);
		}
		return transform.TransformPoint(local);
	}

	static Vector3 Cubic(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float u = 1f - t;
		float a = u * u * u, b = 3f * u * u * t, c = 3f * u * t * t, d = t * t * t;
		return new Vector3(
			a * p0.x + b * p1.x + c * p2.x + d * p3.x,
			a * p0.y + b * p1.y + c * p2.y + d * p3.y,
			a * p0.z + b * p1.z + c * p2.z + d * p3.z);
	}
}
