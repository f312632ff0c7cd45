/*
 * Runs a multi-step tutorial overlay on the match board held by the GamePlay component on this
 * same object. Each swipe step dims the board, lifts a few cells and their candies off z 0, and
 * places mask pieces and a pointing hand over them. It also shows a localized dialog and strips
 * BoxCollider2D from neighbouring cells so those cells cannot be swiped. A public finish method
 * undoes a step's z offsets and colliders, then starts the next coroutine by name: finish1Start2
 * starts Start2, finish2Start3 starts Start2_5, finish2_5Start3 starts Start3, finish3Start4
 * starts Start3_5 and finish3_5Start4 starts Start4. The Start2_5, Start3_5 and Start4 dialogs
 * freeze Time.timeScale and advance only through an OK button, which OnTouchUpEvent detects by
 * raycast and routes on GamePlay's helpRainbowMatchStage. Every overlay object hangs under
 * helpRoot, so clearing its children ends a step and destroying it ends the tutorial.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class HelpRainbowMatch : MonoBehaviour
{
	/// <summary>
	/// Scratch reference reused for whichever cell is being raised, lowered or stripped of its
	/// collider; it carries no meaning from one statement group to the next.
	/// </summary>
	private Transform block;
	/// <summary>
	/// Scratch reference to the candy transform currently being moved in z; only the last one
	/// assigned is held.
	/// </summary>
	private Transform candy;
	/// <summary>
	/// Holds only the most recently created mask; the earlier masks are reached through helpRoot
	/// when its children are destroyed.
	/// </summary>
	private GameObject maskBg;
	/// <summary>
	/// Parent of every overlay object this component creates; finish methods destroy its children
	/// and finishThisHelp destroys it.
	/// </summary>
	private GameObject helpRoot;
    /// <summary>
    /// GamePlay on this same GameObject; it supplies _BlockList, the input toggles, canBeSwiped and
    /// helpRainbowMatchStage.
    /// </summary>
    GamePlay ccms;
    /// <summary>
    /// The two cells of the swap being shown, handed to HandAnim; the dialog-only steps reuse
    /// block1 for the single cell the bouncing hand points at.
    /// </summary>
    Transform block1;
    Transform block2;
    /// <summary>
    /// Turns touch positions into rays in OnTouchUpEvent.
    /// </summary>
    Camera boardCam;

	// Use this for initialization
	void Start () 
	{
        // The camera is found by name once; if no object called Camera-Gameplay exists,
        // GameObject.Find returns null and the GetComponent call here throws.
        boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		ccms = gameObject.transform.GetComponent<GamePlay> ();
		// helpRoot sits under GamePlayRoot at z -0.3, and every dim, mask, hand, dialog and button
		// of every step is parented to it.
		helpRoot = new GameObject ("HelpOnFire");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3 (0, 0, -0.3f);
		// The dim backdrop keeps the prefab's RGB and only changes alpha to 0.6; its z of -6 puts
		// it between the masks at -5.5 and the dialog at -7.6 in the overlay's ordering.
		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;

		// A BoxCollider2D added to an object with a SpriteRenderer is fitted by Unity to the
		// sprite's bounds, so the collider spans the dimmed area.
		blackBg.AddComponent<BoxCollider2D> ();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer> ();
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

        // Cells [1][4] and [1][3] share the first index and differ by one in the second; they are
        // the pair this step shows. Each block goes to z -2 and its candy to z -2.5 with x and y
        // unchanged, and finish1Start2 must return both to 0.
        block1 = ccms._BlockList[1][4]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
        candy = ccms._BlockList[1][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		//----mask background of the first candy---
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
        // The mask copies the x and y of its cell's block, so it lines up with that cell, at z
        // -5.5 in helpRoot's space.
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		//block
        block2 = ccms._BlockList[1][3]._Block;
        block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2f);
        candy = ccms._BlockList[1][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		//----mask background of the second candy---
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);

		//----Hand----
		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
        hand.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y - 0.25f, -8f);
		hand.transform.eulerAngles = new Vector3 (0, 0, 45);

		//----Make other candies unswipeable---
		block = ccms._BlockList[3][2]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[4][3]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][3]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][4]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[4][4]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][5]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
        
		// HelpBox1 is resized through its tk2dSlicedSprite to 550 by 230 and placed at y -2. Its
		// HelpText child gets a LocaleText, and SetLocaleTextID receives the id helpOF1 and the
		// value 5.
		GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0, -2f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(550f,230f);
		TextMesh helpText = helpDialog.transform.FindChild ("HelpText").GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpOF1", 5);
        

		// HandAnim is added here and only fetched with GetComponent in later steps, so Start must
		// have run before any of them. The call passes block2 first, then block1, the hand and
		// four offsets for HandAnim.
		gameObject.AddComponent<HandAnim> ().StartHandAnim (block2, block1, hand, 0, -0.25f, 0.25f, -0.25f);

		// Input is switched on only after the neighbouring colliders are gone.
		ccms.EnableGameInput();
	}
	
		/// <summary>
		/// Ends the first swipe step: clears the overlay, lowers both raised cells and their
		/// candies back to z 0, and rebuilds the six colliders. Destroy defers removal to the end
		/// of the frame, so the loop over helpRoot's children is not disturbed by its own calls.
		/// </summary>
		public void finish1Start2()
		{
			foreach (Transform child in helpRoot.transform) {
				GameObject.Destroy(child.gameObject);
			}
        // Candies are read from _BlockList again rather than from the candy field, which only
        // holds the last one raised; both pair cells are lowered by cell, so whichever candy now
        // sits in each is reset.
        block = ccms._BlockList[1][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[1][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[1][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[1][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        // A destroyed collider cannot be brought back, so each cell gets a new BoxCollider2D with
        // a fixed size of 0.75 by 0.75 in local units.
        block = ccms._BlockList[2][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
        block = ccms._BlockList[2][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[4][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[3][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[3][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[4][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        // The coroutine is started by method name, so renaming Start2 breaks this call without a
        // compile error.
        StartCoroutine("Start2");
		}

		/// <summary>
		/// Builds the second swipe step once the board has settled. Cells [5][6] and [6][6] form
		/// the pair; [6][5] and [6][7] on either side of [6][6] are raised and masked too, but they
		/// lose their colliders with four other cells.
		/// </summary>
		IEnumerator Start2()
		{
		//wait until gameboard is refreshed
			ccms.DisableGameInput();
		// canBeSwiped is polled once per frame; if it never returns true, the step never appears
		// and the coroutine keeps running.
		while (!ccms.canBeSwiped())
			{
				yield return null;
			}
		// Input is disabled again after the board settles. The 1-second WaitForSeconds runs on
		// scaled time, so it depends on Time.timeScale not being 0 at this point.
		ccms.DisableGameInput();
		//wait until the candies fall down
		yield return new WaitForSeconds(1);
		// Input comes back on before time is frozen, so the pair can be swiped while the overlay
		// is up.
		ccms.EnableGameInput ();
		//------stop time------
		Time.timeScale = 0;
		// This is the same dim backdrop as in Start, with alpha 0.6, a fitted collider and z -6.
		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		
		blackBg.AddComponent<BoxCollider2D> ();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer> ();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

        // block1 is the upper cell of the pair in the first index; it and its candy are raised
        // like the first step's pair.
        block1 = ccms._BlockList[5][6]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
        candy = ccms._BlockList[5][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);

		// This hand sits 0.25 left of block1, is turned -45 degrees and is mirrored with FlipX,
		// unlike the first step's hand.
		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
        hand.transform.localPosition = new Vector3(block1.localPosition.x - 0.25f, block1.localPosition.y, -8f);
		hand.transform.eulerAngles = new Vector3 (0, 0, -45);
		hand.GetComponent<tk2dSprite> ().FlipX = true;

        block2 = ccms._BlockList[6][6]._Block;
        block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2f);
        candy = ccms._BlockList[6][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		//----mask bg block2---
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);

        // [6][5] is raised and masked beside block2, and [6][7] is handled the same way right
        // after; both are reset in finish2Start3.
        block = ccms._BlockList[6][5]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
        candy = ccms._BlockList[6][5]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		//----mask bg block3---
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
        block = ccms._BlockList[6][7]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
        candy = ccms._BlockList[6][7]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		//----mask bg block4---
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

		//----unable candy swipe other than focus----
		block = ccms._BlockList [6] [5]._Block;
		Destroy (block.GetComponent<BoxCollider2D> ());
		block = ccms._BlockList [6] [7]._Block;
		Destroy (block.GetComponent<BoxCollider2D> ());
		block = ccms._BlockList[7][6]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[5][5]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[4][6]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[5][7]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		// The dialog sits at y 0.6 with the same 550 by 230 size and text id helpOF2.
		helpDialog.transform.localPosition = new Vector3 (0, 0.6f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(550f,230f);
		TextMesh helpText = helpDialog.transform.FindChild ("HelpText").GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpOF2", 5);
   
		
		// The HandAnim that Start attached is reused; this time block1 is passed before block2.
		gameObject.GetComponent<HandAnim> ().StartHandAnim (block1, block2, hand, -0.25f,0, -0.25f, -0.25f);
		}

		/// <summary>
		/// Undoes the second swipe step: the four raised cells and their candies go back to z 0,
		/// the six colliders are rebuilt, and Start2_5 begins.
		/// </summary>
		public void finish2Start3()
		{
			foreach (Transform child in helpRoot.transform) {
				GameObject.Destroy(child.gameObject);
			}
        block = ccms._BlockList[5][6]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[5][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[6][6]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[6][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[6][5]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[6][5]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[6][7]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[6][7]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[6][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[6][7]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[7][6]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[5][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[4][6]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[5][7]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

		
		// Start2_5 is a dialog step with an OK button, not a swipe step.
		StartCoroutine ("Start2_5");
		}



		/// <summary>
		/// Shows an explanation step: only cell [6][6] is raised and masked, a hand above it bobs
		/// vertically, and a dialog with an OK button appears. Input stays off and time stays
		/// frozen until OnTouchUpEvent handles the OK press, which for this step expects
		/// helpRainbowMatchStage 3.
		/// </summary>
		IEnumerator Start2_5()
		{
		//wait until gameboard is refreshed
		ccms.DisableGameInput();
		// As in Start2, this waits each frame until canBeSwiped returns true.
		while (!ccms.canBeSwiped())
		{
			yield return null;
		}
		ccms.DisableGameInput();
		// Unlike Start2, input is not turned back on after the wait, so the OK button is the only
		// thing that moves the tutorial on.
		yield return new WaitForSeconds(1);
		//------stop time------
		Time.timeScale = 0;
		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		
		blackBg.AddComponent<BoxCollider2D> ();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer> ();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

        block1 = ccms._BlockList[6][6]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
        candy = ccms._BlockList[6][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		
		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
        // The hand sits 0.5 above the cell and is turned 180 degrees; no colliders are removed in
        // this step.
        hand.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y + 0.5f, -8f);
        hand.transform.eulerAngles = new Vector3(0, 0, 180);
	
		GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3 (0, 2f, -7.6f);
		// A wider, shorter box of 600 by 160 at y 2, with text id hrm and the value 5.5.
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600f,160f);
		TextMesh helpText = helpDialog.transform.FindChild ("HelpText").GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("hrm", 5.5f);
			
		// After Instantiate the button's name is btnPurple(Clone), the exact name OnTouchUpEvent
		// compares against.
		GameObject okBtn = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/btnPurple"));
		okBtn.transform.parent = helpRoot.transform;
		okBtn.transform.localPosition = new Vector3 (0, 0.5f, -8f);
		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
        okBtnTxt.gameObject.AddComponent<LocaleText>();
        okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok");

        // iTween ping-pongs the hand on y toward block1's localPosition.y + 1.5, each leg 0.5 s at
        // linear ease; ignoretimescale keeps it moving while Time.timeScale is 0.
        iTween.MoveTo(hand, iTween.Hash("y", block1.transform.localPosition.y+1.5f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "ignoretimescale", true));
			
		}
	
	/// <summary>
	/// Runs through Invoke from the OK handler after 0.5 s. It clears the overlay, lowers [6][6]
	/// and its candy to z 0, and starts Start3; Start2_5 removed no collider, so none is rebuilt.
	/// </summary>
	public void finish2_5Start3()
	{
		foreach (Transform child in helpRoot.transform) {
			GameObject.Destroy(child.gameObject);
		}
        block1 = ccms._BlockList[6][6]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, 0);
        candy = ccms._BlockList[6][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		StartCoroutine ("Start3");
	}
	/// <summary>
	/// Third swipe step on the pair [4][1] and [5][1], with [5][0] and [5][2] raised and masked
	/// beside [5][1]. It waits for canBeSwiped, pauses 1 s on scaled time, turns input on and then
	/// freezes time, as Start2 does.
	/// </summary>
	IEnumerator Start3()
	{
		//wait until gameboard is refreshed
		while (!ccms.canBeSwiped())
		{
			yield return null;
		}
		ccms.DisableGameInput();
		//wait until the candies fall down
		yield return new WaitForSeconds(1);
		ccms.EnableGameInput ();
		//------stop time------
		Time.timeScale = 0;
		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;

		blackBg.AddComponent<BoxCollider2D> ();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer> ();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

        // The pair is built as in Start2: block1 is raised and masked first, and the mirrored hand
        // is placed 0.25 to its left.
        block1 = ccms._BlockList[4][1]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
        candy = ccms._BlockList[4][1]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);

		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
        hand.transform.localPosition = new Vector3(block1.localPosition.x - 0.25f, block1.localPosition.y, -8f);
		hand.transform.eulerAngles = new Vector3 (0, 0, -45);
		hand.GetComponent<tk2dSprite> ().FlipX = true;

        block2 = ccms._BlockList[5][1]._Block;
        block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2f);
        candy = ccms._BlockList[5][1]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		//----mask bg block2---
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);

        // [5][0] and [5][2] sit on either side of block2 in the second index; each is raised and
        // masked, then loses its collider below.
        block = ccms._BlockList[5][0]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
        candy = ccms._BlockList[5][0]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		//----mask bg block3---
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
        block = ccms._BlockList[5][2]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
        candy = ccms._BlockList[5][2]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		//----mask bg block4---
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

		//----unable candy swipe other than focus----
		block = ccms._BlockList[5][0]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[5][2]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[4][0]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[4][2]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][1]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[6][1]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3 (0, 1.5f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(550f,230f);
		TextMesh helpText = helpDialog.transform.FindChild ("HelpText").GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        // The dialog reuses text id helpOF2 at y 1.5.
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpOF2", 5);
	
		
		// HandAnim gets block1 before block2 with the same offsets as in Start2.
		gameObject.GetComponent<HandAnim> ().StartHandAnim (block1, block2, hand, -0.25f,0, -0.25f, -0.25f);
		
	}

	/// <summary>
	/// Undoes the third swipe step: the four raised cells and their candies go back to z 0, six
	/// colliders are rebuilt, and Start3_5 begins.
	/// </summary>
	public void finish3Start4()
	{
		foreach (Transform child in helpRoot.transform) {
			GameObject.Destroy(child.gameObject);
		}
        block = ccms._BlockList[4][1]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[4][1]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[5][1]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[5][1]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[5][0]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[5][0]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[5][2]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[5][2]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[5][0]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[5][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[4][0]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[4][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[3][1]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[6][1]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

		
		// Like Start2_5, Start3_5 waits for an OK press instead of a swipe.
		StartCoroutine ("Start3_5");
	}
	
	/// <summary>
	/// Follows the pattern of Start2_5 for cell [5][1]: input off, time frozen, and one masked cell
	/// with a dialog and OK button. The OK handler expects helpRainbowMatchStage 4 here.
	/// </summary>
	IEnumerator Start3_5()
	{
		//wait until gameboard is refreshed
		ccms.DisableGameInput();
		while (!ccms.canBeSwiped())
		{
			yield return null;
		}
		ccms.DisableGameInput();
		//wait until the candies fall down
		yield return new WaitForSeconds(1);
		
		//------stop time------
		Time.timeScale = 0;
		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		
		blackBg.AddComponent<BoxCollider2D> ();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer> ();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

        block1 = ccms._BlockList[5][1]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
        candy = ccms._BlockList[5][1]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		
		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
        // The hand sits 0.5 to the right of the cell and is turned 90 degrees.
        hand.transform.localPosition = new Vector3(block1.localPosition.x + 0.5f, block1.localPosition.y, -8f);
        hand.transform.eulerAngles = new Vector3(0, 0, 90);
		
		GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3 (0, 2f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600f,160f);
		TextMesh helpText = helpDialog.transform.FindChild ("HelpText").GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("hrm", 5.5f);
	
		GameObject okBtn = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/btnPurple"));
		okBtn.transform.parent = helpRoot.transform;
		okBtn.transform.localPosition = new Vector3 (0, 0.5f, -8f);
		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
        okBtnTxt.gameObject.AddComponent<LocaleText>();
        okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok");

        // The hand ping-pongs on x toward block1's localPosition.x + 1.5 in 0.5 s legs, moving
        // while time is frozen.
        iTween.MoveTo(hand, iTween.Hash("x", block1.transform.localPosition.x + 1.5f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "ignoretimescale", true));
		
	}
	
	/// <summary>
	/// Runs through Invoke after the stage-4 OK press: clears the overlay, lowers [5][1] and its
	/// candy to z 0, and starts Start4.
	/// </summary>
	public void finish3_5Start4()
	{
		foreach (Transform child in helpRoot.transform) {
			GameObject.Destroy(child.gameObject);
		}
        block1 = ccms._BlockList[5][1]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, 0);
        candy = ccms._BlockList[5][1]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		StartCoroutine ("Start4");
	}

	/// <summary>
	/// Final step: no cells are raised. A tall HelpBox dialog shows four rows of sample candies
	/// made from Candy_1 prefabs with their sprites swapped by name, plus a red caption and an OK
	/// button that grows in after a delay.
	/// </summary>
	IEnumerator Start4()
	{
		//wait until gameboard is refreshed
		while (!ccms.canBeSwiped())
			{
				yield return null;
			}
		ccms.DisableGameInput();
		//wait until the candies fall down
		yield return new WaitForSeconds(1);
		// Input is turned on here because the OK press for this dialog takes the last branch of
		// OnTouchUpEvent, which restores time but does not enable input.
		ccms.EnableGameInput ();
		//------mask bg------
		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		
		blackBg.AddComponent<BoxCollider2D> ();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer> ();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

		// This uses the HelpBox prefab, not HelpBox1. Its localPosition is set before parenting,
		// and assigning transform.parent keeps the world position, so (0, 0.6, -7.6) acts as a
		// world position.
		GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.localPosition = new Vector3 (0, 0.6f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600f,720f);
		TextMesh helpText = helpDialog.transform.FindChild ("HelpText").GetComponent<TextMesh>();
		// The heading text moves to y 2.5 inside the 600 by 720 box, above the rows.
		helpText.transform.localPosition = new Vector3(0,2.5f,helpText.transform.localPosition.z);
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpOF3", 5.5f);
	
		helpDialog.transform.parent = helpRoot.transform;
		
		//----add rows of candies to help gui----
		//first row
		GameObject Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite> ();
		// spriteId is looked up by name in the Candy_1 prefab's tk2d sprite collection, so each
		// name used here must exist there.
		CandySprite.spriteId = CandySprite.GetSpriteIdByName ("butterfly");
		Candy.transform.parent = helpDialog.transform;
		Candy.transform.localPosition = new Vector3 (-1.5f, 0.4f, -0.01f);

		// plus and equal are children of the HelpBox prefab that this code activates and places
		// for the first row. The later rows clone them, and each clone is renamed to drop the
		// (Clone) suffix that Instantiate adds.
		GameObject plus = helpDialog.transform.FindChild ("plus").gameObject;
		plus.name = "plus";
		plus.SetActive (true);
		plus.transform.localPosition = new Vector3 (-0.75f, 0.4f, -0.01f);

		Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		CandySprite = Candy.GetComponent<tk2dSprite> ();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName ("Candy_6_Stripe_Side");
		Candy.transform.parent = helpDialog.transform;
		Candy.transform.localPosition = new Vector3 (0f, 0.4f, -0.01f);

		GameObject equal = helpDialog.transform.FindChild ("equal").gameObject;
		equal.name = "equal";
		equal.SetActive (true);
		equal.transform.localPosition = new Vector3 (0.75f, 0.4f, -0.01f);

		Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		CandySprite = Candy.GetComponent<tk2dSprite> ();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName ("Candy_6_Stripe_Side");
		Candy.transform.parent = helpDialog.transform;
		Candy.transform.localPosition = new Vector3 (1.5f, 0.4f, -0.01f);


		//second row
		Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		CandySprite = Candy.GetComponent<tk2dSprite> ();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName ("butterfly");
		Candy.transform.parent = helpDialog.transform;
		Candy.transform.localPosition = new Vector3 (-1.5f, -0.6f, -0.01f);

		// Instantiate places the clone at the scene root, so it is parented to the dialog before
		// its local position is set.
		GameObject plus1 = GameObject.Instantiate (plus) as GameObject;
		plus1.transform.parent = helpDialog.transform;
		plus1.name = "plus";
		plus1.transform.localPosition = new Vector3 (-0.75f, -0.6f, -0.01f);

		Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		CandySprite = Candy.GetComponent<tk2dSprite> ();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName ("Candy_6_Wrapper");
		Candy.transform.parent = helpDialog.transform;
		Candy.transform.localPosition = new Vector3 (0f, -0.6f, -0.01f);
		
		GameObject equal1 = GameObject.Instantiate (equal) as GameObject;
		equal1.transform.parent = helpDialog.transform;
		equal1.name = "equal";
		equal1.transform.localPosition = new Vector3 (0.75f, -0.6f, -0.01f);
		
		Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		CandySprite = Candy.GetComponent<tk2dSprite> ();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName ("Candy_6_Wrapper");
		Candy.transform.parent = helpDialog.transform;
		Candy.transform.localPosition = new Vector3 (1.5f, -0.6f, -0.01f);


		//third row
		Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		CandySprite = Candy.GetComponent<tk2dSprite> ();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName ("butterfly");
		Candy.transform.parent = helpDialog.transform;
		Candy.transform.localPosition = new Vector3 (-1.5f, -1.6f, -0.01f);

		GameObject plus2 = GameObject.Instantiate (plus) as GameObject;
		plus2.transform.parent = helpDialog.transform;
		plus2.name = "plus";
		plus2.transform.localPosition = new Vector3 (-0.75f, -1.6f, -0.01f);

		Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		CandySprite = Candy.GetComponent<tk2dSprite> ();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName ("butterfly");
		Candy.transform.parent = helpDialog.transform;
		Candy.transform.localPosition = new Vector3 (0f, -1.6f, -0.01f);
		
		GameObject equal2 = GameObject.Instantiate (equal) as GameObject;
		equal2.transform.parent = helpDialog.transform;
		equal2.name = "equal";
		equal2.transform.localPosition = new Vector3 (0.75f, -1.6f, -0.01f);
		
		Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		CandySprite = Candy.GetComponent<tk2dSprite> ();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName ("butterfly");
		Candy.transform.parent = helpDialog.transform;
		Candy.transform.localPosition = new Vector3 (1.5f, -1.6f, -0.01f);


		//fourth row
		Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		CandySprite = Candy.GetComponent<tk2dSprite> ();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName ("butterfly");
		Candy.transform.parent = helpDialog.transform;
		Candy.transform.localPosition = new Vector3 (-1.5f, -2.6f, -0.01f);
		
		GameObject plus3 = GameObject.Instantiate (plus) as GameObject;
		plus3.transform.parent = helpDialog.transform;
		plus3.name = "plus";
		plus3.transform.localPosition = new Vector3 (-0.75f, -2.6f, -0.01f);
		
		Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		CandySprite = Candy.GetComponent<tk2dSprite> ();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName ("SpecialCandy"); 
		Candy.transform.parent = helpDialog.transform;
		Candy.transform.localPosition = new Vector3 (0f, -2.6f, -0.01f);
		
		GameObject equal3 = GameObject.Instantiate (equal) as GameObject;
		equal3.transform.parent = helpDialog.transform;
		equal3.name = "equal";
		equal3.transform.localPosition = new Vector3 (0.75f, -2.6f, -0.01f);
		
		Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_1"));
		CandySprite = Candy.GetComponent<tk2dSprite> ();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName ("SpecialCandy");
		Candy.transform.parent = helpDialog.transform;
		Candy.transform.localPosition = new Vector3 (1.5f, -2.6f,-0.01f);

		//----add the text in the middle----
		GameObject middleTxt = GameObject.Instantiate (helpText.gameObject) as GameObject;
		TextMesh txt = middleTxt.GetComponent<TextMesh> ();
        middleTxt.gameObject.AddComponent<LocaleText>();
        middleTxt.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpOF4", 2);
		middleTxt.transform.parent = helpDialog.transform;
		txt.color = new Color(1f,0,0);
		middleTxt.transform.localPosition = new Vector3 (1.5f, 1.1f, -0.01f);
		//------stop time------
		Time.timeScale = 0;
		//---The button to close this dialog---
		GameObject okBtn = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/btnPurple"));
		okBtn.transform.localPosition = new Vector3 (0, -3, -8);
		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
        okBtnTxt.gameObject.AddComponent<LocaleText>();
        okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok");
		okBtn.transform.parent = helpRoot.transform;
		// The button starts at scale 0 in x and y. The first ScaleTo targets 0 over 1 s, which
		// keeps it hidden for that second; its oncomplete then calls EnableOkBtn on this object
		// with the button. Both tweens ignore time scale, so they run while time is frozen.
		okBtn.transform.localScale = new Vector3(0,0,okBtn.transform.localScale.z);
		iTween.ScaleTo (okBtn, iTween.Hash ("x", 0, "y",0,"time", 1f, "ignoretimescale", true,"oncomplete","EnableOkBtn","oncompletetarget",gameObject,"oncompleteparams",okBtn));

	}
		
	/// <summary>
	/// iTween reaches this method only by name through its oncomplete message; it grows the button
	/// to scale 1 over 0.4 s, also ignoring time scale.
	/// </summary>
	private void EnableOkBtn(GameObject okBtn)
	{
		iTween.ScaleTo (okBtn, iTween.Hash ("x", 1, "y",1,"time", 0.4f, "ignoretimescale", true) );
	}


    /// <summary>
    /// One handler is subscribed to both the touch-up and the mouse-1-up events; these are static
    /// Gesture events, so OnDisable removes both.
    /// </summary>
    void OnEnable()
    {
        Gesture.onTouchUpE += new Gesture.TouchUpHandler(OnTouchUpEvent);
        Gesture.onMouse1UpE += new Gesture.Mouse1UpHandler(OnTouchUpEvent);
    }

    void OnDisable()
    {
        // A delegate built again from the same method on the same instance compares equal, so -=
        // removes the one added in OnEnable.
        Gesture.onTouchUpE -= new Gesture.TouchUpHandler(OnTouchUpEvent);
        Gesture.onMouse1UpE -= new Gesture.Mouse1UpHandler(OnTouchUpEvent);
    }

    /// <summary>
    /// Raycasts from the touch point through boardCam for up to 10 units, limited by layer mask
    /// 256. It acts only when the hit object is named btnPurple(Clone) and GameController reports
    /// touch is available. Any step's OK button matches that name; the stage value decides which
    /// step follows.
    /// </summary>
    void OnTouchUpEvent(Vector2 pos)
    {
        Ray ray = boardCam.ScreenPointToRay(pos);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10, 256);
        if (hit.collider != null && hit.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable())
        {
            // The 0.6 s touch block is longer than the 0.5 s Invoke delays below.
            GameController.instance.DisableTouchForDelay(0.6f);
            GameController.instance.AddButtonTouchEffect(hit.transform,true);
            // Stage 3 means the Start2_5 dialog. Time scale comes back from Constants.GameSpeed,
            // parsed with the invariant culture so the decimal point reads the same in any locale.
            // That restore comes before Invoke, because Invoke's delay runs on scaled time and
            // would not pass at timeScale 0.
            if (ccms.helpRainbowMatchStage == 3)
            {
                Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
                ccms.EnableGameInput();
               Invoke("finish2_5Start3", 0.5f);
            }
            else if (ccms.helpRainbowMatchStage == 4)
            {
                // Stage 4 means the Start3_5 dialog; moving it to 5 here sends the next OK press,
                // from Start4's dialog, to the last branch.
                ccms.helpRainbowMatchStage = 5;
                Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
                ccms.EnableGameInput();
                Invoke("finish3_5Start4", 0.5f);
            }
            else
            {
                // Any other stage ends the tutorial: time is restored, the stage is set to 0 and
                // finishThisHelp runs 0.5 s later.
                Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
                ccms.helpRainbowMatchStage = 0;
                Invoke("finishThisHelp", 0.5f);
            }
        }
    }

    /// <summary>
    /// Destroying helpRoot removes every overlay object under it. Destroying this component
    /// triggers OnDisable, which unsubscribes the touch handlers, and the HandAnim added in Start
    /// stays on the object.
    /// </summary>
    public void finishThisHelp()
    {
        Destroy(helpRoot);
        Destroy(transform.GetComponent<HelpRainbowMatch>());
    }

}
