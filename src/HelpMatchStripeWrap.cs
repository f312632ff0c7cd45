/*
 * Runs a scripted tutorial on the gameplay board. Start flags the tutorial as active, recolours
 * one candy and builds the first step. Each step dims the board, lifts one or two cells toward the
 * camera, shows a hint dialog and pointing hand, and removes colliders from nearby cells so only
 * the taught swipe can be made. The public steps startOld and finish1Start2 first clear everything
 * under helpRoot, then put back the depths and colliders the previous step changed. Start2 settles
 * the board and shows a closing chart of candy combinations with an OK button; tapping it clears
 * the flag and removes the overlay and this component. Start must run before any other step,
 * because it sets ccms and the first step creates helpRoot.
 */
using UnityEngine;
using System.Collections;

public class HelpMatchStripeWrap : MonoBehaviour
{
	/// <summary>
	/// Reused in every step to point at whichever board cell is being lifted, restored or stripped
	/// of its collider; it holds no meaning between calls.
	/// </summary>
	private Transform block;
	private Transform candy;
	/// <summary>
	/// Holds only the most recently created mask. Earlier masks are still children of helpRoot, so
	/// the child loops and finishThisHelp remove them too.
	/// </summary>
	private GameObject maskBg;
	/// <summary>
	/// Parent of every overlay object. The step methods destroy its children but keep the root
	/// itself; finishThisHelp destroys the root.
	/// </summary>
	private GameObject helpRoot;
	private GamePlay ccms;
	/// <summary>
	/// The two cells passed to HandAnim in startOld, which animates the hand between them.
	/// </summary>
	private Transform block1;
	private Transform block2;
	/// <summary>
	/// Found by object name. It is used both to turn screen touches into rays and to centre the
	/// final dialog vertically on the view.
	/// </summary>
	private Camera boardCam;
	
	private void Start() 
	{
		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		// The GamePlay component must be on the same GameObject as this one, because every step
		// reads the board through ccms._BlockList.
		ccms = transform.GetComponent<GamePlay>();
		// Cleared again in finishThisHelp, so the flag is true for as long as this tutorial is
		// running.
		ccms.helpMatchStripeWrapBool = true;
		// The candy at [1][4] is recoloured before the first step is built, so the arranged match
		// is already on the board when input is enabled.
		candy = ccms._BlockList[1][4]._Candy.transform ;
		ccms.changeCandyColor(candy.gameObject,5,false);
		match5_1();
	}
	
	private void match5_1()
	{
		// Created once here; startOld and Start2 add to this same root, so they need match5_1 to
		// have run first.
		helpRoot = new GameObject("HelpMatchStripeWrap");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		// Local z of -0.3 relative to GamePlayRoot; all overlay depths below are measured from
		// this root.
		helpRoot.transform.localPosition = new Vector3(0f, 0f, -0.3f);
		
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		// The collider gives the dark backdrop a physics shape, so touches landing on it can be
		// hit by 2D raycasts.
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		// Only alpha is changed, to 0.6; the prefab's RGB is kept, which leaves the board visible
		// through the backdrop.
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		// Depth -6 sits between the lifted cell (-2/-2.5) and the dialog (-7.6) and hand (-8).
		// Every step repeats these same depth values.
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6f);
		
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.2f, -1.75f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(580f,180f);
		
		GameObject text = helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh textMesh = text.GetComponent<TextMesh>();
		textMesh.gameObject.AddComponent<LocaleText>();
		// The second argument is passed to LocaleText together with the text id. Later steps pass
		// other values for their own dialogs.
		textMesh.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help53",4.5f);
		textMesh.transform.localPosition = new Vector3(0.6f, textMesh.transform.localPosition.y, textMesh.transform.localPosition.z);
		textMesh.characterSize = 0.095f;
		
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.localPosition = new Vector3 (girl.localPosition.x, 0.27f , girl.localPosition.z);
		
