/*
 * Runs a step-by-step tutorial on the board owned by the GamePlay component on the same
 * GameObject. Each step dims the board with a translucent BlackBg placed under helpRoot, pulls a
 * few cells of _BlockList forward in z with a BgBoxMask at each, and shows a help dialog; most
 * steps also strip BoxCollider2D from cells near the highlighted pair and start HandAnim between
 * block1 and block2. Start builds the first step. finish1Start2, finish2Start3 and finish3Start4
 * each destroy helpRoot's children and put the cells the previous step raised back at z 0 before
 * building the next step; Start2 and Start3 are coroutines that first wait for canBeSwiped. The
 * Start3 step shows an OK button, and a touch-up on it, heard through Gesture events while this
 * component is enabled, schedules finish4End, which removes helpRoot and then the component
 * itself.
 */
using System.Collections;
using UnityEngine;

public class HelpSurprisePower : MonoBehaviour
{
	/// <summary>
	/// Scratch reference reused for every cell whose depth or collider is changed; after a method
	/// runs it only holds the last cell touched.
	/// </summary>
	private Transform block;

	/// <summary>
	/// Scratch reference to the candy Transform of the cell currently being raised or restored.
	/// </summary>
	private Transform candy;

	/// <summary>
	/// Last BgBoxMask created; each mask is parented under helpRoot, so they are all destroyed with
	/// it even though this field is overwritten.
	/// </summary>
	private GameObject maskBg;

	/// <summary>
	/// Container for everything a step creates, under GamePlayRoot at local z -0.3; step
	/// transitions destroy only its children, finish4End destroys the container.
	/// </summary>
	private GameObject helpRoot;

	/// <summary>
	/// GamePlay on this same GameObject: source of the cell grid _BlockList, the input switches and
	/// canBeSwiped.
	/// </summary>
	private GamePlay ccms;

	/// <summary>
	/// First cell of the pair handed to HandAnim.StartHandAnim; every step that builds a hand sets
	/// it anew.
	/// </summary>
	private Transform block1;

	/// <summary>
	/// Second cell of the pair handed to HandAnim.StartHandAnim.
	/// </summary>
	private Transform block2;

	/// <summary>
	/// Camera found by name in Start; touch-up screen points are turned into rays through it.
	/// </summary>
	private Camera boardCam;

