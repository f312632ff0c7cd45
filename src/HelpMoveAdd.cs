/*
 * Spotlights board cell [1][1] as a tutorial step about matching its cookie for extra moves. Start
 * dims the board, brings that cell forward behind a mask and removes its collider. It then adds a
 * sliding hand, a help box showing the cell's cookie sprite, and an OK button that grows in after
 * a delay. While the component is enabled, OnTouchUpEvent watches for a layer-8 hit on the button.
 * On a hit it resets ccms.helpMatch4Stage and schedules finishThisHelp, which restores the cell,
 * removes this component and sets ccms.sugerCrushHelpDone.
 */
using UnityEngine;
using System;

public class HelpMoveAdd : MonoBehaviour {
	GamePlay ccms;
	GameObject helpRoot;
	Camera boardCam;

	Transform block;
	Transform candy;
	GameObject maskBg;

	void Start () {
		ccms = transform.GetComponent<GamePlay>();
		// Find returns null when no active object has this exact name, and GetComponent on it then
		// throws.
		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		
		helpRoot = new GameObject("HelpMoveAdd");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);
		
		GameObject blackBg = Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg")) as GameObject;
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);
		
		
		block = ccms._BlockList[1][1]._Block;
		// The block and candy move to z -2 and -2.5, while the mask sits at -5.5 and the dim sheet
		// at -6. finishThisHelp puts both back to z 0.
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[1][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);


		maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);


		block = ccms._BlockList[1][1]._Block;
		// Without its collider the spotlighted block cannot be hit. finishThisHelp adds a new one
		// sized 0.75 by 0.75.
		Destroy(block.GetComponent<BoxCollider2D>());

		GameObject hand = Instantiate(Resources.Load("Prefabs/GamePlay/Hand")) as GameObject;
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block.localPosition.x+1, block.localPosition.y, -8f);
		hand.transform.eulerAngles = new Vector3(0, 0, 90);

		GameObject helpBox = Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1")) as GameObject;
		helpBox.transform.parent = helpRoot.transform;
		helpBox.transform.localPosition = new Vector3(0, -1f, -7.6f);
		helpBox.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2 (580, 260);
		TextMesh helpText = helpBox.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3 (0,0.2f, helpText.transform.localPosition.z);
		// The run of spaces leaves room for the cookie sprite placed at (-0.35, 0.75) inside the
		// box.
		helpText.text = "Match          with same\ncolor cookie to get\nadditional moves.";
		Transform girl = helpBox.transform.FindChild("girl");
		girl.localPosition = new Vector3 (-2.65f, -0.78f, girl.localPosition.z);
		
		GameObject newCookie = (GameObject) Instantiate( Resources.Load("Prefabs/GamePlay/Candy_1")); 
		tk2dSprite cookieSprite = newCookie.GetComponent<tk2dSprite>();
		// The sprite is copied by name from the cell's candy, so the icon shows the same cookie as
		// the spotlighted cell.
		cookieSprite.spriteId = cookieSprite.GetSpriteIdByName(candy.GetComponent<tk2dSprite>().CurrentSprite.name);
		newCookie.transform.parent = helpBox.transform;
		newCookie.transform.localPosition = new Vector3 (-0.35f, 0.75f, -0.01f);

		GameObject btnPurple = Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple")) as GameObject ;
		// This is set while the button is still unparented, so it is a world position. Assigning
		// the parent later keeps that world position.
		btnPurple.transform.localPosition = new Vector3 (0, -2.3f, -8f);
		Transform msgBg = btnPurple.transform.FindChild("btnTxt");
		msgBg.gameObject.AddComponent<LocaleText>();
		msgBg.GetComponent<LocaleText>().SetLocaleTextID("ok", 0f );

		btnPurple.transform.parent = helpRoot.transform;
		btnPurple.transform.localScale = new Vector3(0,0, btnPurple.transform.localScale.z);
		// Scaling from 0 to 0 over 1 s changes nothing visible and acts as a delay that ignores
		// time scale. Its completion calls EnableOkBtn on this object, which grows the button to
		// full size in 0.4 s.
		iTween.ScaleTo(btnPurple, iTween.Hash("x", 0, "y", 0, "time", 1f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", gameObject, "oncompleteparams", btnPurple));
		
		iTween.MoveTo(hand, iTween.Hash("x", block.transform.localPosition.x + 1.5f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
	}

	void EnableOkBtn(GameObject okBtn) {
		iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f,  "ignoretimescale", true));
	}

	void OnEnable() {
		Gesture.onTouchUpE += new Gesture.TouchUpHandler(OnTouchUpEvent);
		Gesture.onMouse1UpE +=  new Gesture.Mouse1UpHandler(OnTouchUpEvent);
	}
	void OnDisable() {
		Gesture.onTouchUpE -= new Gesture.TouchUpHandler(OnTouchUpEvent);
		Gesture.onMouse1UpE -= new Gesture.Mouse1UpHandler(OnTouchUpEvent);
	}
	
	void OnTouchUpEvent (Vector2 pos)
	{
		Ray ray = boardCam.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10, 1 << 8);
		
		if( hit.collider != null && hit.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable ())
		{
			GameController.instance.DisableTouchForDelay (0.6f);
			GameController.instance.AddButtonTouchEffect (hit.transform, true);
			ccms.helpMatch4Stage = 0;
			// This is invoked by name, so the string must keep matching finishThisHelp's lowercase
			// spelling.
			Invoke("finishThisHelp", 0.5f);
		}
	}
	
	public void finishThisHelp() {
		Destroy(helpRoot);
		
		block = ccms._BlockList[1][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[1][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		block = ccms._BlockList[1][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		// Destroy takes effect after the current update, so the line below still runs and sets the
		// flag.
		Destroy(transform.GetComponent<HelpMoveAdd>());
		
		ccms.sugerCrushHelpDone = true;
	}
}