		block = ccms._BlockList[1][3]._Block;
		// Cell [1][3] is lifted to z -2 and its candy to -2.5. startOld and finish1Start2 set both
		// back to 0.
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2f);
		candy = ccms._BlockList[1][3]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
		hand.transform.parent = helpRoot.transform;
		// Placed 0.25 to the left of the lifted cell, then mirrored and rotated -45 degrees so it
		// points at that cell.
		hand.transform.localPosition = new Vector3(block.localPosition.x - 0.25f ,block.localPosition.y,-8f);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0f,0f,-45);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		// The mask is centred on the lifted cell at depth -5.5.
		maskBg.transform.localPosition = new Vector3(block.localPosition.x  ,block.localPosition.y,-5.5f);
		
		//remove access to blocks
		block = ccms._BlockList[1][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[0][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[1][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[2][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		// Input is enabled only after the colliders are removed, so the player can never touch the
		// board before it is restricted.
		ccms.EnableGameInput();
	}
	
	public void startOld()
	{
		// Destroy is deferred until the end of the frame, so destroying children while looping
		// over them does not disturb the loop. The root itself survives.
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
			
		}
		block = ccms._BlockList[1][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0f);
		candy = ccms._BlockList[1][3]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		block = ccms._BlockList[1][2]._Block;
		// A removed collider is not stored, so a new one is created at a fixed size of 0.75 by
		// 0.75 rather than its original size.
		block.gameObject.AddComponent<BoxCollider2D>();	
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);	
		
		block = ccms._BlockList[0][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();	
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);	
		
		block = ccms._BlockList[1][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();	
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);	
		
		block = ccms._BlockList[2][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();	
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);	
		
		
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6f);

		// In this step both [1][4] and [1][3] are lifted, and each gets its own mask, so the two
		// cells of the next swipe stand out together.
		block1 = ccms._BlockList[1][4]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-2f);
		candy = ccms._BlockList[1][4]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x  ,block1.localPosition.y,-5.5f);
		
		block2 = ccms._BlockList[1][3]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-2f);
		candy = ccms._BlockList[1][3]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x  ,block2.localPosition.y,-5.5f);
		
		// Uses the plain Hand prefab. Its movement comes from the HandAnim component added at the
		// end of this method.
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y - 0.25f,-8f);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0f,0f,-45);
		
		
		// Net effect: [1][3] and [1][4] stay touchable, and the other neighbours of both cells
		// lose their colliders. For [1][2], [0][3] and [2][3] this undoes the colliders added just
		// above; [0][4], [2][4] and [1][5] are neighbours of [1][4].
		block = ccms._BlockList[1][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());	
		block = ccms._BlockList[2][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());	
		
		block = ccms._BlockList[0][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[0][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[2][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[1][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0f, -1.5f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600f,190f);
		
		
		GameObject text = helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh textMesh = text.GetComponent<TextMesh>();
		textMesh.gameObject.AddComponent<LocaleText>();
		textMesh.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpSW1",4f);
		textMesh.transform.localPosition = new Vector3(0.4f, textMesh.transform.localPosition.y, textMesh.transform.localPosition.z);
		
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.localPosition = new Vector3 (-2.6f, 0.18f , girl.localPosition.z);
		// Added to this GameObject, so it is not a child of helpRoot and is not removed by the
		// child loop in later steps.
		this.gameObject.AddComponent<HandAnim>().StartHandAnim(block1,block2,hand,0f,-0.25f,-0.25f,-0.25f);
		
		
		ccms.EnableGameInput();
	}
	
	/// <summary>
	/// Reverses startOld: it drops both lifted cells back to z 0 and gives a collider to each of
	/// the six cells startOld stripped. It then hands off to the Start2 coroutine.
	/// </summary>
	public void finish1Start2()
	{
		
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}
		
		block = ccms._BlockList[1][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0f);
		candy = ccms._BlockList[1][3]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		block = ccms._BlockList[1][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0f);
		candy = ccms._BlockList[1][4]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		
		block = ccms._BlockList[1][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();	
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);	
		
		block = ccms._BlockList[2][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();	
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);	
		
		block = ccms._BlockList[0][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();	
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);	
		
		block = ccms._BlockList[0][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();	
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);	
		
		block = ccms._BlockList[2][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();	
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);	
		
		block = ccms._BlockList[1][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();	
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);	
		
		// Started by name, so the string must match the coroutine method's name exactly.
		StartCoroutine("Start2");
	}
	
	private IEnumerator Start2(){
	
		// Input stays off while the loop polls canBeSwiped once per frame, waiting for the board
		// to settle. After that it stays off for one more second before being turned back on.
		ccms.DisableGameInput();
		while (!ccms.canBeSwiped()) {
			yield return null;
		}
		ccms.DisableGameInput();
		yield return new WaitForSeconds(1f);
		ccms.EnableGameInput();
		
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6f);
		
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.GetComponent<helpBox>().OverwriteAniamtions = true;
		helpDialog.GetComponent<helpBox>().LandscapeScale = new Vector3(0.9f,0.9f,1f);
		helpDialog.GetComponent<helpBox>().UpdatePosition = true;
		// The y value is taken from the board camera, so the dialog opens centred on the current
		// view instead of at a fixed board height.
		helpDialog.transform.localPosition = new Vector3(0f, boardCam.transform.localPosition.y , -7.6f);
		// Dimensions of 600 by 675 make the dialog tall enough for the text, a three-row chart and
		// the OK button.
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600f,675f);
		
		TextMesh textMesh = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		textMesh.transform.localPosition = new Vector3(0f, 2.32f, textMesh.transform.localPosition.z);
		textMesh.gameObject.AddComponent<LocaleText>();
		textMesh.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpSW2",5.5f);
		
		Transform girl = helpDialog.transform.FindChild("girl");
		// The girl from the prefab is hidden, and the patti panel is shown and used as the
		// template for the chart entries.
		girl.gameObject.SetActive(false);
		
		GameObject patti = helpDialog.transform.FindChild("patti").gameObject;
		patti.SetActive(true);
		patti.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2 (220,100);
		patti.transform.localPosition = new Vector3 (-1.3f,0.95f,-0.01f);
		
		GameObject Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		// The names candy1 and candy2 are set before patti is cloned. Instantiate adds "(Clone)"
		// only to the root's name, so FindChild can find these children by name in every copy.
		Candy.name = "candy1";
		tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_6_Stripe_Side");
		Candy.transform.parent = patti.transform;
		Candy.transform.localPosition = new Vector3 (-0.6f,0f,-0.01f);
		
		GameObject plus = helpDialog.transform.FindChild("plus").gameObject;
		plus.name = "plus";
		plus.SetActive(true);
		// The plus is moved from the dialog into patti, so each clone carries its own plus between
		// its two candies (x -0.6, 0, 0.6).
		plus.transform.parent = patti.transform;
		plus.transform.localPosition = new Vector3 (0f,0f,-0.01f);
		plus.transform.GetComponent<Renderer>().enabled = true;
		
		Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		Candy.name = "candy2";
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_3_Stripe_Side");
		Candy.transform.parent = patti.transform;
		Candy.transform.localPosition = new Vector3 (0.6f,0f,-0.01f);
		
		// The clones form a grid of two columns (x -1.3 and 1.3) and three rows (y 0.95, -0.35 and
		// -1.65). Only the sprite ids of the two candies change from one cell to the next.
		GameObject patti2 = (GameObject)Instantiate(patti);
		patti2.transform.parent = helpDialog.transform;
		patti2.transform.localPosition = new Vector3 (1.3f,0.95f,-0.01f);
		Candy = patti2.transform.FindChild("candy1").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_1_Stripe_Up");
		Candy = patti2.transform.FindChild("candy2").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_2_Wrapper");
		
		GameObject patti3 = (GameObject)Instantiate(patti);
		patti3.transform.parent = helpDialog.transform;
		patti3.transform.localPosition = new Vector3 (-1.3f,-0.35f,-0.01f);
		Candy = patti3.transform.FindChild("candy1").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_4_Wrapper");
		Candy = patti3.transform.FindChild("candy2").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_7_Wrapper");
		
		GameObject patti4 = (GameObject)Instantiate(patti);
		patti4.transform.parent = helpDialog.transform;
		patti4.transform.localPosition = new Vector3 (1.3f,-0.35f,-0.01f);
		Candy = patti4.transform.FindChild("candy1").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_2_Fish_Wrapper");
		Candy = patti4.transform.FindChild("candy2").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_5_Stripe_Side");
		
		GameObject patti5 = (GameObject)Instantiate(patti);
		patti5.transform.parent = helpDialog.transform;
		patti5.transform.localPosition = new Vector3 (-1.3f,-1.65f,-0.01f);
		Candy = patti5.transform.FindChild("candy1").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_6_Fish_Wrapper");
		Candy = patti5.transform.FindChild("candy2").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_3_Wrapper");
		
		GameObject patti6 = (GameObject)Instantiate(patti);
		patti6.transform.parent = helpDialog.transform;
		patti6.transform.localPosition = new Vector3 (1.3f,-1.65f,-0.01f);
		Candy = patti6.transform.FindChild("candy1").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("butterflyMain");
		Candy = patti6.transform.FindChild("candy2").gameObject;
		CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("butterflyMain");
		
		// The OK button appears one second after the chart.
		yield return new WaitForSeconds(1f);
		
		// The clone's name becomes "btnPurple(Clone)", which is the exact name OnTouchUpEvent
		// compares against.
		GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		okBtn.transform.parent = helpDialog.transform;
		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>();
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok",0f);
		okBtn.transform.localPosition = new Vector3(0f ,-2.7f, -8f);
	}
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means removing the component in
	/// finishThisHelp also detaches both handlers.
	/// </summary>
	void OnEnable() {
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
	}
	 
	void OnDisable() {	
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}
	
	void OnTouchUpEvent (Vector2 pos) {
		Ray ray = boardCam.ScreenPointToRay(pos);
		// The ray is 10 units long with layer mask 256 (1 << 8), so only colliders on layer 8 can
		// be hit.
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f,256);
		if(hit.collider != null)
		{
			if(hit.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable())
			{
				// Touch is locked for 0.6 seconds, which is longer than the 0.5 second delay
				// before finishThisHelp runs.
				GameController.instance.DisableTouchForDelay(0.6f);
				GameController.instance.AddButtonTouchEffect(hit.transform, true);
				// helpMatchStripeWrap is set to 0 at the moment of the tap, before the overlay is
				// removed.
				ccms.helpMatchStripeWrap = 0;
				
				// Invoked by name, so the string must stay the same as the method name.
				Invoke("finishThisHelp",0.5f);
			}
		}
	}
	
	/// <summary>
	/// Clears the tutorial flag, then destroys helpRoot and every overlay under it, then removes
	/// this component. Colliders and board depths are left as they are at that point.
	/// </summary>
	public void finishThisHelp(){
		ccms.helpMatchStripeWrapBool = false;
		Destroy(helpRoot);
		Destroy(transform.GetComponent<HelpMatchStripeWrap>());
	}
}
