global using static TestHelpers;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

// What the test classes share: the player's commands given in a row, running until an object is there, and the folder of the test sources,
// beside which the test levels (Levels/) and boards lie.
static class TestHelpers
{
	public static string Do(params string[] commands)
	{
		string output = "";
		foreach (string command in commands)
			output += Player.Do(command);
		return output;
	}

	// Runs frames until the object is there (and then a little more), or the time is up.
	public static GameObject RunUntil(string name, float seconds = 30f, float after = 0f)
	{
		for (float t = 0f; t < seconds && GameObject.Find(name) == null; t += Engine.FrameTime)
			Engine.Step();
		Boot.Run(after);
		return GameObject.Find(name);
	}

	// The game deals new candies from a pool that it shuffles, unseeded, as a level starts. Put back in one order,
	// a run seeded with Random.InitState deals the same ones each time.
	public static void SameRefills(GamePlay gp)
	{
		gp._GarbageList.Sort((a, b) => a.name != b.name ? string.CompareOrdinal(a.name, b.name) : a.GetInstanceID().CompareTo(b.GetInstanceID()));
	}

	public static string Here([CallerFilePath] string path = "") { return Path.GetDirectoryName(path); }

	public static string Levels() { return Path.Combine(Here(), "Levels"); }
}
