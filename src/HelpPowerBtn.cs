/*
 * Shows a modal help box for a power or bomb button and closes it when its OK button is tapped.
 * Start builds everything under one root: a dimmed background, a text box whose message depends on
 * helpId, and an OK button that appears after a delay. While the component is enabled, touch-up
 * and mouse-up events are raycast against layer 8, and a hit on the OK button schedules
 * finishThisHelp. finishThisHelp removes the root and then this component.
 */
using UnityEngine;

public class HelpPowerBtn : MonoBehaviour {
	/// <summary>
	/// Parent of the background, text box and OK button, so destroying it in finishThisHelp removes
	/// them all at once.
	/// </summary>
	GameObject helpRoot;	
	Camera boardCam;
	public int helpId;  // 0: powerBtn  1:bombBtn
	void Start () {
		boardCam = UnityEngine.GameObject.Find("Camera-Gameplay").GetComponent<Camera> ();
		helpRoot = new GameObject ("HelpPowerBtn");
		helpRoot.transform.parent=GamePlayController.instance.GamePlayRoot.transform;		
		helpRoot.transform.localPosition=new Vector3(0f,0f,-0.3f);
		
		// bg ---------------------------		
		GameObject ggbg = (GameObject)Object.Instantiate (Resources.Load("Prefabs/GamePlay/BlackBg"));
		ggbg.transform.parent=helpRoot.transform;
		ggbg.AddComponent<BoxCollider2D>();
		SpriteRenderer gsr=ggbg.GetComponent<SpriteRenderer>();
		gsr.color=new Color(gsr.color.r,gsr.color.g,gsr.color.b,0.6f);
		ggbg.transform.localPosition=new Vector3(ggbg.transform.localPosition.x,ggbg.transform.localPosition.y,-6f);
		//--------------------------------------------
		GameObject btns= (GameObject)Object.Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));
		btns.transform.parent=helpRoot.transform;
		btns.transform.localPosition=new Vector3(0f,0.4f,-7.6f);		
		tk2dSlicedSprite ts=btns.GetComponent<tk2dSlicedSprite>();
		ts.dimensions=new Vector2 (580f,350f);
		btns.transform.FindChild ("girl").gameObject.SetActive (false);
		TextMesh helpText=btns.transform.FindChild ("HelpText").GetComponent<TextMesh>();
		helpText.transform.localPosition=new Vector3(0f,0.51f,helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		// Any helpId other than 0, not only 1, shows the bomb message.
		if (helpId == 0)
		{
			helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpCantUsePow",5.5f);
		}
		else
		{
			helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpCantUseBomb",5.5f);
		}			
		///ok button		
		GameObject okBtn= (GameObject)Object.Instantiate (Resources.Load ("Prefabs/GamePlay/btnPurple"));				
		okBtn.transform.localPosition=new Vector3(0f,-0.61f,-8f);
		Transform btnTxt=okBtn.transform.FindChild("btnTxt");
		btnTxt.gameObject.AddComponent<LocaleText>();
		btnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok",0f);
		okBtn.transform.parent=helpRoot.transform;
		// Only x and y start at zero; z keeps its value. The first tween scales 0 to 0 over 1
		// second, so it only waits. Its oncomplete then sends EnableOkBtn to this object with
		// okBtn, which grows the button to full size in 0.4 s. ignoretimescale lets both tweens
		// run while time scale is 0.
		okBtn.transform.localScale=new Vector3(0f,0f,okBtn.transform.localScale.z);
		iTween.ScaleTo(okBtn,iTween.Hash("x",0,"y",0,"time",1f,"ignoretimescale",true,"oncomplete","EnableOkBtn","oncompletetarget",transform.gameObject,"oncompleteparams",okBtn));						
	}
	void EnableOkBtn(GameObject okBtn)
	{
		iTween.ScaleTo(okBtn,iTween.Hash("x",1,"y",1,"time",0.4f,"ignoretimescale",true));		
	}
	void OnEnable()
	{
		// Touch-up and mouse-button-up share one handler. OnDisable can remove them with new
		// delegates because delegate equality compares target and method.
		Gesture.onTouchUpE += new Gesture.TouchUpHandler(OnTouchUpEvent);
		Gesture.onMouse1UpE += new Gesture.Mouse1UpHandler(OnTouchUpEvent);
	}	
	void OnDisable()
	{
		Gesture.onTouchUpE -= new Gesture.TouchUpHandler(OnTouchUpEvent);
		Gesture.onMouse1UpE -= new Gesture.Mouse1UpHandler(OnTouchUpEvent);
	}

	void OnTouchUpEvent (Vector2 pos)
	{    
		Ray r = boardCam.ScreenPointToRay (pos);
		// Only colliders on layer 8 within 10 units of the ray origin are hit. The OK button is
		// recognized by its instantiated clone name.
		RaycastHit2D hit = Physics2D.Raycast(r.origin, r.direction, 10, 1<<8);
		if (hit.collider != null ) {			
			if( hit.transform.name.Equals("btnPurple(Clone)")  && GameController.instance.isTouchAvailable())
			{	GameController.instance.DisableTouchForDelay(0.6f);
			    GameController.instance.AddButtonTouchEffect(hit.transform,true);
				// Invoke calls finishThisHelp by name 0.5 s later.
				Invoke("finishThisHelp",0.5f);
			}
		}
		
	}
	public void finishThisHelp()
	{	
		Object.Destroy(helpRoot);
		// Destroying the component also runs OnDisable, which unsubscribes the gesture handlers.
		Object.Destroy(transform.GetComponent<HelpPowerBtn>());
	}
}
