/*
 * Runs a two-stage tutorial overlay for the trigger power. After a one-second wait, Start dims the
 * board and brings btn1 and four fixed cells in front of the dimmer. It removes those cells'
 * colliders and points a bobbing hand at btn1. A call to finish1Start2 clears that hint, and
 * Start2 restores the cells, waits for GamePlay.TriggerAllPower to finish, then shows an
 * explanation panel with an OK button. Tapping that button restores the time scale, and half a
 * second later the overlay and this component are destroyed. Every overlay object is parented to
 * helpRoot, so destroying it removes them all.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 产生作用之后：我会触发间隔产生火箭的动物
/// </summary>

public class HelpPowerTrigger : MonoBehaviour {

	/// <summary>
	/// Reassigned for each highlighted cell in turn, so it holds only the last cell handled. The
	/// grid indices written out in Start and Start2 are what pair the two stages.
	/// </summary>
	Transform block;
	Transform candy;
	/// <summary>
	/// Holds only the most recently created mask. Every mask is also a child of helpRoot, which is
	/// how all of them get removed.
	/// </summary>
	GameObject maskBg;
	/// <summary>
	/// Parent of every overlay object, so destroying it or its children clears the tutorial in one
	/// step.
	/// </summary>
	GameObject helpRoot;
	GamePlay ccms;
	GameObject btn1;
	Transform block1;
	Transform block2;
	/// <summary>
	/// Turns tap screen positions into rays in OnTouchUpEvent.
	/// </summary>
	Camera boardCam;
	
	IEnumerator Start()
	{
		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		ccms = transform.GetComponent<GamePlay>();
		yield return new WaitForSeconds(1f);

		helpRoot = new GameObject("HelpPowerTrigger");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		// Children below choose their z values relative to this root to order the dimmer, cells,
		// masks, hand and dialog.
		helpRoot.transform.localPosition = new Vector3(0,0,-0.3f);

		//BlackBg
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer bg_spriteRenderer = blackBg.GetComponent<SpriteRenderer>();
		// Keeps the prefab's colour but sets alpha to 0.6, giving a partly see-through dimmer.
		bg_spriteRenderer.color = new Color(bg_spriteRenderer.color.r, bg_spriteRenderer.color.	g, bg_spriteRenderer.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);


		// 设置 btn1 的位置
		btn1 = GameObject.Find("btn1");
		// z -8.5 puts btn1 in front of the dimmer at -6, so the button stays lit.
		btn1.transform.localPosition = new Vector3(btn1.transform.localPosition.x, btn1.transform.localPosition.y, -8.5f);

		// 手指
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.layer = 9;
		hand.transform.parent = helpRoot.transform;
		// One unit above btn1 and 0.1 nearer on z. The 180° turn points the finger down at the
		// button.
		hand.transform.position = new Vector3(btn1.transform.position.x, btn1.transform.position.y + 1f, btn1.transform.position.z - 0.1f);
		hand.transform.eulerAngles = new Vector3(0, 0, 180);


		// 设置block和candy的位置
		block = ccms._BlockList[3][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2.5f);

		candy = ccms._BlockList[3][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.75f);
		// 添加遮罩
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		// A mask is placed at the cell's x,y. The block's collider is then destroyed, so the cell
		// cannot be tapped until Start2 adds a new one.
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -6.75f);
		// 删除碰撞盒
		Destroy(block.GetComponent<BoxCollider2D>());

		
		// 设置block和candy的位置
		block = ccms._BlockList[0][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2.5f);

		candy = ccms._BlockList[0][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.75f);
		// 添加遮罩
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -6.75f);
		// 删除碰撞盒
		Destroy(block.GetComponent<BoxCollider2D>());

		
		// 设置block和candy的位置
		block = ccms._BlockList[0][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2.5f);

		candy = ccms._BlockList[0][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.75f);
		// 添加遮罩
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -6.75f);
		// 删除碰撞盒
		Destroy(block.GetComponent<BoxCollider2D>());

		// 设置block和candy的位置
		block = ccms._BlockList[3][8]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2.5f);
		
		candy = ccms._BlockList[3][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.75f);
		// 添加遮罩
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -6.75f);
		// 删除碰撞盒
		Destroy(block.GetComponent<BoxCollider2D>());

		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(-0.3f, -3f, -8f);  
		// Dimensions are in the sliced sprite's own units: 400 by 250 for this small hint box.
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(400, 250);
		
		//设置帮助文本
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerTrigger2",3f);
		
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.localPosition = new Vector3(-2f,1f,girl.localPosition.z);
		
		// btn1 and all its descendants go to layer 9, the same layer as the hand.
		SetLayerRecursively(btn1, 9);

		// Ping-pong loop moves the hand 0.3 up and back every 0.5 s, and keeps running until the
		// hand object is destroyed.
		iTween.MoveTo(hand,iTween.Hash("y", hand.transform.localPosition.y + 0.3f,
		                               "time", 0.5f,
		                               "easeType", iTween.EaseType.linear,
		                               "loopType", iTween.LoopType.pingPong));
		// Game input is enabled only after the whole overlay has been built.
		ccms.EnableGameInput();
	}
	
	
	/// <summary>
	/// Depth-first: sets the layer on the object, then on every descendant at any depth.
	/// </summary>
	void SetLayerRecursively(GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
		
		foreach(Transform child in gameObject.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}
	
	/// <summary>
	/// Removes only the hand and hint box, matched by their "(Clone)" names. The dimmer and masks
	/// stay up through the one-second pause in Start2. btn1 moves back to -7.1, still in front of
	/// the dimmer.
	/// </summary>
	public void finish1Start2()
	{
		foreach(Transform child in helpRoot.transform)
		{
			// Destroy takes effect at the end of the frame, so deleting while iterating helpRoot's
			// children skips none of them.
			if(child.name.Equals("Hand(Clone)") || child.name.Equals("HelpBox(Clone)"))
				Destroy(child.gameObject);
		}

		// 设置 btn1 的位置
		btn1.transform.localPosition = new Vector3(btn1.transform.localPosition.x, btn1.transform.localPosition.y, -7.1f);
		StartCoroutine(Start2());
	}
	
	IEnumerator Start2()
	{
		yield return new WaitForSeconds(1f);

		// Now the rest of the first stage goes, including the dimmer and the masks.
		foreach(Transform t in helpRoot.transform)
		{
			Destroy(t.gameObject);
		}

		// 设置block和candy的位置
		block = ccms._BlockList[3][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		
		candy = ccms._BlockList[3][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

		
		// 设置block和candy的位置
		block = ccms._BlockList[0][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		
		candy = ccms._BlockList[0][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

		
		// 设置block和candy的位置
		block = ccms._BlockList[0][6]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		
		candy = ccms._BlockList[0][6]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		// 设置block和candy的位置
		block = ccms._BlockList[3][8]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		
		candy = ccms._BlockList[3][8]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

		
		// The explanation panel appears only after TriggerAllPower(true) has run to completion.
		yield return StartCoroutine(ccms.TriggerAllPower(true));

		
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer bg_spriteRenderer = blackBg.GetComponent<SpriteRenderer>();
		bg_spriteRenderer.color = new Color(bg_spriteRenderer.color.r, bg_spriteRenderer.color.	g, bg_spriteRenderer.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

		
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		// A larger 650 by 350 panel, placed above the board centre.
		helpDialog.transform.localPosition = new Vector3(0f, 1.5f, -7.6f);  
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(650, 350);


		//获得文本
		GameObject helptextObj = helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh helpText = helptextObj.GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3(0,-0.8f,helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerTrigger1", 5.8f);

		//设置标题文本

		GameObject helptxtObj = (GameObject) GameObject.Instantiate(helptextObj);
		helptxtObj.transform.parent = helpDialog.transform;
		TextMesh helpTxt = helptxtObj.GetComponent<TextMesh>();
		helpTxt.transform.localPosition = new Vector3(0.71f, 0.8f, -0.02f);
		helpTxt.gameObject.AddComponent<LocaleText>();

		helpTxt.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerTriggerTitle", 0f);



		//设置女孩
		helpDialog.transform.FindChild("girl").gameObject.SetActive(false);



		GameObject line = helpDialog.transform.FindChild("line").gameObject;
		line.SetActive(true);
		line.transform.localPosition = new Vector3(0,0,line.transform.localPosition.z);
		line.transform.localScale = new Vector3(0.8f,1,1);

		GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
		circle.SetActive(true);
		// The circle sits left of the title, and the power image is placed inside it just in
		// front.
		circle.transform.localPosition = new Vector3(-1.45f, 0.8f,circle.transform.localPosition.z);

		//设置暗示 游戏币图片
		GameObject Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/powerImg"));
		tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("trigger-power");
		Candy.transform.parent = circle.transform;
		Candy.transform.localPosition = new Vector3(0,0, -0.01f);


		


		//按钮
		GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		// This position is set before parenting. Assigning transform.parent keeps the world
		// position, so these values hold in world space.
		okBtn.transform.localPosition = new Vector3(0,-0.4f,-8.0f);

		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>();
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok",0f);
		okBtn.transform.parent = helpRoot.transform;
		// The button starts at zero scale. The first ScaleTo, to 0,0, only spends one second while
		// ignoring the time scale. Its oncomplete then calls EnableOkBtn on this object with the
		// button, which grows it to full size in 0.4 s.
		okBtn.transform.localScale = new Vector3(0f,0f,okBtn.transform.localScale.z);
		iTween.ScaleTo (okBtn, iTween.Hash ("x", 0, "y", 0, "time", 1f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", transform.gameObject, "oncompleteparams", okBtn));
		ccms.EnableGameInput();
	}

	void EnableOkBtn(GameObject okBtn)
	{
		iTween.ScaleTo (okBtn, iTween.Hash ("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
	}

	/// <summary>
	/// Tap and mouse-up events are handled only while this component is enabled. Destroying it in
	/// finishThisHelp runs OnDisable, which unsubscribes.
	/// </summary>
	void OnEnable()
	{
		Gesture.onTouchUpE +=  OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
	}

	void OnDisable()
	{
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	//点击了游戏对象
	void OnTouchUpEvent(Vector2 pos)
	{
		// Only colliders on layer 8 within 10 units along the ray are hit. The name must match the
		// instantiated OK button, so taps do nothing until Start2 creates it.
		Ray ray = boardCam.ScreenPointToRay(new Vector3(pos.x,pos.y,0f));
		RaycastHit2D hit;
		
		hit = Physics2D.Raycast (ray.origin, ray.direction, 10, 1 << 8);
		
		if (hit.collider != null && hit.transform.name.Equals("btnPurple(Clone)") && 
		    GameController.instance.isTouchAvailable())
		{
			// Touch is disabled for 0.6 s, which outlasts the 0.5 s wait before finishThisHelp.
			GameController.instance.DisableTouchForDelay(0.6f);
			GameController.instance.AddButtonTouchEffect(hit.transform,true);
			// The time scale comes back from the Constants.GameSpeed string. It is parsed with
			// invariant culture, so a '.' decimal point reads the same in every locale.
			Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
			ccms.helpPowerTriggerStage = 0;
			Invoke("finishThisHelp", 0.5f);
		}
	}

	public void finishThisHelp()
	{
		// Removes the whole overlay first, then this component.
		Destroy(helpRoot);
		Destroy(transform.GetComponent<HelpPowerTrigger>());
	}
}
