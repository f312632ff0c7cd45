// The start: plays the Unity player's part. Builds scene 0 ("LoadingScreen") and scene "MainScreen" in code, as the editor's scene files would hold them, and loads one.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using PathologicalGames;
using Object = UnityEngine.Object;


public static class Boot
{
	// The device's country as the native plugin reports it (host option --country XX); empty: none.
	public static string CountryCode = "";
	// The reward data ("id|TAG") of the local notification the app is launched from; empty: an ordinary launch.
	public static string LaunchNotification = "";

	// Resets the engine on the data folder, registers the scenes in build order and loads the first one (MainScreen unless atScene0); runs the first second.
	public static void Start(string dataDir, bool atScene0 = false)
	{
		Stop();
		Engine.Reset(dataDir);
		// the device: a phone whose default orientation is portrait
		Engine.AndroidReturns["getScreenOrientation"] = "portrait";
		// with auto-rotation on, and the audio focus granted when the game asks for it
		Engine.AndroidReturns["getOrientationFlag"] = true;
		Engine.AndroidReturns["requestForAudioAvailableTrancient"] = true;
		Engine.AndroidReturns["requestForAudioAvailablePermenant"] = true;
		if (!string.IsNullOrEmpty(CountryCode))
			Engine.AndroidReturns["getCountryCode"] = CountryCode;
		// XDocument.Load of http URLs (the creator level files) goes through .NET's HttpClient: the same proxy as WWW, or without one a closed local port (offline)
		string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
		System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy(string.IsNullOrEmpty(proxy) ? "http://127.0.0.1:9" : proxy);
		Engine.AndroidReturns["onStart"] = LaunchNotification.Length > 0;
		Engine.AndroidReturns["getRewardData"] = LaunchNotification;
		Engine.RegisterScene("LoadingScreen", BuildLoadingScreen);
		Engine.RegisterScene("MainScreen", BuildMainScreen);
		Engine.RegisterScene("GameEditor", EditorScene.Build);
		Engine.LoadScene(atScene0 ? "LoadingScreen" : "MainScreen");
		Run(1f);
	}

	// Runs simulated time frame by frame; false once the game has quit (as the player stops at the end of that frame).
	public static bool Run(float seconds)
	{
		int frames = Mathf.CeilToInt(seconds / Engine.FrameTime - 0.001f);
		for (int i = 0; i < frames && !Engine.QuitRequested; i++)
			Engine.Step();
		return !Engine.QuitRequested;
	}

	// Leaves the app as the player does: OnApplicationQuit and the saved PlayerPrefs, then the objects go with their OnDisable/OnDestroy.
	public static void Stop()
	{
		if (!Engine.QuitRequested && Engine.AllGameObjects().Count > 0)
		{
			Application.Quit();
			Engine.Step();
		}
		foreach (GameObject go in Engine.AllGameObjects())
			if (go != null && go.transform.parent == null)
				Object.DestroyImmediate(go);
	}

	static void BuildLoadingScreen()
	{
		new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
	}

	// Every root is built inactive, its inspector fields set, then activated in this order, so that each Awake finds what it needs.
	static void BuildMainScreen()
	{
		GameObject cameras = Root("Cameras");
		Camera uiCamera = AddCamera(cameras, "UICamera", "MainCamera");
		Camera bgCamera = AddCamera(cameras, "Camera-Background", "Untagged");
		AddCamera(cameras, "Camera-Gameplay", "Untagged");

		GameObject controllers = Root("Controllers");
		Add<Constants>(controllers);
		// the offer rules are inspector values of the absent scene (chosen here): a session counts after 30 minutes away; a non-paying or paying
		// player who ran short of coins gets the special offer from the 2nd such session with 3 tries on the current level, for 24 hours
		InAppoffersManager offers = Add<InAppoffersManager>(controllers);
		offers.sessionTimeOut = 1800;
		offers.offerTimeout = 86400;
		offers.NonpayingSessionCountToCheck = offers.payingSessionCountToCheck = 2;
		offers.NonpayingRetryCountToCheck = offers.payingRetryCountToCheck = 3;
		Add<InappLocalizeManager>(controllers);
		Add<InAppRewards>(controllers);
		Add<LocaleManager>(controllers);
		Add<GameDataManager>(controllers);
		Add<DataBaseManager>(controllers);
		Add<ServerDataManager>(controllers);
		Add<s_Energy>(controllers);
		Add<s_DayManager>(controllers);
		Add<OrientationDetector>(controllers);
		Add<UIAspectManager>(controllers);
		Add<AudioChecker>(controllers);
		Add<GamePlayController>(controllers);
		Add<PopUpAudio>(controllers).gameObject.AddComponent<AudioSource>();
		Add<JokerSounds>(controllers);
		Add<BasicDetector>(controllers);

		GameController gc = Add<GameController>(controllers);
		gc.gameObject.AddComponent<AudioSource>();
		gc.gameObject.AddComponent<s_FreeCashTimer>();
		gc.googleAnalytics = gc.gameObject.AddComponent<GoogleAnalyticsV3>();
		gc.UICamera = uiCamera;
		gc.BGCamera = bgCamera;
		// the scene's value: no help box is up at the start (only a help box sets it and takes it down again)
		gc.isHelpOnScreen = false;
		gc.BackgroundMusic = Child(gc.gameObject, "BackgroundMusic").AddComponent<AudioSource>();
		gc.BackgroundMusic.loop = true;
		gc.levelCompleteSound = Child(gc.gameObject, "levelCompleteSound").AddComponent<AudioSource>();
		GameObject backLay = Child(controllers, "WindowBackLay");
		backLay.layer = 9;
		backLay.SetActive(false);
		gc.WindowBackLay = backLay.AddComponent<tk2dSprite>();

		GameObject particles = Child(controllers, "ParticleSpawner");
		particles.AddComponent<SpawnPool>().poolName = "ParticleSpawn";
		particles.AddComponent<ParticleSpawner>();
		gc.ParticleSpawner = particles;

		GameObject ui = Root("UI");
		SpawnPool uiPool = Child(ui, "UIPool").AddComponent<SpawnPool>();
		uiPool.poolName = "UIPool";
		uiPool.gameObject.AddComponent<UISpawner>();

		foreach (GameObject root in new GameObject[] { cameras, ui, controllers })
		{
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
				Resources.Deserialized(mb);
			root.SetActive(true);
		}
		Preload(uiPool, "EpisodeScreen");
	}

	// The pool's preloaded instance waits under it, inactive (its Awake comes with its first spawn): MainScreen finds it as a sibling.
	static void Preload(SpawnPool pool, string name)
	{
		GameObject prefab = Resources.Load("Prefabs/Screens/" + name) as GameObject;
		if (prefab == null)
			return;
		prefab.SetActive(false);
		GameObject instance = (GameObject)Object.Instantiate(prefab);
		prefab.SetActive(true);
		instance.name = name;
		pool.Despawn(instance.transform);
	}

	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static T Add<T>(GameObject parent) where T : Component
	{
		return Child(parent, typeof(T).Name).AddComponent<T>();
	}

	// Orthographic views of the 720x1280 portrait screen, 1 unit = 100 pixels, looking at the origin.
	static Camera AddCamera(GameObject parent, string name, string tag)
	{
		GameObject go = Child(parent, name);
		go.tag = tag;
		go.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographicSize = 6.4f;
		return camera;
	}
}
