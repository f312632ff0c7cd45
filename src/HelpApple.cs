/*
 * Runs a staged tutorial on top of the board held by the GamePlay component on the same object.
 * Each stage coroutine turns game input off for a second. It then builds a dim backdrop, highlight
 * masks, a help box and sometimes a pointing hand, all under one helpRoot object. It also moves
 * chosen cells forward in z and strips colliders from nearby cells. The matching finish method
 * clears helpRoot, sets those cells back to z 0, re-adds colliders and starts the next stage. Taps
 * on a purple button reach OnTouchUpEvent, which reads currentHelp to pick the next finish method;
 * finishThisHelp ends the tutorial and removes this component.
 */
using UnityEngine;
using System.Collections;

public class HelpApple : MonoBehaviour {
	
	/// <summary>
	/// Scratch reference, reassigned before every use to whichever cell is being changed; no value
	/// in it is read across calls.
	/// </summary>
	private Transform block;
	/// <summary>
	/// Scratch reference to the candy in the cell being changed, reassigned before each use like
	/// block.
	/// </summary>
	private Transform candy;
	/// <summary>
	/// Holds only the most recently created mask; every mask is parented to helpRoot, so all of
	/// them are cleared along with it.
	/// </summary>
	private GameObject maskBg;
	/// <summary>
	/// Container for every overlay object of the current stage, so one loop over its children, or
	/// one Destroy of it, clears the whole stage.
	/// </summary>
	private GameObject helpRoot;
	/// <summary>
	/// Stage number that OnTouchUpEvent switches on. It starts at 1, but Start4 sets it to 4 before
	/// its first yield, so it already reads 4 once Start returns.
	/// </summary>
	private int currentHelp = 1;
	/// <summary>
	/// GamePlay on this same GameObject, the source of _BlockList and of the input toggles; if it
	/// is missing, GetComponent yields null and the first stage throws on DisableGameInput.
	/// </summary>
	private GamePlay ccms;
	/// <summary>
	/// First cell highlighted in a stage, kept as a field because Start4 passes it to HandAnim
	/// after several other cells have been handled; Start2 sets it to [4][1].
	/// </summary>
	private Transform block1;
	/// <summary>
	/// Second highlighted cell; Start2 sets it to [3][3] and Start4 to [6][2], and Start4 also
	/// places the hand relative to it.
	/// </summary>
	private Transform block2;
	
	/// <summary>
	/// Camera used to turn screen tap positions into rays in OnTouchUpEvent.
	/// </summary>
	private Camera boardCam;
	
	void Start () {
		// Looked up by object name; if no active object is named "Camera-Gameplay", Find returns
		// null and GetComponent throws here.
		boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		ccms = transform.GetComponent<GamePlay>();
		
		// Overlay container under the gameplay root, with local z -0.3, so all the overlay offsets
		// below are measured from the board's root.
		helpRoot = new GameObject("HelpApple");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);
		
