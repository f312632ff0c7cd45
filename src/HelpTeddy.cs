/*
 * Runs a scripted tutorial over the board of the GamePlay component on the same GameObject. Start
 * builds a dimmed overlay under a new root object. It pulls chosen cells' blocks and candies
 * forward, adds masks, a pointing hand and a help dialog, and removes the BoxCollider2D from
 * neighbouring cells. The public finish methods clear the root's children, return those cells to z
 * 0 and give the neighbours back 0.75 by 0.75 colliders; finish5Start6 instead zeroes
 * GamePlay.helpTeddyStage and schedules finishThisHelp. The stage coroutines block input until
 * GamePlay.canBeSwiped is true, wait a second, re-enable input and build the next overlay, and the
 * swap stages give two cells and the hand to a HandAnim. Releasing over a layer-8 object named
 * btnPurple(Clone) either schedules finish3Start4, when helpTeddyStage is 4, or ends the help
 * through finishThisHelp, which destroys the root and this component.
 */
using UnityEngine;
using System.Collections;

public class HelpTeddy : MonoBehaviour {

	/// <summary>
	/// Scratch reference to whichever block Transform is being lifted, masked or stripped of its
	/// collider; each step reassigns it, so a mask or hand placed from it lands on the cell
	/// assigned most recently.
	/// </summary>
	private Transform block;	
	/// <summary>
	/// Scratch reference to the candy of the cell last lifted; it is only used to change its z.
	/// </summary>
	private Transform candy;
	/// <summary>
	/// Holds only the latest mask instance; earlier masks are reachable only as children of
	/// helpRoot, which is how the finish methods and finishThisHelp remove them.
	/// </summary>
	private GameObject maskBg;
	/// <summary>
	/// Parent of every overlay object (backdrop, dialogs, hands, masks); the finish methods empty
	/// it and finishThisHelp destroys it.
	/// </summary>
	private GameObject helpRoot;
	/// <summary>
	/// The GamePlay on this same GameObject, which supplies _BlockList, the input switches,
	/// canBeSwiped and helpTeddyStage.
	/// </summary>
	private GamePlay ccms;
	/// <summary>
	/// First cell of the pair given to HandAnim in the swap stages, and the cell the hand is placed
	/// beside.
	/// </summary>
	private Transform block1;
	/// <summary>
	/// Second cell of that pair; Start4 and Start5 also place their dialog from its world y.
	/// </summary>
	private Transform block2;
	/// <summary>
	/// Camera used by OnTouchUpEvent to turn screen positions into rays; an object named
	/// Camera-Gameplay with a Camera must exist when Start runs, or the lookup throws a
	/// NullReferenceException.
	/// </summary>
	private Camera boardCam;

	// Use this for initialization
	void Start () {
		// Builds stage one: a root under GamePlayRoot, a backdrop, the HelpBox2 dialog with text
		// key helpTeddy1, and a lifted, masked row [2][1], [2][2], [2][3] with the hand at [2][2].
		// It then removes the colliders from the four orthogonal neighbours of [2][2]. It needs
		// GamePlayController.instance to be set and _BlockList to reach index 3 in both
		// dimensions.
		boardCam = GameObject.Find ("Camera-Gameplay").GetComponent<Camera>();

		ccms = transform.GetComponent<GamePlay> ();

		// The new GameObject starts at the scene root; assigning parent keeps its world position,
		// so the localPosition line after it is what puts it at z -0.3 relative to GamePlayRoot.
		helpRoot = new GameObject ("HelpTeddy");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0f, 0f, -0.3f);

