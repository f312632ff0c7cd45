// Stand-in for Unity's 2D and 3D physics queries: Physics2D.Raycast and Physics.Raycast test collider bounds (size, offset and transform scale) on the masked layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }

		internal virtual bool Contains(Vector2 p) { return false; }
		internal virtual bool Cast(Vector2 origin, Vector2 dir, float distance, out float hit) { hit = 0f; return false; }

		internal Vector2 Center
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 c = transform.position;
				return new Vector2(c.x + offset.x * s.x, c.y + offset.y * s.y);
			}
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		Vector2 Half
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f);
			}
		}

		/// <summary>
		/// The box stays axis-aligned and ignores the transform's rotation here; Unity turns the
		/// box with its transform.
		/// </summary>
		internal override bool Contains(Vector2 p)
		{
			Vector2 c = Center, h = Half;
			return p.x >= c.x - h.x && p.x <= c.x + h.x && p.y >= c.y - h.y && p.y <= c.y + h.y;
		}

		internal override bool Cast(Vector2 origin, Vector2 dir, float distance, out float hit)
		{
			Vector2 c = Center, h = Half;
			float tMin = 0f, tMax = distance;
			hit = 0f;
			if (!Physics.Slab(origin.x, dir.x, c.x - h.x, c.x + h.x, ref tMin, ref tMax)) return false;
			if (!Physics.Slab(origin.y, dir.y, c.y - h.y, c.y + h.y, ref tMin, ref tMax)) return false;
			hit = tMin;
			return true;
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
		}

		internal override bool Contains(Vector2 p) { return (p - Center).sqrMagnitude <= WorldRadius * WorldRadius; }

		internal override bool Cast(Vector2 origin, Vector2 dir, float distance, out float hit)
		{
			hit = 0f;
			if (Contains(origin)) return true;
			Vector2 m = origin - Center;
			float b = m.x * dir.x + m.y * dir.y;
			float c = m.sqrMagnitude - WorldRadius * WorldRadius;
			float disc = b * b - c;
			if (b > 0f || disc < 0f) return false;
			hit = -b - (float)Math.Sqrt(disc);
			return hit <= distance;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }

		// a cast with no x/y direction (the game casts along the camera axis) is a point test at origin
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			bool point = direction.sqrMagnitude < 1e-10f;
			Vector2 dir = direction.normalized;
			RaycastHit2D best = new RaycastHit2D();
			float bestDist = float.PositiveInfinity, bestZ = float.PositiveInfinity;
			foreach (GameObject go in Engine.s_Objects)
			{
				if (go.m_Destroyed || (layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
				{
					Collider2D col = c as Collider2D;
					if (col == null || !col.enabled) continue;
					float d;
					if (point) { if (!col.Contains(origin)) continue; d = 0f; }
					else if (!col.Cast(origin, dir, distance, out d)) continue;
					float z = go.m_Transform.position.z;
					if (d < bestDist - 1e-6f || (Math.Abs(d - bestDist) <= 1e-6f && z < bestZ))
					{
						bestDist = d;
						bestZ = z;
						best.collider = col;
						best.distance = d;
						best.point = origin + dir * d;
					}
				}
			}
			return best;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		internal virtual bool Cast(Ray ray, float distance, out float hit) { hit = 0f; return false; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		/// <summary>
		/// The box ignores rotation here, and a ray that starts inside it hits at distance 0;
		/// Unity's Physics.Raycast turns the box and reports no collider that contains the ray's
		/// origin.
		/// </summary>
		internal override bool Cast(Ray ray, float distance, out float hit)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(center, s);
			Vector3 h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
			float tMin = 0f, tMax = distance;
			hit = 0f;
			for (int axis = 0; axis < 3; axis++)
				if (!Physics.Slab(ray.origin[axis], ray.direction[axis], c[axis] - h[axis], c[axis] + h[axis], ref tMin, ref tMax)) return false;
			hit = tMin;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		// One axis of a ray-box test: narrows [tMin, tMax] to where the ray is between lo and hi on that axis.
		internal static bool Slab(float o, float d, float lo, float hi, ref float tMin, ref float tMax)
		{
			if (Math.Abs(d) < 1e-8f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
			tMin = Math.Max(tMin, t1);
			tMax = Math.Min(tMax, t2);
			return tMin <= tMax;
		}

		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject go in Engine.s_Objects)
			{
				if (go.m_Destroyed || (layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
				{
					Collider col = c as Collider;
					float d;
					if (col == null || !col.enabled || !col.Cast(ray, maxDistance, out d) || d >= best) continue;
					best = d;
					hitInfo.collider = col;
					hitInfo.distance = d;
					hitInfo.point = ray.GetPoint(d);
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>
		/// Always false here; Unity returns whatever the layer collision matrix holds for the pair.
		/// </summary>
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return false; }
	}
}
