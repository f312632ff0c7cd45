/*
 * Runs a step-by-step tutorial for a swap power over the gameplay board, building each step's
 * overlays under one container object, helpRoot. Start dims the screen, shows a localized help box
 * and a looping hand pointing at btn7, then enables input. Outside code must then call
 * finish1Start2, finish2Start3 and finish2_5Start3 in that order. Each one clears helpRoot's
 * children, puts back the depth of any board cells it lifted, and builds the next step, which
 * highlights cells [2][2] and [6][6] by pulling them in front of a dimmer. The last step shows an
 * OK panel, and tapping its button resets time scale and the stage counter, then destroys helpRoot
 * and this component.
 */
using UnityEngine;
using System.Collections;

public class HelpPowerSwap : MonoBehaviour {
	
	/// <summary>
	/// Cell transforms lifted toward the camera, kept so a later step can return their z to 0.
	/// </summary>
	Transform block;
	Transform candy;
	
	GameObject maskBg;
	
	/// <summary>
	/// Parent of every overlay this tutorial creates, so destroying its children tears down the
	/// current step.
	/// </summary>
	GameObject helpRoot;
	
	GamePlay ccms;
	
	GameObject btn7;
	
	Transform block1;
	Transform block2;

    /// <summary>
    /// Camera used to turn screen taps into board rays in OnTouchUpEvent.
    /// </summary>
    Camera boardCam;
    /// <summary>
    /// Pointing hand from the first step. It is destroyed when finish1Start2 clears helpRoot, and
    /// Unity's null comparison then stops OnOrientationChanged from moving it.
    /// </summary>
    GameObject hand_new;
    /// <summary>
    /// Candies of cells [2][2] and [6][6] saved by Start2_5, so Start3 can reset their z. The null
    /// checks there cover candies that are destroyed in the meantime.
    /// </summary>
    Transform candy22;
    Transform candy66;

	/// <summary>
	/// Runs as a coroutine. btn7's collider is off during the one-second wait and is turned back on
	/// before the overlay is built.
	/// </summary>
	IEnumerator Start(){
        boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		ccms = transform.GetComponent<GamePlay>();
        btn7 = GameObject.Find("btn7");
        btn7.GetComponent<CircleCollider2D>().enabled = false;
        yield return new WaitForSeconds(1f);
        btn7.GetComponent<CircleCollider2D>().enabled = true;
        // helpRoot sits at local z -0.3 under the gameplay root, so all overlay z values below are
        // offsets from that.
        helpRoot = new GameObject("HelpPowerSwap");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0,0,-0.3f);
		// The first dimmer has 60% alpha, layer 9 and z -7.5. The second one, at z -6, is fully
		// transparent. Both get a BoxCollider2D so they have something to catch raycasts.
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.layer = 9;
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer spt = blackBg.GetComponent<SpriteRenderer>();
		spt.color = new Color(spt.color.r,spt.color.g,spt.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-7.5f);
		
		blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		spt = blackBg.GetComponent<SpriteRenderer>();
		spt.color = new Color(spt.color.r,spt.color.g,spt.color.b,0.0f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6f);
		
		// btn7's z is changed here and set back to -0.1 in finish1Start2.
		btn7.transform.localPosition = new Vector3(btn7.transform.localPosition.x,btn7.transform.localPosition.y,-3f);
		
		GameObject helpDialog =  (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.3f,-1.5f,-7.6f);	
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(500,150);
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3(0.3f,0f,-0.02f);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerSwap5",4);
		helpText.characterSize = 0.09f;
		
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.localPosition = new Vector3(-2.6f,0.45f,girl.localPosition.z);
		
		// The dialog and btn7 move to layer 9 for this step, and finish1Start2 returns btn7 to
		// layer 13.
		SetLayerRecursively(helpDialog,9);
		SetLayerRecursively(btn7,9);
        
