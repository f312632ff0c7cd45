/*
 * Shows a modal tutorial over the gameplay board that loops a scripted swap demonstration and
 * closes when its OK button is tapped. Start creates an empty root under the gameplay root and
 * launches StartWallNutHelp. That coroutine blocks game input, builds a dimmed backdrop and a
 * dialog, starts the repeating startAnimation coroutine and finally grows in an OK button. While
 * the component is enabled, touch-up and mouse-up events go to OnTouchUpEvent, which raycasts for
 * that button and on a valid tap restores input and destroys the root and this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;


public class HelpVideo2 : MonoBehaviour {


	private Transform block,candy;
	private GameObject maskBg,helpRoot;


	/// <summary>
	/// GamePlay component on this same GameObject; input is turned off through it while the help
	/// shows and turned back on when the help is dismissed.
	/// </summary>
	GamePlay ccms;


	Transform block1,block2;
	/// <summary>
	/// Turns screen touch positions into rays in OnTouchUpEvent.
	/// </summary>
	Camera boardCam;
	/// <summary>
	/// circle1 holds the dialog's squreParent child; startAnimation spawns and clears its demo
	/// pieces under it.
	/// </summary>
	GameObject helpDialog, circle1;




	void Start () {

		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		// Looked up on this transform, so the component must sit on the same GameObject as
		// GamePlay, otherwise ccms is null and StartWallNutHelp throws at its first line.
		ccms = transform.GetComponent<GamePlay>();

		// Every help visual is parented under this root, so the single Destroy in OnTouchUpEvent
		// removes all of them.
		helpRoot = new GameObject("HelpVideo2");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3 (0, 0, -0.3f);

		StartCoroutine (StartWallNutHelp ());

	}


	IEnumerator StartWallNutHelp(){

		// Input stays off until the OK button is tapped; nothing else here turns it back on.
		ccms.DisableGameInput ();


		yield return new WaitForSeconds (1.0f);

		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		// The added collider makes the 0.6-alpha backdrop a hit target for 2D raycasts over the
		// whole area it covers.
		blackBg.AddComponent<BoxCollider2D> ();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer> ();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6.0f);

		helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox2"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3 (0.0f, 0.0f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite> ().dimensions = new Vector2 (400.0f, 570.0f);

		Transform txtObj = helpDialog.transform.FindChild ("HelpText");
		txtObj.transform.localPosition = new Vector3 (0.0f, -0.74f, txtObj.transform.localPosition.z);
		TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh> ();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpVideo2", 4.1f);

		Transform girl = helpDialog.transform.FindChild ("girl");
		girl.gameObject.SetActive (true);
		girl.localPosition = new Vector3 (-2.0f, -2.15f, girl.localPosition.z);

		// startAnimation reads circle1, so this assignment must happen before that coroutine is
		// started below.
		circle1 = helpDialog.transform.FindChild ("squreParent").gameObject;
		circle1.SetActive (true);
		circle1.transform.parent = helpDialog.transform;
		circle1.transform.localPosition = new Vector3  (0.0f, 2.0f, circle1.transform.localPosition.z);


		yield return new WaitForSeconds (1.0f);

		// Started by name, so the loop can restart itself the same way at the end of each cycle.
		StartCoroutine ("startAnimation");

		yield return new WaitForSeconds (1.0f);

		GameObject okBtn = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/btnPurple"));
		// Set before parenting, so (0, -2, -8) acts as a world position, which the parent
		// assignment below keeps.
		okBtn.transform.localPosition = new Vector3 (0, -2.0f, -8);
		Transform okBtnTxt = okBtn.transform.FindChild ("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>(); 
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok", 0.0f);
		okBtn.transform.parent = helpRoot.transform;
		okBtn.transform.localScale = new Vector3 (0.0f, 0.0f, okBtn.transform.localScale.z);

		// A tween from scale 0 to 0 keeps the button hidden for 1 second and then calls
		// EnableOkBtn on this object with the button as its parameter; ignoretimescale keeps that
		// timing independent of Time.timeScale.
		iTween.ScaleTo (okBtn, iTween.Hash("x", 0, "y", 0, "time", 1.0f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", gameObject, "oncompleteparams",okBtn));

	}

	/// <summary>
	/// Endless demo: fades out FrontBox, lays out pieces, plays a hand-driven swap that completes a
	/// row, fades FrontBox back in, clears the pieces and restarts itself. One cycle waits 1 + 0.5
	/// + 1.5 + 1 = 4 seconds and only ends when this component is destroyed, which stops its
	/// coroutines.
	/// </summary>
	IEnumerator startAnimation(){

		string Jelly = "Jelly";
		string DoubleJelly = "DoubleJelly";

		// Special mode uses the C variants of both overlay sprite names.
		if (s_episodeScreen.IsSpecialMode) {
			Jelly = "JellyC";
			DoubleJelly = "DoubleJellyC";
		}

		GameObject frontBox = circle1.transform.FindChild ("FrontBox").gameObject;

		iTween.FadeTo (frontBox, iTween.Hash ("alpha", 0.0f, "time",1.0f));


		GameObject Candy1 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		Candy1.transform.parent = circle1.transform;
		Candy1.transform.localPosition = new Vector3 (-0.8f, -0.8f, -0.02f);



		// Candy2 starts below the row at y -1.61; the swap lifts it to y -0.8 between Candy1 (x
		// -0.8) and Candy3 (x 0.8), lining up three Candy_6 pieces.
		GameObject Candy2 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		Candy2.transform.parent = circle1.transform;
		Candy2.transform.localPosition = new Vector3 (-0.01f, -1.61f, -0.02f);


		GameObject Candy3 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		Candy3.transform.parent = circle1.transform;
		Candy3.transform.localPosition = new Vector3 (0.8f, -0.8f, -0.02f);

		GameObject Candy4 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		Candy4.transform.parent = circle1.transform;
		Candy4.transform.localPosition = new Vector3 (0.0f, -0.8f, -0.02f);

		// The three overlays reuse the Candy_5 prefab with a replaced sprite and sit on the cells
		// of Candy4, Candy1 and Candy3.
		GameObject CandyNut = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_5"));
		tk2dSprite CandySprite = CandyNut.GetComponent<tk2dSprite> ();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName (Jelly);
		CandyNut.transform.parent = circle1.transform;
		CandyNut.transform.localPosition = new Vector3 (0.0f, -0.8f, -0.015f);

		GameObject CandyNut1 = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_5"));
		tk2dSprite CandySprite1 = CandyNut1.GetComponent<tk2dSprite> ();
		CandySprite1.spriteId = CandySprite1.GetSpriteIdByName (DoubleJelly);
		CandyNut1.transform.parent = circle1.transform;
		CandyNut1.transform.localPosition = new Vector3 (-0.80f, -0.8f, -0.015f);

		GameObject CandyNut2 = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Candy_5"));
		tk2dSprite CandySprite2 = CandyNut2.GetComponent<tk2dSprite> ();
		CandySprite2.spriteId = CandySprite2.GetSpriteIdByName (DoubleJelly);
		CandyNut2.transform.parent = circle1.transform;
		CandyNut2.transform.localPosition = new Vector3 (0.8f, -0.8f, -0.015f);

		
		yield return new WaitForSeconds (1.0f);

		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.position = new Vector3 (Candy2.transform.position.x + 0.25f, Candy2.transform.position.y, -8.1f);
		hand.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 45.0f);

		// Each tween targets the other candy's starting y, so Candy2 and Candy4 trade rows in 0.5
		// seconds while the hand rides up with Candy2; the wait below matches that duration.
		iTween.MoveTo (hand, iTween.Hash ("y", Candy4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo (Candy2, iTween.Hash ("y", Candy4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo (Candy4, iTween.Hash ("y", Candy2.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));

		yield return new WaitForSeconds (0.5f);

		CandySprite.spriteId = CandySprite.GetSpriteIdByName (Jelly);
		Transform wallnutDestroy = ParticleSpawner.ParticlePool.Spawn ("glass break");
		wallnutDestroy.transform.position = new Vector3 (CandyNut.transform.position.x, CandyNut.transform.position.y, CandyNut.transform.position.z - 0.1f);

		CandySprite1.spriteId = CandySprite.GetSpriteIdByName (Jelly);
		Transform wallnutDestroy1 = ParticleSpawner.ParticlePool.Spawn ("glass break");
		wallnutDestroy1.transform.position = new Vector3 (CandyNut1.transform.position.x, CandyNut1.transform.position.y, CandyNut1.transform.position.z - 0.1f);

		CandySprite2.spriteId = CandySprite.GetSpriteIdByName (Jelly);
		Transform wallnutDestroy2 = ParticleSpawner.ParticlePool.Spawn ("glass break");
		wallnutDestroy2.transform.position = new Vector3 (CandyNut2.transform.position.x, CandyNut2.transform.position.y, CandyNut2.transform.position.z - 0.1f);

		// Candy4, CandyNut1 and CandyNut2 are not destroyed here; they stay until the cleanup loop
		// below.
		Destroy (CandyNut);
		Destroy (Candy1);
		Destroy (Candy2);
		Destroy (Candy3);

		yield return new WaitForSeconds (1.5f);

		iTween.FadeTo (frontBox, iTween.Hash ("alpha", 1.0f, "time",1.0f));

		yield return new WaitForSeconds (1.0f);

		Destroy (hand);
		// Every spawned piece is a clone whose name contains Candy_, such as Candy_5(Clone);
		// FrontBox does not match and survives. Destroy takes effect at the end of the frame, so
		// children are not removed mid-loop.
		foreach (Transform item in circle1.transform) {
			if (item.name.Contains ("Candy_")) {
				Destroy (item.gameObject);
			}
		}
		StartCoroutine ("startAnimation");


	}

	/// <summary>
	/// oncomplete target of the zero-scale tween; grows the button to scale 1 over 0.4 seconds.
	/// </summary>
	void EnableOkBtn(GameObject okBtn){

		iTween.ScaleTo (okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
	}



	/// <summary>
	/// Both gesture events are hooked for the enabled lifetime; OnDisable removes the same pair and
	/// sets isHelpOnScreen back to false.
	/// </summary>
	void OnEnable()
	{
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
		GameController.instance.isHelpOnScreen = true;
	}

	void OnDisable()
	{
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
		GameController.instance.isHelpOnScreen = false;
	}



	void OnTouchUpEvent(Vector2 pos)
	{
		Ray positionInGame = boardCam.ScreenPointToRay(pos);

		// Only colliders on layer 8 within distance 10 count as hits.
		RaycastHit2D raycastHit = Physics2D.Raycast
			(positionInGame.origin 
			 , positionInGame.direction 
				, 10f, 1<<8);

		if(raycastHit.collider!=null)
		{
			// Instantiate names the clone btnPurple(Clone), so this name match is what identifies
			// the OK button.
			if (raycastHit.transform.name.Equals ("btnPurple(Clone)")) {

					// A tap is ignored while GameController reports touch unavailable; an accepted
					// tap disables touch for 0.6 seconds.
					if(GameController.instance.isTouchAvailable())
					{
						GameController.instance.DisableTouchForDelay(0.6f);
						GameController.instance.AddButtonTouchEffect(raycastHit.transform, true);

				ccms.EnableGameInput();

				Destroy(helpRoot);

				// Removing this component stops startAnimation and runs OnDisable, which unhooks
				// the gesture handlers.
				Destroy (GetComponent<HelpVideo2>());
						}


			}

		}



	}


}
