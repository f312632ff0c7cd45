/*
 * Runs a one-time jelly tutorial over the gameplay board. Start dims the screen, lifts a 4×6 block
 * of cells in front of it with masks, and builds a localized help box with a jelly icon and an OK
 * button, all under helpRoot. Touch-up and mouse-up events are raycast through the board camera,
 * and a tap on the OK button schedules finishIntroHelp. That method destroys helpRoot, restores
 * the cells and removes this component. startStage1 and finish1End are a second pair that
 * highlight five cells, animate a hand between two of them, and later undo exactly those changes;
 * both need helpRoot from Start.
 */
using UnityEngine;

public class HelpJelly : MonoBehaviour {
	
	/// <summary>
	/// Parent of the dimmer, masks, help box and OK button, so a single Destroy clears the whole
	/// overlay.
	/// </summary>
	private GameObject helpRoot;
	/// <summary>
	/// GamePlay on this same object; its _BlockList grid is indexed [row][col].
	/// </summary>
	private GamePlay ccms;
	
	/// <summary>
	/// Start and end cells handed to HandAnim in startStage1: cell [5][4] and cell [4][4].
	/// </summary>
	private Transform block1;
	private Transform block2;
	
	/// <summary>
	/// Scratch fields shared by every method. After Start's loop, block is left on cell [5][6], and
	/// the help box and OK button heights are computed from it.
	/// </summary>
	private Transform block;
	private Transform candy;
	private GameObject maskBg;
	
	/// <summary>
	/// Turns screen touch positions into rays for OnTouchUpEvent.
	/// </summary>
	private Camera boardCam;
	
	void Start(){
		// If no object named Camera-Gameplay exists, Find returns null and GetComponent throws.
		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		ccms = transform.GetComponent<GamePlay>();
		helpRoot = new GameObject("HelpJelly");
		// Parenting first makes every later localPosition relative to GamePlayRoot; z -0.3 shifts
		// the whole overlay.
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0,0,-0.3f);
		
