/*
 * Sets up the gameplay board, routes touch and mouse input into swipe handling, and keeps the
 * power buttons showing what the player owns. Start stops the background music and caches the
 * GamePlay component and the board camera. It then finds the board roots and power buttons under
 * fixed child paths, refreshes the buttons, and starts SetGameProcess, which loads the level
 * before GamePlay.SetGamePlay runs. While the component is enabled, touch and mouse handlers are
 * attached to Gesture events and an orientation handler to OrientationDetector, and OnDisable
 * detaches them. A touch down can arm a swipe by remembering the candy under the pointer, and a
 * touch up clears it and hands off to onTouchUpCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GameProcess : MonoBehaviour
{
		/// <summary>
		/// Set to true in OnTouchDownEvent only when a swipe may start and a layer-8 object is
		/// under the pointer; nothing here resets it to false.
		/// </summary>
		private bool doCheckMove = false; 
		private bool hammerPower = false;
		private bool breakPower = false;


		public bool isPrincessObjective = true;
		private bool triggerPower = false;
		private bool makeStripePower1 = false;
		private bool makeStripePower2 = false;
		private bool makeWrapPower = false;
		private bool makePlusPower = false;
		private bool makeRainbowPower = false;
		private bool reduceEnergyPower = false;
		private bool doubleLayerPrincess = false;
		private bool swapOnce = false;
		private bool tearSurprisePower = false;
		
		private int DefaultMinimunMoveX = 15;
		private int DefaultMinimunMoveY = 15;
		
		// Total number of candy color combination on the board
		private int TotalColors = 7;
		/// <summary>
		/// Holds the tag of the last object hit on layers 9 or 13 at touch down. It stays
		/// "Untagged" until such a hit and keeps its old value when a later touch misses.
		/// </summary>
		private string uiTag = "Untagged";

		// Candy base size
		private Vector3 CandyBaseScale = new Vector3 (1f, 1f, 1f);
		private List<bool> flipShapeX = new List<bool>();
		
		public bool showGUI  = false;
		[HideInInspector]
		public bool levelResultCalled;
		
		// To defines the candy color combination on this board
		public List<int> ColorComb = new List<int>();
		
		private List<int> princessX = new List<int>();
		private List<int> princessY = new List<int>();
		private List<int> princessShapeIds = new List<int>();
		private List<int> princessCol = new List<int>();
		private List<int> ringggX  = new List<int>();
		private List<int> ringggY = new List<int>();
		private List<int> ringggShapeIds = new List<int>();
		private List<int> ringggCol = new List<int>();
		private List<int> rowList = new List<int>();
		private List<int> colList = new List<int>();
		private List<int> candy1 = new List<int>();
		private List<int> candy2 = new List<int>();
		private List<int> candy3 = new List<int>();
		private List<int> candy4 = new List<int>();
		private List<int> candy5 = new List<int>();
		private List<int> candy6 = new List<int>();
		private List<int> candy7 = new List<int>();
		private List<int> sameCandy = new List<int>();
		
		// Store all kind of possible match on the board
		private List<List<int>> MatchPossibility = new List<List<int>>();
		
		private List<BlockManager> swapList = new List<BlockManager>();
		
		private List<float> orderProb = new List<float>();
		private List<float> ColorCombProb = new List<float>();
		private int[] RandomCandySeed;
		
		private float ObjectMovePosition_X;
		private float ObjectMovePosition_Y;
		private Vector2 SwipeStartPosition;
		private Vector2 SwipeMovePosition;
		
		[HideInInspector]
		public EasyFontTextMesh moveortimeCounter;
		private Transform _BlockRoot;
		private Transform _Temp;
		[HideInInspector]
		public Transform _CandyRoot;
		[HideInInspector]
		public Transform _GarbaseRoot;
		private GameObject SwipeStartObject;
		[HideInInspector]
		public GameObject power1;
		private GameObject power2;
		private GameObject power3;
		private GameObject power7;
		private GameObject Match1Object;
		private GameObject Match2Object;
		private GameObject MatchSelfObject;

		[HideInInspector]
		public GameObject gameBoard;
		
		[HideInInspector]
		public GameObject power9;
		
		
		
		
#region Sound
	public AudioClip ButterflyChangeClip;
	public AudioClip BallonPlaceClip;
	public AudioClip FirstHatsound;
	public AudioClip secondHatsound;
	public AudioClip AbraKaDabra;
	
#endregion
		
		[HideInInspector]
		public GameObject power4;
		
		private Transform Hat;

		// Board Camera
		public Camera boardCam;
		public float boardCamDiffX = 0;
		public float boardCamDiffY = 0;

		// Drop Down
		[HideInInspector]
		public List<Vector3> boardEndPoints = new List<Vector3>();
		bool canRevertSwapPower = true;
		
		// Print board for debugging
		private Rect windowRect = new Rect(10 , 30 , 155 , 180);
		private GUIStyle style = null;

		private GamePlay ccms;

		public List<BlockprobabilityManager> BlockMatchProbability = new List<BlockprobabilityManager>();
		public List<MatchMaker> PowerProbability = new List<MatchMaker> ();
		public List<MatchMaker> ButterflyMatchProbalility = new List<MatchMaker> ();
		public List<MatchMaker> BombMatchProbalility = new List<MatchMaker> ();
		public List<MatchMaker> StripeMatchProbability = new List<MatchMaker> ();
		public List<MatchMaker> NormalMatchProbability = new List<MatchMaker> ();

		public List<List<int>> ButterflyMatchProbalilityIndexes = new List<List<int>> ();
		public List<List<int>> BombMatchProbalilityIndexes = new List<List<int>> ();
		public List<List<int>> StripeMatchProbabilityIndexes = new List<List<int>> ();
		public Transform bottomBg;
		
		private float hintTime = 3f;
		public MatchMaker possibleMovee;
		public bool introDone;
		public int guiTemp;
		[HideInInspector]
		public float boardCamYPos;
		private int index = -1;
		private bool continueLoop = true;

		/// <summary>
		/// Runs as a coroutine. The short wait splits the work so that ccms and boardCam are cached
		/// in the first frame and the rest runs at least one frame later.
		/// </summary>
		IEnumerator Start ()
		{
			GameController.instance.BackgroundMusic.Stop();

			ccms = this.transform.GetComponent<GamePlay> ();
			boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
			
			yield return new WaitForSeconds (0.01f);
			
			style = new GUIStyle ();
			style.normal.textColor = Color.black;
			
			UnityEngine.Input.multiTouchEnabled = false;
			// Set before SetGameProcess starts, so the scale is in place before level loading
			// begins.
			ccms.ObjectBaseScale = 0.79f;
			gameBoard = this.transform.FindChild("Board").gameObject;
			// The board is deactivated right after being found, but the FindChild lookups below
			// still succeed because transform child lookup also finds inactive children.
			gameBoard.SetActive(false);
			_BlockRoot = gameBoard.transform.FindChild("_BlockRoot").transform;
			_Temp = gameBoard.transform.FindChild("_Temp").transform;
			_CandyRoot = gameBoard.transform.FindChild("_CandyRoot").transform;
			_GarbaseRoot = gameBoard.transform.FindChild("_GarbaseRoot").transform;
			
			GameObject GamePlayUI = this.transform.FindChild("GamePlayUI").gameObject;
			
			bottomBg = GamePlayUI.transform.FindChild("BottomUI");
			// All five buttons must be assigned before UpdatePowerCount, which dereferences each
			// of them.
			power1 = bottomBg.FindChild ("img-PowerBack").FindChild("btn1").gameObject;
			power2 = bottomBg.FindChild ("img-PowerBack").FindChild("btn2").gameObject;
			power3 = bottomBg.FindChild ("img-PowerBack").FindChild("btn3").gameObject;
			power7 = bottomBg.FindChild ("img-PowerBack").FindChild("btn7").gameObject;
			power9 = bottomBg.FindChild ("img-PowerBack").FindChild("btn9").gameObject;
			
			this.UpdatePowerCount();
			
			// GameObject.Find searches only active objects, so "txt-moves" must be active at this
			// point.
			moveortimeCounter = GameObject.Find("txt-moves").GetComponent<EasyFontTextMesh>();
			
			StartCoroutine (SetGameProcess ());
		}

		/// <summary>
		/// Let the block to rotate in every possible angle for 2 way candy decoration
		/// </summary>
		/// <param name="block">Block.</param>
		public void RotateWiredBlock(GameObject block)
		{
			// The integer overload of Random.Range excludes its upper bound, so the block gets a
			// whole-degree rotation from 0 to 179 about the z axis.
			int randAngle = UnityEngine.Random.Range (0, 180);
			block.transform.localEulerAngles = new Vector3(0f,0f,randAngle);
		}

		/// <summary>
		/// Runs the same steps for five buttons, each tied to a power status id: 6 for power3
		/// (plus), 5 for power1 (dart), 1 for power2 (wrap), 2 for power7 (swap), 4 for power9
		/// (scissor). With status 1, disableBG is hidden, and a positive count shows the number
		/// over the "count" sprite, while zero hides the number and shows "add-power". Any other
		/// status shows disableBG and hides both count and countBg.
		/// </summary>
		public void UpdatePowerCount()
		{
			if (GameDataManager.instance.getPowerStatus(6) == 1) {
				power3.transform.FindChild("disableBG").gameObject.SetActive(false);
				if( GameController.PlusPowerCount > 0){
					power3.transform.FindChild("count").GetComponent<TextMesh>().text = GameController.PlusPowerCount.ToString();
					power3.transform.FindChild("count").gameObject.SetActive(true);
					power3.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("count");

				} else {
					power3.transform.FindChild("count").gameObject.SetActive(false);
					power3.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("add-power");
				}
	        }else{
	            power3.transform.FindChild("disableBG").gameObject.SetActive(true);
				power3.transform.FindChild("count").gameObject.SetActive(false);
				power3.transform.FindChild("countBg").gameObject.SetActive(false);
	        }
			
			if (GameDataManager.instance.getPowerStatus(5) == 1){
					power1.transform.FindChild("disableBG").gameObject.SetActive(false);
					if(GameController.DartPowerCount > 0){
						
						power1.transform.FindChild("count").GetComponent<TextMesh>().text = GameController.DartPowerCount.ToString();
						power1.transform.FindChild("count").gameObject.SetActive(true);
						power1.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("count");
						
					} else {
					power1.transform.FindChild("count").gameObject.SetActive(false);
					power1.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("add-power");
					}
	        }else{
					power1.transform.FindChild("disableBG").gameObject.SetActive(true);
					power1.transform.FindChild("count").gameObject.SetActive(false);
					power1.transform.FindChild("countBg").gameObject.SetActive(false);
	        }
			
			if (GameDataManager.instance.getPowerStatus(1) == 1){
					power2.transform.FindChild("disableBG").gameObject.SetActive(false);
					if(GameController.WrapPowerCount > 0){
						
						power2.transform.FindChild("count").GetComponent<TextMesh>().text = GameController.WrapPowerCount.ToString();
						power2.transform.FindChild("count").gameObject.SetActive(true);
						power2.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("count");
						
					} else {
					power2.transform.FindChild("count").gameObject.SetActive(false);
					power2.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("add-power");
					}
	        }else{
					power2.transform.FindChild("disableBG").gameObject.SetActive(true);
					power2.transform.FindChild("count").gameObject.SetActive(false);
					power2.transform.FindChild("countBg").gameObject.SetActive(false);
	        }
			
			if (GameDataManager.instance.getPowerStatus(2) == 1){
					power7.transform.FindChild("disableBG").gameObject.SetActive(false);
					if(GameController.SwapPowerCount > 0){
						
						power7.transform.FindChild("count").GetComponent<TextMesh>().text = GameController.SwapPowerCount.ToString();
						power7.transform.FindChild("count").gameObject.SetActive(true);
						power7.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("count");
						
					} else {
					power7.transform.FindChild("count").gameObject.SetActive(false);
					power7.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("add-power");
					}
	        }else{
					power7.transform.FindChild("disableBG").gameObject.SetActive(true);
					power7.transform.FindChild("count").gameObject.SetActive(false);
					power7.transform.FindChild("countBg").gameObject.SetActive(false);
	        }
			
			if (GameDataManager.instance.getPowerStatus(4) == 1){
					power9.transform.FindChild("disableBG").gameObject.SetActive(false);
					if(GameController.ScissorPowerCount > 0){
						
						power9.transform.FindChild("count").GetComponent<TextMesh>().text = GameController.ScissorPowerCount.ToString();
						power9.transform.FindChild("count").gameObject.SetActive(true);
						power9.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("count");
						
					} else {
					power9.transform.FindChild("count").gameObject.SetActive(false);
					power9.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("add-power");
					}
	        }else{
					power9.transform.FindChild("disableBG").gameObject.SetActive(true);
					power9.transform.FindChild("count").gameObject.SetActive(false);
					power9.transform.FindChild("countBg").gameObject.SetActive(false);
	        }
		
	        // The flag is written once either the current level or the last unlocked level reaches
	        // 9, and it is never cleared here. Replaying level 3 after unlocking level 12
	        // therefore still enables the Dragon bar. int.Parse throws if LevelNo is not numeric.
	        if (int.Parse(Constants.LevelNo) >= 9 || GameController.LastUnlockedLevel >= 9) {
				PlayerPrefs.SetInt("dragonBarEnabled",1);
				PlayerPrefs.Save();
			}

	        if(PlayerPrefs.GetInt("dragonBarEnabled",0) == 0) {
	            this.transform.FindChild("GamePlayUI/BottomUI/Dragon/DisableBG").gameObject.SetActive(true);
	        } else {
				this.transform.FindChild("GamePlayUI/BottomUI/Dragon/DisableBG").gameObject.SetActive(false);
	        }

	        // Only the value 1 changes extraOnFireFill (to 1.5); any other number leaves it as it
	        // was.
	        if(int.Parse(GameDataManager.instance.GetGameDataField("DoubleBalloonsInApp")) == 1){
	            ccms.extraOnFireFill = 1.5f;
	        }
		}
		
		// Set overall game properties before starts
		IEnumerator SetGameProcess()
		{
			GameController.instance.isGamePaused = true;



			yield return new WaitForSeconds (0.005f);
			yield return StartCoroutine(LoadLevel ());
			
			yield return new WaitForSeconds (0.005f);
			StartCoroutine (ccms.SetGamePlay ());
		}
		
		// Gets call when the game process enable
		void OnEnable()
		{
			// assign the gesture event
			Gesture.onTouchDownE += OnTouchDownEvent;
			// The mouse-button events share the touch handlers, so the editor and desktop follow
			// the same swipe path as touch.
			Gesture.onMouse1DownE += OnTouchDownEvent;
			Gesture.onTouchUpE += OnTouchUpEvent;
			Gesture.onMouse1UpE += OnTouchUpEvent;
			Gesture.onDraggingE += OnDraggingEvent;
			// On levels 24, 13, 7, 362 and 406, setPowerCount is called with power ids 1, 2, 4, 5
			// and 6 and the current count of the matching power. These ids are the same ones
			// UpdatePowerCount checks with getPowerStatus.
			if (Int32.Parse(Constants.LevelNo) == 24)
			{
					GameDataManager.instance.setPowerCount(1, GameController.WrapPowerCount, 1);
			}
			if (Int32.Parse(Constants.LevelNo) == 13)
			{
					GameDataManager.instance.setPowerCount(2, GameController.SwapPowerCount, 1);
			}
			if (Int32.Parse(Constants.LevelNo) == 7)
			{
				GameDataManager.instance.setPowerCount(4, GameController.ScissorPowerCount, 1);
			}
			
			if(Int32.Parse(Constants.LevelNo) == 362)
			{
				GameDataManager.instance.setPowerCount(5, GameController.DartPowerCount, 1);
			}
			
			if(Int32.Parse(Constants.LevelNo) == 406)
			{
				GameDataManager.instance.setPowerCount(6, GameController.PlusPowerCount, 1);
			}
			
			OrientationDetector.OnOrientationChanged += OnOrientationChanged;
		}		
		
		// Gets call when the game process disable
		void OnDisable()
		{
			// remove gesture event
			Gesture.onTouchDownE -= OnTouchDownEvent;
			Gesture.onMouse1DownE -= OnTouchDownEvent;
			Gesture.onTouchUpE -= OnTouchUpEvent;
			Gesture.onMouse1UpE -= OnTouchUpEvent;
			Gesture.onDraggingE -= OnDraggingEvent;
			// GameController.instance can already be gone when the scene is torn down, so the
			// particle cleanup is skipped in that case.
			if (GameController.instance != null)
			{
				// Iterating a Transform visits only its direct children, so only the top-level
				// particle objects are deactivated.
				foreach (Transform chld in GameController.instance.ParticleSpawner.transform)
				{
					chld.gameObject.SetActive(false);
				}
			}
			OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
		}
		
		/// <summary>
		/// Any touch while the intro is still running asks GamePlay to skip it, and the same touch
		/// can still go on to start a swipe.
		/// </summary>
		void OnTouchDownEvent (Vector2 pos)
		{
			if (!introDone)
				ccms.skipIntro();

			Ray ray = GameController.instance.BGCamera.ScreenPointToRay(pos);
            // The mask (1 << 9) | (1 << 13) equals 512 + 8192 = 8704, so only layers 9 and 13 are
            // tested, up to a distance of 10 from the background camera.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin,ray.direction , 10f, (1 << 9) | (1 << 13));

            if (hit.collider != null) {
				uiTag = hit.transform.tag;
            }
			if ( ccms.canBeSwiped () && !GameController.instance.isGamePaused)
			{		
				// This raycast goes through the board camera and uses Input.mousePosition rather
				// than pos. The mask 1 << 8 = 256 limits it to layer 8.
				Ray ray1 = boardCam.ScreenPointToRay(Input.mousePosition);
	            RaycastHit2D hit1 = Physics2D.Raycast(ray1.origin,ray1.direction , 10f, 1 << 8);
				
				// A miss sets SwipeStartObject to null but leaves doCheckMove untouched, so an
				// earlier true value survives.
				SwipeStartObject = ( hit1.collider != null)?hit1.transform.gameObject:null;
				SwipeStartPosition = Input.mousePosition;
				if( SwipeStartObject != null)
				{
					doCheckMove = true;
				}
			}
		}

		/// <summary>
		/// Opens the power purchase popup for the given power id, or 0 by default, through the
		/// controller's window stack.
		/// </summary>
		private void showShop(int powerId = 0)
		{
			GameObject popUp = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/PowerPurchase", false);
			popUp.GetComponent<s_PowerPurchase>().powerId = powerId;
			GameController.instance.PushWindow(popUp);
		}

		/// <summary>
		/// SwipeStartObject is cleared before the coroutine starts. Because a coroutine runs
		/// synchronously up to its first yield, onTouchUpCoroutine already sees it as null.
		/// </summary>
		void OnTouchUpEvent (Vector2 pos)
		{
			SwipeStartObject = null;
			StartCoroutine (onTouchUpCoroutine(pos));
		}
}
