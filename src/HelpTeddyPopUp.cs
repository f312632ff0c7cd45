/*
 * Runs a one-off tutorial step over the match-three board. Start builds a dimmed overlay, a help
 * box and an OK button under a new root object, lifts six fixed board cells forward with a mask
 * behind each, and removes their colliders. Between OnEnable and OnDisable, touch-up and mouse-up
 * events from Gesture are watched. A hit on the OK button clears the overlay, restores the cells
 * through finish1Start2, and half a second later finishThisHelp removes the root and this
 * component.
 */
using UnityEngine;

public class HelpTeddyPopUp : MonoBehaviour
{

	/// <summary>
	/// Scratch slots reused cell by cell in Start and finish1Start2, so after either method they
	/// point at the last cell handled, [0][8].
	/// </summary>
	private Transform block ;
	private Transform candy ;
	/// <summary>
	/// Holds only the last mask made; every mask is a child of helpRoot and goes away with it.
	/// </summary>
	private GameObject maskBg ;
	/// <summary>
	/// Parents the dim background, help box and masks, so destroying its children or itself removes
	/// the whole popup.
	/// </summary>
	GameObject helpRoot;
	GamePlay ccms ;

	Transform block1;
	Transform block2; 
	Camera boardCam;
	void Start ()
	{
		// Looked up by name, so the scene needs an object called Camera-Gameplay with a Camera or
		// this line throws; OnTouchUpEvent casts its rays from it.
		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		// GamePlay must sit on this same object, since its _BlockList supplies the cells and its
		// helpTeddyPopUpStage is reset on OK.
		ccms = (GamePlay)transform.GetComponent<GamePlay>();
		helpRoot = new GameObject("HelpTeddyPopUp");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0,0,-0.3f);
		GameObject blackBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		// Gives the dim background its own collider, so it can take touch hits while the popup is
		// open.
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sp = blackBg.GetComponent<SpriteRenderer>();
		// Keeps the prefab's colour and only sets alpha to 0.6, dimming the board without hiding
		// it.
		sp.color = new Color(sp.color.r,sp.color.g,sp.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6.0f);
		
		GameObject help = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		help.transform.parent = helpRoot.transform;
		help.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(500,400);
		Transform helpText = help.transform.FindChild("HelpText");
		helpText.GetComponent<TextMesh>().transform.localPosition = new Vector3(0,-1.27f,helpText.GetComponent<TextMesh>().transform.localPosition.z);
		helpText.GetComponent<TextMesh>().gameObject.AddComponent<LocaleText>();
		// Attaches localized text for id helpTeddy1, passing 3.5f as LocaleText's second argument.
		helpText.GetComponent<TextMesh>().gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpTeddy1",3.5f);
		helpText.GetComponent<TextMesh>().transform.localPosition = new Vector3(0,-1.27f,helpText.GetComponent<TextMesh>().transform.localPosition.z);
		GameObject helpted = help.transform.FindChild("helptedy").gameObject;
		helpted.SetActive(true);
		helpted.transform.localPosition = new Vector3(0,0.41f,-0.23f);
		
		// Set only when the prefab carries the component, so a box without it still builds.
		if(help.GetComponent<OrientaionScaleChanges>())
		{
			help.GetComponent<OrientaionScaleChanges>().UpdateScale = true;
		}
		helpBox hb = help.GetComponent<helpBox>();
		hb.OverwriteAniamtions = true;
		hb.LandscapeScale = new Vector3(0.8f,0.8f,1);
		hb.UpdatePosition = true;
		hb.UpdateToCameraPosition = false;
		hb.LandScapePosition = new Vector3(0,-0.8f,-7.6f);
		hb.PortraitPosition = new Vector3(0,-1.1f,-7.6f);

