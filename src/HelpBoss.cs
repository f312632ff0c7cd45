/*
 * Runs a four-step scripted tutorial over the game board, all under one helpRoot object. Each step
 * dims the board with a 0.6-alpha backdrop that carries a collider, lifts a few grid cells (block
 * to z -2, candy to z -2.5), lays a mask at each lifted cell, strips colliders from some
 * neighbouring cells, shows a dialog and starts a hand animation between the two cells of the
 * demonstrated swap. The public finish1Start2, finish2Start3 and finish3Start4 methods end the
 * current step. Each one clears helpRoot's children, puts the touched cells back to z 0 with
 * 0.75×0.75 colliders, and starts the next step's coroutine. That coroutine waits until GamePlay
 * reports the board can be swiped, then pauses one second before building the next overlay. The
 * last step shows an OK button, and a tap on it through the Gesture events tears the whole overlay
 * and this component down.
 */
using UnityEngine;
using System.Collections;

public class HelpBoss : MonoBehaviour 
{
	/// <summary>
	/// Scratch references reused for whichever cell is being changed; every use re-reads the cell
	/// from _BlockList, so they carry no state between steps.
	/// </summary>
	Transform block, candy;
	
	/// <summary>
	/// Also a scratch reference: each mask is kept alive only by being parented under helpRoot,
	/// which owns everything this class creates and is cleared between steps.
	/// </summary>
	GameObject maskBg;
	//the object that contains all help canvas 
	GameObject helpRoot;
	
	/// <summary>
	/// GamePlay component on this same GameObject; supplies the grid (_BlockList[row][col] in the
	/// indexing used here), input enable/disable and the swipe-ready check.
	/// </summary>
	GamePlay ccms;
	
	/// <summary>
	/// The two cells of the swap currently being demonstrated, handed to HandAnim; each step
	/// overwrites them.
	/// </summary>
	Transform block1, block2;
	
	/// <summary>
	/// Used only to turn touch positions into rays for the OK-button hit test.
	/// </summary>
	Camera boardCam;
	
	// Use this for initialization
	void Start () 
	{
		// Looked up by name, so a scene without a "Camera-Gameplay" object throws a
		// NullReferenceException here.
		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		
		// Requires GamePlay on the same GameObject, with _BlockList already filled in, because the
		// grid is indexed below in this same Start call.
		ccms = transform.GetComponent<GamePlay>();
		
		// New empty container parented under the gameplay root at local z -0.3. Destroying its
		// children ends a step, and destroying it ends the whole tutorial.
		helpRoot = new GameObject("HelpBoss");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);
		
		// Dimming backdrop for step one; steps two to four build an identical one after helpRoot's
		// children are destroyed.
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		
		// The backdrop gets a collider so it covers the board area with something hittable; the
		// cells meant to stay active are lifted off z 0 instead.
		blackBg.AddComponent<BoxCollider2D>();
		
