/*
 * Runs a staged on-board tutorial next to a GamePlay component. Each stage dims the screen with a
 * translucent backdrop and lifts chosen board cells and their candies out of the board plane with
 * dark mask tiles behind them. It then adds a pointing hand and a localized help dialog, and
 * strips BoxCollider2D from the cells around the demonstrated ones, so only a few cells keep
 * colliders. Start builds stage one; finish1Start2, finish2Start3, finish3Start4 and finish4Start5
 * each destroy everything under helpRoot, put the previous stage's cells back to z 0 with fresh
 * colliders and launch the next stage as a coroutine, and finishThisHelp undoes stage five. Since
 * each finish method restores exactly what its preceding stage altered, they only make sense in
 * that order. newLastPopup and finishNewPopUp form a separate pair that points at the dragon
 * button, and the fields are scratch state shared across stages and the orientation handler.
 */
using UnityEngine;
using System.Collections;

public class HelpDragon : MonoBehaviour {
	
	/// <summary>
	/// Scratch reference reused for every cell being lifted, restored or stripped of its collider;
	/// after a run of steps it holds whichever cell was touched last, which later placements rely
	/// on (see the hand in Start2).
	/// </summary>
	Transform block;
	/// <summary>
	/// Scratch reference to the candy transform of the cell last processed; candies go to z -2.5,
	/// half a unit beyond their block's -2.
	/// </summary>
	Transform candy;
	/// <summary>
	/// Holds only the most recently created mask tile; earlier tiles are reachable only as children
	/// of helpRoot.
	/// </summary>
	GameObject maskBg;
	/// <summary>
	/// Container created in Start under GamePlayRoot; every overlay object is parented here, so
	/// clearing its children or destroying it removes a whole stage at once.
	/// </summary>
	GameObject helpRoot;
	/// <summary>
	/// GamePlay component on this same object, source of the board grid _BlockList and of the input
	/// toggles.
	/// </summary>
	GamePlay ccms;
	/// <summary>
	/// Bobbing hand that points at the dragon button; kept as a field so OnOrientationChanged can
	/// re-anchor it.
	/// </summary>
	GameObject hand_new;
	/// <summary>
	/// The two cells whose swipe is demonstrated in stages one, four and five; both are handed to
	/// HandAnim.
	/// </summary>
	Transform block1,block2;
	/// <summary>
	/// Dragon button found by name; remembered so the finish methods can put its layer and depth
	/// back.
	/// </summary>
	GameObject dragonBtn;


	/// <summary>
	/// Builds stage one when the component starts: backdrop, the four cells [3][1], [4][1], [4][0]
	/// and [4][2] lifted with masks, a hand at [3][1], the wide HelpBox2 dialog, and collider
	/// removal around the demonstrated pair.
	/// </summary>
	void Start () {
		ccms = transform.GetComponent<GamePlay>();
		helpRoot = new GameObject("HelpDragon");
		// GamePlayRoot is read from the GamePlayController singleton, so that instance must
		// already be set when this runs; the local z of -0.3 offsets the whole overlay from the
		// root.
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0,0,-0.3f);
		
