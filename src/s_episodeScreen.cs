/*
 * Drives the episode map screen, where the player picks a level. OnEnable decides which buttons to
 * show from saved flags, connectivity, country, level progress and offer state. It also subscribes
 * to gesture, ad-status and offer events and schedules the delayed display and bonus checks;
 * OnDisable removes the same subscriptions and resets the static flags. Touch-ups are raycast and
 * sent, by collider name, to delayed handlers that push popups through GameController.
 * CallBGContainer switches between the normal and special-mode backgrounds and places the player
 * marker on the path of the last unlocked level, tweening the map through OnEpisodeMove. When
 * GameEditor.withCreator is set, an IMGUI level selector is drawn as well.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// Episodes hold 15 levels each throughout this class: an episode number is ceil(level / 15), and
/// getLevelNumber gives a level's 1-based slot inside its episode. The static flags are shared
/// state. DoLevelAnimation, CallEpisodeUnlock, UnlockEpisod and ShowSpotBanner are only ever set to
/// false in this class, and CallObjectMoveAnimation is only read here.
/// </summary>
public class s_episodeScreen : MonoBehaviour
{

    /// <summary>
    /// 1-based episode being shown. Zero means "derive it from the last unlocked level", and
    /// OnEpisodeDisplayButtonTap clamps it to 1..Constants.TotalEpisodes. In special mode
    /// CallBGContainer overwrites it with CurrentSpecialMode, and the special-mode entry paths set
    /// it to 28.
    /// </summary>
    public int Current_Episodno;
    /// <summary>
    /// When true, CallOnEPisodeDisplayButtonTap jumps to the episode that holds the last unlocked
    /// level. It also blocks the mega-bonus check and the automatic spot banner. OnDisable clears
    /// it, so it lasts for one showing of the screen.
    /// </summary>
    public static bool UnlockEpisod = false;
    public Transform PagingContainer;
    public Transform episod_container;
    /// <summary>
    /// Set by any drag start or drag update and cleared only by DisableSwipe. While it is true, a
    /// touch-up does not count as a tap.
    /// </summary>
    private bool isDragging = false;
    /// <summary>
    /// Selects the special background, the special unlocked-level counter, the special level-number
    /// formula and the TextMesh level label in OnLevelTap.
    /// </summary>
    public static bool IsSpecialMode = false;
    /// <summary>
    /// Gate for the automatic spot banner. OnDisable clears it, so it has to be raised again before
    /// each showing of the screen.
    /// </summary>
    public static bool ShowSpotBanner = false;
    public Transform LastLevelDisplayParticle;

    /// <summary>
    /// Read by LastLevelAnimation after its 0.4 s wait. Only when it is true does the level object
    /// get enabled and its star scaled in.
    /// </summary>
    public static bool DoLevelAnimation = false;
    /// <summary>
    /// While false, LastLevelAnimation saves the last unlocked episode straight away, before its
    /// wait.
    /// </summary>
    public static bool CallEpisodeUnlock = false;
    public static int LastSetLevel = 0;
    /// <summary>
    /// Holds the "EpisodeContainer" child found in Awake, not this object's own transform. All
    /// button paths below are relative to it.
    /// </summary>
    private Transform thisTransform;
    private Transform CommonElements;
    private Transform BottomButtons;
    private Transform SideButtons;
    public s_EpisodeBackGroundUpdator BGContainer;
    public s_specialEpisode BGContainer_Special; 
    private Transform Clouds;
    /// <summary>
    /// Seconds left on the mega-bonus countdown. CallInfinteEnergyTimer lowers it by one each
    /// real-time second.
    /// </summary>
    private float InfinteEnergyTime; 
    /// <summary>
    /// Never reset in this class, so the automatic spot banner opens at most once per lifetime of
    /// this component, even across several enables.
    /// </summary>
    private bool OnceSpotbannerShow;
    private bool isSwipping = false;
    public Transform SliderObject;
    public tk2dSlicedSprite sliderBackGround;
    private bool ClickedChristmasButton = false;

    public static string SpecialMode_extension = "_special";
    /// <summary>
    /// 1-based index of the special episode. OnChristmasClick sets it to 1. CallBGContainer uses it
    /// for the range check (m-1)*15+1 .. m*15, and getLevelNumber_SpecialMode uses it to offset
    /// level numbers.
    /// </summary>
    public static int CurrentSpecialMode = 1;
    public static bool CallObjectMoveAnimation = false;
    public bool CallAfterFbSync = false;
    private bool canSwipe = true;
    /// <summary>
    /// Passed to the background's MoveObject call and then set back to true. It is also reset in
    /// OnDisable, so a false value covers one move only.
    /// </summary>
    public static bool callBoostScreen=true;
	public  List<current_episodLeveldata> level_list;
    private int CurrentEpisodeNumber;

    /// <summary>
    /// Rectangle of the editor level-selector window, in the 320x480 virtual space that OnGUI
    /// scales to the screen. GUI.Window returns the rectangle after a drag, so storing it back
    /// keeps the window where it was dragged.
    /// </summary>
    Rect windowRect = new Rect(10, 50, 155, 180); 

    void Awake()
    {
        // Caches the child transforms. Unity runs Awake before the first OnEnable on the same
        // object, and OnEnable depends on CommonElements and BottomButtons being set.
        thisTransform = transform.FindChild("EpisodeContainer");
        CommonElements = thisTransform.FindChild("common_elements");
        BottomButtons = thisTransform.FindChild("BottomButtons");
        // A non-zero isDoneRetention3 marks the last retention stage as done, so the mega-bonus
        // button is hidden from the start.
        if (PlayerPrefs.GetInt("isDoneRetention3", 0) != 0)
        {
            thisTransform.FindChild("common_elements/rightColumn/btn-MegaBonus").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each time the app regains focus, the mega-bonus check is scheduled 0.5 s ahead. The pending
    /// call is cancelled first, so only one check runs. Touch stays disabled for 0.6 s, which
    /// covers that delay.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            CancelInvoke("CallCheckForMegaBonus");
            GameController.instance.DisableTouchForDelay(0.6f);
            Invoke("CallCheckForMegaBonus", 0.5f);
        }
    }

    /// <summary>
    /// Finds the first retention stage whose isDoneStatusN flag is still 0 and reads that stage's
    /// stored target timestamp. It sets the remaining time to the target minus the current
    /// timestamp, in the same unit. Example: a target of 1000 and a current time of 400 leave 600,
    /// which shows as 0:10:00. If all three stages are done, the timer is hidden and no countdown
    /// starts.
    /// </summary>
    void getTimeDiff()
    {
        int currentSystemTimeInInteger = s_Energy.instance.GetCurrentTimeStamp();
        int retentionSystemTimeInInteger = -1;
        // The countdown is started and stopped by its string name. Stopping it first keeps a
        // second countdown from running alongside the first, which would lower the value twice per
        // second.
        StopCoroutine("CallInfinteEnergyTimer");
        CommonElements.FindChild("rightColumn/btn-MegaBonus/timer_bg").gameObject.SetActive(true);
        CommonElements.FindChild("rightColumn/btn-MegaBonus/txt_bonus_timer").gameObject.SetActive(true);
        if (PlayerPrefs.GetInt("isDoneStatus1", 0) == 0)
        {
            // If the stored string is missing or not a number, TryParse writes 0. The remaining
            // time then comes out negative and the timer is hidden.
            int.TryParse(PlayerPrefs.GetString("retentionLaunchTimeStamp1", string.Empty), out retentionSystemTimeInInteger);
            int remainingTime = retentionSystemTimeInInteger - currentSystemTimeInInteger;
            InfinteEnergyTime = remainingTime;
            // An expired timer is hidden, but the coroutine still starts. On its first tick, 1 s
            // later, it takes the else branch and asks GameController to check the mega bonus.
            if (InfinteEnergyTime <= 0)
            {                
                CommonElements.FindChild("rightColumn/btn-MegaBonus/timer_bg").gameObject.SetActive(false);
                CommonElements.FindChild("rightColumn/btn-MegaBonus/txt_bonus_timer").gameObject.SetActive(false);               
            }
            StartCoroutine("CallInfinteEnergyTimer");
        }
        else if (PlayerPrefs.GetInt("isDoneStatus2", 0) == 0)
        {
            int.TryParse(PlayerPrefs.GetString("retentionLaunchTimeStamp2", string.Empty), out retentionSystemTimeInInteger);
            int remainingTime = retentionSystemTimeInInteger - currentSystemTimeInInteger;
            InfinteEnergyTime = remainingTime;
            if (InfinteEnergyTime <= 0)
            {
                CommonElements.FindChild("rightColumn/btn-MegaBonus/timer_bg").gameObject.SetActive(false);
                CommonElements.FindChild("rightColumn/btn-MegaBonus/txt_bonus_timer").gameObject.SetActive(false);
            }
            StartCoroutine("CallInfinteEnergyTimer");
        }
        else if (PlayerPrefs.GetInt("isDoneStatus3", 0) == 0)
        {
            int.TryParse(PlayerPrefs.GetString("retentionLaunchTimeStamp3", string.Empty), out retentionSystemTimeInInteger);
            int remainingTime = retentionSystemTimeInInteger - currentSystemTimeInInteger;
            InfinteEnergyTime = remainingTime;
            if (InfinteEnergyTime <= 0)
            {
                CommonElements.FindChild("rightColumn/btn-MegaBonus/timer_bg").gameObject.SetActive(false);
                CommonElements.FindChild("rightColumn/btn-MegaBonus/txt_bonus_timer").gameObject.SetActive(false);
            }
            StartCoroutine("CallInfinteEnergyTimer");
        }
        else
        {
            CommonElements.FindChild("rightColumn/btn-MegaBonus/timer_bg").gameObject.SetActive(false);
            CommonElements.FindChild("rightColumn/btn-MegaBonus/txt_bonus_timer").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ticks once per real-time second. It waits on realtimeSinceStartup instead of WaitForSeconds,
    /// so editor changes to Time.timeScale do not stretch the countdown. At one day or more it
    /// shows Days+1: 90000 s is 1 day and 1 hour, shown as "2 Days". Below a day it shows H:MM:SS:
    /// 3725 s shows as "1:02:05". Once the value reaches 0 or less, it triggers the bonus check,
    /// hides the timer and ends.
    /// </summary>
    IEnumerator CallInfinteEnergyTimer()
    {
        int TimeValue = 1;
        while (true)
        {
            float t_time = Time.realtimeSinceStartup + TimeValue;
            while (Time.realtimeSinceStartup < t_time)
            {
                yield return 0;
            }
            // The check follows the wait, so a positive value is lowered and shown first. The
            // value can reach 0 on this tick, and it is only handled as expired on the next tick.
            if (InfinteEnergyTime > 0)
            {
                InfinteEnergyTime = InfinteEnergyTime - TimeValue;
                System.TimeSpan t = System.TimeSpan.FromSeconds(double.Parse(InfinteEnergyTime.ToString()));
                if (t.Days >= 1)
                {
                    CommonElements.FindChild("rightColumn/btn-MegaBonus/txt_bonus_timer").GetComponent<TextMesh>().text = string.Format("{0:D1} Days", t.Days + 1);
                }
                else
                {
                    CommonElements.FindChild("rightColumn/btn-MegaBonus/txt_bonus_timer").GetComponent<TextMesh>().text = string.Format("{0:D1}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
                }
                string s = string.Format("{0:D1}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
            }
            else
            {
                GameController.instance.CheckForMegaBonus();
                CommonElements.FindChild("rightColumn/btn-MegaBonus/timer_bg").gameObject.SetActive(false);
                CommonElements.FindChild("rightColumn/btn-MegaBonus/txt_bonus_timer").gameObject.SetActive(false);
                StopCoroutine("CallInfinteEnergyTimer");
                break;
            }
        }
    }

    /// <summary>
    /// Run after a bonus is claimed. It hides the button once the last stage is done, then has the
    /// energy button re-check for infinite energy, since the claim may have changed it.
    /// </summary>
    public void OnClaimButtonPressed()
    {
        if (PlayerPrefs.GetInt("isDoneRetention3", 0) != 0)
        {
            thisTransform.FindChild("common_elements/rightColumn/btn-MegaBonus").gameObject.SetActive(false);
        }
        CommonElements.FindChild("leftColumn/EnergyRoot").GetComponent<s_EnergyButton>().CheckForInfinteEnergy();
    }

    void OnEnable()
    {
        // The map scroll lives on the ScrollRect of the first child, and it is switched back on
        // each time the screen appears.
        transform.GetChild(0).GetComponent<UnityEngine.UI.ScrollRect>().enabled = true;
        // Marks the layout as changed. CallCheckForMegaBonus clears this flag 0.5 s later.
        AspectSetterEpisode.isChanged = true;
        // The btn-Christmas button is hidden whenever a regional language or in-app localization
        // is active.
        if (Constants.instance.isRegionalLanugageEnabled || InappLocalizeManager.instance.DoSupportInappLocalize())
        {
            Debug.LogError(Constants.instance.isRegionalLanugageEnabled+"  region enabled ");
            Debug.LogError(InappLocalizeManager.instance.DoSupportInappLocalize() + " support enabled");
            CommonElements.FindChild("leftColumn/btn-Christmas").gameObject.SetActive(false);
        }
        else
        {
            CommonElements.FindChild("leftColumn/btn-Christmas").gameObject.SetActive(true);
        }
        CommonElements.gameObject.SetActive(true);
        BottomButtons.gameObject.SetActive(true);

        // The sale button shows only when every condition holds. The device must be online, and
        // the sale counter for the current special category must still be below 1. There must be
        // no regional language or in-app localization, the country must be neither IN nor CN, and
        // the last unlocked level must be at least 20. The same test is repeated in
        // ActiveButtonsOnBackFromSpecialTheme, so the two must change together.
        if (!GameController.instance.isInternetAvailable() || PlayerPrefs.GetInt("ChristmasCookieSale_" + GameDataManager.instance.DefaultSpecialModecategory, 0) >= 1 || Constants.instance.isRegionalLanugageEnabled  || GameController.instance.CountryCode == "IN" || GameController.instance.CountryCode == "CN" || InappLocalizeManager.instance.DoSupportInappLocalize() || GameController.LastUnlockedLevel < 20)
        {
            CommonElements.FindChild("rightColumn/btn-Sale").gameObject.SetActive(false);
        }
        else
        {
            CommonElements.FindChild("rightColumn/btn-Sale").gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetInt("isDoneRetention3", 0) != 0)
        {
            CommonElements.FindChild("rightColumn/btn-MegaBonus").gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ShowChristmasBanner", 0) == -1)
        {
            CommonElements.FindChild("leftColumn/btn-spotad").gameObject.SetActive(false);
        }
        if (GameController.LastUnlockedLevel < 1)
        {
            CommonElements.FindChild("leftColumn/EnergyRoot").gameObject.SetActive(false);
        }
        else
        {
            CommonElements.FindChild("leftColumn/EnergyRoot").gameObject.SetActive(true);
        }
        // Each handler added here is removed in OnDisable, so repeated enable and disable cycles
        // never stack duplicate callbacks. A mouse-button-1 release is routed like a touch-up.
        Gesture.onTouchUpE += OnTouchUpEvent;
        Gesture.onMouse1UpE += OnTouchUpEvent;
        Gesture.onDraggingStartE += OnDragging;
        Gesture.onDraggingE += OnDragging;
        spotAdmanager.OnSpotadStatusChange += spotadStatusChange;
        // Applies the current ad status at once instead of waiting for the next change event.
        spotadStatusChange(spotAdmanager.SpotAdStatus);
        if (Constants.instance.isRegionalLanugageEnabled || (InappLocalizeManager.instance != null && InappLocalizeManager.instance.DoSupportInappLocalize()))
        {
            GameController.instance.changeBG(true);
        }
        else
        {
            GameController.instance.changeBG(false);
        }
        // On the very first showing, the flag is saved and the Facebook-message and shop buttons
        // stay hidden, so they appear from the second showing on. The message button is only
        // switched on when both Facebook constants are true; otherwise it keeps its current state.
        if (PlayerPrefs.GetInt("FirstApplaunchBtn", 0) == 0)
        {
            PlayerPrefs.SetInt("FirstApplaunchBtn", 1);
            CommonElements.FindChild("rightColumn/btn-Fbmsg").gameObject.SetActive(false);
            BottomButtons.FindChild("btn-Shop").gameObject.SetActive(false);
        }
        else
        {
            if (Constants.ISFACEBOOKAVAILABLE && Constants.EnableFacebookFriendList)
            {
                CommonElements.FindChild("rightColumn/btn-Fbmsg").gameObject.SetActive(true);
            }
            BottomButtons.FindChild("btn-Shop").gameObject.SetActive(true);
        }
        if (GameEditor.withCreator)
        {
            // In editor mode the saved speeds are restored. They are parsed with the invariant
            // culture, so "1.0" reads correctly on devices whose locale uses a comma for decimals.
            // A saved value that is not a number throws a FormatException here.
            Constants.GameSpeed = PlayerPrefs.GetString("GameSpeed", "1.0");
            Constants.CandyFallSpeed = PlayerPrefs.GetString("CandyFallSpeed", "0.5");
            Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
        }
        // The episode display runs 0.15 s later and the bonus check 0.5 s later, so the display is
        // placed before any popup can open.
        Invoke("CallOnEPisodeDisplayButtonTap", 0.15f);
        CancelInvoke("CallCheckForMegaBonus");
        Invoke("CallCheckForMegaBonus", 0.5f);
        // The banner opens on its own for ad status 2, or for status 1 when the country code is CA
        // or CAD. It also needs all of these: not shown yet by this component, the show flag set,
        // the ShowChristmasBanner pref at 0, and no episode unlock in progress.
        if ((spotAdmanager.SpotAdStatus == 1 && (GameController.instance.CountryCode == "CA" || GameController.instance.CountryCode == "CAD")) || spotAdmanager.SpotAdStatus == 2)
        {
            if (!OnceSpotbannerShow && ShowSpotBanner && PlayerPrefs.GetInt("ShowChristmasBanner", 0) == 0 && !UnlockEpisod)
            {
                OnceSpotbannerShow = true;
                GameController.instance.PushWindow(GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_Spotbanner", false));
            }
        }
        // Daysleft() of zero or less hides both the super-sale button and the sale badge on the
        // coins button.
        if (GameDataManager.instance.Daysleft() <= 0)
        {
            CommonElements.FindChild("btn-SuperSale").gameObject.SetActive(false);
            CommonElements.FindChild("rightColumn/btn-Coins").FindChild("img-sale").gameObject.SetActive(false);
        }
        else
        {
            CommonElements.FindChild("btn-SuperSale").gameObject.SetActive(true);
            CommonElements.FindChild("rightColumn/btn-Coins").FindChild("img-sale").gameObject.SetActive(true);
        }
        // An offer ID of 0 means no offer is active. The subscription is made before CheckOffers,
        // so any status event that call raises reaches inappOfferStatus.
        int OfferID = InAppoffersManager.instance.IsOfferActive();
        if (OfferID != 0)
        {
            CommonElements.FindChild("rightColumn/btn-specialOffer").gameObject.SetActive(true);
        }
        else
        {
            CommonElements.FindChild("rightColumn/btn-specialOffer").gameObject.SetActive(false);
        }
        InAppoffersManager.InAppOfferStatus += inappOfferStatus;
        InAppoffersManager.instance.CheckOffers(false);
    }

    /// <summary>
    /// Any drag start or update marks the gesture as a drag. The flag is cleared only by
    /// DisableSwipe, which runs 0.5 s after the touch-up that ends the drag.
    /// </summary>
    void OnDragging(DragInfo dragInfo)
    {
        isDragging = true;
    }

    /// <summary>
    /// Repeats the button-visibility part of OnEnable without subscribing to events or scheduling
    /// checks. CallBGContainer calls it when it builds the normal-mode screen.
    /// </summary>
    public void ActiveButtonsOnBackFromSpecialTheme()
    {
        if (!GameController.instance.isInternetAvailable() || PlayerPrefs.GetInt("ChristmasCookieSale_" + GameDataManager.instance.DefaultSpecialModecategory, 0) >= 1 || Constants.instance.isRegionalLanugageEnabled  || GameController.instance.CountryCode == "IN" || GameController.instance.CountryCode == "CN" || InappLocalizeManager.instance.DoSupportInappLocalize() || GameController.LastUnlockedLevel < 20)
        {
            CommonElements.FindChild("rightColumn/btn-Sale").gameObject.SetActive(false);
        }
        else
        {
            CommonElements.FindChild("rightColumn/btn-Sale").gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetInt("isDoneRetention3", 0) != 0)
        {
            CommonElements.FindChild("rightColumn/btn-MegaBonus").gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ShowChristmasBanner", 0) == -1)
        {
            CommonElements.FindChild("leftColumn/btn-spotad").gameObject.SetActive(false);
        }
        spotadStatusChange(spotAdmanager.SpotAdStatus);
        if (PlayerPrefs.GetInt("FirstApplaunchBtn", 0) == 0)
        {
            PlayerPrefs.SetInt("FirstApplaunchBtn", 1);
            CommonElements.FindChild("rightColumn/btn-Fbmsg").gameObject.SetActive(false);
            BottomButtons.FindChild("btn-Shop").gameObject.SetActive(false);
        }
        else
        {
            if (Constants.ISFACEBOOKAVAILABLE && Constants.EnableFacebookFriendList)
            {
                CommonElements.FindChild("rightColumn/btn-Fbmsg").gameObject.SetActive(true);
            }
            BottomButtons.FindChild("btn-Shop").gameObject.SetActive(true);
        }
        if ((spotAdmanager.SpotAdStatus == 1 && (GameController.instance.CountryCode == "CA" || GameController.instance.CountryCode == "CAD")) || spotAdmanager.SpotAdStatus == 2)
        {
            if (!OnceSpotbannerShow && ShowSpotBanner && PlayerPrefs.GetInt("ShowChristmasBanner", 0) == 0 && !UnlockEpisod)
            {
                OnceSpotbannerShow = true;
                GameController.instance.PushWindow(GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_Spotbanner", false));
            }
        }
    }

    /// <summary>
    /// The status value passed in is not read. Visibility depends only on the ShowChristmasBanner
    /// pref: 0 shows the button, and any other value hides it.
    /// </summary>
    void spotadStatusChange(int obj)
    {
        if (PlayerPrefs.GetInt("ShowChristmasBanner", 0) == 0)
        {
            thisTransform.FindChild("common_elements/leftColumn/btn-spotad").gameObject.SetActive(true);
        }
        else
        {
            thisTransform.FindChild("common_elements/leftColumn/btn-spotad").gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// The first argument shows or hides the special-offer button; the offer ID in the second
    /// argument is not read.
    /// </summary>
    void inappOfferStatus(bool arg1, int arg2)
    {
        if (!arg1)
        {
            CommonElements.FindChild("rightColumn/btn-specialOffer").gameObject.SetActive(false);
        }
        else
        {
            CommonElements.FindChild("rightColumn/btn-specialOffer").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the layout-changed flag, then does nothing while a move animation or an episode
    /// unlock is pending. If no window is open, it shows at most one popup. The special-mode popup
    /// appears once per special category and app version, and the sale popup once ever. The sale
    /// flag is saved even when no sale days remain, so a later sale never brings that popup back.
    /// </summary>
    void CallCheckForMegaBonus()
    {
        AspectSetterEpisode.isChanged = false;
        if (!CallObjectMoveAnimation && !UnlockEpisod)
        {
            GameController.instance.CheckForMegaBonus();
            if (GameController.instance.PeekWindow() == null)
            {
                if (Constants.IsSpecialModeEnabled && PlayerPrefs.GetInt("AppUpdated_" + GameDataManager.instance.DefaultSpecialModecategory + "_" + Constants.AppVersion, 0) == 0 && !Constants.instance.isRegionalLanugageEnabled && !InappLocalizeManager.instance.DoSupportInappLocalize())
                {
                    PlayerPrefs.SetInt("AppUpdated_" + GameDataManager.instance.DefaultSpecialModecategory + "_" + Constants.AppVersion, 1);
                    GameObject ChristmasPopup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_Christmaspopup", false);
                    GameController.instance.PushWindow(ChristmasPopup);
                }
                else if (!(Constants.IsSpecialModeEnabled && s_Energy.instance.DayChangeForSale))
                {
                    if (PlayerPrefs.GetInt("AppUpdatedForSale", 0) == 0)
                    {
                        PlayerPrefs.SetInt("AppUpdatedForSale", 1);
                        if (GameDataManager.instance.Daysleft() > 0)
                        {
                            GameObject ChristmasPopup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_Sale", false);
                            GameController.instance.PushWindow(ChristmasPopup);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// While an unlock is pending, the screen jumps to the episode that holds the last unlocked
    /// level. Example: level 31 gives ceil(31 / 15) = 3, and level 30 gives 2. Special mode uses
    /// its own level counter in the same way.
    /// </summary>
    void CallOnEPisodeDisplayButtonTap()
    {
        if (IsSpecialMode)
        {
            if (UnlockEpisod)
            {
                Current_Episodno = Mathf.CeilToInt(float.Parse(GameController.SpecialModeLastUnlockedLevel.ToString()) / 15f);
            }
        }
        else {
            if (UnlockEpisod)
            {
                Current_Episodno = Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15f);

            }
        }

        OnEpisodeDisplayButtonTap(0);
    }

    /// <summary>
    /// The direction argument is not read. BGContainer is looked up again on each call, so later
    /// code uses the component on EpisodeContent even when the inspector held a different one.
    /// </summary>
    public void CallBGContainer(int direction)
    {
        GameController.instance.DisableTouch();
        BGContainer = transform.FindChild("EpisodeContainer/EpisodeContent").GetComponent<s_EpisodeBackGroundUpdator>();
        // Special mode uses the special background when one is assigned, and otherwise loads
        // images into the normal container. It hides the normal-mode side buttons and the slider,
        // and shows the exit button.
        if (IsSpecialMode)
        {
            if (BGContainer_Special != null)
            {
                BGContainer_Special.gameObject.SetActive(true);
                BGContainer_Special.StartCoroutine("SetBGImages");
            }
            else
            {
                BGContainer.StartCoroutine("SetBGImages");
            }
            CommonElements.FindChild("leftColumn/btn-spotad").gameObject.SetActive(false);
            CommonElements.FindChild("leftColumn/btn-Christmas").gameObject.SetActive(false);
            CommonElements.FindChild("rightColumn/btn-MegaBonus").gameObject.SetActive(false);
            CommonElements.FindChild("rightColumn/btn-Fbmsg").gameObject.SetActive(false);
            BottomButtons.FindChild("btn-SpecialExit").gameObject.SetActive(true);
            BottomButtons.FindChild("btn-slider").gameObject.SetActive(false);
        }
        else
        {
            BGContainer.gameObject.SetActive(true);
            BGContainer.StartCoroutine("SetBGImages");
            CommonElements.FindChild("leftColumn/btn-spotad").gameObject.SetActive(true);
            if (Constants.instance.isRegionalLanugageEnabled || InappLocalizeManager.instance.DoSupportInappLocalize())
            {
                CommonElements.FindChild("leftColumn/btn-Christmas").gameObject.SetActive(false);
            }
            else
            {
                CommonElements.FindChild("leftColumn/btn-Christmas").gameObject.SetActive(true);
            }
            CommonElements.FindChild("rightColumn/btn-MegaBonus").gameObject.SetActive(true);
            CommonElements.FindChild("rightColumn/btn-Fbmsg").gameObject.SetActive(true);
            BottomButtons.FindChild("btn-SpecialExit").gameObject.SetActive(false);
            BottomButtons.FindChild("btn-slider").gameObject.SetActive(true);
            ActiveButtonsOnBackFromSpecialTheme();
        }
        GameController.instance.DisableTouchForDelay(1f);
        // When a move animation is pending and no Facebook sync is waiting, the marker is animated
        // by the background script. Otherwise it is placed straight onto the level path below.
        if (CallObjectMoveAnimation && !CallAfterFbSync)
        {
            if (IsSpecialMode)
            {
                BGContainer_Special.MoveObject_SpecialMode(callBoostScreen);
            }
            else
            {
                BGContainer.MoveObject(callBoostScreen);
            }
            callBoostScreen = true;

        }
        else
        {
            if (BGContainer != null && BGContainer.EpisodeContainer != null)
            {
                // Clamps the shared last-unlocked level to TOTAL_LEVELS. The clamped value is
                // written back to GameController, not kept in a local.
                if (GameController.LastUnlockedLevel > Constants.TOTAL_LEVELS)
                {
                    GameController.LastUnlockedLevel = Constants.TOTAL_LEVELS;
                }
                if (!IsSpecialMode)
                {
                    // The marker is placed only when the shown episode is the one that holds the
                    // last unlocked level. For any other episode, only the marker's child offset
                    // and depth are reset.
                    if (Current_Episodno == Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15f))
                    {
                        Transform backGround_continaer = BGContainer.transform.FindChild("Episode-Container-" + Current_Episodno + "/EpisodeContainer");
                        // Looks up the path child "level-N" of the current episode, where N is the
                        // level's slot in that episode. Example: level 31 is in episode 3 and uses
                        // "level-1".
                        BezierSpline levelObject = backGround_continaer.FindChild("levelpath/level-" + getLevelNumber(GameController.LastUnlockedLevel)).GetComponent<BezierSpline>();

                        // If the player is logged in and has an entry in the server friend list
                        // with a loaded photo, that photo becomes the marker's texture. If the
                        // photo is not loaded yet, the placeholder is shown and an s_FBImageUpdate
                        // component is added to fetch it. A player who is not logged in sees the
                        // placeholder.
                        if (FacebookHelper.instance.isUserLoggedIn())
                        {
                            int idx = FacebookHelper.instance.lstServerFriendData.FindIndex(f => f.id == FacebookHelper.instance.MeId);
                            if (idx > -1)
                            {
                                if (FacebookHelper.instance.lstServerFriendData[idx].isImageLoaded)
                                {
                                    BGContainer.ObjectToMove.transform.FindChild("child/loggedout").gameObject.SetActive(false);
                                    BGContainer.ObjectToMove.transform.FindChild("child/FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = FacebookHelper.instance.lstServerFriendData[idx].photoTexture;
                                    if (BGContainer.ObjectToMove.transform.FindChild("child/FBLevelFRImg").GetComponent<s_FBImageUpdate>())
                                    {
                                        BGContainer.ObjectToMove.transform.FindChild("child/FBLevelFRImg").GetComponent<s_FBImageUpdate>().DestoryPhoto();
                                    }
                                }
                                else
                                {
                                    BGContainer.ObjectToMove.transform.FindChild("child/loggedout").gameObject.SetActive(true);
                                    BGContainer.ObjectToMove.transform.FindChild("child/FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id = FacebookHelper.instance.MeId;
                                    BGContainer.ObjectToMove.transform.FindChild("child/FBLevelFRImg").GetComponent<s_FBImageUpdate>().isEpisodeScreen = true;
                                }
                            }
                        }
                        else
                        {
                            BGContainer.ObjectToMove.transform.FindChild("child/loggedout").gameObject.SetActive(true);
                        }
                        // Puts the marker at the start of the level's spline, GetPoint(0), with z
                        // fixed at -60. If that level has no spline, the else branch uses the end
                        // of the previous level's spline, GetPoint(1).
                        if (levelObject != null)
                        {
                            Vector3 reqLevelPos = levelObject.GetPoint(0);
                            reqLevelPos.z = -60f;
                            BGContainer.ObjectToMove.transform.position = reqLevelPos;
                            // Past level 5 the pivot is set from the marker's position and the map
                            // is tweened toward it. Levels 1 to 5 leave the map where it is.
                            if (GameController.LastUnlockedLevel > 5)
                            {
                                BGContainer.SetPivotAndRelativePosition(BGContainer.ObjectToMove.GetComponent<RectTransform>().anchoredPosition);
                            }

                            if (BGContainer.ObjectToMove.transform.GetChild(0).GetComponent<RectTransform>() != null)
                            {
                                BGContainer.ObjectToMove.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(25f, 0f, 0f);
                                Vector3 pos = BGContainer.ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D;
                                pos.z = -6.1f;
                                BGContainer.ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D = pos;
                            }
                            // Activates the current episode container and its neighbours. The
                            // checks keep the neighbours within 1..TotalEpisodes, so episode 1 has
                            // no previous container to enable.
                            BGContainer.transform.FindChild("Episode-Container-" + Current_Episodno).gameObject.SetActive(true);
                            if (Current_Episodno - 1 != 0)
                            {
                                BGContainer.transform.FindChild("Episode-Container-" + (Current_Episodno - 1)).gameObject.SetActive(true);
                            }
                            if (Current_Episodno + 1 <= Constants.TotalEpisodes)
                            {
                                BGContainer.transform.FindChild("Episode-Container-" + (Current_Episodno + 1)).gameObject.SetActive(true);
                            }
                            if (GameController.LastUnlockedLevel > 5)
                            {
                                // Tweens the container's world y from its current value to 0 over
                                // 0.5 s, ignoring time scale. Each frame's value is passed to
                                // OnEpisodeMove on this object.
                                iTween.ValueTo(BGContainer.gameObject, iTween.Hash("from", BGContainer.transform.position.y, "to", 0f, "time", 0.5f, "easetype", "linear", "onupdate", "OnEpisodeMove", "onupdatetarget", gameObject, "ignoretimescale", true));
                            }
                        }
                        else
                        {
                            levelObject = backGround_continaer.FindChild("levelpath/level-" + getLevelNumber(GameController.LastUnlockedLevel - 1)).GetComponent<BezierSpline>();
                            if (levelObject != null)
                            {
                                Vector3 reqLevelPos = levelObject.GetPoint(1);
                                reqLevelPos.z = -60f;
                                BGContainer.ObjectToMove.transform.position = reqLevelPos;

                                if (GameController.LastUnlockedLevel > 5)
                                {
                                    BGContainer.SetPivotAndRelativePosition(BGContainer.ObjectToMove.GetComponent<RectTransform>().anchoredPosition);
                                }
                                if (BGContainer.ObjectToMove.transform.GetChild(0).GetComponent<RectTransform>() != null)
                                {
                                    BGContainer.ObjectToMove.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(25f, 0f, 0f);
                                    Vector3 pos = BGContainer.ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D;
                                    pos.z = -6.1f;
                                    BGContainer.ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D = pos;
                                }
                                BGContainer.transform.FindChild("Episode-Container-" + Current_Episodno).gameObject.SetActive(true);
                                if (Current_Episodno - 1 != 0)
                                {
                                    BGContainer.transform.FindChild("Episode-Container-" + (Current_Episodno - 1)).gameObject.SetActive(true);
                                }
                                if (Current_Episodno + 1 <= Constants.TotalEpisodes)
                                {
                                    BGContainer.transform.FindChild("Episode-Container-" + (Current_Episodno + 1)).gameObject.SetActive(true);
                                }
                                if (GameController.LastUnlockedLevel > 5)
                                {
                                    iTween.ValueTo(BGContainer.gameObject, iTween.Hash("from", BGContainer.transform.position.y, "to", 0f, "time", 0.5f, "easetype", "linear", "onupdate", "OnEpisodeMove", "onupdatetarget", gameObject, "ignoretimescale", true));
                                }
                            }
                        }
                    }
                    else
                    {
                        if (BGContainer.ObjectToMove != null && BGContainer.ObjectToMove.transform.GetChild(0).GetComponent<RectTransform>() != null)
                        {
                            BGContainer.ObjectToMove.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(25f, 0f, 0f);
                            Vector3 pos = BGContainer.ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D;
                            pos.z = -6.1f;
                            BGContainer.ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D = pos;
                        }
                    }
                }
                else
                {
                    // In special mode the episode number follows CurrentSpecialMode. The marker is
                    // placed only when the special unlocked level lies in that mode's range: mode
                    // 1 covers levels 1 to 15.
                    Current_Episodno = CurrentSpecialMode;
                    if (GameController.SpecialModeLastUnlockedLevel<=CurrentSpecialMode*15 && GameController.SpecialModeLastUnlockedLevel> (CurrentSpecialMode-1) * 15)
                    {
                        Transform backGround_continaer = BGContainer_Special.transform.FindChild("EpisodeContainer");
                        // Example: with mode 1, getLevelNumber_SpecialMode returns the level
                        // unchanged, so special level 4 looks up "level-4".
                        BezierSpline levelObject = backGround_continaer.FindChild("levelpath/level-" + getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel)).GetComponent<BezierSpline>();
                       
                        if (FacebookHelper.instance.isUserLoggedIn())
                        {
                            int idx = FacebookHelper.instance.lstServerFriendData.FindIndex(f => f.id == FacebookHelper.instance.MeId);
                            if (idx > -1)
                            {
                                if (FacebookHelper.instance.lstServerFriendData[idx].isImageLoaded)
                                {
                                    BGContainer_Special.ObjectToMove.transform.FindChild("child/loggedout").gameObject.SetActive(false);
                                    BGContainer_Special.ObjectToMove.transform.FindChild("child/FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = FacebookHelper.instance.lstServerFriendData[idx].photoTexture;
                                    if (BGContainer_Special.ObjectToMove.transform.FindChild("child/FBLevelFRImg").GetComponent<s_FBImageUpdate>())
                                    {
                                        BGContainer_Special.ObjectToMove.transform.FindChild("child/FBLevelFRImg").GetComponent<s_FBImageUpdate>().DestoryPhoto();
                                    }
                                }
                                else
                                {
                                    BGContainer_Special.ObjectToMove.transform.FindChild("child/loggedout").gameObject.SetActive(true);
                                    BGContainer_Special.ObjectToMove.transform.FindChild("child/FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id = FacebookHelper.instance.MeId;
                                    BGContainer_Special.ObjectToMove.transform.FindChild("child/FBLevelFRImg").GetComponent<s_FBImageUpdate>().isEpisodeScreen = true;
                                }
                            }
                        }
                        else
                        {
                            BGContainer_Special.ObjectToMove.transform.FindChild("child/loggedout").gameObject.SetActive(true);
                        }
                        
                        if (levelObject != null)
                        {
                            // The special background uses z -2. The local z is then zeroed and the
                            // child is put at local z -0.01.
                            Vector3 reqLevelPos = levelObject.GetPoint(0);
                            reqLevelPos.z = -2f;
                           
                                BGContainer_Special.ObjectToMove.transform.position = reqLevelPos;
                                if (BGContainer_Special.ObjectToMove.transform.GetChild(0) != null)
                                {
                                    BGContainer_Special.ObjectToMove.transform.GetChild(0).transform.localPosition = new Vector3(0, 0, -0.01f);
                                }
                                BGContainer_Special.ObjectToMove.transform.localPosition = new Vector3(BGContainer_Special.ObjectToMove.transform.localPosition.x, BGContainer_Special.ObjectToMove.transform.localPosition.y, 0);
                            
                        }
                        else
                        {
                            levelObject = backGround_continaer.FindChild("levelpath/level-" +getLevelNumber_SpecialMode( GameController.SpecialModeLastUnlockedLevel - 1)).GetComponent<BezierSpline>();
                            if (levelObject != null)
                            {
                                Vector3 reqLevelPos = levelObject.GetPoint(1);
                                reqLevelPos.z = -2f;
                                    BGContainer_Special.ObjectToMove.transform.position = reqLevelPos;
                                    if (BGContainer_Special.ObjectToMove.transform.GetChild(0)!= null)
                                     {
                                        BGContainer_Special.ObjectToMove.transform.GetChild(0).transform.localPosition = new Vector3(0, 0, -0.01f);
                                     }
                                    BGContainer_Special.ObjectToMove.transform.localPosition = new Vector3(BGContainer_Special.ObjectToMove.transform.localPosition.x, BGContainer_Special.ObjectToMove.transform.localPosition.y, 0);
                                
                            }
                        }

                    }

                }
            }
        }
        // The slider is shown only outside special mode. This final step runs on every path
        // through the method.
        if (IsSpecialMode)
        {
            thisTransform.FindChild("BottomButtons").FindChild("btn-slider").gameObject.SetActive(false);
        }
        else
        {
            thisTransform.FindChild("BottomButtons").FindChild("btn-slider").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Applies the tweened y only while the scroll's normalized y is within 0..1 and the anchored y
    /// is at most 250. Outside those bounds it leaves the position alone. Each call restarts a 0.25
    /// s timer, so ChangeStatusForEpisodeHandling runs once, 0.25 s after the last update.
    /// </summary>
    void OnEpisodeMove(float progress)
    {
        AspectSetterEpisode.isChanged = true;
        Vector2 PositionInScrollRect = BGContainer.transform.parent.GetComponent<UnityEngine.UI.ScrollRect>().normalizedPosition;
        Vector3 lPos = BGContainer.transform.position;
        Vector2 LpositionInScrollReact = BGContainer.GetComponent<RectTransform>().anchoredPosition;
        bool DisallowUpdate = true;
        if (PositionInScrollRect.y < 0f || PositionInScrollRect.y > 1f)
        {
            DisallowUpdate = false;
        }
        if (LpositionInScrollReact.y > 250f)
        {
            DisallowUpdate = false;
        }
        if (DisallowUpdate)
        {
            lPos.y = progress;
            BGContainer.transform.position = lPos;
        }
        CancelInvoke("ChangeStatusForEpisodeHandling");
        Invoke("ChangeStatusForEpisodeHandling", 0.25f);
    }

    /// <summary>
    /// Runs once the map has stopped moving. It clears the layout-changed flag and has
    /// AspectSetterEpisode refresh which episodes are visible.
    /// </summary>
    void ChangeStatusForEpisodeHandling()
    {
        AspectSetterEpisode.isChanged = false;
        BGContainer.transform.GetComponent<AspectSetterEpisode>().setEpisodeVisible();
    }

    /// <summary>
    /// Undoes OnEnable. It removes the same subscriptions, reactivates the normal background and
    /// resets the shared flags. It also returns the slider to its closed state: a 130x130
    /// background, the arrow at y -2.25 and the fade sprite fully transparent. OnSliderTap then
    /// treats the slider as closed, since its height is 300 or less.
    /// </summary>
    void OnDisable()
    {
        if (BGContainer_Special != null)
        {
            BGContainer_Special.gameObject.SetActive(false);
        }
        BGContainer.gameObject.SetActive(true);
        CommonElements.gameObject.SetActive(false);
        BottomButtons.gameObject.SetActive(false);
        InAppoffersManager.InAppOfferStatus -= inappOfferStatus;
        ShowSpotBanner = false;
        Gesture.onTouchUpE -= OnTouchUpEvent;
        Gesture.onMouse1UpE -= OnTouchUpEvent;
        Gesture.onDraggingStartE -= OnDragging;
        Gesture.onDraggingE -= OnDragging;
        spotAdmanager.OnSpotadStatusChange -= spotadStatusChange;
        DoLevelAnimation = false;
        CallEpisodeUnlock = false;
        UnlockEpisod = false;
        callBoostScreen = true;
        if (sliderBackGround)
        {
            sliderBackGround.dimensions = new Vector2(130, 130);
        }
        if (SliderObject && SliderObject.parent)
        {
            SliderObject.parent.GetChild(1).GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);
            SliderObject.localPosition = new Vector3(SliderObject.localPosition.x, -2.25f, SliderObject.localPosition.z);
        }
    }

    #region Editor Methods
    /// <summary>
    /// Editor-only IMGUI. The matrix scales a 320x480 layout to the real screen; the rotation angle
    /// is 0, so it has no effect. Constants.toggle switches between the full window and a small
    /// corner button.
    /// </summary>
    void OnGUI()
    {
        if (GameEditor.withCreator)
        {
            GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.AngleAxis(0, new Vector3(1, 1, 1)), new Vector3((Screen.width / 320.0f), (Screen.height / 480.0f), 1));
            if (Constants.toggle)
            {
                windowRect = GUI.Window(0, windowRect, DoMyWindow, "Level Selector");
            }
            else
            {
                if (GUI.Button(new Rect(0, 50, 20, 20), ""))
                {
                    Constants.toggle = !Constants.toggle;
                }
            }
        }

    }
    /// <summary>
    /// Draws the level selector. Pre stops at 1, and Next has no upper limit. The text field takes
    /// up to 3 characters, and int.Parse throws when the field does not hold a number. Play calls
    /// StartGameplay directly, with no energy check. Apply sets the time scale and saves both speed
    /// strings.
    /// </summary>
    void DoMyWindow(int windowID)
    {
        if (GameEditor.withCreator)
        {
            GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.AngleAxis(0, new Vector3(1, 1, 1)), new Vector3((Screen.width / 320.0f), (Screen.height / 480.0f), 1));
            if (GUI.Button(new Rect(130, 5, 20, 20), "X"))
            {
                Constants.toggle = !Constants.toggle;
            }
            if (GUI.Button(new Rect(5, 30, 50, 20), "Pre"))
            {
                int cLevelNo = int.Parse(Constants.LevelNo);
                if (cLevelNo > 1)
                {
                    cLevelNo--;
                }
                Constants.LevelNo = cLevelNo.ToString();
            }
            if (GUI.Button(new Rect(100, 30, 50, 20), "Next"))
            {
                int cLevelNo = int.Parse(Constants.LevelNo);
                cLevelNo++;
                Constants.LevelNo = cLevelNo.ToString();
            }
            Constants.LevelNo = GUI.TextField(new Rect(60, 30, 35, 20), Constants.LevelNo, 3);
            if (GUI.Button(new Rect(5, 55, 70, 20), "Edit"))
            {
                if (GameEditor.withCreator)
                {
                    Application.LoadLevel("GameEditor");
                }
            }
            if (GUI.Button(new Rect(80, 55, 70, 20), "Play"))
            {
                StartCoroutine(StartGameplay(int.Parse(Constants.LevelNo)));
            }
            GUI.Label(new Rect(10, 80, 80, 40), "Game Speed : ");
            Constants.GameSpeed = GUI.TextField(new Rect(100, 80, 50, 20), Constants.GameSpeed);
            GUI.Label(new Rect(10, 100, 80, 40), "Candy Speed : ");
            Constants.CandyFallSpeed = GUI.TextField(new Rect(100, 100, 50, 20), Constants.CandyFallSpeed);
            Constants.loadAlternative = GUI.Toggle(new Rect(5, 125, 145, 20), Constants.loadAlternative, "Alternate");
            if (GUI.Button(new Rect(5, 150, 145, 20), "Apply"))
            {
                Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
                PlayerPrefs.SetString("GameSpeed", Constants.GameSpeed);
                PlayerPrefs.SetString("CandyFallSpeed", Constants.CandyFallSpeed);
            }
        }
    }
    #endregion

    /// <summary>
    /// Clouds is only used through this null check. The direction is stored on the cloud script
    /// before the animator trigger fires.
    /// </summary>
    public void CallCloudAnimation(int Direction)
    {
        if (Clouds != null)
        {
            Clouds.GetComponent<s_cloudEpisode>().Direction = Direction;
            Clouds.GetComponent<Animator>().SetTrigger("CallCloud");
        }
    }

    /// <summary>
    /// After a 1 s delay, both cloud halves slide apart over 0.5 s, to x -15 and x 15. When the
    /// right half finishes, iTween sends OnContainerReplaced to this object by name; the Direction
    /// argument is not used.
    /// </summary>
    void OnCloudAnimationCompletes(int Direction)
    {
        iTween.MoveTo(Clouds.FindChild("Right").gameObject, iTween.Hash("delay", 1.0f, "x", -15, "time", 0.5f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "OnContainerReplaced"));
        iTween.MoveTo(Clouds.FindChild("Left").gameObject, iTween.Hash("delay", 1.0f, "x", 15, "time", 0.5f, "easeType", iTween.EaseType.linear));
    }

    /// <summary>
    /// Recomputes the episode from the last unlocked level and clamps it to 1..TotalEpisodes.
    /// Example: level 0 gives ceil(0) = 0, which is clamped to 1. It then starts EnablePaging and
    /// resets isCloudVisible to 0.
    /// </summary>
    public void OnFbSyncComplete()
    {
        int isCloudVisible = PlayerPrefs.GetInt("isCloudVisible", 0);
        Current_Episodno = Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15f);
        if (Current_Episodno >= Constants.TotalEpisodes)
        {
            Current_Episodno = Constants.TotalEpisodes;
        }
        else if (Current_Episodno <= 1)
        {
            Current_Episodno = 1;
        }
        StartCoroutine(EnablePaging(Current_Episodno));
        PlayerPrefs.SetInt("isCloudVisible", 0);
    }

    /// <summary>
    /// Blocks swiping for 2 s and touch for 1 s. After a Facebook sync it moves to the last
    /// unlocked level's episode, unless btn-Christmas set ClickedChristmasButton; that flag is
    /// cleared here, so it affects only this one call. An episode of 0 is then derived from the
    /// level and clamped. Example: with 20 episodes, 25 becomes 20.
    /// </summary>
    public void OnEpisodeDisplayButtonTap(int Direction = 0)
    {
        canSwipe = false;
        Invoke("EnableCanSwipe", 2f);
        GameController.instance.DisableTouchForDelay(1f);
        if (CallAfterFbSync && !ClickedChristmasButton)
        {
            CallAfterFbSync = false;
            if (!IsSpecialMode)
            {
                Current_Episodno = Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15f);
            }
        }
        ClickedChristmasButton = false;
        if (Current_Episodno == 0)
        {
            Current_Episodno = Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15f);
        }
        if (Current_Episodno >= Constants.TotalEpisodes)
        {
            Current_Episodno = Constants.TotalEpisodes;
        }
        else if (Current_Episodno <= 1)
        {
            Current_Episodno = 1;
        }
        if (Current_Episodno <= Constants.TotalEpisodes)
        {
            // Logs "Episode N" as the analytics screen name once the episode number has been
            // clamped.
            GameController.instance.GoogleAnalyticsLogScreens("Episode " + Current_Episodno);
        }
        CallBGContainer(0);
    }

    /// <summary>
    /// Only waits 0.7 s and has no other effect.
    /// </summary>
    IEnumerator EnablePaging(int pagingToDisplay)
    {
        yield return new WaitForSeconds(0.7f);
    }

    /// <summary>
    /// Sums the "ratings" attribute over the level elements whose id falls in the episode. Episode
    /// 3 starts at (3 - 1) * 15 + 1 = 31 and covers ids 31 to 45. An episode with no matching
    /// levels gives 0. A level with a missing or non-numeric id or ratings throws.
    /// </summary>
    public int GetTotalStarsOfEpisode(int EpisodeNumber)
    {
        int totalStars = 0;
        int StartLevel = (EpisodeNumber - 1) * 15 + 1;
        totalStars = GameDataManager.xdoc_levelData.Descendants("level")
            .Where(x => int.Parse(x.Attribute("id").Value) >= StartLevel && int.Parse(x.Attribute("id").Value) < StartLevel + 15)
            .Select(d => int.Parse(d.Attribute("ratings").Value))
            .Sum();
        return totalStars;
    }

    /// <summary>
    /// The coroutine is started by its string name, so it can also be stopped by that name.
    /// </summary>
    public void CallLastLevelAnimation(Transform LevelObj)
    {
        StartCoroutine("LastLevelAnimation", LevelObj);
    }
   /// <summary>
   /// Gives a level's 1-based slot inside its episode. Examples: 31 - (3 - 1) * 15 = 1, and 45 - (3
   /// - 1) * 15 = 15. Level 0 gives ceil(0) = 0, so 0 - (-1 * 15) = 15.
   /// </summary>
   public static int getLevelNumber(int LevelNumber)
    {
      
        int temp = LevelNumber - ((Mathf.CeilToInt(float.Parse(LevelNumber.ToString()) / 15f) - 1) * 15);
        return temp;
    }
    /// <summary>
    /// Offsets by (CurrentSpecialMode - 1) * 5. Example: mode 2 and level 7 give 7 - 5 = 2, and
    /// mode 1 leaves the level unchanged.
    /// </summary>
    public static int getLevelNumber_SpecialMode(int LevelNumber)
    {
        int temp = LevelNumber -((CurrentSpecialMode -1)* 5);
        return temp;
    }
    /// <summary>
    /// While CallEpisodeUnlock is false, it saves the last unlocked episode at once: normal mode
    /// writes both the pref and the store data, and special mode writes only its own pref. After
    /// 0.4 s, when DoLevelAnimation is set, it saves again, switches the level to its enabled look
    /// and re-enables its collider. It then scales the star to 1 with an easeOutBack overshoot and
    /// calls DestroyParticle when the tween completes.
    /// </summary>
    public   IEnumerator LastLevelAnimation(Transform LevelObj)
    {
       if (CallEpisodeUnlock == false)
        {
            if (!IsSpecialMode)
            {
                PlayerPrefs.SetInt("LastUnlockedEpisod", Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15f));
                WebCallBack.instance.Set_StoreData("LastUnlockedEpisod", PlayerPrefs.GetInt("LastUnlockedEpisod").ToString());
            }
            else
            {
                PlayerPrefs.SetInt("lastUnlockedSpecialEpisode", Mathf.CeilToInt(float.Parse(GameController.SpecialModeLastUnlockedLevel.ToString()) / 15f));
            }
        }
        yield return new WaitForSeconds(0.4f);
        if (DoLevelAnimation == true)
        {

            if (!IsSpecialMode)
            {
                PlayerPrefs.SetInt("LastUnlockedEpisod", Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15f));
                WebCallBack.instance.Set_StoreData("LastUnlockedEpisod", PlayerPrefs.GetInt("LastUnlockedEpisod").ToString());
            }
            else
            {
                PlayerPrefs.SetInt("lastUnlockedSpecialEpisode", Mathf.CeilToInt(float.Parse(GameController.SpecialModeLastUnlockedLevel.ToString()) / 15f));
            }
            LevelObj.FindChild("enable").gameObject.SetActive(true);
            LevelObj.FindChild("disable").gameObject.SetActive(false);
            iTween.ScaleTo(LevelObj.FindChild("enable/Star").gameObject, iTween.Hash("delay", 0.1f, "x", 1, "y", 1, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack, "oncomplete", "DestroyParticle", "oncompletetarget", gameObject, "oncompleteparams", LevelObj));
            LevelObj.GetComponent<Collider2D>().enabled = true;
        }
    }

    private void DestroyParticle(Transform LevelObj)
    {
    }

    /// <summary>
    /// Casts a 2D ray 10 units deep from the UI camera at the release point. Only a touch that was
    /// not a drag counts as a tap. Each button first checks isTouchAvailable and then disables
    /// touch for a short delay, which drops repeated taps. Most actions run after a delay, so the
    /// touch effect plays first. After a drag, DisableSwipe is scheduled so that the next clean
    /// release works as a tap.
    /// </summary>
    void OnTouchUpEvent(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f);
        if (isDragging == false)
        {
            if (hit.collider != null)
            {
                // A level can be tapped when its collider name contains "level-" and its "disable"
                // child is inactive.
                if (hit.collider.name.Contains("level-") && !hit.collider.transform.FindChild("disable").gameObject.activeInHierarchy)
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(0.6f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        StartCoroutine("OnLevelTap", hit.collider.transform);
                    }
                }
                else if (hit.collider.name == "btn-Setting")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(0.6f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        // Settings closes the slider after 0.5 s and opens its popup after
                        // GameController's Invokedelay.
                        Invoke("OnSliderTap", 0.5f);
                        Invoke("OnSettingsClick", GameController.instance.Invokedelay);
                    }
                }
                else if (hit.collider.name == "btn-slider")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(0.6f);
                        // The slider toggles at once, with no touch effect.
                        OnSliderTap();
                    }
                }
                else if (hit.collider.name == "btn-language")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(0.6f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        Invoke("OnSliderTap", 0.5f);
                        Invoke("OnLanguagePressed", 0.5f);
                    }
                }
                else if (hit.collider.name == "btn-Home")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(0.8f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        // Home closes the slider after 0.1 s and runs the close action after 0.7
                        // s, inside the 0.8 s touch block.
                        Invoke("OnSliderTap", 0.1f);
                        Invoke("OnHomeClick", 0.7f);
                    }
                }
                else if (hit.collider.name == "btn-Shop" || hit.collider.name == "btn-Coins")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(0.6f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        // Both shop and coins open the same shop screen. Only LastOpenedScreen
                        // differs, so the screen knows which button opened it.
                        bool FromShopButton = true;
                        if (hit.collider.name == "btn-Coins")
                        {
                            FromShopButton = false;
                        }
                        StartCoroutine(OnShopButtonPressed(FromShopButton));
                    }
                }
                else if (hit.collider.name == "btn-Help")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(1f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        Invoke("OnHelpButtonPressed", 0.5f);
                    }
                }
                else if (hit.collider.name == "btn-MegaBonus")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(0.6f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        Invoke("OnMegaBonusClick", GameController.instance.Invokedelay);
                    }
                }
                else if (hit.collider.name == "btn-Fbmsg")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(0.6f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        Invoke("OnFBMessageClick", GameController.instance.Invokedelay);
                    }
                }
                else if (hit.collider.name == "btn-MoreApps")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(0.6f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        Invoke("OnMoreAppsButtonPressed", GameController.instance.Invokedelay);
                    }
                }
                else if (hit.collider.name == "btn-nextEpisod")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(1.2f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        // The next and previous buttons pass 1 and -1, but
                        // OnEpisodeDisplayButtonTap does not read its direction.
                        OnEpisodeDisplayButtonTap(1);
                    }
                }
                else if (hit.collider.name == "btn-SpecialExit")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(1.2f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        onSpecialModeExit();
                    }
                }
                else if (hit.collider.name == "btn-prevEpisod")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(1.2f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        OnEpisodeDisplayButtonTap(-1);
                    }
                }
                else if (hit.collider.name == "btn-music")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(1.2f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        StartCoroutine(OnMusicClick(hit.transform));
                    }
                }
                else if (hit.collider.name == "btn-sound")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(1.2f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        StartCoroutine(OnSoundClick(hit.transform));
                    }
                }
                else if (hit.collider.name == "btn-Christmas")
                {
                    // btn-Christmas is ignored while already in special mode.
                    if (GameController.instance.isTouchAvailable() && !IsSpecialMode)
                    {
                        GameController.instance.DisableTouchForDelay(1.2f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        Invoke("OnChristmasClick", 0.5f);
                    }
                }
                else if (hit.collider.name == "btn-spotad")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(1.2f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        Invoke("OnspotAdClick", 0.5f);
                    }
                }
                else if (hit.collider.name == "btn-Sale")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(1.2f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        Invoke("OnSaleClick", 0.5f);
                    }
                }
                else if (hit.collider.name == "btn-SuperSale")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(1.2f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        Invoke("OnSaleClick", 0.5f);
                    }
                }
                else if (hit.collider.name == "btn-specialOffer")
                {
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(1.2f);
                        GameController.instance.AddButtonTouchEffect(hit.transform);
                        Invoke("OnSpecialOfferClick", 0.5f);
                    }
                }
            }
        }
        else if (isSwipping || isDragging)
        {
            // After a drag, the drag and swipe flags are cleared 0.5 s later, so taps work again.
            Invoke("DisableSwipe", 0.5f);
        }
    }
    /// <summary>
    /// Destroys the special background. A destroyed Unity object compares equal to null, so later
    /// null checks on BGContainer_Special fail. With IsSpecialMode cleared, CallBGContainer
    /// rebuilds the normal screen, and episode visibility is refreshed 0.3 s later. Here the
    /// background choice looks only at the regional-language flag.
    /// </summary>
    public void onSpecialModeExit()
    {
       
        if (BGContainer_Special != null && BGContainer_Special.gameObject!=null)
        {
            Destroy(BGContainer_Special.gameObject);
        }
        IsSpecialMode = false;

        if (Constants.instance.isRegionalLanugageEnabled)
        {
            GameController.instance.changeBG(true);
        }
        else
        {
            GameController.instance.changeBG(false);
        }
        CallBGContainer(0);
        Invoke("EnableEpisode", 0.3f);

    }

    void EnableEpisode()
    {
        if (BGContainer != null)
        {
            BGContainer.transform.GetComponent<AspectSetterEpisode>().setEpisodeVisible();
        }
    }

    /// <summary>
    /// The banner type is set after the window is pushed. Status 1 picks "ICP" for CA or CAD and
    /// "Christmas" otherwise, and status 2 picks "ICP". Other statuses leave the banner's own
    /// default.
    /// </summary>
    void OnspotAdClick()
    {
        GameObject spotbanner = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_Spotbanner", false);
        GameController.instance.PushWindow(spotbanner);
        if (spotAdmanager.SpotAdStatus == 1)
        {
            if (GameController.instance.CountryCode == "CA" || GameController.instance.CountryCode == "CAD")
            {
                spotbanner.GetComponent<s_SpotBanner>().banner = "ICP";
            }
            else
            {
                spotbanner.GetComponent<s_SpotBanner>().banner = "Christmas";
            }
        }
        else if (spotAdmanager.SpotAdStatus == 2)
        {
            spotbanner.GetComponent<s_SpotBanner>().banner = "ICP";
        }
    }


    void OnSpecialOfferClick()
    {
        GameController.instance.LogFlurryEvent("SpecialOffer_BannerClick", "Place", "Episode");
        GameController.instance.PushWindow(GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_specialoffer", false));
    }


    /// <summary>
    /// Offline taps show the common note message. If this category's sale was already used, the tap
    /// hides the button instead of opening the popup.
    /// </summary>
    void OnSaleClick()
    {
        if (GameController.instance.isInternetAvailable())
        {
            if (PlayerPrefs.GetInt("ChristmasCookieSale_" + GameDataManager.instance.DefaultSpecialModecategory, 0) < 1)
            {
                GameObject spotbanner = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_Sale", false);
                GameController.instance.PushWindow(spotbanner);
            }
            else
            {
                Debug.LogError("inside btn false");
                CommonElements.FindChild("rightColumn/btn-Sale").gameObject.SetActive(false);
            }
        }
        else
        {
            GameController.instance.ShowMessage("txt_note", "common_msg_1", false);
        }
    }
    /// <summary>
    /// Below level 20, the locked popup opens. The first time, the intro popup opens, and its flag
    /// is saved only once the special unlocked level is above 1, so the intro keeps appearing until
    /// the player has gone past special level 1. After that the tap enters special episode 1
    /// directly. ClickedChristmasButton then keeps the next OnEpisodeDisplayButtonTap from
    /// switching back to the sync episode.
    /// </summary>
    public void OnChristmasClick()
    {
        if (GameController.LastUnlockedLevel >= 20)
        {
            if (PlayerPrefs.GetInt("ChristmasPopupShow", 0) == 0)
            {
                if (GameController.SpecialModeLastUnlockedLevel > 1)
                {
                    PlayerPrefs.SetInt("ChristmasPopupShow", 1);
                }
                GameObject ChristmasPopup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_Christmaspopup", false);
                GameController.instance.PushWindow(ChristmasPopup);
            }
            else
            {
                int highestSpecialLevel = Mathf.CeilToInt(float.Parse(GameController.SpecialModeLastUnlockedLevel.ToString()) / 5f);
                CurrentSpecialMode = 1;
               
                    IsSpecialMode = true;
                ClickedChristmasButton = true;
                CallAfterFbSync = false;
                Current_Episodno = 28;
                CallBGContainer(0);
                Debug.LogError("christmas click");
            }
        }
        else
        {
            GameObject ChristmasPopup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_ChristmasLockedpopup", false);
            GameController.instance.PushWindow(ChristmasPopup);
        }
    }
    /// <summary>
    /// Enters special mode the way OnChristmasClick does. It does not reset CurrentSpecialMode or
    /// set ClickedChristmasButton.
    /// </summary>
    public void AfterChristmasPopup()
    {
        
        Current_Episodno = 28;
        IsSpecialMode = true;
        CallBGContainer(0);
    }

    void OnMegaBonusClick()
    {
        GameObject RetentionReward = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_RetentionReward", false);
        GameController.instance.PushWindow(RetentionReward);
    }

    /// <summary>
    /// Run 2 s after OnEpisodeDisplayButtonTap.
    /// </summary>
    private void EnableCanSwipe()
    {
        canSwipe = true;
    }

    private void DisableSwipe()
    {
        isDragging = false;
        isSwipping = false;
    }

    #region Click Events

    private void OnLanguagePressed()
    {
        // Looking up the popup by name keeps a second language popup from opening while one is
        // already in the scene.
        if (GameObject.Find("p_selectlanguage") == null)
        {
            GameController.instance.LogFlurryEvent("Localization", "2_Tap_To_Select_Language_From_Setting_Screen", "1");
            GameObject languagepopup;
            if (Constants.instance.isRegionalLanugageEnabled)
            {
                languagepopup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_selectlanguage_ind", false);
            }
            else
            {
                languagepopup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_selectlanguage", false);
            }
            GameController.instance.PushWindow(languagepopup);
            GameController.instance.DisableTouchForDelay(0.6f);
        }
    }

    /// <summary>
    /// Closes the slider, then adds HelpAll to the object named "Cameras".
    /// </summary>
    private void OnHelpButtonPressed()
    {
        OnSliderTap();
        GameObject _camera = GameObject.Find("Cameras");
        _camera.AddComponent<HelpAll>();
    }

    /// <summary>
    /// Waits 0.5 s, toggles the sound, and logs its new state. UpdateAudioStatus then shows the
    /// button's second child while the sound is off.
    /// </summary>
    private IEnumerator OnSoundClick(Transform btn)
    {
        yield return new WaitForSeconds(0.5f);
        GameController.instance.SwitchSoundStatus();
        if (GameController.instance.isSoundEnabled)
        {
            GameController.instance.LogFlurryEvent("Setting_Screen", "1_Sound", "On");
        }
        else
        {
            GameController.instance.LogFlurryEvent("Setting_Screen", "1_Sound", "Off");
        }
        UpdateAudioStatus(btn);
    }

    private IEnumerator OnMusicClick(Transform btn)
    {
        yield return new WaitForSeconds(0.5f);
        GameController.instance.SwitchMusicStatus();
        if (GameController.instance.isMusicEnabled)
        {
            GameController.instance.LogFlurryEvent("Setting_Screen", "2_Music", "On");
        }
        else
        {
            GameController.instance.LogFlurryEvent("Setting_Screen", "2_Music", "Off");
        }
        UpdateAudioStatus(btn);
    }

    /// <summary>
    /// Child 1 of each audio button is active exactly while that audio is disabled.
    /// </summary>
    private void UpdateAudioStatus(Transform btn)
    {
        if (btn.name == "btn-sound")
        {
            btn.transform.GetChild(1).gameObject.SetActive(((GameController.instance.isSoundEnabled)) ? false : true);
        }
        if (btn.name == "btn-music")
        {
            btn.transform.GetChild(1).gameObject.SetActive((GameController.instance.isMusicEnabled) ? false : true);
        }
    }

    /// <summary>
    /// Plays the tap sound if sound is on, then reads the background's height to tell the slider's
    /// state. At 300 or less it is closed and opens: height 130 to 560, arrow to y 1.55, rotation
    /// -0.6 and fade 0 to 1. Above 300 it is open and closes: height 560 to 130, arrow to y -2.25,
    /// rotation +0.6 and fade 1 to 0. All four tweens run for 0.5 s, and the two rotations cancel
    /// each other out.
    /// </summary>
    private void OnSliderTap()
    {
        if (GameController.instance.isSoundEnabled)
        {
            GetComponent<AudioSource>().Play();
        }
        int _FromY = 130;
        int _ToY = 560;
        float _ArrowToY = 1.55f;
        float _ArrowRotY = -0.6f;
        float _ArrowRot = 0;
        float _Sprite_FromY = 1;
        if (sliderBackGround.dimensions.y > 300)
        {
            _FromY = 560;
            _ToY = 130;
            _ArrowToY = -2.25f;
            _ArrowRot = 1f;
            _Sprite_FromY = 0;
            _ArrowRotY = _ArrowRotY*-1;
        }
        iTween.ValueTo(sliderBackGround.gameObject, iTween.Hash("from", _FromY, "to", _ToY, "time", 0.5f, "easetype", "linear", "onupdate", "OnSliderTapAnimation", "onupdatetarget", gameObject, "ignoretimescale", true));
        iTween.ValueTo(sliderBackGround.gameObject, iTween.Hash("from", _ArrowRot, "to", _Sprite_FromY, "time", 0.5f, "easetype", "linear", "onupdate", "OnFadeAnimation", "onupdatetarget", gameObject, "ignoretimescale", true));
        iTween.MoveTo(SliderObject.gameObject, iTween.Hash("islocal", true, "y", _ArrowToY, "time", 0.5f, "easetype", "linear"));
        iTween.RotateBy(SliderObject.parent.GetChild(0).gameObject, iTween.Hash("islocal", true, "z", _ArrowRotY, "time", 0.5f, "easetype", "linear"));
    }

    

    private void OnFadeAnimation(float value)
    {
        SliderObject.parent.GetChild(1).GetComponent<tk2dSprite>().color = new Color(1, 1, 1, value);
    }

    /// <summary>
    /// The width stays at 123 while the tweened height is applied each frame.
    /// </summary>
    void OnSliderTapAnimation(int value)
    {
        sliderBackGround.dimensions = new Vector2(123, value);
    }

    private void OnSettingsClick()
    {
        string settingsPopup = "Settings";
        settingsPopup = "Settings_google";
        // Always loads the Settings_google prefab and renames the new instance "Settings".
        GameObject popup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/" + settingsPopup + "", false);
        popup.name = "Settings";
        GameController.instance.PushWindow(popup);
    }

    private void OnHomeClick()
    {
        GameController.instance.OnCloseButtonPressed(true);
    }

    private void OnMoreAppsButtonPressed()
    {
        GameController.instance.OpenMoreApplicationsPage();
    }

    /// <summary>
    /// Reads the level number from the tapped object's label: TextMesh in special mode, UI Text
    /// otherwise. int.Parse throws on a label that is not a number. After 0.5 s, a locked level
    /// only blocks touch again. Energy is checked only without infinite energy and for levels of 1
    /// or more. Example: energy 0 with a slot cost of 1 opens the no-life popup.
    /// </summary>
    private IEnumerator OnLevelTap(Transform tapped_level)
    {
        int levelNo = 0;
        if (IsSpecialMode)
        {
            levelNo = int.Parse(tapped_level.FindChild("txt-levelNo").GetComponent<TextMesh>().text);
        }
        else
        {
            levelNo = int.Parse(tapped_level.FindChild("txt-levelNo").GetComponent<UnityEngine.UI.Text>().text);
        }

        yield return new WaitForSeconds(0.5f);
        int CurrentUnlockedLevel = GameController.LastUnlockedLevel;
        if (IsSpecialMode)
        {
            CurrentUnlockedLevel = GameController.SpecialModeLastUnlockedLevel;
        }
        if (levelNo <= CurrentUnlockedLevel)
        {
            if (GameController.instance.CheckForInfiniteEnergy() == false && levelNo >= 1)
            {
                if (s_Energy.Energy >= s_Energy.EnergyDecuctionSlot)
                {
                    StartCoroutine("StartGameplay", levelNo);
                }
                else
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    CallNoEnergyPopup();
                }
            }
            else
            {
                StartCoroutine("StartGameplay", levelNo);
            }
        }
        else
        {
            GameController.instance.DisableTouchForDelay(0.6f);
        }
    }
    private void CallNoEnergyPopup()
    {
        GameObject popup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_NoLifeLeft", false);
        GameController.instance.PushWindow(popup);
        popup = null;
    }

    /// <summary>
    /// Waits 0.5 s so the touch effect can play, then spawns the shop and sets its entry tab before
    /// pushing it onto the window stack.
    /// </summary>
    private IEnumerator OnShopButtonPressed(bool FromShopButton = true)
    {
        yield return new WaitForSeconds(0.5f);
        GameObject shopScreen = null;
        shopScreen = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/ShopScreen", false);
        if (FromShopButton)
        {
            shopScreen.GetComponent<s_ShopScreen>().LastOpenedScreen = "shopButtonClick";
        }
        else
        {
            shopScreen.GetComponent<s_ShopScreen>().LastOpenedScreen = "coinTabClick";
        }
        GameController.instance.PushWindow(shopScreen);
    }

    /// <summary>
    /// Offline taps show the common note. Online, a logged-in player gets the message box and
    /// anyone else the login popup.
    /// </summary>
    private void OnFBMessageClick()
    {
        if (GameController.instance.isInternetAvailable())
        {
            if (FacebookHelper.instance.isUserLoggedIn())
            {
                GameObject FBMsgBox = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBMessageBox", false);
                GameController.instance.PushWindow(FBMsgBox);
            }
            else
            {
                GameObject FBLogInBox = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FB_Login", false);
                GameController.instance.PushWindow(FBLogInBox);
            }
        }
        else
        {
            GameController.instance.ShowMessage("txt_note", "common_msg_1", false);
        }
    }

    /// <summary>
    /// Stores the chosen level in Constants. In special mode it is also saved as the current
    /// special level. The code then pushes the loading indicator with a 0.1 s delay and asks Unity
    /// to unload unused assets.
    /// </summary>
    private IEnumerator StartGameplay(int levelNo)
    {
        GameController.instance.DisableTouchForDelay(0.6f);
        if (IsSpecialMode)
        {
            Constants.CurrentSpecialLevelNo = levelNo.ToString();
            Constants.LevelNo = levelNo.ToString();
        }
        else {
            Constants.LevelNo = levelNo.ToString();
        }
        GameObject loading = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingTips/Loading_indicator", false);
        loading.GetComponent<LoadingIndicator>().LoadingDelay = 0.1f;
        GameController.instance.PushWindow(loading);
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(0);
    }
    #endregion
}
