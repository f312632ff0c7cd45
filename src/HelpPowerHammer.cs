/*
 * Runs a two-step tutorial for a board power on the GamePlay component of the same GameObject.
 * Start builds step 1 under one root: dimmed overlays, a bobbing hand above the scene object
 * "btn2", and a help box, with these and btn2 moved to layer 9. finish1Start2 clears the root's
 * children, restores btn2's depth and builds step 2. Step 2 is a larger explanation box with a
 * power icon, a pointing hand and a mask on board cell [2][6], and it removes the colliders of
 * three neighbouring cells. finish2End undoes the board changes and removes the root and this
 * component. The two public methods must be called in that order, because finish2End expects the
 * state that Start2 sets up.
 */
using UnityEngine;

public class HelpPowerHammer : MonoBehaviour {
	Transform block;
	Transform candy;
	GameObject maskBg;
	GameObject helpRoot;
	/// <summary>
	/// GamePlay on this same GameObject. Start and Start2 use it without a null check, so it must
	/// be present. Board cells are read from its _BlockList with two indices.
	/// </summary>
	GamePlay ccms;
	GameObject btn2;
	Transform block1,block2;
	void Start () {		
		ccms = transform.GetComponent<GamePlay>();
		helpRoot = new GameObject ("HelpPowerHammer");
		helpRoot.transform.parent=GamePlayController.instance.GamePlayRoot.transform;		
		helpRoot.transform.localPosition=new Vector3(0f,0f,-0.3f);
		
		// bg ---------------------------		
		GameObject ggbg = (GameObject)Object.Instantiate (Resources.Load("Prefabs/GamePlay/BlackBg"));	
		ggbg.layer = 9;
		ggbg.transform.parent=helpRoot.transform;
		ggbg.AddComponent<BoxCollider2D>();
		SpriteRenderer gsr=ggbg.GetComponent<SpriteRenderer>();
		gsr.color=new Color(gsr.color.r,gsr.color.g,gsr.color.b,0.6f);
		ggbg.transform.localPosition=new Vector3(ggbg.transform.localPosition.x,ggbg.transform.localPosition.y,-7.5f);
		
		// block board bg--------------------------
		ggbg= (GameObject)Object.Instantiate (Resources.Load("Prefabs/GamePlay/BlackBg"));		
		ggbg.transform.parent=helpRoot.transform;
		ggbg.AddComponent<BoxCollider2D>();
		gsr=ggbg.GetComponent<SpriteRenderer>();
		gsr.color=new Color(gsr.color.r,gsr.color.g,gsr.color.b,0f);
		ggbg.transform.localPosition=new Vector3(ggbg.transform.localPosition.x,ggbg.transform.localPosition.y,-6f);
		//--------------------------------------------
		btn2 = GameObject.Find("btn2");
		btn2.transform.localPosition=new Vector3(btn2.transform.localPosition.x,btn2.transform.localPosition.y,-1.1f);
		GameObject ghand= (GameObject)Object.Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));		
		ghand.transform.parent=helpRoot.transform;
		ghand.layer=9;
		// The hand starts 0.5 above btn2 and 0.1 lower in z. The 180° turn makes it point down at
		// the button.
		ghand.transform.localPosition=new Vector3(btn2.transform.localPosition.x,btn2.transform.localPosition.y + 0.5f,btn2.transform.localPosition.z - 0.1f);
		ghand.transform.eulerAngles=new Vector3(0f,0f,180f);
		GameObject gbtns= (GameObject)Object.Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox"));		
		gbtns.layer = 9;
		gbtns.transform.parent=helpRoot.transform;
		gbtns.transform.localPosition=new Vector3(-1.5f,-2f,-7.6f);		
		tk2dSlicedSprite ts=gbtns.GetComponent<tk2dSlicedSprite>();
		ts.dimensions=new Vector2 (300f,150f);
		TextMesh gtext=gbtns.transform.FindChild("HelpText").GetComponent<TextMesh>();
		gtext.gameObject.layer = 9;
		gtext.gameObject.AddComponent<LocaleText>();
		gtext.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerSwap1",0f);		
		// btn2 and all of its children join layer 9, the same layer as the overlay, hand and help
		// box.
		SetLayerRecursively(btn2,9);
		// The hand moves from y+0.5 to y+1.0 relative to btn2 and back, taking 0.5 s each way, and
		// repeats forever.
		iTween.MoveTo(ghand,iTween.Hash("y",ghand.transform.localPosition.y + 0.5f ,"time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.pingPong));
		ccms.EnableGameInput();
	}
	/// <summary>
	/// Depth-first: sets the layer on the object and then on every descendant.
	/// </summary>
	void SetLayerRecursively(GameObject gameObject, int layer)
	{
	    gameObject.layer = layer;
	    foreach (Transform item in gameObject.transform)
	    {
	        SetLayerRecursively(item.gameObject, layer);
	    }
	}
	public void finish1Start2()
	{	
		// Only the children are destroyed; helpRoot stays as the parent for step 2. Destroy is
		// deferred to the end of the frame, but this loop runs before Start2 adds new children, so
		// those are not included.
		foreach (Transform item in helpRoot.transform)
	    {
	        Object.Destroy(item.gameObject);
	    }
		btn2.transform.localPosition=new Vector3(btn2.transform.localPosition.x,btn2.transform.localPosition.y,-0.1f);		
		Start2 ();
	}
	void Start2()
	{		
		// bg ---------------------------		
		GameObject ggbg = (GameObject)Object.Instantiate (Resources.Load("Prefabs/GamePlay/BlackBg"));		
		ggbg.transform.parent=helpRoot.transform;
		ggbg.AddComponent<BoxCollider2D>();
		SpriteRenderer gsr=ggbg.GetComponent<SpriteRenderer>();
		gsr.color=new Color(gsr.color.r,gsr.color.g,gsr.color.b,0.6f);
		ggbg.transform.localPosition=new Vector3(ggbg.transform.localPosition.x,ggbg.transform.localPosition.y,-6f);

		//--------------------------------------------
		GameObject gbtns= (GameObject)Object.Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox"));		
		gbtns.transform.parent=helpRoot.transform;
		gbtns.transform.localPosition=new Vector3(0f,3.5f,-7.6f);		
		tk2dSlicedSprite ts=gbtns.GetComponent<tk2dSlicedSprite>();
		ts.dimensions=new Vector2 (650f,350f);
		GameObject gparent=gbtns.transform.FindChild("HelpText").gameObject;
		TextMesh gtext=gparent.GetComponent<TextMesh>();
		gtext.transform.localPosition=new Vector3(0f,-0.8f,gtext.transform.localPosition.z);
		gtext.gameObject.AddComponent<LocaleText>();
		gtext.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerHammer1",6.2f);
		// This copy is made after the original already has a LocaleText. It is reparented to the
		// box and placed up and to the right as the title.
		GameObject gtext1= Object.Instantiate(gparent);
		gtext1.transform.parent=gbtns.transform;
		TextMesh gtext2=gtext1.GetComponent<TextMesh>();
		gtext2.transform.localPosition=new Vector3(0.71f,0.8f,-0.02f);
		gtext2.gameObject.AddComponent<LocaleText>();
		gtext2.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerHammerTitle",0f);
		GameObject gline=gbtns.transform.FindChild("line").gameObject;
		gline.SetActive(true);
		gline.transform.localPosition=new Vector3(0f,0f,gline.transform.localPosition.z);
		gline.transform.localScale=new Vector3(0.8f,1f,1f);
		GameObject gCircle=gbtns.transform.FindChild("circle").gameObject;
		gCircle.SetActive(true);
		gCircle.transform.localPosition=new Vector3(-1.45f,0.8f,gCircle.transform.localPosition.z);
		GameObject gpower =(GameObject)Object.Instantiate (Resources.Load ("Prefabs/GamePlay/powerImg"));		
		tk2dSprite gspr=gpower.GetComponent<tk2dSprite>();
		// The icon sprite is chosen from the collection by name.
		gspr.spriteId=gspr.GetSpriteIdByName("hammer-power(broom)");
		gpower.transform.parent=gCircle.transform;
		gpower.transform.localPosition=new Vector3(0f,0f,-0.01f);



		// The target is cell [2][6]: its block moves to z -2 and its candy to z -2.5. finish2End
		// sets both back to 0.
		block=ccms._BlockList[2][6]._Block;		
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-2f);
		candy=ccms._BlockList[2][6]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		GameObject handAnim= (GameObject)Object.Instantiate (Resources.Load ("Prefabs/GamePlay/HandAnim"));
		handAnim.transform.parent=helpRoot.transform;
		// The hand sits 0.25 to the left of the target block. It is mirrored and tilted -45°.
		handAnim.transform.localPosition=new Vector3(block.localPosition.x - 0.25f,block.localPosition.y,-8f);
		handAnim.transform.GetComponent<tk2dSprite>().FlipX = true;
		handAnim.transform.eulerAngles=new Vector3(0f,0f,-45f);
		maskBg= (GameObject)Object.Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent=helpRoot.transform;
		// The mask is centred on the target block's x and y at z -5.5.
		maskBg.transform.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		//  can not touch yet ------------------------

		block=ccms._BlockList[1][6]._Block;
		UnityEngine.Object.Destroy(block.GetComponent<BoxCollider2D>());		
		block=ccms._BlockList[2][5]._Block;
		UnityEngine.Object.Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[2][7]._Block;
		UnityEngine.Object.Destroy(block.GetComponent<BoxCollider2D>());
		ccms.EnableGameInput();
	}

	public void finish2End()
	{
		// helpRoot is destroyed first. The block and candy depths are then reset to 0, not to the
		// values they had before step 2.
		Object.Destroy(helpRoot);
		block=ccms._BlockList[2][6]._Block;		
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,0f);
		candy=ccms._BlockList[2][6]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		block=ccms._BlockList[1][6]._Block;
		// New 0.75 × 0.75 colliders replace the ones removed in Start2. Any other settings the
		// originals had are not restored.
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[2][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[2][7]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		Object.Destroy(transform.GetComponent<HelpPowerHammer>());
	}
}
