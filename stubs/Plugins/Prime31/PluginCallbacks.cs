// Stands in for the native side of the plugins (Prime31, Facebook, AWS): their answers reach the game on a later frame, on the main thread.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginCallbacks : MonoBehaviour
{
	static PluginCallbacks runner;
	static List<Action> queued = new List<Action>();

	// Runs the action on the next frame, as a plugin's answer would arrive.
	public static void Later(Action action)
	{
		if (runner == null)
		{
			// A runner that was destroyed means the engine was reset: answers meant for the old objects are dropped.
			if ((object)runner != null)
				queued.Clear();
			GameObject go = new GameObject("PluginCallbacks");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<PluginCallbacks>();
		}
		queued.Add(action);
	}

	void Update()
	{
		if (queued.Count == 0)
			return;
		List<Action> now = queued;
		queued = new List<Action>();
		foreach (Action action in now)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}
		}
	}
}