		// White tint at 60% alpha; Start4 keeps the prefab's RGB and only sets alpha.
		blackBg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.6f);
	
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
		
		// Step one demonstrates the swap of cell [0][5] (block1) with [1][5] (block2). Both are
		// lifted like the three highlighted neighbours [1][4], [1][6] and [2][5]. The candy always
		// goes 0.5 nearer the camera than its block, at z -2.5 against the block's -2.
		block1 = ccms._BlockList[0][5]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);
		
		candy = ccms._BlockList[0][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		// Each mask sits at its cell's local x/y at z -5.5, between the backdrop's -6 and
		// helpRoot's origin, and is destroyed with the other helpRoot children.
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);

		// Hand sprite pointing down, rotated 45°, placed 0.25 to the right of block1 at z -8, in
		// front of the backdrop and masks.
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.GetComponent<tk2dSprite>().SetSprite("Hand_ down");
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x + 0.25f, block1.localPosition.y, -8);
		hand.transform.eulerAngles = new Vector3(0, 0, 45);

		block2 = ccms._BlockList[1][5]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2);
		
		candy = ccms._BlockList[1][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);

		block = ccms._BlockList[1][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		
		candy = ccms._BlockList[1][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

		block = ccms._BlockList[1][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		
		candy = ccms._BlockList[1][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		block = ccms._BlockList[2][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		
		candy = ccms._BlockList[2][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		// Removes colliders from three highlighted neighbours and from [0][4], which is not
		// highlighted. This leaves only [0][5] and [1][5] with colliders among these cells.
		// finish1Start2 adds 0.75×0.75 colliders back to exactly these four.
		block = ccms._BlockList[1][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[1][6]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[2][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[0][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		// Dialog placed 2.5 (0.5*5) below block2's world y and sized 570×160. Its HelpText child
		// gets the "helpBoss1" locale text and its "girl" child is moved and scaled to 0.9.
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(570, 160);
		helpDialog.transform.localPosition = new Vector3(0.37f, block2.transform.position.y - 0.5f*5, -7.6f);
		
		// FindChild throws a NullReferenceException on the chained call if the prefab lacks a
		// "HelpText" or "girl" child.
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpBoss1", 5f);
		helpText.transform.localPosition = new Vector3(0.41f, 0, helpText.transform.localPosition.z);
		helpText.characterSize = 0.08f;
		
		Transform girlObj = helpDialog.transform.FindChild("girl");
		girlObj.localPosition = new Vector3(-2.77f, 0.29f, girlObj.localPosition.z);
		girlObj.transform.localScale = Vector3.one * 0.9f;

		// HandAnim is added only here, and steps two and three fetch it with GetComponent. Start
		// must therefore run before Start2 or Start3, or those calls throw.
		gameObject.AddComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0.25f, 0f, 0.25f, 0.25f);
		
		// Input is turned on once the overlay is built, so the player can make the demonstrated
		// swap.
		ccms.EnableGameInput();
	}
	
	/// <summary>
	/// Ends step one and starts step two; it needs Start to have run, since it uses helpRoot and
	/// ccms.
	/// </summary>
	public void finish1Start2()
	{		
		// Destroy is deferred to the end of the frame, so iterating helpRoot's children while
		// destroying them is safe. The children are still present during this loop.
		foreach (Transform child in helpRoot.transform) 
		{
			Destroy(child.gameObject);
		}
		
		// Cells are re-read from _BlockList rather than taken from the saved fields. After the
		// swap, whatever candy now sits in each of the five lifted positions is reset to z 0.
		block = ccms._BlockList[0][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[0][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		block = ccms._BlockList[1][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[1][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		block = ccms._BlockList[1][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[1][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[1][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[1][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[2][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		// Restores the colliders removed in Start as fresh 0.75×0.75 boxes, not the prefab's
		// originals.
		block = ccms._BlockList[1][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[1][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[2][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[0][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		// Started by name, so the coroutine method must keep the exact name "Start2".
		StartCoroutine("Start2");
	}
	
	/// <summary>
	/// Disables input first, then polls once per frame until the board can be swiped.
	/// </summary>
	IEnumerator Start2()
	{	
		ccms.DisableGameInput();
		
		while (!ccms.canBeSwiped())
		{
			yield return null;
		}
		
		// Input is disabled again after polling, so it is off for the one-second pause whatever
		// changed while the coroutine waited.
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1.0f);
		
		// Input is re-enabled before the overlay is built and enabled again at the end; nothing in
		// between yields, so both happen in the same frame.
		ccms.EnableGameInput();

		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		
		blackBg.AddComponent<BoxCollider2D>();
		
		blackBg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.6f);
		
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
		
		// Step two demonstrates [1][6] (block1) with [2][6] (block2) and highlights [1][5], [1][4]
		// and [2][5].
		block1 = ccms._BlockList[1][6]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);
		
		candy = ccms._BlockList[1][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		
		block2 = ccms._BlockList[2][6]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2);
		
		candy = ccms._BlockList[2][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
		
		// The hand's localPosition is set while it has no parent, so this is a world position.
		// Parenting keeps the world position and recomputes the local one, so z is forced back to
		// -8 in helpRoot space on the next lines.
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y - 0.25f, -8);
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(hand.transform.localPosition.x, hand.transform.localPosition.y, -8);
		// Flipped and rotated -45°, mirroring step one's hand.
		hand.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0, 0, -45);

		block = ccms._BlockList[1][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		
		candy = ccms._BlockList[1][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		block = ccms._BlockList[1][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		
		candy = ccms._BlockList[1][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		block = ccms._BlockList[2][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		
		candy = ccms._BlockList[2][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		// Only the three highlighted neighbours lose their colliders, so block1 and block2 remain
		// the only touchable cells among these.
		block = ccms._BlockList[1][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[1][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[2][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		// Uses block1's world y minus 3 as a local y under helpRoot, which puts the dialog below
		// the demonstrated pair.
		helpDialog.transform.localPosition = new Vector3(0.08f, block1.transform.position.y - 3f, -7.6f);
		
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(620, 180);
		
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpBoss2", 5f);
		
		helpText.characterSize = 0.08f;
		helpText.transform.localPosition = new Vector3(0.7f, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
		
		Transform girlObj = helpDialog.transform.FindChild("girl");
		girlObj.localPosition = new Vector3(-2.6f, 0.3f, girlObj.localPosition.z);

		// The arguments run block2-then-block1, the reverse of step one, and use different
		// offsets; the HandAnim added in Start is reused.
		gameObject.GetComponent<HandAnim>().StartHandAnim(block2, block1, hand, 0, -0.15f, -0.25f, -0.25f);
		
		ccms.EnableGameInput();
	}
	
	/// <summary>
	/// Ends step two: clears the overlay, resets the five lifted cells to z 0, restores neighbour
	/// colliders and starts Start3 by name.
	/// </summary>
	public void finish2Start3()
	{
		foreach (Transform child in helpRoot.transform) 
		{
			Destroy(child.gameObject);
		}
		
		block = ccms._BlockList[1][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[1][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[2][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[1][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[1][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[1][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[1][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[2][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		// Adds [2][5] here and again after [1][4]. AddComponent takes effect at once, so the null
		// check below finds the first collider and only resets its size, leaving one collider.
		block = ccms._BlockList[2][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[1][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[1][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[2][5]._Block;
		if (block.gameObject.GetComponent<BoxCollider2D>() == null)
			block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		StartCoroutine("Start3");
	}
	
	/// <summary>
	/// Same wait-for-swipe-then-one-second sequence as Start2, then step three on rows 4–6 of
	/// column 0–1.
	/// </summary>
	IEnumerator Start3()
	{
		ccms.DisableGameInput();
		
		while (!ccms.canBeSwiped())
		{
			yield return null;
		}
		
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1.0f);
		
		ccms.EnableGameInput();

        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		
		blackBg.AddComponent<BoxCollider2D>();
		
		blackBg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.6f);
		
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
		
		// Step three demonstrates [5][0] (block1) with [5][1] (block2). It highlights [4][0] and
		// [6][0] and strips colliders from those two and from [6][1].
		block1 = ccms._BlockList[5][0]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);
		
		candy = ccms._BlockList[5][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		
		block2 = ccms._BlockList[5][1]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2);
		
		candy = ccms._BlockList[5][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
		
		// Set before parenting as in Start2, so these x, y and z are world coordinates kept on
		// parenting. Unlike Start2, z is not re-set afterwards.
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y - .25f, -8);
		hand.transform.parent = helpRoot.transform;
		hand.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0, 0, -45);
		
		block = ccms._BlockList[4][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		
		candy = ccms._BlockList[4][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		block = ccms._BlockList[6][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		
		candy = ccms._BlockList[6][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[4][0]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[6][0]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[6][1]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
		
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		// Dialog goes 3 above block2's world y, where steps one and two placed it below the pair.
		helpDialog.transform.localPosition = new Vector3(0.08f, block2.transform.position.y + 3f, -7.6f);
		
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(620, 180);
		
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpBoss3", 5f);
		
		helpText.characterSize = 0.08f;
		helpText.transform.localPosition = new Vector3(0.7f, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
		
		Transform girlObj = helpDialog.transform.FindChild("girl");
		girlObj.localPosition = new Vector3(-2.6f, 0.3f, girlObj.localPosition.z);		
		
		gameObject.GetComponent<HandAnim>().StartHandAnim(block2, block1, hand, 0, -0.15f, -0.25f, -0.25f);
		
		// Moves the "ObjectiveContainer" object and all its children to layer 9 for this step,
		// through ExtenstionMethods. finish3Start4 sets them to 13. GameObject.Find returns null
		// if no such active object exists.
		ExtenstionMethods.SetLayerRecursively(GameObject.Find("ObjectiveContainer"), 9);
		
		ccms.EnableGameInput();
	}
	
	/// <summary>
	/// Ends step three. It resets only the four cells lifted in Start3 and restores colliders on
	/// the three stripped in Start3. [5][0] and [5][1] keep theirs untouched.
	/// </summary>
	public void finish3Start4()
	{
		foreach (Transform child in helpRoot.transform) 
		{
			Destroy(child.gameObject);
		}
		
		block = ccms._BlockList[5][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[5][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[5][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[5][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[4][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[4][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[6][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[6][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[4][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[6][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[6][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		// Undoes Start3's layer change by setting the objective container tree to layer 13.
		ExtenstionMethods.SetLayerRecursively(GameObject.Find("ObjectiveContainer"), 13);
		
		StartCoroutine("Start4");
	}
	
	/// <summary>
	/// Final step: the same wait sequence, then a larger HelpBox2 dialog with no cell highlights or
	/// hand, closed by an OK button.
	/// </summary>
	IEnumerator Start4()
	{		
		ccms.DisableGameInput();	
		
		while (!ccms.canBeSwiped())
		{
			yield return null;
		}
		
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1.0f);

		ccms.EnableGameInput();
		
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		
		blackBg.AddComponent<BoxCollider2D>();
		
		// Only alpha changes to 0.6 here, so the prefab's own colour is kept. Steps one to three
		// force white.
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
		
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.28f, 0, -7.6f);
		
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(570, 400);
		
		Transform txtObj = helpDialog.transform.FindChild("HelpText");
		
		// The girl figure is hidden in this dialog, and the "line" and "circle" children are
		// switched on.
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.gameObject.SetActive(false);
		
		TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		// Uses 6.5f instead of 5f as the second argument, for the larger 570×400 box.
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpBoss4", 6.5f);
		helpText.transform.localPosition = new Vector3(0, -0.12f, helpText.transform.localPosition.z);
		
		helpText.characterSize = 0.07f;
		
		// For the EN locale only, the configured HelpText object is cloned into the dialog and
		// given the "helpBoss5" text, larger size 0.1 and its own position. The circle then sits
		// at x -1.5 instead of 0.
		if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
		{
			GameObject helptxtObj = GameObject.Instantiate(txtObj.gameObject) as GameObject;
			helptxtObj.transform.parent = helpDialog.transform;
			TextMesh helpTxt = helptxtObj.GetComponent<TextMesh>();
			helpTxt.transform.localPosition =  new Vector3(0.6f, 1.2f, -0.02f);
			
			
			helpTxt.gameObject.AddComponent<LocaleText>();
			helpTxt.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpBoss5");
			helpTxt.characterSize = 0.1f ;
		}

		GameObject line = helpDialog.transform.FindChild("line").gameObject;
		line.SetActive(true);
		line.transform.localPosition = new Vector3(0.0f, 0.6f, line.transform.localPosition.z);
		line.transform.localScale = new Vector3(0.8f, 1.0f, 1.0f);
		
		GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
		circle.SetActive(true);
		if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
		{
			circle.transform.localPosition = new Vector3(-1.5f, 1.2f, circle.transform.localPosition.z);
		}
		else
		{
			circle.transform.localPosition = new Vector3(0, 1.2f, circle.transform.localPosition.z);
		}
		
		// The dart is parented to the circle at its local origin, 0.01 nearer the camera, so it
		// follows the circle's locale-dependent position.
		GameObject dart = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/dartHelp"));
		dart.transform.parent = circle.transform;
		dart.transform.localPosition = new Vector3(0f, 0f, -0.01f);

		// Position is set before parenting, so (0.24, -1.3, -8) is a world position preserved when
		// parented under helpRoot. The name "btnPurple(Clone)" that Unity gives this copy is what
		// OnTouchUpEvent matches on.
		GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		okBtn.transform.localPosition = new Vector3(0.24f, -1.3f, -8.0f);
		Transform okBtnTxt = okBtn.transform.FindChild ("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>();
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok");
		okBtn.transform.parent = helpRoot.transform;
		// x/y scale starts at 0, so the button is invisible until EnableOkBtn grows it.
		okBtn.transform.localScale = new Vector3(0, 0, okBtn.transform.localScale.z);
		
		// Tweening from scale 0 to scale 0 over one second, independent of Time.timeScale, changes
		// nothing and only acts as a delay. iTween then calls EnableOkBtn on this GameObject with
		// the button as its argument.
		iTween.ScaleTo(okBtn, iTween.Hash("x", 0, "y", 0, "time", 1.0f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", gameObject, "oncompleteparams", okBtn));
	}
	
	/// <summary>
	/// Invoked by name from iTween's oncomplete, so its name and single GameObject parameter must
	/// stay as they are. It grows the OK button to full size over 0.4 seconds.
	/// </summary>
	void EnableOkBtn(GameObject okBtn)
	{
		iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
	}
	
	void SetLayerRecursively(GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
		foreach (Transform child in gameObject.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}
	
	/// <summary>
	/// Subscribes the same handler to touch-up and mouse-button-up events. OnDisable removes both,
	/// and it also runs when the component is destroyed, so no handler outlives it.
	/// </summary>
	void OnEnable () 
	{
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
	}	
	
	void OnDisable () 
	{
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}
	
	/*
	EVENTS
	*/
	private void OnTouchUpEvent(Vector2 pos)
	{
		// Only the x and y of the camera ray are passed to the 2D raycast, with a distance of 10.
		// Layer mask 1 << 8 means only colliders on layer 8 can be hit.
		Ray ray = boardCam.ScreenPointToRay(pos);
		RaycastHit2D hit2d = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), new Vector2(ray.direction.x, ray.direction.y), 10.0f, 1 << 8);
		if (hit2d.collider != null)
		{
			// Acts only on the OK button, matched by its instantiated name, and only when
			// GameController allows touches. Taps on anything else are ignored.
			if(hit2d.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable())
			{
				// Blocks further touches for 0.6 seconds, the same length finishThisHelp waits, so
				// a double tap cannot start the teardown twice.
				GameController.instance.DisableTouchForDelay(0.6f);
				GameController.instance.AddButtonTouchEffect(hit2d.transform, true);
				
				// Started by name, so the method must keep the name "finishThisHelp".
				StartCoroutine("finishThisHelp");
			}
		}	
	}	
	
	/// <summary>
	/// Waits 0.6 seconds so the button touch effect can play, then gives input back to the board
	/// and removes the tutorial.
	/// </summary>
	IEnumerator finishThisHelp()
	{
		yield return new WaitForSeconds(0.6f);
		
		ccms.EnableGameInput();
		
		// Destroying helpRoot removes every backdrop, mask, dialog and button created by any step
		// in one call.
		Destroy(helpRoot);
		// Removing this component runs OnDisable and unsubscribes from Gesture, so the tutorial
		// cannot react to touches again.
		Destroy(transform.GetComponent<HelpBoss>());
	}
}
