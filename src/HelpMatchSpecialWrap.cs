/*
 * A two-stage tutorial that runs on the board of the GamePlay component attached to the same
 * object. Start dims the board with a translucent overlay that has a collider, pulls cells [3][4]
 * and [3][3] and their candies forward in z, and strips colliders from the six cells around that
 * pair. It then adds masks, a dialog and an animated hand that shows the swipe between the two
 * cells. When finish1Start2 is called, it clears that stage, restores depths and colliders, and
 * starts Start2, which waits for the board and then shows a second dialog with an Ok button. A tap
 * on that button, caught by OnTouchUpEvent, leads to finishThisHelp, which tears everything down.
 */
using UnityEngine;
using System.Collections;
using System;

public class HelpMatchSpecialWrap : MonoBehaviour {
	/// <summary>
	/// Scratch references that are reassigned cell by cell, so after any method they hold only the
	/// last cell touched.
	/// </summary>
	Transform block;
	Transform candy;
	
	/// <summary>
	/// Holds only the most recently created mask; the earlier one is reachable through helpRoot
	/// alone.
	/// </summary>
	GameObject maskBg;
	/// <summary>
	/// Parent of every object this tutorial creates, so destroying it removes them all at once.
	/// </summary>
	GameObject helpRoot;

	GamePlay ccms;
	/// <summary>
	/// block1 is cell [3][4] and block2 is cell [3][3], the two cells of the demonstrated swap.
	/// </summary>
	Transform block1;
	Transform block2;
	Camera boardCam;
	
	void Start () {
		// The camera is looked up by name and is later used to turn touch positions into rays.
		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		ccms = transform.GetComponent<GamePlay>();

		helpRoot = new GameObject("HelpMatchSpecialWrap");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		// The root sits at a slight negative local z, and its children layer by z: overlay -6,
		// masks -5.5, dialog -7.6, hand and button -8.
		helpRoot.transform.localPosition = new Vector3(0.0f, 0.0f, -0.3f);
		
		GameObject blackBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		// The collider on the overlay gives it a physical body over the board, so it can be hit by
		// 2D raycasts.
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6.0f);

