// The player's part: commands that touch, press keys and GUI buttons, wait, and print what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	// Time run after each command, so that the game's Invokes of 0.3-0.5 s fire.
	public static float SettleSeconds = 1f;

	// Reads commands one a line until quit or the end; false once the game has quit.
	public static bool Run(TextReader input, TextWriter output)
	{
		// Reads until the input runs out; blank lines and lines starting with '#' are skipped, so
		// scripts can carry comments.
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			// "quit" stops reading and returns false even though the game itself is still running.
			if (line == "quit")
				return false;
			output.Write(Do(line));
			if (Engine.QuitRequested)
			{
				output.WriteLine("the game has quit");
				return false;
			}
		}
		return !Engine.QuitRequested;
	}

	// Runs one command and returns what it prints.
	public static string Do(string line)
	{
		// Splits into at most two parts, the command word and everything after it, so arguments to
		// gui and type keep their inner spaces: "type hello world" gives a[0] "type" and arg
		// "hello world".
		string[] a = line.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = a.Length > 1 ? a[1].Trim() : "";
		// Remembers how many exceptions were logged before this command, so Errors reports only
		// those raised while it ran.
		int exceptions = Engine.Exceptions.Count;
		string result = "";
		switch (a[0])
		{
			case "tap": result = Tap(arg); break;
			case "drag": result = Drag(arg); break;
			case "swipe": result = Swipe(arg); break;
			case "key": result = Key(arg); break;
			case "gui": Engine.PressGuiButton(arg); break;
			case "type": Engine.TypeText(arg); break;
			// wait runs exactly the given seconds with no settle time added; the invariant culture
			// makes "0.5" parse on any locale, and a non-number throws out of Do.
			case "wait": Boot.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return Errors(exceptions);
			// show neither advances time nor reports exceptions.
			case "show": return Show();
			case "turn": result = Turn(arg); break;
			// the player leaves the app and comes back to it, as the OS tells the game
			case "pause": Engine.ApplicationPause(true); break;
			case "resume": Engine.ApplicationPause(false); break;
			default: return "unknown command: " + a[0] + "\n";
		}
		// Time settles only when the command printed nothing, that is when it succeeded; gui,
		// type, pause and resume always settle. A failed tap prints its message and runs no
		// frames.
		if (result.Length == 0)
			Boot.Run(SettleSeconds);
		return result + Errors(exceptions);
	}

	static string Errors(int from)
	{
		StringBuilder sb = new StringBuilder();
		// One "exception: Type: message" line for each exception logged from index from onward.
		for (int i = from; i < Engine.Exceptions.Count; i++)
			sb.Append("exception: ").Append(Engine.Exceptions[i].GetType().Name).Append(": ").Append(Engine.Exceptions[i].Message).Append('\n');
		return sb.ToString();
	}

	static string Tap(string target)
	{
		Vector2 p;
		if (!ScreenPoint(target, out p))
			return "no active object " + target + "\n";
		// The touch is only queued; it reaches the game during the settle frames that Do runs
		// afterwards.
		Engine.QueueTouch(p);
		return "";
	}

	static string Drag(string args)
	{
		string[] t = args.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		Vector2 from, to;
		if (t.Length != 2 || !ScreenPoint(t[0], out from) || !ScreenPoint(t[1], out to))
			return "drag needs two active objects\n";
		Engine.QueueDrag(from, to, 6);
		return "";
	}

	// swipe <row> <col> <up|down|left|right>: drags the board cell "row_col" one cell's length that way.
	static string Swipe(string args)
	{
		string[] t = args.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		Dictionary<string, Vector2> dirs = new Dictionary<string, Vector2> { { "up", Vector2.up }, { "down", -Vector2.up }, { "left", -Vector2.right }, { "right", Vector2.right } };
		if (t.Length != 3 || !dirs.ContainsKey(t[2]))
			return "swipe <row> <col> <up|down|left|right>\n";
		// A row or column that is not a number makes int.Parse throw.
		int r = int.Parse(t[0]), c = int.Parse(t[1]);
		string cells = "GamePlay/Board/_BlockRoot/";
		Vector2 from, next;
		if (!ScreenPoint(cells + r + "_" + c, out from))
			return "no board cell " + r + "_" + c + "\n";
		// Falls back to 60 pixels when no neighbour cell is found; otherwise the length is the
		// screen distance to the first neighbour found, checked in the order below, above, right,
		// left. For example, from 3_4 with 4_4 80 px away, the drag is 80 px long.
		float step = 60f;
		foreach (string n in new string[] { (r + 1) + "_" + c, (r - 1) + "_" + c, r + "_" + (c + 1), r + "_" + (c - 1) })
			if (ScreenPoint(cells + n, out next)) { step = Vector2.Distance(from, next); break; }
		Engine.QueueDrag(from, from + dirs[t[2]] * step, 6);
		return "";
	}

	// turn <portrait|landscape>: the player turns the phone; the screen follows while the game lets it auto-rotate.
	static string Turn(string to)
	{
		bool landscape = to == "landscape";
		if (!landscape && to != "portrait")
			return "turn <portrait|landscape>\n";
		bool allowed = landscape ? Screen.autorotateToLandscapeLeft : Screen.autorotateToPortrait;
		// When the game has fixed the orientation or disallows the wanted one, the command does
		// nothing and still prints nothing, so time settles as usual.
		if (Screen.orientation != ScreenOrientation.AutoRotation || !allowed)
			return "";
		// Swaps width and height only when the aspect differs: 720x1280 turned to landscape
		// becomes 1280x720, and turning to the current orientation changes nothing.
		if ((Screen.width > Screen.height) != landscape)
			Screen.SetResolution(Screen.height, Screen.width, true);
		return "";
	}

	static string Key(string name)
	{
		KeyCode key;
		// Case-insensitive, so "escape" and "Escape" both give KeyCode.Escape.
		if (!Enum.TryParse(name, true, out key))
			return "no key " + name + "\n";
		Engine.QueueKey(key);
		return "";
	}

	// The screen point of an active object (its collider's centre) through the camera that draws its layer.
	static bool ScreenPoint(string target, out Vector2 p)
	{
		p = Vector2.zero;
		// GameObject.Find returns only active objects; a name with slashes is matched as a path
		// down the hierarchy.
		GameObject go = GameObject.Find(target);
		if (go == null)
			return false;
		Vector3 world = go.transform.position;
		Vector3 s = go.transform.lossyScale;
		BoxCollider2D box = go.GetComponent<BoxCollider2D>();
		CircleCollider2D circle = go.GetComponent<CircleCollider2D>();
		BoxCollider box3 = go.GetComponent<BoxCollider>();
		// The collider's offset is scaled by the object's world scale but not rotated; a 2D box
		// wins over a circle, which wins over a 3D box, and with no collider the transform
		// position is used.
		if (box != null) world += new Vector3(box.offset.x * s.x, box.offset.y * s.y, 0f);
		else if (circle != null) world += new Vector3(circle.offset.x * s.x, circle.offset.y * s.y, 0f);
		else if (box3 != null) world += new Vector3(box3.center.x * s.x, box3.center.y * s.y, 0f);
		Vector3 screen = CameraFor(go).WorldToScreenPoint(world);
		p = new Vector2(screen.x, screen.y);
		return true;
	}

	static Camera CameraFor(GameObject go)
	{
		GameController gc = GameController.instance;
		// Objects on layer 8 are projected through the camera named "Camera-Gameplay", layer 13
		// through the background camera; all others go through the UI camera, or Camera.main
		// before GameController exists.
		if (go.layer == 8)
		{
			GameObject board = GameObject.Find("Camera-Gameplay");
			if (board != null) return board.GetComponent<Camera>();
		}
		if (go.layer == 13 && gc != null && gc.BGCamera != null) return gc.BGCamera;
		if (gc != null && gc.UICamera != null) return gc.UICamera;
		return Camera.main;
	}

	// What the player sees: the active objects that show a text, a sprite or take taps, as a tree; then any OnGUI labels.
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		// Only root objects that are active are walked.
		foreach (GameObject go in Engine.AllGameObjects())
			if (go.transform.parent == null && go.activeInHierarchy)
				ShowTree(go, 0, sb);
		foreach (string label in Engine.GuiLabels)
			sb.Append("gui \"").Append(label).Append("\"\n");
		return sb.ToString();
	}

	/// <summary>
	/// Returns whether this object or any descendant has something to describe. A line is written
	/// only then, so empty branches are dropped while the parents of shown objects stay in the tree
	/// for context.
	/// </summary>
	static bool ShowTree(GameObject go, int depth, StringBuilder sb)
	{
		StringBuilder mine = new StringBuilder();
		mine.Append(' ', depth * 2).Append(go.name).Append(Describe(go)).Append('\n');
		bool any = Describe(go).Length > 0;
		StringBuilder kids = new StringBuilder();
		foreach (Transform child in go.transform)
			if (child.gameObject.activeSelf && ShowTree(child.gameObject, depth + 1, kids))
				any = true;
		if (any)
			sb.Append(mine).Append(kids);
		return any;
	}

	static string Describe(GameObject go)
	{
		StringBuilder sb = new StringBuilder();
		TextMesh tm = go.GetComponent<TextMesh>();
		EasyFontTextMesh ef = go.GetComponent<EasyFontTextMesh>();
		Text ui = go.GetComponent<Text>();
		if (tm != null && tm.text.Length > 0) sb.Append(" text \"").Append(tm.text).Append('"');
		if (ef != null && ef.text.Length > 0) sb.Append(" text \"").Append(ef.text).Append('"');
		if (ui != null && ui.text.Length > 0) sb.Append(" text \"").Append(ui.text).Append('"');
		tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		Image image = go.GetComponent<Image>();
		if (sprite != null && sprite.enabled && sprite.spriteName.Length > 0) sb.Append(" sprite ").Append(sprite.spriteName);
		if (sr != null && sr.enabled && sr.sprite != null) sb.Append(" sprite ").Append(sr.sprite.name);
		if (image != null && image.sprite != null) sb.Append(" sprite ").Append(image.sprite.name);
		Collider2D c2 = go.GetComponent<Collider2D>();
		Collider c3 = go.GetComponent<Collider>();
		// Marked [tap] when any enabled 2D or 3D collider is present.
		if ((c2 != null && c2.enabled) || (c3 != null && c3.enabled)) sb.Append(" [tap]");
		return sb.ToString();
	}
}
