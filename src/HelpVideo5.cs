/*
 * Shows a tutorial overlay that dims the board and opens a help dialog with localized text and a
 * looping swap demo, then hands control to HelpPowerSwap once OK is tapped. Start creates helpRoot
 * under the gameplay root, and StartWallNutHelp hangs the backdrop, dialog and OK button under it
 * after blocking game input. StartWallNutHelp also sets circle1 and then starts startAnimation,
 * which needs circle1 and restarts itself forever. OnEnable and OnDisable tie the touch handlers
 * and GameController's isHelpOnScreen flag to this component's lifetime, so destroying the
 * component undoes both.
 */
using UnityEngine;
using System.Collections;

public class HelpVideo5 : MonoBehaviour 
{
	private Transform				block;
	private Transform				candy;

	private GameObject				maskBg;
	private GameObject				helpRoot;
	private GamePlay				ccms;
	private Transform				block1;
	private Transform				block2;
	private Camera					boardCam;

	private GameObject				helpDialog;
	/// <summary>
	/// The demo container inside the dialog, shared by StartWallNutHelp and startAnimation; it must
	/// be assigned before startAnimation is started.
	/// </summary>
	private GameObject				circle1;
	#region Unity lifecycle
	
	private void Start() 
	{
		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		ccms = transform.GetComponent<GamePlay>();
		// Everything the overlay spawns is parented here, so one Destroy of helpRoot clears the
		// whole overlay on OK.
		helpRoot = new GameObject("HelpVideo5");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3( 0f , 0f , -0.3f);

		StartCoroutine(StartWallNutHelp());
	}
	
