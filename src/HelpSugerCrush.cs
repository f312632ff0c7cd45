/*
 * Shows a modal help overlay on the gameplay board, made of a dimmed background, a help box with
 * localized text and an OK button that grows in after a pause. Start builds it all under one root
 * object. Touch-up and mouse-up events are raycast from the gameplay camera, and a tap on the
 * button resets the help stage on GamePlay. Half a second later, finishThisHelp removes the
 * overlay and this component and flags the help as done.
 */
using UnityEngine;

public class HelpSugerCrush : MonoBehaviour {
	GamePlay ccms;
	GameObject helpRoot;
	Camera boardCam;

	void Start () 
	{
		ccms = transform.GetComponent<GamePlay>();
		boardCam =  GameObject.Find ("Camera-Gameplay").GetComponent<Camera>();

		helpRoot = new GameObject ("HelpSugerCrush");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3 (0, 0, -0.3f);

		GameObject GObg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));	
		GObg.transform.parent = helpRoot.transform;		
		GObg.AddComponent<BoxCollider2D>();
		
		SpriteRenderer sr_bg = GObg.GetComponent<SpriteRenderer> ();
		sr_bg.color = new Color (sr_bg.color.r, sr_bg.color.g, sr_bg.color.b, 0.6f);
		// The depths rise from -6 for the background to -7.6 for the box and -8 for the button,
		// which keeps the button in front.
		GObg.transform.localPosition = new Vector3 (GObg.transform.localPosition.x, GObg.transform.localPosition.y, -6.0f); // z = -6.0f	
		
		GameObject GOhelpBox = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));		
		GOhelpBox.transform.parent = helpRoot.transform;		
		GOhelpBox.transform.localPosition = new Vector3 (0, 0.4f, -7.6f);	
		
		GOhelpBox.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(580, 350);
		
		TextMesh section1 = GOhelpBox.transform.FindChild ("HelpText").GetComponent<TextMesh>();
		section1.transform.localPosition = new Vector3(0, 0.51f, section1.transform.localPosition.z);		
		
		GOhelpBox.transform.FindChild("girl").gameObject.SetActive(false);
		
		section1.gameObject.AddComponent<LocaleText>();
		section1.gameObject.GetComponent<LocaleText>().SetLocaleTextID ("helpSC",5.5f);

		GameObject GObtn = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/btnPurple"));
		GObtn.transform.localPosition = new Vector3 (0, -0.61f, -8.0f);	
		Transform ObtnTxt = GObtn.transform.FindChild ("btnTxt");
		ObtnTxt.gameObject.AddComponent<LocaleText>();
		ObtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok", 0f);
		GObtn.transform.parent = helpRoot.transform;
		
		// The ScaleTo from zero to zero changes nothing for one second, so it only acts as a
		// delay. Its callback, EnableOkBtn, then grows the button to full size.
		GObtn.transform.localScale = new Vector3(0, 0, GObtn.transform.localScale.z);
		iTween.ScaleTo(GObtn, iTween.Hash("x", 0, "y", 0, "time", 1f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", transform.gameObject, "oncompleteparams", GObtn));	
	}
	
	void EnableOkBtn( GameObject okBtn )
	{	
		// With ignoretimescale set, the grow animation still plays while Time.timeScale is zero.
		iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
	}

	void OnEnable()
	{
		// Each handler added here is removed in OnDisable, so destroying this component also stops
		// the callbacks.
		Gesture.onTouchUpE += new Gesture.TouchUpHandler (OnTouchUpEvent);
		Gesture.onMouse1UpE += new Gesture.Mouse1UpHandler (OnTouchUpEvent);
	}
	
	void OnDisable()
	{
		Gesture.onTouchUpE -= new Gesture.TouchUpHandler (OnTouchUpEvent);
		Gesture.onMouse1UpE -= new Gesture.Mouse1UpHandler (OnTouchUpEvent);
	}
	void OnTouchUpEvent (Vector2 pos) {
				
		Ray ray = boardCam.ScreenPointToRay(pos);		
		RaycastHit2D hit2d = Physics2D.Raycast(ray.origin, ray.direction, 10.0f, 1<<8);
		if(hit2d.collider != null) {
			// The button is found by the name Unity gives an instantiated clone, not by a
			// reference.
			if( hit2d.transform.name.Equals("btnPurple(Clone)") ) {
				if (GameController.instance.isTouchAvailable ()) {
					GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (hit2d.transform, true);					
					ccms.helpMatch4Stage = 0;	
					Invoke ("finishThisHelp", 0.5f);
				}
			}
		}		
	}

	public void finishThisHelp()
	{
		Destroy(helpRoot);		
		// Removing this component also ends its touch handling, because OnDisable runs when it is
		// destroyed.
		Destroy(transform.GetComponent<HelpSugerCrush> ());
		ccms.sugerCrushHelpDone = true;
	}
}