        hand_new = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        hand_new.layer = 9;
        hand_new.transform.parent = helpRoot.transform;
        // In LandscapeLeft the hand sits 1 unit left of btn7 and is rotated 270, then swings 0.3
        // along x every 0.5 s, back and forth. In Portrait it sits 0.7 above btn7, rotated 180,
        // and swings along y. In any other orientation it keeps the prefab's position and gets no
        // tween.
        if (OrientationDetector.instance.currentOrientation==ScreenOrientation.LandscapeLeft)
        {
            hand_new.transform.position = new Vector3(btn7.transform.position.x - 1f, btn7.transform.position.y, btn7.transform.position.z - 0.1f);
            hand_new.transform.eulerAngles = new Vector3(0, 0, 270);

            iTween.MoveTo(hand_new, iTween.Hash("x", hand_new.transform.position.x + 0.3f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));

        }
        else if (OrientationDetector.instance.currentOrientation== ScreenOrientation.Portrait)
        {
            hand_new.transform.position = new Vector3(btn7.transform.position.x, btn7.transform.position.y + 0.7f, btn7.transform.position.z - 0.1f);
            hand_new.transform.eulerAngles = new Vector3(0, 0, 180);
            iTween.MoveTo(hand_new, iTween.Hash("y", hand_new.transform.position.y + 0.3f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
        }
        
        
        ccms.EnableGameInput();
	}
	
	/// <summary>
	/// Sets the layer on the object and then, depth first, on every descendant.
	/// </summary>
	void SetLayerRecursively( GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
	    foreach(Transform child in gameObject.transform) SetLayerRecursively(child.gameObject, layer);
	}
	
	/// <summary>
	/// Destroy is deferred to the end of the frame, so the old step's children, including hand_new,
	/// vanish after Start2 has added the new ones.
	/// </summary>
	public void finish1Start2(){
		foreach(Transform child in helpRoot.transform)	Destroy(child.gameObject);
		
		SetLayerRecursively(btn7,13);
		btn7.transform.localPosition = new Vector3(btn7.transform.localPosition.x,btn7.transform.localPosition.y,-0.1f);
		
		Start2();	
	}
	
	/// <summary>
	/// Dims the board at z -6 and lifts cell [2][2]'s block to -2 and its candy to -2.5. It places
	/// a mask at -5.5 over the cell, then adds a tilted, mirrored hand pointing at the cell and a
	/// help box below the board.
	/// </summary>
	void Start2(){
		
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer spt = blackBg.GetComponent<SpriteRenderer>();
		spt.color = new Color(spt.color.r,spt.color.g,spt.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6f);
		
		// block1 and candy are kept so finish2Start3 can find and lower this cell again.
		block1 = ccms._BlockList[2][2]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-2);
		
		candy = ccms._BlockList[2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		
		
			
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x-0.25f,block1.localPosition.y,-8);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0,0,-45);
		

		
		GameObject helpDialog =  (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.1f,-1.3f,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(500,180);
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3(0.4f,0f,-0.02f);
		helpText.characterSize = 0.07f;
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerSwap2",4);
		
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.localPosition = new Vector3(-2.25f,0.3f,girl.localPosition.z);
		
		ccms.EnableGameInput();
	}
	
	
	
