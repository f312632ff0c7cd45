/*
 * Runs a two-stage tutorial overlay on the gameplay board, using the GamePlay component on this
 * same object. Start dims the board, shows a dialog with a rocket icon and a hand animation, moves
 * cells [3][4] and [4][4] off z 0, and removes the colliders of the other neighbours of [3][4].
 * finish1Start2 clears that stage, restores those colliders and starts the Start2 coroutine.
 * Start2 waits for the board to settle, then shows a second dialog with an OK button. Releasing a
 * touch or mouse on that button makes finishThisHelp restore the cells and destroy the overlay and
 * this component.
 */
using UnityEngine;
using System.Collections;

public class HelpRocket : MonoBehaviour {
	/// <summary>
	/// Scratch reference that is reassigned for each board cell touched; it holds no meaning
	/// between methods.
	/// </summary>
	private Transform block;
	private Transform candy;
	private GameObject maskBg;
	private GameObject helpRoot;
	/// <summary>
	/// Every _BlockList cell access goes through this GamePlay reference, which Start reads from
	/// this object.
	/// </summary>
	private GamePlay ccms;
	private Transform block1;
	private Transform block2;
	private Camera boardCam;

	// Use this for initialization
	void Start () {
		// OnTouchUpEvent needs this camera to turn screen positions into rays.
		boardCam=GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		ccms = gameObject.transform.GetComponent<GamePlay>();

		// Every overlay object is parented under helpRoot, so destroying helpRoot removes the
		// whole overlay at once.
		helpRoot = new GameObject("HelpRocket");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0,0,-.3f);
		
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		// The collider is added after instantiation, so it takes its size from the sprite the
		// backdrop already has.
		blackBg.AddComponent<BoxCollider2D>();
		
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		// Keeps the sprite's RGB and sets alpha to 0.6, so the board stays visible but dimmed.
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
		
		GameObject helpDialog;
		helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		helpDialog.transform.parent = helpRoot.transform;
		
		helpBox helpbox = helpDialog.GetComponent<helpBox>();
		helpbox.OverwriteAniamtions = true;
		helpbox.LandscapeScale = new Vector3(.8f, .8f ,1);
		helpbox.UpdatePosition = true;
		helpbox.UpdateToCameraPosition = false;
		helpbox.LandScapePosition = new Vector3(0, -1.9f, -7.6f);
		helpbox.PortraitPosition = new Vector3(0, 3.2f, -7.6f);
		