		//maskbackground
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		//inputbg
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		// Keeps the prefab's RGB and only sets alpha to 0.6.
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6);

		// Rows 2–5 and columns 1–6 give 24 cells. Each block goes to z -2 and its candy to -2.5.
		// Each block loses its collider so raycasts can't reach it, and gets a mask at the same
		// x,y. finishIntroHelp walks the same ranges to undo this.
		for(int row=2;row<6;row++)
		{
			for(int col=1;col<7;col++)
			{
				block = ccms._BlockList[row][col]._Block;
				block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
				candy = ccms._BlockList[row][col]._Candy.transform;
				candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
				// Destroy takes effect at the end of the frame; finishIntroHelp later adds a fresh
				// 0.75×0.75 collider.
				Destroy(block.GetComponent<BoxCollider2D>());
				
				//add bgbox mask
				maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
				maskBg.transform.parent = helpRoot.transform;
				maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
			}
		}
		
		//help text
		GameObject helpBox = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		helpBox.transform.parent = helpRoot.transform;
		// Mixes the world y of cell [5][6] with a local offset: the box sits 4.5 above that cell.
		helpBox.transform.localPosition = new Vector3(0,block.transform.position.y + 4.5f,-7.6f);
		helpBox.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(550f,310f);
		GameObject helpText = helpBox.transform.FindChild ("HelpText").gameObject;
		TextMesh tm = helpText.GetComponent<TextMesh>();
		tm.transform.localPosition = new Vector3(0,-0.8f,tm.transform.localPosition.z);
		tm.gameObject.AddComponent<LocaleText>();
		tm.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpJ1",5);
		
		// Second text line placed at (0.7, 0.8), level with the jelly circle at (-1.35, 0.8),
		// while the first line moves down to -0.8.
		GameObject helpText2 = Instantiate(helpText) as GameObject;
		helpText2.transform.parent = helpBox.transform;
		TextMesh tm2 = helpText2.GetComponent<TextMesh>();
		tm2.transform.localPosition = new Vector3(0.7f,0.8f,-0.02f);
		tm2.gameObject.AddComponent<LocaleText>();
		tm2.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpJ2",0);
		
		GameObject lineObj = helpBox.transform.FindChild ("line").gameObject;
		lineObj.SetActive(true);
		lineObj.transform.localPosition = new Vector3(0,0,lineObj.transform.localPosition.z);
		lineObj.transform.localScale = new Vector3(0.8f,1,1);
		
		GameObject circleObj = helpBox.transform.FindChild ("circle").gameObject;
		circleObj.SetActive(true);
		circleObj.transform.localPosition = new Vector3(-1.35f,0.8f,circleObj.transform.localPosition.z);
		
		// Reuses the candy prefab only as an icon: its sprite is swapped to Jelly, it is parented
		// into the circle and scaled to 0.75.
		GameObject jellyObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		tk2dSprite jellySprite = jellyObj.GetComponent<tk2dSprite>();
		jellySprite.spriteId = jellySprite.GetSpriteIdByName("Jelly");
		jellyObj.transform.parent = circleObj.transform;
		jellyObj.transform.localPosition = new Vector3(0f,0,-0.01f);
		jellyObj.transform.localScale = new Vector3(0.75f,0.75f,1);
		
		GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		// The button has no parent yet, so this is a world position, 1 unit below cell [5][6] at z
		// -8. Setting the parent at the end keeps that world position.
		okBtn.transform.localPosition = new Vector3(0,block.transform.position.y - 1,-8);
		Transform okBtnText = okBtn.transform.FindChild("btnTxt");
		okBtnText.gameObject.AddComponent<LocaleText>();
		okBtnText.GetComponent<LocaleText>().SetLocaleTextID("ok",0);
		
		okBtn.transform.parent = helpRoot.transform;
	}
	
	void OnEnable(){
		// Paired with OnDisable. Destroying the component disables it first, so both handlers are
		// removed.
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
	}
	
	void OnDisable(){
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}
	
	/// <summary>
	/// Casts 10 units along the camera ray. Mask 256 is 1&lt;&lt;8, so only colliders on layer 8
	/// are hit.
	/// </summary>
	void OnTouchUpEvent(Vector2 pos){
		Ray r = boardCam.ScreenPointToRay(pos);
		RaycastHit2D hit2D = Physics2D.Raycast  (r.origin, r.direction,10.0f,256);
		if(hit2D.collider != null){
			// Matches the Unity clone name given to the instantiated OK button. Touch is then
			// disabled for 0.6 s, longer than the 0.5 s Invoke delay before finishIntroHelp runs.
			if(hit2D.transform.name.Equals("btnPurple(Clone)")&& GameController.instance.isTouchAvailable()){
				GameController.instance.DisableTouchForDelay(0.6f);
				GameController.instance.AddButtonTouchEffect(hit2D.transform,true);
				Invoke("finishIntroHelp",0.5f);
			}
		}
	}
	
	
	/// <summary>
	/// Called by name through Invoke, so renaming it breaks the OK button.
	/// </summary>
	public void finishIntroHelp(){
		Destroy(helpRoot);
		// Walks the same 24 cells as Start. It resets their z to 0 and gives each block a new
		// 0.75×0.75 collider in place of the one Start removed.
		for(int row=2;row<6;row++)
		{
			for(int col=1;col<7;col++)
			{
				block = ccms._BlockList[row][col]._Block;
				block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
				candy = ccms._BlockList[row][col]._Candy.transform;
				candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0);
				block.gameObject.AddComponent<BoxCollider2D>();
				block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
			}
		}
		// Removing the component triggers OnDisable, which drops the gesture handlers.
		Destroy (transform.GetComponent<HelpJelly>());
	}
	
	/// <summary>
	/// Adds a second dimmer and help box to the existing helpRoot, so Start must have run and
	/// finishIntroHelp must not have destroyed helpRoot yet.
	/// </summary>
	void startStage1(){
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		//inputbg
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6);
		
		//helptext
		GameObject helpBox = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpBox.transform.parent = helpRoot.transform;
		helpBox.transform.localPosition = new Vector3(0,1.5f,-7.6f);
		helpBox.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(500f,160f);
		TextMesh tm = helpBox.transform.FindChild ("HelpText").GetComponent<TextMesh>();
		tm.gameObject.AddComponent<LocaleText>();
		tm.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpJ3",4);
		
		// Highlights five cells: [5][4], [4][4], [4][3], [4][5] and [4][6]. Each gets the same z
		// lift and mask as in Start.
		block1 = ccms._BlockList[5][4]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-2);
		candy = ccms._BlockList[5][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		//add bgbox mask
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		GameObject handObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		handObj.transform.parent = helpRoot.transform;
		// The hand sits 0.25 to the right of cell [5][4], at z -8 in front of the help box, tilted
		// 45°.
		handObj.transform.localPosition = new Vector3(block1.localPosition.x+0.25f,block1.localPosition.y,-8);
		handObj.transform.eulerAngles = new Vector3(0,0,45);
		
		block2 = ccms._BlockList[4][4]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-2);
		candy = ccms._BlockList[4][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		//add bgbox mask
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);
		
		block = ccms._BlockList[4][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[4][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		//add bgbox mask
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[4][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[4][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		//add bgbox mask
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[4][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[4][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		//add bgbox mask
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		// Removes colliders from seven cells. These are every neighbour of [5][4] ([6][4], [5][5],
		// [5][3]) and of [4][4] ([3][4], [4][3], [4][5]) other than each other, plus [4][6]. Among
		// the cells near the pair, only [5][4] and [4][4] stay tappable.
		block = ccms._BlockList[4][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[4][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[4][6]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[6][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[5][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[5][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		// HandAnim is added to this object and started between block1 and block2; game input is
		// re-enabled right after.
		gameObject.AddComponent<HandAnim>().StartHandAnim(block1,block2,handObj,0.25f,0,0.25f,-0.25f);
		//start human action
		
		ccms.EnableGameInput();
	}
	
	/// <summary>
	/// Undoes startStage1. It destroys helpRoot, resets z to 0 for the same five highlighted cells,
	/// and restores 0.75×0.75 colliders on the same seven cells.
	/// </summary>
	public void finish1End(){
		Destroy(helpRoot);
		block = ccms._BlockList[5][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[5][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0);
		
		block = ccms._BlockList[4][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[4][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0);
		
		block = ccms._BlockList[4][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[4][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0);
		
		block = ccms._BlockList[4][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[4][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0);
		
		block = ccms._BlockList[4][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[4][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0);
		
		//put row 1 blocks' BoxCollider2D back~!!
		block = ccms._BlockList[4][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = ccms._BlockList[4][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = ccms._BlockList[4][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = ccms._BlockList[6][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = ccms._BlockList[5][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = ccms._BlockList[5][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		block = ccms._BlockList[3][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
		
		// As in finishIntroHelp, removing the component unsubscribes the gesture handlers through
		// OnDisable.
		Destroy (transform.GetComponent<HelpJelly>());
	}
}