		// Only LandscapeLeft and Portrait pick a stored position; any other orientation keeps the
		// prefab's own position here.
		if(OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			help.transform.localPosition = hb.LandScapePosition;
		}
		else if(OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
		{
			help.transform.localPosition = hb.PortraitPosition;
		}
		Transform girl = help.transform.FindChild("girl");
		girl.gameObject.SetActive(false);

		// Each of the six cells gets the same steps: block to z -2, candy to z -2.5, and a mask at
		// the block's x and y at z -5.5 under helpRoot. Only z changes, so the cells keep their
		// grid places, and finish1Start2 later puts both back at z 0.
		block = ccms._BlockList[0][0]._Block ;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[0][0]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		block = ccms._BlockList[1][1]._Block ;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[1][1]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		block = ccms._BlockList[2][2]._Block ;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[2][2]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		block = ccms._BlockList[2][6]._Block ;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[2][6]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		block = ccms._BlockList[1][7]._Block ;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[1][7]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		block = ccms._BlockList[0][8]._Block ;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2.0f);
		candy = ccms._BlockList[0][8]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		// With these colliders gone, rays cannot hit the six cells while the popup is open;
		// finish1Start2 adds new ones. Destroy takes effect at the end of the frame.
		block = ccms._BlockList[0][0]._Block ;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[1][1]._Block ;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][2]._Block ;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][6]._Block ;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[1][7]._Block ;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[0][8]._Block ;
		Destroy(block.GetComponent<BoxCollider2D>());

		GameObject okBtn = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/btnPurple"));
		okBtn.transform.parent = help.transform;
		okBtn.transform.localPosition = new Vector3(0,-2.64f,-8f);
		Transform btnText = okBtn.transform.FindChild("btnTxt");
		btnText.gameObject.AddComponent<LocaleText>();
		btnText.GetComponent<LocaleText>().SetLocaleTextID("ok") ;
		// The button starts at zero x and y scale, and the first tween also targets 0, so it works
		// as a one-second wait before EnableOkBtn grows it. ignoretimescale keeps both tweens
		// running even when time scale is 0.
		okBtn.transform.localScale = new Vector3(0,0,okBtn.transform.localScale.z);
		iTween.ScaleTo(okBtn,iTween.Hash("x",0,"y",0,"time",1f,"ignoretimescale",true,"oncomplete","EnableOkBtn","oncompletetarget",transform.gameObject,"oncompleteparams",okBtn));
	}

	/// <summary>
	/// Undoes Start. It destroys every child of helpRoot (dim, help box with its OK button, masks)
	/// but keeps helpRoot, sets the six blocks and candies back to z 0, and gives each block a new
	/// collider. The cell list here must match Start's, or a cell stays lifted or is left without a
	/// collider.
	/// </summary>
	public void finish1Start2()
	{
		// Destroy is deferred to frame end, so removing children inside this loop does not disturb
		// the iteration.
		foreach (Transform child in helpRoot.transform){
			Destroy(child.gameObject) ;
		}

		block = ccms._BlockList[0][0]._Block ;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0) ;
		candy = ccms._BlockList[0][0]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0) ;
		
		block = ccms._BlockList[1][1]._Block ;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0) ;
		candy = ccms._BlockList[1][1]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0) ;
		
		block = ccms._BlockList[2][2]._Block ;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0) ;
		candy = ccms._BlockList[2][2]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0) ;
		
		block = ccms._BlockList[2][6]._Block ;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0) ;
		candy = ccms._BlockList[2][6]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0) ;
		
		block = ccms._BlockList[1][7]._Block ;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0) ;
		candy = ccms._BlockList[1][7]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0) ;
		
		block = ccms._BlockList[0][8]._Block ;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0) ;
		candy = ccms._BlockList[0][8]._Candy.transform ;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0) ;

		block = ccms._BlockList[0][0]._Block ;
		// Added anew because Start destroyed the block's collider; its size is set by hand to 0.75
		// on each side.
		block.gameObject.AddComponent<BoxCollider2D>() ;
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f) ;
		
		block = ccms._BlockList[1][1]._Block ;
		block.gameObject.AddComponent<BoxCollider2D>() ;
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f) ;
		
		block = ccms._BlockList[2][2]._Block ;
		block.gameObject.AddComponent<BoxCollider2D>() ;
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f) ;
		
		block = ccms._BlockList[2][6]._Block ;
		block.gameObject.AddComponent<BoxCollider2D>() ;
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f) ;

		block = ccms._BlockList[1][7]._Block ;
		block.gameObject.AddComponent<BoxCollider2D>() ;
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f) ;
		
		block = ccms._BlockList[0][8]._Block ;
		block.gameObject.AddComponent<BoxCollider2D>() ;
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f) ;
	}

	/// <summary>
	/// iTween calls this by name when the one-second tween ends, passing the button from
	/// oncompleteparams, and it grows the button to full x and y over 0.4 seconds.
	/// </summary>
	void EnableOkBtn(GameObject okBtn)
	{
		iTween.ScaleTo(okBtn,iTween.Hash("x",1,"y",1,"time",0.4f,"ignoretimescale",true));
	}

	/// <summary>
	/// The same handler serves touch-up and mouse-up, so both input kinds reach OnTouchUpEvent.
	/// </summary>
	void OnEnable(){
		Gesture.onTouchUpE +=new Gesture.TouchUpHandler(OnTouchUpEvent);
		Gesture.onMouse1UpE +=new Gesture.Mouse1UpHandler(OnTouchUpEvent);
	}
	
	/// <summary>
	/// Removal with a new delegate works because delegates compare by target and method. This also
	/// runs when finishThisHelp destroys the component.
	/// </summary>
	void OnDisable(){
		Gesture.onTouchUpE -=new Gesture.TouchUpHandler(OnTouchUpEvent);
		Gesture.onMouse1UpE -=new Gesture.Mouse1UpHandler(OnTouchUpEvent);
	}
	
	void OnTouchUpEvent(Vector2 pos)
	{
		Ray ray = boardCam.ScreenPointToRay(pos);
		// The ray goes from the board camera through the screen point and is limited to 10 units
		// and to the layers in mask 256; the first collider hit decides.
		RaycastHit2D hit = Physics2D.Raycast(ray.origin,ray.direction,10.0f,256);
		if(hit.collider!=null)
		{
			// Instantiate appends (Clone) to the prefab name, so this matches the OK button; any
			// other hit, such as the dim background, does nothing.
			if(hit.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable() == true)
			{	
				// The 0.6-second touch delay is longer than the 0.5-second Invoke below, so it
				// spans the whole wait before finishThisHelp.
				GameController.instance.DisableTouchForDelay(0.6f);
				
				GameController.instance.AddButtonTouchEffect(hit.transform,true);
				ccms.helpTeddyPopUpStage = 0 ;
				
				finish1Start2();
				// Invoke finds finishThisHelp by name, so renaming the method breaks this call
				// without a compile error.
				Invoke("finishThisHelp",0.5f);
			}
		}
	}

	/// <summary>
	/// Runs 0.5 seconds after OK. It destroys helpRoot, which finish1Start2 already emptied, and
	/// then this component, whose OnDisable unhooks the gesture handlers.
	/// </summary>
	public void finishThisHelp()
	{
		Destroy(helpRoot);
		Destroy(transform.GetComponent<HelpTeddyPopUp>());
	}
}
