// Stand-in for the Unity player loop: the runner that the host and tests drive (scenes, frames on simulated time, input and GUI feed), plus the life cycle by message name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

#pragma warning disable SYSLIB0050 // TypeAttributes.Serializable: Unity's serializer reads the same flag

namespace UnityEngine
{
	/// <summary>
	/// Drives an imitation of Unity's player loop on simulated time. A host registers scene
	/// builders, calls Reset, LoadScene and Step or RunFrames, queues input and GUI actions, and
	/// reads lists such as OpenedUrls and Exceptions. Objects, behaviours, coroutines, invokes and
	/// pending destroys live in static lists that Step walks in a fixed order. Life-cycle messages
	/// are found by name through reflection and cached per type.
	/// </summary>
	public sealed class AndroidCall
	{
		public string ClassName;
		public string Method;
		public object[] Args;
		public bool Static;

		public override string ToString() { return ClassName + "." + Method + "(" + string.Join(", ", Array.ConvertAll(Args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")"; }
	}

	public static class Engine
	{
		public static float FrameTime = 1f / 30f;
		public static List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static List<AndroidCall> AndroidCalls = new List<AndroidCall>();
		public static Dictionary<string, object> AndroidReturns = new Dictionary<string, object>();
		public static List<string> GuiLabels = new List<string>();
		public static List<Exception> Exceptions = new List<Exception>();
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

		sealed class InvokeEntry
		{
			public MonoBehaviour Target;
			public string Method;
			public float Due;
			public float Rate;
			public bool Removed;
		}

		sealed class SceneEntry
		{
			public string Name;
			public Action Build;
		}

		internal static List<GameObject> s_Objects = new List<GameObject>();
		static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static List<SceneEntry> s_Scenes = new List<SceneEntry>();
		static int s_PendingLevel = -1;
		static AsyncOperation s_PendingOp;
		static bool s_QuitPending;
		internal static int s_LoadedLevel = -1;
		internal static string s_LoadedLevelName = "";
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

		// ---- runner API ----

		public static void Reset(string persistentDataPath)
		{
			// Objects of the previous run are only flagged destroyed; no OnDisable or OnDestroy
			// runs for them.
			foreach (GameObject go in s_Objects.ToArray()) MarkDestroyed(go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_PendingStart.Clear();
			foreach (Coroutine c in s_Coroutines) c.m_Done = true;
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Scenes.Clear();
			s_PendingLevel = -1;
			s_PendingOp = null;
			s_QuitPending = false;
			s_LoadedLevel = -1;
			s_LoadedLevelName = "";
			OpenedUrls.Clear();
			QuitRequested = false;
			AndroidCalls.Clear();
			AndroidReturns.Clear();
			GuiLabels.Clear();
			Exceptions.Clear();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Resources.Reset();
			Screen.Reset();
			Application.Reset(persistentDataPath);
			AudioListener.volume = 1f;
			Random.seed = 0;
			PlayerPrefs.Load();
		}

		public static void RegisterScene(string name, Action build) { s_Scenes.Add(new SceneEntry { Name = name, Build = build }); }

		public static void LoadScene(string name)
		{
			int index = SceneIndex(name);
			if (index < 0) throw new ArgumentException("Scene '" + name + "' is not registered");
			DoLoad(index);
		}

		/// <summary>
		/// A frame here has no FixedUpdate or physics step, and OnGUI runs once per frame, whereas
		/// Unity calls FixedUpdate on a fixed timestep and sends OnGUI once per GUI event.
		/// </summary>
		public static void Step()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			RunStarts();
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (IsRunning(mb) && mb.m_Started) CallMessage(mb, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (IsRunning(mb) && mb.m_Started) CallMessage(mb, "LateUpdate");
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (IsRunning(mb) && mb.m_Started) CallMessage(mb, "OnGUI");
			GUI.EndFrame();
			// objects destroyed during the frame are gone by its end (WaitForEndOfFrame)
			ProcessDestroys();
			RunCoroutines(true);
			ProcessDestroys();
			if (s_PendingLevel >= 0)
			{
				int level = s_PendingLevel;
				AsyncOperation op = s_PendingOp;
				s_PendingLevel = -1;
				s_PendingOp = null;
				// LoadLevelAsync finishes within this one Step, the same as LoadLevel, with no
				// intermediate progress.
				DoLoad(level);
				if (op != null) op.m_Done = true;
			}
			// Quit does not stop the loop: it runs OnApplicationQuit on running behaviours and
			// saves PlayerPrefs, and later Steps still run.
			if (s_QuitPending)
			{
				s_QuitPending = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (IsRunning(mb)) CallMessage(mb, "OnApplicationQuit");
				PlayerPrefs.Save();
			}
			Time.EndFrame();
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Step();
		}

		public static void RunSeconds(float s)
		{
			RunFrames((int)Math.Ceiling(s / FrameTime - 0.001f));
		}

		public static void QueueTouch(Vector2 screenPos) { Input.QueueTouch(screenPos); }
		public static void QueueDrag(Vector2 from, Vector2 to, int frames) { Input.QueueDrag(from, to, frames); }
		public static void QueueKey(KeyCode key) { Input.QueueKey(key); }
		public static void QueueMouseDown(Vector2 pos) { Input.QueueMouse(0, pos); }
		public static void QueueMouseUp(Vector2 pos) { Input.QueueMouse(2, pos); }
		public static void QueueMouseMove(Vector2 pos) { Input.QueueMouse(1, pos); }

		public static void PressGuiButton(string label) { GUI.s_PendingPress = label; }
		public static void TypeText(string text) { GUI.s_PendingType = text; }

		public static List<GameObject> AllGameObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_Objects)
				if (go.m_Transform.m_Parent == null) AddTree(go, list);
			return list;
		}

		static void AddTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children) AddTree(child.m_GameObject, list);
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!IsAlive(mb) || !mb.m_GameObject.activeInHierarchy) continue;
				CallMessage(mb, "OnApplicationPause", paused);
				if (IsAlive(mb)) CallMessage(mb, "OnApplicationFocus", !paused);
			}
			if (paused) PlayerPrefs.Save();
		}

		// ---- scenes ----

		internal static int SceneIndex(string name)
		{
			for (int i = 0; i < s_Scenes.Count; i++)
				if (s_Scenes[i].Name == name) return i;
			return -1;
		}

		internal static void RequestLoad(int index, AsyncOperation op)
		{
			if (index < 0 || index >= s_Scenes.Count)
			{
				Debug.LogError("Level couldn't be loaded because it has not been added to the build settings.");
				if (op != null) op.m_Done = true;
				return;
			}
			s_PendingLevel = index;
			s_PendingOp = op;
		}

		internal static void RequestLoad(string name, AsyncOperation op) { RequestLoad(SceneIndex(name), op); }

		internal static void RequestQuit() { QuitRequested = true; s_QuitPending = true; }

		static void DoLoad(int index)
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
			s_LoadedLevel = index;
			s_LoadedLevelName = s_Scenes[index].Name;
			Time.LevelLoaded();
			try { s_Scenes[index].Build(); }
			catch (Exception e) { ReportException(e); }
		}

		// ---- objects ----

		internal static void Register(GameObject go)
		{
			go.m_InScene = true;
			s_Objects.Add(go);
		}

		internal static Transform TransformOf(Object o)
		{
			if (o is GameObject) return ((GameObject)o).m_Transform;
			if (o is Component) return ((Component)o).transform;
			return null;
		}

		static bool IsAlive(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_GameObject != null && !mb.m_GameObject.m_Destroyed; }

		static bool IsRunning(MonoBehaviour mb) { return IsAlive(mb) && mb.m_Enabled && mb.m_GameObject.activeInHierarchy; }

		internal static GameObject FindGameObject(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in s_Objects)
					if (!go.m_Destroyed && go.name == name && go.activeInHierarchy) return go;
				return null;
			}
			bool rooted = name.StartsWith("/");
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? "" : path.Substring(slash + 1);
			foreach (GameObject go in s_Objects)
			{
				if (go.m_Destroyed || go.name != first || (rooted && go.m_Transform.m_Parent != null)) continue;
				Transform t = rest.Length == 0 ? go.m_Transform : go.m_Transform.Find(rest);
				if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
			}
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + type + "' is not a component type");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type.IsInstanceOfType(go.m_Transform)) return go.m_Transform;
				Transform old = go.m_Transform;
				Transform nt = (Transform)Activator.CreateInstance(type, true);
				nt.m_GameObject = go;
				nt.m_Parent = old.m_Parent;
				nt.m_Children = old.m_Children;
				nt.m_LocalPosition = old.m_LocalPosition;
				nt.m_LocalRotation = old.m_LocalRotation;
				nt.m_LocalScale = old.m_LocalScale;
				if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = nt;
				foreach (Transform child in nt.m_Children) child.m_Parent = nt;
				go.m_Components[0] = nt;
				go.m_Transform = nt;
				old.m_Destroyed = true;
				return nt;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type rt in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (rt != null && !rt.IsAbstract && go.GetComponent(rt) == null) AddComponent(go, rt);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && go.m_InScene)
			{
				s_Behaviours.Add(mb);
				AwakeAndEnable(mb);
			}
			return c;
		}

		static void AwakeAndEnable(MonoBehaviour mb)
		{
			if (!IsAlive(mb) || !mb.m_GameObject.m_InScene || !mb.m_GameObject.activeInHierarchy) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				s_PendingStart.Add(mb);
				CallMessage(mb, "Awake");
			}
			if (IsAlive(mb) && mb.m_Enabled && !mb.m_EnabledCalled && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_EnabledCalled = true;
				CallMessage(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_EnabledCalled) return;
			mb.m_EnabledCalled = false;
			CallMessage(mb, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !IsAlive(mb) || !mb.m_GameObject.m_InScene || !mb.m_GameObject.activeInHierarchy) return;
			if (mb.m_Enabled) AwakeAndEnable(mb);
			else Disable(mb);
		}

		internal static void ActivationChanged(GameObject go, bool before)
		{
			if (!go.m_InScene || go.m_Destroyed) return;
			bool after = go.activeInHierarchy;
			if (before == after) return;
			if (after) ActivateTree(go);
			else DeactivateTree(go);
		}

		static void ActivateTree(GameObject go)
		{
			if (go.m_Destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour) AwakeAndEnable((MonoBehaviour)c);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf) ActivateTree(child.m_GameObject);
		}

		static void DeactivateTree(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				Disable(mb);
				KillCoroutines(mb);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				DeactivateTree(child.m_GameObject);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 8 && s_PendingStart.Count > 0; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in s_PendingStart.ToArray())
				{
					if (!IsAlive(mb)) { s_PendingStart.Remove(mb); continue; }
					if (!IsRunning(mb) || mb.m_Started) continue;
					mb.m_Started = true;
					s_PendingStart.Remove(mb);
					any = true;
					CallMessage(mb, "Start");
				}
				if (!any) break;
			}
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original)
		{
			if (original is GameObject) return CloneHierarchy((GameObject)original, null);
			if (original is Component)
			{
				Component c = (Component)original;
				Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				CloneHierarchy(c.m_GameObject, map);
				return (Object)map[c];
			}
			Object copy = original.MemberwiseCopy();
			copy.OnCloned();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneHierarchy(GameObject src, Dictionary<object, object> map)
		{
			if (map == null) map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			root.m_Transform.m_LocalPosition = src.m_Transform.position;
			root.m_Transform.m_LocalRotation = src.m_Transform.rotation;
			root.m_DontDestroy = false;
			foreach (KeyValuePair<Component, Component> p in pairs)
				if (p.Key.GetType().Assembly != s_EngineAssembly) CopySerialized(p.Key, p.Value, map, 0);
			GoLive(root);
			ActivateTree(root);
			return root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name, false);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			go.hideFlags = src.hideFlags;
			map[src] = go;
			Transform t = (Transform)src.m_Transform.MemberwiseCopy();
			t.m_GameObject = go;
			t.m_Parent = parent;
			t.m_Children = new List<Transform>();
			if (parent != null) parent.m_Children.Add(t);
			go.m_Components[0] = t;
			go.m_Transform = t;
			map[src.m_Transform] = t;
			for (int i = 1; i < src.m_Components.Count; i++)
			{
				Component sc = src.m_Components[i];
				Component cc;
				if (sc.GetType().Assembly == s_EngineAssembly)
				{
					cc = (Component)sc.MemberwiseCopy();
					cc.OnCloned();
				}
				else
				{
					cc = (Component)Activator.CreateInstance(sc.GetType(), true);
					if (sc is Behaviour) ((Behaviour)cc).m_Enabled = ((Behaviour)sc).m_Enabled;
				}
				cc.m_GameObject = go;
				MonoBehaviour mb = cc as MonoBehaviour;
				if (mb != null) { mb.m_Awoken = false; mb.m_Started = false; mb.m_EnabledCalled = false; }
				go.m_Components.Add(cc);
				map[sc] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(sc, cc));
			}
			foreach (Transform child in src.m_Transform.m_Children)
				CopyTree(child.m_GameObject, t, map, pairs);
			return go;
		}

		static void GoLive(GameObject go)
		{
			go.m_InScene = true;
			s_Objects.Add(go);
			foreach (Component c in go.m_Components)
				if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
			foreach (Transform child in go.m_Transform.m_Children) GoLive(child.m_GameObject);
		}

		// copies the fields Unity would serialize: public or [SerializeField], not readonly, not [NonSerialized], of a serializable type
		static void CopySerialized(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type k = src.GetType(); k != null && k != typeof(object) && k.Assembly != s_EngineAssembly; k = k.BaseType)
			{
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!IsSerializable(f.FieldType, true)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
				}
			}
		}

		static bool IsSerializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return t.Assembly == s_EngineAssembly || (t.Attributes & TypeAttributes.Serializable) != 0;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			return (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(string).Assembly;
		}

		static object CopyValue(object v, Type type, Dictionary<object, object> map, int depth)
		{
			// A null list, array or plain serializable object stays null in the clone, whereas
			// Unity's serializer creates an empty one.
			if (v == null) return null;
			if (v is Object)
			{
				object mapped;
				return map.TryGetValue(v, out mapped) ? mapped : v;
			}
			if (v is string || type.IsPrimitive || type.IsEnum || type.IsValueType) return v;
			if (v is Array)
			{
				Array a = (Array)v;
				Type et = type.GetElementType();
				Array na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), et, map, depth), i);
				return na;
			}
			if (v is IList)
			{
				IList l = (IList)v;
				Type et = type.GetGenericArguments()[0];
				IList nl = (IList)Activator.CreateInstance(type);
				foreach (object e in l) nl.Add(CopyValue(e, et, map, depth));
				return nl;
			}
			if (depth >= 7) return null;
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
			ConstructorInfo ctor = v.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null) copy = ctor.Invoke(null);
			CopySerialized(v, copy, map, depth + 1);
			return copy;
		}

		// ---- Destroy ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, delay <= 0f ? -1f : Time.time + delay));
		}

		static void ProcessDestroys()
		{
			for (int pass = 0; pass < 8 && s_Destroys.Count > 0; pass++)
			{
				bool any = false;
				foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
				{
					if (d.Value >= 0f && Time.time + 0.0001f < d.Value) continue;
					s_Destroys.Remove(d);
					any = true;
					DestroyNow(d.Key);
				}
				if (!any) break;
			}
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject)
			{
				GameObject go = (GameObject)obj;
				if (!go.m_InScene) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
				Teardown(go);
				Transform t = go.m_Transform;
				if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
				t.m_Parent = null;
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (obj is Component)
			{
				Component c = (Component)obj;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) EndBehaviour(mb);
				if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else obj.m_Destroyed = true;
		}

		static void EndBehaviour(MonoBehaviour mb)
		{
			Disable(mb);
			if (mb.m_Awoken && !mb.m_Destroyed) CallMessage(mb, "OnDestroy");
			KillCoroutines(mb);
			foreach (InvokeEntry e in s_Invokes)
				if (e.Target == mb) e.Removed = true;
			s_Invokes.RemoveAll(e => e.Removed);
		}

		static void Teardown(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour) Disable((MonoBehaviour)c);
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour) EndBehaviour((MonoBehaviour)c);
			foreach (Transform child in go.m_Transform.m_Children.ToArray()) Teardown(child.m_GameObject);
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			go.m_Destroyed = true;
			s_Objects.Remove(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			go.m_Destroyed = true;
		}

		// ---- messages ----

		static MethodInfo PickMethod(Type type, string name, bool hasArg)
		{
			MethodInfo[] found;
			if (!s_Methods.TryGetValue((type, name), out found))
			{
				MethodInfo zero = null, one = null;
				for (Type k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(object) && zero == null && one == null; k = k.BaseType)
				{
					foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name || m.IsGenericMethodDefinition) continue;
						int n = m.GetParameters().Length;
						if (n == 0 && zero == null) zero = m;
						else if (n == 1 && one == null) one = m;
					}
				}
				found = new MethodInfo[] { zero, one };
				s_Methods[(type, name)] = found;
			}
			return hasArg ? (found[1] ?? found[0]) : (found[0] ?? found[1]);
		}

		static object Call(MonoBehaviour mb, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				object a = arg;
				if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
				else if (a != null && !pt.IsInstanceOfType(a))
				{
					try { a = Convert.ChangeType(a, pt); }
					catch (Exception) { Debug.LogError("Failed to call function " + m.Name + " of class " + mb.GetType().Name + ": argument of type " + arg.GetType().Name); return null; }
				}
				args = new object[] { a };
			}
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				ReportException(e.InnerException ?? e);
				return null;
			}
		}

		// calls a life-cycle or user message; a method that returns IEnumerator runs as a coroutine
		internal static bool CallMessage(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = PickMethod(mb.GetType(), name, hasArg || arg != null);
			if (m == null) return false;
			object r = Call(mb, m, arg);
			if (r is IEnumerator && IsAlive(mb)) StartCoroutine(mb, (IEnumerator)r, null);
			return true;
		}

		static bool CallMessage(MonoBehaviour mb, string name, bool arg) { return CallMessage(mb, name, arg, true); }

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			if (go.m_InScene && !go.activeInHierarchy) return;
			bool found = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				if (CallMessage(mb, name, value, value != null)) found = true;
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void ReportException(Exception e)
		{
			// Exceptions from messages, coroutines and scene builders are also collected in
			// Exceptions, which Unity does not keep.
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// ---- coroutines ----

		internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = PickMethod(mb.GetType(), name, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			return Call(mb, m, value) as IEnumerator;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner.m_GameObject != null && owner.m_GameObject.m_InScene && !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			co.m_MethodName = name;
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			if (co.m_Done) return;
			bool more;
			try { more = co.m_Routine.MoveNext(); }
			catch (Exception e) { ReportException(e); Finish(co); return; }
			if (co.m_Done) return;
			if (!more) { Finish(co); return; }
			object y = co.m_Routine.Current;
			co.m_Frame = Time.frameCount;
			if (y is IEnumerator)
				y = IsAlive(co.m_Owner) ? StartCoroutine(co.m_Owner, (IEnumerator)y, null) : null;
			co.m_Wait = y;
			if (y is WaitForSeconds) co.m_ResumeAt = Time.time + ((WaitForSeconds)y).m_Seconds;
			Coroutine child = y as Coroutine;
			if (child != null && !child.m_Done)
			{
				if (child.m_Waiters == null) child.m_Waiters = new List<Coroutine>();
				child.m_Waiters.Add(co);
			}
		}

		static void Finish(Coroutine co)
		{
			if (co.m_Done) return;
			co.m_Done = true;
			s_Coroutines.Remove(co);
			if (co.m_Waiters == null) return;
			foreach (Coroutine w in co.m_Waiters.ToArray())
				if (!w.m_Done && w.m_Wait == co && w.m_Frame < Time.frameCount) Advance(w);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				MonoBehaviour owner = co.m_Owner;
				if (!IsAlive(owner) || (owner.m_GameObject.m_InScene && !owner.m_GameObject.activeInHierarchy))
				{
					co.m_Done = true;
					s_Coroutines.Remove(co);
					continue;
				}
				object w = co.m_Wait;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame) ready = false;
				else if (w is WaitForSeconds) ready = Time.frameCount > co.m_Frame && Time.time + 0.0001f >= co.m_ResumeAt;
				else if (w is Coroutine) ready = ((Coroutine)w).m_Done && Time.frameCount > co.m_Frame;
				else if (w is WWW) ready = ((WWW)w).isDone;
				else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
				else ready = Time.frameCount > co.m_Frame;
				if (ready) Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (co.m_Owner == (object)owner && !co.m_Done && match(co))
				{
					co.m_Done = true;
					s_Coroutines.Remove(co);
				}
		}

		static void KillCoroutines(MonoBehaviour owner) { StopCoroutines(owner, c => true); }

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			s_Invokes.Add(new InvokeEntry { Target = mb, Method = name, Due = Time.time + time, Rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (e.Target == (object)mb && (name == null || e.Method == name)) e.Removed = true;
			s_Invokes.RemoveAll(e => e.Removed);
		}

		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (!e.Removed && e.Target == (object)mb && (name == null || e.Method == name)) return true;
			return false;
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.Removed) continue;
				if (!IsAlive(e.Target)) { e.Removed = true; continue; }
				if (e.Target.m_GameObject.m_InScene && !e.Target.m_GameObject.activeInHierarchy) continue;
				if (Time.time + 0.0001f < e.Due) continue;
				if (e.Rate >= 0f)
				{
					e.Due += e.Rate;
					if (e.Due <= Time.time) e.Due = Time.time + e.Rate;
				}
				else e.Removed = true;
				MethodInfo m = PickMethod(e.Target.GetType(), e.Method, false);
				if (m == null || m.GetParameters().Length != 0)
					Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
				else
					Call(e.Target, m, null);
			}
			s_Invokes.RemoveAll(e => e.Removed);
		}
	}
}
