/*
 * Builds a one-time tutorial overlay over the GamePlay board on the same GameObject: a dimmed
 * backdrop, masks behind chosen cells, a hand animated between two blocks, and a localized help
 * box. Start pulls selected blocks and candies forward in z so they show in front of the backdrop,
 * strips colliders from nearby cells so they stop responding, then re-enables game input.
 * finishThisHelp reverses this: it destroys the overlay root, puts the lifted blocks and candies
 * back at z 0, gives the stripped cells new colliders and removes this component. Both methods
 * need _BlockList filled for every index pair they use.
 */
using UnityEngine;

public class HelpGlassBreak : MonoBehaviour {

	/// <summary>
	/// Scratch reference reused for each cell touched in Start and finishThisHelp, so it holds only
	/// the last one.
	/// </summary>
	private Transform block;
	/// <summary>
	/// Scratch reference for the candy on the cell being lifted or restored; reused the same way as
	/// block.
	/// </summary>
	private Transform candy;
	/// <summary>
	/// Holds only the last mask created; every mask is parented to helpRoot and is removed with it.
	/// </summary>
	private GameObject maskBg; 
	/// <summary>
	/// Parent of every overlay object, so destroying it in finishThisHelp removes backdrop, masks,
	/// hand, help box and bird together.
	/// </summary>
	private GameObject helpRoot;

	private GamePlay ccms;

	/// <summary>
	/// Kept in fields because they are handed to HandAnim as the two cells the hand moves between.
	/// </summary>
	private Transform block1;
	private Transform block2;

	// Use this for initialization
	void Start () {
		// Must succeed before anything else, since every board lookup below goes through ccms.
		ccms = transform.GetComponent<GamePlay>();

		helpRoot = new GameObject("HelpGlassBreak");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		// Overlay root sits 0.3 in front of the board root; the children's z values below are
		// local to it.
		helpRoot.transform.localPosition = new Vector3(0f,0f,-0.3f);

		#region help awindow bg
		//help awindow bg
		GameObject temBg = GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg")) as GameObject;
		// Z layering used below, from back to front: blocks at -2, candies at -2.5, masks at -5.5,
		// backdrop at -6, help box at -7.6, hand at -8.
		temBg.transform.parent = helpRoot.transform;
		// Unity sizes a BoxCollider2D added to a sprite object to the sprite's bounds, so it
		// covers the backdrop.
		temBg.AddComponent<BoxCollider2D>();
		SpriteRenderer tem1Renderer = temBg.GetComponent<SpriteRenderer>(); 
		// Keeps the prefab's RGB and only sets alpha to 0.6, so the board stays partly visible.
		tem1Renderer.color = new Color(tem1Renderer.color.r,tem1Renderer.color.g,tem1Renderer.color.b,0.6f);
		temBg.transform.localPosition = new Vector3(temBg.transform.localPosition.x,temBg.transform.localPosition.y,-6f);
		#endregion

		#region BgMask
		// Each lifted cell follows the same pattern: block to z -2, candy to z -2.5, then a mask
		// placed at that block's x/y. The x/y are copied from the block's local position into
		// helpRoot's space, so they line up only while those frames share x/y.
		block1 = ccms._BlockList[2][4]._Block;
		block1.localPosition =new Vector3(block1.localPosition.x, block1.localPosition.y, -2);
		candy = ccms._BlockList[2][4]._Candy.transform;
		candy.localPosition =new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		//add the mask
		maskBg = GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);


