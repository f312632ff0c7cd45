/*
 * Holds the level editor's state: the screen flags that OnGUI tests, the board grid and its
 * containers, and every level setting that SaveThisLevel writes and LoadLevel fills. Lists are
 * created at the sizes the windows index into, and blank text means "use the default" to the
 * writer. Start finds the editor scene's containers and palettes (creating bare containers when
 * the scene has none) and opens on the unlock prompt. Three windows live here too: BlockWindow and
 * CandyWindow pick a kind from the ImagesForCreator icons and place it on a grid cell, and
 * ObjectiveWindow sets the level's goals, moves or time, colours, stars and falling pieces.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameEditor : MonoBehaviour {

	// Read by the game too. The released game plays its levels from Resources/Xmls/Levels
	// (localPath on, withCreator off); creator builds turn withCreator on, which makes the game
	// read the levels saved by this editor and show the creator selector.
	public static bool withCreator = false;
	public static bool localPath = true;

	public GUISkin skn;
	public GUISkin guiSkin;

	// The unlock prompt stays until a typed code matches UnlockCode. No code is set, so nothing
	// typed matches and the editor opens on its "Old Level Editor Detected" prompt.
	private bool isCreatorUpdated = false;
	private string UnlockCode = null;
	private string EntertedunlockCode = string.Empty;
	private bool doSavePassword = false;
	private bool saveDialog = false;

	// Screen flags, tested by OnGUI in this order; the block screen is the home screen.
	private bool blockScreen = true;
	private bool candyScreen = false;
	private bool moveCandyScreen = false;
	private bool objectiveScreen = false;
	private bool stickScreen = false;
	private bool bugScreen = false;
	private bool personScreen = false;
	private bool princessScreen = false;
	private bool ringggScreen = false;
	private bool bossScreen = false;

	// Level folder toggles of personWindow.
	private bool ks, ds, kvc, kv, mb, ar, hr, pr, o, res;

	private Vector2 scrollPosition = Vector2.zero;
	private Vector2 scrollPosition1 = Vector2.zero;
	private Vector2 scrollPosition2 = Vector2.zero;
	// Row cursor of the bird and ring windows.
	private int y = 40;

	// Scene objects: grid containers, palettes and the palette root the wheel scrolls.
	private GameObject BlockContainer;
	private GameObject CandyContainer;
	private GameObject ExtraContainer;
	private GameObject blockScroll;
	private GameObject candyScroll;
	private GameObject idsTxt;
	private GameObject objectRoot;
	private GameObject objectRoot1;
	private GameObject objectRoot2;
	private TextMesh SelectedObjectText;
	private TextMesh SelectedObjectText1;
	private TextMesh SelectedObjectText2;
	private int layer = 256;
	private float scrollLimit = 21f;

	// Grid: the counts are text fields, the cursor starts at the top-left cell.
	private string NoOfRows = "9";
	private string NoOfColumns = "9";
	private int CurrentAddedRow = 0;
	private int CurrentAddedColumn = 0;
	private float BlockPosition_X = -7f;
	private float BlockPosition_Y = 1.2f;
	private GameObject Block;
	private GameObject Candy;
	// Kinds picked in the block and candy windows: plain cell and random candy.
	private int selectedBlock = 46;
	private int selectedCandy = 0;

	// Goals, limit and colours.
	private bool score = false;
	private bool jelly = false;
	private bool order = false;
	private bool stone = false;
	private bool ingredient = false;
	private bool moves = true;
	private bool time = false;
	private string modeText = "No of Moves : ";
	private string moveORtime = string.Empty;
	private string Colors = string.Empty;
	private string targetScore = string.Empty;
	private string targetIngredient = string.Empty;
	private string ingredientExitCol = string.Empty;
	private string ingredientEntryCol = string.Empty;
	private string star1 = string.Empty;
	private string star2 = string.Empty;
	private string star3 = string.Empty;
	private string author = string.Empty;
	private bool specifyColorToDisplay = false;
	private List<bool> ColorToDisplay = Flags(8);
	private List<string> ColorToDisplayProb = Texts(8, string.Empty);
	private bool onFireOne = false;
	private bool onFireTwo = false;
	private string totalMatchForOnFire = string.Empty;

	// Orders (ids 0 to 33) and falling pieces (ids 0 to 44).
	private List<bool> Orders = Flags(34);
	private List<string> OrdersCount = Texts(34, string.Empty);
	private List<string> OrdersProb = Texts(34, string.Empty);
	private bool fromTop = false;
	private List<bool> top = Flags(45);
	private List<string> topCount = Texts(45, string.Empty);
	private List<string> topInterval = Texts(45, string.Empty);
	private List<string> topCounter = Texts(45, string.Empty);

	// Piece settings; blank or "0" takes the writer's default.
	private string rocketDir = string.Empty;
	private string rockMove = string.Empty;
	private string surprisePowerCount = string.Empty;
	private string colorBlastCount = string.Empty;
	private string lockCounter = string.Empty;
	private string dartCounter = string.Empty;
	private string extraTime = string.Empty;
	private string extraMove = string.Empty;
	private List<bool> powerList = Flags(7);
	private List<string> powerProb = Texts(7, string.Empty);

	// Bugs and spiders (BugWindow): indices 0 to 89, 0 to 29 and 0 to 11.
	private string posBugMove = string.Empty;
	private string negBugMove = string.Empty;
	private string spiderMove = string.Empty;
	private bool PosBugProb = false;
	private bool NegBugProb = false;
	private bool spiderProb = false;
	private List<bool> posBugSurprise = Flags(90);
	private List<string> posBugSurpriseProb = Texts(90, string.Empty);
	private List<bool> negBugSurprise = Flags(30);
	private List<string> negBugSurpriseProb = Texts(30, string.Empty);
	private List<bool> spiderSurprise = Flags(12);
	private List<string> spiderSurpriseProb = Texts(12, string.Empty);

	// Per-colour counts; "-1" leaves the element out of the file.
	private string frogMoveCount = "-1";
	private string normalLockCount = "-1", blueLockCount = "-1", orangeLockCount = "-1", purpleLockCount = "-1", yellowLockCount = "-1", greenLockCount = "-1", redLockCount = "-1", pinkLockCount = "-1";
	private string normalMoveCount = "-1", blueMoveCount = "-1", orangeMoveCount = "-1", purpleMoveCount = "-1", yellowMoveCount = "-1", greenMoveCount = "-1", redMoveCount = "-1", pinkMoveCount = "-1";
	private string normalHcCount = "-1", blueHcCount = "-1", orangeHcCount = "-1", purpleHcCount = "-1", yellowHcCount = "-1", greenHcCount = "-1", redHcCount = "-1", pinkHcCount = "-1";
	private string normalGiftCount = "-1", blueGiftCount = "-1", orangeGiftCount = "-1", purpleGiftCount = "-1", yellowGiftCount = "-1", greenGiftCount = "-1", redGiftCount = "-1", pinkGiftCount = "-1";
	private string normalTimeCount = "-1", blueTimeCount = "-1", orangeTimeCount = "-1", purpleTimeCount = "-1", yellowTimeCount = "-1", greenTimeCount = "-1", redTimeCount = "-1", pinkTimeCount = "-1";

	// Boss (bossWindow): surprises 0 to 35, hit colours 1 to 7.
	private bool bossUsed = false;
	private string bossAttackInterval = string.Empty;
	private string bossHealth = string.Empty;
	private List<bool> bossSurprise = Flags(36);
	private List<string> bossSurpriseProb = Texts(36, string.Empty);
	private List<bool> ColorForBossHit = Flags(8);
	private string normalLockCountFromBoss = "-1", blueLockCountFromBoss = "-1", orangeLockCountFromBoss = "-1", purpleLockCountFromBoss = "-1", yellowLockCountFromBoss = "-1", greenLockCountFromBoss = "-1", redLockCountFromBoss = "-1", pinkLockCountFromBoss = "-1";

	// Birds and rings: one window row per piece, 12 rows fit above the Back button; the lists
	// hold 16 entries as LoadLevel pads them.
	private int totalAvailablePrincess = 12;
	private bool princesss = false;
	private bool fillPrincess = false;
	private bool isPrincessObj = false;
	private bool doubleLayerPrincess = false;
	private List<string> princessX = Texts(16, "-1");
	private List<string> princessY = Texts(16, "-1");
	private List<string> princessRow = Texts(16, "-1");
	private List<string> princessCol = Texts(16, "-1");
	private List<bool> flipShape = Flags(15);
	private List<bool> customDesign = Flags(16);
	private bool ringggUsed = false;
	private List<string> ringggX = Texts(16, "-1");
	private List<string> ringggY = Texts(16, "-1");
	private List<string> ringggRow = Texts(16, "-1");
	private List<string> ringggCol = Texts(16, "-1");
	private List<bool> customRinggg = Flags(16);

	// Moving rows and columns (MoveCandyWindow), nine of each.
	private bool swipeRow = false;
	private bool swipeCol = false;
	private bool MovingMode = true;
	private List<bool> swipeRowId = Flags(9);
	private List<string> swipeRowDirection = Texts(9, "0");
	private List<string> swipeRowInterval = Texts(9, "0");
	private List<bool> swipeColId = Flags(9);
	private List<string> swipeColDirection = Texts(9, "0");
	private List<string> swipeColInterval = Texts(9, "0");

	// Sticks between blocks (StickWindow), fifty links as after its Reset.
	private List<string> stickBlock1RowId = Texts(50, "-1");
	private List<string> stickBlock1ColId = Texts(50, "-1");
	private List<string> stickBlock2RowId = Texts(50, "-1");
	private List<string> stickBlock2ColId = Texts(50, "-1");
	private List<bool> isStickBreakable = Flags(50);
	private List<string> stickBreakCount = StickCounts();

	static readonly string[] colorNames = { "Normal", "Blue", "Orange", "Purple", "Yellow", "Green", "Red", "Pink" };

	static List<bool> Flags(int count)
	{
		return new List<bool>(new bool[count]);
	}

	static List<string> Texts(int count, string value)
	{
		List<string> list = new List<string>();
		for (int i = 0; i < count; i++) {
			list.Add(value);
		}
		return list;
	}

	static List<string> StickCounts()
	{
		List<string> list = Texts(50, "-1");
		for (int i = 0; i < 26; i++) {
			list[i] = "1";
		}
		return list;
	}

	void Start()
	{
		BlockContainer = FindOrCreate("BlockContainer");
		CandyContainer = FindOrCreate("CandyContainer");
		ExtraContainer = FindOrCreate("ExtraContainer");
		blockScroll = FindOrCreate("scrollForBlocks");
		candyScroll = FindOrCreate("scrollForCandy");
		idsTxt = FindOrCreate("idsTxt");
		objectRoot1 = GameObject.Find("scrollForBlocks/Objects");
		objectRoot2 = GameObject.Find("scrollForCandy/Objects");
		if (objectRoot1 == null) {
			objectRoot1 = blockScroll;
		}
		if (objectRoot2 == null) {
			objectRoot2 = candyScroll;
		}
		objectRoot = objectRoot1;
		SelectedObjectText1 = FindText("SelectedObjectText1");
		SelectedObjectText2 = FindText("SelectedObjectText2");
		SelectedObjectText = SelectedObjectText1;
		// A code remembered with "Remember Me!" is filled in; it unlocks only through Continue.
		EntertedunlockCode = PlayerPrefs.GetString("Password", string.Empty);
		if (isCreatorUpdated) {
			LoadLevel();
		}
	}

	GameObject FindOrCreate(string objName)
	{
		GameObject found = GameObject.Find(objName);
		if (found == null) {
			found = new GameObject(objName);
		}
		return found;
	}

	TextMesh FindText(string objName)
	{
		GameObject found = GameObject.Find(objName);
		return found != null ? found.GetComponent<TextMesh>() : null;
	}

	//-----------------------------------Kinds------------------------------

	static string BlockKindName(int code)
	{
		string[] stones = { "4s", "3s", "2s", "1s" };
		string[] jellies = { "-2j", "-1j", "-0j" };
		if (code >= 3 && code <= 14) {
			return stones[(code - 3) / 3] + jellies[(code - 3) % 3] + "-c";
		}
		if (code >= 21 && code <= 32) {
			return stones[(code - 21) / 3] + jellies[(code - 21) % 3] + "-e";
		}
		if (code >= 18 && code <= 20) {
			return "Infected" + jellies[code - 18] + "-c";
		}
		if (code >= 36 && code <= 38) {
			return "Infected" + jellies[code - 36] + "-e";
		}
		if (code >= 39 && code <= 41) {
			return "W" + jellies[code - 39];
		}
		switch (code) {
			case 0: return "No Cell";
			case 1: return "No Cell 2";
			case 2: return "Choco Factory";
			case 42: return "2j-c";
			case 43: return "1j-c";
			case 44: return "2j-e";
			case 45: return "1j-e";
			case 46: return "Normal";
			case 47: return "Empty";
		}
		return BlockTexture(code);
	}

	static string BlockTexture(int code)
	{
		switch (code) {
			case 15: return "oneLayer";
			case 16: return "twoLayer";
			case 17: return "threeLayer";
			case 33: return "fourLayer";
			case 34: return "fiveLayer";
			case 35: return "sixLayer";
			case 42: return "DoubleJelly_Candy";
			case 43: return "Jelly_Candy";
			case 44: return "StrongJelly";
			case 45: return "Jelly";
		}
		return null;
	}

	static string CandyKindName(int code)
	{
		if (code >= 1 && code <= 7) {
			return colorNames[code];
		}
		if (code >= 21 && code <= 27) {
			return colorNames[code - 20] + " Blast";
		}
		if (code >= 28 && code <= 34) {
			return colorNames[code - 27] + " Gift";
		}
		if (code >= 35 && code <= 41) {
			return colorNames[code - 34] + " Lock";
		}
		if (code >= 42 && code <= 48) {
			return colorNames[code - 41] + " Key";
		}
		if (code >= 55 && code <= 75) {
			string[] powers = { " StripeH", " StripeV", " Bomb" };
			return colorNames[(code - 55) / 3 + 1] + powers[(code - 55) % 3];
		}
		if (code >= 76 && code <= 82) {
			return colorNames[code - 75] + " ObjB";
		}
		if (code >= 84 && code <= 89) {
			return colorNames[code - 82] + " Candy";
		}
		switch (code) {
			case 0: return "Random";
			case 8: return "Rainbow";
			case 9: return "Object Break";
			case 10: return "Special";
			case 11: return "Rock";
			case 12: return "Special Rock";
			case 13: return "StripeH";
			case 14: return "StripeV";
			case 15: return "Bomb";
			case 16: return "Time Bomb";
			case 17: return "Time Add";
			case 18: return "Move Add";
			case 19: return "Same Candy";
			case 49: return "Fish";
			case 50: return "Dragon";
			case 51: return "Pos Bug";
			case 52: return "Neg Bug";
			case 53: return "Pos Egg";
			case 54: return "Neg Egg";
			case 83: return "ObjA";
			case 90: return "ObjD";
			case 91: return "ObjC";
			case 92: return "Plus Block";
			case 93: return "Dart 1";
			case 94: return "Dart 2";
			case 95: return "Spider";
		}
		return "Unused";
	}

	static string CandyTexture(int code)
	{
		if (code >= 1 && code <= 7) {
			return "Candy_" + code;
		}
		if (code >= 21 && code <= 27) {
			return "Candy_" + (code - 20) + "_Blast";
		}
		if (code >= 28 && code <= 34) {
			return "Candy_" + (code - 27) + "_Selected";
		}
		if (code >= 35 && code <= 41) {
			return "Candy_" + (code - 34) + "_lock";
		}
		if (code >= 42 && code <= 48) {
			return "Candy_" + (code - 41) + "_key";
		}
		if (code >= 55 && code <= 75) {
			string[] powers = { "_Stripe_Side", "_Stripe_Up", "_Wrapper" };
			return "Candy_" + ((code - 55) / 3 + 1) + powers[(code - 55) % 3];
		}
		switch (code) {
			case 8: return "butterfly";
			case 12: return "SpecialRock";
			case 50: return "dragon-balloon";
		}
		return null;
	}

	// Draws one kind per 25-pixel row as a radio toggle labelled "code name", with its icon at x
	// 110 like the other windows; returns the picked code.
	int KindList(int count, int selected, bool candies)
	{
		for (int code = 0; code < count; code++) {
			string icon = candies ? CandyTexture(code) : BlockTexture(code);
			if (icon != null) {
				GUI.DrawTexture(new Rect(110, code * 25, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/" + icon, typeof(Texture2D)));
			}
			string kindName = code + " " + (candies ? CandyKindName(code) : BlockKindName(code));
			if (GUI.Toggle(new Rect(0, code * 25, 110, 20), selected == code, kindName) && selected != code) {
				selected = code;
				if (SelectedObjectText != null) {
					SelectedObjectText.text = kindName;
				}
			}
		}
		return selected;
	}

	// One button per grid cell, named like the cell; pressing it puts the picked kind there.
	void CellGrid(GameObject container, string prefix, string palettePath, int code)
	{
		for (int r = 0; r < CurrentAddedRow; r++) {
			for (int c = 0; c < CurrentAddedColumn; c++) {
				string cellName = prefix + r + "_" + c;
				if (GUI.Button(new Rect(c * 62, r * 22, 60, 20), cellName)) {
					PlaceOnCell(container, cellName, palettePath, code);
				}
			}
		}
	}

	// Sets the cell's tag to the code and takes the sprite of the palette's "Z_NN" object, with
	// the same tints LoadLevel gives: an empty block (47) is clear, a set candy is opaque white.
	void PlaceOnCell(GameObject container, string cellName, string palettePath, int code)
	{
		Transform cell = container.transform.FindChild(cellName);
		if (cell == null) {
			return;
		}
		cell.gameObject.tag = code.ToString();
		tk2dSprite sprite = cell.GetComponent<tk2dSprite>();
		if (sprite == null) {
			return;
		}
		GameObject palette = GameObject.Find(palettePath);
		if (palette != null) {
			Transform kind = palette.transform.FindChild(code < 10 ? "Z_0" + code : "Z_" + code);
			if (kind != null && kind.FindChild("Sprite") != null) {
				sprite.spriteId = kind.FindChild("Sprite").GetComponent<tk2dSprite>().spriteId;
			}
		}
		if (container == BlockContainer) {
			sprite.color = code == 47 ? new Color(0f, 0f, 0f, 0f) : new Color(1f, 1f, 1f, 1f);
		} else if (code != 0) {
			sprite.color = new Color(1f, 1f, 1f, 1f);
		}
	}

	// The board controls shared by the block and candy windows: level number, size and the
	// buttons that build, clear and resize the grid.
	void GridControls()
	{
		GUI.Label(new Rect(250, 5, 40, 20), "Level");
		Constants.LevelNo = GUI.TextField(new Rect(290, 5, 35, 20), Constants.LevelNo, 4);
		GUI.Label(new Rect(330, 5, 35, 20), "Rows");
		NoOfRows = GUI.TextField(new Rect(365, 5, 25, 20), NoOfRows, 2);
		GUI.Label(new Rect(395, 5, 35, 20), "Cols");
		NoOfColumns = GUI.TextField(new Rect(430, 5, 25, 20), NoOfColumns, 2);
		if (GUI.Button(new Rect(250, 30, 70, 20), "Generate")) {
			ClearGrid();
			GenerateGrid();
		}
		if (GUI.Button(new Rect(322, 30, 40, 20), "Clear")) {
			ClearGrid();
			CurrentAddedRow = 0;
			CurrentAddedColumn = 0;
		}
		if (GUI.Button(new Rect(364, 30, 28, 20), "+R")) {
			AddRow();
		}
		if (GUI.Button(new Rect(394, 30, 28, 20), "-R") && CurrentAddedRow > 0) {
			RemoveRow();
		}
		if (GUI.Button(new Rect(424, 30, 28, 20), "+C")) {
			AddColumn();
		}
		if (GUI.Button(new Rect(454, 30, 26, 20), "-C") && CurrentAddedColumn > 0) {
			RemoveColumn();
		}
	}

	//-----------------------------------Blocks------------------------------

	void BlockWindow(int windowID)
	{
		scrollPosition = GUI.BeginScrollView(new Rect(0, 0, 245, 280), scrollPosition, new Rect(0, 0, 230, 48 * 25));
		selectedBlock = KindList(48, selectedBlock, false);
		GUI.EndScrollView();

		GridControls();
		scrollPosition1 = GUI.BeginScrollView(new Rect(250, 55, 230, 225), scrollPosition1, new Rect(0, 0, CurrentAddedColumn * 62, CurrentAddedRow * 22));
		CellGrid(BlockContainer, "Block_", "scrollForBlocks/Objects", selectedBlock);
		GUI.EndScrollView();

		// The other screens; blockScreen is cleared because OnGUI draws the first flag set.
		if (GUI.Button(new Rect(0, 285, 58, 20), "Candy")) {
			blockScreen = false;
			candyScreen = true;
			layer = 512;
			objectRoot = objectRoot2;
			scrollLimit = 42f;
			SelectedObjectText = SelectedObjectText2;
		}
		if (GUI.Button(new Rect(60, 285, 58, 20), "Move")) {
			blockScreen = false;
			moveCandyScreen = true;
		}
		if (GUI.Button(new Rect(120, 285, 58, 20), "Objective")) {
			blockScreen = false;
			objectiveScreen = true;
		}
		if (GUI.Button(new Rect(180, 285, 58, 20), "Stick")) {
			blockScreen = false;
			stickScreen = true;
		}
		if (GUI.Button(new Rect(240, 285, 58, 20), "Bug")) {
			blockScreen = false;
			bugScreen = true;
		}
		if (GUI.Button(new Rect(300, 285, 58, 20), "Person")) {
			blockScreen = false;
			personScreen = true;
		}
		// Saving goes through OnGUI's save prompt, which saves at once for local levels.
		if (GUI.Button(new Rect(360, 285, 58, 20), "Save")) {
			saveDialog = true;
		}
		if (GUI.Button(new Rect(420, 285, 58, 20), "Load")) {
			LoadLevel();
		}
	}

	//-----------------------------------Candies------------------------------

	void CandyWindow(int windowID)
	{
		scrollPosition2 = GUI.BeginScrollView(new Rect(0, 0, 245, 280), scrollPosition2, new Rect(0, 0, 230, 96 * 25));
		selectedCandy = KindList(96, selectedCandy, true);
		GUI.EndScrollView();

		GridControls();
		scrollPosition1 = GUI.BeginScrollView(new Rect(250, 55, 230, 225), scrollPosition1, new Rect(0, 0, CurrentAddedColumn * 62, CurrentAddedRow * 22));
		CellGrid(CandyContainer, "Candy_", "scrollForCandy/Objects", selectedCandy);
		GUI.EndScrollView();

		if (GUI.Button(new Rect(360, 285, 58, 20), "Save")) {
			saveDialog = true;
		}
		if (GUI.Button(new Rect(420, 285, 58, 20), "Menu")) {
			BackToBlockScreen();
		}
	}

	// The Menu button of every editor window: back to the block screen, the other screen flags cleared, the
	// scrolls and containers at their home positions (the candy scroll at x 10), the block screen's own values.
	void BackToBlockScreen()
	{
		candyScreen = false;
		blockScreen = true;
		moveCandyScreen = false;
		stickScreen = false;
		bugScreen = false;
		objectiveScreen = false;
		personScreen = false;
		blockScroll.transform.localPosition = new Vector3(0, 0, 0);
		candyScroll.transform.localPosition = new Vector3(10, 0, 0);
		BlockContainer.transform.localPosition = new Vector3(0, 0, 0);
		CandyContainer.transform.localPosition = new Vector3(0, 0, 0);
		ExtraContainer.transform.localPosition = new Vector3(0, 0, 0);
		layer = 256;
		objectRoot = objectRoot1;
		scrollLimit = 21;
		SelectedObjectText = SelectedObjectText1;
		idsTxt.transform.localPosition = new Vector3(0, 0, 0);
	}

	//-----------------------------------Objectives------------------------------

	static readonly string[] orderNames = { "Blue", "Orange", "Purple", "Yellow", "Green", "Red", "Pink",
		"Stripe+Stripe", "Stripe+Blast", "Stripe+Rainbow", "Stripe+Special", "Blast+Blast", "Blast+Rainbow",
		"Blast+Special", "Rainbow+Rainbow", "Rainbow+Special", "Special+Special", "Arrow", "Granade", "Butterfly",
		"Surprise Power", "Licorice", "HoneyComb", "Key", "Lock", "Special Candy", "Pos Bug", "Neg Bug", "Pos Egg",
		"Neg Egg", "ObjB", "ObjA", "Six Layer", "Ring" };

	static string TopName(int id)
	{
		if (id >= 12 && id <= 18) {
			return colorNames[id - 11] + " Blast";
		}
		if (id >= 19 && id <= 25) {
			return colorNames[id - 18] + " Gift";
		}
		if (id >= 26 && id <= 32) {
			return colorNames[id - 25] + " Key";
		}
		string[] names = { "Rainbow", "Object Break", "Special", "Rock", "Special Rock", "StripeH", "StripeV", "Bomb",
			"Time Bomb", "Time Add", "Move Add" };
		if (id < names.Length) {
			return names[id];
		}
		switch (id) {
			case 33: return "Fish";
			case 34: return "Dragon";
			case 35: return "Pos Egg";
			case 36: return "Neg Egg";
			case 37: return "ObjA";
			case 44: return "ObjC";
		}
		return "Unused";
	}

	void ObjectiveWindow(int windowID)
	{
		scrollPosition = GUI.BeginScrollView(new Rect(0, 0, 480, 280), scrollPosition, new Rect(0, 0, 460, 2500));

		score = GUI.Toggle(new Rect(0, 0, 70, 20), score, "Score");
		jelly = GUI.Toggle(new Rect(75, 0, 70, 20), jelly, "Jelly");
		order = GUI.Toggle(new Rect(150, 0, 70, 20), order, "Order");
		stone = GUI.Toggle(new Rect(225, 0, 70, 20), stone, "Stone");
		ingredient = GUI.Toggle(new Rect(300, 0, 70, 20), ingredient, "Fish");

		GUI.Label(new Rect(0, 25, 80, 20), "Target Score");
		targetScore = GUI.TextField(new Rect(85, 25, 60, 20), targetScore, 7);
		GUI.Label(new Rect(150, 25, 70, 20), "Fish Count");
		targetIngredient = GUI.TextField(new Rect(220, 25, 30, 20), targetIngredient, 3);
		GUI.Label(new Rect(255, 25, 60, 20), "Exit Cols");
		ingredientExitCol = GUI.TextField(new Rect(315, 25, 60, 20), ingredientExitCol, 20);
		GUI.Label(new Rect(380, 25, 60, 20), "Entry Cols");
		ingredientEntryCol = GUI.TextField(new Rect(440, 25, 20, 20), ingredientEntryCol, 20);

		// Moves and Time act as a radio pair, like the direction pairs of MoveCandyWindow.
		if (GUI.Toggle(new Rect(0, 50, 70, 20), moves, "Moves") && !moves) {
			moves = true;
			time = false;
			modeText = "No of Moves : ";
		}
		if (GUI.Toggle(new Rect(75, 50, 70, 20), time, "Time") && !time) {
			time = true;
			moves = false;
			modeText = "Total Time : ";
		}
		GUI.Label(new Rect(150, 50, 90, 20), modeText);
		moveORtime = GUI.TextField(new Rect(240, 50, 40, 20), moveORtime, 4);
		GUI.Label(new Rect(290, 50, 50, 20), "Colors");
		Colors = GUI.TextField(new Rect(340, 50, 20, 20), Colors, 1);

		GUI.Label(new Rect(0, 75, 40, 20), "Stars");
		star1 = GUI.TextField(new Rect(45, 75, 60, 20), star1, 7);
		star2 = GUI.TextField(new Rect(110, 75, 60, 20), star2, 7);
		star3 = GUI.TextField(new Rect(175, 75, 60, 20), star3, 7);
		GUI.Label(new Rect(245, 75, 50, 20), "Author");
		author = GUI.TextField(new Rect(295, 75, 120, 20), author, 30);

		onFireOne = GUI.Toggle(new Rect(0, 100, 90, 20), onFireOne, "On Fire 1");
		onFireTwo = GUI.Toggle(new Rect(95, 100, 90, 20), onFireTwo, "On Fire 2");
		GUI.Label(new Rect(190, 100, 90, 20), "Fire Matches");
		totalMatchForOnFire = GUI.TextField(new Rect(280, 100, 30, 20), totalMatchForOnFire, 3);

		// Counters of the special pieces.
		GUI.Label(new Rect(0, 125, 40, 20), "Rock");
		rockMove = GUI.TextField(new Rect(40, 125, 25, 20), rockMove, 2);
		GUI.Label(new Rect(70, 125, 40, 20), "Multi");
		surprisePowerCount = GUI.TextField(new Rect(110, 125, 25, 20), surprisePowerCount, 2);
		GUI.Label(new Rect(140, 125, 40, 20), "Blast");
		colorBlastCount = GUI.TextField(new Rect(180, 125, 25, 20), colorBlastCount, 2);
		GUI.Label(new Rect(210, 125, 40, 20), "Lock");
		lockCounter = GUI.TextField(new Rect(250, 125, 25, 20), lockCounter, 2);
		GUI.Label(new Rect(280, 125, 40, 20), "Dart");
		dartCounter = GUI.TextField(new Rect(320, 125, 25, 20), dartCounter, 2);
		GUI.Label(new Rect(0, 150, 60, 20), "Time Add");
		extraTime = GUI.TextField(new Rect(60, 150, 25, 20), extraTime, 2);
		GUI.Label(new Rect(90, 150, 60, 20), "Move Add");
		extraMove = GUI.TextField(new Rect(150, 150, 25, 20), extraMove, 2);
		GUI.Label(new Rect(180, 150, 70, 20), "Rocket Dir");
		rocketDir = GUI.TextField(new Rect(250, 150, 25, 20), rocketDir, 2);

		// Surprise powers, saved as ids 1 to 4, 9, 10 and 11.
		string[] powerNames = { "Power 1", "Power 2", "Power 3", "Power 4", "Power 9", "Power 10", "Power 11" };
		for (int i = 0; i < powerList.Count; i++) {
			float py = 175 + 25 * i;
			powerList[i] = GUI.Toggle(new Rect(0, py, 100, 20), powerList[i], powerNames[i]);
			if (powerList[i]) {
				GUI.Label(new Rect(105, py, 30, 20), "Prob");
				powerProb[i] = GUI.TextField(new Rect(140, py, 25, 20), powerProb[i], 3);
			}
		}

		// Colour mix: colours 1 to 7 with a chance each.
		specifyColorToDisplay = GUI.Toggle(new Rect(240, 175, 120, 20), specifyColorToDisplay, "Color Mix");
		if (specifyColorToDisplay) {
			for (int i = 1; i < 8; i++) {
				float cy = 175 + 25 * i;
				ColorToDisplay[i] = GUI.Toggle(new Rect(240, cy, 100, 20), ColorToDisplay[i], "Mix " + colorNames[i]);
				if (ColorToDisplay[i]) {
					GUI.Label(new Rect(345, cy, 30, 20), "Prob");
					ColorToDisplayProb[i] = GUI.TextField(new Rect(380, cy, 25, 20), ColorToDisplayProb[i], 3);
				}
			}
		}

		// Orders: count for each, a chance for the seven colours.
		float oy = 375;
		if (order) {
			for (int i = 0; i < Orders.Count; i++) {
				Orders[i] = GUI.Toggle(new Rect(0, oy, 150, 20), Orders[i], "Order " + i + " " + orderNames[i]);
				if (Orders[i]) {
					GUI.Label(new Rect(155, oy, 40, 20), "Count");
					OrdersCount[i] = GUI.TextField(new Rect(195, oy, 30, 20), OrdersCount[i], 3);
					if (i < 7) {
						GUI.Label(new Rect(235, oy, 30, 20), "Prob");
						OrdersProb[i] = GUI.TextField(new Rect(270, oy, 25, 20), OrdersProb[i], 3);
					}
				}
				oy += 25;
			}
		}

		// Falling pieces: count and interval for each, a counter for ids 12 to 25.
		fromTop = GUI.Toggle(new Rect(0, oy, 150, 20), fromTop, "Falls From Top");
		oy += 25;
		if (fromTop) {
			for (int i = 0; i < top.Count; i++) {
				top[i] = GUI.Toggle(new Rect(0, oy, 150, 20), top[i], "Top " + i + " " + TopName(i));
				if (top[i]) {
					GUI.Label(new Rect(155, oy, 40, 20), "Count");
					topCount[i] = GUI.TextField(new Rect(195, oy, 25, 20), topCount[i], 2);
					GUI.Label(new Rect(225, oy, 50, 20), "Interval");
					topInterval[i] = GUI.TextField(new Rect(275, oy, 25, 20), topInterval[i], 3);
					if (i >= 12 && i < 26) {
						GUI.Label(new Rect(305, oy, 50, 20), "Counter");
						topCounter[i] = GUI.TextField(new Rect(355, oy, 25, 20), topCounter[i], 2);
					}
				}
				oy += 25;
			}
		}
		GUI.EndScrollView();

		// Birds, rings and boss have their own windows, which come back here.
		if (GUI.Button(new Rect(0, 285, 80, 20), "Bird")) {
			objectiveScreen = false;
			princessScreen = true;
		}
		if (GUI.Button(new Rect(85, 285, 80, 20), "Ring")) {
			objectiveScreen = false;
			ringggScreen = true;
		}
		if (GUI.Button(new Rect(170, 285, 80, 20), "Boss")) {
			objectiveScreen = false;
			bossScreen = true;
		}
		if (GUI.Button(new Rect(340, 285, 80, 20), "Menu")) {
			BackToBlockScreen();
		}
	}
}