		// The backdrop gets a BoxCollider2D and keeps the prefab's RGB with alpha set to 0.6. It
		// sits at local z -6, between the masks at -5.5 and the dialog at -7.6.
		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);


		// HelpBox2 is sized 510 by 180 in the sliced sprite's units. Its HelpText and girl
		// children must exist in the prefab, or FindChild returns null and the following lines
		// throw.
		GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox2"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0f,2.1f,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(510f, 180f);
		GameObject textObj = helpDialog.transform.FindChild ("HelpText").gameObject;
		TextMesh txtMesh = textObj.GetComponent<TextMesh> ();
		txtMesh.transform.localPosition = new Vector3 (0.4f, 0, txtMesh.transform.localPosition.z);
		// LocaleText is added at run time and given the key helpTeddy1 with 3.5; the meaning of
		// that number lives in LocaleText.
		txtMesh.gameObject.AddComponent<LocaleText>();
		txtMesh.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpTeddy1", 3.5f);

		Transform GirlObj = helpDialog.transform.FindChild ("girl");
		GirlObj.localPosition = new Vector3 (-2.3f, 0.15f, GirlObj.localPosition.z);

		// Lifts [2][2]: the block goes to local z -2 and the candy to -2.5, keeping x and y;
		// finish1Start2 later sets both back to 0.
		block = ccms._BlockList[(int)2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);

		// The hand is placed while block still refers to [2][2]: 0.25 to its left, mirrored with
		// FlipX, rotated -45 degrees about z, at z -8 in front of the dialog.
		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HandAnim"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block.localPosition.x-0.25f,block.localPosition.y,-8.0f);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0,0,-45);

		// This mask must follow the block assignment above because it copies block's x and y; it
		// sits at z -5.5, just behind the backdrop.
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		// The same lift and mask follow for [2][1] and then [2][3], so the masks cover all three
		// cells of the row.
		block = ccms._BlockList[(int)2][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)2][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[(int)2][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)2][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		// Removes the BoxCollider2D from [1][2], [2][1], [3][2] and [2][3], the four orthogonal
		// neighbours of [2][2], while [2][2] keeps its own. [2][1] and [2][3] lose theirs even
		// though they are lifted.
		block = ccms._BlockList[(int)1][2]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)2][1]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)3][2]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)2][3]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
	}	

	/// <summary>
	/// Ends stage one. It clears the overlay, returns the three lifted cells to z 0, re-adds the
	/// four neighbour colliders and starts Start2. It reads helpRoot and ccms, so Start must
	/// already have run on this component.
	/// </summary>
	public void finish1Start2 () {
		// Destroy is deferred to the end of the frame, so destroying children inside this foreach
		// does not change the list being walked and no child is skipped.
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject); 
		}
		
		block = ccms._BlockList[(int)2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)2][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)2][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)2][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)2][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);

		// Each neighbour stripped in Start gets a new BoxCollider2D, which is then resized to 0.75
		// by 0.75.
		block = ccms._BlockList[(int)1][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)2][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)3][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)2][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);

		// The coroutine is started by its string name, so renaming Start2 would break this call at
		// run time only.
		StartCoroutine ("Start2");
	}

	/// <summary>
	/// Stage two waits for the board to settle, redraws the backdrop, and spotlights only [2][2]
	/// with mask and hand. It also strips [2][2]'s four neighbours of their colliders again. It
	/// adds no HandAnim and leaves input as set by the EnableGameInput before the overlay is built.
	/// </summary>
	IEnumerator Start2() {
		// Input stays off while canBeSwiped is polled once per frame; if it never becomes true,
		// the coroutine waits forever and no overlay appears.
		ccms.DisableGameInput ();
		while (ccms.canBeSwiped () == false) {
									yield return null;
				} //should not return, call any swipe and cultuer should be refreshh and also disable to check
		ccms.DisableGameInput (); // disable to fill blank
		// WaitForSeconds counts scaled time, so this pause does not end while Time.timeScale is 0.
		yield return new WaitForSeconds(1.0f);
		ccms.EnableGameInput ();

		// HelpBox1 is shrunk to 0 by 0 with zero borders, and all its children are destroyed, so
		// no part of the prefab's text or picture remains on screen.
		GameObject helpDialog = (GameObject) Instantiate(Resources.Load ("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.23f,1.5f,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(0f,0f);
		helpDialog.GetComponent<tk2dSlicedSprite>().SetBorder(0f,0f,0f,0f);
		foreach (Transform child in helpDialog.transform) {
			Destroy(child.gameObject); 
		}

		// Same backdrop as in Start: collider, alpha 0.6, z -6.
		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

		// Only [2][2] is lifted here; the hand and mask are placed from it exactly as in Start.
		block = ccms._BlockList[(int)2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HandAnim"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block.localPosition.x-0.25f,block.localPosition.y,-8.0f);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0,0,-45);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		// The same four neighbours as in Start lose their colliders; finish2Start3 gives them
		// back.
		block = ccms._BlockList[(int)1][2]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)2][1]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)3][2]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)2][3]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
	}
	
	/// <summary>
	/// Ends stage two in the same way that finish1Start2 ends stage one. It clears helpRoot's
	/// children, sets [2][2], [2][1] and [2][3] to z 0 and re-adds the 0.75 by 0.75 colliders on
	/// the four neighbours of [2][2].
	/// </summary>
	public void finish2Start3 () {
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject); 
		}
		
		block = ccms._BlockList[(int)2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)2][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)2][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)2][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)2][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)1][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)2][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)3][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)2][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		StartCoroutine ("Start4");
	}

	/// <summary>
	/// Swap stage on the pair [2][2] and [3][2]. After the settle wait it draws the backdrop, lifts
	/// and masks the pair plus [2][1] and [2][3], and places a Hand sprite. It strips the six other
	/// neighbours of the pair and lets a HandAnim move the hand between the two cells. Unlike
	/// Start4, it builds no dialog.
	/// </summary>
	IEnumerator Start3() {
		ccms.DisableGameInput ();
		while (ccms.canBeSwiped () == false) {
			yield return null;
		} //should not return, call any swipe and cultuer should be refreshh and also disable to check
		ccms.DisableGameInput ();
		yield return new WaitForSeconds(1.0f);
		ccms.EnableGameInput ();
		
		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);
		
		// block1 is [2][2], the cell the hand starts beside; block2, set below, is [3][2].
		block1 = ccms._BlockList[(int)2][2]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		// The Hand prefab is switched to the sprite named exactly "Hand_ down", space included. It
		// sits 0.25 to the right of block1 and is turned +45 degrees, unlike the flipped -45
		// degree hand of stages one and two.
		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.GetComponent<tk2dSprite>().SetSprite("Hand_ down");
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x+0.25f,block1.localPosition.y,-8.0f);
		hand.transform.eulerAngles = new Vector3(0,0,45);
		
		block2 = ccms._BlockList[(int)3][2]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)3][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);		

		// [2][1] and [2][3] are lifted and masked as well, using the scratch block field.
		block = ccms._BlockList[(int)2][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)2][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		block = ccms._BlockList[(int)2][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)2][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		// Colliders are removed from [2][1], [2][3] and [1][2], the neighbours of [2][2] other
		// than [3][2]. They are also removed from [3][1], [4][2] and [3][3], the neighbours of
		// [3][2] other than [2][2]. Both cells of the pair keep theirs.
		block = ccms._BlockList[(int)2][1]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());

		block = ccms._BlockList[(int)2][3]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)1][2]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)3][1]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)4][2]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)3][3]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());

		// A new HandAnim is added to this GameObject and given the pair, the hand and four numbers
		// whose meaning lies in HandAnim; input is then re-enabled after all overlay objects
		// exist.
		gameObject.AddComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0.25f, 0.0f, 0.25f, 0.25f);
		ccms.EnableGameInput ();
	}	

	/// <summary>
	/// Ends the [2][2]/[3][2] swap stage. It clears the overlay, puts four cells back to z 0,
	/// restores colliders on the six neighbours stripped by Start3 and Start4, and starts Start4.
	/// OnTouchUpEvent schedules this method when helpTeddyStage is 4.
	/// </summary>
	public void finish3Start4 () {
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject); 
		}
		
		block = ccms._BlockList[(int)2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)3][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)3][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)2][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)2][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)2][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)2][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		// The six re-added colliders match the six removed at the end of Start3 and Start4, each
		// at 0.75 by 0.75.
		block = ccms._BlockList[(int)2][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)2][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)1][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)3][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)4][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)3][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		StartCoroutine ("Start4");
	}

	/// <summary>
	/// Swap stage on [2][2] and [3][2]. After the settle wait it lifts and masks the pair plus
	/// [3][1] and [3][3], places the Hand beside [2][2], and strips the pair's six other
	/// neighbours. It then shows the helpTeddy3 dialog below [3][2] and starts a HandAnim between
	/// the two cells.
	/// </summary>
	IEnumerator Start4() {
		ccms.DisableGameInput ();
		while (ccms.canBeSwiped () == false) {
			yield return null;
		} //should not return, call any swipe and cultuer should be refreshh and also disable to check
		ccms.DisableGameInput ();
		yield return new WaitForSeconds(1.0f);
		ccms.EnableGameInput ();
		
		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);
		
		// block1 is [2][2], where the hand is placed; block2 below is [3][2].
		block1 = ccms._BlockList[(int)2][2]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.GetComponent<tk2dSprite>().SetSprite("Hand_ down");
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x+0.25f,block1.localPosition.y,-8.0f);
		hand.transform.eulerAngles = new Vector3(0,0,45);
		
		block2 = ccms._BlockList[(int)3][2]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)3][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);		
		
		// [3][1] and [3][3], the cells on either side of [3][2], are lifted and masked too, and
		// lose their colliders below.
		block = ccms._BlockList[(int)3][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)3][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[(int)3][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)3][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		// Same six neighbours as in Start3: three around [2][2] and three around [3][2].
		block = ccms._BlockList[(int)2][1]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)2][3]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)1][2]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)3][1]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)4][2]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)3][3]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());		
		
		// Unlike in Start2, this HelpBox1 keeps its children and is sized 570 by 160.
		GameObject helpDialog = (GameObject) Instantiate(Resources.Load ("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(570,160);
		// The dialog's local y under helpRoot is block2's world y minus 1.5. For example, a block2
		// at world y 0.8 gives local y -0.7; x is fixed at 0.37 and z at -7.6.
		helpDialog.transform.localPosition = new Vector3(0.37f,block2.transform.position.y-1.5f,-7.6f);
		// HelpText gets LocaleText key helpTeddy3 with 4.5 and is moved to local x 0.41; the girl
		// child moves to (-2.77, 0.29).
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpTeddy3", 4.5f);
		helpText.transform.localPosition = new Vector3 (0.41f, 0, helpText.transform.localPosition.z);

		Transform GirlObj = helpDialog.transform.FindChild ("girl");
		GirlObj.localPosition = new Vector3 (-2.77f, 0.290f, GirlObj.localPosition.z);

		// The hand animation starts only after the whole overlay is built, and input is switched
		// on once more.
		gameObject.AddComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0.25f, 0.0f, 0.25f, 0.25f);
		ccms.EnableGameInput ();
	}	

	/// <summary>
	/// Ends the Start4 stage. It clears the overlay, returns the four cells lifted there to z 0,
	/// re-adds the same six neighbour colliders at 0.75 by 0.75 and starts Start5 by name.
	/// </summary>
	public void finish4Start5 () {
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject); 
		}
		
		block = ccms._BlockList[(int)2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)3][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)3][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)3][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)3][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)3][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)3][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)2][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)2][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)1][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)3][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)4][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)3][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		StartCoroutine ("Start5");
	}
	
	/// <summary>
	/// Swap stage on the pair [3][4] and [4][4]. It lifts and masks the pair plus [4][3] and [4][5]
	/// on either side of [4][4], and places the Hand beside [3][4]. It strips the six other
	/// neighbours of the pair, shows helpTeddy4 below [4][4] and starts a HandAnim between the two.
	/// </summary>
	IEnumerator Start5() {
		ccms.DisableGameInput ();
		while (ccms.canBeSwiped () == false) {
			yield return null;
		} //should not return, call any swipe and cultuer should be refreshh and also disable to check
		ccms.DisableGameInput ();
		yield return new WaitForSeconds(1.0f);
		ccms.EnableGameInput ();
		
		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);
		
		// block1 is [3][4] and block2 below is [4][4]; the hand and HandAnim use them the same way
		// as in Start4.
		block1 = ccms._BlockList[(int)3][4]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)3][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.GetComponent<tk2dSprite>().SetSprite("Hand_ down");
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x+0.25f,block1.localPosition.y,-8.0f);
		hand.transform.eulerAngles = new Vector3(0,0,45);
		
		block2 = ccms._BlockList[(int)4][4]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)4][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);		
		
		// [4][3] and [4][5] are lifted and masked alongside the pair.
		block = ccms._BlockList[(int)4][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)4][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[(int)4][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[(int)4][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		// Neighbours stripped: [2][4], [3][3] and [3][5] around [3][4], and [4][3], [5][4] and
		// [4][5] around [4][4]. _BlockList must therefore reach index 5 in both dimensions.
		block = ccms._BlockList[(int)2][4]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)3][3]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)4][3]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)5][4]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)4][5]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[(int)3][5]._Block;
		Destroy (block.GetComponent<BoxCollider2D>());		
		
		// Dialog built as in Start4 but with text key helpTeddy4, again 1.5 below block2's world
		// y.
		GameObject helpDialog = (GameObject) Instantiate(Resources.Load ("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(570,160);
		helpDialog.transform.localPosition = new Vector3(0.37f,block2.transform.position.y-1.5f,-7.6f);
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpTeddy4", 4.5f);
		helpText.transform.localPosition = new Vector3 (0.41f, 0, helpText.transform.localPosition.z);

		Transform GirlObj = helpDialog.transform.FindChild ("girl");
		GirlObj.localPosition = new Vector3 (-2.77f, 0.290f, GirlObj.localPosition.z);

		gameObject.AddComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0.25f, 0.0f, 0.25f, 0.25f);
		ccms.EnableGameInput ();
	}

	/// <summary>
	/// Last step. It clears the overlay, returns the four cells of Start5 to z 0 and re-adds the
	/// six colliders. It then zeroes GamePlay.helpTeddyStage and calls finishThisHelp 0.5 seconds
	/// later through Invoke; Invoke runs on scaled time, so a timeScale of 0 holds it.
	/// </summary>
	public void finish5Start6 () {
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject); 
		}
		
		block = ccms._BlockList[(int)3][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)3][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)4][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)4][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)4][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)4][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		block = ccms._BlockList[(int)4][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0.0f);
		candy = ccms._BlockList[(int)4][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0.0f);
		
		// The six re-added colliders match the six removed in Start5, each at 0.75 by 0.75.
		block = ccms._BlockList[(int)2][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)3][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)4][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)5][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)4][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[(int)3][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);

		// Because helpTeddyStage is zeroed before the delayed teardown, a button release within
		// those 0.5 seconds takes the else branch of OnTouchUpEvent and not the stage-4 branch.
		ccms.helpTeddyStage = 0;
		Invoke ("finishThisHelp", 0.5f);
	}	

	/// <summary>
	/// Uses iTween to scale the given object to 1 on x and y over 0.4 seconds; ignoretimescale
	/// keeps the tween running while Time.timeScale is 0.
	/// </summary>
	private void EnableOkBtn(GameObject okBtn){
		iTween.ScaleTo (okBtn, iTween.Hash ("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
	}
	
	/// <summary>
	/// Hooks the same handler to both onTouchUpE and onMouse1UpE, so both kinds of release are
	/// handled alike. These are static events, so the matching removal in OnDisable is what lets
	/// them drop this component.
	/// </summary>
	private void OnEnable() { 
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;

	}
	
	/// <summary>
	/// Runs when the component is disabled and also when finishThisHelp destroys it, so neither
	/// event calls the handler afterwards.
	/// </summary>
	private void OnDisable() {
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}
		
	/// <summary>
	/// Turns a release position in screen pixels into a ray from the gameplay camera. It casts only
	/// against layer 8 (mask 1 &lt;&lt; 8, that is 256) within 10 units. It acts only on an object
	/// named btnPurple(Clone), the name Unity gives an instance of a prefab called btnPurple, and
	/// only while GameController reports touch as available.
	/// </summary>
	private void OnTouchUpEvent(Vector2 pos) {
		Ray ray = boardCam.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f, 1 << 8);

		if (hit.collider != null && hit.transform.name.Equals ("btnPurple(Clone)") && GameController.instance.isTouchAvailable()) {
			// Touch is blocked for 0.6 seconds, longer than the 0.5 second Invoke below, so a
			// second tap cannot schedule the same step twice.
			GameController.instance.DisableTouchForDelay (0.6f);
			GameController.instance.AddButtonTouchEffect (hit.transform, true);
			// When helpTeddyStage is 4, the release moves on to finish3Start4; any other value
			// zeroes the stage and closes the help after 0.5 seconds.
			if (ccms.helpTeddyStage == 4) {
								Invoke ("finish3Start4", 0.5f);		
				} else {
									ccms.helpTeddyStage = 0;
									Invoke ("finishThisHelp", 0.5f);
						}
		}
	}

	/// <summary>
	/// Destroying helpRoot removes every remaining overlay child with it. Destroying this component
	/// then runs OnDisable, which unhooks the gesture handlers, and stops its coroutines and
	/// pending Invoke calls.
	/// </summary>
	public void finishThisHelp () {
		Destroy (helpRoot);
		Destroy (transform.GetComponent<HelpTeddy> ());
	}


}