		#region hand
		//add the timing help 'hand'
		GameObject hand=GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Hand")) as GameObject;
		hand.gameObject.transform.parent =  helpRoot.transform;
		// Starts 0.25 left of block1, matching the first x offset passed to StartHandAnim below.
		hand.transform.localPosition = new Vector3(block1.localPosition.x -0.25f,block1.localPosition.y,-8.0f);	//block transform position has to change
		hand.GetComponent<tk2dSprite>().FlipX= true;
		hand.transform.eulerAngles= new Vector3(0.0f, 0.0f, -45.0f);
		#endregion
		block2 = ccms._BlockList[1][4]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2);
		candy = ccms._BlockList[1][4]._Candy.transform;
		candy.localPosition =new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
		//add the mask
		maskBg = GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y, -5.5f);


		block = ccms._BlockList[2][3]._Block;
		block.localPosition =new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = ccms._BlockList[2][3]._Candy.transform;
		candy.localPosition =new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		//---- mask
		maskBg = GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;		
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -5.5f);

		block = ccms._BlockList[2][5]._Block;
		block.localPosition =new Vector3(block.localPosition.x, block.localPosition.y, -2);
		candy = ccms._BlockList[2][5]._Candy.transform;
		candy.localPosition =new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

		//---- mask
		maskBg = GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;		
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -5.5f);
		
		// Cells [2][2], [3][3] and [3][4] lift only the block; their candies stay put, and
		// finishThisHelp restores only their blocks as well.
		block = ccms._BlockList[2][2]._Block;
		block.localPosition =new Vector3(block.localPosition.x, block.localPosition.y, -2);
		//---- mask
		maskBg = GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;		
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);

		block = ccms._BlockList[3][3]._Block;
		block.localPosition =new Vector3(block.localPosition.x, block.localPosition.y, -2);
		//---- mask
		maskBg = GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;		
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y, -5.5f);
		
		block = ccms._BlockList[3][4]._Block;
		block.localPosition =new Vector3(block.localPosition.x, block.localPosition.y, -2);
		//---- mask
		maskBg = GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;		
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);


		//disable preC blocks
		block = ccms._BlockList[2][3]._Block;		
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());

		block = ccms._BlockList[2][5]._Block;		
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());

		block = ccms._BlockList[0][4]._Block;		
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());

		block = ccms._BlockList[1][3]._Block;		
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());

		block = ccms._BlockList[1][5]._Block;		
		GameObject.Destroy(block.GetComponent<BoxCollider2D>());
		#endregion


		//add helpBox
		GameObject helpBox =  GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2")) as GameObject;
		helpBox.transform.parent = helpRoot.transform;
		helpBox.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(580,330);
		helpBox helpsc = helpBox.GetComponent<helpBox>();
		helpsc.OverwriteAniamtions = true;
		helpsc.LandscapeScale = new Vector3(0.8f,0.8f,1f);
		helpsc.UpdatePosition = true;
		helpsc.UpdateToCameraPosition = false;
		// Both positions are stored on helpBox, and UpdatePosition is set, so the box can switch
		// between them.
		helpsc.LandScapePosition = new Vector3(0,-2,-7.6f);
		helpsc.PortraitPosition = new Vector3(0,-2.4f,-7.6f);
		// Any orientation other than LandscapeLeft or Portrait leaves the prefab's own local
		// position.
		if(OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpBox.transform.localPosition = helpsc.LandScapePosition;
		}
		else if(OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpBox.transform.localPosition = helpsc.PortraitPosition;
		}
		
		
		//2.12- HelpText localeText
		GameObject helpText = helpBox.transform.FindChild("HelpText").gameObject; 
		TextMesh helpTextTM = helpText.GetComponent<TextMesh>();
		// The cloned line is copied from helpText after this move, and then placed at its own
		// position.
		helpTextTM.transform.localPosition = new Vector3(0,-0.68f,helpTextTM.transform.localPosition.z);		
		helpTextTM.gameObject.AddComponent<LocaleText>();
		helpTextTM.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpBird2",5.8f);
		if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
		{
			//add another help text line
			GameObject helpText2 = GameObject.Instantiate(helpText) as GameObject;
			helpText2.transform.parent = helpBox.transform;
			TextMesh helpText2TM = helpText2.GetComponent<TextMesh>();
			helpText2TM.transform.localPosition = new Vector3(-0.05f,0.87f,-0.02f);
			// Shrinks only the original line, which runs after the copy was made, so the clone
			// keeps the earlier size.
			helpTextTM.characterSize = 0.095f;
			
			helpText2TM.gameObject.AddComponent<LocaleText>();
			helpText2TM.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpBird1");
		}


		//227 - help window nib
		GameObject helpLine = helpBox.transform.FindChild("line").gameObject;
		helpLine.SetActive(true);
		helpLine.transform.localPosition = new Vector3(0,0.22f,helpLine.transform.localPosition.z);
		helpLine.transform.localScale = new Vector3(0.8f,1,1);

		//help window girl/bird picture
		GameObject helpCicle = helpBox.transform.FindChild("circle").gameObject; 
		helpCicle.SetActive(true);
		// With two text lines the picture moves left to x -2.11; with one line it stays centred.
		if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
		{
			helpCicle.transform.localPosition = new Vector3(-2.11f,0.86f,helpCicle.transform.localPosition.z);
		}
		else 
		{
			helpCicle.transform.localPosition = new Vector3(0,0.86f,helpCicle.transform.localPosition.z);
		}
		
		GameObject girl = helpBox.transform.FindChild("girl").gameObject; 
		// The girl picture is hidden and a bird prefab is placed inside the circle in its place.
		girl.gameObject.SetActive(false);

		GameObject bird = GameObject.Instantiate(Resources.Load("Prefabs/temp/birdTemp")) as GameObject; 
		bird.transform.parent = helpCicle.transform;
		bird.transform.localPosition = new Vector3(0,0,-0.01f);

		//Add hand Anim -
		gameObject.AddComponent<HandAnim>().StartHandAnim(block1,block2,hand,-0.25f,0.0f,-0.25f,-0.25f);

		// Input is enabled only after colliders are stripped, so the stripped cells cannot be hit
		// from the start.
		ccms.EnableGameInput();
	}


	/// <summary>
	/// Must run after Start, since it relies on helpRoot and ccms set there.
	/// </summary>
	public void finishThisHelp()
	{		


		// Destroy takes effect at the end of the frame, so the rest of this method still runs.
		Destroy (helpRoot);
		
		//-----------------------

		block = ccms._BlockList[2][4]._Block;
		block.localPosition =new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][4]._Candy.transform;
		candy.localPosition =new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);

		block = ccms._BlockList[1][4]._Block;
		block.localPosition =new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[1][4]._Candy.transform;
		candy.localPosition =new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);

		//-----
		block = ccms._BlockList[2][3]._Block;
		block.localPosition =new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][3]._Candy.transform;
		candy.localPosition =new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[2][5]._Block;
		block.localPosition =new Vector3(block.localPosition.x, block.localPosition.y, 0);
		candy = ccms._BlockList[2][5]._Candy.transform;
		candy.localPosition =new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
		
		block = ccms._BlockList[2][2]._Block;
		block.localPosition =new Vector3(block.localPosition.x, block.localPosition.y, 0);
		
		block = ccms._BlockList[3][3]._Block;
		block.localPosition =new Vector3(block.localPosition.x, block.localPosition.y, 0);
		
		block = ccms._BlockList[3][4]._Block;
		block.localPosition =new Vector3(block.localPosition.x, block.localPosition.y, 0);
		
		//enable preC blocks
		block = ccms._BlockList[2][3]._Block;		
		// New colliders are 0.75 by 0.75 instead of copies of the removed ones.
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f); 

		block = ccms._BlockList[2][5]._Block;		
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f); 

		block = ccms._BlockList[0][4]._Block;		
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f); 

		block = ccms._BlockList[1][3]._Block;		
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f); 

		block = ccms._BlockList[1][5]._Block;		
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f); 
		//-----------------------

		Destroy (transform.GetComponent<HelpGlassBreak>());
		
	}

}
