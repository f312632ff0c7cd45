/*
 * Runs a staged tutorial over the gameplay board that teaches four-in-a-row matches. Each stage
 * dims the board, moves a few chosen cells and their candies to a more negative local z, puts
 * masks at their positions, strips the colliders of nearby cells and shows a localized dialog,
 * sometimes with a hand animated through HandAnim. Start builds the first stage from the GamePlay
 * component on the same object. Each public finishXStartY method clears every child of helpRoot,
 * puts the raised cells back at z 0, restores the removed colliders and starts a coroutine by
 * name. Each coroutine keeps game input off until GamePlay.canBeSwiped returns true, waits one
 * more second, then turns input on and builds its overlay; the final dialog's OK button, tapped
 * through the Gesture touch-up events, ends the tutorial.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Must sit on the same GameObject as GamePlay and HandAnim, because Start and the stage coroutines
/// fetch both with GetComponent on this object.
/// </summary>
public class HelpMatch4 : MonoBehaviour {
	
	/// <summary>
	/// Scratch reference reassigned to one board cell after another; each assignment is used right
	/// away, so its value between methods carries no meaning.
	/// </summary>
	private Transform block;
	/// <summary>
	/// Scratch reference to a cell's candy transform, reassigned like block and only read right
	/// after each assignment.
	/// </summary>
	private Transform candy;
	
	/// <summary>
	/// Holds only the most recently created mask; earlier masks are still reached as children of
	/// helpRoot when a stage is torn down.
	/// </summary>
	private GameObject maskBg;
	
	/// <summary>
	/// First cell of the demonstrated swap, passed to HandAnim as the first cell of the hand
	/// motion.
	/// </summary>
	private Transform block1;
	/// <summary>
	/// Second cell of the demonstrated swap, passed to HandAnim after block1.
	/// </summary>
	private Transform block2;
	
	/// <summary>
	/// Parent of every overlay object this class creates; clearing its children ends a stage and
	/// destroying it ends the whole tutorial.
	/// </summary>
	private GameObject helpRoot;
	
	/// <summary>
	/// Used both to turn touch positions into rays and, in Start5, to take the local y at which the
	/// final dialog is placed.
	/// </summary>
	private Camera boardCam;
	
	/// <summary>
	/// Supplies the board grid _BlockList, the input switches and the canBeSwiped test that each
	/// stage waits on.
	/// </summary>
	private GamePlay ccms;
	// Use this for initialization
	void Start ()
	{
		// Looked up by name; if no object is named Camera-Gameplay, Find returns null and the
		// GetComponent call throws.
		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		ccms = transform.GetComponent<GamePlay>();
		
		// A fresh root per run, offset by -0.3 in z under GamePlayRoot, so every overlay local z
		// below is measured from that offset.
		helpRoot = new GameObject("HelpMatch4");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0,0,-0.3f);
		
		// Dim overlay for the stage: alpha is forced to 0.6 while the prefab's RGB is kept, and
		// the added BoxCollider2D gives 2D raycasts something to hit.
		GameObject blackBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		// Overlay pieces are layered by local z inside helpRoot: masks at -5.5, this overlay at
		// -6, dialogs at -7.6 and the hand at -8.
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
		
		// Cells [3][1] and [3][2] are the pair the hand demonstrates; each is set to z -2 with its
		// candy at -2.5, apart from the rest of the board at 0, and gets a mask at its local x and
		// y.
		block1 = ccms._BlockList[3][1]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y, -2);
		
		
		candy = ccms._BlockList[3][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y, -5.5f);
		
		
		// The hand starts 0.25 below block1, mirrored with FlipX and turned -45 degrees about z.
		GameObject hand = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y - 0.25f, -8);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0,0,-45);
		
		block2= ccms._BlockList[3][2]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y, -2);
		
		candy = ccms._BlockList[3][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y, -5.5f);
		
		
		// [2][2], [4][2] and [5][2] are raised too: together with [3][2] they are four cells
		// sharing second index 2 over first indices 2 to 5, the run shown to the player.
		block = ccms._BlockList[2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		
		candy = ccms._BlockList[2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -5.5f);
		
		
		block = ccms._BlockList[4][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		
		candy = ccms._BlockList[4][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -5.5f);
		
		
		block = ccms._BlockList[5][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		
		candy = ccms._BlockList[5][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -5.5f);
		
		
		
		
        // The three raised cells outside the swap pair lose their colliders, so 2D raycasts no
        // longer hit them, while [3][1] and [3][2] keep theirs.
        block = ccms._BlockList[2][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[4][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[5][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
		
		// Neighbors of the swap pair outside the raised run, [3][0], [2][1], [3][3] and [4][1],
		// also lose colliders; finish1Start2 adds all seven back.
		block = ccms._BlockList[3][0]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][1]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
		block= ccms._BlockList[4][1]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
		
		
		
		// HelpBox1 is resized to 600 by 180 and placed low at y -2.2; its text and girl child are
		// then moved to fit that size.
		GameObject helpDialog1 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog1.transform.parent = helpRoot.transform;
		helpDialog1.transform.localPosition = new Vector3(0f,-2.2f,-7.6f);
		helpDialog1.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600,180);
		
		// LocaleText is added before SetLocaleTextID because that call is made on the newly added
		// component.
		TextMesh t1 = helpDialog1.transform.FindChild("HelpText").GetComponent<TextMesh>();
		t1.transform.localPosition = new Vector3(0.75f, t1.transform.localPosition.y, t1.transform.localPosition.z);
		t1.gameObject.AddComponent<LocaleText>();
		t1.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help21",4);
		t1.characterSize = 0.095f;
		
		Transform girl1 = helpDialog1.transform.FindChild("girl");
		girl1.localPosition = new Vector3(-2.4f, 0.27f, girl1.localPosition.z);
		
		// The four trailing numbers are passed to HandAnim unchanged; Start3 and Start4 pass their
		// own sets for their hands.
		gameObject.GetComponent<HandAnim>().StartHandAnim(block1, block2,hand, 0, -0.15f,-0.25f,-0.25f);
		
		
		// Input is switched on only after all the colliders above are gone, so the first playable
		// moment already has the restricted board.
		ccms.EnableGameInput();

	}
	
	
	/// <summary>
	/// Ends stage one: deletes all overlay children, returns the five raised cells and their
	/// candies to z 0, and gives each of the seven cells Start stripped a new 0.75 by 0.75
	/// BoxCollider2D.
	/// </summary>
	public void finish1Start2()
	{
		// Destroy takes effect at the end of the frame, so destroying children inside this loop
		// does not change the set being iterated.
		foreach(Transform child in helpRoot.transform)
		{
			Destroy(child.gameObject);
		}
		
		block = ccms._BlockList[3][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[3][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[3][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[3][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[4][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[4][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[5][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[5][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		
		// Each re-added collider gets the fixed size 0.75 by 0.75; [2][2], [4][2] and [5][2] are
		// included because Start stripped those as well.
		block = ccms._BlockList[3][0]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[3][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[2][1]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[2][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block= ccms._BlockList[4][1]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block= ccms._BlockList[4][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[5][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
				
		
		// Stage two is built only after the board settles; see Start2.
		StartCoroutine("Start2");
	}
	
	/// <summary>
	/// Stage two raises the single cell [5][2] under a hand prefab instead of a swap pair, and
	/// shows HelpBox2 with an example striped candy.
	/// </summary>
	IEnumerator Start2()
	{
		// Input stays off while the board is busy; canBeSwiped is polled once per frame through
		// yield return null.
		ccms.DisableGameInput();
		while(!ccms.canBeSwiped())
		{
			yield return null;
		}
		// Input is disabled again once the board is ready, and one more second passes before it
		// returns and the new overlay is built.
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1.0f);
		ccms.EnableGameInput();
		
		GameObject blackBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
		
		// Only [5][2] is raised this time; its four neighbors lose their colliders further down.
		block = ccms._BlockList[5][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		
		candy = ccms._BlockList[5][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		// This stage uses the HandAnim prefab rather than Hand, places it 0.25 left of the cell,
		// and does not call StartHandAnim, so no motion between two cells is set up here.
		GameObject hand = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block.localPosition.x-0.25f, block.localPosition.y, -8);		
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0,0,-45);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -5.5f);
		
		
		
		GameObject helpDialog2 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		helpDialog2.transform.parent = helpRoot.transform;
		// The cell's world y plus 2.4 is used as the dialog's local y under helpRoot, so the
		// dialog is placed relative to the cell's height.
		helpDialog2.transform.localPosition = new Vector3(0,block.transform.position.y+2.4f,-7.6f);
		helpDialog2.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(545,330);
		
		GameObject helptextObj = helpDialog2.transform.FindChild("HelpText").gameObject;
		TextMesh t1 = helptextObj.GetComponent<TextMesh>();
		
		Transform girl2 = helpDialog2.transform.FindChild("girl");
		girl2.gameObject.SetActive(false);
		
		t1.transform.localPosition = new Vector3(0.06f, -0.56f, t1.transform.localPosition.z);
		t1.gameObject.AddComponent<LocaleText>();
		t1.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help22",5);
		
		// For the EN locale only, HelpText is cloned into a second line with id help23; other
		// locales show help22 alone.
		if(LocaleManager.instance.currentLocale==LocaleManager.Locales.EN)
		{
			GameObject helptxtObj = (GameObject)GameObject.Instantiate(helptextObj) ;
			helptxtObj.transform.parent = helpDialog2.transform;
			TextMesh t2 = helptxtObj.GetComponent<TextMesh>();
			t2.transform.localPosition = new Vector3(0.43f, 0.85f, -0.02f);
			t2.gameObject.AddComponent<LocaleText>();
			t2.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help23",0);
			
		}
		
		// The line and circle children are switched on here; circle x is -1.76 for EN and 0 for
		// every other locale.
		GameObject line = helpDialog2.transform.FindChild("line").gameObject;
		line.SetActive(true);
		line.transform.localPosition = new Vector3(-0.02f, 0.22f, line.transform.localPosition.z);
		line.transform.localScale = new Vector3(0.8f, 1.0f, 1.0f);
		
		GameObject circle = helpDialog2.transform.FindChild("circle").gameObject;
		circle.SetActive(true);
		if(LocaleManager.instance.currentLocale==LocaleManager.Locales.EN)
			circle.transform.localPosition = new Vector3(-1.76f, 0.87f, circle.transform.localPosition.z);
		else	
			circle.transform.localPosition = new Vector3(0.0f, 0.87f, circle.transform.localPosition.z);
			
		// A Candy_1 prefab is used as a display icon by replacing its sprite with
		// Candy_6_Stripe_Side, placed at z -0.01 under the circle.
		GameObject Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_6_Stripe_Side");
		Candy.transform.parent = circle.transform;
		Candy.transform.localPosition = new Vector3(0, 0, -0.01f);
		
		// The four neighbors of [5][2] lose colliders; finish2Start3 restores exactly these four.
		block = ccms._BlockList[4][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[6][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[5][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[5][1]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

	}
	
	
	/// <summary>
	/// Ends stage two: clears the overlay, returns [5][2] and its candy to z 0, restores colliders
	/// on its four neighbors and starts the coroutine named Start5.
	/// </summary>
	public void finish2Start3()
	{
		foreach(Transform child in helpRoot.transform)
		{
			Destroy(child.gameObject);
		}
		
		block = ccms._BlockList[5][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[5][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[4][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
				
		block = ccms._BlockList[6][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[5][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[5][1]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
				
		
		StartCoroutine("Start5");
	}
	
	/// <summary>
	/// Swap stage on cells [7][5] and [6][5], with [6][4], [6][6] and [6][7] raised as well; with
	/// [6][5] those share first index 6 over second indices 4 to 7.
	/// </summary>
	IEnumerator Start3()
	{
		ccms.DisableGameInput();
		while(!ccms.canBeSwiped())
		{
			yield return null;
		}
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1.0f);
		ccms.EnableGameInput();
		
		GameObject blackBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
		
		GameObject helpDialog = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.33f,0f,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(560,180);
		
		TextMesh t1 = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		t1.transform.localPosition = new Vector3(0.43f, t1.transform.localPosition.y,t1.transform.localPosition.z);
		t1.gameObject.AddComponent<LocaleText>();
		t1.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help21",5);
		t1.characterSize = 0.09f;
		
		Transform girl3 = helpDialog.transform.FindChild("girl");
		girl3.localPosition = new Vector3(-2.67f, 0.28f, girl3.localPosition.z);
		
		tk2dSprite spriteGirl = girl3.gameObject.GetComponent<tk2dSprite>();
		
		block1 = ccms._BlockList[7][5]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y, -2);
		
		candy = ccms._BlockList[7][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y, -5.5f);
		
		
		// Here the hand is 0.25 right of block1, not flipped, and turned +45 degrees, the mirror
		// of the first stage's pose.
		GameObject hand = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x+0.25f, block1.localPosition.y, -8);
		hand.transform.eulerAngles = new Vector3(0,0,45);
		
		block2 = ccms._BlockList[6][5]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y, -2);
		
		candy = ccms._BlockList[6][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y, -5.5f);
		
		
		block = ccms._BlockList[6][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		
		candy = ccms._BlockList[6][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -5.5f);
		
		
		block = ccms._BlockList[6][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		
		candy = ccms._BlockList[6][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -5.5f);
		
		block = ccms._BlockList[6][7]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		
		candy = ccms._BlockList[6][7]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -5.5f);
		
		
		// Colliders come off the three extra raised cells and off [5][5], [7][4], [7][6] and
		// [8][5], which border the swap pair; finish3Start4 restores the same seven.
		block = ccms._BlockList[6][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[6][6]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[6][7]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        
        block = ccms._BlockList[5][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        
        block = ccms._BlockList[7][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[7][6]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        
        block = ccms._BlockList[8][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
		
		// Same call shape as in Start, with offsets suited to the right-side hand pose.
		gameObject.GetComponent<HandAnim>().StartHandAnim(block1, block2,hand,0.25f,0,0.25f,0.25f);
	}
	
	/// <summary>
	/// Ends the [7][5]/[6][5] stage: clears the overlay, returns those two and [6][4], [6][6],
	/// [6][7] to z 0, re-adds the seven colliders and starts Start4.
	/// </summary>
	public void finish3Start4()
	{
		foreach(Transform child in helpRoot.transform)
		{
			Destroy(child.gameObject);
		}
		
		block = ccms._BlockList[7][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[7][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[6][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[6][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[6][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[6][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[6][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[6][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[6][7]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[6][7]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[6][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
				
		block = ccms._BlockList[6][6]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[6][7]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[7][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[7][6]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[5][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[8][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
				
				
		StartCoroutine("Start4");
	}
	
	/// <summary>
	/// Same settle-then-wait start as Start2, then a swap stage on [4][5] and [3][5] with [5][5]
	/// and [6][5] raised; the four share second index 5 over first indices 3 to 6.
	/// </summary>
	IEnumerator Start4()
	{
		ccms.DisableGameInput();
		while(!ccms.canBeSwiped())
		{
			yield return null;
		}
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1.0f);
		ccms.EnableGameInput();
		
		GameObject blackBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);

		GameObject helpDialog = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.18f,2.15f,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(580,180);
		
		TextMesh t1 = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		t1.transform.localPosition = new Vector3(0.5f, t1.transform.localPosition.y,t1.transform.localPosition.z);
		t1.gameObject.AddComponent<LocaleText>();
		t1.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help24",5);
		t1.characterSize = 0.095f;
		
		Transform girl4 = helpDialog.transform.FindChild("girl");
		girl4.localPosition = new Vector3(-2.6f, 0.27f, girl4.localPosition.z);
		
		block1 = ccms._BlockList[4][5]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y, -2);
		
		candy = ccms._BlockList[4][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y, -5.5f);
		
		
		GameObject hand = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x+0.25f, block1.localPosition.y, -8);
		hand.transform.eulerAngles = new Vector3(0,0,45);
		
		block2 = ccms._BlockList[3][5]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y, -2);
		
		candy = ccms._BlockList[3][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y, -5.5f);
		
		
		block = ccms._BlockList[5][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		
		candy = ccms._BlockList[5][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -5.5f);
		
		
		block = ccms._BlockList[6][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -2);
		
		candy = ccms._BlockList[6][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -5.5f);
		
		// Stripped: the two extra raised cells plus [4][4], [4][6], [3][4], [3][6] and [2][5],
		// each next to the swap pair; finish4Start5 restores these seven.
		block = ccms._BlockList[5][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[6][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        
        block = ccms._BlockList[4][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[4][6]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        
        block = ccms._BlockList[3][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[3][6]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        
        block = ccms._BlockList[2][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
		
		// Same hand pose as Start3, but the last offset is -0.25 instead of 0.25.
		gameObject.GetComponent<HandAnim>().StartHandAnim(block1, block2,hand,0.25f,0,0.25f,-0.25f);
	}
	
	/// <summary>
	/// Ends the [4][5]/[3][5] stage the same way and starts the final stage, Start5.
	/// </summary>
	public void finish4Start5()
	{
		foreach(Transform child in helpRoot.transform)
		{
			Destroy(child.gameObject);
		}
		
		block = ccms._BlockList[4][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[4][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[3][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[3][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[5][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[5][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[6][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -0);
		candy = ccms._BlockList[6][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -0);
		
		block = ccms._BlockList[5][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
				
		block = ccms._BlockList[6][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[4][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[4][6]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[3][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[3][6]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[2][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
				
		
		StartCoroutine("Start5");
	}
	
	/// <summary>
	/// Final stage: after the usual settle and one-second wait, shows a large HelpBox with two
	/// example lines and an OK button; no cells are raised and no colliders change, so
	/// finishThisHelp has nothing on the board to undo.
	/// </summary>
	IEnumerator Start5()
	{
		ccms.DisableGameInput();
		while(!ccms.canBeSwiped())
		{
			yield return null;
		}
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1.0f);
		ccms.EnableGameInput();
		
		GameObject blackBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
		
		
		// The helpBox flags are set before parenting; this dialog is 600 by 785 with a landscape
		// scale of 0.8 in x and y.
		GameObject helpDialog = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.GetComponent<helpBox>().LandscapeScale = new Vector3(0.8f,0.8f,1.0f);
		helpDialog.GetComponent<helpBox>().OverwriteAniamtions = true;
		helpDialog.GetComponent<helpBox>().UpdatePosition = true;
		helpDialog.transform.parent = helpRoot.transform;
		// The y comes from the board camera's local y, so the dialog's height follows where that
		// camera sits.
		helpDialog.transform.localPosition = new Vector3(0f,boardCam.transform.localPosition.y,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600,785);
		
		GameObject helptextObj = helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh t1 = helptextObj.GetComponent<TextMesh>();
		t1.transform.localPosition = new Vector3(0, 2.5f,t1.transform.localPosition.z);
		t1.gameObject.AddComponent<LocaleText>();
		t1.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help25",5.5f);
		// The text is moved again after SetLocaleTextID, so its final local y is 2.7, not the 2.5
		// set before.
		t1.transform.localPosition = new Vector3(0, 2.7f,t1.transform.localPosition.z);
		
		// OrientaionScaleChanges is optional on the prefab; the implicit bool test on the Unity
		// component skips the flag when it is absent.
		if(helpDialog.GetComponent<OrientaionScaleChanges>())
		{
			helpDialog.GetComponent<OrientaionScaleChanges>().UpdateScale = true;
		}

	
		
		Transform girl5 = helpDialog.transform.FindChild("girl");
		girl5.gameObject.SetActive(false);
		
		// patti holds a horizontal example row; pattiCut and patti2, a rotated copy of patti, hold
		// the second example.
		GameObject patti = helpDialog.transform.FindChild("patti").gameObject;
		patti.SetActive(true);
		patti.transform.localPosition = new Vector3(0,1.0f,-0.01f);
		
		GameObject pattiCut = helpDialog.transform.FindChild("patti-cut").gameObject;
		pattiCut.SetActive(true);
		pattiCut.transform.localPosition = new Vector3(-0.05f, -1.19f, pattiCut.transform.localPosition.z);
		
		// Cloned before this method adds any candies to patti; it is resized to 300 by 100 and
		// turned 90 degrees about z.
		GameObject patti2 = (GameObject)GameObject.Instantiate(patti);
		patti2.transform.parent = helpDialog.transform;
		patti2.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(300,100);
		patti2.transform.localEulerAngles = new Vector3(0,0,90);
		patti2.transform.localPosition = new Vector3(-0.5f,-1.19f, -0.01f);
		
		// Four Candy_6 icons at x -2.0, -1.2, -0.4 and 0.4, 0.8 apart; the equal sign at 1.2 and
		// the striped result at 2.0 keep the same spacing.
		GameObject Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		Candy.transform.parent = patti.transform;
		Candy.transform.localPosition = new Vector3(-2.0f,0,-0.01f);
		
		Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		Candy.transform.parent = patti.transform;
		Candy.transform.localPosition = new Vector3(-1.2f,0,-0.01f);
		
		Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		Candy.transform.parent = patti.transform;
		Candy.transform.localPosition = new Vector3(-0.4f,0,-0.01f);
		
		Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		Candy.transform.parent = patti.transform;
		Candy.transform.localPosition = new Vector3(0.4f,0,-0.01f);
		
		// The equal child is moved from helpDialog under patti; equal2 is later cloned from it.
		GameObject equal = helpDialog.transform.FindChild("equal").gameObject;
		equal.SetActive(true);
		equal.transform.parent = patti.transform;
		equal.transform.localPosition = new Vector3(1.2f,0,-0.01f);
		
		// Result icon: a Candy_1 prefab with its sprite replaced by Candy_6_Stripe_Up.
		Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_6_Stripe_Up");
		Candy.transform.parent = patti.transform;
		Candy.transform.localPosition = new Vector3(2.0f,0,-0.01f);
		
		//Patti2
		
		Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		// Four Candy_5 icons at 1.1, 0.35, -0.35 and -1.1, 0.75 apart; because patti2 is turned 90
		// degrees, this row runs along the dialog's y.
		Candy.transform.parent = patti2.transform;
		Candy.transform.localPosition = new Vector3(1.1f,0,-0.01f);
		
		Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		Candy.transform.parent = patti2.transform;
		Candy.transform.localPosition = new Vector3(.35f,0,-0.01f);
		
		Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		Candy.transform.parent = patti2.transform;
		Candy.transform.localPosition = new Vector3(-.35f,0,-0.01f);
		
		Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		Candy.transform.parent = patti2.transform;
		Candy.transform.localPosition = new Vector3(-1.1f,0,-0.01f);
		
		// A cloned equal sign at x 0.3 and a Candy_5_Stripe_Side icon at 1.0 go under pattiCut to
		// show the second result.
		GameObject equal2 = (GameObject)GameObject.Instantiate(equal);
		equal2.transform.parent = pattiCut.transform;
		equal2.transform.localPosition = new Vector3(0.3f,0,-0.01f);
		
		Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_5_Stripe_Side");
		Candy.transform.parent = pattiCut.transform;
		Candy.transform.localPosition = new Vector3(1.0f,0,-0.01f);
		
		// Its GameObject name becomes btnPurple(Clone), the exact name OnTouchUpEvent matches; its
		// btnTxt child gets a LocaleText with id ok.
		GameObject okBtn = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		okBtn.transform.parent = helpDialog.transform;
		okBtn.transform.localPosition = new Vector3(0,-3.3f,-8);
		
		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>();
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok",0);
		
		// Starts at zero scale in x and y; the first tween scales to 0 over 1 second, so it acts
		// only as a delay before its oncomplete calls EnableOkBtn on this object with the button
		// as parameter.
		okBtn.transform.localScale = new Vector3(0,0,okBtn.transform.localScale.z);
		iTween.ScaleTo(okBtn, iTween.Hash( "x", 0, "y", 0, "time", 1f,"ignoretimescale", true, "oncomplete", "EnableOkBtn",
		                                   "oncompletetarget", gameObject, "oncompleteparams",okBtn));
		
	}
	
	/// <summary>
	/// Grows the button to full scale in 0.4 seconds, also ignoring time scale, so the OK button
	/// appears about 1.4 seconds after the dialog is built.
	/// </summary>
	void EnableOkBtn(GameObject okBtn)
	{
		iTween.ScaleTo(okBtn, iTween.Hash( "x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
	}
	
	/// <summary>
	/// Touch-up and mouse-button-up events both go to OnTouchUpEvent while the component is
	/// enabled; OnDisable removes the same handlers, which also runs when finishThisHelp destroys
	/// the component.
	/// </summary>
	void OnEnable()
	{
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
	}
	
	void OnDisable()
	{
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}
	
	/// <summary>
	/// Runs on every touch or mouse release at any stage, but only acts on a hit on the final
	/// stage's OK button.
	/// </summary>
	void OnTouchUpEvent(Vector2 pos)
	{
		Ray ray = boardCam.ScreenPointToRay(pos);
		// Casts from the camera ray's origin along its direction for 10 units, against layer 8
		// only (mask 1 << 8 = 256).
		RaycastHit2D hitInfo = Physics2D.Raycast(ray.origin, ray.direction, 10, 1 << 8);
		
		if(hitInfo.collider != null)
		{
			// Matched by name: Instantiate names copies of the btnPurple prefab btnPurple(Clone),
			// so a renamed button would not be recognized.
			string sMatch = hitInfo.transform.name;
			if(sMatch.Equals("btnPurple(Clone)"))
			{
				// isTouchAvailable blocks repeated taps; touch is then disabled for 0.6 seconds,
				// longer than the 0.5-second Invoke delay below.
				if(GameController.instance.isTouchAvailable())
				{	
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(hitInfo.transform,true);
					
					// Resets the stage counter on GamePlay before the overlay is removed.
					ccms.helpMatch4Stage = 0;
					Invoke("finishThisHelp",0.5f);
				}
			}
		}
	}

	/// <summary>
	/// Destroying helpRoot removes every remaining overlay object with it; destroying this
	/// component unhooks its gesture handlers through OnDisable.
	/// </summary>
	public void finishThisHelp()
	{
		Destroy(helpRoot);	
		Destroy(transform.GetComponent<HelpMatch4>());
	}
}