		// The first stage run is Start4. The coroutine runs synchronously up to its first yield,
		// so currentHelp and ccms.helpApple are both 4 before Start returns.
		StartCoroutine(Start4());
	}
	
	//-------------------------------1을 준비하고 2를 진행
	public void finish1Start2(){
		// The stage number is set before anything else, so the next OK tap dispatches to
		// finish2Start3.
		currentHelp = 2;
		// Destroy is deferred to the end of the frame, so destroying children while iterating
		// helpRoot.transform does not change the list being walked.
		foreach(Transform child in helpRoot.transform){
			Destroy(child.gameObject);	
		}	
		// Started by name string, so renaming Start2 breaks this call without a compile error.
		StartCoroutine("Start2");
	}
	
	/// <summary>
	/// Builds stage 2: it lifts cells [4][1], [3][3] and [0][5] and masks them, removes their
	/// colliders, shows the "helpApple2" box and, one second later, an OK button.
	/// </summary>
	IEnumerator Start2(){
		

		// Input stays off for the one-second wait and is turned back on before the overlay is
		// built.
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1f);
		ccms.EnableGameInput();
	
		//배경창을 만든다.
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		// Gives the dim layer a 2D collider so 2D raycasts through it stop on it.
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		// Keeps the prefab's RGB and only sets alpha to 0.6.
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		// z -6 places the dim layer behind the masks (-5.5), the help box (-7.6) and the button
		// (-8) in z order.
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6);
		
		//1-1-1
		block1 = ccms._BlockList[4][1]._Block; 
		// Block is moved to z -2 and its candy to -2.5, and a mask is placed at the same local x,y
		// at z -5.5; finish2Start3 sets these z values back to 0.
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-2);
		candy = ccms._BlockList[4][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		//1-2-1
		block2 = ccms._BlockList[3][3]._Block; 
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-2);
		candy = ccms._BlockList[3][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);
		
		block = ccms._BlockList[0][5]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[0][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		// With their colliders gone, the three highlighted cells cannot be hit by 2D raycasts
		// until finish2Start3 adds new ones.
		block = ccms._BlockList[4][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[3][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block = ccms._BlockList[0][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0, -2.5f ,-7.6f );
		// tk2d sliced sprite, so dimensions resize the box without stretching its borders.
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600, 200);
		
		//텍스트 추가
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();	
		helpText.transform.localPosition = new Vector3(0,0,helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		// Text comes from the localization key "helpApple2" instead of a literal string.
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpApple2", 5.5f);
		
		// The OK button appears one second after the text, so it cannot be tapped straight away.
		yield return new WaitForSeconds(1f);
	
		// Instantiate names the copy "btnPurple(Clone)", which is the exact name OnTouchUpEvent
		// matches; a renamed prefab would stop the dispatch.
		GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		okBtn.transform.parent = helpRoot.transform;
		okBtn.transform.localPosition = new Vector3(0, -3.45f ,-8 );
		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>();
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok",0);
	}
	
	//-------------------------------2을 준비하고 3을 시작
	
	public void finish2Start3(){
		// Sets the stage to 3, clears the stage 2 overlay, and undoes Start2 by putting the three
		// cells back at z 0 with new colliders.
		currentHelp = 3;
		foreach(Transform child in helpRoot.transform){
			Destroy(child.gameObject);	
		}	
		
		//버튼들의 높이를 수정
		//3-1-1
		block = ccms._BlockList[4][1]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[4][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		//3-2-1
		block = ccms._BlockList[3][3]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[3][3]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		block = ccms._BlockList[0][5]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[0][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		block = ccms._BlockList[4][1]._Block;
		// Start2 destroyed the previous collider; the new one gets a fixed 0.75 by 0.75 size
		// instead of one fitted to the sprite.
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[3][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[0][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		StartCoroutine("Start3");
	}
	
	/// <summary>
	/// Stage 3 follows the same pattern as Start2 but singles out no cells: the "helpApple3" box
	/// sits higher at y 0.6 and its OK button at y -0.4.
	/// </summary>
	IEnumerator Start3(){
		
		
		ccms.DisableGameInput();
		
		
		yield return new WaitForSeconds(1f);
		ccms.EnableGameInput();
	
		//배경창을 만든다.
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6);
		
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0, 0.6f ,-7.6f );
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600, 200);
		
		//텍스트 추가
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();	
		helpText.transform.localPosition = new Vector3(0,0,helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpApple3", 5.5f);
		
		yield return new WaitForSeconds(1f);
	
		GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		okBtn.transform.parent = helpRoot.transform;
		okBtn.transform.localPosition = new Vector3(0, -0.4f ,-8 );
		Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>();
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok",0);
	}
	
	
	//-------------------------------3를 준비하고 4을 시작
	
	public void finish3Start4(){
		// Stage 4 is recorded both here and on GamePlay as helpApple; Start4 sets both again, so
		// they hold 4 whether the stage comes from Start or from here.
		currentHelp = 4;
		ccms.helpApple = 4;
		foreach(Transform child in helpRoot.transform){
			Destroy(child.gameObject);	
		}	
		
		StartCoroutine("Start4");
		
		
	}
	
	/// <summary>
	/// Builds stage 4 around the pair [6][1] and [6][2]: both are lifted and masked, a hand points
	/// at them, and [5][1], [7][1] and [4][1] are also lifted and masked. This stage creates no OK
	/// button.
	/// </summary>
	IEnumerator Start4(){
		
		
		ccms.DisableGameInput();
		currentHelp = 4;
		ccms.helpApple = 4;
		
		yield return new WaitForSeconds(1f);
		ccms.EnableGameInput();
	
		//배경창을 만든다.
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6);
		
		
		//1. 2개 캔디를 강조
		//1-1-1
		block1 = ccms._BlockList[6][1]._Block;  
		block1.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-2);
		candy = ccms._BlockList[6][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		//1-2-1
		block2 = ccms._BlockList[6][2]._Block;
		block2.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-2);
		candy = ccms._BlockList[6][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);
		
		
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		// Hand sits 0.25 below block2 at z -8, in front of the help box at -7.6, mirrored and
		// turned -45 degrees.
		hand.transform.localPosition = new Vector3(block2.localPosition.x,block2.localPosition.y-0.25f,-8);
		hand.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0,0,-45);
		
		//3
		block = ccms._BlockList[5][1]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[5][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[7][1]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[7][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block = ccms._BlockList[4][1]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[4][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		// Removes colliders from [4][1] and from every cell whose index is one step from [6][1] or
		// [6][2], other than the pair itself: seven cells in all, which finish4Start5 restores.
		block = ccms._BlockList[4][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[5][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[7][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[6][0]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[6][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[5][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[7][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.3f, 0.6f ,-7.6f );
		// Smaller box at 520 by 140, moved 0.3 right, with the text moved 0.4 right.
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(520, 140);
		
		//텍스트 추가
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();	
		helpText.transform.localPosition = new Vector3(0.4f,0,helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpApple4", 4.5f);
		
		Transform Girl = helpDialog.transform.FindChild("girl");
		// Moves the box's "girl" child to the left edge of the narrower box.
		Girl.transform.localPosition = new Vector3(-2.6f,0.2f,-1f);
				
		// HandAnim is added to this GameObject, not to helpRoot, so clearing helpRoot does not
		// remove it. It receives block2, then block1, then the hand, followed by the four offset
		// values.
		gameObject.AddComponent<HandAnim>().StartHandAnim(block2,block1,hand,-0.25f,0,-0.25f,-0.25f);
		
	}
	
	
	/// <summary>
	/// Touch-up and mouse-button-up both go to the same handler, so the tutorial reacts to either.
	/// </summary>
	void OnEnable(){
		Gesture.onTouchUpE += new Gesture.TouchUpHandler(OnTouchUpEvent);
		Gesture.onMouse1UpE += new Gesture.Mouse1UpHandler(OnTouchUpEvent);
	}

	void OnDisable(){
		// Removal with a new delegate instance works because delegates compare equal by target and
		// method. Destroying this component in finishThisHelp also runs this method.
		Gesture.onTouchUpE-= new Gesture.TouchUpHandler(OnTouchUpEvent);
		Gesture.onMouse1UpE -= new Gesture.Mouse1UpHandler(OnTouchUpEvent);
	}

	/// <summary>
	/// pos is in screen coordinates, as ScreenPointToRay expects.
	/// </summary>
	private void OnTouchUpEvent(Vector2 pos)	
	{

		Ray ray = boardCam.ScreenPointToRay(pos);	
		// Layer mask 256 is 1 << 8, so only colliders on layer 8 within 10 units are hit.
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10, 256);
 
		if (hit.collider != null){
			// Only a tap on the cloned purple button counts, and only while GameController reports
			// touch as available.
			if(hit.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable()){
					
				// Example: after Start2 sets currentHelp to 2, an OK tap runs finish2Start3, which
				// sets it to 3. Value 4, or any value other than 1, 2 and 3, takes the final
				// branch.
				if(currentHelp == 1){
					finish1Start2();	
				}
				else
				if(currentHelp == 2){
					
					finish2Start3();	
				}
				else
				if(currentHelp == 3){
					finish3Start4();			
				}
				else{
					// Final branch: touch is paused for 0.6 s, the button gets its press effect,
					// and teardown runs 0.5 s later through Invoke by method name.
					GameController.instance.DisableTouchForDelay(0.6f);
	            	GameController.instance.AddButtonTouchEffect(hit.transform, true);
					Invoke("finishThisHelp",0.5f);
				}
			}				
		}
	}

	//최종
	//-------------------------------4을 준비하고 5을 진행
	
	public void finish4Start5(){
		
		// Clears the stage 4 overlay, puts the five lifted cells back at z 0 and restores
		// colliders on the seven cells Start4 stripped, then starts Start5; currentHelp is not
		// changed here.
		foreach(Transform child in helpRoot.transform){
			Destroy(child.gameObject);	
		}	
		
		//버튼들의 높이를 수정
		//3-1-1
		block = ccms._BlockList[6][1]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[6][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		//3-2-1
		block = ccms._BlockList[6][2]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[6][2]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		//3-3-1
		block = ccms._BlockList[5][1]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[5][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		//3-4-1
		block = ccms._BlockList[4][1]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[4][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		//3-5-1
		block = ccms._BlockList[7][1]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[7][1]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		//1
		block = ccms._BlockList[5][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		//2
		block = ccms._BlockList[4][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		//3
		block = ccms._BlockList[7][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[6][0]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[6][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[5][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		block = ccms._BlockList[7][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		StartCoroutine("Start5");
	}
	
	/// <summary>
	/// Builds the closing stage around [0][5] and [5][5]; both are lifted and masked and a hand
	/// points at [5][5], but no OK button is created.
	/// </summary>
	IEnumerator Start5(){
		
		
		ccms.DisableGameInput();
		// Input is off while this waits, one frame at a time, until GamePlay reports the board can
		// be swiped; input is switched off again afterwards before the usual one-second pause.
		while(! ccms.canBeSwiped()){
			yield return null;	
		} 
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1f);
		ccms.EnableGameInput();
	
		//배경창을 만든다.
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D>();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,blackBg.transform.localPosition.y,-6);
		

		
		//캔디를 강조한다.
		block = ccms._BlockList[0][5]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[0][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		//스왑가능한 캔디를 강조한다.
		block = ccms._BlockList[5][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-2);
		candy = ccms._BlockList[5][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		// Uses the "HandAnim" prefab, unlike the "Hand" prefab of Start4, and adds no HandAnim
		// component.
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
		hand.transform.parent = helpRoot.transform;
		// Hand sits 0.25 left of [5][5], mirrored and turned -45 degrees.
		hand.transform.localPosition = new Vector3(block.localPosition.x-0.25f,block.localPosition.y,-8);
		hand.transform.GetComponent<tk2dSprite>().FlipX = true;
		hand.transform.eulerAngles = new Vector3(0,0,-45);
		
		maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent = helpRoot.transform;
		maskBg.transform.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.3f, 0 ,-7.6f );
		// Box size 570 by 180, centred at y 0 and shifted 0.3 right.
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(570, 180);
		
		//텍스트 추가
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();	
		helpText.transform.localPosition = new Vector3(0.4f,0,helpText.transform.localPosition.z);
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpApple5", 4.5f);
		
		Transform Girl = helpDialog.transform.FindChild("girl");
		Girl.transform.localPosition = new Vector3(-2.55f,0.2f,-1f);
		
		// Strips colliders from the four cells whose index is one step from [5][5], and from
		// [0][5]; [5][5] keeps its own. finishThisHelp restores exactly these five.
		block = ccms._BlockList[4][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[6][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[5][6]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[5][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		
		block = ccms._BlockList[0][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
	}
	
	
	
	/// <summary>
	/// Ends the tutorial: it destroys the whole overlay, puts [5][5] and [0][5] back at z 0, and
	/// re-adds 0.75 by 0.75 colliders on the five cells Start5 stripped. OnTouchUpEvent reaches it
	/// through Invoke by name.
	/// </summary>
	public void finishThisHelp(){
		
		// Destroying helpRoot takes every overlay child with it, so no per-child loop is needed
		// here.
		Destroy(helpRoot);
		block = ccms._BlockList[5][5]._Block;
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[5][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		block = ccms._BlockList[0][5]._Block; 
		block.localPosition = new Vector3(block.localPosition.x,block.localPosition.y,0);
		candy = ccms._BlockList[0][5]._Candy.transform;
		candy.localPosition = new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		//버튼 활성화를 해준다.
		block = ccms._BlockList[4][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[6][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[5][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[5][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		block = ccms._BlockList[0][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		
		// Removing this component runs OnDisable, which unsubscribes the gesture handlers so later
		// taps no longer reach this script.
		Destroy(transform.GetComponent<HelpApple>());
	}
	
}
