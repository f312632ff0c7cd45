/*
 * Runs a tutorial step on a fixed set of board cells. It dims the board, brings six cells forward
 * behind masks, strips colliders from seven cells, and shows a help box with localized text and a
 * licorice icon. A HandAnim added to this object animates the hand using cells [1][3] and [2][3],
 * which are kept in block1 and block2. Teardown happens only when finishThisHelp is called,
 * because the class has no input handler. It destroys helpRoot, returns the six cells to z 0,
 * gives the seven cells new colliders and removes this component. Both methods index _BlockList
 * directly, so the first index must reach 3 and the second must reach 5.
 */
using UnityEngine;

public class HelpObjectBreak : MonoBehaviour {
	
	Transform block;
	Transform candy;
	GameObject maskBg;
	GameObject helpRoot;
	GamePlay ccms;
	
	Transform block1;
	Transform block2;

	void Start () {
		// ccms is the GamePlay on the same object and supplies _BlockList. Input is enabled on it
		// only after the whole overlay is built.
		ccms = transform.GetComponent<GamePlay>();
		
		helpRoot = new GameObject("HelpObjectBreak");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);
		
		GameObject blackBg = Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg")) as GameObject;
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		// The dim sheet sits at z -6. Each highlighted block and candy moves to z -2 and -2.5 and
		// gets a BgBoxMask at the same x and y, at -5.5. finishThisHelp later resets these to 0.
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);


		// block1 keeps cell [1][3] for the StartHandAnim call at the end. candy is a scratch
		// reference reused for each cell.
		block1 = ccms._BlockList[1][3]._Block;
		block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
		candy = ccms._BlockList[1][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		
		maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);

		GameObject hand = Instantiate(Resources.Load("Prefabs/GamePlay/Hand")) as GameObject;
		hand.transform.parent = helpRoot.transform;
		// The hand starts 0.25 left of block1, mirrored and tilted -45 degrees. The same -0.25
		// offset appears among the values passed to StartHandAnim.
		hand.transform.localPosition = new Vector3(block1.localPosition.x - 0.25f, block1.localPosition.y, -8f);
		hand.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0, 0, -45);
		
		
		// block2 keeps cell [2][3], the second cell handed to StartHandAnim.
		block2 = ccms._BlockList[2][3]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2f);
		candy = ccms._BlockList[2][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
		
		
		// The remaining four highlighted cells, [2][1], [2][2], [2][4] and [2][5], reuse the block
		// field as scratch.
		block = ccms._BlockList[2][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[2][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		
		block = ccms._BlockList[2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		
		block = ccms._BlockList[2][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[2][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
		
		
		block = ccms._BlockList[2][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
		candy = ccms._BlockList[2][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		
		maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);


		// Of the cells this class touches, only [1][3] and [2][3] keep their colliders. The other
		// four highlighted cells, plus [1][2], [1][4] and [3][3], lose theirs until finishThisHelp
		// adds new ones.
		block = ccms._BlockList[2][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[2][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[1][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[1][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());

		GameObject helpBox = Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2")) as GameObject;
		helpBox.transform.parent = helpRoot.transform;
		helpBox.transform.localPosition = new Vector3(0, -1.5f, -7.6f);
		// The box is resized to 580 by 310. The text is lowered to y -0.65, below the line at
		// -0.02 and the icon at 0.66.
		helpBox.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2 (580, 310);
		
		GameObject helpText1 = helpBox.transform.FindChild("HelpText").gameObject;
		TextMesh helpText = helpText1.GetComponent<TextMesh>();
		helpText.transform.localPosition = new Vector3 (0,-0.65f, helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpOB2", 5.8f );
		
		// Only English gets a second text line. It is a clone of the help text, placed at y 0.62
		// with the helpOB1 string, while helpOB2 stays below.
		if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
			// Instantiate without a parent leaves the clone at the scene root, so it is parented
			// to the box before its local position is set.
			GameObject helpDupText = GameObject.Instantiate(helpText1) as GameObject;
			helpDupText.transform.parent = helpBox.transform;
			TextMesh helpDupText1 = helpDupText.GetComponent<TextMesh>();
			helpDupText1.transform.localPosition = new Vector3 (0,0.62f, - 0.02f);
			helpDupText1.gameObject.AddComponent<LocaleText>();
			helpDupText1.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpOB1", 0f );
		}
		
		GameObject lineCtrl = helpBox.transform.FindChild("line").gameObject;
		lineCtrl.SetActive(true);
		lineCtrl.transform.localPosition = new Vector3(0, -0.02f, lineCtrl.transform.localPosition.z);
		lineCtrl.transform.localScale = new Vector3(0.80f, 1, 1);
		
		// The circle child holds the licorice icon. In English it moves to x -2.11, level with the
		// extra line; otherwise it is centred at x 0.
		GameObject jelly = helpBox.transform.FindChild("circle").gameObject;
		jelly.SetActive(true);
		if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
			jelly.transform.localPosition = new Vector3(-2.11f, 0.66f, jelly.transform.localPosition.z);
		}else{
			jelly.transform.localPosition = new Vector3(0.0f, 0.66f, jelly.transform.localPosition.z);
		}
		GameObject girl = helpBox.transform.FindChild("girl").gameObject;
		girl.gameObject.SetActive(false);
		
		GameObject newCookie = (GameObject) Instantiate( Resources.Load("Prefabs/GamePlay/Candy_1")); 
		tk2dSprite cookieSprite = newCookie.GetComponent<tk2dSprite>();
		// The sprite is chosen by name from the Candy_1 prefab's collection. It is parented to the
		// circle at its centre, 0.01 lower on z.
		cookieSprite.spriteId = cookieSprite.GetSpriteIdByName("Licorice");
		newCookie.transform.parent = jelly.transform;
		newCookie.transform.localPosition = new Vector3 (0f, 0f, - 0.01f);

		HandAnim hand2Animation = gameObject.AddComponent<HandAnim>();
		// block1, block2 and the hand are passed as references. The hand is a child of helpRoot,
		// so it is destroyed along with helpRoot in finishThisHelp.
		hand2Animation.StartHandAnim( block1, block2, hand, -0.25f, 0f, -0.25f, -0.25f);
		
		ccms.EnableGameInput();
	}

	public void finishThisHelp() {
		// Destroying helpRoot removes the dim sheet, masks, hand and help box in one call. The
		// board cells were never parented to it, so they are restored one by one below.
		Destroy(helpRoot);
		
		block = ccms._BlockList[2][1]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[2][2]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[2][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[2][4]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][4]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[2][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		block = ccms._BlockList[1][3]._Block;
		block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[1][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
		
		// Each new BoxCollider2D is given an explicit size of 0.75 by 0.75 rather than the size
		// AddComponent chooses.
		block = ccms._BlockList[2][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[2][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[2][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[2][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[1][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[1][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[3][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		Destroy(transform.GetComponent<HelpObjectBreak>());
	}
	
}
