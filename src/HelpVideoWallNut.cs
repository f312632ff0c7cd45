/*
 * Runs a scripted tutorial overlay on the gameplay object. Start creates a root under the gameplay
 * root and launches StartWallNutHelp, which blocks game input, dims the board with a background
 * that has a collider, and opens a help dialog with localized text. After a delay it starts the
 * looping startAnimation demo and pops in an OK button. startAnimation fills the dialog's panel
 * with candies and stone blocks, animates a hand swapping two candies, swaps the block sprites
 * while spawning particles, then clears the pieces and restarts itself. Tapping the OK button,
 * detected in OnTouchUpEvent, restores input, destroys the overlay and this component, and
 * attaches HelpMatchStripeWrap.
 */
using UnityEngine;
using System.Collections;


public class HelpVideoWallNut : MonoBehaviour
{
	
	private Transform block;
	private Transform candy;
	private GameObject maskBg;
	private GameObject helpRoot;
	
	/// <summary>
	/// GamePlay component on the same object; it is used to disable and later re-enable game input
	/// and to reset helpMatchStripeWrap when the help closes.
	/// </summary>
	private GamePlay ccms;
	private Transform block1, block2;
	private Camera boardCam;
	private GameObject helpDialog;
    /// <summary>
    /// Panel inside the dialog that holds the demo pieces; startAnimation parents every piece to it
    /// and later destroys its children whose names contain Candy_.
    /// </summary>
    private GameObject circle1;
	