	/// <summary>
	/// Builds the first step. It needs a GameObject named Camera-Gameplay, a GamePlay on this
	/// GameObject and GamePlayController.instance; if Find or GetComponent returns null, the member
	/// access right after it throws and nothing further is built.
	/// </summary>
	private void Start()
	{
		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		ccms = base.transform.GetComponent<GamePlay>();
		// helpRoot is created only here, so every later step depends on Start having run first.
		helpRoot = new GameObject("HelpSurprisePower");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0f, 0f, -0.3f);
		// The dimmed background is set to alpha 0.6 and local z -6. The other pieces use hand -8,
		// dialog -7.6, masks -5.5, candies -2.5 and raised blocks -2.
		GameObject blackBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer blackBgSprite = blackBg.GetComponent<SpriteRenderer>();
		blackBgSprite.color = new Color(blackBgSprite.color.r, blackBgSprite.color.g, blackBgSprite.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);
		// Cell [3][1] and its candy get z -2 and -2.5; only z changes, so the cell keeps its board
		// position. finish1Start2 sets both back to 0.
		block1 = ccms._BlockList[3][1]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
		candy = ccms._BlockList[3][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		// The hand starts 0.25 to the right of block1 in x and is turned 45 degrees about z.
		GameObject hand = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x + 0.25f, block1.localPosition.y, -8f);
		hand.transform.eulerAngles = new Vector3(0f, 0f, 45f);
		block2 = ccms._BlockList[4][1]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2f);
		candy = ccms._BlockList[4][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
		// [4][0] and [4][2] are raised and masked as well, but they are not part of the pair given
		// to HandAnim.
		block = ccms._BlockList[4][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[4][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		block = ccms._BlockList[4][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[4][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		// The six cells stripped here are exactly those one index away from [3][1] or [4][1],
		// other than those two: [2][1], [3][0], [3][2] for the first and [5][1], [4][0], [4][2]
		// for the second. Without a BoxCollider2D they cannot be hit by 2D physics queries until
		// finish1Start2 gives them a new one.
		block = ccms._BlockList[4][0]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[4][2]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][0]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][2]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][1]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[5][1]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		// HelpBox2 is set up through its helpBox component with separate landscape and portrait
		// positions and a 0.8 landscape scale.
		GameObject helpDialog = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		helpDialog.transform.parent = helpRoot.transform;
		helpBox help = helpDialog.GetComponent<helpBox>();
		help.OverwriteAniamtions = true;
		help.LandscapeScale = new Vector3(0.8f, 0.8f, 1f);
		help.UpdatePosition = true;
		help.UpdateToCameraPosition = false;
		help.LandScapePosition = new Vector3(0.75f, 2f, -7.6f);
		help.PortraitPosition = new Vector3(0f, 3f, -7.6f);
		// Only LandscapeLeft and Portrait set a position; any other orientation leaves the dialog
		// where Instantiate and the parent change put it, because assigning transform.parent keeps
		// the world position.
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.localPosition = help.LandScapePosition;
		}
		else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.transform.localPosition = help.PortraitPosition;
		}
		// Resizes the sliced sprite to 630 by 350 so the body text and the optional title fit.
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(630f, 350f);
		GameObject helpTextObject = helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh helpText = helpTextObject.GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3(0f, -0.8f, helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpSU3", 6.5f);
		helpText.characterSize = 0.08f;
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.gameObject.SetActive(false);
		// For EN only, a copy of the HelpText object becomes a title above the body at local y
		// 0.8, carrying helpSU1.
		if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
		{
			GameObject titleTextObject = Object.Instantiate(helpTextObject);
			titleTextObject.transform.parent = helpDialog.transform;
			TextMesh titleText = titleTextObject.GetComponent<TextMesh>();
			titleText.transform.localPosition = new Vector3(0.23f, 0.8f, -0.02f);
			titleText.gameObject.AddComponent<LocaleText>();
			titleText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpSU1", 0f);
		}
		GameObject line = helpDialog.transform.FindChild("line").gameObject;
		line.SetActive(true);
		line.transform.localPosition = new Vector3(0f, 0.09f, line.transform.localPosition.z);
		line.transform.localScale = new Vector3(1f, 1f, 1f);
		GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
		circle.SetActive(true);
		// The circle sits at x -1.98 beside the English title, and at x 0 for every other locale.
		if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
		{
			circle.transform.localPosition = new Vector3(-1.98f, 0.8f, circle.transform.localPosition.z);
		}
		else
		{
			circle.transform.localPosition = new Vector3(0f, 0.8f, circle.transform.localPosition.z);
		}
		// The icon inside the circle uses Candy_4_Selected, or Candy_4_SelectedC when
		// s_episodeScreen.IsSpecialMode is true.
		GameObject candyIcon = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		tk2dSprite candySprite = candyIcon.GetComponent<tk2dSprite>();
		if (!s_episodeScreen.IsSpecialMode)
		{
			candySprite.spriteId = candySprite.GetSpriteIdByName("Candy_4_Selected");
		}
		else
		{
			candySprite.spriteId = candySprite.GetSpriteIdByName("Candy_4_SelectedC");
		}
		candyIcon.transform.parent = circle.transform;
		candyIcon.transform.localPosition = new Vector3(0f, 0f, -0.01f);
		// Adds the HandAnim that Start2 and finish3Start4 later fetch with GetComponent, so Start
		// must run before either of them; the trailing numbers are passed through unchanged.
		base.gameObject.AddComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0.25f, 0f, 0.25f, -0.25f);
		// Input is switched on so the player can act on the highlighted pair.
		ccms.EnableGameInput();
	}

	/// <summary>
	/// Ends the first step and starts the second. Destroy takes effect only after the current
	/// frame's update, so destroying children while foreach walks helpRoot is allowed, and helpRoot
	/// itself stays for reuse.
	/// </summary>
	public void finish1Start2()
	{
		foreach (Transform item in helpRoot.transform)
		{
			Object.Destroy(item.gameObject);
		}
		// Puts the four cells Start raised, and their candies, back at z 0.
		block = ccms._BlockList[3][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[3][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		block = ccms._BlockList[4][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[4][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		block = ccms._BlockList[4][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[4][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		block = ccms._BlockList[4][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[4][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		// Gives the six cells Start stripped a new collider; AddComponent creates a default box,
		// so the size is set to 0.75 by 0.75 each time.
		block = ccms._BlockList[4][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[4][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[3][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[3][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[2][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[5][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		// Started by name, so StopCoroutine with the same string can end it.
		StartCoroutine("Start2");
	}

	/// <summary>
	/// Waits until the board can be swiped, then builds the second step around the pair [4][0] and
	/// [5][0], with [6][0] and [7][0] raised too.
	/// </summary>
	private IEnumerator Start2()
	{
		// The loop polls canBeSwiped once per frame with input off; if it never returns true, the
		// coroutine stays in the loop and the second step never appears.
		ccms.DisableGameInput();
		while (!ccms.canBeSwiped())
		{
			yield return null;
		}
		ccms.DisableGameInput();
		// A zero-second wait still yields, so the rest runs on a later frame, with input turned
		// back on.
		yield return new WaitForSeconds(0f);
		ccms.EnableGameInput();
		GameObject blackBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);
		block1 = ccms._BlockList[4][0]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
		candy = ccms._BlockList[4][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		GameObject hand = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x + 0.25f, block1.localPosition.y, -8f);
		hand.transform.eulerAngles = new Vector3(0f, 0f, 45f);
		block2 = ccms._BlockList[5][0]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2f);
		candy = ccms._BlockList[5][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
		block = ccms._BlockList[6][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[6][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		block = ccms._BlockList[7][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[7][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		// [3][0], [4][1], [5][1] and [6][0] are one index away from [4][0] or [5][0]; [7][0] is
		// the other raised cell. finish2Start3 re-adds all five.
		block = ccms._BlockList[6][0]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[7][0]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][0]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[4][1]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[5][1]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		// This step uses HelpBox1 at a fixed local position, and it moves the girl child instead
		// of hiding it.
		GameObject helpDialog = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.15f, 2f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(640f, 180f);
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpSU3", 5.5f);
		helpText.characterSize = 0.08f;
		helpText.transform.localPosition = new Vector3(0.48f, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
		Transform GirlObj = helpDialog.transform.FindChild("girl");
		GirlObj.transform.localPosition = new Vector3(-2.71f, 0.28f, GirlObj.transform.localPosition.z);
		// Reuses the HandAnim that Start added; GetComponent returns null if Start never ran.
		base.gameObject.GetComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0.25f, 0f, 0.25f, -0.25f);
	}

	/// <summary>
	/// Ends the second step: puts [4][0] to [7][0] back at z 0, gives the five cells Start2
	/// stripped new 0.75 colliders, and starts Start3.
	/// </summary>
	public void finish2Start3()
	{
		foreach (Transform item in helpRoot.transform)
		{
			Object.Destroy(item.gameObject);
		}
		block = ccms._BlockList[4][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[4][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		block = ccms._BlockList[5][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[5][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		block = ccms._BlockList[6][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[6][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		block = ccms._BlockList[7][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[7][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		block = ccms._BlockList[6][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[7][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[3][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[4][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[5][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		StartCoroutine("Start3");
	}

	/// <summary>
	/// Waits for a swipeable board, then builds the last step: [7][0] highlighted, a large HelpBox2
	/// with arrows and five icon circles, and an OK button. Input is not switched back on here. It
	/// stays off until finish3Start4 or finish4End enables it, and the OK button is read from
	/// Gesture events instead.
	/// </summary>
	private IEnumerator Start3()
	{
		ccms.DisableGameInput();
		while (!ccms.canBeSwiped())
		{
			yield return null;
		}
		ccms.DisableGameInput();
		// WaitForSeconds uses scaled time.
		yield return new WaitForSeconds(0.5f);
		GameObject blackBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);
		// Only [7][0] is raised and no colliders are removed; the hand uses the Hand1 prefab, 0.5
		// to the right and turned 90 degrees.
		block1 = ccms._BlockList[7][0]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
		candy = ccms._BlockList[7][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		GameObject hand = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/Hand1"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x + 0.5f, block1.localPosition.y, -8f);
		hand.transform.eulerAngles = new Vector3(0f, 0f, 90f);
		// Same dialog prefab as in Start, but lower: landscape (0.75, 0.5) and portrait (0, 1.75),
		// resized to 600 by 650.
		GameObject helpDialog = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		helpDialog.transform.parent = helpRoot.transform;
		helpBox help = helpDialog.GetComponent<helpBox>();
		help.OverwriteAniamtions = true;
		help.LandscapeScale = new Vector3(0.8f, 0.8f, 1f);
		help.UpdatePosition = true;
		help.UpdateToCameraPosition = false;
		help.LandScapePosition = new Vector3(0.75f, 0.5f, -7.6f);
		help.PortraitPosition = new Vector3(0f, 1.75f, -7.6f);
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.localPosition = help.LandScapePosition;
		}
		else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.transform.localPosition = help.PortraitPosition;
		}
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600f, 650f);
		Transform txtObj = helpDialog.transform.FindChild("HelpText");
		txtObj.transform.localPosition = new Vector3(0f, -1.26f, txtObj.transform.localPosition.z);
		TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpSU2", 5.5f);
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.gameObject.SetActive(false);
		// The template line gets the arrow sprite before line2 to line4 are copied from it, so all
		// four arrows share that sprite and differ only in position and angle.
		GameObject line = helpDialog.transform.FindChild("line").gameObject;
		line.SetActive(true);
		line.transform.localPosition = new Vector3(0.35f, 1.07f, line.transform.localPosition.z);
		line.transform.localScale = new Vector3(1f, 1f, 1f);
		line.transform.localEulerAngles = new Vector3(0f, 0f, 100f);
		tk2dSprite lineSprite = line.GetComponent<tk2dSprite>();
		lineSprite.spriteId = lineSprite.GetSpriteIdByName("arrow");
		GameObject line2 = Object.Instantiate(line);
		line2.transform.parent = helpDialog.transform;
		line2.transform.localPosition = new Vector3(0.96f, 1.54f, -0.01f);
		line2.transform.localEulerAngles = new Vector3(0f, 0f, 142f);
		GameObject line3 = Object.Instantiate(line);
		line3.transform.parent = helpDialog.transform;
		line3.transform.localPosition = new Vector3(-0.43f, 1.06f, -0.01f);
		line3.transform.localEulerAngles = new Vector3(0f, 0f, 70f);
		GameObject line4 = Object.Instantiate(line);
		line4.transform.parent = helpDialog.transform;
		line4.transform.localPosition = new Vector3(-0.91f, 1.46f, -0.01f);
		line4.transform.localEulerAngles = new Vector3(0f, 0f, 30f);
		// The first circle gets the Ballons-bg sprite and a Candy_1 child before it is cloned, so
		// each clone carries its own child. Instantiate adds (Clone) only to the root's name,
		// which is why every clone's child is still found as Candy_1(Clone).
		GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
		circle.SetActive(true);
		circle.transform.parent = helpDialog.transform;
		circle.transform.localPosition = new Vector3(0.65f, 0.15f, circle.transform.localPosition.z);
		circle.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		tk2dSprite CircleSprite = circle.GetComponent<tk2dSprite>();
		CircleSprite.spriteId = CircleSprite.GetSpriteIdByName("Ballons-bg");
		GameObject Candy = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_1_Stripe_Side");
		Candy.transform.parent = circle.transform;
		Candy.transform.localPosition = new Vector3(0f, 0f, -0.01f);
		Candy.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		GameObject circle2 = Object.Instantiate(circle);
		circle2.transform.parent = helpDialog.transform;
		circle2.transform.localPosition = new Vector3(-0.65f, 0.15f, -0.01f);
		Candy = circle2.transform.FindChild("Candy_1(Clone)").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_6_Wrapper");
		GameObject circle3 = Object.Instantiate(circle);
		circle3.transform.parent = helpDialog.transform;
		circle3.transform.localPosition = new Vector3(-1.75f, 1f, -0.01f);
		Candy = circle3.transform.FindChild("Candy_1(Clone)").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("butterflyMain");
		GameObject circle4 = Object.Instantiate(circle);
		circle4.transform.parent = helpDialog.transform;
		circle4.transform.localPosition = new Vector3(1.75f, 1f, -0.01f);
		Candy = circle4.transform.FindChild("Candy_1(Clone)").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_4_Fish_Moves");
		// circle5 gets scale 1.3 and its candy scale 1, against 0.8 and 1.2 on the others, so its
		// candy draws at 1.3 while the rest draw at 0.96. Its own sprite is then changed to
		// Circle.
		GameObject circle5 = Object.Instantiate(circle);
		circle5.transform.parent = helpDialog.transform;
		circle5.transform.localPosition = new Vector3(0f, 2f, -0.01f);
		circle5.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
		Candy = circle5.transform.FindChild("Candy_1(Clone)").gameObject;
		Candy.transform.localScale = new Vector3(1f, 1f, 1f);
		CandySprite = Candy.GetComponent<tk2dSprite>();
		if (!s_episodeScreen.IsSpecialMode)
		{
			CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_5_Selected");
		}
		else
		{
			CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_5_SelectedC");
		}
		CandySprite = circle5.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Circle");
		// The OK button starts at zero scale. The first ScaleTo tweens from 0 to 0 over one
		// second, which acts only as a delay; its oncomplete then calls EnableOkBtn on this
		// GameObject with the button.
		GameObject okBtn = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>();
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok", 0f);
		okBtn.transform.parent = helpDialog.transform;
		okBtn.transform.localPosition = new Vector3(0f, -2.6f, -8f);
		okBtn.transform.localScale = new Vector3(0f, 0f, okBtn.transform.localScale.z);
		iTween.ScaleTo(okBtn, iTween.Hash("x", 0, "y", 0, "time", 1f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", base.transform.gameObject, "oncompleteparams", okBtn));
		// okAnim runs alongside the tweens and takes over the scaling after 1.2 seconds.
		StartCoroutine("okAnim", okBtn);
	}

	/// <summary>
	/// After 1.2 seconds, sets the button to 1.1 and starts an endless ping-pong scale toward 1
	/// over one second. The wait follows Time.timeScale, while the tweens ignore it.
	/// </summary>
	private IEnumerator okAnim(GameObject okBtn)
	{
		yield return new WaitForSeconds(1.2f);
		okBtn.transform.localScale = new Vector3(1.1f, 1.1f, okBtn.transform.localScale.z);
		iTween.ScaleTo(okBtn, iTween.Hash("x", 1f, "y", 1f, "time", 1f, "ignoretimescale", true, "looptype", iTween.LoopType.pingPong));
	}

	/// <summary>
	/// Called by iTween as the oncomplete of the zero-scale tween; iTween finds it by name on this
	/// GameObject, so the name and the GameObject parameter must match that call. Grows the button
	/// to full size over 0.4 seconds.
	/// </summary>
	private void EnableOkBtn(GameObject okBtn)
	{
		iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
	}

	/// <summary>
	/// Both Gesture events are routed to OnTouchUpEvent for as long as the component is enabled,
	/// during every step; OnDisable removes them, and it also runs when finish4End destroys the
	/// component.
	/// </summary>
	private void OnEnable()
	{
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
	}

	private void OnDisable()
	{
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	/// <summary>
	/// Casts a ray from boardCam through the screen point and tests 2D colliders up to distance 10
	/// with layer mask 256, which selects only layer 8. A hit counts only if the object is named
	/// btnPurple(Clone), the name Instantiate gives the OK button, and GameController reports touch
	/// as available.
	/// </summary>
	private void OnTouchUpEvent(Vector2 pos)
	{
		Ray ray = boardCam.ScreenPointToRay(pos);
		RaycastHit2D raycastHit2D = Physics2D.Raycast(ray.origin, ray.direction, 10f, 256);
		if (raycastHit2D.collider && raycastHit2D.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable())
		{
			// The 0.6 second touch block is longer than the 0.5 second Invoke delay before
			// finish4End runs.
			GameController.instance.DisableTouchForDelay(0.6f);
			GameController.instance.AddButtonTouchEffect(raycastHit2D.transform, true);
			ccms.helpSurprisePowerStage = 0;
			Invoke("finish4End", 0.5f);
		}
	}

	/// <summary>
	/// Builds a step around the pair [2][6] and [3][6], with [3][5] and [3][7] raised too, after
	/// putting back [7][0], which Start3 raised. It restores no colliders because Start3 removed
	/// none, builds immediately without waiting for canBeSwiped, and switches input back on.
	/// </summary>
	public void finish3Start4()
	{
		foreach (Transform item in helpRoot.transform)
		{
			Object.Destroy(item.gameObject);
		}
		block = ccms._BlockList[7][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[7][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		GameObject blackBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer blackBgSprite = blackBg.GetComponent<SpriteRenderer>();
		blackBgSprite.color = new Color(blackBgSprite.color.r, blackBgSprite.color.g, blackBgSprite.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);
		block1 = ccms._BlockList[2][6]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
		candy = ccms._BlockList[2][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		GameObject hand = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x + 0.25f, block1.localPosition.y, -8f);
		hand.transform.eulerAngles = new Vector3(0f, 0f, 45f);
		block2 = ccms._BlockList[3][6]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2f);
		candy = ccms._BlockList[3][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
		block = ccms._BlockList[3][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[3][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		block = ccms._BlockList[3][7]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[3][7]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		// The six stripped cells are those one index away from [2][6] or [3][6]: [2][5], [2][7]
		// and [1][6] for the first, and [3][5], [3][7] and [4][6] for the second.
		block = ccms._BlockList[3][5]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][7]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][5]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][7]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[1][6]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[4][6]._Block;
		Object.Destroy(block.GetComponent<BoxCollider2D>());
		GameObject helpDialog = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.19f, -2.5f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(620f, 180f);
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3(0.5f, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpSU3", 5.5f);
		helpText.characterSize = 0.08f;
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.transform.localPosition = new Vector3(-2.62f, 0.275f, girl.transform.localPosition.z);
		// Reuses the HandAnim added in Start for the new pair.
		base.gameObject.GetComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0.25f, 0f, 0.25f, -0.25f);
		ccms.EnableGameInput();
	}

	/// <summary>
	/// Final teardown, scheduled by the OK button. Destroying helpRoot removes every object the
	/// steps placed under it. [7][0] goes back to z 0 because Start3 left it raised, input is
	/// switched on, and the component then removes itself, which also runs OnDisable and drops the
	/// Gesture subscriptions.
	/// </summary>
	public void finish4End()
	{
		Object.Destroy(helpRoot);
		block = ccms._BlockList[7][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[7][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		ccms.EnableGameInput();
		Object.Destroy(base.transform.GetComponent<HelpSurprisePower>());
	}
}
