// Stand-in for Unity's rendering, animation and particle components: they keep state only (sprites, colours, texts, materials, triggers, play flags); Camera converts screen and world for an orthographic view.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; }

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
	}

	public class Texture : Object
	{
		internal int m_Width = 4;
		internal int m_Height = 4;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }

		// a blank (transparent) PNG of the given size
		internal static byte[] BlankPng(int width, int height)
		{
			width = Math.Max(1, width);
			height = Math.Max(1, height);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteBE(ihdr, 0, width);
			WriteBE(ihdr, 4, height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++) zs.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// reads the size from a PNG header, as a decoded download would have
		internal static Texture2D FromBytes(byte[] data, string name)
		{
			Texture2D t = new Texture2D(8, 8);
			t.name = name ?? "";
			if (data != null && data.Length >= 24 && data[0] == 137 && data[1] == 80)
			{
				t.m_Width = ReadBE(data, 16);
				t.m_Height = ReadBE(data, 20);
			}
			return t;
		}

		static void WriteBE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static int ReadBE(byte[] b, int o) { return (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3]; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			WriteBE(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			byte[] c = new byte[4];
			WriteBE(c, 0, (int)~crc);
			s.Write(c, 0, 4);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; } = new Rect(0f, 0f, 100f, 100f);
		public float pixelsPerUnit { get; internal set; } = 100f;

		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

		/// <summary>
		/// The pivot is ignored here, so bounds always centre on the origin; Unity shifts a
		/// sprite's bounds by its pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite s = new Sprite();
			s.name = texture == null ? "" : texture.name;
			s.texture = texture;
			s.rect = rect;
			s.pixelsPerUnit = pixelsPerUnit;
			return s;
		}
	}

	public class Font : Object
	{
		Material m_Material;

		public Material material { get { if (m_Material == null) m_Material = new Material { name = name }; return m_Material; } set { m_Material = value; } }
	}

	public class Mesh : Object
	{
		/// <summary>
		/// Empty here; Unity computes the mesh's normals from its triangles.
		/// </summary>
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh mesh { get { if (m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; } set { m_Mesh = value; } }
	}

	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Material material { get { if (m_Material == null) m_Material = new Material { name = name }; return m_Material; } set { m_Material = value; } }
		/// <summary>
		/// Here material and sharedMaterial are one object; in Unity, reading material gives the
		/// renderer its own copy and leaves sharedMaterial unchanged.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { m_Material = value; } }
		/// <summary>
		/// Here this only checks enabled and active; Unity's isVisible is true only when some
		/// camera actually sees the renderer.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 size = LocalSize();
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}

		// a text mesh with no text draws nothing
		internal virtual Vector3 LocalSize() { TextMesh t = GetComponent<TextMesh>(); return t != null && string.IsNullOrEmpty(t.text) ? Vector3.zero : Vector3.one; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		internal override Vector3 LocalSize() { return sprite == null ? Vector3.zero : sprite.bounds.size; }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public Font font { get; set; }
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
	}

	public class Camera : Behaviour
	{
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.s_Objects)
				{
					if (go.m_Destroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		/// <summary>
		/// Orthographic math is used here even when orthographic is false, and the camera's
		/// rotation is ignored; Unity projects through the camera's full view.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 w = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(w, Vector3.forward);
		}
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
	}

	public static class GeometryUtility
	{
		// left, right, bottom, top, near, far planes of an orthographic camera (normals point inward)
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Vector3 c = camera.transform.position;
			float h = camera.orthographicSize;
			float w = h * Screen.width / Screen.height;
			return new Plane[]
			{
				new Plane(Vector3.right, new Vector3(c.x - w, c.y, c.z)),
				new Plane(Vector3.left, new Vector3(c.x + w, c.y, c.z)),
				new Plane(Vector3.up, new Vector3(c.x, c.y - h, c.z)),
				new Plane(Vector3.down, new Vector3(c.x, c.y + h, c.z)),
				new Plane(Vector3.forward, new Vector3(c.x, c.y, c.z + camera.nearClipPlane)),
				new Plane(Vector3.back, new Vector3(c.x, c.y, c.z + camera.farClipPlane))
			};
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 lo = bounds.min, hi = bounds.max;
			foreach (Plane p in planes)
			{
				Vector3 v = new Vector3(p.normal.x >= 0f ? hi.x : lo.x, p.normal.y >= 0f ? hi.y : lo.y, p.normal.z >= 0f ? hi.z : lo.z);
				if (p.GetDistanceToPoint(v) < 0f) return false;
			}
			return true;
		}
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
		public float weight { get; internal set; }
	}

	public struct AnimatorStateInfo
	{
	}

	public sealed class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public List<string> Triggers = new List<string>();
		public Dictionary<string, bool> Bools = new Dictionary<string, bool>();
		string m_State = "";

		// The clips' animation events, as the controller asset holds them: "trigger:seconds:Method;..." (a prefab attribute); each goes to this object's scripts that have the method, that long after the trigger.
		public string clipEvents = "";

		public void SetTrigger(string name)
		{
			Triggers.Add(name);
			m_State = name;
			foreach (string ev in clipEvents.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] p = ev.Split(':');
				if (p.Length == 3 && p[0] == name)
					foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
						if (mb.GetType().GetMethod(p[2], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null)
							Engine.AddInvoke(mb, p[2], float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture), -1f);
			}
		}
		public void ResetTrigger(string name) { Triggers.Remove(name); }
		public void SetBool(string name, bool value) { Bools[name] = value; }
		public bool GetBool(string name) { bool v; return Bools.TryGetValue(name, out v) && v; }

		/// <summary>
		/// Here this is always one clip named after the last trigger, with weight 1 and length 1;
		/// Unity returns the clips of the state that is playing.
		/// </summary>
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			AnimatorClipInfo info = new AnimatorClipInfo();
			info.clip = new AnimationClip { name = m_State };
			info.weight = 1f;
			return new AnimatorClipInfo[] { info };
		}

		internal override void OnCloned()
		{
			Triggers = new List<string>(Triggers);
			Bools = new Dictionary<string, bool>(Bools);
		}
	}

	public sealed class Animation : Behaviour
	{
		public string Playing;

		public bool isPlaying { get { return Playing != null; } }
		public bool Play() { Playing = ""; return true; }
		public bool Play(string animation) { Playing = animation; return true; }
		public void Stop() { Playing = null; }
		/// <summary>
		/// The name is ignored here and whatever is playing stops; Unity stops only the named
		/// animation.
		/// </summary>
		public void Stop(string name) { Playing = null; }
	}

	public sealed class ParticleSystem : Component
	{
		float m_PlayedAt = -1f;

		public float duration { get; set; } = 1f;
		public bool loop { get; set; }
		public float emissionRate { get; set; } = 10f;
		public Color startColor { get; set; } = Color.white;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 1f;
		public bool isPlaying { get { return m_PlayedAt >= 0f && (loop || Time.time < m_PlayedAt + startDelay + duration); } }

		public void Play() { m_PlayedAt = Time.time; }
		/// <summary>
		/// The argument is ignored here and child systems do not play; Unity also plays child
		/// systems when it is true.
		/// </summary>
		public void Play(bool withChildren) { Play(); }
		public void Stop() { m_PlayedAt = -1f; }
		public bool IsAlive() { return m_PlayedAt >= 0f && (loop || Time.time < m_PlayedAt + startDelay + duration + startLifetime); }
		public bool IsAlive(bool withChildren) { return IsAlive(); }
	}

	public sealed class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public int Emitted;

		public void Emit() { Emitted++; }
		public void Emit(int count) { Emitted += count; }
	}
}