		//creat black BG
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		// Setting the parent keeps the world position, so re-assigning localPosition with its own
		// x and y keeps the backdrop where it was in x and y and only changes its local z to -6.
		blackBg.transform.parent = helpRoot.transform;
		// A BoxCollider2D added to an object with a sprite fits the sprite bounds; the colour line
		// keeps the prefab's RGB and only sets opacity to 0.6.
		blackBg.AddComponent <BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color=new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6f);
		
		// Depth layout used by every stage: highlighted block at z -2, its candy at -2.5, mask
		// tiles at -5.5, backdrop at -6, dialog at -7.6 and hand at -8; restoring means setting
		// block and candy back to 0.
		block1 = ccms._BlockList[3][1]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-2);
		candy = ccms._BlockList[3][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		//creat black bgBox
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent =helpRoot.transform;
		// The mask takes the lifted block's local x and y but sits at -5.5, between the lifted
		// cell and the -6 backdrop.
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		//creat hand
		var hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		// Hand starts a quarter unit left of [3][1], mirrored and tilted -45 degrees; stages four
		// and five instead use +0.25 and +45 without the flip.
		hand.transform.localPosition = new Vector3(block1.localPosition.x-0.25f,block1.localPosition.y,-8f);
		hand.GetComponent<tk2dSprite>().FlipX=true;
		hand.transform.eulerAngles = new Vector3(0,0,-45);


		// block2 is one step from block1 along the first index; together they form the pair passed
		// to HandAnim.
		block2 = ccms._BlockList[4][1]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-2);
		candy = ccms._BlockList[4][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		//creat black bgBox
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent =helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);


		// The cells on either side of block2 along the second index are lifted and masked too, so
		// four cells show through the backdrop in this stage.
		block = ccms._BlockList[4][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[4][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);		
		//creat black bgBox
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent =helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		block = ccms._BlockList[4][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);	
		candy = ccms._BlockList[4][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		//creat black bgBox
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent =helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		// Collider stripping: block1 at [3][1] loses its one-step neighbours [2][1], [3][0] and
		// [3][2], and block2 at [4][1] loses [5][1], [4][0] and [4][2]. Of the cells one step from
		// either, only the pair itself keeps colliders.
		block = ccms._BlockList[4][0]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());

		block = ccms._BlockList[4][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());

		block = ccms._BlockList[5][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][0]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		// The helpBox component gets separate landscape and portrait positions, both at the dialog
		// depth -7.6, plus a 0.8 landscape scale, before the dialog is placed manually below.
		var helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		helpDialog.transform.parent = helpRoot.transform;
		var helphHelp = helpDialog.GetComponent<helpBox>();
		helphHelp.OverwriteAniamtions = true;
		helphHelp.LandscapeScale = new Vector3(0.8f,0.8f,1);
		helphHelp.UpdatePosition = true;
		helphHelp.UpdateToCameraPosition = false;
		helphHelp.LandScapePosition = new Vector3(0.9f,1.5f,-7.6f);
		helphHelp.PortraitPosition =  new Vector3(0f,2.2f,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions =  new Vector2(580f,310f);
		GameObject helptextObj = helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh helpText = helptextObj.GetComponent<TextMesh>();
		helpText.transform.localPosition =  new Vector3(0,-0.65f,helpText.transform.localPosition.z);

		// Places the dialog once for the current orientation; only exact Landscape or Portrait
		// values move it, and any other reported value leaves the prefab's own position.
		if(OrientationDetector.instance.currentOrientation == ScreenOrientation.Landscape)
		{
			helpDialog.transform.localPosition = helphHelp.LandScapePosition;
		}
		else if(OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.transform.localPosition = helphHelp.PortraitPosition;
		}
		
		
		// LocaleText is added before SetLocaleTextID is called on it; the main dialog text is
		// keyed by helpDragon2.
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpDragon2",5.8f);

		// English only: a copy of the text object is added for the helpDragon1 line at the upper
		// right of the dialog, and the main text shrinks to character size 0.08; other locales
		// keep a single text line.
		if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN){
			GameObject textObj1 = GameObject.Instantiate(helptextObj) as GameObject;
			textObj1.transform.parent = helpDialog.transform;
			TextMesh helpText1 = textObj1.GetComponent<TextMesh>();
			helpText1.transform.localPosition =  new Vector3(0.65f,0.62f,-0.02f);
			helpText.characterSize = 0.08f;
			helpText1.gameObject.AddComponent<LocaleText>();
			helpText1.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpDragon1",0);
		}
		
		// The line and circle children are switched on for this stage only; the circle moves to x
		// -1.6 for English and is centred otherwise, and the girl figure is hidden.
		GameObject lineObj = helpDialog.transform.FindChild("line").gameObject;
		lineObj.SetActive(true);
		lineObj.transform.localPosition = new Vector3(0f,-0.02f,lineObj.transform.localPosition.z);
		lineObj.transform.localScale =  new Vector3(0.8f,1f,1f);
		
		GameObject candyObj = helpDialog.transform.FindChild("circle").gameObject;
		candyObj.SetActive(true);
		if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
			candyObj.transform.localPosition = new Vector3(-1.6f,0.66f,candyObj.transform.localPosition.z);
		else
			candyObj.transform.localPosition = new Vector3(0,0.66f,candyObj.transform.localPosition.z);
		GameObject girlObj = helpDialog.transform.FindChild("girl").gameObject;
		girlObj.gameObject.SetActive(false);

		// A Candy_1 prefab is reused as an icon by swapping its sprite to dragon-balloon and
		// nesting it under the circle, offset 0.01 along negative z.
		GameObject balloonCandy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		tk2dSprite sprite = balloonCandy.GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName("dragon-balloon");
		balloonCandy.transform.parent = candyObj.transform;
		balloonCandy.transform.localPosition = new Vector3(0,0,-0.01f);
		// HandAnim is added to this object and given the pair and the hand; its first offset
		// argument equals the hand's -0.25 x offset set above.
		gameObject.AddComponent <HandAnim>().StartHandAnim(block1,block2,hand,-0.25f,0.0f,-0.25f,-0.25f);
		
		
		
		// Input is enabled only after every collider has been stripped. The dragon button is moved
		// onto UILayer by name here, and finish1Start2 moves it to BackgroundLayer.
		ccms.EnableGameInput();
		
		GameObject dragon = transform.FindChild("GamePlayUI/BottomUI/Dragon").gameObject;
		dragon.SetLayerRecursively(LayerMask.NameToLayer("UILayer"));
		
		// helpTouch stays false through the swipe stages and is set true only when the
		// dragon-button stages, Start3 and newLastPopup, finish building.
		ccms.helpTouch =false;
	}
	
	/// <summary>
	/// Ends stage one: returns the dragon button to BackgroundLayer and destroys all helpRoot
	/// children while keeping the container for later stages. It then drops the four stage-one
	/// cells back to z 0, gives 0.75 by 0.75 colliders back to the six cells stripped in Start, and
	/// starts Start2.
	/// </summary>
	public void finish1Start2()
	{
		GameObject dragon = transform.FindChild("GamePlayUI/BottomUI/Dragon").gameObject;
		dragon.SetLayerRecursively(LayerMask.NameToLayer("BackgroundLayer"));
		
		
		
		// Destroying children while enumerating the transform works because Destroy takes effect
		// only at the end of the frame, so the child list does not change during the loop.
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}
		
		block = ccms._BlockList[3][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[3][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);


		block = ccms._BlockList[4][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[4][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		block = ccms._BlockList[4][0]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[4][0]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);

		block = ccms._BlockList[4][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[4][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		// Each restored collider is forced to 0.75 by 0.75 instead of keeping the size fitted when
		// it is added.
		block = ccms._BlockList[4][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[4][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[5][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		block = ccms._BlockList[3][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		block = ccms._BlockList[3][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		block = ccms._BlockList[2][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		
		// Started by string name, so renaming Start2 still compiles but fails at run time.
		StartCoroutine("Start2");
	}
	/// <summary>
	/// Stage two: waits for the board, then lifts [3][6] and [1][6], masks and points at [1][6]
	/// only, and shows HelpBox with the helpDragon3 text. It strips colliders so [1][6] keeps its
	/// own while its four one-step neighbours and [3][6] lose theirs.
	/// </summary>
	IEnumerator Start2()
	{
		// Input stays off while canBeSwiped is polled once per frame; once it is true, input is
		// disabled again, held off for one more second, then re-enabled before the overlay is
		// built.
		ccms.DisableGameInput();
		while(!ccms.canBeSwiped()){
			yield return null;
		}
		ccms.DisableGameInput();
		yield return new WaitForSeconds(1f);
		ccms.EnableGameInput();
		//creat black BG
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent <BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color=new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6f);

		block = ccms._BlockList[3][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[3][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);

		
		// After this block, block and candy refer to [1][6]; the hand and the single mask below
		// are placed from that value, so [3][6] is lifted but gets no mask.
		block = ccms._BlockList[1][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[1][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);

		
		//creat hand
		var hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block.localPosition.x-0.25f,block.localPosition.y,-8f);
		hand.transform.GetComponent<tk2dSprite>().FlipX=true;
		hand.transform.eulerAngles = new Vector3(0,0,-45);
		//creat black bgBox
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent =helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		// HelpBox gets one fixed position with no orientation branch; the girl figure goes to x
		// -2.6 and the text is shifted to x 0.45.
		helpDialog.transform.localPosition = new Vector3(0.25f,-1.5f,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions =  new Vector2(545f,200f);
		GameObject helptextObj = helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh helpText = helptextObj.GetComponent<TextMesh>();
		helpText.characterSize = 0.09f;
		Transform GirlObj = helpDialog.transform.FindChild("girl");
		GirlObj.localPosition = new Vector3(-2.6f,0.25f,GirlObj.localPosition.z);		
		helpText.transform.localPosition = new Vector3(0.45f,0f,-0.02f);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpDragon3",4.5f);


		
		// [1][6]'s neighbours [0][6], [2][6], [1][5] and [1][7] lose their colliders, and so does
		// [3][6] even though it is lifted; finish2Start3 restores exactly these five.
		block = ccms._BlockList[0][6]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][6]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[1][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[1][7]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][6]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
	}

	/// <summary>
	/// Ends stage two: disables the collider on the object named Dragon, clears the overlay, drops
	/// [1][6] and [3][6] to z 0, restores the five stripped colliders and starts Start3.
	/// </summary>
	public void finish2Start3()
	{
		// GameObject.Find searches the whole scene by name and only sees active objects, so the
		// button must be active at this point.
		dragonBtn = GameObject.Find("Dragon");
		dragonBtn.GetComponent<BoxCollider2D>().enabled = false;
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}

		block = ccms._BlockList[1][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[1][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		block = ccms._BlockList[3][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[3][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		


		block = ccms._BlockList[0][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[2][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[1][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		block = ccms._BlockList[1][7]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		block = ccms._BlockList[3][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);


		StartCoroutine("Start3");
	}



	/// <summary>
	/// Stage three points at the dragon button instead of a board cell. After the same board wait,
	/// two transparent backdrops with colliders are laid at z -7.5 and -6. Two seconds later the
	/// -7.5 one is faded up, and the button, hand and HelpBox1 dialog are brought forward to
	/// between -8.5 and -7.6 on layer 9.
	/// </summary>
	IEnumerator Start3()
	{		ccms.DisableGameInput();
		while(!ccms.canBeSwiped()){
			yield return null;
		}
		ccms.DisableGameInput();
		yield return new WaitForSeconds(1f);
		ccms.EnableGameInput();
		//creat black BG
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		// Only this backdrop and the items shown with it get layer 9; the second backdrop keeps
		// the prefab's layer.
		blackBg.layer = 9;
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent <BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color=new Color(sr.color.r,sr.color.g,sr.color.b,0f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-7.5f);

		blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent <BoxCollider2D>();
		SpriteRenderer sr1 = blackBg.GetComponent<SpriteRenderer>();
		sr1.color=new Color(sr1.color.r,sr1.color.g,sr1.color.b,0f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6f);
		
		// sr still belongs to the first backdrop, so only the -7.5 one becomes visible at 0.6;
		// sr1's backdrop stays at alpha 0.
		yield return new WaitForSeconds(2f);
		sr.color=new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		dragonBtn = GameObject.Find("Dragon");
		// The button's depth of -8.5 lies beyond the -7.5 backdrop; the hand is placed one unit
		// above it in y and 0.1 further along negative z.
		dragonBtn.transform.localPosition = new Vector3(dragonBtn.transform.localPosition.x,dragonBtn.transform.localPosition.y,-8.5f);


		//creat hand
		hand_new = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand_new.layer = 9;
		hand_new.transform.parent = helpRoot.transform;
		hand_new.transform.localPosition = new Vector3(dragonBtn.transform.localPosition.x,dragonBtn.transform.localPosition.y+1f,dragonBtn.transform.localPosition.z-0.1f);
		hand_new.transform.eulerAngles = new Vector3(0,0,180);
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		SetLayerRecursively(helpDialog,9);
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.5f,0f,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions =  new Vector2(500f,200f);
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3(0.3f,0,-0.02f);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.characterSize = 0.09f;
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpDragon4",4f);

		Transform GirlObj = helpDialog.transform.FindChild("girl");
		GirlObj.localPosition = new Vector3(-2.34f,0.2f,GirlObj.localPosition.z);
		SetLayerRecursively(dragonBtn,9);
		// Ping-pong tween: the hand moves 0.3 units up over 0.5 s linearly and back, looping until
		// stopped or destroyed; OnOrientationChanged restarts it with the same settings.
		iTween.MoveTo(hand_new,iTween.Hash("y",hand_new.transform.localPosition.y+0.3f,
		                                   "time",0.5f,
		                                   "easeType",iTween.EaseType.linear,
		                                   "loopType",iTween.LoopType.pingPong));
		// helpTouch becomes true only here and at the end of newLastPopup.
		ccms.EnableGameInput();
		ccms.helpTouch = true;
	}
	/// <summary>
	/// Depth-first: sets the layer on the object, then recurses into each child through the
	/// Transform enumerator, so every descendant ends on the same layer; a null object is ignored.
	/// Unlike the name-based call in Start, it takes a numeric layer.
	/// </summary>
	void SetLayerRecursively(GameObject gameObject,int layer){
		if(gameObject!=null)
		{ gameObject.layer = layer;
			foreach (Transform child in gameObject.transform) {
				SetLayerRecursively(child.gameObject,layer);
			}

		}
	}
	/// <summary>
	/// Ends stage three: clears the overlay, including hand_new, which then compares equal to null
	/// so OnOrientationChanged skips it. It returns the dragon button to layer 13 and z -0.13 if it
	/// was found, and starts Start4.
	/// </summary>
	public void finish3Start4()
	{
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}
		if(dragonBtn !=null)
		{
			SetLayerRecursively (dragonBtn,13);
			dragonBtn.transform.localPosition = new Vector3(dragonBtn.transform.localPosition.x,dragonBtn.transform.localPosition.y,-0.13f);
		}
		StartCoroutine("Start4");
	}
	/// <summary>
	/// Stage four waits a fixed 4.2 seconds with input off instead of polling canBeSwiped, then
	/// sets Time.timeScale to 0 before building the overlay around [2][3] and [2][4].
	/// </summary>
	IEnumerator Start4()
	{
		ccms.DisableGameInput();
		yield return new WaitForSeconds(4.2f);
		Time.timeScale = 0f;	

		
		//creat black BG
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent <BoxCollider2D>();
		// Unlike stages one to three, the backdrop colour is replaced with white at 0.6 alpha
		// instead of keeping the prefab's RGB.
		blackBg.GetComponent<SpriteRenderer>().color=new Color(1,1,1,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6f);
		
		block1 = ccms._BlockList[2][3]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-2);
		candy = ccms._BlockList[2][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);

		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent =helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		var hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		// The hand uses the Hand_ down sprite, sits a quarter unit right of block1 and is tilted
		// +45 degrees with no flip, the mirror of stage one's placement.
		hand.GetComponent<tk2dSprite>().SetSprite("Hand_ down");
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x + 0.25f, block1.localPosition.y ,-8f);
		hand.transform.eulerAngles = new Vector3(0,0,45);

		
		block2 = ccms._BlockList[2][4]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-2);
		candy = ccms._BlockList[2][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);

		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent =helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);
		
		block = ccms._BlockList[1][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[1][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);

		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent =helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[3][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[3][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);

		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent =helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		
		// block1 [2][3] loses neighbours [1][3], [3][3] and [2][2], and block2 [2][4] loses
		// [1][4], [3][4] and [2][5]; the two lifted side cells [1][4] and [3][4] are among them.
		block = ccms._BlockList[1][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());		
		block = ccms._BlockList[3][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());		
		block = ccms._BlockList[2][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());		
		block = ccms._BlockList[3][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[1][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		// HelpBox1Time dialog placed low at y -1.7 with helpDragon5; Start5 reuses the same prefab
		// and text key at y 0.8.
		var helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1Time"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions =  new Vector2(570f,220f);
		helpDialog.transform.localPosition = new Vector3(0.37f,-1.7f,-7.6f);		
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();		
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.characterSize = 0.075f;
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpDragon5", 4.5f);
		helpText.transform.localPosition = new Vector3(0.24f,0,helpText.transform.localPosition.z);
		Transform GirlObj = helpDialog.transform.FindChild("girl");
		GirlObj.localPosition = new Vector3(-2.77f,0.06f,GirlObj.localPosition.z);
		// The +0.25 offsets match the hand's x offset, as -0.25 did in stage one.
		gameObject.AddComponent <HandAnim>().StartHandAnim(block1,block2,hand,0.25f,0.0f,0.25f,0.25f);
		ccms.EnableGameInput();
	}
	
	/// <summary>
	/// Restores the four stage-four cells to z 0 and re-adds the six colliders stripped in Start4,
	/// then starts Start5.
	/// </summary>
	public void finish4Start5()
	{
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}
		
		block = ccms._BlockList[2][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[2][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);

		
		block = ccms._BlockList[2][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[2][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		block = ccms._BlockList[1][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[1][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		block = ccms._BlockList[3][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[3][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		
		block = ccms._BlockList[1][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[3][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[2][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		block = ccms._BlockList[3][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		block = ccms._BlockList[1][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		block = ccms._BlockList[2][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);


		StartCoroutine("Start5");
	}
	/// <summary>
	/// Stage five: one second, then per-frame polling of canBeSwiped, a further second with input
	/// off, then input on and timeScale 0 before building an overlay around [5][3] and [5][4] with
	/// the same shape as stage four.
	/// </summary>
	IEnumerator Start5()
	{
		yield return new WaitForSeconds(1f);
		while(!ccms.canBeSwiped()){
			yield return null;
		}
		ccms.DisableGameInput();
		yield return new WaitForSeconds(1f);
		ccms.EnableGameInput();
		Time.timeScale = 0f;
		
		
		//creat black BG
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent <BoxCollider2D>();
		blackBg.GetComponent<SpriteRenderer>().color=new Color(1,1,1,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6f);
		
		block1 = ccms._BlockList[5][3]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-2);
		candy = ccms._BlockList[5][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent =helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		var hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.GetComponent<tk2dSprite>().SetSprite("Hand_ down");
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x + 0.25f, block1.localPosition.y ,-8f);
		hand.transform.eulerAngles = new Vector3(0,0,45);
		
		
		block2 = ccms._BlockList[5][4]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-2);
		candy = ccms._BlockList[5][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent =helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);
		
		block = ccms._BlockList[4][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[4][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent =helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[6][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[6][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent =helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		
		// [5][3] loses [4][3], [6][3] and [5][2], and [5][4] loses [4][4], [6][4] and [5][5];
		// finishThisHelp adds back exactly these six.
		block = ccms._BlockList[4][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());		
		block = ccms._BlockList[6][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());		
		block = ccms._BlockList[5][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());		
		block = ccms._BlockList[5][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[6][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[4][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		var helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1Time"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions =  new Vector2(570f,220f);
		helpDialog.transform.localPosition = new Vector3(0.37f,0.8f,-7.6f);		
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();		
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.characterSize = 0.075f;
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpDragon5", 4.5f);
		helpText.transform.localPosition = new Vector3(0.41f,0,helpText.transform.localPosition.z);
		Transform GirlObj = helpDialog.transform.FindChild("girl");
		GirlObj.localPosition = new Vector3(-2.77f,0.05f,GirlObj.localPosition.z);
		gameObject.AddComponent <HandAnim>().StartHandAnim(block1,block2,hand,0.25f,0.0f,0.25f,0.25f);
		ccms.EnableGameInput();
	}
	/// <summary>
	/// Ends the last swipe stage: clears helpRoot's children but keeps helpRoot, which newLastPopup
	/// checks, drops the stage-five cells to z 0 and restores their collider ring. No further
	/// coroutine is started.
	/// </summary>
	public void finishThisHelp()
	{
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}
		
		block = ccms._BlockList[5][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[5][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		
		block = ccms._BlockList[5][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[5][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		block = ccms._BlockList[4][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[4][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		block = ccms._BlockList[6][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[6][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		
		block = ccms._BlockList[4][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[6][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		
		block = ccms._BlockList[5][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		block = ccms._BlockList[5][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		block = ccms._BlockList[6][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
		block = ccms._BlockList[4][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.75f,0.75f);
	}

	/// <summary>
	/// Public coroutine that the caller must run with StartCoroutine. It waits until canBeSwiped is
	/// true and none of gameOver, gameComplete or onFireOn is set, waits half a second, then checks
	/// the same condition again because it can change during the wait.
	/// </summary>
	public IEnumerator newLastPopup()
	{
		while(!ccms.canBeSwiped()||ccms.gameOver ||ccms.gameComplete||ccms.onFireOn)  {
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		
		while(!ccms.canBeSwiped()||ccms.gameOver ||ccms.gameComplete||ccms.onFireOn)  {
			yield return null;
		}
		// If helpRoot is gone, for example after finishNewPopUp destroyed it, nothing is shown and
		// the coroutine ends.
		if(helpRoot!=null)
		{
			// Reaches the same end state as Start3 at once: the -7.5 backdrop on layer 9 is
			// visible at 0.6, and the -6 one is transparent, without the two-second delay.
			GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
			blackBg.layer = 9;
			blackBg.transform.parent = helpRoot.transform;
			blackBg.AddComponent <BoxCollider2D>();
			SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
			sr.color=new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
			blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-7.5f);
			
			blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
			blackBg.transform.parent = helpRoot.transform;
			blackBg.AddComponent <BoxCollider2D>();
			sr = blackBg.GetComponent<SpriteRenderer>();
			sr.color=new Color(sr.color.r,sr.color.g,sr.color.b,0f);
			blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6f);


			GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
			SetLayerRecursively(helpDialog,9);
			helpDialog.transform.parent = helpRoot.transform;
			helpDialog.transform.localPosition = new Vector3(0.5f,0f,-7.6f);
			helpDialog.GetComponent<tk2dSlicedSprite>().dimensions =  new Vector2(500f,200f);
			TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
			helpText.transform.localPosition = new Vector3(0.3f,0,-0.02f);
			helpText.gameObject.AddComponent<LocaleText>();
			helpText.characterSize = 0.09f;
			helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpDragon4",4f);
			Transform GirlObj = helpDialog.transform.FindChild("girl");
			GirlObj.localPosition = new Vector3(-2.34f,0.2f,GirlObj.localPosition.z);

			// Same dragon-button layout as Start3: z -8.5 and layer 9, with the hand one unit
			// above, 0.1 further along negative z, and bobbing.
			dragonBtn = GameObject.Find("Dragon");
			dragonBtn.transform.localPosition = new Vector3(dragonBtn.transform.localPosition.x,dragonBtn.transform.localPosition.y,-8.5f);
			SetLayerRecursively(dragonBtn,9);

			hand_new = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
			hand_new.layer = 9;
			hand_new.transform.parent = helpRoot.transform;
			hand_new.transform.localPosition = new Vector3(dragonBtn.transform.localPosition.x,dragonBtn.transform.localPosition.y+1f,dragonBtn.transform.localPosition.z-0.1f);
			hand_new.transform.eulerAngles = new Vector3(0,0,180);

			iTween.MoveTo(hand_new,iTween.Hash("y",hand_new.transform.localPosition.y+0.3f,
			                                   "time",0.5f,
			                                   "easeType",iTween.EaseType.linear,
			                                   "loopType",iTween.LoopType.pingPong));
			// Input is off for three seconds while the popup is on screen; after one second the
			// button's depth and layer are applied again, then input returns and helpTouch is set.
			ccms.DisableGameInput();
			yield return new WaitForSeconds(1f);
			dragonBtn.transform.localPosition = new Vector3(dragonBtn.transform.localPosition.x,dragonBtn.transform.localPosition.y,-8.5f);
			SetLayerRecursively(dragonBtn,9);
			yield return new WaitForSeconds(2f);
			
			ccms.EnableGameInput();
			ccms.helpTouch=true;
		}
	}
	/// <summary>
	/// Tears the popup down for good: destroying helpRoot removes every overlay child at once, and
	/// the dragon button returns to layer 13 and z -0.13 if it was found. Finally this component
	/// destroys itself, which also runs OnDisable and unsubscribes from orientation events.
	/// </summary>
	public void finishNewPopUp()
	{
		Destroy(helpRoot);
		if(dragonBtn !=null)
		{
			SetLayerRecursively (dragonBtn,13);
			dragonBtn.transform.localPosition = new Vector3(dragonBtn.transform.localPosition.x,dragonBtn.transform.localPosition.y,-0.13f);
		}
		Destroy(transform.GetComponent<HelpDragon>());
	}
	
	/// <summary>
	/// The static event would otherwise keep calling a destroyed component, so the subscription is
	/// tied to enable and disable.
	/// </summary>
	void OnEnable()
	{
		OrientationDetector.OnOrientationChanged += OnOrientationChanged;
	}
	
	void OnDisable()
	{
		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
	}
	/// <summary>
	/// Re-anchors the bobbing hand after a rotation: it stops the running tween, recomputes the
	/// hand's spot from the dragon button's current local position (one unit above, 0.1 along
	/// negative z) and restarts the 0.3-unit ping-pong around that new start point. Does nothing
	/// when hand_new is unset or destroyed.
	/// </summary>
	void OnOrientationChanged(ScreenOrientation currentOrientation)
	{
		if(hand_new !=null)
		{
			iTween.Stop(hand_new);
			hand_new.transform.localPosition = new Vector3(dragonBtn.transform.localPosition.x,dragonBtn.transform.localPosition.y+1f,dragonBtn.transform.localPosition.z-0.1f);
			hand_new.transform.eulerAngles = new Vector3(0,0,180);
			iTween.MoveTo(hand_new,iTween.Hash("y",hand_new.transform.localPosition.y+0.3f,
			                                   "time",0.5f,
			                                   "easeType",iTween.EaseType.linear,
			                                   "loopType",iTween.LoopType.pingPong));
		}
	}
}
