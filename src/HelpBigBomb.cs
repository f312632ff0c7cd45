/*
 * Runs a two-step tutorial over the GamePlay grid on the same GameObject. Each step dims the board
 * with a translucent overlay, pulls a few chosen cells and their candies forward in depth with a
 * mask behind each, removes colliders from nearby cells, shows a localized help dialog and has
 * HandAnim move a hand between two cells. Everything the tutorial spawns hangs under one root
 * object, so a step is torn down by destroying that root's children and then restoring the cells'
 * depth and colliders. Start builds step one; finish1Start2 undoes most of it and starts the
 * Start2 coroutine, which waits for the board to settle before building step two; finish2Start3
 * undoes step two and removes the tutorial. A second path, the Start3 coroutine with the touch
 * handler and finish4End, builds an illustrated panel whose animated ok button resets the GamePlay
 * stage counter and tears everything down.
 */
using UnityEngine;
using System.Collections;

public class HelpBigBomb : MonoBehaviour
{
    /// <summary>
    /// Scratch reference reused for whichever cell is being raised, lowered or given a collider
    /// back; no method reads a value left here by another.
    /// </summary>
    Transform block;
    /// <summary>
    /// Scratch reference to the candy of the cell currently being moved in depth.
    /// </summary>
    Transform candy;
    /// <summary>
    /// Last mask spawned; every mask is parented under helpRoot, so overwriting this reference does
    /// not orphan earlier ones.
    /// </summary>
    GameObject maskBg;
    /// <summary>
    /// Parent of every object the tutorial creates; destroying its children clears one step, and
    /// destroying it clears them all.
    /// </summary>
    GameObject helpRoot;
    /// <summary>
    /// GamePlay component on this same GameObject; supplies the cell grid, the input switches and
    /// the settle check.
    /// </summary>
    GamePlay ccms;
    /// <summary>
    /// First cell of the demonstrated swap, passed to HandAnim along with block2.
    /// </summary>
    Transform block1;
    Transform block2;

	/// <summary>
	/// Camera used to turn touch positions into rays in OnTouchUpEvent.
	/// </summary>
	Camera boardCam;

	void Start ()
    {
		// Throws if no object named "Camera-Gameplay" exists or it has no Camera.
		boardCam = GameObject.Find ("Camera-Gameplay").GetComponent<Camera> ();
		ccms = transform.GetComponent<GamePlay>();
		// Root sits at z -0.3 inside the gameplay root so its children's depths are offsets from
		// the board.
		helpRoot = new GameObject("HelpBigBomb");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);

