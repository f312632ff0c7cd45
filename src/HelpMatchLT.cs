/*
 * Runs a scripted, step-by-step tutorial over the match board. Each step dims the screen and lifts
 * chosen cells' blocks and candies off the board plane, with a mask behind each. It also strips
 * the colliders of nearby cells so that only the demonstrated swap can be made, then shows a
 * localized dialog and a hand pointer. The public finish methods clear helpRoot's children, drop
 * the lifted cells back to z 0, rebuild the colliders they removed and start the next step's
 * coroutine by name. Each coroutine first waits, with input off, until GamePlay reports the board
 * can be swiped. The last step shows a large explanatory box whose OK button, detected through
 * Gesture touch-up events, destroys the overlay and this component. Start must run first, because
 * it creates helpRoot, finds the camera and adds the HandAnim that later steps fetch.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Expects a GamePlay component on the same GameObject and a scene object named Camera-Gameplay;
/// all cell access goes through GamePlay's _BlockList indexed as [i][j].
/// </summary>
public class HelpMatchLT : MonoBehaviour {
	
	/// <summary>
	/// Scratch reference to whichever cell block is being lifted, lowered or stripped of its
	/// collider; it is overwritten at almost every step, so its value between calls carries no
	/// meaning.
	/// </summary>
	private Transform block;
	/// <summary>
	/// Scratch reference to the candy of the cell currently handled, moved in step with block.
	/// </summary>
	private Transform candy;
	/// <summary>
	/// Holds only the most recently created mask; earlier masks are reached through helpRoot's
	/// children when a step is torn down.
	/// </summary>
	private GameObject maskBg;
	/// <summary>
	/// Parent of every overlay object a step creates; each finish method destroys its children and
	/// finishThisHelp destroys the root itself.
	/// </summary>
	private GameObject helpRoot;
	/// <summary>
	/// The GamePlay on this GameObject: source of the board cells and the switch for game input.
	/// </summary>
	private GamePlay ccms;
	/// <summary>
	/// First cell of the demonstrated swap, passed with block2 to StartHandAnim; Start3 and Start4
	/// reassign both.
	/// </summary>
	private Transform block1;
	private Transform block2;
	
	/// <summary>
	/// Used both to turn touch positions into rays and to place the final dialog at the camera's
	/// height.
	/// </summary>
	private Camera boardCam;
	// Use this for initialization
	void Start () {
		// Found by GameObject name, so a renamed camera leaves this lookup failing and breaks
		// every raycast in OnTouchUpEvent.
		boardCam = GameObject.Find ("Camera-Gameplay").GetComponent<Camera>();
		// GamePlay has to sit on this same GameObject, since every cell lookup below reads its
		// _BlockList.
		ccms  = transform.GetComponent<GamePlay>();
		
		// A fresh root per help run keeps all overlay objects under one transform so a step can
		// clear them in one loop.
		helpRoot = new GameObject("HelpMatchLT");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		// The root sits 0.3 below the gameplay root's z, and the overlay children's z values are
		// relative to it.
		helpRoot.transform.localPosition = new Vector3(0, 0, -.3f);
		
		// Full-screen dimming layer for the first step.
		GameObject blackBg1 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg1.transform.parent = helpRoot.transform;
		// The collider gives the dim layer a 2D physics shape; it is destroyed with the other
		// helpRoot children when the step ends.
		blackBg1.AddComponent<BoxCollider2D>();
		SpriteRenderer sr1 = blackBg1.GetComponent<SpriteRenderer>();
		// Keeps the prefab's RGB and sets alpha to 0.6, so the board stays visible under a mostly
		// opaque dark layer.
		sr1.color = new Color(sr1.color.r,sr1.color.g,sr1.color.b,0.6f);
		// Depth values used throughout: board at 0, lifted block -2, its candy -2.5, cell mask
		// -5.5, dim layer -6, dialogs -7.6, hand -8; changing one changes what draws over what.
		blackBg1.transform.localPosition = new Vector3(blackBg1.transform.localPosition.x,blackBg1.transform.localPosition.y,-6);
		
		
		//first schema
		block1 = ccms._BlockList[0][8]._Block;
		// Lifts the block of cell [0][8] off the board plane and its candy half a unit further;
		// finish1Start2 puts both back to z 0.
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y , -2);
		candy = ccms._BlockList[0][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		// One mask per lifted cell, placed at the cell's x and y between the cell and the dim
		// layer.
		maskBg= (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		// The hand sits 0.6 left of block1, the same -0.6 that is later passed as the first offset
		// to StartHandAnim.
		hand.transform.localPosition = new Vector3(block1.localPosition.x-.6f, block1.localPosition.y ,-8);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		// Flipped and tilted 45 degrees so the pointer leans toward the cell; the other Hand
		// placements repeat this.
		hand.transform.eulerAngles = new Vector3(0,0,-45);


	
		//second schema
		block2 = ccms._BlockList[1][8]._Block;
		// block2 is the other end of the swap the hand demonstrates.
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y , -2);
		candy = ccms._BlockList[1][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);

		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);
		
		
		//too scheme
		
		block = ccms._BlockList[2][8]._Block;
		// Cells [2][8] and [3][8] are lifted and masked too, but their colliders are removed
		// below, so they show through the dim layer without being swipeable.
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , -2);
		candy = ccms._BlockList[2][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		//four schema
		
		block = ccms._BlockList[3][8]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , -2);
		candy = ccms._BlockList[3][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		//1_6
		block = ccms._BlockList[1][6]._Block;
		// Cells [1][6] and [1][7] are lifted and masked the same way and also lose their colliders
		// below.
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , -2);
		candy = ccms._BlockList[1][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[1][7]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , -2);
		candy = ccms._BlockList[1][7]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[1][6]._Block;
		// Of the six lifted cells only [0][8] and [1][8] keep colliders, and the unlifted [0][7]
		// loses its own as well; finish1Start2 re-adds exactly these five.
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[1][7]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][8]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][8]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[0][7]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		// First dialog, placed low on the screen at y -2.
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));	
		helpDialog.transform.parent=helpRoot.transform;

		helpDialog.transform.localPosition = new Vector3(.3f,-2,-7.6f);
		// Sliced-sprite size in sprite units; the text and girl offsets below are tuned to 600 by
		// 180.
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions  = new Vector2(600,180);
		Transform GirlObj = helpDialog.transform.FindChild("girl");
		GirlObj.localPosition = new Vector3(-2.84f,.27f,GirlObj.localPosition.z);
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		// Text comes from locale ID helpLT1 through LocaleText rather than being set directly on
		// the TextMesh.
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpLT1",5f);
		helpText.characterSize = .095f;
		helpText.transform.localPosition = new Vector3(.26f,helpText.transform.localPosition.y,helpText.transform.localPosition.z);
		
		// HandAnim is added here once and fetched again by Start3 and Start4, so those steps rely
		// on this Start having run on the same GameObject.
		gameObject.AddComponent<HandAnim>().StartHandAnim(block1,block2,hand,-.6f,0,-.25f,-.25f);
		
		// Input comes back on only after every collider edit above, so the first touch already
		// meets the restricted board.
		ccms.EnableGameInput();
	}
	
	/// <summary>
	/// Ends the first step: clears the overlay, lowers the six cells Start lifted and rebuilds the
	/// five colliders Start removed, then starts Start2.
	/// </summary>
	public void finish1Start2(){
		//destroy current objs;
						foreach(Transform origChild in helpRoot.transform) {
					        		 Destroy (origChild.gameObject);
					    		}
		
		block = ccms._BlockList[0][8]._Block;
		// Only z is reset; x and y stay as GamePlay left them.
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[0][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		block = ccms._BlockList[1][8]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[1][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		
		block = ccms._BlockList[2][8]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[2][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		block = ccms._BlockList[3][8]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[3][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		block = ccms._BlockList[1][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[1][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		block = ccms._BlockList[1][7]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[1][7]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);

		
		block = ccms._BlockList[1][6]._Block;
		// Each restored cell gets a new collider set to 0.75 by 0.75, whatever size the removed
		// one had.
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[1][7]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[2][8]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
			
		block = ccms._BlockList[3][8]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[0][7]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		
		// Started by string name, so the coroutine must keep the name Start2; a rename fails only
		// at run time.
		StartCoroutine("Start2");
	}
	
	/// <summary>
	/// Second step: waits with input off until GamePlay reports the board can be swiped, pauses one
	/// second, then builds an overlay focused on cell [3][8].
	/// </summary>
	IEnumerator Start2(){
		ccms.DisableGameInput();
		while(!ccms.canBeSwiped()){
			yield return null;
		}
		// Disabled again once the wait ends, so input stays off through the one-second pause
		// whatever changed it during the loop.
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1f);
		// Input is re-enabled before the overlay is built.
		ccms.EnableGameInput();
		
		GameObject blackBg2 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg2.transform.parent = helpRoot.transform;
		blackBg2.AddComponent<BoxCollider2D>();
		SpriteRenderer sr2 = blackBg2.GetComponent<SpriteRenderer>();
		sr2.color = new Color(sr2.color.r,sr2.color.g,sr2.color.b,0.6f);
		blackBg2.transform.localPosition = new Vector3(blackBg2.transform.localPosition.x,blackBg2.transform.localPosition.y,-6);
		
		// HelpBox2 prefab, placed above centre at y 1.7 and sized 510 by 330.
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));	
		helpDialog.transform.parent=helpRoot.transform;

		helpDialog.transform.localPosition = new Vector3(-.5f,1.7f,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions  = new Vector2(510,330);
		GameObject helptextObj = helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh helpText = helptextObj.GetComponent<TextMesh>();
		// Main text moves to y -0.62 to leave room for the line and circle shown above it.
		helpText.transform.localPosition = new Vector3(0,-.62f,helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpLT3",5f);
		// English gets a second text object above the first, cloned from it and set to helpLT2;
		// other locales show only helpLT3.
		if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN){
			GameObject helptxtObj = (GameObject)Instantiate(helptextObj);
			helptxtObj.transform.parent = helpDialog.transform;
			TextMesh helpTxt = helptxtObj.GetComponent<TextMesh>();
			helpTxt.transform.localPosition = new Vector3(.71f,.86f,-.02f);
			helpTxt.gameObject.AddComponent<LocaleText>();
			helpTxt.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpLT2",2f);
		}
		
		GameObject GirlObj = helpDialog.transform.FindChild("girl").gameObject;
		// The girl picture is hidden for this dialog layout.
		GirlObj.gameObject.SetActive(false);
		
		GameObject line = helpDialog.transform.FindChild("line").gameObject;
		line.SetActive(true);
		line.transform.localPosition = new Vector3(.0f,.18f,line.transform.localPosition.z);
		// Line narrowed to 80% width in x.
		line.transform.localScale = new Vector3(.8f,1,1);
		
		
		GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
		circle.SetActive(true);
		
		// With the extra English text the circle sits at x -1.41, otherwise it is centred at 0.
		if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN){
			circle.transform.localPosition = new Vector3(-1.41f,.84f, circle.transform.localPosition.z);
		}else{
			circle.transform.localPosition = new Vector3(0f,.84f, circle.transform.localPosition.z);
		}
		
		// A Candy_1 prefab whose sprite is swapped by name to Candy_6_Wrapper, so the name must
		// exist in the sprite's collection.
		GameObject Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>() as tk2dSprite;
  		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_6_Wrapper");
		Candy.transform.parent = circle.transform;
		// Nested in the circle, 0.01 in front of it.
		Candy.transform.localPosition = new Vector3(0,0,-.01f);
		
		
		
		block = ccms._BlockList[3][8]._Block;
		// Only [3][8] is lifted in this step; finish2Start3 lowers it again.
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , -2);
		candy = ccms._BlockList[3][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		
		// This step loads the HandAnim prefab instead of Hand, places it 0.5 left of the cell and
		// makes no StartHandAnim call.
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block.localPosition.x-.5f, block.localPosition.y ,-8);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0,0,-45);
		
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		
		block = ccms._BlockList[3][7]._Block;
		// Removing the colliders of [3][7], [2][8] and [4][8] limits what can be swiped around
		// [3][8]; finish2Start3 restores these three.
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[2][8]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[4][8]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
	}
	
	/// <summary>
	/// Ends the second step: clears the overlay, lowers [3][8], rebuilds the three colliders Start2
	/// removed, then starts the coroutine named Start5.
	/// </summary>
	public void finish2Start3(){
		//destroy current objs;
						foreach(Transform origChild in helpRoot.transform) {
					        		 Destroy (origChild.gameObject);
					    		}

		block = ccms._BlockList[3][8]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[3][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		block = ccms._BlockList[3][7]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[2][8]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[4][8]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);

		// Started by string name, like the other step coroutines.
		StartCoroutine("Start5");
	}
	
	/// <summary>
	/// Third step, with the same wait, pause and re-enable pattern as Start2, focused on the swap
	/// between [3][1] and [4][1].
	/// </summary>
	IEnumerator Start3(){
		ccms.DisableGameInput();
		while(!ccms.canBeSwiped()){
			yield return null;
		}
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1f);
		ccms.EnableGameInput();
		
		// Dim layer rebuilt for this step, since the finish method destroyed the previous one.
		GameObject blackBg4 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg4.transform.parent = helpRoot.transform;
		blackBg4.AddComponent<BoxCollider2D>();
		SpriteRenderer sr4 = blackBg4.GetComponent<SpriteRenderer>();
		sr4.color = new Color(sr4.color.r,sr4.color.g,sr4.color.b,0.6f);
		blackBg4.transform.localPosition = new Vector3(blackBg4.transform.localPosition.x,blackBg4.transform.localPosition.y,-6);
		
		GameObject helpDialog4 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));	
		helpDialog4.transform.parent=helpRoot.transform;

		// Same HelpBox1 layout as the first step but raised to y 2, with the text at x 0.43.
		helpDialog4.transform.localPosition = new Vector3(.3f,2f,-7.6f);
		helpDialog4.GetComponent<tk2dSlicedSprite>().dimensions  = new Vector2(600,180);
		TextMesh helpText4 = helpDialog4.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText4.gameObject.AddComponent<LocaleText>();
		helpText4.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpLT1",5f);
		helpText4.characterSize = .095f;
		helpText4.transform.localPosition = new Vector3(.43f,helpText4.transform.localPosition.y,helpText4.transform.localPosition.z);
		
		Transform GirlObj4 = helpDialog4.transform.FindChild("girl");
		GirlObj4.localPosition = new Vector3(-2.8f,.28f,GirlObj4.localPosition.z);
		
		
		block1 = ccms._BlockList[3][1]._Block;
		// block1 is [3][1] and block2 below is [4][1]; the pair is handed to StartHandAnim at the
		// end.
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y , -2);
		candy = ccms._BlockList[3][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg= (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		GameObject hand4 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand4.transform.parent = helpRoot.transform;
		// Hand offset -0.25 here matches the first offset given to StartHandAnim below.
		hand4.transform.localPosition = new Vector3(block1.localPosition.x-.25f, block1.localPosition.y ,-8);
		hand4.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand4.transform.eulerAngles = new Vector3(0,0,-45);
		
		
		block2 = ccms._BlockList[4][1]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y , -2);
		candy = ccms._BlockList[4][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);
		
		// Cells [5][1], [6][1], [4][0] and [4][2] are lifted and masked as well, but lose their
		// colliders below.
		block = ccms._BlockList[5][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , -2);
		candy = ccms._BlockList[5][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[6][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , -2);
		candy = ccms._BlockList[6][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		//4_0
		block = ccms._BlockList[4][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , -2);
		candy = ccms._BlockList[4][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[4][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , -2);
		candy = ccms._BlockList[4][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[4][0]._Block;
		// Seven colliders go: the lifted [4][0], [4][2], [5][1] and [6][1], plus the unlifted
		// [3][0], [3][2] and [2][1]; [3][1] and [4][1] keep theirs, and finish3Start4 rebuilds all
		// seven.
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[4][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[5][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[6][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[3][0]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[3][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[2][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		// Fetches the HandAnim added in Start and restarts it with the new pair and this step's
		// offsets.
		gameObject.GetComponent<HandAnim>().StartHandAnim(block1,block2,hand4,-.25f,0,-.25f,.25f);
	}
	
	
		/// <summary>
		/// Ends the third step: lowers the six cells lifted by Start3, rebuilds its seven removed
		/// colliders and starts Start4.
		/// </summary>
		public void finish3Start4(){
		//destroy current objs;
						foreach(Transform origChild in helpRoot.transform) {
					        		 Destroy (origChild.gameObject);
					    		}


		block = ccms._BlockList[3][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[3][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		block = ccms._BlockList[4][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[4][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		block = ccms._BlockList[5][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[5][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		block = ccms._BlockList[6][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[6][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		block = ccms._BlockList[4][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[4][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		block = ccms._BlockList[4][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[4][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);

		
		block = ccms._BlockList[5][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[6][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[4][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[4][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
			
		block = ccms._BlockList[3][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[3][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[2][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		  // Started by string name, so Start4 must keep that name.
		  StartCoroutine("Start4");
	}
	
	
	/// <summary>
	/// Fourth step, with the same wait pattern, focused on the swap between [6][1] and [6][2], with
	/// [6][3] and [6][4] lifted alongside.
	/// </summary>
	IEnumerator Start4(){
		ccms.DisableGameInput();
		while(!ccms.canBeSwiped()){
			yield return null;
		}
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1f);
		ccms.EnableGameInput();
		
		GameObject blackBg5 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg5.transform.parent = helpRoot.transform;
		blackBg5.AddComponent<BoxCollider2D>();
		SpriteRenderer sr5 = blackBg5.GetComponent<SpriteRenderer>();
		sr5.color = new Color(sr5.color.r,sr5.color.g,sr5.color.b,0.6f);
		blackBg5.transform.localPosition = new Vector3(blackBg5.transform.localPosition.x,blackBg5.transform.localPosition.y,-6);
		
		GameObject helpDialog5 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));	
		helpDialog5.transform.parent=helpRoot.transform;

		helpDialog5.transform.localPosition = new Vector3(.3f,-0,-7.6f);
		// Slightly narrower box, 580 wide, with smaller characters at 0.085 for the helpLT4 text.
		helpDialog5.GetComponent<tk2dSlicedSprite>().dimensions  = new Vector2(580,180);
		TextMesh helpText5 = helpDialog5.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText5.gameObject.AddComponent<LocaleText>();
		helpText5.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpLT4",5f);
		helpText5.characterSize = .085f;
		helpText5.transform.localPosition = new Vector3(.5f,helpText5.transform.localPosition.y,helpText5.transform.localPosition.z);
		
		Transform GirlObj5 = helpDialog5.transform.FindChild("girl");
		GirlObj5.localPosition = new Vector3(-2.5f,.28f,GirlObj5.localPosition.z);
		
		// block1 is [6][1] and block2 is [6][2].
		block1 = ccms._BlockList[6][1]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y , -2);
		candy = ccms._BlockList[6][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg= (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		GameObject hand5 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand5.transform.parent = helpRoot.transform;
		// Hand 0.25 left of block1, again matching StartHandAnim's first offset.
		hand5.transform.localPosition = new Vector3(block1.localPosition.x-.25f, block1.localPosition.y ,-8);
		hand5.transform.eulerAngles = new Vector3(0,0,-45);
		hand5.transform.GetComponent<tk2dSprite>().FlipX = true;
		
		block2 = ccms._BlockList[6][2]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y , -2);
		candy = ccms._BlockList[6][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);
		
		block = ccms._BlockList[6][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , -2);
		candy = ccms._BlockList[6][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[6][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , -2);
		candy = ccms._BlockList[6][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		//6_0
		//6_3
		//6_4
		block = ccms._BlockList[6][3]._Block;
		// The lifted [6][3] and [6][4] lose their colliders, as do the unlifted [6][0], [7][1],
		// [7][2], [5][1] and [5][2]; only [6][1] and [6][2] stay swipeable.
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[6][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[6][0]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[7][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[7][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[5][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[5][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());

		// Same HandAnim component, restarted for this step's pair.
		gameObject.GetComponent<HandAnim>().StartHandAnim(block1,block2,hand5,-.25f,0,-.25f,-.25f);
	}
	
	
	/// <summary>
	/// Ends the fourth step: lowers the four cells Start4 lifted, rebuilds its seven removed
	/// colliders and starts Start5.
	/// </summary>
	public void finish4End(){
				//destroy current objs;
						foreach(Transform origChild in helpRoot.transform) {
					        		 Destroy (origChild.gameObject);
					    		}

		block = ccms._BlockList[6][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[6][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		block = ccms._BlockList[6][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[6][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		block = ccms._BlockList[6][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[6][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		
		block = ccms._BlockList[6][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y , 0);
		candy = ccms._BlockList[6][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y , 0);
		

		
		block = ccms._BlockList[6][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[6][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[6][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[7][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[7][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[5][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		block = ccms._BlockList[5][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f,.75f);
		
		
		// Started by string name; Start5 is the final step.
		StartCoroutine("Start5");
	}
	
	
	/// <summary>
	/// Final step: lifts no cells and removes no colliders, and shows a tall explanatory box that
	/// only its OK button closes.
	/// </summary>
	IEnumerator Start5(){
		ccms.DisableGameInput();
		while(!ccms.canBeSwiped()){
			yield return null;
		}
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1f);
		ccms.EnableGameInput();
		
		GameObject blackBg6 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg6.transform.parent = helpRoot.transform;
		blackBg6.AddComponent<BoxCollider2D>();
		SpriteRenderer sr6 = blackBg6.GetComponent<SpriteRenderer>();
		sr6.color = new Color(sr6.color.r,sr6.color.g,sr6.color.b,0.6f);
		blackBg6.transform.localPosition = new Vector3(blackBg6.transform.localPosition.x,blackBg6.transform.localPosition.y,-6);
		
		
		
		GameObject helpDialog6 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));	
		// These helpBox fields are set right after instantiation and before parenting; how they
		// are used lives in helpBox.
		helpDialog6.GetComponent<helpBox>().LandscapeScale = new Vector3(.65f,.65f,1);
		helpDialog6.GetComponent<helpBox>().OverwriteAniamtions = true;
		helpDialog6.GetComponent<helpBox>().OrigionalScale = new Vector3(.9f,.9f,1);
		helpDialog6.GetComponent<helpBox>().UpdatePosition = true;
		
		helpDialog6.transform.parent=helpRoot.transform;
		// y comes from the board camera at this moment, so the box is centred on wherever the
		// camera sits.
		helpDialog6.transform.localPosition = new Vector3(0,boardCam.transform.localPosition.y,-7.6f);
		// 600 by 1020 fits the title at the top, the two shape rows, the demo and the button at
		// the bottom.
		helpDialog6.GetComponent<tk2dSlicedSprite>().dimensions  = new Vector2(600,1020);
		
		TextMesh helpText6 = helpDialog6.transform.FindChild("HelpText").GetComponent<TextMesh>();
		// Title text near the top edge at y 3.76, using locale ID helpLT5.
		helpText6.transform.localPosition = new Vector3(0,3.76f,helpText6.transform.localPosition.z);
		helpText6.gameObject.AddComponent<LocaleText>();
		helpText6.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpLT5",5.5f);

		Transform GirlObj = helpDialog6.transform.FindChild("girl");
		GirlObj.gameObject.SetActive(false);
		
		GameObject equal = helpDialog6.transform.FindChild("equal").gameObject;
		equal.SetActive(true);
		equal.transform.localPosition = new Vector3(-1.4f,.2f,equal.transform.localPosition.z);
		
		// Cloning the activated equal sign gives a second one at x 1.4, mirroring the left one at
		// -1.4.
		GameObject equal2 = (GameObject)Instantiate(equal);
		equal2.transform.parent = helpDialog6.transform;
		equal2.transform.localPosition = new Vector3(1.4f,.2f,-.02f);
		
		
		
		GameObject lShape = helpDialog6.transform.FindChild("LShape").gameObject;
		lShape.SetActive(true);
		lShape.transform.localPosition = new Vector3(-1.4f,1.45f,-.01f);
		
		// Five Candy_2 pieces 0.75 apart vertically and 0.9 apart horizontally form an L: three
		// down the left column at y 0.75, 0 and -0.75, then two more along the bottom at x 0 and
		// 0.9.
		GameObject Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_2"));
		Candy.transform.parent = lShape.transform;
		Candy.transform.localPosition = new Vector3(-.9f,.75f,-.01f);

		Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_2"));
		Candy.transform.parent = lShape.transform;
		Candy.transform.localPosition = new Vector3(-.9f,0,-.01f);
		
		Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_2"));
		Candy.transform.parent = lShape.transform;
		Candy.transform.localPosition = new Vector3(-.9f,-.75f,-.01f);
		
		Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_2"));
		Candy.transform.parent = lShape.transform;
		Candy.transform.localPosition = new Vector3(0,-.75f,-.01f);
		
		Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_2"));
		Candy.transform.parent = lShape.transform;
		Candy.transform.localPosition = new Vector3(.9f,-.75f,-.01f);
		
		// Scaled after the candies are parented, so they shrink to 80% with the shape.
		lShape.transform.localScale = Vector3.one*.8f;
		
		
		GameObject tShape = helpDialog6.transform.FindChild("TShape").gameObject;
		tShape.SetActive(true);
		tShape.transform.localPosition = new Vector3(1.4f,1.45f,-.01f);

		// Five Candy_4 pieces form a T: a top row at x -0.8, 0.8 and 0 with y 0.75, and a stem
		// under x 0 at y 0 and -0.75.
		Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_4"));
		Candy.transform.parent = tShape.transform;
		Candy.transform.localPosition = new Vector3(-.8f,.75f,-.01f);
		
		Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_4"));
		Candy.transform.parent = tShape.transform;
		Candy.transform.localPosition = new Vector3(.8f,.75f,-.01f);
		
		Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_4"));
		Candy.transform.parent = tShape.transform;
		Candy.transform.localPosition = new Vector3(0f,.75f,-.01f);
		
		
		Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_4"));
		Candy.transform.parent = tShape.transform;
		Candy.transform.localPosition = new Vector3(0,0,-.01f);
		
		Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_4"));
		Candy.transform.parent = tShape.transform;
		Candy.transform.localPosition = new Vector3(0,-.75f,-.01f);
		
		tShape.transform.localScale = Vector3.one*.8f;
		
		//no action,shape a,shape b,A match B
		GameObject circle = helpDialog6.transform.FindChild("circle").gameObject;
		circle.SetActive(true);
		// Left circle under the L shape at x -1.4; its candy shows the Candy_2_Wrapper sprite.
		circle.transform.localPosition = new Vector3(-1.4f,-.55f, circle.transform.localPosition.z);
		
		
		Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>() as tk2dSprite;
  		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_2_Wrapper");
		Candy.transform.parent = circle.transform;
		Candy.transform.localPosition = new Vector3(0,0,-.01f);
		
		// circle1 clones the circle together with its candy; GetChild(0) assumes that candy is the
		// circle's first child before switching it to Candy_4_Wrapper.
		GameObject circle1 = (GameObject)Instantiate(circle);
		circle1.transform.parent = helpDialog6.transform;
		circle1.transform.localPosition = new Vector3(1.4f,-.55f, -.01f);
		CandySprite = circle1.transform.GetChild(0).GetComponent<tk2dSprite>() as tk2dSprite;
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_4_Wrapper");
		
		// Demo prefab loaded from Prefabs/temp and placed under the two circles at y -2.58.
		GameObject BlastDemo = (GameObject)Instantiate(Resources.Load("Prefabs/temp/BlastDemo"));
		BlastDemo.transform.parent = helpDialog6.transform;
		BlastDemo.transform.localPosition = new Vector3(0,-2.58f,-.01f);
		
		GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		okBtn.transform.localPosition = new Vector3(0,-4.57f,-8f);
		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>();
		// Button label from locale ID ok, passing 0 as the second argument where the dialog texts
		// pass other values.
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok",0);
		okBtn.transform.parent = helpDialog6.transform;
		// x and y scale start at 0, keeping the prefab's z, so the button is invisible until
		// EnableOkBtn runs.
		okBtn.transform.localScale = new Vector3(0,0,okBtn.transform.localScale.z);
		okBtn.transform.localPosition = new Vector3(0,-4.55f,-8f);
		// A tween from scale 0 to 0 over one second, ignoring time scale, works only as a delay;
		// on completion iTween calls EnableOkBtn on this GameObject with the button as its
		// argument.
		iTween.ScaleTo(okBtn, iTween.Hash("x",0,"y",0,"time",1.0f,"ignoretimescale",true,
										   "oncomplete","EnableOkBtn",
										   "oncompletetarget",gameObject,
										   "oncompleteparams",okBtn));
	}
	
	/// <summary>
	/// Reached only through iTween's oncomplete name, so renaming it leaves the OK button at zero
	/// scale; grows the button to full size in 0.4 s, also ignoring time scale.
	/// </summary>
	private void EnableOkBtn(GameObject okBtn){
			iTween.ScaleTo(okBtn, iTween.Hash("x",1,"y",1,"time",.4f,"ignoretimescale",true));
	}
	
	
	
	
	/////////////input///////////
		void OnEnable(){
		// Touch release and mouse-button release share one handler; OnDisable removes both, so
		// destroying this component also unsubscribes.
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;

	}
	
	void OnDisable(){
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}
	
	/// <summary>
	/// Casts from the board camera through the release point, 10 units long, against layer 8 only.
	/// </summary>
	private void OnTouchUpEvent(Vector2 pos){
		Ray ray;
		RaycastHit2D hit;
		ray = boardCam.ScreenPointToRay(pos);
		hit = Physics2D.Raycast(ray.origin, ray.direction, 10,1<<8);
		if (hit.collider!=null){
			// Matches the OK button by its instantiated name, since Unity appends (Clone) to
			// copies, and only while GameController accepts touches.
			if(hit.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable()){
					// The 0.6 s touch lock outlasts the 0.5 s before finishThisHelp runs, so a
					// second tap cannot fire in between.
					GameController.instance.DisableTouchForDelay(.6f);
					GameController.instance.AddButtonTouchEffect(hit.transform, true);
					// Resets GamePlay's helpMatchLTStage to 0 before teardown.
					ccms.helpMatchLTStage = 0;
					// Invoked by name after 0.5 s.
					Invoke ("finishThisHelp",.5f);
				}
		}
	}
	
	
	/// <summary>
	/// Destroys the overlay root with everything under it, then this component; its OnDisable then
	/// drops the Gesture subscriptions.
	/// </summary>
	public void finishThisHelp(){
		
			Destroy(helpRoot);
				Destroy(transform.GetComponent<HelpMatchLT>());
	}
	
}