	void Start ()
	{		
		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		ccms = transform.GetComponent<GamePlay>();		
		// Every overlay object is parented to this root, so Destroy(helpRoot) in OnTouchUpEvent
		// removes the whole tutorial in one call; the root is offset by -0.3 along z.
		helpRoot = new GameObject("HelpWallNut");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);		
		StartCoroutine(StartWallNutHelp());
	}
	
	IEnumerator StartWallNutHelp ()
	{
		// Input stays off until the OK button is tapped, and the overlay only appears one second
		// after the component starts.
		ccms.DisableGameInput();		
		yield return new WaitForSeconds(1.0f);
		
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		// Adds a 2D collider so the background can be hit by physics raycasts.
		blackBg.AddComponent<BoxCollider2D>();
		
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		// Keeps the prefab's RGB and sets alpha to 0.6, so the board shows through dimmed.
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6f);
		helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0, 0, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(400, 570);
		
		Transform txtObj = helpDialog.transform.FindChild("HelpText");
		txtObj.transform.localPosition=new Vector3(0,-0.74f,txtObj.transform.localPosition.z);
		TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		// LocaleText is added at runtime and given the text key helpVideo1, with 4.1 passed as its
		// second argument.
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpVideo1",4.1f);
		
		Transform girl = helpDialog.transform.FindChild("girl");
		girl.gameObject.SetActive(true);
		girl.localPosition=new Vector3(-2f,-2.15f,girl.localPosition.z);
		
		circle1 = (helpDialog.transform.FindChild("squreParent")).gameObject;
		circle1.SetActive(true);
		circle1.transform.parent=helpDialog.transform;
		circle1.transform.localPosition=new Vector3(0f,2f,circle1.transform.localPosition.z);
		// The demo starts one second after the dialog, and the OK button one second after that;
		// startAnimation is started by name and restarts itself the same way.
		yield return new WaitForSeconds(1f);
		StartCoroutine("startAnimation");
		yield return new WaitForSeconds(1f);
		GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		okBtn.transform.localPosition = new Vector3(0, -2f, -8);
		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>();
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok",0f);		
		okBtn.transform.parent = helpRoot.transform;		
		// The button starts at zero scale. This first ScaleTo also targets zero over one second,
		// so it acts only as a one-second delay whose oncomplete calls EnableOkBtn on this object
		// with the button as its parameter; ignoretimescale keeps it running even if time is
		// paused.
		okBtn.transform.localScale = new Vector3(0, 0, okBtn.transform.localScale.z);
		iTween.ScaleTo(okBtn, iTween.Hash("x", 0, "y", 0, "time", 1f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", gameObject, "oncompleteparams", okBtn));	
	}
	
	IEnumerator startAnimation ()
	{
		// FrontBox fades out to reveal the pieces, and fades back in at the end of each cycle.
		GameObject s = (circle1.transform.FindChild("FrontBox")).gameObject;
        iTween.FadeTo(s, iTween.Hash("alpha", 0f, "time", 1f));
		// Pieces sit on a 0.8 grid: three Candy_5 at (-0.8,-0.8), (-0.01,-1.61) and (0.8,-0.8), a
		// Candy_6 at (0,-0.8) between them, and a row of stone blocks at y 0 above; z -0.02 puts
		// them just in front of the panel.
		GameObject Candy1 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		Candy1.transform.parent = circle1.transform;
		Candy1.transform.localPosition = new Vector3(-.8f, -.8f, -.02f);
        GameObject Candy2 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		Candy2.transform.parent = circle1.transform;
        Candy2.transform.localPosition = new Vector3(-0.01f, -1.61f, -.02f);
        GameObject Candy3 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		Candy3.transform.parent = circle1.transform;
		Candy3.transform.localPosition = new Vector3(.8f, -.8f, -.02f);
		GameObject Candy4 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		Candy4.transform.parent = circle1.transform;
		Candy4.transform.localPosition = new Vector3(0, -.8f, -.02f);
        // Stone blocks are Candy_5 prefabs with their tk2d sprite swapped: a double block in the
        // centre above Candy_6 and single blocks on either side.
        GameObject CandyNut = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
        tk2dSprite CandySprite = CandyNut.GetComponent<tk2dSprite>();
        CandySprite.spriteId = CandySprite.GetSpriteIdByName("DoubleStoneBlock");
        CandyNut.transform.parent = circle1.transform;
        CandyNut.transform.localPosition = new Vector3(0f, 0f, -.02f);
        GameObject CandyNut1 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
        tk2dSprite CandySprite1 = CandyNut1.GetComponent<tk2dSprite>();
        CandySprite1.spriteId = CandySprite1.GetSpriteIdByName("SingleStoneBlock");
        CandyNut1.transform.parent = circle1.transform;
        CandyNut1.transform.localPosition = new Vector3(-.8f, 0f, -.02f);
        GameObject CandyNut2 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
        tk2dSprite CandySprite2 = CandyNut2.GetComponent<tk2dSprite>();
        CandySprite2.spriteId = CandySprite2.GetSpriteIdByName("SingleStoneBlock");
        CandyNut2.transform.parent = circle1.transform;
        CandyNut2.transform.localPosition = new Vector3(.8f, 0f, -.02f);
        yield return new WaitForSeconds(1f);
		// The hand starts 0.25 to the right of Candy2, tilted 45 degrees, at world z -8.1.
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		hand.transform.position = new Vector3(Candy2.transform.position.x + 0.25f, Candy2.transform.position.y, -8.1f);
		hand.transform.eulerAngles = new Vector3(0, 0, 45);
		// The hand and Candy2 move up to Candy4's row while Candy4 moves down to Candy2's. All
		// three target positions are read when each call is made, before the tweens start moving,
		// which gives a swap over 0.5 seconds.
		iTween.MoveTo(hand, iTween.Hash("y", Candy4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));	
		iTween.MoveTo(Candy2, iTween.Hash("y",Candy4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));	
		iTween.MoveTo(Candy4, iTween.Hash("y",Candy2.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));	
		yield return new WaitForSeconds(0.5f);		
		
        // After the swap, the double block drops to a single block and the two single blocks turn
        // into candies, and wallnut particles are spawned 0.1 in front of each on z.
        CandySprite.spriteId = CandySprite.GetSpriteIdByName("SingleStoneBlock");
		Transform wallnutDestroy = ParticleSpawner.ParticlePool.Spawn("wallnut particles");
			        wallnutDestroy.transform.position = new Vector3(CandyNut.transform.position.x, CandyNut.transform.position.y, CandyNut.transform.position.z - 0.1f);        
        
        CandySprite1.spriteId = CandySprite.GetSpriteIdByName("Candy_3");
        Transform wallnutDestroy1 = ParticleSpawner.ParticlePool.Spawn("wallnut particles");
        wallnutDestroy1.transform.position = new Vector3(CandyNut1.transform.position.x, CandyNut1.transform.position.y, CandyNut1.transform.position.z - 0.1f);
        
        CandySprite2.spriteId = CandySprite.GetSpriteIdByName("Candy_4");
        Transform wallnutDestroy2 = ParticleSpawner.ParticlePool.Spawn("wallnut particles");
        wallnutDestroy2.transform.position = new Vector3(CandyNut2.transform.position.x, CandyNut2.transform.position.y, CandyNut2.transform.position.z - 0.1f);
        
        // After the swap, Candy1, Candy2 and Candy3 all sit at y -0.8 and form a row; a morph
        // particle is spawned at each and the three objects are destroyed.
        Transform x1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		x1.position = new Vector3(Candy1.transform.position.x, Candy1.transform.position.y,Candy1.transform.position.z - 0.1f);
		Transform x2 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		x2.position = new Vector3(Candy2.transform.position.x, Candy2.transform.position.y,Candy2.transform.position.z - 0.1f);
		Transform x3 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		x3.position = new Vector3(Candy3.transform.position.x, Candy3.transform.position.y,Candy3.transform.position.z - 0.1f);
        Destroy(Candy1);Destroy(Candy2);Destroy(Candy3);
		yield return new WaitForSeconds(1.5f);
        
        // End of a cycle: the cover fades back in, the hand is removed, and every child whose name
        // contains Candy_ is destroyed. Clones of Candy_5 and Candy_6, stone blocks included,
        // carry that name. The coroutine then restarts, so the demo loops until the overlay is
        // gone.
        iTween.FadeTo(s, iTween.Hash("alpha", 1f, "time", 1f));
        yield return new WaitForSeconds(1f);
        Destroy(hand);
        foreach (Transform t in circle1.transform)
        {
            if (t.name.Contains("Candy_"))
            {
                Destroy(t.gameObject);							
			}
        }
        StartCoroutine("startAnimation");
	}
	
	/// <summary>
	/// Called by iTween's oncomplete after the one-second delay tween; it grows the button from 0
	/// to full scale in 0.4 seconds, ignoring time scale.
	/// </summary>
	void EnableOkBtn (GameObject okBtn)
	{
		iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
	}
	
	
	
	/// <summary>
	/// OnDisable removes both handlers and clears the flag, so destroying this component also
	/// unhooks the touch events.
	/// </summary>
	void OnEnable()
	{
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE +=  OnTouchUpEvent;
		GameController.instance.isHelpOnScreen = true;
	}


	void OnDisable()
	{		
		Gesture.onTouchUpE -= OnTouchUpEvent;		
		Gesture.onMouse1UpE -=  OnTouchUpEvent;
		GameController.instance.isHelpOnScreen = false;
	}
		
	void OnTouchUpEvent (Vector2 pos)
	{
		Ray ray = boardCam.ScreenPointToRay(pos);		
		// Casts 10 units along the camera ray against layer 8 only; the OK button is recognised by
		// its clone name btnPurple(Clone).
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f, 1 << 8);
				
		if (hit.collider != null && hit.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable())
		{
			// Closing order: touch is blocked for 0.6 seconds, input is restored, the overlay and
			// this component are destroyed, helpMatchStripeWrap is reset to 0, and
			// HelpMatchStripeWrap is added to the same object.
			GameController.instance.DisableTouchForDelay(0.6f);
			GameController.instance.AddButtonTouchEffect(hit.transform, true);
			ccms.EnableGameInput();
			Destroy(helpRoot);
			Destroy(transform.GetComponent<HelpVideoWallNut>());
			ccms.helpMatchStripeWrap = 0;
			transform.gameObject.AddComponent<HelpMatchStripeWrap>();
		}
	}
}
