/*
 * Runs a tutorial overlay on the match board, in up to three steps. Each step dims the board with
 * a translucent backdrop and lifts a few cells' blocks and candies forward in z, with a mask
 * behind each. It also removes the 2D colliders from chosen cells, shows a localized help box and
 * starts a HandAnim gesture between two cells. Every created object is parented under helpRoot,
 * and block1/block2 carry the gesture's pair from one step to the next. Each public finish method
 * undoes its step by resetting the lifted cells to z 0 and re-adding 0.75×0.75 colliders to
 * exactly the cells that step stripped, so the two lists must stay in sync.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HelpColorBlast : MonoBehaviour {
	
	/// <summary>
	/// Scratch reference to whichever cell's block is being adjusted at the moment; its value has
	/// no meaning between statements or steps.
	/// </summary>
	Transform block;
	/// <summary>
	/// Scratch reference to the candy of the cell currently being adjusted, reused the same way as
	/// block.
	/// </summary>
	Transform candy;
	
	/// <summary>
	/// Holds only the most recently created BgBoxMask; earlier masks stay reachable only as
	/// children of helpRoot.
	/// </summary>
	GameObject maskBg;
	/// <summary>
	/// Parent of the backdrop, masks, hand and help box of the current step, so a teardown can
	/// reach them all by iterating its children or destroying it.
	/// </summary>
	GameObject helpRoot;
	
	/// <summary>
	/// GamePlay component on this same GameObject; its _BlockList is indexed with two integers to
	/// reach a cell's _Block and _Candy.
	/// </summary>
	GamePlay ccms;
	
	/// <summary>
	/// The two cells handed to HandAnim. These fields persist across steps, and Start2 reads block2
	/// once before reassigning it.
	/// </summary>
	Transform block1;
	Transform block2;
	
	// Use this for initialization
	void Start () {
		
		// GamePlay must sit on the same GameObject; if it is missing, GetComponent gives null and
		// the first _BlockList access below throws.
		ccms = transform.GetComponent<GamePlay>();
		
		helpRoot = new GameObject("HelpColorBlast");
		// Parenting under the gameplay root with z -0.3 makes every local z below relative to the
		// board.
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0,0,-0.3f);
		
		// The backdrop is renamed "blackBg" here only; Start2 and Start3 leave Unity's "(Clone)"
		// suffixed name.
		GameObject BlackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		BlackBg.name = "blackBg";
		BlackBg.transform.parent = helpRoot.transform;
		// The backdrop gets its own 2D collider, while selected board cells lose theirs further
		// down.
		BlackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer srTemp = BlackBg.GetComponent<SpriteRenderer>();
		// Only alpha changes, to 0.6; the prefab's RGB is kept.
		srTemp.color = new Color(srTemp.color.r,srTemp.color.g,srTemp.color.b, 0.6f);
		BlackBg.transform.localPosition = new Vector3(BlackBg.transform.localPosition.x, BlackBg.transform.localPosition.y, -6);
		
		// Cells [4][6] and [5][6] become block1 and block2. Among the five lifted cells, they are
		// the only ones that keep their colliders.
		block1 = ccms._BlockList[4][6]._Block;
		// Z layering used throughout: block -2, candy -2.5, mask -5.5, backdrop -6, help box -7.6,
		// hand -8. Changing one value can reorder the layers.
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
		candy = ccms._BlockList[4][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		// Each mask takes its cell's x and y, so it sits directly behind that cell.
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		// The hand starts 0.25 left of block1, mirrored by FlipX and tilted by -45 degrees.
		hand.transform.localPosition = new Vector3(block1.localPosition.x-0.25f, block1.localPosition.y, -8);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0,0,-45);
		
		
		block2 = ccms._BlockList[5][6]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2f);
		candy = ccms._BlockList[5][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
		
		
		// Cells [5][5], [5][7] and [3][8] are lifted like the pair, but their colliders are
		// removed below.
		block = ccms._BlockList[5][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[5][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		block = ccms._BlockList[5][7]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[5][7]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		block = ccms._BlockList[3][8]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[3][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		// Only this last mask, over [3][8], gets a name; the others keep the prefab's default
		// clone name.
		maskBg.name = "maskBg";
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		// Seven cells lose their colliders: [5][5], [5][7], [4][5], [4][7], [3][6], [6][6] and
		// [3][8]. finish1Start2 re-adds colliders to this same set.
		block = ccms._BlockList[5][5]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[5][7]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[4][5]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[4][7]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[3][6]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[6][6]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[3][8]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		//Help text box 1
		GameObject helpDialog = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(-0.3f,1.9f, -7.6f);
		// HelpBox2 is resized to 580×330 and the text is moved down to fit; the text string comes
		// from LocaleText id "helpCB4".
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(580,330);
		GameObject helpTextObj = helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh helpText = helpTextObj.GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3(0f, -0.6f, helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpCB4", 5.8f);
		
		//fix NA text TW Localization
		if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
		{
			GameObject helpText2Root = (GameObject)Instantiate(helpTextObj);
			helpText2Root.transform.parent = helpDialog.transform;
			TextMesh helpText2 = helpText2Root.GetComponent<TextMesh>();
			helpText2.transform.localPosition = new Vector3(0.18f, 0.77f, -0.02f);
			helpText2.gameObject.AddComponent<LocaleText>();
			helpText2.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpCB2", 0);
		}
		
		//Set line
		GameObject line = helpDialog.transform.FindChild("line").gameObject;
		// The divider line is shown, centred and narrowed to 0.8 of its width.
		line.SetActive(true);
		line.transform.localPosition = new Vector3(0f, 0.03f, line.transform.localPosition.z);
  		line.transform.localScale = new Vector3(0.8f, 1f, 1f);
		
		//Set circle
		GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
		circle.SetActive(true);
		// The circle sits at the left (x -1.89) for EN, where the extra text line occupies the
		// right side, and at the centre (x 0) otherwise; y is 0.78 either way.
		if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
		{
	   		circle.transform.localPosition = new Vector3(-1.89f, 0.78f, circle.transform.localPosition.z);
		}else{
			circle.transform.localPosition = new Vector3(0f, 0.78f, circle.transform.localPosition.z);
		}
		
		GameObject girl = helpDialog.transform.FindChild("girl").gameObject;
   		// The girl figure is hidden in this first box; Start2 and Start3 keep it and reposition it
   		// instead.
   		girl.gameObject.SetActive(false);
		
		//Help text box 1
		
		GameObject candy2 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		tk2dSprite sprC = candy2.GetComponent<tk2dSprite>();
		// The candy sprite shown in the circle depends on the special-mode flag: "Candy_7_Blast"
		// normally and "Candy_7_BlastC" in special mode.
		if(!s_episodeScreen.IsSpecialMode)
		{
			sprC.spriteId = sprC.GetSpriteIdByName("Candy_7_Blast");
		}else{
			sprC.spriteId = sprC.GetSpriteIdByName("Candy_7_BlastC");
		}
		
		candy2.transform.parent = circle.transform;
		// Parented to the circle and offset by -0.01 in z, so the candy sits just in front of the
		// circle.
		candy2.transform.localPosition = new Vector3(0,0,-0.01f);
		
		// HandAnim is added here only; Start2 and Start3 fetch it with GetComponent, so this line
		// must run before either of them.
		this.gameObject.AddComponent<HandAnim>().StartHandAnim(block1, block2, hand, -0.25f, 0f, -0.25f, -0.25f);
		
		// Gameplay input is enabled on GamePlay while touch is disabled on the global
		// GameController, in that order.
		ccms.EnableGameInput();
		GameController.instance.DisableTouch();
	}
	
	/// <summary>
	/// Ends step one and starts step two. Unity's Destroy takes effect at the end of the frame, so
	/// both loops see the same children. After the second loop, every child of helpRoot is
	/// scheduled for destruction, but helpRoot itself survives for Start2 to reuse.
	/// </summary>
	public void finish1Start2 () {
		foreach(Transform ChildItem in helpRoot.transform)
		{
			if(!ChildItem.name.Equals("helpDialog") && !ChildItem.name.Equals("maskBg") && !ChildItem.name.Equals("blackBg"))
				GameObject.Destroy(ChildItem.gameObject);
		}
		
		foreach(Transform ChildItem in helpRoot.transform)
		{
			GameObject.Destroy(ChildItem.gameObject);
		}
		
		// Returns the five cells lifted in Start to z 0 for both block and candy.
		block = ccms._BlockList[4][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[4][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[5][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[5][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[5][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[5][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[5][7]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[5][7]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[3][8]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[3][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		// Gives the seven cells stripped in Start a new BoxCollider2D of 0.75×0.75.
		block = ccms._BlockList[5][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[5][7]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[4][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[3][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[4][7]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[6][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[3][8]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		// The coroutine is started by name, so renaming Start2 breaks this call without a compile
		// error.
		StartCoroutine("Start2");
	}
	
	/// <summary>
	/// Builds step two once the board settles. It reuses helpRoot and the HandAnim that Start
	/// added.
	/// </summary>
	IEnumerator Start2() {
		
		ccms.DisableGameInput();
		// Polls canBeSwiped once per frame. Input stays disabled for one more second after that,
		// then is enabled again.
		while(!ccms.canBeSwiped())
  		{
			yield return null;
		}
		ccms.DisableGameInput();
		yield return new WaitForSeconds(1.0f);
		ccms.EnableGameInput();
		
		// The backdrop keeps the clone name "BlackBg(Clone)", which is one of the two names
		// finish2Start3 checks.
		GameObject BlackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		BlackBg.transform.parent = helpRoot.transform;
		BlackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer srTemp = BlackBg.GetComponent<SpriteRenderer>();
		srTemp.color = new Color(srTemp.color.r, srTemp.color.g, srTemp.color.b, 0.6f);
		BlackBg.transform.localPosition = new Vector3(BlackBg.transform.localPosition.x, BlackBg.transform.localPosition.y, -6);
		
		// The new pair is [8][6] as block1 and [7][6] as block2. As in step one, these are the
		// only lifted cells that keep their colliders.
		block1 = ccms._BlockList[8][6]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
		candy = ccms._BlockList[8][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		// The hand starts hidden and is revealed by the one-second wait at the end of this
		// coroutine.
		hand.SetActive(false);
		hand.transform.parent = helpRoot.transform;
		// block2 is still the step-one cell [5][6] at this point, so the hand is placed relative
		// to that cell, offset by (-0.25, +0.5). block2 is reassigned just below.
		hand.transform.localPosition = new Vector3(block2.localPosition.x-0.25f, block2.localPosition.y+0.5f, -8);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0,0,-45);
		
		
		block2 = ccms._BlockList[7][6]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2f);
		candy = ccms._BlockList[7][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
		
		
		// Cells [7][5], [7][7] and [3][8] are lifted here, and their colliders are removed below.
		block = ccms._BlockList[7][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[7][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		block = ccms._BlockList[7][7]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[7][7]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		block = ccms._BlockList[3][8]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[3][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		// The mask over [3][8] is named "ColorBlast", which is the other name finish2Start3
		// checks.
		maskBg.name = "ColorBlast";
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		// Six cells lose their colliders: [3][8], [7][5], [7][7], [8][5], [8][7] and [6][6].
		// finish2Start3 restores exactly these.
		block = ccms._BlockList[3][8]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[7][5]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[7][7]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[8][5]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[8][7]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[6][6]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		//Help text box 2
		GameObject helpDialog = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.23f,1.6f, -7.6f);
		// HelpBox1 is sized 620×180 and shows id "helpCB3". The girl and text are shifted and the
		// character size is set to 0.09 so both fit in the box.
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(620,180);
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpCB3", 5.2f);
		
		Transform GirlObj = helpDialog.transform.FindChild("girl");
		GirlObj.localPosition = new Vector3(-2.77f, 0.27f, GirlObj.localPosition.z);
		helpText.transform.localPosition = new Vector3(0.45f, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
		helpText.characterSize = 0.09f;
		
		//Help text box 2
		
		this.gameObject.GetComponent<HandAnim>().StartHandAnim(block2, block1, hand, -0.25f, 0.5f, -0.25f, -0.25f);
		
		yield return new WaitForSeconds(1.0f);
		// The null check uses Unity's overloaded equality, so a hand already destroyed by a
		// teardown compares as null and is skipped.
		if(hand != null)
		{
			hand.SetActive(true);
		}
	}
	
	/// <summary>
	/// Ends step two. It resets and restores the cells, then destroys helpRoot and this component
	/// and sets helpColorBlastStage to 0. It starts no further coroutine.
	/// </summary>
	public void finish2Start3()
	{
		foreach(Transform ChildItem in helpRoot.transform)
		{
			// Same pattern as in finish1Start2: because Destroy is deferred, the second loop
			// schedules every remaining child too.
			if(!ChildItem.name.Equals("BlackBg(Clone)") && !ChildItem.name.Equals("ColorBlast"))
				Destroy(ChildItem.gameObject);
		}
		
		foreach(Transform ChildItem in helpRoot.transform)
		{
			Destroy(ChildItem.gameObject);
		}
		
		// Returns the five cells lifted in Start2 to z 0.
		block = ccms._BlockList[8][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[8][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[7][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[7][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[7][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[7][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[7][7]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[7][7]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[3][8]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[3][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		// Restores 0.75×0.75 colliders on the six cells stripped in Start2.
		block = ccms._BlockList[3][8]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[7][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[7][7]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[8][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[8][7]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[6][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		// Destroying this component also stops any of its coroutines still running, such as a
		// Start2 still inside its final wait.
		GameObject.Destroy(helpRoot);
		GameObject.Destroy(transform.GetComponent<HelpColorBlast>());
		ccms.helpColorBlastStage = 0;
	}
	
	 /// <summary>
	 /// Builds a third step around cells [8][3], [7][3], [5][3], [6][3] and [6][1], using the same
	 /// settle-then-wait input pattern as Start2.
	 /// </summary>
	 IEnumerator Start3() {
		
		ccms.DisableGameInput();
		while(!ccms.canBeSwiped())
  		{
			yield return null;
		}
		ccms.DisableGameInput();
		yield return new WaitForSeconds(1.0f);
		ccms.EnableGameInput();
		
		GameObject BlackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		BlackBg.transform.parent = helpRoot.transform;
		BlackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer srTemp = BlackBg.GetComponent<SpriteRenderer>();
		srTemp.color = new Color(srTemp.color.r, srTemp.color.g, srTemp.color.b, 0.6f);
		BlackBg.transform.localPosition = new Vector3(BlackBg.transform.localPosition.x, BlackBg.transform.localPosition.y, -6);
		
		// The pair is [8][3] as block1 and [7][3] as block2; these two keep their colliders.
		block1 = ccms._BlockList[8][3]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
		candy = ccms._BlockList[8][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		
		block2 = ccms._BlockList[7][3]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2f);
		candy = ccms._BlockList[7][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
		
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		// Unlike the other steps, the hand is not mirrored and is visible at once. It sits 0.25
		// below block2 and is tilted +45 degrees.
		hand.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y-0.25f, -8);
		hand.transform.eulerAngles = new Vector3(0,0,45);
		
		// Cells [5][3], [6][3] and [6][1] are lifted, and their colliders are removed below.
		block = ccms._BlockList[5][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[5][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		
		block = ccms._BlockList[6][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[6][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		block = ccms._BlockList[6][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[6][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		// Five cells lose their colliders: [5][3], [6][3], [7][2], [8][2] and [6][1]. finish3End
		// restores exactly these.
		block = ccms._BlockList[5][3]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[6][3]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[7][2]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[8][2]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[6][1]._Block;
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		
		//Help text box 2
		GameObject helpDialog = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		// This box is sized 600×180 with the girl and text repositioned. It shows id "helpCB4"
		// with 5.0 as LocaleText's second argument.
		helpDialog.transform.localPosition = new Vector3(0.23f,2f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600,180);
		
		Transform GirlObj = helpDialog.transform.FindChild("girl");
		GirlObj.localPosition = new Vector3(-2.57f, 0.3f, GirlObj.localPosition.z);
		
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpCB4", 5.0f);
		
		helpText.transform.localPosition = new Vector3(0.47f, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
		helpText.characterSize = 0.09f;
		//Help text box 2
		
		
		this.gameObject.GetComponent<HandAnim>().StartHandAnim(block2, block1, hand, 0, -0.25f, 0.25f, -0.25f);
		
	}
	
	/// <summary>
	/// Ends step three. helpRoot and all its children are destroyed at once, with no sparing loop.
	/// Unlike finish2Start3, helpColorBlastStage is left unchanged.
	/// </summary>
	public void finish3End()
	{
		GameObject.Destroy(helpRoot);
		
		// Returns the five cells lifted in Start3 to z 0.
		block = ccms._BlockList[5][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[5][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[6][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[6][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[7][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[7][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[8][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[8][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[6][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[6][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		// Restores 0.75×0.75 colliders on the five cells stripped in Start3.
		block = ccms._BlockList[5][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[6][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[7][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[8][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[6][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		GameObject.Destroy(transform.GetComponent<HelpColorBlast>());
	}
}
