// Stands in for iTween: each tween is an iTween component on its target that runs over the engine's time, reaches its end values and sends onstart/onupdate/oncomplete by SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInOutQuad,
		easeOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutQuart,
		easeOutExpo,
		easeInCirc,
		easeOutCirc,
		easeOutBounce,
		easeInBack,
		easeOutBack,
		easeOutElastic
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	// The "name" given in the arguments.
	public string _name;

	// One colour that a fade drives: how to read and write it, and the alpha it goes from and to.
	class FadeTarget
	{
		public Func<Color> get;
		public Action<Color> set;
		public float from;
		public float to;
	}

	string method;
	Hashtable args;
	float time;
	float delay;
	float elapsed;
	EaseType easeType;
	LoopType loopType;
	bool isLocal;
	bool realTime;
	float lastRealTime;
	bool started;
	bool presetStart;
	bool reverse;
	bool paused;
	bool done;

	Vector3 from;
	Vector3 to;
	Vector3[] path;
	Vector3 applied;
	List<FadeTarget> fades;
	object value;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	// Nothing needs loading ahead of a first tween here.
	public static void Init(GameObject target)
	{
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move");
	}

	// Sets the target at the given place now and moves it back to where it was.
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, "move");
		tween.to = tween.GetPosition();
		tween.from = tween.Target(tween.to, "position");
		tween.SetPosition(tween.from);
		tween.presetStart = true;
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, args, "moveby");
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale");
	}

	// Sets the target at the given scale now and scales it back to its own.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, "scale");
		tween.to = target.transform.localScale;
		tween.from = tween.Target(tween.to, "scale");
		target.transform.localScale = tween.from;
		tween.presetStart = true;
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate");
	}

	// The amount is in whole turns.
	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotateby");
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "fade");
	}

	// Sets the target's colours at the given alpha now and fades them back to their own.
	public static void FadeFrom(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, "fade");
		tween.CollectFades();
		foreach (FadeTarget fade in tween.fades)
		{
			fade.to = fade.from;
			fade.from = tween.Number("alpha", 0f);
			Color c = fade.get();
			fade.set(new Color(c.r, c.g, c.b, fade.from));
		}
		tween.presetStart = true;
	}

	// Sends each step's value, from "from" to "to", to the onupdate receiver.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "value");
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		Launch(target, args, "punchscale");
	}

	public static void PunchPosition(GameObject target, Hashtable args)
	{
		Launch(target, args, "punchposition");
	}

	// Stops and removes every tween on the target.
	public static void Stop(GameObject target)
	{
		foreach (Component c in target.GetComponents(typeof(iTween)))
			((iTween)c).Kill();
	}

	public static void Stop(GameObject target, bool includechildren)
	{
		Stop(target);
		if (includechildren)
			foreach (Transform child in target.transform)
				Stop(child.gameObject, true);
	}

	public static void Pause(GameObject target)
	{
		foreach (Component c in target.GetComponents(typeof(iTween)))
			((iTween)c).paused = true;
	}

	public static void Resume(GameObject target)
	{
		foreach (Component c in target.GetComponents(typeof(iTween)))
			((iTween)c).paused = false;
	}

	static iTween Launch(GameObject target, Hashtable args, string method)
	{
		// Keys are matched without regard to case ("easeType", "easetype").
		Hashtable lowered = new Hashtable();
		foreach (DictionaryEntry e in args)
			lowered[e.Key.ToString().ToLowerInvariant()] = e.Value;
		// Unlike iTween, which stops an earlier tween of the same kind on the target when a new
		// one starts, this adds another component, so both tweens run and write the same values
		// each frame.
		iTween tween = target.AddComponent<iTween>();
		tween.args = lowered;
		tween.method = method;
		tween._name = lowered["name"] as string;
		tween.time = tween.Number("time", 1f);
		tween.delay = tween.Number("delay", 0f);
		tween.isLocal = lowered["islocal"] is bool && (bool)lowered["islocal"];
		tween.realTime = lowered["ignoretimescale"] is bool && (bool)lowered["ignoretimescale"];
		tween.easeType = method.StartsWith("punch") ? EaseType.linear : EaseType.easeOutExpo;
		if (lowered["easetype"] != null)
			tween.easeType = (EaseType)Enum.Parse(typeof(EaseType), lowered["easetype"].ToString(), true);
		if (lowered["looptype"] != null)
			tween.loopType = (LoopType)Enum.Parse(typeof(LoopType), lowered["looptype"].ToString(), true);
		tween.lastRealTime = Time.realtimeSinceStartup;
		return tween;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float dt = realTime ? now - lastRealTime : Time.deltaTime;
		lastRealTime = now;
		if (paused || done)
			return;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
				return;
		}
		if (!started)
		{
			started = true;
			Begin();
			Callback("onstart", args["onstartparams"]);
		}
		elapsed += dt;
		float percent = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(reverse ? 1f - percent : percent);
		Callback("onupdate", method == "value" ? value : args["onupdateparams"]);
		if (percent < 1f)
			return;
		// Only a tween without a loop sends oncomplete here; iTween also sends it at the end of
		// every loop or ping-pong run.
		if (loopType == LoopType.none)
		{
			Kill();
			Callback("oncomplete", args["oncompleteparams"]);
			return;
		}
		elapsed = 0f;
		if (loopType == LoopType.pingPong)
			reverse = !reverse;
	}

	void Kill()
	{
		done = true;
		enabled = false;
		Destroy(this);
	}

	// Takes the start and end values when the delay is over.
	void Begin()
	{
		float distance = 0f;
		switch (method)
		{
		case "move":
			if (!presetStart)
			{
				from = GetPosition();
				to = Target(from, "position");
			}
			// Only a Vector3[] path is read, and arguments such as orienttopath are ignored;
			// iTween also takes a Transform[] path and can turn the object to face along it.
			path = args["path"] as Vector3[];
			if (path != null)
			{
				if (!(args["movetopath"] is bool) || (bool)args["movetopath"])
				{
					List<Vector3> points = new List<Vector3>(path);
					points.Insert(0, from);
					path = points.ToArray();
				}
				for (int i = 1; i < path.Length; i++)
					distance += Vector3.Distance(path[i - 1], path[i]);
			}
			else
				distance = Vector3.Distance(from, to);
			break;
		case "moveby":
			to = Target(Vector3.zero, "amount");
			distance = Vector3.Distance(Vector3.zero, to);
			break;
		case "scale":
			if (!presetStart)
			{
				from = transform.localScale;
				to = Target(from, "scale");
			}
			distance = Vector3.Distance(from, to);
			break;
		case "rotate":
			from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
			to = Target(from, "rotation");
			distance = Vector3.Distance(from, to);
			break;
		case "rotateby":
			to = Target(Vector3.zero, "amount") * 360f;
			distance = Vector3.Distance(Vector3.zero, to);
			break;
		case "punchscale":
			from = transform.localScale;
			to = Target(Vector3.zero, "amount");
			break;
		case "punchposition":
			from = transform.localPosition;
			to = Target(Vector3.zero, "amount");
			break;
		case "fade":
			if (!presetStart)
			{
				CollectFades();
				foreach (FadeTarget fade in fades)
					fade.to = Number("alpha", 0f);
			}
			break;
		case "value":
			if (args["from"] is Vector3)
				distance = Vector3.Distance((Vector3)args["from"], (Vector3)args["to"]);
			else
				distance = Math.Abs(Number("to", 0f) - Number("from", 0f));
			break;
		}
		if (args["speed"] != null)
			time = distance / Number("speed", 1f);
	}

	// Sets the tweened values at a percentage (0 start, 1 end) of the way.
	void Apply(float percent)
	{
		float e = Ease(easeType, percent);
		switch (method)
		{
		case "move":
			SetPosition(path != null ? PathPoint(Mathf.Clamp01(e)) : from + (to - from) * e);
			break;
		case "moveby":
			SetPosition(GetPosition() + Step(e));
			break;
		case "scale":
			transform.localScale = from + (to - from) * e;
			break;
		case "rotate":
			SetAngles(from + (to - from) * e);
			break;
		case "rotateby":
			SetAngles((isLocal ? transform.localEulerAngles : transform.eulerAngles) + Step(e));
			break;
		case "punchscale":
			transform.localScale = from + to * Punch(percent);
			break;
		case "punchposition":
			transform.localPosition = from + to * Punch(percent);
			break;
		case "fade":
			foreach (FadeTarget fade in fades)
			{
				Color c = fade.get();
				fade.set(new Color(c.r, c.g, c.b, fade.from + (fade.to - fade.from) * e));
			}
			break;
		case "value":
			value = Between(args["from"], args["to"], e);
			break;
		}
	}

	// The start value moved by t of the way to the end value, in the type the caller gave.
	static object Between(object a, object b, float t)
	{
		if (a is Vector3)
			return (Vector3)a + ((Vector3)b - (Vector3)a) * t;
		if (a is Vector2)
		{
			Vector2 va = (Vector2)a, vb = (Vector2)b;
			return new Vector2(va.x + (vb.x - va.x) * t, va.y + (vb.y - va.y) * t);
		}
		if (a is Color)
		{
			Color ca = (Color)a, cb = (Color)b;
			return new Color(ca.r + (cb.r - ca.r) * t, ca.g + (cb.g - ca.g) * t, ca.b + (cb.b - ca.b) * t, ca.a + (cb.a - ca.a) * t);
		}
		float fa = Convert.ToSingle(a), fb = Convert.ToSingle(b);
		float f = fa + (fb - fa) * t;
		if (a is int && b is int)
			return Mathf.RoundToInt(f);
		return f;
	}

	void Callback(string key, object param)
	{
		string message = args[key] as string;
		if (message == null)
			return;
		GameObject receiver = args.Contains(key + "target") ? args[key + "target"] as GameObject : gameObject;
		if (receiver != null)
			receiver.SendMessage(message, param, SendMessageOptions.DontRequireReceiver);
	}

	// The part of a "By" tween's amount to add now: the objects keep any other motion.
	Vector3 Step(float e)
	{
		Vector3 offset = to * e;
		Vector3 step = offset - applied;
		applied = offset;
		return step;
	}

	void SetAngles(Vector3 angles)
	{
		if (isLocal)
			transform.localEulerAngles = angles;
		else
			transform.eulerAngles = angles;
	}

	Vector3 GetPosition()
	{
		return isLocal ? transform.localPosition : transform.position;
	}

	void SetPosition(Vector3 position)
	{
		if (isLocal)
			transform.localPosition = position;
		else
			transform.position = position;
	}

	// The vector under key (or the given one), with any "x", "y", "z" put in its place.
	Vector3 Target(Vector3 current, string key)
	{
		Vector3 v = args[key] is Vector3 ? (Vector3)args[key] : current;
		return new Vector3(Number("x", v.x), Number("y", v.y), Number("z", v.z));
	}

	float Number(string key, float fallback)
	{
		object v = args[key];
		return v == null ? fallback : Convert.ToSingle(v);
	}

	// Every colour of the target (and of its children unless includechildren is false) and its alpha now.
	void CollectFades()
	{
		fades = new List<FadeTarget>();
		CollectFades(transform, !(args["includechildren"] is bool) || (bool)args["includechildren"]);
	}

	void CollectFades(Transform t, bool children)
	{
		GameObject g = t.gameObject;
		tk2dBaseSprite sprite = g.GetComponent<tk2dBaseSprite>();
		SpriteRenderer spriteRenderer = g.GetComponent<SpriteRenderer>();
		TextMesh textMesh = g.GetComponent<TextMesh>();
		Renderer renderer = g.GetComponent<Renderer>();
		FadeTarget fade = null;
		// Fades a tk2d sprite's, SpriteRenderer's or TextMesh's own colour before falling back to
		// the renderer's material; iTween knows nothing of tk2d and fades a renderer's material
		// colour.
		if (sprite != null)
			fade = new FadeTarget { get = () => sprite.color, set = c => sprite.color = c };
		else if (spriteRenderer != null)
			fade = new FadeTarget { get = () => spriteRenderer.color, set = c => spriteRenderer.color = c };
		else if (textMesh != null)
			fade = new FadeTarget { get = () => textMesh.color, set = c => textMesh.color = c };
		else if (renderer != null && renderer.material != null)
			fade = new FadeTarget { get = () => renderer.material.color, set = c => renderer.material.color = c };
		if (fade != null)
		{
			fade.from = fade.get().a;
			fades.Add(fade);
		}
		if (children)
			foreach (Transform child in t)
				CollectFades(child, true);
	}

	// The point at t of the way along the path's length.
	Vector3 PathPoint(float t)
	{
		// Moves along straight segments between the points at an even speed over the total length;
		// iTween moves along a curved spline through the points instead.
		float total = 0f;
		for (int i = 1; i < path.Length; i++)
			total += Vector3.Distance(path[i - 1], path[i]);
		float left = total * t;
		for (int i = 1; i < path.Length; i++)
		{
			float segment = Vector3.Distance(path[i - 1], path[i]);
			if (left <= segment && segment > 0f)
				return path[i - 1] + (path[i] - path[i - 1]) * (left / segment);
			left -= segment;
		}
		return path[path.Length - 1];
	}

	// A wobble that dies away: 0 at the start and at the end.
	static float Punch(float t)
	{
		if (t <= 0f || t >= 1f)
			return 0f;
		return (1f - t) * (float)Math.Sin(t * Math.PI * 4.0);
	}

	static float Ease(EaseType type, float t)
	{
		if (t >= 1f)
			return 1f;
		if (t <= 0f)
			return 0f;
		const float back = 1.70158f;
		double p = t;
		switch (type)
		{
		case EaseType.easeInSine:
			return (float)(1.0 - Math.Cos(p * Math.PI / 2.0));
		case EaseType.easeOutSine:
			return (float)Math.Sin(p * Math.PI / 2.0);
		case EaseType.easeInOutSine:
			return (float)(-(Math.Cos(Math.PI * p) - 1.0) / 2.0);
		case EaseType.easeOutQuad:
			return 1f - (1f - t) * (1f - t);
		case EaseType.easeInOutQuad:
			return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
		case EaseType.easeInCubic:
			return t * t * t;
		case EaseType.easeOutCubic:
			return 1f - (1f - t) * (1f - t) * (1f - t);
		case EaseType.easeInOutQuart:
			return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (float)Math.Pow(1.0 - p, 4.0);
		case EaseType.easeOutExpo:
			return 1f - (float)Math.Pow(2.0, -10.0 * p);
		case EaseType.easeInCirc:
			return 1f - (float)Math.Sqrt(1.0 - p * p);
		case EaseType.easeOutCirc:
			return (float)Math.Sqrt(1.0 - (p - 1.0) * (p - 1.0));
		case EaseType.easeOutBounce:
			return Bounce(t);
		case EaseType.easeInBack:
			return (back + 1f) * t * t * t - back * t * t;
		case EaseType.easeOutBack:
			return 1f + (back + 1f) * (t - 1f) * (t - 1f) * (t - 1f) + back * (t - 1f) * (t - 1f);
		case EaseType.easeOutElastic:
			return (float)(Math.Pow(2.0, -10.0 * p) * Math.Sin((p * 10.0 - 0.75) * (2.0 * Math.PI / 3.0)) + 1.0);
		default:
			return t;
		}
	}

	static float Bounce(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d)
			return n * t * t;
		if (t < 2f / d)
		{
			t -= 1.5f / d;
			return n * t * t + 0.75f;
		}
		if (t < 2.5f / d)
		{
			t -= 2.25f / d;
			return n * t * t + 0.9375f;
		}
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}