		block1=ccms._BlockList[3][4]._Block;
		// Both highlighted cells go to z -2 and their candies to -2.5, which sets them apart in
		// depth from the overlay and masks; finish1Start2 resets all four to 0.
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2.0f);
		candy = ccms._BlockList [3] [4]._Candy.transform;
		candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition=new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
		
		block2=ccms._BlockList[3][3]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2.0f);
		candy = ccms._BlockList [3] [3]._Candy.transform;
		candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition=new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
		
		GameObject Hand= (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		Hand.transform.parent = helpRoot.transform;
		// The hand starts 0.25 below cell [3][3], matching the -0.25 y offsets passed to
		// StartHandAnim further down.
		Hand.transform.localPosition=new Vector3(block2.localPosition.x, block2.localPosition.y-0.25f, -8.0f);
		Hand.transform.eulerAngles=new Vector3(0,0,45);
		
		// These six cells border the pair: [3][2], [2][3] and [4][3] around [3][3], and [2][4],
		// [4][4] and [3][5] around [3][4]. Without colliders, 2D raycasts can't hit them;
		// finish1Start2 adds colliders back to the same six.
		block=ccms._BlockList[3][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());

		block=ccms._BlockList[4][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());

		block=ccms._BlockList[2][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());

		block=ccms._BlockList[2][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());

		block=ccms._BlockList[4][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());

		block=ccms._BlockList[3][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		GameObject helpDialog=(GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition=new Vector3(0.0f, 3.0f, -7.6f);			
		
		tk2dSlicedSprite _HelpSlicedSprite = helpDialog.GetComponent<tk2dSlicedSprite>();
		_HelpSlicedSprite.dimensions=new Vector2(650,350);
		
		GameObject _goHelpText=helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh _HelpText=_goHelpText.GetComponent<TextMesh>();
		_HelpText.transform.localPosition=new Vector3(0,-0.8f, _HelpText.transform.localPosition.z) ;
		// The text object gets its LocaleText before it is cloned, so the clone made just below
		// starts with a copy of that component.
		_HelpText.gameObject.AddComponent<LocaleText>();
		_HelpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpSP2", 5.8f);
		
		// A second caption is cloned from the first and moved beside the circle icon at x -1.45.
		GameObject _goHelpText2=(GameObject) Instantiate(_goHelpText);
		_goHelpText2.transform.parent = helpDialog.transform;
		TextMesh _HelpText2=_goHelpText2.GetComponent<TextMesh>();
		_HelpText2.transform.localPosition=new Vector3(0.71f,0.8f, -0.02f);
		_HelpText2.gameObject.AddComponent<LocaleText>();
		_HelpText2.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpSP1", 0.0f);
		
		GameObject _goLine=helpDialog.transform.FindChild("line").gameObject;
		_goLine.SetActive(true);
		_goLine.transform.localPosition=new Vector3(0,0, _goLine.transform.localPosition.z);
		_goLine.transform.localScale=new Vector3(0.8f,1.0f,1.0f);
		
		GameObject _goCircle=helpDialog.transform.FindChild("circle").gameObject;
		_goCircle.SetActive(true);
		_goCircle.transform.localPosition=new Vector3(-1.45f,0.8f, _goCircle.transform.localPosition.z);
		
		// A candy prefab is reskinned to the SpecialCandy sprite to serve as the icon inside the
		// circle.
		GameObject Candy = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		tk2dSprite CandySprite=Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId=CandySprite.GetSpriteIdByName("SpecialCandy");
		Candy.transform.parent = _goCircle.transform;
		Candy.transform.localPosition=new Vector3(0,0,-0.01f);
		
		HandAnim _HandAnim =gameObject.AddComponent<HandAnim>() as HandAnim;
		// The hand animates between block2 and block1, which shows the swipe from [3][3] to
		// [3][4].
		_HandAnim.StartHandAnim(block2, block1, Hand, 0.0f, -0.25f, 0.25f, -0.25f);
		
		// Input is turned on so the player can perform the swipe that is shown.
		ccms.EnableGameInput();
	}
	
	public void finish1Start2(){
		// Destroy is deferred until the end of the frame, so the child list stays intact while
		// this loop walks it. Destroying the children leaves helpRoot in place for the second
		// stage.
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}
		
		block=ccms._BlockList[3][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0.0f);
		candy = ccms._BlockList [3] [3]._Candy.transform;
		candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, 0.0f);
		
		block=ccms._BlockList[3][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0.0f);
		candy = ccms._BlockList [3] [4]._Candy.transform;
		candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, 0.0f);
		
		// New colliders are sized 0.75 by 0.75 on purpose, because a freshly added BoxCollider2D
		// would not reliably match the cell's original shape.
		block=ccms._BlockList[2][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f, 0.75f);
		
		block=ccms._BlockList[2][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f, 0.75f);
		
		block=ccms._BlockList[4][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f, 0.75f);
		
		block=ccms._BlockList[3][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f, 0.75f);
		
		block=ccms._BlockList[3][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f, 0.75f);
		
		block=ccms._BlockList[4][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f, 0.75f);

		StartCoroutine("Start2");
	}
	
	/// <summary>
	/// The coroutine waits two seconds, pulses the object named Obj25 until the board reports it
	/// can be swiped, and briefly blocks input. It then builds the second dialog with three example
	/// pairs and an Ok button.
	/// </summary>
	IEnumerator  Start2(){

		yield return new WaitForSeconds (2.0f);
		GameObject img = GameObject.Find("Obj25");
		
		
		// Ping-pong scaling between 1 and 1.6 every 0.5 seconds continues until iTween.Stop below.
		iTween.ScaleTo(img, iTween.Hash("x", 1.6f, "y", 1.6f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		
		
		// The check runs once per frame. If canBeSwiped never returns true, the coroutine stays
		// here and the second dialog never appears.
		while(!ccms.canBeSwiped()){
			yield return null;
		}

		ccms.DisableGameInput();

		yield return new WaitForSeconds (1.0f);
		ccms.EnableGameInput();
		
		iTween.Stop(img);
		// Stopping the tween leaves the object at whatever scale it had reached, so its scale is
		// set back to 1.
		img.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		
		GameObject blackBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6.0f);
		
		GameObject helpDialog=(GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition=new Vector3(0.0f, 0.6f, -7.6f);			
		
		tk2dSlicedSprite dialogSprite = helpDialog.GetComponent<tk2dSlicedSprite>();
		dialogSprite.dimensions=new Vector2(600,600);
		
		GameObject helpTextObj=helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh helpText=helpTextObj.GetComponent<TextMesh>();
		helpText.transform.localPosition=new Vector3(0.0f, 1.5f, helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpSP3", 5.5f);
		
		GameObject patti=helpDialog.transform.FindChild("patti").gameObject;
		patti.SetActive(true);
		patti.GetComponent<tk2dSlicedSprite>().dimensions=new Vector2(220.0f, 100.0f);
		patti.transform.localPosition=new Vector3(0.0f,-0.5f, patti.transform.localPosition.z);
		
		GameObject Candy = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		// The candies are named so the copies of patti made below can find them with FindChild,
		// because clones keep their children's names.
		Candy.name="candy1";
		tk2dSprite CandySprite=Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId=CandySprite.GetSpriteIdByName("SpecialCandy");
		Candy.transform.parent = patti.transform;
		Candy.transform.localPosition=new Vector3(-0.6f,0,-0.01f);
		
		GameObject plus = helpDialog.transform.FindChild("plus").gameObject;
		plus.name="plus";
		plus.SetActive(true);
		// The plus sign is moved under patti so each clone copies it too.
		plus.transform.parent = patti.transform;
		plus.transform.localPosition=new Vector3(0.0f,0,-0.01f);
		
		Candy = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		Candy.name="candy2";
		CandySprite=Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId=CandySprite.GetSpriteIdByName("Candy_6_Stripe_Side");
		Candy.transform.parent = patti.transform;
		Candy.transform.localPosition=new Vector3(0.6f,0,-0.01f);
		
		// Each copy of patti takes the first pair's layout. Its candies are then reskinned: this
		// one to two specials, the next to special and wrapper; the original keeps special and
		// stripe.
		GameObject patti1 = (GameObject) Instantiate(patti);
		patti1.transform.parent = helpDialog.transform;
		patti1.transform.localPosition=new Vector3(1.3f,-1.8f,-0.01f);
		Candy = patti1.transform.FindChild("candy1").gameObject;
		CandySprite=Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId=CandySprite.GetSpriteIdByName("SpecialCandy");
		Candy = patti1.transform.FindChild("candy2").gameObject;
		CandySprite=Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId=CandySprite.GetSpriteIdByName("SpecialCandy");
		
		GameObject patti2 = (GameObject) Instantiate(patti);
		patti2.transform.parent = helpDialog.transform;
		patti2.transform.localPosition=new Vector3(-1.3f,-1.8f,-0.01f);
		Candy = patti2.transform.FindChild("candy1").gameObject;
		CandySprite=Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId=CandySprite.GetSpriteIdByName("SpecialCandy");
		Candy = patti2.transform.FindChild("candy2").gameObject;
		CandySprite=Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId=CandySprite.GetSpriteIdByName("Candy_6_Wrapper");
		
		GameObject okBtn=(GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		// Instantiate gives the button the name btnPurple(Clone), which is the exact name
		// OnTouchUpEvent checks for.
		okBtn.transform.parent = helpRoot.transform;
		okBtn.transform.localPosition=new Vector3(0.0f, -2.5f, -8.0f);			
		
		okBtn.transform.FindChild("btnTxt").GetComponent<TextMesh>().text="Ok";
	}
	
	void OnEnable(){
		// Subscribing in OnEnable and unsubscribing in OnDisable pairs the handlers with the
		// component's lifetime. Destroying the component in finishThisHelp runs OnDisable, which
		// removes both handlers.
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
	}
	
	void OnDisable(){
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	void OnTouchUpEvent(Vector2 pos){
		Ray _Ray = boardCam.ScreenPointToRay(pos);
		// The ray goes at most 10 units and tests colliders on layer 8 only; anything else under
		// the finger is ignored.
		RaycastHit2D hit = Physics2D.Raycast(_Ray.origin, _Ray.direction, 10, 1 << 8);					
		if (hit.collider != null && hit.transform.name.Equals ("btnPurple(Clone)")) {
			if(GameController.instance.isTouchAvailable()){
				// Touch is blocked for 0.6 seconds, longer than the 0.5 second teardown delay, so
				// a second tap can't run this block again before finishThisHelp.
				GameController.instance.DisableTouchForDelay(0.6f);
				GameController.instance.AddButtonTouchEffect(hit.transform, true);
				ccms.helpMatchSpecialWrap = 0;
				Invoke ("finishThisHelp", 0.5f);
			}
		}
	}
	
	public void finishThisHelp(){
		// Destroying helpRoot removes the overlay, dialog and button together; removing this
		// component afterwards ends the touch subscriptions.
		Destroy (helpRoot);
		Destroy (transform.GetComponent<HelpMatchSpecialWrap> ());
	}
}
