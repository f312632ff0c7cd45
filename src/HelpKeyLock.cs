/*
 * Runs a two-step guided tutorial on the board owned by the GamePlay component on the same object.
 * Start builds a dimmed overlay under a new helpRoot object. It raises the highlighted cells
 * toward the camera, puts masks over them, removes colliders from nearby cells and starts a hand
 * animation between two of the cells. finish1Start2 restores the first step's cells and starts
 * Start2, which waits until the board can be swiped and then builds the second step the same way.
 * finish2End restores that step and starts clearAll, which destroys the overlay and this
 * component. Start2 relies on the HandAnim component that Start adds, so the order is Start,
 * finish1Start2, Start2, finish2End, clearAll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelpKeyLock : MonoBehaviour
{
	/// <summary>
	/// Scratch reference reused for each cell being raised, restored or having its collider
	/// changed; it only holds the last one touched.
	/// </summary>
	private Transform block;
	/// <summary>
	/// Scratch reference to the candy of the cell just handled; it is set to each cell's candy in
	/// turn.
	/// </summary>
	private Transform candy;
	/// <summary>
	/// Holds only the most recently created mask; every mask is also parented to helpRoot, and that
	/// is how they are destroyed.
	/// </summary>
	private GameObject maskBg;

	/// <summary>
	/// Parent of every overlay object made here, so clearing its children or destroying it removes
	/// a whole step at once.
	/// </summary>
	GameObject helpRoot;
	GamePlay ccms;
	/// <summary>
	/// block1 and block2 hold the two cells the hand animation moves between in the current step.
	/// </summary>
	private Transform block1;
	private Transform block2;
	void Start()
	{	
		// The board grid _BlockList is read through this GamePlay reference, so HelpKeyLock must
		// sit on the same GameObject as GamePlay.
		ccms = transform.GetComponent<GamePlay> ();
		//help dialog;
		helpRoot = new GameObject ("HelpKeyLock");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		// The z of -0.3 on helpRoot shifts the whole overlay; each child's z below is relative to
		// it.
		helpRoot.transform.localPosition = new Vector3 (0, 0, -0.3f);

		// The backdrop gets the fixed name "blackbg" and a BoxCollider2D so it can take hit tests
		// over the board. Its alpha is set to 0.6 so the board stays visible but dimmed.
		GameObject blackBg = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.name = "blackbg";
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D> ();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer> ();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, .6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

		// Each highlighted cell follows one pattern. The block goes to z -2 and its candy to -2.5,
		// set against the backdrop's -6 and the hand's -8, and a mask is placed at z -5.5 over the
		// block's x and y. finish1Start2 later puts these same cells back to z 0.
		block1 = ccms._BlockList [1] [1]._Block;
		block1.localPosition = new Vector3 (block1.localPosition.x, block1.localPosition.y, -2f);
		candy = ccms._BlockList[1][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2f - 0.5f);

		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f - 3.5f);

		// The hand sits 0.25 to the left of block1, mirrored with FlipX and tilted -45 degrees;
		// its start and end points come from the HandAnim call at the end of Start.
		GameObject hand = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3 (block1.localPosition.x - .25f, block1.localPosition.y, -8);
		hand.GetComponent<tk2dSprite> ().FlipX = true;
		hand.transform.eulerAngles = new Vector3 (0, 0, -45);
		
		block2 = ccms._BlockList [2] [1]._Block;
		block2.localPosition = new Vector3 (block2.localPosition.x, block2.localPosition.y, -2);
		candy = ccms._BlockList [2] [1]._Candy.transform;
		candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2f - 0.5f);
		
		maskBg = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3 (block2.localPosition.x, block2.localPosition.y, -2f - 3.5f);
		
		block = ccms._BlockList [2] [0]._Block;
		block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, -2);
		candy = ccms._BlockList [2] [0]._Candy.transform;
		candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2f - 0.5f);
		
		maskBg = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, -2f - 3.5f);
		
		block = ccms._BlockList [2] [2]._Block;
		block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, -2);
		candy = ccms._BlockList [2] [2]._Candy.transform;
		candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2f - 0.5f);
		
		maskBg = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, -2f - 3.5f);
		
		// Colliders are removed from [2][0], [2][2], [1][0], [0][1], [1][2] and [3][1]. These are
		// exactly the cells next to the pair [1][1] and [2][1] other than each other: [1][1]
		// touches [0][1], [1][0] and [1][2], and [2][1] touches [3][1], [2][0] and [2][2].
		// finish1Start2 must re-add a collider to each of these same six cells.
		block = ccms._BlockList [2] [0]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList [2] [2]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList [1] [0]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList [0] [1]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList [1] [2]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList [3] [1]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());

		// The dialog is a sliced sprite resized to 600 by 300, placed below the board centre at y
		// -1.75 and at z -7.6, between the backdrop and the hand.
		GameObject helpDialog = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox3"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0, -1.75f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600, 300);
		
		GameObject HelpTextObj = helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh helpText = HelpTextObj.GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3 (0f, -.62f, helpText.transform.localPosition.z);
		// LocaleText takes the text ID "helpLK4" and the number 6; what the number does lives in
		// LocaleText.
		helpText.gameObject.AddComponent<LocaleText> ();
		helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("helpLK4", 6f);
		helpText.characterSize = .095f;

		// Only in the EN locale is a second line cloned from HelpTextObj, placed at y 0.72 above
		// the main text, and given the ID "helpLK1".
		if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
			GameObject Helper2 = GameObject.Instantiate (HelpTextObj);
			Helper2.transform.parent = helpDialog.transform;
			TextMesh helpText2 = Helper2.GetComponent<TextMesh> ();
			helpText2.transform.localPosition = new Vector3 (0, .72f, -0.02f);
			helpText2.gameObject.AddComponent<LocaleText>();
			helpText2.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpLK1", 0);
		}
		
		// The dialog prefab's "girl" child is hidden for this step but moved and shown in Start2's
		// dialog.
		Transform GirlObj = helpDialog.transform.FindChild("girl");
		GirlObj.gameObject.SetActive(false);

		GameObject line = helpDialog.transform.FindChild ("line").gameObject;
		line.SetActive(true);
		line.transform.localPosition = new Vector3(0, .14f, line.transform.localPosition.z);
		line.transform.localScale = new Vector3(.8f,1f,1f);

		// The "circleTwince" child is shown as an icon area; it sits at x -2.02 in EN, leaving
		// room for the extra line, and is centred at x 0 otherwise.
		GameObject keep = helpDialog.transform.FindChild ("circleTwince").gameObject;
		keep.SetActive (true);
		if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
			keep.transform.localPosition = new Vector3 (-2.02f, .66f, keep.transform.localPosition.z);
		} else {
			keep.transform.localPosition = new Vector3 (0f, .66f, keep.transform.localPosition.z);
		}


		// Two Candy_1 copies are switched to the "Candy_6_lock" and "Candy_6_key" sprites and set
		// diagonally inside that icon, 0.3 right and 0.3 left of centre, at 0.8 scale.
		GameObject candy5 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		tk2dSprite c5s = candy5.GetComponent<tk2dSprite> ();
		c5s.spriteId = c5s.GetSpriteIdByName ("Candy_6_lock");
		candy5.transform.parent = keep.transform;
		candy5.transform.localPosition = new Vector3 (0.3f, 0.1f, -0.01f);
		candy5.transform.localScale = new Vector3 (.8f, .8f, 1f);
		
		candy5 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		c5s = candy5.GetComponent<tk2dSprite> ();
		c5s.spriteId = c5s.GetSpriteIdByName ("Candy_6_key");
		candy5.transform.parent = keep.transform;
		candy5.transform.localPosition = new Vector3 (-0.3f, -0.1f, -0.01f);
		candy5.transform.localScale = new Vector3 (.8f, .8f, 1f);

		// HandAnim is added here and only looked up in Start2, so Start2 fails if it runs before
		// Start. Input is enabled once the overlay exists.
		gameObject.AddComponent<HandAnim> ().StartHandAnim (block1, block2, hand, -.25f, 0f, -.25f, -0.25f);
		ccms.EnableGameInput ();
	}

	/// <summary>
	/// Ends the first step and starts the second. Children of helpRoot are destroyed unless their
	/// name is "keep" or "blackbg"; the backdrop is kept for now. The same four cells are returned
	/// to z 0, and the six cells stripped in Start get a 0.75 by 0.75 BoxCollider2D again.
	/// </summary>
	public void finish1Start2()
	{
		foreach(Transform child in helpRoot.transform)
		{
			if(!child.name.Equals("keep") && !child.name.Equals("blackbg"))
				Destroy(child.gameObject);
		}
		
		block = ccms._BlockList[1][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[1][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		
		block = ccms._BlockList[2][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[2][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[2][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[2][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[1][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[0][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[1][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[3][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		// The coroutine is started by its string name, so renaming Start2 without changing this
		// string stops the second step silently.
		StartCoroutine ("Start2");
	}

	/// <summary>
	/// Builds the second step: the same overlay pattern as Start, on cells [7][5], [8][5], [8][4]
	/// and [8][3].
	/// </summary>
	IEnumerator Start2()
	{
		// A zero-second wait resumes on a later frame. By then the Destroy calls from
		// finish1Start2 have taken effect, and the loop below then removes every remaining child,
		// including the kept backdrop.
		yield return new WaitForSeconds(0);
		foreach(Transform child in helpRoot.transform)
		{
			Destroy(child.gameObject);
		}

		// canBeSwiped is polled once per frame, so the step waits however long the board takes.
		// Input is then off for one second before the new overlay appears.
		while(!ccms.canBeSwiped()){yield return null;}
		ccms.DisableGameInput();	
		yield return new WaitForSeconds(1f);

		ccms.EnableGameInput ();


		// This dialog is a different prefab, sized 580 by 180 and placed above centre at y 1.5.
		// Its "girl" child stays visible at x -2.75, and the text moves to x 0.5 so the two do not
		// overlap.
		GameObject helpDialog = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3 (.23f, 1.5f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite> ().dimensions = new Vector2 (580, 180);

		TextMesh helpText = helpDialog.transform.FindChild ("HelpText").GetComponent<TextMesh> ();
		helpText.gameObject.AddComponent<LocaleText> ();
		helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("helpLK3", 5.5f);
		Transform GirlObj = helpDialog.transform.FindChild("girl");
		GirlObj.localPosition = new Vector3 (-2.75f, .3f, GirlObj.localPosition.z);

		helpText.transform.localPosition = new Vector3 (.5f, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
		helpText.characterSize = .09f;



		// A fresh backdrop is built here because the one kept by finish1Start2 was destroyed
		// above; it uses the same name, collider and 0.6 alpha.
		GameObject blackBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.name = "blackbg";
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D> ();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer> ();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, .6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);


		// [7][5] and [8][5] become block1 and block2, the pair the hand animation moves between in
		// this step.
		block1 = ccms._BlockList[7][5]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
		candy = ccms._BlockList[7][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		
		GameObject hand = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3 (block1.localPosition.x - .25f, block1.localPosition.y, -8);
		hand.GetComponent<tk2dSprite> ().FlipX = true;
		hand.transform.eulerAngles = new Vector3 (0, 0, -45);
		
		block2 = ccms._BlockList[8][5]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2);
		candy = ccms._BlockList[8][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
		
		block = ccms._BlockList[8][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = ccms._BlockList[8][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		block = ccms._BlockList[8][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = ccms._BlockList[8][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		// Colliders go from [8][4], [8][3], [7][4], [7][6] and [6][5]. finish2End must re-add a
		// collider to each of these same five cells.
		block = ccms._BlockList[8][4]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[8][3]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[7][4]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[7][6]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[6][5]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());

		// This reuses the HandAnim component Start added, with the same hand offsets as the first
		// step.
		gameObject.GetComponent<HandAnim> ().StartHandAnim (block1, block2, hand, -.25f, 0, -.25f, -.25f);
	}

	/// <summary>
	/// Ends the second step. Overlay children are destroyed except those named "keep" or "blackbg".
	/// The four raised cells return to z 0, and the five stripped cells get their 0.75 by 0.75
	/// colliders back before clearAll is started by name.
	/// </summary>
	public void finish2End()
	{
		foreach(Transform child in helpRoot.transform)
		{
			if(!child.name.Equals("keep") && !child.name.Equals("blackbg"))
				Destroy(child.gameObject);
		}
		
		block = ccms._BlockList[7][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[7][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		
		block = ccms._BlockList[8][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[8][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[8][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[8][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[8][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[8][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[8][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[8][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[7][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[7][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[6][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		StartCoroutine ("clearAll");
	}

	/// <summary>
	/// After one frame's delay it destroys helpRoot with everything still under it, including the
	/// backdrop, and then removes this HelpKeyLock component from the object.
	/// </summary>
	IEnumerator clearAll()
	{
		yield return new WaitForSeconds(0);
		GameObject.Destroy (helpRoot);
		GameObject.Destroy (transform.GetComponent<HelpKeyLock> ());
	}
}
