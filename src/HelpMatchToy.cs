/*
 * Runs a three-step guided tutorial on the match board. Each step dims the board with a
 * translucent overlay, pulls chosen cells and their candies forward in z, puts a mask behind each
 * of them, and shows a hand pointer and a help box; it also strips colliders from neighbouring
 * cells so they can't be touched. Start builds step one. finish1Start2 and finish2Start3 undo the
 * previous step's z changes and colliders, then start a coroutine that waits until
 * GamePlay.instance.canBeSwiped() is true before building the next step. finish3Start4 undoes step
 * three and schedules finishThisHelp, which destroys helpRoot and this component; tapping
 * btnPurple(Clone) takes the same exit early.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HelpMatchToy : MonoBehaviour {
	/// <summary>
	/// Scratch references reused for whichever cell and candy are being adjusted; they hold no
	/// meaning between steps.
	/// </summary>
	Transform block;
	Transform candy;
	GameObject maskBg;
	/// <summary>
	/// Parent of every object this tutorial creates, so clearing its children or destroying it
	/// removes a whole step's overlay at once.
	/// </summary>
	GameObject helpRoot;
	GamePlay apd;
	/// <summary>
	/// The source and target cells of the current step's hand gesture, passed to
	/// HandAnim.StartHandAnim.
	/// </summary>
	Transform block1;
	Transform block2;
	/// <summary>
	/// Camera used to turn touch positions into rays in OnTouchUpEvent.
	/// </summary>
	Camera boardCam;

	// Use this for initialization
	void Start () {
		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		// Points the shared GamePlay.instance at the GamePlay on this same GameObject, so every
		// _BlockList lookup below reads this board.
		GamePlay.instance = transform.GetComponent<GamePlay>();
		helpRoot = new GameObject("HelpMatchToy");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		// Every overlay object is placed relative to helpRoot, so this -0.3 z offset is added to
		// all their local z values.
		helpRoot.transform.localPosition = new Vector3(0,0,-0.3f);
		
		GameObject blackBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		// Keeps the prefab's RGB and only sets alpha to 0.6, so the board stays faintly visible
		// through the overlay.
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		// Layer depths used throughout: cells -2, candies -2.5, masks -5.5, overlay -6, help box
		// -7.6, hand -8. The steps rely on these relative values, so changing one can move a layer
		// in front of or behind another.
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);

		//Block1
		block1 = GamePlay.instance._BlockList[1][4]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);
		candy = GamePlay.instance._BlockList[1][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.SetParent(helpRoot.transform);
		// The mask copies the cell's x and y. It must be set after the cell's own z change, though
		// only x and y are read here.
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);

		GameObject hand = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		// Hand sits 0.25 below the source cell's centre, unflipped and tilted 45 degrees; step two
		// flips it and uses -45 instead.
		hand.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y-0.25f, -8);
		hand.transform.GetComponent<tk2dSprite>().FlipX = false;
		hand.transform.eulerAngles = new Vector3(0f,0f,45);

		//Block2
		block2 = GamePlay.instance._BlockList[2][4]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2);
		candy = GamePlay.instance._BlockList[2][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.SetParent(helpRoot.transform);
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);

		//Block3
		block = GamePlay.instance._BlockList[2][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = GamePlay.instance._BlockList[2][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.SetParent(helpRoot.transform);
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

		//Block4
		block = GamePlay.instance._BlockList[2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = GamePlay.instance._BlockList[2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.SetParent(helpRoot.transform);
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

		// Removes colliders from seven cells: the neighbours of the gesture cells plus the lifted
		// [2][2] and [2][3]. Of the four lifted cells, only block1 and block2 keep a collider.
		// finish1Start2 re-adds colliders to exactly these seven cells.
		block = GamePlay.instance._BlockList[0][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[1][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[1][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[2][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[3][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[2][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[2][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());


		// helpBox
		GameObject helpDialog = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpBox helpbox = helpDialog.GetComponent<helpBox>();
		helpbox.OverwriteAniamtions = true;
		helpbox.LandscapeScale = new Vector3(.8f, .8f, 1f);
		helpbox.UpdatePosition = true;
		helpbox.UpdateToCameraPosition = false;
		helpbox.LandScapePosition = new Vector3(-1.1f, -1.5f, -7.6f);
		helpbox.PortraitPosition = new Vector3(0.18f, 3.15f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(500,250);
		// Only LandscapeLeft and Portrait are handled; any other orientation leaves the help box
		// at the prefab's default position.
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.localPosition = helpbox.LandScapePosition;
		}else if(OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.transform.localPosition = helpbox.PortraitPosition;
		}
		// Expects the HelpBox1 prefab to have a child named HelpText with a TextMesh; FindChild
		// returns null otherwise and the GetComponent call throws.
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.characterSize = 0.09f;
		helpText.transform.localPosition = new Vector3(0, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
		// Text comes from the locale key helpToy1. Step three uses helpToy2 with 4 instead of 4.5
		// and a slightly larger character size.
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpToy1", 4.5f);
		// HandAnim is added only here. Start2 later fetches this same component with GetComponent,
		// so step two depends on Start having run first.
		this.gameObject.AddComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0, 0.15f,.25f,-.25f);
		GamePlay.instance.EnableGameInput();
	}

	/// <summary>
	/// Ends step one. Destroy is deferred to the end of the frame, so removing children while
	/// iterating helpRoot.transform does not disturb the loop; the children are gone before Start2
	/// builds new ones.
	/// </summary>
	public void finish1Start2()
	{
		foreach(Transform t in helpRoot.transform){
			Destroy(t.gameObject);
		}

		//Block1
		block = GamePlay.instance._BlockList[1][4]._Block;
		// Returns each lifted cell and candy to z 0; x and y are left as they are.
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = GamePlay.instance._BlockList[1][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		//Block2
		block = GamePlay.instance._BlockList[2][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = GamePlay.instance._BlockList[2][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		//Block3
		block = GamePlay.instance._BlockList[2][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = GamePlay.instance._BlockList[2][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		//Block4
		block = GamePlay.instance._BlockList[2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = GamePlay.instance._BlockList[2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);




		// Restores colliders on the same seven cells Start stripped, each sized 0.75 by 0.75.
		block = GamePlay.instance._BlockList[0][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		// AddComponent returns the new collider, and GetComponent fetches it again here to set its
		// size.
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[1][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[1][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[2][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[3][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[2][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[2][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		// Started by name, so StopCoroutine("Start2") could cancel it.
		StartCoroutine("Start2");
	}

	/// <summary>
	/// Builds step two once the board is ready. It polls canBeSwiped each frame with input
	/// disabled, then waits one more second before re-enabling input and laying out the overlay.
	/// </summary>
	IEnumerator Start2()
	{
		GamePlay.instance.DisableGameInput();
		while(!GamePlay.instance.canBeSwiped())
		{
			yield return null;
		}
		GamePlay.instance.DisableGameInput();
		yield return new WaitForSeconds(1);
		GamePlay.instance.EnableGameInput();
		GameObject blackBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);

		//Block1
		block1 = GamePlay.instance._BlockList[1][5]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);
		candy = GamePlay.instance._BlockList[1][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.SetParent(helpRoot.transform);
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);

		GameObject hand = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y-0.25f, -8);
		// Flipped and rotated -45 degrees, mirroring step one's hand for the opposite direction.
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0f,0f,-45);

		//Block2
		block2 = GamePlay.instance._BlockList[1][6]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2);
		candy = GamePlay.instance._BlockList[1][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.SetParent(helpRoot.transform);
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);

		//Block3
		block = GamePlay.instance._BlockList[0][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = GamePlay.instance._BlockList[0][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.SetParent(helpRoot.transform);
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

		//Block4
		block = GamePlay.instance._BlockList[2][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = GamePlay.instance._BlockList[2][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.SetParent(helpRoot.transform);
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

		block = GamePlay.instance._BlockList[3][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = GamePlay.instance._BlockList[3][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.SetParent(helpRoot.transform);
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);


		// Strips colliders from six cells around the gesture; finish2Start3 restores exactly these
		// six. [0][5], [2][5] and [3][5] are lifted and also lose their colliders, so only the two
		// gesture cells remain touchable.
		block = GamePlay.instance._BlockList[1][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[0][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[2][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[0][6]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[2][6]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[3][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());


		// helpBox
		GameObject helpDialog = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.SetParent(helpRoot.transform);
		// This help box gets a fixed local position with no orientation check, no helpBox settings
		// and no locale text, unlike steps one and three.
		helpDialog.transform.localPosition = new Vector3(0,320,-7.6f);
		// Reuses the HandAnim added in Start; the negated fifth and sixth arguments differ from
		// step one's call.
		this.gameObject.GetComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0, -0.15f,-0.25f,-.25f);
		GamePlay.instance.EnableGameInput();
	}


	/// <summary>
	/// Ends step two. It clears helpRoot and resets the five cells Start2 lifted.
	/// </summary>
	public void finish2Start3()
	{
		foreach(Transform t in helpRoot.transform){
			Destroy(t.gameObject);
		}

		//Block1
		block = GamePlay.instance._BlockList[1][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = GamePlay.instance._BlockList[1][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		//Block2
		block = GamePlay.instance._BlockList[1][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = GamePlay.instance._BlockList[1][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		//Block3
		block = GamePlay.instance._BlockList[0][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = GamePlay.instance._BlockList[0][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		//Block4
		block = GamePlay.instance._BlockList[2][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = GamePlay.instance._BlockList[2][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		block = GamePlay.instance._BlockList[3][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = GamePlay.instance._BlockList[3][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);




		// Restores the six colliders Start2 removed, each sized 0.75 by 0.75.
		block = GamePlay.instance._BlockList[1][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[0][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[2][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[0][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[2][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[3][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		StartCoroutine("Start3");
	}

	/// <summary>
	/// Builds step three with the same wait-for-board sequence as Start2. It lifts [3][3] and
	/// [3][5], uses [3][5] as block1 for the hand and calls no HandAnim.
	/// </summary>
	IEnumerator Start3()
	{
		GamePlay.instance.DisableGameInput();
		while(!GamePlay.instance.canBeSwiped())
		{
			yield return null;
		}
		GamePlay.instance.DisableGameInput();
		yield return new WaitForSeconds(1);
		GamePlay.instance.EnableGameInput();
		GameObject blackBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);

		//Block1
		block = GamePlay.instance._BlockList[3][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = GamePlay.instance._BlockList[3][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.SetParent(helpRoot.transform);
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

		//Block2
		block1 = GamePlay.instance._BlockList[3][5]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);
		candy = GamePlay.instance._BlockList[3][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		maskBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.SetParent(helpRoot.transform);
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		// Loads the HandAnim prefab rather than Hand, so any motion here comes from the prefab,
		// not from the HandAnim component.
		GameObject hand = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y-0.25f, -8);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0f,0f,-45);


		// helpBox
		GameObject helpDialog = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpBox helpbox = helpDialog.GetComponent<helpBox>();
		helpbox.OverwriteAniamtions = true;
		helpbox.LandscapeScale = new Vector3(.8f, .8f, 1f);
		helpbox.UpdatePosition = true;
		helpbox.UpdateToCameraPosition = false;
		helpbox.LandScapePosition = new Vector3(0, -2f, -7.6f);
		helpbox.PortraitPosition = new Vector3(0.5f, -2.1f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(500,250);
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.localPosition = helpbox.LandScapePosition;
		}else if(OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.transform.localPosition = helpbox.PortraitPosition;
		}
		// Text is recentred horizontally before LocaleText is added, the reverse of Start's order.
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3(0, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.characterSize = 0.095f;
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpToy2", 4f);
		// Colliders come off the four neighbours of [3][5] only; finish3Start4 restores exactly
		// these four.
		block = GamePlay.instance._BlockList[2][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[3][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[3][6]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = GamePlay.instance._BlockList[4][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		GamePlay.instance.EnableGameInput();
	}
	/// <summary>
	/// Ends step three without clearing helpRoot. callMe does that after 0.1 s, and finishThisHelp
	/// runs at 0.6 s, after callMe's loop has already destroyed the children.
	/// </summary>
	public void finish3Start4()
	{
		//Block1
		block = GamePlay.instance._BlockList[3][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = GamePlay.instance._BlockList[3][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		//Block2
		block = GamePlay.instance._BlockList[3][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = GamePlay.instance._BlockList[3][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);


		block = GamePlay.instance._BlockList[2][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[3][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[3][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = GamePlay.instance._BlockList[4][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);

		// Sets helpMatchToyStage to 0 on GamePlay, as the purple-button exit also does.
		GamePlay.instance.helpMatchToyStage = 0;
		StartCoroutine("callMe");
		Invoke("finishThisHelp",0.6f);
	}

	/// <summary>
	/// Removes the overlay at once, then starts shrinking the help box. Finding children by their
	/// "(Clone)" names, which Instantiate gives them, requires Start3 to have created both;
	/// otherwise FindChild returns null and .gameObject throws.
	/// </summary>
	IEnumerator callMe()
	{
		Destroy(helpRoot.transform.FindChild("BlackBg(Clone)").gameObject);
		GameObject h = helpRoot.transform.FindChild("HelpBox1(Clone)").gameObject;
		// Disabling the Animator stops it from driving the help box's transform, so it can't
		// override the iTween scale.
		h.GetComponent<Animator>().enabled = false;
        // The tween targets x 0.05 and y 0.15 over 0.25 s, but the wait below is only 0.1 s, so
        // the box is destroyed partway through the shrink.
        iTween.ScaleTo(h, iTween.Hash("x", 0.05f, "y", 0.15f, "time", 0.25f));
        yield return new WaitForSeconds(0.1f);
		foreach(Transform t in helpRoot.transform){
			Destroy(t.gameObject);
		}
	}



    /// <summary>
    /// Scales a button up to full size over 0.4 s. Because it ignores the time scale, it still
    /// animates while Time.timeScale is 0.
    /// </summary>
    private void EnableOkBtn(GameObject okBtn)
    {
        iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
    }

	/// <summary>
	/// Subscribes both touch-up and mouse-up to one handler; OnDisable removes the same pair, so a
	/// disabled or destroyed component no longer gets events.
	/// </summary>
	void OnEnable(){
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
	}
	
	void OnDisable(){
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}
	
	void OnTouchUpEvent(Vector2 pos)
	{
		// Builds a ray through the touch point from the board camera.
		Ray theRay = boardCam.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));
		RaycastHit2D hit;

		// A 2D raycast up to distance 10 along the ray, limited by the mask 1<<8 to colliders on
		// layer 8.
		if (hit=Physics2D.Raycast(theRay.origin, theRay.direction, 10, 1<<8)) {
			if(hit.collider!=null){
				// Matches the button by its instantiated clone name, so renaming the prefab breaks
				// this check.
				if(hit.transform.name.Equals("btnPurple(Clone)"))
				{
					// Blocks touches for 0.6 s, longer than the 0.5 s before finishThisHelp runs,
					// so a second tap can't start another exit in that gap.
					if(GameController.instance.isTouchAvailable())
					{
						GameController.instance.DisableTouchForDelay(.6f);
						GameController.instance.AddButtonTouchEffect(hit.transform,true);
						GamePlay.instance.helpMatchToyStage = 0;
						Invoke("finishThisHelp",0.5f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Destroying helpRoot removes every overlay object still under it. Destroying this component
	/// triggers OnDisable, which unsubscribes the touch handlers.
	/// </summary>
	public void finishThisHelp(){
		Destroy(helpRoot);
		Destroy(transform.GetComponent<HelpMatchToy>());
	}

}
