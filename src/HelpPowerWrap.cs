/*
 * Runs a two-stage tutorial for the wrap power. After a one-second wait, Start dims the board,
 * brings btn2 forward with its collider on, and shows a hint box with a bobbing hand placed by
 * screen orientation. A call to finish1Start2 clears that stage, and Start2 highlights cell [6][4]
 * with an animated hand and mask. It also shows an explanation panel whose title and icon layout
 * depend on the locale. finish2End removes the overlay, lowers the cell and destroys this
 * component. While the first hand exists, orientation changes move it and restart its animation.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 产生作用之后：我会触发热带水果的水果
/// </summary>

public class HelpPowerWrap : MonoBehaviour {

	Transform block;
	Transform candy;
	GameObject maskBg;
	GameObject helpRoot;
	GamePlay ccms;
	GameObject btn2;
	Transform block1;
	Transform block2;
	/// <summary>
	/// The first-stage hand, kept so OnOrientationChanged can move it. It is destroyed with
	/// helpRoot's children in finish1Start2, after which the null check there skips it.
	/// </summary>
	GameObject hand_new;
	
	IEnumerator Start()
	{
		ccms = transform.GetComponent<GamePlay>();
		yield return new WaitForSeconds(1f);

		helpRoot = new GameObject("HelpPowerWrap");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0,0,-0.3f);


		//BlackBg
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		// The visible dimmer: layer 9, alpha 0.6, at z -7.5.
		blackBg.layer = 9;
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer bg_spriteRenderer = blackBg.GetComponent<SpriteRenderer>();
		bg_spriteRenderer.color = new Color(bg_spriteRenderer.color.r, bg_spriteRenderer.color.	g, bg_spriteRenderer.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -7.5f);
		
		// A second backdrop, fully transparent, at z -6 with its own collider. It dims nothing.
		blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		bg_spriteRenderer = blackBg.GetComponent<SpriteRenderer>();
		bg_spriteRenderer.color = new Color(bg_spriteRenderer.color.r, bg_spriteRenderer.color.g, bg_spriteRenderer.color.b, 0.0f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);


		btn2 = GameObject.Find("btn2");
		// Switches on btn2's circle collider so the button can be tapped.
		btn2.GetComponent<CircleCollider2D>().enabled = true;

		// z -8.5 puts btn2 in front of both backdrops and in front of the dialog at -7.6.
		btn2.transform.localPosition = new Vector3(btn2.transform.localPosition.x, btn2.transform.localPosition.y, -8.5f);
		hand_new = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand_new.layer = 9;
		hand_new.transform.parent = helpRoot.transform;



		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		// The whole dialog goes to layer 9, like the dimmer, the hand and btn2.
		SetLayerRecursively(helpDialog, 9);
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(1.12f, -1.3f, -7.6f);    
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(400, 150);

		//设置帮助文本
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerWrap2",3f);

		Transform girl = helpDialog.transform.FindChild("girl");
		girl.localPosition = new Vector3(-2.3f,0.3f,-1f);
		


		SetLayerRecursively(btn2, 9);
		// Hand placement follows the orientation. In LandscapeLeft the hand sits 1 unit left of
		// btn2, turned 270°, and bobs along x. In Portrait it sits 0.7 above, turned 180°, and
		// bobs along y. Any other orientation leaves the hand unplaced and unanimated.
		// OnOrientationChanged repeats this logic.
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			hand_new.transform.position = new Vector3(btn2.transform.position.x - 1f, btn2.transform.position.y, btn2.transform.position.z - 0.1f);
			hand_new.transform.eulerAngles = new Vector3(0, 0, 270);
			iTween.MoveTo(hand_new,iTween.Hash("x", hand_new.transform.position.x + 0.3f,
			                                   "time", 0.5f,
			                                   "easeType", iTween.EaseType.linear,
			                                   "loopType", iTween.LoopType.pingPong));
		} else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait) {
			hand_new.transform.position = new Vector3(btn2.transform.position.x, btn2.transform.position.y + 0.7f, btn2.transform.position.z - 0.1f);
			hand_new.transform.eulerAngles = new Vector3(0, 0, 180);
			iTween.MoveTo(hand_new,iTween.Hash("y", hand_new.transform.position.y + 0.3f,
			                                   "time", 0.5f,
			                                   "easeType", iTween.EaseType.linear,
			                                   "loopType", iTween.LoopType.pingPong));
		}
		ccms.EnableGameInput();
	}

	void SetLayerRecursively(GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
		
		foreach(Transform child in gameObject.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}

	/// <summary>
	/// Clears every first-stage object, hand included. btn2 drops to z -0.1, behind the new dimmer
	/// at -6, and the second stage is built in the same frame. Objects created by Start2 are added
	/// after this loop, so they are not destroyed.
	/// </summary>
	public void finish1Start2()
	{
		foreach(Transform child in helpRoot.transform)
		{
			Destroy(child.gameObject);
		}
		btn2.transform.localPosition = new Vector3(btn2.transform.localPosition.x, btn2.transform.localPosition.y, -0.1f);
		Start2();
	}

	void Start2()
	{
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer bg_spriteRenderer = blackBg.GetComponent<SpriteRenderer>();
		bg_spriteRenderer.color = new Color(bg_spriteRenderer.color.r, bg_spriteRenderer.color.	g, bg_spriteRenderer.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);
	

	
		//设置示例icon的位置  
		block = ccms._BlockList[6][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2.0f);
		candy = ccms._BlockList[6][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
		hand.transform.parent = helpRoot.transform;
		// HandAnim sits 0.25 left of the block at z -8, mirrored and tilted -45°.
		hand.transform.localPosition = new Vector3(block.localPosition.x - 0.25f, block.localPosition.y, -8.0f);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0,0,-45f);

		//添加遮罩
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		// The mask at -5.5 sits in front of the lifted cell and behind the dimmer at -6.
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);


		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0f, 1.3f, -7.6f); 
		// A 630 by 350 panel, placed above the board centre.
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(630, 350);



		//获得文本
		GameObject helptextObj = helpDialog.transform.FindChild("HelpText").gameObject;
		TextMesh helpText = helptextObj.GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3(0,-0.8f,helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerWrap1", 6.2f);

		//设置女孩
		helpDialog.transform.FindChild("girl").gameObject.SetActive(false);
		//设置标题文本
		if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
			GameObject helptxtObj = (GameObject) GameObject.Instantiate(helptextObj);
			helptxtObj.transform.parent = helpDialog.transform;
			TextMesh helpTxt = helptxtObj.GetComponent<TextMesh>();
			helpTxt.transform.localPosition = new Vector3(0.71f, 0.8f, -0.02f);
			helpTxt.gameObject.AddComponent<LocaleText>();

			helpTxt.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerWrapTitle", 0f);
		}
		

		GameObject line = helpDialog.transform.FindChild("line").gameObject;
		line.SetActive(true);
		line.transform.localPosition = new Vector3(0,0,line.transform.localPosition.z);
		line.transform.localScale = new Vector3(0.8f,1,1);
		
		GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
		circle.SetActive(true);
		// With the EN title present, the circle sits at -1.45, to its left. Without a title it is
		// centred at x 0.
		if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
			circle.transform.localPosition = new Vector3 (-1.45f, 0.8f, circle.transform.localPosition.z);
		} else {
			circle.transform.localPosition = new Vector3 (0, 0.8f, circle.transform.localPosition.z);
		}

		//设置暗示 游戏币图片
		GameObject Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/powerImg"));
		tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName("wrap-power");
		Candy.transform.parent = circle.transform;
		Candy.transform.localPosition = new Vector3(0,0,-0.01f);

		ccms.EnableGameInput();
	}

	/// <summary>
	/// Destroys the overlay, returns cell [6][4] to z 0, then removes this component. Removing it
	/// runs OnDisable, which drops the orientation listener.
	/// </summary>
	public void finish2End()
	{
		Destroy(helpRoot);
		block = ccms._BlockList[6][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
		candy = ccms._BlockList[6][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		Destroy(transform.GetComponent<HelpPowerWrap>());
	}

	void OnEnable(){
		OrientationDetector.OnOrientationChanged += OnOrientationChanged;
	}
	
	void OnDisable(){
		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
	}
	
	void OnOrientationChanged(ScreenOrientation currentOrientation){
		if (hand_new != null) {
			// The running ping-pong tween is stopped first, so a new one does not run alongside
			// it. The position is then recomputed from btn2, as in Start.
			iTween.Stop(hand_new);
			if (currentOrientation == ScreenOrientation.LandscapeLeft) {
				hand_new.transform.position = new Vector3(btn2.transform.position.x - 1f, btn2.transform.position.y, btn2.transform.position.z - 0.1f);
				hand_new.transform.eulerAngles = new Vector3(0, 0, 270);
				iTween.MoveTo(hand_new,iTween.Hash("x", hand_new.transform.position.x + 0.3f,
				                                   "time", 0.5f,
				                                   "easeType", iTween.EaseType.linear,
				                                   "loopType", iTween.LoopType.pingPong));
			} else if (currentOrientation == ScreenOrientation.Portrait) {
				hand_new.transform.position = new Vector3(btn2.transform.position.x, btn2.transform.position.y + 0.7f, btn2.transform.position.z - 0.1f);
				hand_new.transform.eulerAngles = new Vector3(0, 0, 180);
				iTween.MoveTo(hand_new,iTween.Hash("y", hand_new.transform.position.y + 0.3f,
				                                   "time", 0.5f,
				                                   "easeType", iTween.EaseType.linear,
				                                   "loopType", iTween.LoopType.pingPong));
			}
		}
	}
}
