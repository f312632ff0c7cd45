/*
 * Keeps a frame delta that ignores Time.timeScale, refreshed by one Update call per frame: near
 * zero scale it uses real elapsed time capped at 1/15 s, otherwise Time.deltaTime divided by
 * timeScale.
 */
using UnityEngine;

public static class tk2dUITime 
{
	public static float deltaTime { 
		get {
			return _deltaTime;
		}
	}
	static double lastRealTime = 0;
	static float _deltaTime = 1.0f / 60.0f;
	
	public static void Init() {
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
	}
	
	public static void Update() {
		double time = Time.realtimeSinceStartup;
		if (Time.timeScale < 0.001f) {
	        _deltaTime = Mathf.Min(1.0f / 15.0f, (float)(time - lastRealTime));
		} else {
			_deltaTime = Time.deltaTime / Time.timeScale;
		}
		lastRealTime = time;
	}
}