		// Full overlay at 60% alpha; the added BoxCollider2D gives it a collider that raycasts can
		// hit.
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6);

		// Cell [3][0] is raised to z -2 and its candy to -2.5, moving both nearer the overlay at
		// -6 than the rest of the board.
		block1 = ccms._BlockList[3][0]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y, -2);
		candy = ccms._BlockList[3][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y, -2.5f);
		// Mask goes at the cell's x and y at z -5.5, between the raised cell and the overlay at
		// -6.
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		// Hand starts 0.25 to the right of block1, at z -8 in front of the overlay, tilted 45
		// degrees.
		hand.transform.localPosition = new Vector3(block1.localPosition.x+0.25f,block1.localPosition.y,-8);
		hand.transform.eulerAngles = new Vector3(0,0,45);

		block2 = ccms._BlockList[3][1]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y, -2);
		candy = ccms._BlockList[3][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);

		block = ccms._BlockList[2][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		candy = ccms._BlockList[2][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		block = ccms._BlockList[4][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		candy = ccms._BlockList[4][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		// Cells [0][0], [2][2] and [5][5] are raised without their candies; they stay raised
		// through step two until finish2Start3 lowers them.
		block = ccms._BlockList[0][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		block = ccms._BlockList[2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		block = ccms._BlockList[5][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		// Removing these four colliders stops raycasts from hitting those cells during the step;
		// finish1Start2 adds them back.
		block = ccms._BlockList[2][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[4][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][0]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[4][0]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());

		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.15f,2.3f,-7.6f);
		// The dialog and text layout values here are repeated in Start2, so both steps show the
		// same frame.
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(640,180);
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		// The text is chosen by locale ID through LocaleText rather than set directly on the
		// TextMesh.
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpBB1" ,5.5f);
		helpText.characterSize = 0.08f;
		helpText.transform.localPosition = new Vector3(0.48f,helpText.transform.localPosition.y,helpText.transform.localPosition.z);
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.transform.localPosition = new Vector3(-2.71f,0.28f,girl.transform.localPosition.z);

		// The HandAnim added here is fetched again by Start2 with GetComponent, so Start must run
		// before Start2.
		gameObject.AddComponent<HandAnim>().StartHandAnim(block1,block2,hand,0.25f,0,0.25f,-0.25f);

        // Input is left on so the player can make the shown swap.
        ccms.EnableGameInput();

	}


	/// <summary>
	/// Ends step one: clears its objects, puts the four highlighted cells and candies back at z 0,
	/// restores colliders, then starts step two.
	/// </summary>
	public void finish1Start2 ()
    {
        // Destroy is deferred until the end of the frame, so the children are removed after this
        // loop and not while it runs.
        foreach (Transform childTransform in helpRoot.transform)
        {
            Destroy(childTransform.gameObject);
        }

		block = ccms._BlockList [3] [0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y,0);
		candy = ccms._BlockList [3] [0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		block = ccms._BlockList [3] [1]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y,0);
		candy = ccms._BlockList [3] [1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		block = ccms._BlockList [2] [1]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y,0);
		candy = ccms._BlockList [2] [1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		block = ccms._BlockList [4] [1]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y,0);
		candy = ccms._BlockList [4] [1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		// Colliders come back at 0.75 by 0.75, not at any size the cells had before Start removed
		// them.
		block = ccms._BlockList [2] [1]._Block;		
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = ccms._BlockList [4] [1]._Block;		
		block.gameObject.AddComponent<BoxCollider2D>();	
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = ccms._BlockList [2] [0]._Block;		
		block.gameObject.AddComponent<BoxCollider2D>();		
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = ccms._BlockList [4] [0]._Block;		
		block.gameObject.AddComponent<BoxCollider2D>();		
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		// Started by name, so Start2 can also be stopped by name.
		StartCoroutine("Start2");
	}

	IEnumerator Start2 ()
    {
        // Input is shut off until the board reports it can be swiped, i.e. the move from step one
        // has finished resolving.
        ccms.DisableGameInput();
        while (!ccms.canBeSwiped())
        {
            yield return null;
        }

        // After the one-frame wait below, input is turned on again for the step-two swap.
        ccms.DisableGameInput();
		// A zero-second wait still suspends the coroutine for at least one frame.
		yield return new WaitForSeconds(0);
        ccms.EnableGameInput();

		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6);

		// Step two shows the swap between cells [5][3] and [6][3] with the same depth and mask
		// layering as step one.
		block1 = ccms._BlockList[5][3]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y, -2);
		candy = ccms._BlockList[5][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x+0.25f,block1.localPosition.y,-8);
		hand.transform.eulerAngles = new Vector3(0,0,45);

		block2 = ccms._BlockList[6][3]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y, -2);
		candy = ccms._BlockList[6][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);

		block = ccms._BlockList[5][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		candy = ccms._BlockList[5][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		block = ccms._BlockList[5][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		candy = ccms._BlockList[5][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y, -2.5f);
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		// Colliders removed on [5][2], [5][4], [6][2] and [6][4]; finish2Start3 restores them.
		block = ccms._BlockList[5][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[5][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[6][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[6][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());

		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.15f,2.3f,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(640,180);
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();

		// LocaleText is added only if the fresh dialog instance does not already carry one.
		if(helpText.gameObject.GetComponent<LocaleText>()==null)
		{
			helpText.gameObject.AddComponent<LocaleText>();
		}

		// English gets its own "helpBB2" text; every other locale reuses the step-one text ID.
		if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
		{
			helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpBB2" ,5.5f);
		}
		else
		{
			helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpBB1" ,5.5f);
		}
		helpText.characterSize = 0.08f;
		helpText.transform.localPosition = new Vector3(0.48f,helpText.transform.localPosition.y,helpText.transform.localPosition.z);
		Transform GirlObj = helpDialog.transform.FindChild("girl");
		GirlObj.transform.localPosition = new Vector3(-2.71f,0.28f,GirlObj.transform.localPosition.z);

		// Reuses the HandAnim from Start, now animating between the step-two cells.
		gameObject.GetComponent<HandAnim>().StartHandAnim(block1,block2,hand,0.25f,0,0.25f,-0.25f);

	}

	/// <summary>
	/// Ends step two and the whole tutorial: lowers the step-two cells and the three cells raised
	/// in Start, restores colliders, then destroys the root and this component.
	/// </summary>
	public void finish2Start3 ()
    {
        foreach (Transform childTransform in helpRoot.transform)
        {
            Destroy(childTransform.gameObject);
        }

		block = ccms._BlockList [5] [3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y,0);
		candy = ccms._BlockList [5] [3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		block = ccms._BlockList [6] [3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y,0);
		candy = ccms._BlockList [6] [3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		block = ccms._BlockList [5] [2]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y,0);
		candy = ccms._BlockList [5] [2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		block = ccms._BlockList [5] [4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y,0);
		candy = ccms._BlockList [5] [4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		block = ccms._BlockList [5] [2]._Block;		
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = ccms._BlockList [5] [4]._Block;		
		block.gameObject.AddComponent<BoxCollider2D>();	
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = ccms._BlockList [6] [2]._Block;		
		block.gameObject.AddComponent<BoxCollider2D>();		
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = ccms._BlockList [6] [4]._Block;		
		block.gameObject.AddComponent<BoxCollider2D>();		
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);

		// These three were raised in Start and left raised through step two.
		block = ccms._BlockList [0] [0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y,0);

		block = ccms._BlockList [2] [2]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y,0);

		block = ccms._BlockList [5] [5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y,0);

		// Destroying the root also destroys anything still under it.
		Destroy(helpRoot);
		ccms.EnableGameInput();
		// Removing this component runs OnDisable, which unsubscribes the gesture handlers.
		Destroy(transform.GetComponent<HelpBigBomb>());
	}

	/// <summary>
	/// Builds an information panel once the board has settled: same overlay, a larger dialog with
	/// arrows and candy icons, and an ok button.
	/// </summary>
	IEnumerator Start3 ()
    {
        ccms.DisableGameInput();
        while (!ccms.canBeSwiped())
        {
            yield return null;
        }

        // Input stays off for the panel; only the ok button tap leads on, through OnTouchUpEvent.
        ccms.DisableGameInput();
        // WaitForSeconds uses scaled time, unlike the button tweens below, which ignore the time
        // scale.
        yield return new WaitForSeconds(0.5f);

		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6);

		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		helpDialog.transform.parent=helpRoot.transform;
		helpBox helpbox = helpDialog.GetComponent<helpBox>();
		helpbox.OverwriteAniamtions = true;
		helpbox.LandscapeScale = new Vector3(0.8f,0.8f,1f);
		helpbox.UpdatePosition=true;
		helpbox.UpdateToCameraPosition = false;
		helpbox.LandScapePosition = new Vector3(0.75f,0.5f,-7.6f);
		helpbox.PortraitPosition = new Vector3(0f,1.75f,-7.6f);
		// LandscapeLeft and Portrait get the configured positions; any other orientation keeps the
		// prefab's own position.
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.localPosition = helpbox.LandScapePosition;
		}
		else
		{
			if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
			{
				helpDialog.transform.localPosition = helpbox.PortraitPosition;
			}
		}
		// 600 by 650 makes the dialog tall enough for the icons and button below the text.
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600,650);
		Transform txtObj = helpDialog.transform.FindChild("HelpText");
		txtObj.transform.localPosition = new Vector3(0,-1.26f,txtObj.transform.localPosition.z);
		TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpSU2" ,5.5f);
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.gameObject.SetActive(false);

		// The existing "line" child is turned into an arrow first, so the three clones made from
		// it inherit the arrow sprite and unit scale.
		GameObject line = helpDialog.transform.FindChild("line").gameObject;
		line.SetActive(true);
		line.transform.localPosition = new Vector3(0.35f ,1.07f ,line.transform.localPosition.z);
		line.transform.localScale = new Vector3(1,1,1);
		line.transform.localEulerAngles = new Vector3(0,0,100);
		tk2dSprite lineSprite = line.GetComponent<tk2dSprite>();
		lineSprite.spriteId = lineSprite.GetSpriteIdByName("arrow");

		// Clones sit at z -0.01 inside the dialog so they draw just in front of it.
		GameObject line2 = (GameObject) Instantiate(line);
		line2.transform.parent = helpDialog.transform;
		line2.transform.localPosition = new Vector3(0.96f ,1.54f ,-0.01f);
		line2.transform.localEulerAngles = new Vector3(0,0,142);

		GameObject line3 = (GameObject) Instantiate(line);
		line3.transform.parent = helpDialog.transform;
		line3.transform.localPosition = new Vector3(-0.43f ,1.06f ,-0.01f);
		line3.transform.localEulerAngles = new Vector3(0,0,70);

		GameObject line4 = (GameObject) Instantiate(line);
		line4.transform.parent = helpDialog.transform;
		line4.transform.localPosition = new Vector3(-0.91f ,1.46f ,-0.01f);
		line4.transform.localEulerAngles = new Vector3(0,0,30);


		// The "circle" child becomes an icon holder with a candy instance inside; the circles
		// cloned from it copy that candy.
		GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
		circle.SetActive(true);
		circle.transform.parent = helpDialog.transform;
		circle.transform.localPosition = new Vector3(0.65f ,0.15f ,circle.transform.localPosition.z);
		circle.transform.localScale = new Vector3(0.8f ,0.8f,1);
		tk2dSprite CircleSprite = circle.GetComponent<tk2dSprite>();
		CircleSprite.spriteId = CircleSprite.GetSpriteIdByName("Ballons-bg");
		GameObject Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_1_Stripe_Side");
		Candy.transform.parent = circle.transform;
		Candy.transform.localPosition = new Vector3(0, 0, -0.01f);
		Candy.transform.localScale = new Vector3(1.2f,1.2f,1);

		GameObject circle1 = (GameObject) Instantiate(circle);
		circle1.transform.parent = helpDialog.transform;
		circle1.transform.localPosition = new Vector3(-0.65f ,0.15f ,-0.01f);
		// The copied candy child keeps the name of the instance it was cloned from,
		// "Candy_1(Clone)", which is why this lookup finds it.
		Candy = circle1.transform.FindChild("Candy_1(Clone)").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_6_Wrapper");

		GameObject circle2 = (GameObject) Instantiate(circle);
		circle2.transform.parent = helpDialog.transform;
		circle2.transform.localPosition = new Vector3(-1.75f ,1f,-0.01f);
		Candy = circle2.transform.FindChild("Candy_1(Clone)").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("butterflyMain");

		GameObject circle3 = (GameObject) Instantiate(circle);
		circle3.transform.parent = helpDialog.transform;
		circle3.transform.localPosition = new Vector3(1.75f,1f,-0.01f);
		Candy = circle3.transform.FindChild("Candy_1(Clone)").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_4_Fish_Moves");

		// The top circle is scaled 1.3 and its candy reset from 1.2 to 1, so that candy's net
		// scale is 1.3 against 1.2 times 0.8, or 0.96, in the smaller circles.
		GameObject circle4 = (GameObject) Instantiate(circle);
		circle4.transform.parent = helpDialog.transform;
		circle4.transform.localPosition = new Vector3(0,2,-0.01f);
		circle4.transform.localScale = new Vector3(1.3f,1.3f,1);
		Candy = circle4.transform.FindChild("Candy_1(Clone)").gameObject;
		Candy.transform.localScale = new Vector3(1,1,1);
		CandySprite = Candy.GetComponent<tk2dSprite>();
		// The sprite chosen for the top icon depends on s_episodeScreen.IsSpecialMode.
		if(!s_episodeScreen.IsSpecialMode)
		{
			CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_5_Selected");
		}
		else
		{
			CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_5_SelectedC");
		}
		CandySprite = circle4.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Circle");
 
		// add ok button with lable here
		GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>();
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok" ,0);
		okBtn.transform.parent=helpDialog.transform;
		okBtn.transform.localPosition = new Vector3(0 ,-2.6f ,-8);
		// The button starts with zero width and height and so is hidden until EnableOkBtn grows
		// it.
		okBtn.transform.localScale = new Vector3(0 ,0 ,okBtn.transform.localScale.z);
		// Scaling from 0 to 0 changes nothing; the one-second tween serves as a timer whose
		// completion calls EnableOkBtn on this object with the button.
		iTween.ScaleTo(okBtn, iTween.Hash("x",0, "y",0, "time",1f, "ignoretimescale" ,true,"oncomplete" ,"EnableOkBtn",  "oncompletetarget", gameObject, "oncompleteparams",okBtn));
		// Runs beside the timer tween: EnableOkBtn grows the button from 1.0 s to 1.4 s, and
		// okAnim takes over at 1.2 s.
		StartCoroutine("okAnim",okBtn);
	}

	/// <summary>
	/// After 1.2 seconds, snaps the button to 1.1 and ping-pongs it between 1.1 and 1 in a loop,
	/// one second each way.
	/// </summary>
	IEnumerator okAnim(GameObject okBtn)
	{
		yield return new WaitForSeconds(1.2f);
		okBtn.transform.localScale = new Vector3(1.1f ,1.1f ,okBtn.transform.localScale.z);
		iTween.ScaleTo(okBtn, iTween.Hash("x",1f, "y",1f, "time",1f, "ignoretimescale" ,true,"looptype" ,iTween.LoopType.pingPong));
	}
	
	/// <summary>
	/// Grows the button from zero to full size over 0.4 seconds, regardless of time scale.
	/// </summary>
	void EnableOkBtn(GameObject okBtn)
	{
		iTween.ScaleTo(okBtn, iTween.Hash("x",1, "y",1, "time",0.4f, "ignoretimescale" ,true));
	}


	/// <summary>
	/// Touch release and mouse release both go to the same handler; OnDisable removes them, which
	/// also happens when the component is destroyed.
	/// </summary>
	void OnEnable(){
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;

	}
	
	void OnDisable(){
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	/// <summary>
	/// Reacts only to a release over the ok button created in Start3.
	/// </summary>
	void OnTouchUpEvent (Vector2 pos)
	{
		Ray ray = boardCam.ScreenPointToRay(pos);
		// 256 is 1 << 8, so only colliders on layer 8 within 10 units of the ray origin count.
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10,256);
		// The match is by object name, which is the prefab name plus "(Clone)" that Instantiate
		// gives the button.
		if (hit.collider != null && (hit.transform.name).Equals ("btnPurple(Clone)"))
		{		
			if(GameController.instance.isTouchAvailable() == true)
			{
				// Touch is blocked for 0.6 seconds, longer than the 0.5 second delay below, so a
				// repeat tap cannot queue finish4End twice.
				GameController.instance.DisableTouchForDelay (0.6f);
				GameController.instance.AddButtonTouchEffect(hit.transform ,true);

				// Resets the GamePlay stage counter before teardown.
				ccms.helpBigBombStage = 0;
				Invoke("finish4End",0.5f);
			}
		}
	}
	
	/// <summary>
	/// Removes every tutorial object, gives input back to the board and removes this component,
	/// which unsubscribes the gesture handlers.
	/// </summary>
	public void finish4End ()
    {
		Destroy(helpRoot);
		ccms.EnableGameInput();
		Destroy(transform.GetComponent<HelpBigBomb>());
	}

}