		// Only LandscapeRight and Portrait are handled; any other orientation leaves the dialog at
		// the prefab's own local position.
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeRight) {
			helpDialog.transform.localPosition = helpbox.LandScapePosition;
		} else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.localPosition = helpbox.PortraitPosition;
		}
		
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(510, 330);
		GameObject helpTxt = helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh helpText = helpTxt.GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3(0,-.62f, helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpRocket1",5);
		if(LocaleManager.instance.currentLocale==LocaleManager.Locales.EN){
			GameObject helpText2 =(GameObject) Instantiate(helpTxt);
			helpText2.transform.parent = helpDialog.transform;
			TextMesh helpText2key= helpText2.GetComponent<TextMesh>();
			helpText2key.transform.localPosition = new Vector3(.71f,.86f,-.02f);
			helpText2key.gameObject.AddComponent<LocaleText>();
			helpText2key.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpRocket0",2);
		}
		
		GameObject GirlObj = helpDialog.transform.FindChild("girl").gameObject;
		GirlObj.gameObject.SetActive(false);

		GameObject lineObj = helpDialog.transform.FindChild("line").gameObject;
		lineObj.SetActive(true);
		lineObj.transform.localPosition=new Vector3(0,.18f,lineObj.transform.localPosition.z);
		lineObj.transform.localScale=new Vector3(.8f,1,1);

		GameObject cirObj = helpDialog.transform.FindChild("circle").gameObject;
		cirObj.SetActive(true);
		if(LocaleManager.instance.currentLocale==LocaleManager.Locales.EN){
			cirObj.transform.localPosition =new Vector3(-1.41f,.84f,cirObj.transform.localPosition.z);
		}
		else{
			cirObj.transform.localPosition =new Vector3(0f,.84f,cirObj.transform.localPosition.z);
		}
		// The candy prefab is reused as an icon by switching its sprite to "rocket" and nesting it
		// in the circle, just in front at z -0.01.
		GameObject rocket=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		tk2dSprite sprRocket=rocket.GetComponent<tk2dSprite>();
		sprRocket.spriteId=sprRocket.GetSpriteIdByName("rocket");
		rocket.transform.parent=cirObj.transform;
		rocket.transform.localPosition=new Vector3(0,0,-.01f);



		// [3][4] and [4][4] are the highlighted pair. Each block goes to z -2 and its candy to
		// -2.5, so the candy stays layered over its block.
		block = ccms._BlockList[3][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = ccms._BlockList[3][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		
		GameObject anim = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
		anim.transform.parent = helpRoot.transform;
		// The hand sits 0.25 left of the [3][4] block, mirrored and tilted -45 degrees, at z -8.
		anim.transform.localPosition = new Vector3(block.localPosition.x - .25f, block.localPosition.y, -8);
		anim.transform.GetComponent<tk2dSprite>().FlipX = true;
		anim.transform.eulerAngles = new Vector3(0,0,-45);

		// From here block refers to [4][4], and the mask is centred on that cell.
		block = ccms._BlockList[4][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = ccms._BlockList[4][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		// The orthogonal neighbours of [3][4] are [2][4], [4][4], [3][3] and [3][5]. Removing
		// colliders from three of them leaves [4][4] as the only neighbour that can still be hit.
		block = ccms._BlockList[2][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
	}
	
	/// <summary>
	/// Destroy only takes effect at the end of the frame, so destroying children while looping over
	/// them is fine. helpRoot itself is kept, and Start2 reuses it.
	/// </summary>
	public void finish1Start2 () {
		foreach(Transform child in helpRoot.transform)
		{
			Destroy(child.gameObject);
		}
		
		// Only [3][4] returns to z 0 here; [4][4] stays lifted, and Start2 lifts [3][4] again.
		block = ccms._BlockList[3][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[3][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		block = ccms._BlockList[2][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		// Re-added colliders get an explicit 0.75 × 0.75 size. finishThisHelp uses the same size
		// when it restores [3][4].
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f, .75f);
		block = ccms._BlockList[3][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f, .75f);
		block = ccms._BlockList[3][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f, .75f);

		// Start2 is started by name, so renaming the coroutine breaks this call without a compile
		// error.
		StartCoroutine("Start2");
	}

	IEnumerator Start2 () {

		// Input stays off while canBeSwiped() is polled once per frame, and for one more second
		// after it turns true.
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
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
		
		block = ccms._BlockList[3][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = ccms._BlockList[3][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		// Removing the [3][4] collider keeps that cell from being hit during stage two;
		// finishThisHelp adds it back.
		block = ccms._BlockList[3][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[4][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = ccms._BlockList[4][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		GameObject helpDialog;
		helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		
		helpBox helpbox = helpDialog.GetComponent<helpBox>();
		helpbox.OverwriteAniamtions = true;
		helpbox.LandscapeScale = new Vector3(.8f, .8f ,1);
		helpbox.UpdatePosition = true;
		helpbox.UpdateToCameraPosition = false;
		helpbox.LandScapePosition = new Vector3(0, -1.9f, -7.6f);
		helpbox.PortraitPosition = new Vector3(0, 2.9f, -7.6f);
		
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeRight) {
			helpDialog.transform.localPosition = helpbox.LandScapePosition;
		} else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.localPosition = helpbox.PortraitPosition;
		}
		
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(510, 330);
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3(0,.55f, helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpRocket2",5);
		GameObject GirlObj = helpDialog.transform.FindChild("girl").gameObject;
		GirlObj.gameObject.SetActive(false);
		
		GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>();
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok",0);
		okBtn.transform.parent = helpDialog.transform;
		// At z -8 the button sits in front of the dialog, which is placed at z -7.6.
		okBtn.transform.localPosition = new Vector3(0, -1, -8);
		// The button starts at scale 0. The first tween goes from 0 to 0 over 1 second, so it
		// works only as a delay that ignores time scale. EnableOkBtn then grows the button to full
		// size in 0.4 seconds.
		okBtn.transform.localScale = new Vector3(0, 0, okBtn.transform.localScale.z);
		iTween.ScaleTo(okBtn, iTween.Hash("x", 0, "y", 0,"time", 1f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", gameObject, "oncompleteparams", okBtn));
	}
	
	/// <summary>
	/// iTween calls this by its method name through "oncomplete", so the name must match the string
	/// in Start2.
	/// </summary>
	private void EnableOkBtn(GameObject okBtn) {
		iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1,"time", .4f, "ignoretimescale", true));
	}

	/// <summary>
	/// OnDisable can remove these with new delegate instances because delegates compare equal when
	/// their target and method match.
	/// </summary>
	void OnEnable(){
		Gesture.onTouchUpE += new Gesture.TouchUpHandler(OnTouchUpEvent);
		Gesture.onMouse1UpE += new Gesture.Mouse1UpHandler(OnTouchUpEvent);
	}
	void OnDisable(){
		Gesture.onTouchUpE -= new Gesture.TouchUpHandler(OnTouchUpEvent);
		Gesture.onMouse1UpE -= new Gesture.Mouse1UpHandler(OnTouchUpEvent);
		
	}

	void OnTouchUpEvent(Vector2 pos){

		Ray ray = boardCam.ScreenPointToRay(pos);
		// The ray is 10 units long and masked to layer 8 only (1<<8 = 256).
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction,10,1<<8);
		// "btnPurple(Clone)" is the name Unity gives an instantiated btnPurple prefab. Renaming
		// the prefab would stop this match.
		if (hit.collider != null && hit.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable()) {
			
			// Touch stays blocked for 0.6 seconds, longer than the 0.5-second Invoke, so a second
			// tap cannot schedule finishThisHelp again before it runs.
			GameController.instance.DisableTouchForDelay(.6f);
			GameController.instance.AddButtonTouchEffect(hit.transform, true);
			
			ccms.helpRocketStage = 0;
			Invoke("finishThisHelp",0.5f);
		}
	}
	
	public void finishThisHelp () {

		// Puts both highlighted cells back at z 0 and gives [3][4] its 0.75 collider again. [4][4]
		// kept its collider throughout.
		block = ccms._BlockList[3][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[3][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[3][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(.75f, .75f);
		
		block = ccms._BlockList[4][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[4][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

		Destroy (helpRoot);
		// Destroying this component also runs OnDisable, which unsubscribes from the Gesture
		// events.
		Destroy(gameObject.transform.GetComponent<HelpRocket>());
	}
}
