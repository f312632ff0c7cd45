global using static TestHelpers;
using System.IO;
using System.Runtime.CompilerServices;

// What the test classes share: the player's commands given in a row, and the folder of the test sources,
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

	public static string Here([CallerFilePath] string path = "") { return Path.GetDirectoryName(path); }

	public static string Levels() { return Path.Combine(Here(), "Levels"); }
}
