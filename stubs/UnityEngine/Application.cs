// Stand-in for Unity's Application, Screen, Time, PlayerPrefs (a file under persistentDataPath), Debug and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Application, Screen, Time, PlayerPrefs, Debug and SystemInfo with static
	/// state that Engine resets and advances. Clocks move by Engine.FrameTime per Step instead of
	/// wall time, PlayerPrefs live in a JSON file under persistentDataPath, and most device values
	/// are fixed.
	/// </summary>
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		Landscape = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public static class Application
	{
		static string s_PersistentDataPath = Path.GetTempPath();

		public static string persistentDataPath { get { return s_PersistentDataPath; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string bundleIdentifier { get { return "com.example.standin"; } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static int targetFrameRate { get; set; } = -1;
		public static int loadedLevel { get { return Engine.s_LoadedLevel; } }
		public static string loadedLevelName { get { return Engine.s_LoadedLevelName; } }

		internal static void Reset(string path)
		{
			s_PersistentDataPath = path;
			if (!string.IsNullOrEmpty(path)) Directory.CreateDirectory(path);
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			targetFrameRate = -1;
		}

		public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index, null); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(name, op);
			return op;
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(index, op);
			return op;
		}

		/// <summary>
		/// Only records the URL in Engine.OpenedUrls; nothing is opened.
		/// </summary>
		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }

		public static void Quit() { Engine.RequestQuit(); }

		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }

		public static void CaptureScreenshot(string filename, int superSize)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			int factor = Math.Max(1, superSize);
			// Writes Texture2D.BlankPng's bytes at once, sized to Screen times the factor, rather
			// than a capture of the rendered screen.
			File.WriteAllBytes(path, Texture2D.BlankPng(Screen.width * factor, Screen.height * factor));
		}
	}

	public static class Screen
	{
		static int s_Width = 720;
		static int s_Height = 1280;

		public static int width { get { return s_Width; } set { s_Width = value; } }
		public static int height { get { return s_Height; } set { s_Height = value; } }
		public static float dpi { get { return 320f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;

		/// <summary>
		/// The fullscreen argument is ignored; only the stored size changes.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; }

		internal static void Reset()
		{
			s_Width = 720;
			s_Height = 1280;
			orientation = ScreenOrientation.Portrait;
			autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
		}
	}

	public static class Time
	{
		static float s_Time;
		static double s_Realtime;
		static float s_LevelLoadTime;
		static float s_DeltaTime;
		static int s_FrameCount;
		static float s_TimeScale = 1f;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		/// <summary>
		/// Simulated like the other clocks: it sums Engine.FrameTime per Step, not real elapsed
		/// time.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
		public static int frameCount { get { return s_FrameCount; } }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			s_Realtime = s_Time = s_LevelLoadTime = 0f;
			s_DeltaTime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}

		internal static void BeginFrame() { s_DeltaTime = Engine.FrameTime * s_TimeScale; }

		internal static void EndFrame()
		{
			s_Time += Engine.FrameTime * s_TimeScale;
			s_Realtime += Engine.FrameTime;
			s_FrameCount++;
		}

		internal static void LevelLoaded() { s_LevelLoadTime = s_Time; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values = new Dictionary<string, object>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		internal static void Load()
		{
			s_Values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
			{
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					string kind = p.Value[0].GetString();
					JsonElement v = p.Value[1];
					if (kind == "i") s_Values[p.Name] = v.GetInt32();
					else if (kind == "f") s_Values[p.Name] = v.GetSingle();
					else s_Values[p.Name] = v.GetString();
				}
			}
		}

		public static void Save()
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
				{
					w.WriteStartObject();
					foreach (KeyValuePair<string, object> kv in s_Values)
					{
						w.WriteStartArray(kv.Key);
						if (kv.Value is int) { w.WriteStringValue("i"); w.WriteNumberValue((int)kv.Value); }
						else if (kv.Value is float) { w.WriteStringValue("f"); w.WriteNumberValue((float)kv.Value); }
						else { w.WriteStringValue("s"); w.WriteStringValue((string)kv.Value); }
						w.WriteEndArray();
					}
					w.WriteEndObject();
				}
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllBytes(FilePath, ms.ToArray());
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static void SetFloat(string key, float value) { s_Values[key] = value; }
		public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }
		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_Values.Remove(key); }
		public static void DeleteAll() { s_Values.Clear(); }
	}

	public static class Debug
	{
		/// <summary>
		/// Unlike Unity, which always logs, messages reach standard error only when the UNITY_LOG
		/// environment variable is "1"; context arguments are ignored.
		/// </summary>
		static bool Enabled { get { return Environment.GetEnvironmentVariable("UNITY_LOG") == "1"; } }

		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }

		static void Write(string prefix, object message)
		{
			if (Enabled) Console.Error.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string operatingSystem { get { return "Android OS 6.0 / API-23"; } }
	}
}