	IEnumerator StartWallNutHelp()
	{
		// Input stays blocked for the whole tutorial; the OK handler blocks it again before the
		// next step takes over.
		ccms.DisableGameInput();
		yield return new WaitForSeconds(1f);
		GameObject blackBg =  (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer blackSprite = blackBg.GetComponent<SpriteRenderer>() as SpriteRenderer;
        blackSprite.color = new Color(blackSprite.color.r,blackSprite.color.g,blackSprite.color.b,0.6f);
		// Depth layering by z: the backdrop sits at -6, the dialog at -7.6, the button at -8 and
		// the hand at -8.1, so each draws over the one before.
		blackBg.transform.localPosition = new Vector3( blackBg.transform.localPosition.x ,  blackBg.transform.localPosition.y ,   -6f);

		helpDialog  = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3( 0f , 0f , -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(400f , 570f);

		Transform txtObj = helpDialog.transform.FindChild("HelpText");
		
		txtObj.transform.localPosition = new Vector3(0f , -0.74f  , txtObj.transform.localPosition.z);
		TextMesh textHelp = txtObj.gameObject.GetComponent<TextMesh>();
		(textHelp.gameObject.AddComponent(typeof(LocaleText)) as LocaleText).SetLocaleTextID("helpVideo5" , 4.1f);
		
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.gameObject.SetActive(true);
		girl.localPosition = new Vector3(-2f , -2.15f , girl.localPosition.z);
		circle1 = helpDialog.transform.FindChild("squreParent").gameObject;
		circle1.SetActive(true);
		circle1.transform.parent= helpDialog.transform;
		circle1.transform.localPosition = new Vector3(0f , 2f ,circle1.transform.localPosition.z);
		yield return new WaitForSeconds(1f);

		StartCoroutine("startAnimation");

		yield return new WaitForSeconds(1f);
		GameObject okBtn = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple") );
		// The position is set while the button has no parent, so it is a world position, and
		// assigning the parent afterwards keeps it.
		okBtn.transform.localPosition = new Vector3(0f , -2f , -8f);

		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
		okBtnTxt.gameObject.AddComponent(typeof(LocaleText));

		(okBtnTxt.GetComponent<LocaleText>() as LocaleText).SetLocaleTextID( "ok" , 0f );
		okBtn.transform.parent = helpRoot.transform;
		okBtn.transform.localScale= new Vector3( 0f , 0f , okBtn.transform.localScale.z );

		// Scaling from 0 to 0 holds the button invisible for one second, and then the oncomplete
		// callback runs EnableOkBtn on this object to pop it in.
		iTween.ScaleTo( okBtn ,  iTween.Hash("x", 0 , "y" , 0 ,"time", 1f  , "ignoretimescale" , true , "oncomplete" ,"EnableOkBtn" , "oncompletetarget" , transform.gameObject , "oncompleteparams" , okBtn));

	}

	private IEnumerator startAnimation()
	{
		// The cover box fades out so the candies show, and it fades back in near the end of each
		// cycle.
		GameObject scal = circle1.transform.FindChild("FrontBox").gameObject;
		iTween.FadeTo(scal, iTween.Hash("alpha",0f, "time", 1f));

		GameObject Candy1 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_4"));
		Candy1.transform.parent = circle1.transform;
		Candy1.transform.localPosition = new Vector3(-0.8f,-0.8f,-0.02f);

		GameObject Candy2 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_4"));
		Candy2.transform.parent = circle1.transform;
		Candy2.transform.localPosition = new Vector3(-0.01f,-1.61f,-0.02f);

		GameObject Candy3 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_4"));
		Candy3.transform.parent = circle1.transform;
		Candy3.transform.localPosition = new Vector3(0.8f,-0.8f,-0.02f);

		GameObject Candy4 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		Candy4.transform.parent = circle1.transform;
		Candy4.transform.localPosition = new Vector3(0,-0.8f,-0.02f);

		// The sprite swap turns this piece into the breakable stick, placed between Candy1 and
		// Candy2. CandyNut2 gets the plain stick sprite and is never cleared.
		GameObject CandyNut1 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		tk2dSprite Sprite1 = CandyNut1.GetComponent< tk2dSprite >();
		Sprite1.spriteId = Sprite1.GetSpriteIdByName("stickBreakable");
		CandyNut1.transform.parent = circle1.transform;
		CandyNut1.transform.localPosition = new Vector3(-0.4f,-0.8f,-0.03f);

		GameObject CandyNut2 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		tk2dSprite Sprite2 = CandyNut2.GetComponent< tk2dSprite >();
		Sprite2.spriteId = Sprite2.GetSpriteIdByName("stick");
		CandyNut2.transform.parent = circle1.transform;
		CandyNut2.transform.localPosition = new Vector3(0.4f,-0.8f,-0.015f);

		yield return new WaitForSeconds(1f);

		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.position = new Vector3(Candy2.transform.position.x + 0.25f , Candy2.transform.position.y, -8.1f);
		hand.transform.eulerAngles = new Vector3(0f , 0f , 45f);
		iTween.MoveTo(hand, iTween.Hash("y", Candy4.transform.position.y ,"time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		// Both tweens read their targets at start, so the two candies trade rows. Candy2 rises
		// from -1.61 to -0.8 and Candy4 drops to -1.61, which leaves Candy1, Candy2 and Candy3 in
		// a row of three Candy_4 at y -0.8.
		iTween.MoveTo(Candy2, iTween.Hash("y",  Candy4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(Candy4, iTween.Hash("y",  Candy2.transform.position.y ,"time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));

		yield return new WaitForSeconds(0.5f);
		// Once the swap finishes, the stick shows a candy sprite for the moment before it is
		// destroyed under the bamboo particles.
		Sprite1.spriteId = Sprite1.GetSpriteIdByName("Candy_3");

		Transform wallnutDestroy1 = ParticleSpawner.ParticlePool.Spawn("bamboo particles");
		wallnutDestroy1.transform.position = new Vector3(CandyNut1.transform.position.x , CandyNut1.transform.position.y , CandyNut1.transform.position.z-0.1f);
		Destroy(CandyNut1);
		

		Transform CandyA4 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_4");
		CandyA4.transform.position = new Vector3(Candy1.transform.position.x , Candy1.transform.position.y , Candy1.transform.position.z-0.1f);
		Transform CandyB4 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_4");
		CandyB4.transform.position = new Vector3(Candy2.transform.position.x , Candy2.transform.position.y , Candy2.transform.position.z-0.1f);

		Transform CandyC4 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_4");
		CandyC4.transform.position = new Vector3(Candy3.transform.position.x , Candy3.transform.position.y , Candy3.transform.position.z-0.1f);
		
		Destroy(Candy1);
		Destroy(Candy2);
		Destroy(Candy3);

		yield return new WaitForSeconds(1.5f);
		iTween.FadeTo(scal, iTween.Hash("alpha",1f, "time", 1f));
		yield return new WaitForSeconds(1f);
		Destroy(hand);
		// Instantiated names end in "(Clone)", so this match removes the leftover Candy4 and
		// CandyNut2. It resets the board for the next cycle, which lasts about four seconds in
		// total.
		foreach(Transform child in circle1.transform)
		{
			if (child.name.Contains("Candy_"))
				Destroy (child.gameObject);
		}
		// The demo loops by restarting itself, and it stops only when this component is destroyed.
		StartCoroutine("startAnimation");
	}

	private void EnableOkBtn( GameObject okBtn ) 
	{
	
		iTween.ScaleTo( okBtn ,  iTween.Hash("x", 1 , "y" , 1 ,"time", 0.4f  , "ignoretimescale" , true ));
	}
	
	private void OnEnable() 
	{
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
		GameController.instance.isHelpOnScreen = true;
	}
	
	private void OnDisable() 
	{
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
		GameController.instance.isHelpOnScreen = false;
	}
	
	private void OnTouchUpEvent(Vector2 pos) 
	{
		// Taps are turned into rays through the board camera, and only a 2D hit within 10 units on
		// the masked layers counts.
		Ray ray = boardCam.ScreenPointToRay(pos);

		RaycastHit2D hit = Physics2D.Raycast(ray.origin , ray.direction , 10f , 256); 

		// The name must match the instantiated OK button exactly, and the GameController touch
		// gate rejects taps during its cooldown.
		if(hit.collider != null && hit.transform.name.Equals ("btnPurple(Clone)") && GameController.instance.isTouchAvailable() == true)
		{
			// The short touch lockout keeps a second tap from firing again while the overlay is
			// being torn down.
			GameController.instance.DisableTouchForDelay(0.6f);
			GameController.instance.AddButtonTouchEffect(hit.transform, true);
	
			ccms.DisableGameInput();
			Destroy (helpRoot);
			// Destroying the component stops the looping demo coroutine and runs OnDisable, which
			// unsubscribes the handlers and clears isHelpOnScreen.
			Destroy(transform.GetComponent<HelpVideo5>());
			// The stage is set before HelpPowerSwap is added, so the new component sees stage 1
			// from its first lifecycle callback.
			ccms.helpPowerSwapStage = 1;
			transform.gameObject.AddComponent<HelpPowerSwap>();

		}	
		
	}
	
	#endregion
}
