/*
 * Shows a tutorial overlay beside the object named Counter and removes it once its OK button is
 * tapped. Start builds everything under a new helpRoot placed beneath the gameplay root: two
 * backdrops, a highlight box, a bobbing hand, a localized help box and the button. OnEnable and
 * OnDisable hook OnTouchUpEvent to the Gesture release events. A layer-9 raycast hit on the button
 * schedules FinishThisHelp, which destroys helpRoot and then this component.
 */
using UnityEngine;
using System;

public class HelpMove : MonoBehaviour {
	
	Transform block;
	Transform candy;
	GameObject maskBg;
	GameObject helpRoot;
	GamePlay ccms;
	GameObject moveIndicator;
	
	Transform block1;
	Transform block2;

	void Start () {
		ccms = transform.GetComponent<GamePlay>();
		
		helpRoot = new GameObject("HelpMove");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);

		GameObject blackBg = Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg")) as GameObject;
		// OnTouchUpEvent's raycast tests only layer 9. This dimming sheet, at alpha 0.6 and z
		// -7.5, sits behind the hand (-7.75), the help box (-7.6) and the button (-8).
		blackBg.layer = 9;
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -7.5f);

		blackBg = Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg")) as GameObject;
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		sr = blackBg.GetComponent<SpriteRenderer>();
		// Alpha 0 makes this second backdrop invisible, while its BoxCollider2D stays in place.
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

		moveIndicator = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMaskUi")) as GameObject;
		
		// GameObject.Find returns null when no active object is named Counter, and the access to
		// counter.transform below then throws.
		GameObject counter = GameObject.Find("Counter");
		moveIndicator.transform.parent = helpRoot.transform;
		moveIndicator.transform.localPosition = new Vector3(-2.7f, counter.transform.localPosition.y - 0.15f, -6.75f);
		moveIndicator.transform.localScale = new Vector3(1.5f, 1.2f, 1f);

		GameObject hand = Instantiate(Resources.Load("Prefabs/GamePlay/Hand")) as GameObject;
		hand.layer = 9;
		hand.transform.parent = helpRoot.transform;
		// The hand starts one unit below the indicator. With the indicator at y 3.85, the hand
		// starts at 2.85, and the tween below moves it toward 3.35 and back, 0.5 s each way,
		// looping.
		hand.transform.localPosition = new Vector3(moveIndicator.transform.localPosition.x, moveIndicator.transform.localPosition.y-1f, -7.75f);

		GameObject helpBox = Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox")) as GameObject;
		helpBox.layer = 9;
		helpBox.transform.parent = helpRoot.transform;
		helpBox.transform.localPosition = new Vector3(-1.25f, 1.5f, -7.6f);
		helpBox.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2 (400, 200);
		TextMesh helpText = helpBox.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.layer = 9;

		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpMoves", 4f );

		GameObject btnPurple = Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple")) as GameObject ;
		btnPurple.layer = 9;
		btnPurple.transform.parent = helpRoot.transform;
		btnPurple.transform.localPosition = new Vector3(-1.25f, 0.35f, -8f);

		Transform msgBg = btnPurple.transform.FindChild("btnTxt");
		msgBg.gameObject.layer = 9;
		msgBg.gameObject.AddComponent<LocaleText>();
		msgBg.GetComponent<LocaleText>().SetLocaleTextID("ok", 0f );

		iTween.MoveTo(hand, iTween.Hash("y", hand.transform.localPosition.y + 0.5f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		ccms.EnableGameInput();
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
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10, 1 << 9);
		
		// Instantiate appends (Clone) to the prefab name, so this matches the OK button created in
		// Start.
		if( hit.collider != null && hit.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable ())
		{
			GameController.instance.DisableTouchForDelay (0.6f);
			GameController.instance.AddButtonTouchEffect (hit.transform, true);
			
			// This is invoked by name string, so renaming FinishThisHelp breaks the call without a
			// compile error.
			Invoke("FinishThisHelp", 0.5f);
		}
	}
	

	
	public void FinishThisHelp() {
		Destroy(helpRoot);
		// Destroying this component runs OnDisable, which unhooks the Gesture handlers.
		Destroy(transform.GetComponent<HelpMove>());
	}
	
	
	
}