	/// <summary>
	/// Clears the step and returns cell [2][2] to z 0 before Start2_5 lifts it again along with
	/// [6][6].
	/// </summary>
	public void finish2Start3(){
		

		foreach(Transform child in helpRoot.transform)	Destroy(child.gameObject);
		
		//fix candy position
		block = ccms._BlockList[2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0f);
		
		
		candy = ccms._BlockList[2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		Start2_5();
	}
	
	/// <summary>
	/// Highlights two cells at once, [6][6] and [2][2], each with its own mask at -5.5. The hand
	/// points at [6][6] and the help box sits near the top.
	/// </summary>
	void Start2_5(){
		
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer spt = blackBg.GetComponent<SpriteRenderer>();
		spt.color = new Color(spt.color.r,spt.color.g,spt.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6);
		
		//two target candy
		block1 = ccms._BlockList[6][6]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-2);
		candy = ccms._BlockList[6][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);

        // If an object named "FistHat" exists, it moves down 0.25 and is placed 0.1 behind the
        // [6][6] candy in world z.
        GameObject helpUnderGirl = GameObject.Find("FistHat");
        if (helpUnderGirl) {
			helpUnderGirl.transform.position = new Vector3(helpUnderGirl.transform.position.x, helpUnderGirl.transform.position.y-0.25f, candy.position.z+0.1f);
        }
        // The shared candy field is overwritten for the next cell, so each candy is also saved in
        // its own field for Start3.
        candy66 = candy.transform;
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		block = ccms._BlockList[2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		
		candy = ccms._BlockList[2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		candy22 = candy.transform;
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
			
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block1.localPosition.x-0.25f,block1.localPosition.y,-8);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0,0,-45);
		

		
		GameObject helpDialog =  (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.1f,2.3f,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(520,180);
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3(0.4f,0f,-0.02f);
		helpText.characterSize = 0.08f;
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerSwap4",4);
		
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.localPosition = new Vector3(-2.4f,0.3f,girl.localPosition.z);
		
		ccms.EnableGameInput();
	}
	
	
	/// <summary>
	/// Removes only the hand and the help box, found by their clone names. The dimmer and masks
	/// stay until Start3 clears everything a second later.
	/// </summary>
	public void finish2_5Start3(){
		
		foreach(Transform child in helpRoot.transform){
			if(child.name.Equals("HandAnim(Clone)") || child.name.Equals("HelpBox(Clone)")){
				Destroy(child.gameObject);
			}
		}
        StartCoroutine("Start3");	
	}
	
	
	/// <summary>
	/// helpTouch stays false while this runs and is set true once the final panel is built.
	/// </summary>
	IEnumerator Start3(){
		
		ccms.helpTouch = false;
		yield return new WaitForSeconds(1f);
		
		foreach(Transform child in helpRoot.transform)	Destroy(child.gameObject);
		
		block = ccms._BlockList[2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0f);
		if (candy22 != null)
        {
            candy22.localPosition = new Vector3(candy22.localPosition.x, candy22.localPosition.y, 0f);
        }
		block = ccms._BlockList[6][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0f);
        if(candy66 != null)
        {
            candy66.localPosition = new Vector3(candy66.localPosition.x, candy66.localPosition.y, 0f);
        }
		
		while(!ccms.canBeSwiped()) yield return null;

		ccms.DisableGameInput();
		while(ccms.satOnScreen) yield return null;
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1f);
		ccms.EnableGameInput();
		
		// Final panel: a 60% dimmer, then a 650x480 help box with the girl hidden, a line, and a
		// circle holding the "swap-power" sprite.
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer spt = blackBg.GetComponent<SpriteRenderer>();
		spt.color = new Color(spt.color.r,spt.color.g,spt.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6);
		
		
		GameObject helpDialog =  (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0f,0.5f,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(650,480);
		GameObject helptextObj = helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh helpText = helptextObj.GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3(0f,-0.4f,helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerSwap3",5.8f);
		
		//girl
		helpDialog.transform.FindChild("girl").gameObject.SetActive(false);
		
		// Only the EN locale gets an extra title, copied from the HelpText object. The circle
		// shifts left to -1.45 to make room for it and is centered otherwise.
		if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN){

			GameObject helptxtObj = Instantiate(helptextObj) as GameObject;
			helptxtObj.transform.parent = helpDialog.transform;
			TextMesh helpTxt = helptxtObj.GetComponent<TextMesh>();
			helpTxt.transform.localPosition = new Vector3(0.71f,1.3f,-0.02f);
			helpTxt.gameObject.AddComponent<LocaleText>();
			helpTxt.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerSwapTitle",0);
		}
		
		//line
		GameObject line = helpDialog.transform.FindChild("line").gameObject;
		line.SetActive(true);
		line.transform.localPosition = new Vector3(0,0.5f,line.transform.localPosition.z);
		line.transform.localScale = new Vector3(0.8f,1,1);
			
		//circle
		GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
		circle.SetActive(true);
		if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN){
			circle.transform.localPosition = new Vector3(-1.45f,1.3f,circle.transform.localPosition.z);
		}else{
			circle.transform.localPosition = new Vector3(0f,1.3f,circle.transform.localPosition.z);
		}
		GameObject Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/powerImg"));
        tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>();
        CandySprite.spriteId = CandySprite.GetSpriteIdByName("swap-power");
        Candy.transform.parent = circle.transform;
		Candy.transform.localPosition = new Vector3(0,0,-0.01f);
		
		
		// The OK button starts at scale 0. The first ScaleTo goes from 0 to 0 over 1 s, so in
		// effect it is a one-second delay that ignores time scale, after which EnableOkBtn grows
		// it.
		GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>();
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok",0);
		okBtn.transform.parent = helpDialog.transform;
		okBtn.transform.localPosition = new Vector3(0f,-1.7f,-8);
		okBtn.transform.localScale = new Vector3(0,0,okBtn.transform.localScale.z);
		iTween.ScaleTo(okBtn, iTween.Hash("x", 0, "y", 0, "time", 1f,  "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", transform.gameObject, "oncompleteparams", okBtn));

        ccms.helpTouch = true;
	}
	
