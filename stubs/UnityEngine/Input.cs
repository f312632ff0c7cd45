// Stand-in for Unity's Input: touches, mouse and keys read frame by frame from a queue that the host fills (the mouse mirrors the touch, as on a phone).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Replays host-queued frames of pointer and key events, one list per BeginFrame call. It turns
	/// the pointer into mouse button 0 and at most one touch, as on a phone.
	/// </summary>
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		struct Ev
		{
			public int Kind; // 0 down, 1 move, 2 up, 3 key down, 4 key up
			public Vector2 Pos;
			public KeyCode Key;
		}

		static readonly List<List<Ev>> s_Queue = new List<List<Ev>>();
		static bool s_Held, s_Down, s_Up;
		static Vector2 s_Pos, s_PrevPos;
		static float s_DownTime;
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get { return new Vector3(s_Pos.x, s_Pos.y, 0f); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		public static Touch GetTouch(int index) { return s_Touches[index]; }
		/// <summary>
		/// Only button 0 ever reads as pressed here; Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
		public static bool GetKey(KeyCode key) { return s_KeysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }

		internal static void Reset()
		{
			s_Queue.Clear();
			s_Held = s_Down = s_Up = false;
			s_Pos = s_PrevPos = Vector2.zero;
			s_KeysDown.Clear();
			s_KeysUp.Clear();
			s_KeysHeld.Clear();
			s_Touches = new Touch[0];
			multiTouchEnabled = true;
		}

		static void Add(params Ev[] frame) { s_Queue.Add(new List<Ev>(frame)); }

		internal static void QueueTouch(Vector2 pos)
		{
			Add(new Ev { Kind = 0, Pos = pos });
			Add(new Ev { Kind = 2, Pos = pos });
		}

		internal static void QueueDrag(Vector2 from, Vector2 to, int frames)
		{
			if (frames < 1) frames = 1;
			Add(new Ev { Kind = 0, Pos = from });
			for (int i = 1; i <= frames; i++) Add(new Ev { Kind = 1, Pos = Vector2.Lerp(from, to, (float)i / frames) });
			Add(new Ev { Kind = 2, Pos = to });
		}

		internal static void QueueKey(KeyCode key)
		{
			Add(new Ev { Kind = 3, Key = key });
			Add(new Ev { Kind = 4, Key = key });
		}

		internal static void QueueMouse(int kind, Vector2 pos) { Add(new Ev { Kind = kind, Pos = pos }); }

		internal static void BeginFrame()
		{
			s_Down = s_Up = false;
			s_KeysDown.Clear();
			s_KeysUp.Clear();
			s_PrevPos = s_Pos;
			if (s_Queue.Count > 0)
			{
				List<Ev> frame = s_Queue[0];
				s_Queue.RemoveAt(0);
				foreach (Ev e in frame)
				{
					switch (e.Kind)
					{
						case 0: s_Held = true; s_Down = true; s_Pos = s_PrevPos = e.Pos; s_DownTime = Time.time; break;
						case 1: s_Pos = e.Pos; break;
						case 2: s_Pos = e.Pos; s_Up = s_Held; s_Held = false; break;
						case 3: s_KeysDown.Add(e.Key); s_KeysHeld.Add(e.Key); break;
						case 4: s_KeysUp.Add(e.Key); s_KeysHeld.Remove(e.Key); break;
					}
				}
			}
			if (s_Held || s_Up)
			{
				Touch t = new Touch();
				t.fingerId = 0;
				t.position = s_Pos;
				t.deltaPosition = s_Down ? Vector2.zero : s_Pos - s_PrevPos;
				t.deltaTime = Time.deltaTime;
				// Always 1 here, where Unity counts quick repeated taps.
				t.tapCount = 1;
				t.phase = s_Down ? TouchPhase.Began : (s_Up ? TouchPhase.Ended : (s_Pos != s_PrevPos ? TouchPhase.Moved : TouchPhase.Stationary));
				s_Touches = new Touch[] { t };
			}
			else s_Touches = new Touch[0];
		}
	}
}
