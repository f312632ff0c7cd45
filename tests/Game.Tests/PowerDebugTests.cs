using System;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("Engine")]
public class PowerDebugTests
{
	readonly ITestOutputHelper o;
	public PowerDebugTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Dbg()
	{
		string dataDir = Path.Combine(Path.GetTempPath(), "pdbg-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		foreach (string n in new[] { "7", "13" }) File.Copy(Path.Combine(Engine.ResourcesRoot, "Xmls/Levels/Level-" + n + ".xml"), Path.Combine(dataDir, "Level-" + n + ".xml"));
		GameEditor.withCreator = true;
		try {
			Boot.Start(dataDir);
			foreach (string c in "tap btn-Play|wait 2|gui |type 13|gui Play|wait 4|gui X|gui |type 7|gui Play|wait 4".Split('|')) o.WriteLine(c + " -> " + Player.Do(c));
			foreach (var e in Engine.Exceptions) o.WriteLine(e.ToString());
		} finally { GameEditor.withCreator = false; Boot.Stop(); }
	}
}
