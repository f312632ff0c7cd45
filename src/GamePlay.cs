/*
 * Declares the per-level state of the GamePlay component and no behaviour: a static instance
 * reference, goal totals and progress counters, per-kind match counters with their display values
 * and text meshes, tutorial stage numbers, boss and power-up flags, and a large set of audio
 * clips. Every value here is read and changed by other members of GamePlay; fields without an
 * initializer start at 0, false or null by C# rules. Public fields are serialized by Unity, so
 * values saved in a scene or prefab replace the initializers written here. Fields marked
 * HideInInspector are still serialized but hidden; the other public fields are meant to be
 * assigned in the Inspector.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Static, so one reference is shared by all code that uses GamePlay.instance; it is null until
	/// something assigns it, and it holds whichever component assigned it last.
	/// </summary>
	public static GamePlay instance;

	#region PRIVATE_VARIABLES___

	private GameProcess gameProcess;

	private GameObject rays;

	private bool finishMoveCalled = false;
	private bool checkAgainAfterMove = false;

	private bool keepOn = false;
	private bool ping = false;

	private GameObject BlackBgDynamic;
	private bool shownBlackBg = false;

	//Used for generating levels with different candy colors
	[HideInInspector]
	public bool alternateLevelLoaded = false;

	#endregion

	#region VARIABLES_
	/// <summary>
	/// Starts true, unlike the other flags in this class, which start false.
	/// </summary>
	private bool _canBeSwiped = true;

	[HideInInspector]
	public bool noMatchCase = false;
	[HideInInspector]
	public bool fillPrincess = false;
	[HideInInspector]
	public bool gameOver = false;
	[HideInInspector]
	public bool gameComplete = false;

	//If suger crush gets completed with moves or candies event gets completed

	[HideInInspector]
	public bool	sugerCrushComplete = false;


	[HideInInspector]
	public bool	askedOnce = false;



	/// <summary>
	/// Each total here has a same-named counter below (jellyCounter, stoneCounter, princessCounter,
	/// ingCounter) and a matching text field (jellyTxt, stoneTxt, princessTxt, ingTxt), so a new
	/// goal kind needs all three.
	/// </summary>
	[HideInInspector]
	public int totalJelly = 0;
	[HideInInspector]
	public int totalStone = 0;
	[HideInInspector]
	public int totalPrincess = 0;
	[HideInInspector]
	public int totalIng = 0;
	[HideInInspector]
	public int TotalColumnCount;
	[HideInInspector]
	public int TotalRowCount;
	[HideInInspector]
	public int TouchSwipeDirection = 1; // 1 Up 2 right 3 Down 4 Left
	[HideInInspector]
	public int jellyCounter = 0;
	[HideInInspector]
	public int stoneCounter = 0;
	[HideInInspector]
	public int princessCounter = 0;
	[HideInInspector]
	public int ingCounter = 0;


	/// <summary>
	/// Being public and serialized, a value stored in the scene can replace the 0 start value of
	/// these fields.
	/// </summary>
	[HideInInspector]
	public int onFireCounter = 0;
	[HideInInspector]
	public int onFireCondition = 0;


	[HideInInspector]
	public int randomColorForOnFire = 0;

	private int newCandyCounter = 0;

	/// <summary>
	/// One counter per candy color, seven fixed fields rather than an array; each pairs with
	/// candy1Display to candy7Display and candy1Txt to candy7Txt, so an eighth color needs a new
	/// counter, display value and text field.
	/// </summary>
	private int candy1Counter = 0;
	private int candy2Counter = 0;
	private int candy3Counter = 0;
	private int candy4Counter = 0;
	private int candy5Counter = 0;
	private int candy6Counter = 0;
	private int candy7Counter = 0;

	/// <summary>
	/// These ten fields cover every pairing of the four kinds stripe, wrap, choc and spec: four
	/// same-kind pairs plus six mixed pairs (4 choose 2) give ten, each matched by a text field of
	/// the same name plus Txt.
	/// </summary>
	private int stripeStripe;
	private int stripeWrap;
	private int stripeChoc;
	private int stripeSpec;
	private int wrapWrap;
	private int wrapChoc;
	private int wrapSpec;
	private int chocChoc;
	private int chocSpec;
	private int specSpec;
	/// <summary>
	/// Single-kind counters; with no initializer they start at 0, and each has a text field further
	/// down, for example stripeCounter with stripeTxt and ringggCounter with ringggTxt.
	/// </summary>
	private int stripeCounter;
	private int wrapCounter;
	private int chocolateCounter;
	private int surprisePowerCandyCounter;
	private int ObjectBreakCounter;
	private int specialCounter;
	private int colorBlastCounter;
	private int keyCounter;
	private int lockCounter;
	private int bugPosCounter;
	private int bugNegCounter;
	private int eggPosCounter;
	private int eggNegCounter;
	private int objBCounter;
	private int objACounter;
	private int sixLayerCounter;
	private int ringggCounter;

	/// <summary>
	/// Kept apart from the candy counters, so the number held here can differ from the count while
	/// a display change is in progress.
	/// </summary>
	private int candy1Display;
	private int candy2Display;
	private int candy3Display;
	private int candy4Display;
	private int candy5Display;
	private int candy6Display;
	private int candy7Display;

	/// <summary>
	/// The help stage fields mix private ones with public HideInInspector ones; the public ones can
	/// be changed by any code through GamePlay.instance, the private ones only inside GamePlay.
	/// </summary>
	private int helpMatch3Stage;		
	[HideInInspector]
	public int helpMatchPlusPowerStage;
	private int helpJellyStage;		
	[HideInInspector]
	public int helpColorBlastStage;
	private int helpSixLayerStage;
	private int helpObjectBreakStage;
	private int helpKeyLockStage;
	[HideInInspector]
	public int helpApple;
	private int helpGlassBreakStage;
	[HideInInspector]
	public int helpDragonStage;
	[HideInInspector]
	public int helpBugStage;
	[HideInInspector]
	public int helpDevilStage;

	private int contPowerCount;	
	[HideInInspector]
	public int onFire;
	[HideInInspector]
	public int rockInterval;
	[HideInInspector]
	public int posBugInterval;
	[HideInInspector]
	public int negBugInterval;
	[HideInInspector]
	public int spiderInterval;

	private int moveTimeCounter;
	[HideInInspector]
	public int levelScore;

	[HideInInspector]
	public int helpSurprisePowerStage;

	[HideInInspector]
	public int helpMatch4Stage;

	[HideInInspector]
	public int helpMatchLTStage;
	[HideInInspector]
	public int helpMatchStripeWrap;
	[HideInInspector]
	public int helpMatchToyStage;
	[HideInInspector]
	public int helpBossStage;
	[HideInInspector]
	public int helpBossAttackStage;
	[HideInInspector]
	public bool helpMatchStripeWrapBool = false;
	[HideInInspector]
	public int helpMatchSpecialWrap;
	[HideInInspector]
	public int helpRainbowMatchStage;
	[HideInInspector]
	public int helpPowerSwapStage;
	[HideInInspector]
	public int helpPowerTriggerStage;
	[HideInInspector]
	public int helpPowerHammerStage;
	[HideInInspector]
	public int helpRocketStage;
	[HideInInspector]
	public int helpTeddyStage;
	[HideInInspector]
	public int helpTeddySecondStage;
	[HideInInspector]
	public int helpTeddyPopUpStage;
	[HideInInspector]
	public int helpBigBombStage;
	[HideInInspector]
	public int helpPowerWrapStage;
	[HideInInspector]
	public int helpPowerPlusStage;
	[HideInInspector]
	public int helpPowerOpenGiftStage;
	[HideInInspector]
	public int helpPowerShuffleStage;
	[HideInInspector]
	public int helpPowerOnFireStage;
	[HideInInspector]
	public int helpPowerRainbowStage;

	[HideInInspector]
	public int helpMatch5Stage;


	/// <summary>
	/// Public but hidden, so any script can read or write it, and a value saved with the scene
	/// replaces the 0 default.
	/// </summary>
	[HideInInspector]
	public int starsInLevel;

	#endregion

	Transform gamePlayUI;
	Transform ObjectiveRootContainer;
	Transform scoreProgress;

	#region ANIMATION_AND_AUDIO_
	/// <summary>
	/// Public clips without HideInInspector show in the Inspector; any slot left empty there stays
	/// null at runtime.
	/// </summary>
	public AnimationClip CurrentAnim;
	public AudioClip WrapperPowerGenerateClip;
	public AudioClip ChocolatePowerGenerateClip;
	public AudioClip StripePowerGenerateClip;
	public AudioClip WrapBlastClip;
	public AudioClip ButterflyAnimClip;
	public AudioClip ButterflyAnimClip2;
	public AudioClip MatchClip;
	public AudioClip MatchClipCollect;
	public AudioClip MatchClipFiveRemain;
	public AudioClip StripeBlastClip5;
	public AudioClip plusArrowBlast;
	public AudioClip WrongMatchClip;
	public AudioClip LandClip;
	public AudioClip ShuffleClip;
	public AudioClip BambooBreak;

	public AudioClip collectPunch1;
	public AudioClip collectPunch2;
	public AudioClip collectPunch3;
	public AudioClip collectPunch4;
	public AudioClip collectPunch5;

	public AudioClip introSound1;

	public AudioClip glassBreak1;
	public AudioClip glassBreak2;


	public AudioClip honeyCombBlastSound;
	public AudioClip honeyCombSplash;

	public AudioClip honeyCombBlastSoundC;
	public AudioClip honeyCombSplashC;

	public AudioClip pipe1;
	public AudioClip pipe2;
	public AudioClip pipe3;


	public AudioClip specialArrow;

	public AudioClip surprisePowerGenerated;
	public AudioClip surprisePowerGeneratedC;
	public AudioClip surprisePowerReducedCount;
	public AudioClip surprisePowerTear;

	public AudioClip wallnutBreakFull;
	public AudioClip wallnutBreakHalf;

	public AudioClip frogJump;

	public AudioClip webBlastLow;
	public AudioClip webBlastHigh;

	public AudioClip webBlastLowC;
	public AudioClip webBlastHighC;

	public AudioClip lightingSound;

	public AudioClip KeyHitLock;

	public AudioClip starApear;

	public AudioClip powerSound;

	public AudioClip shockSound;
	public AudioClip shuffleDone;

	public AudioClip objectiveInst;

	public AudioClip lockMove;

	public AudioClip lockBlast;


	public AudioClip dragonBgEnd;

	public AudioClip dragonFly;

	public AudioClip dragonFireGola;

	public AudioClip dragonThrow;

	public AudioClip dragonCame;

	public AudioClip rainbowRotate;

	public AudioClip meteorSound;

	public AudioClip meteorHitBlast;

	public AudioClip shuffle1;

	public AudioClip shuffle2;		

	public AudioClip potli1;
	public AudioClip potli2;
	public AudioClip merryChristmas;
	public AudioClip levelCompleteStart;
	public AudioClip satisfaction1;	
	public AudioClip snowman;
	public AudioClip snowmanC;
	public AudioClip checkedd;
	public AudioClip shuffleTextSound;
	public AudioClip girlCome;
	public AudioClip HABCame;
	public AudioClip girlThink;
	public AudioClip objGoingOnTop;
	public AudioClip girlGone;
	public AudioClip BirdCollect;
	public AudioClip BirdGoingUp;
	public AudioClip fishChristmas;	
	/// <summary>
	/// Unity serializes public arrays, so these hold whatever length was set in the Inspector,
	/// possibly zero; any code that indexes them must stay below Length.
	/// </summary>
	public AudioClip[] CatSounds;
	public AudioClip catSpringSound;
	public AudioClip CatJumpSound;

	public AudioClip[] LevelCompleteSounds;

	public AudioClip[] LevelFailedSounds;

	public AudioClip[] IdealSounds;

	public AudioClip[] LevelStarSounds;

	// Party Sounds
	public AudioClip discoBall;
	public AudioClip partyTime;

	// Monster eggy sounds.
	public AudioClip badEggBreakLaugh;
	public AudioClip goodEggBreakLaugh;
	public AudioClip badEggFullRemove;
	public AudioClip goodEggFullRemove;
	public AudioClip badEggUpPartRemove;
	public AudioClip goodEggUpPartRemove;
	public AudioClip badBugKilled;
	public AudioClip goodBugKilled;
	public AudioClip badBugMoving;
	public AudioClip goodBugMoving;
	public AudioClip goodBugHitSound;
	public AudioClip badBugHitSound;

	public AudioClip slPopBalloon;
	public AudioClip slLastBalloonAir;
	public AudioClip slLastBalloonPopStar;

	public AudioClip slBalloonFriction1;
	public AudioClip slBalloonFriction2;
	public AudioClip slBalloonFriction3;
	public AudioClip slBalloonFriction4;
	public AudioClip balloonEat;
	public AudioClip balloonEaterChavi;
	public AudioClip rocketGenerateSound;
	public AudioClip rocketMovingSound;
	public AudioClip teddyDestroy;
	public AudioClip wobbleCollect;
	public AudioClip smilyCollect;
	public AudioClip bigBombBlastSmall;
	public AudioClip bigBombBlastBig;
	public AudioClip bigBombBalloonBlast;
	public AudioClip bigBombPowerThrow;

	#endregion

	bool HidePowerActivated = false;

	/// <summary>
	/// Public and serialized, so the ease curve comes from the Inspector; with nothing set it holds
	/// the first value of iTween.EaseType.
	/// </summary>
	public iTween.EaseType easeType;

	/// <summary>
	/// Private and not serialized, so these text meshes are null until code in GamePlay assigns
	/// them; counters whose text is never assigned cannot be shown.
	/// </summary>
	EasyFontTextMesh ingTxt;
	EasyFontTextMesh princessTxt;
	EasyFontTextMesh jellyTxt;
	EasyFontTextMesh stoneTxt;


	EasyFontTextMesh candy1Txt;
	EasyFontTextMesh candy2Txt;
	EasyFontTextMesh candy3Txt;
	EasyFontTextMesh candy4Txt;
	EasyFontTextMesh candy5Txt;
	EasyFontTextMesh candy6Txt;
	EasyFontTextMesh candy7Txt;

	EasyFontTextMesh stripeStripeTxt;
	EasyFontTextMesh stripeWrapTxt;
	EasyFontTextMesh stripeChocTxt;
	EasyFontTextMesh stripeSpecTxt;
	EasyFontTextMesh wrapWrapTxt;
	EasyFontTextMesh wrapChocTxt;
	EasyFontTextMesh wrapSpecTxt;
	EasyFontTextMesh chocChocTxt;
	EasyFontTextMesh chocSpecTxt;
	EasyFontTextMesh specSpecTxt;
	EasyFontTextMesh stripeTxt;
	EasyFontTextMesh wrapTxt;
	EasyFontTextMesh chocTxt;
	EasyFontTextMesh surPowTxt;
	EasyFontTextMesh objBreakTxt;
	EasyFontTextMesh colBlastTxt;
	EasyFontTextMesh keyTxt;
	EasyFontTextMesh lockTxt;
	EasyFontTextMesh specTxt;

	EasyFontTextMesh bugPosTxt;
	EasyFontTextMesh bugNegTxt;
	EasyFontTextMesh eggPosTxt;
	EasyFontTextMesh eggNegTxt;
	EasyFontTextMesh objBTxt;
	EasyFontTextMesh objATxt;
	EasyFontTextMesh sixLayerTxt;
	EasyFontTextMesh ringggTxt;

	/// <summary>
	/// Assigned in the Inspector; as a serialized public field it is null if left unset.
	/// </summary>
	public s_GamePlayPlatForm girlAnim;

	public float aspectDiff;

	/// <summary>
	/// Shown in the Inspector, so a level scene can start with this true even though the
	/// initializer is false.
	/// </summary>
	public bool helpLevel = false;

	int episodeNo;

	[HideInInspector]
	public bool onFireBarFull = false;

	//For Boss level ONLY
	[HideInInspector]
	Transform dragonBar;
	[HideInInspector]
	TextMesh dragonBarValue;
	[HideInInspector]
	public bool bossMode = false;
	[HideInInspector]
	public int bossAttackInterval = 5;// Increace this count if need more moves to allow move

	GameObject objectiveInstruction;

	Transform girlInBalloon;
	[HideInInspector]
	public Transform joker;
	bool skip = false;
	int TotalReducedBossHealth;
	int starSet;

	bool bossHitInMove = false;

	public bool sugerCrushHelpDone = false;

	bool isBlastAnimDone;

	/// <summary>
	/// Like the other public bools without HideInInspector below, this is visible and serialized,
	/// so a value left saved in a scene can make it start true.
	/// </summary>
	public bool rainbowUsedWithoutTapInLevel = false;

	GameObject tornedo;

	public bool satOnScreen = false;

	bool shellDestroySoundPlayed = false;

	bool powerGenerated = false;
	int matches;
	bool jellyBlastLowDone;
	bool jellyBlastHighDone;
	bool wallnutBreakFullDone;
	bool wallnutBreakHalfDone;
	bool haveMatch = false;
	bool splashDone;
	/// <summary>
	/// Int counters without an initializer start at 0; the explicit zeros here and below make no
	/// difference to the start value.
	/// </summary>
	int jokerStunedMoveCount = 0;
	int hitCount;
	float delayForCandyForBossHit = 0;
	int countForAdding = 0;
	int curruntCountForAdding = 0;
	int x;
	/// <summary>
	/// These usage flags are public and visible in the Inspector, so other scripts can read or
	/// reset them through GamePlay.instance, and a value saved in a scene can make any of them
	/// start true.
	/// </summary>
	public bool onFireOn = false;
	public bool onFireUsedInLevel = false;
	public bool instantOnFireUsedInLevel = false;
	public bool bombPowerUsedInLevel = false;
	public bool swapPowerUsedInLevel = false;
	public bool scissorPowerUsedInLevel = false;
	GameObject dragonModel;

	//DISCO CANDY
	GameObject BlackBgForOnFire;

	GameObject discoLights;
	GameObject flashLT;
	GameObject flashR;
	GameObject glliter;
	GameObject discoSound;
	bool shuffling = false;
	int soundnumber;
	bool discoBallSoundDone;


	/// <summary>
	/// Private flags all start false and keep their value until code in GamePlay changes them.
	/// </summary>
	bool IsEggAnimationCalled = false;
	bool monsterOnBoard = false;
	bool angelMoveSoundPlayed = false;
	bool devilMoveSoundPlayed = false;	
	bool frogJumpCalled = false;
}