	/// <summary>
	/// Grows the OK button from 0 to full size over 0.4 s, unaffected by time scale.
	/// </summary>
	void EnableOkBtn(GameObject okBtn){
		iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f,  "ignoretimescale", true));
	}


    // lắng nghe sự kiện
    void OnEnable()
    {
        // Each handler added here is removed in OnDisable, which Unity also calls when
        // finishThisHelp destroys this component.
        Gesture.onTouchUpE += OnTouchUpEvent;
        Gesture.onMouse1UpE += OnTouchUpEvent;
        OrientationDetector.OnOrientationChanged += OnOrientationChanged;
    }

    // hủy lắng nghe sự kiện
    void OnDisable()
    {
        Gesture.onTouchUpE -= OnTouchUpEvent;
        Gesture.onMouse1UpE -= OnTouchUpEvent;
        OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
    }




    /// <summary>
    /// Casts 10 units from the tap through boardCam, hitting only layer 8. Any object named
    /// "btnPurple(Clone)" on that layer ends the tutorial while GameController reports touch as
    /// available.
    /// </summary>
    private void OnTouchUpEvent(Vector2 pos)
    {
        Ray ray = boardCam.ScreenPointToRay(pos);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10, 1 << 8);
        if (hit.collider != null)
        {
           
            if (hit.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable())
            {
                // Blocks further touches for 0.6 s so a double tap cannot schedule finishThisHelp
                // twice.
                GameController.instance.DisableTouchForDelay(0.6f);
                GameController.instance.AddButtonTouchEffect(hit.transform, true);

                // reset timescale
                Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
                ccms.helpPowerSwapStage = 0;
                // Invoke counts scaled time, so the 0.5 s delay uses the time scale just restored.
                Invoke("finishThisHelp", 0.5f);
               
            }
        }

    }

    /// <summary>
    /// Stops the running swing before moving the hand, then places it the same way Start does. For
    /// other orientations the swing stays stopped and the hand stays where it is.
    /// </summary>
    void OnOrientationChanged(ScreenOrientation currentOrientation)
    {
        if(hand_new!= null)
        {
            iTween.Stop(hand_new);
            if (currentOrientation == ScreenOrientation.LandscapeLeft)
            {
                hand_new.transform.position = new Vector3(btn7.transform.position.x - 1f, btn7.transform.position.y, btn7.transform.position.z - 0.1f);
                hand_new.transform.eulerAngles = new Vector3(0, 0, 270);

                iTween.MoveTo(hand_new, iTween.Hash("x", hand_new.transform.position.x + 0.3f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));

            }
            else if (currentOrientation == ScreenOrientation.Portrait)
            {
                hand_new.transform.position = new Vector3(btn7.transform.position.x, btn7.transform.position.y + 0.7f, btn7.transform.position.z - 0.1f);
                hand_new.transform.eulerAngles = new Vector3(0, 0, 180);
                iTween.MoveTo(hand_new, iTween.Hash("y", hand_new.transform.position.y + 0.3f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
            }
        }
    }


    /// <summary>
    /// Destroying helpRoot removes every overlay left behind. Removing this component then
    /// unsubscribes the event handlers through OnDisable.
    /// </summary>
    public void finishThisHelp(){
        Destroy(helpRoot);
        Destroy(transform.GetComponent<HelpPowerSwap>());
	}
    
}
