/*
 * Keeps one persistent game object that drives social login, friend loading, leaderboard scores
 * and in-game gift requests on top of an FBManager wrapper. Awake creates the wrappers and starts
 * initialization. A successful login runs PermissionHandler and then MeHandler, which stores the
 * player id and half a second later calls Fatch_FBData to load friends, invitable friends and
 * pending requests. Friend data lands in lstServerFriendData, whose list positions are stored as
 * serverIndex in per-level score rows, and picture and score downloads fill those entries in
 * later. Screens learn of progress through the static events, and gift cooldowns compare stored
 * timestamps with the shared currentFbTimestamp, so CurrentTimeStep must run before they are
 * evaluated.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FacebookHelper : MonoBehaviour
{

    #region Val

    /// <summary>
    /// Singleton set by the first Awake. Nested types such as FbAppRequestData and
    /// ServerFriendsData reach the manager and MeId through it, so it must exist before they are
    /// used.
    /// </summary>
    public static FacebookHelper instance;
    public FBManager facebookInstance;
    public TWManager twitterInstance;

    /// <summary>
    /// Current player's id. Before login it is empty or holds the saved server user id, where
    /// "1111111" is the default PlayerPrefs returns when no ServerUserId has been saved; all friend
    /// lookups by MeId match this exact value.
    /// </summary>
    public string MeId = string.Empty;
    public string MeName = string.Empty;

    public int MeLastLevel;
    /// <summary>
    /// When true, FriendsHandler skips the first score fetch after the friend list loads.
    /// </summary>
    public bool isLoginGameplay;

    /// <summary>
    /// Raised when a login ends in MeHandler, when Login_Callback reports a failure, and after
    /// Logout, so UI can refresh the connect state.
    /// </summary>
    public static event Action OnFBLoginResponse;
    /// <summary>
    /// Raised after app requests are processed when no completion handler is waiting, and whenever
    /// AppRequestClose runs.
    /// </summary>
    public static event Action OnCheckAppRequest;
    /// <summary>
    /// Carries the uid whose friend or invite picture just finished downloading, so a list can swap
    /// in that one image.
    /// </summary>
    public static event Action<string> OnUserInviteImages;
    /// <summary>
    /// Raised when a friend score fetch completes, or when GetFriendsSingleLevelData decides there
    /// is nothing to fetch.
    /// </summary>
    public static event Action OnServerFatchResponse;
    public static event Action OnFBDisplayScreen;

    [HideInInspector]
    private bool isAllRecordFatch = false;

    /// <summary>
    /// Cleared by Fatch_All_Level_Score so that the callback of its own request does not raise
    /// OnServerFatchResponse; the callback sets it back to true.
    /// </summary>
    private bool isSendResponse = true;
    public bool isTwitterAvaiable = true;

    public string FBPost_Image_Path = "https://assets.example/serverdata/balloonparadise/fbpost/";
    public string FBBanner_Image_Path = "https://assets.example/serverdata/balloonparadise/Images/fb_user/";

    /// <summary>
    /// Request guard: -1 means no level score request is outstanding and 1 means one is in flight,
    /// so GetFriendsSingleLevelData starts at most one request at a time.
    /// </summary>
    private int CurrentRetrievingLevelNo = -1;

    /// <summary>
    /// Cooldown length in seconds, 86400 being one day. A request type becomes available again once
    /// the current timestamp exceeds the stored one by more than this.
    /// </summary>
    private static double hours = 86400d;

    /// <summary>
    /// Android JNI handles created in MeHandler to pass the player id and name to a native plugin.
    /// </summary>
    private static AndroidJavaClass plugin;
    private static AndroidJavaClass unityPlayer;
    private static AndroidJavaObject activity;
	#endregion Val
    #region serverFriendsData

    /// <summary>
    /// Download queue of picture URLs for invitable friends. Logout sets it to null, which
    /// fetchInviteImageAtUrl checks so it can stop early.
    /// </summary>
    private List<ImageUrlDownload> lstInviteFriendImage;

    /// <summary>
    /// Download queue of profile picture URLs for friends who play; fetchServerImageAtUrl empties
    /// it after each pass.
    /// </summary>
    public List<ImageUrlDownload> lstServerFriendImage;   //user pic 
    /// <summary>
    /// Ids sent with every level score request, including MeId, which FriendsHandler appends when
    /// it is missing.
    /// </summary>
    private List<string> lstServerAllFriendId;    // add uid here to fetch score

    /// <summary>
    /// Known players, including the current player. Each entry's position in this list is what
    /// PlayingFriendsLevelData.serverIndex refers to, so removing or reordering entries breaks
    /// those indexes.
    /// </summary>
    public List<FacebookHelper.ServerFriendsData> lstServerFriendData = new List<FacebookHelper.ServerFriendsData>();

    /// <summary>
    /// One row per player and level with the best known score, built from server replies and from
    /// Check_Level_User_Score.
    /// </summary>
    public List<FacebookHelper.PlayingFriendsLevelData> lstPlayingFriendLevelData = new List<FacebookHelper.PlayingFriendsLevelData>();

    /// <summary>
    /// Per-player state for the friend list: profile picture, last unlocked level and four gift
    /// flags, each true when the matching request type is off cooldown.
    /// </summary>
    public class ServerFriendsData
    {
        public string id;
        public string name;
        public Texture2D photoTexture;
        public Sprite SpritePhoto;
        public bool isImageLoaded;
        public int LastUnlockLevel;
        public bool canSendLife;
        public bool canAskForLife;
        public bool canSendMove;
        public bool canAskMove;

        /// <summary>
        /// Scratch value reused for each of the four timestamp lookups in the two-argument
        /// constructor.
        /// </summary>
        double storeTimeStamp;
        /// <summary>
        /// Builds an entry from server score data; no cooldown is checked here, so the four gift
        /// flags stay false.
        /// </summary>
        public ServerFriendsData(string _id, string _name, int _Lastunlockedlevel)
        {
            id = _id;
            name = _name;
            LastUnlockLevel = _Lastunlockedlevel;
        }
        /// <summary>
        /// Builds an entry and derives its gift flags from stored request times. currentFbTimestamp
        /// must be set by CurrentTimeStep first: while it is still 0, every difference is negative
        /// for non-negative stored times and all flags stay false. Example: a stored send_life time
        /// of 1000 and a current time of 87401 give 87401 - 87400 = 1, so canSendLife becomes true.
        /// </summary>
        public ServerFriendsData(string _id, string _name)
        {
            id = _id;
            name = _name;
            string meid = FacebookHelper.instance.MeId;
            // When no server user id has been saved, timestamps are looked up under the default id
            // "1111111" instead of MeId, matching what was stored before login.
            if (PlayerPrefs.GetString("ServerUserId", "1111111") == "1111111")
            {
                meid = "1111111";
            }
            // The player's own entry skips the checks and keeps all four flags false.
            if (meid != id)
            {
                storeTimeStamp = GameDataManager.instance.Get_RequestTimeStamp(meid, id, "send_life");

                if (currentFbTimestamp - (storeTimeStamp + hours) > 0)
                {
                    canSendLife = true;
                }
                else
                {
                    canSendLife = false;
                }

                storeTimeStamp = GameDataManager.instance.Get_RequestTimeStamp(meid, id, "ask_life");
                if (currentFbTimestamp - (storeTimeStamp + hours) > 0)
                {
                    canAskForLife = true;
                }
                else
                {
                    canAskForLife = false;
                }

                storeTimeStamp = GameDataManager.instance.Get_RequestTimeStamp(meid, id, "send_move");
                if (currentFbTimestamp - (storeTimeStamp + hours) > 0)
                {
                    canSendMove = true;
                }
                else
                {
                    canSendMove = false;
                }
                storeTimeStamp = GameDataManager.instance.Get_RequestTimeStamp(meid, id, "ask_move");
                if (currentFbTimestamp - (storeTimeStamp + hours) > 0)
                {
                    canAskMove = true;
                }
                else
                {
                    canAskMove = false;
                }
            }
        }
    }

    /// <summary>
    /// Pairs a user id with the picture URL to download for it.
    /// </summary>
    public class ImageUrlDownload
    {
        public string uid;
        public string userUrl;
        public ImageUrlDownload(string _uid, string _userUrl)
        {
            uid = _uid;
            userUrl = _userUrl;
        }
    }

    /// <summary>
    /// Score row. serverIndex is the player's position in lstServerFriendData when the row was
    /// made, and it is -1 when the player was not in that list.
    /// </summary>
    public class PlayingFriendsLevelData
    {
        public string id;
        public int serverIndex;
        public int level;
        public int score;
        public PlayingFriendsLevelData(string _id, int _ServerIndex, int _Level, int _Score)
        {
            id = _id;
            serverIndex = _ServerIndex;
            level = _Level;
            score = _Score;
        }
    }

    #endregion

    #region InviteFriendData
    /// <summary>
    /// Invitable friend shown in the invite list; its picture is filled in by
    /// fetchInviteImageAtUrl.
    /// </summary>
    public class InviteFriendsData
    {
        public string id;
        public string name;
        public Texture2D photoTexture;
        public bool isImageLoaded = false;
        public InviteFriendsData(string _id, string _name)
        {
            id = _id;
            name = _name;
        }
    }
    #endregion

    #region FBAppRequestData

    /// <summary>
    /// One pending app request after parsing. data and requestType hold the same type string, and
    /// DataValue holds the part after the bar.
    /// </summary>
    public class FbAppRequestData
    {
        public string request_id = string.Empty;
        public string sender_uid = string.Empty;
        public string data = string.Empty;
        public string SenderName = string.Empty;
        public string message = string.Empty;
        public string createdTime = string.Empty;
        public string requestType = string.Empty;
        public string DataValue = string.Empty;

        /// <summary>
        /// Fills every field at once. AppReqHandler calls it only for recognized types, so an
        /// object that was never set keeps an empty request_id.
        /// </summary>
        public void set(string reqId, string sUid, string Data, string senderName, string msg, string time, string type, string dataValue)
        {
            request_id = reqId;
            sender_uid = sUid;
            data = Data;
            SenderName = senderName;
            message = msg;
            createdTime = time;
            requestType = type;
            DataValue = dataValue;
        }

        /// <summary>
        /// Deletes this request on the server through the singleton's FBManager.
        /// </summary>
        public void deleteRequest()
        {
            instance.facebookInstance.DeleteRequests(request_id);
        }
    }

    public List<FacebookHelper.FbAppRequestData> lstappRequestsData = new List<FacebookHelper.FbAppRequestData>();

    #endregion
    #region FacebookClass

    /// <summary>
    /// Type of the last request sent, kept so SentRequest_Callback knows which cooldown to start.
    /// </summary>
    private string appRequestType;

    /// <summary>
    /// True while a GetAppRequests call is outstanding; AppReqHandler resets it.
    /// </summary>
    private bool isAppRequestCompleted;
    /// <summary>
    /// Completion handlers are held until the matching asynchronous reply arrives. Each reply
    /// handler reads its field at that moment, so a newer call replaces an older caller's handler.
    /// </summary>
    private System.Action<bool> loginCallbackInstance;
    private System.Action<bool> checkAppRequestCallback;
    private System.Action<bool> appRequestsCallback;

    private System.Action<bool> PostDialogCallback;

    /// <summary>
    /// Timestamp in seconds set by CurrentTimeStep and shared by all cooldown checks, including
    /// those in the ServerFriendsData constructors.
    /// </summary>
    private static double currentFbTimestamp = 0;


    /// <summary>
    /// Keeps the first instance alive across scene loads and starts SDK setup only for it; any
    /// later copy destroys its own game object.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            initFacebook();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Unregisters the Twitter wrapper's delegates and drops both wrapper references; only
    /// initFacebook, called from Awake, creates them.
    /// </summary>
    private void OnDisable()
    {
        if (twitterInstance != null)
        {
            twitterInstance.UnregisterDelegates();
            twitterInstance = null;
        }


        if (facebookInstance != null)
        {
            facebookInstance = null;
        }
    }

    /// <summary>
    /// Resets the first-fetch and invite-list display flags each time the component is enabled, and
    /// adds the connect screen component that Login and Login_Callback later get with GetComponent.
    /// </summary>
    void OnEnable()
    {
        PlayerPrefs.SetInt("isFetchFirstTime", 0);
        PlayerPrefs.SetInt("InviteDispalyList", 0);
        PlayerPrefs.SetInt("InviteDispalySocialList", 0);
        gameObject.AddComponent<s_FBConnectScreen>();
    }

    /// <summary>
    /// Creates the singleton. Constructing the game object with this component runs Awake; the
    /// object is then parented beside GameController and given FB_LevelsUpdateManager, whose
    /// instance the login flow uses.
    /// </summary>
    public static void init()
    {
        var singletonGameObject = new GameObject("FBSocialController", typeof(FacebookHelper));
        singletonGameObject.transform.parent = GameController.instance.transform.parent;
        singletonGameObject.AddComponent<FB_LevelsUpdateManager>();
    }

    /// <summary>
    /// Counts carrier data and local network reachability as online; any other state is offline.
    /// </summary>
    public bool isInternetAvailable()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
            Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        return false;
    }



    //FrontEnd

    void initFacebook()
    {
        // A new FBManager is initialized only when the SDK is not ready yet; otherwise
        // OnInitComplete runs at once with the current login state.
        facebookInstance = new FBManager();
        if (!FB.IsInitialized)
        {
            facebookInstance.Init(OnInitComplete);
        }
        else
        {
            OnInitComplete(FB.IsLoggedIn);
        }

		twitterInstance = new TWManager();
        // Offline start: the saved server id becomes MeId and player data loads from local
        // storage, since OnInitComplete does nothing without a connection.
        if (!isInternetAvailable())
        {
            MeId = PlayerPrefs.GetString("ServerUserId", "1111111");
            ServerDataManager.instance.GetUserDataFromLocal();

        }
    }

    bool isAppLunchDone = false;
    bool isCheckFirstTime = false;
    /// <summary>
    /// Handles SDK readiness. When the SDK reports no login but PlayerPrefs says the player was
    /// logged in, it waits one second and checks once more through CheckAfterSomeTime; on that
    /// second call isCheckFirstTime is already set, so it goes on. Otherwise it restores MeId,
    /// starts the permission chain when logged in, and loads local player data.
    /// </summary>
    void OnInitComplete(bool isLoggedIn)
    {
        isAppLunchDone = true;
        if (isInternetAvailable())
        {
            if (!isLoggedIn && !isCheckFirstTime && PlayerPrefs.GetInt("isUserLoggedin", 0) == 1)
            {
                isCheckFirstTime = true;
                Invoke("CheckAfterSomeTime", 1);                          // RecallCheckTime to cather initialize with user login
            }
            else
            {

                showLog(" ::: OnInitComplete ::" + isLoggedIn);
                MeId = PlayerPrefs.GetString("ServerUserId", "1111111");

                if (isLoggedIn == true)
                {
                    showLog(" ::: OnInitComplete :: PermissionHandler");
                    // isLevelsUpdateManager makes the loading indicator show only once until
                    // User_Account_Change clears it; the 0.1 second delay goes through
                    // Call_LoadingIndicator.
                    if (!isLevelsUpdateManager)
                    {
                        isLevelsUpdateManager = true;
                        Invoke("Call_LoadingIndicator", 0.1F);
                    }
                    facebookInstance.CheckPermission(PermissionHandler);
                }
                ServerDataManager.instance.GetUserDataFromLocal();
            }
        }
    }

    void OnApplicationPause(bool pause)
    {
        // On resume after launch, reports app activation, first initializing the SDK when it is
        // not ready.
        if (pause == false && isAppLunchDone)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(delegate ()
                {
                    FB.ActivateApp();
                });
            }
        }
    }

    void CheckAfterSomeTime()
    {
        OnInitComplete(FB.IsLoggedIn);
    }

    void Call_LoadingIndicator()
    {
        FB_LevelsUpdateManager.instance.EnableWifiLoadingIndicator();
    }

    //Public FUnctions

    public bool isUserLoggedIn()
    {
        // Reports false while offline even when a session exists, so every online action gated on
        // this is skipped without a connection.
        if (isInternetAvailable() && facebookInstance != null)
        {
            return facebookInstance.IsUserLogedIn();
        }
        else
        {
            return false;
        }
    }

    public void AddFriendData()
    {
    }

    /// <summary>
    /// Reply to Login. On success it marks the player logged in and starts the permission check
    /// only if this login has not reached it yet; the login callback then fires from MeHandler. On
    /// failure it raises OnFBLoginResponse and passes false at once. Both paths re-enable touch and
    /// show the login status dialog.
    /// </summary>
    public void Login_Callback(bool isUserLogedIn, int ErrorCode)
    {
        GameController.instance.EnableTouch();
        if (isUserLogedIn)
        {
            PlayerPrefs.SetInt("isUserLoggedin", 1);
            if (PlayerPrefs.GetInt("IsMeHandlerCalled", 0) == 0)
            {
                facebookInstance.CheckPermission(PermissionHandler);
            }
            // Set right after the check, so repeated success replies for the same login do not
            // start a second permission chain.
            PlayerPrefs.SetInt("IsMeHandlerCalled", 1);
            PlayerPrefs.Save();
        }
        else
        {
            if (OnFBLoginResponse != null)
            {
                OnFBLoginResponse();
            }
            if (loginCallbackInstance != null)
            {
                loginCallbackInstance(false);
            }
        }

        StartCoroutine(GetComponent<s_FBConnectScreen>().LoginStatusDialogue(isUserLogedIn, ErrorCode));

    }

    /// <summary>
    /// Starts a login: stores the caller's handler, clears the flag that Login_Callback checks,
    /// shows the connecting dialog and blocks touch until the reply arrives.
    /// </summary>
    public void Login(Action<bool> isLoggedIn)
    {
        loginCallbackInstance = isLoggedIn;
        PlayerPrefs.SetInt("IsMeHandlerCalled", 0);
        GetComponent<s_FBConnectScreen>().ConnectingDialogue();
        GameController.instance.DisableTouch();
        facebookInstance.LogIn(Login_Callback);
    }

    #region Facebook_Dialog_Calling




    public void FacebookDialogCalled()
    {
        if (OnFBDisplayScreen != null)
        {
            OnFBDisplayScreen();
        }
    }

    #endregion

    public void CurrentTimeStep()
    {
        // Refreshes currentFbTimestamp from the local clock.
        currentFbTimestamp = DateTimeToUnixTimestamp(DateTime.Now);
    }

    /// <summary>
    /// Returns the seconds between dateTime and the epoch. The epoch is converted to local time, so
    /// subtracting it from a local time such as DateTime.Now gives about the same count as a
    /// UTC-based one.
    /// </summary>
    public static double DateTimeToUnixTimestamp(DateTime dateTime)
    {
        return (dateTime - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds;
    }

    /// <summary>
    /// Converts seconds past the epoch to local time. 0 is handled separately and returns the
    /// current time rather than the epoch.
    /// </summary>
    public DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
        DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        if (unixTimeStamp == 0)
        {
            dtDateTime = DateTime.Now;
            return dtDateTime;
        }
        // Unix timestamp is seconds past epoch
        dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
        return dtDateTime;
    }

    /// <summary>
    /// Acts only while logged in. It clears the stored login, the SDK session and all cached
    /// friend, score and request lists, then drops the invite queue so that a running invite
    /// download stops, and notifies listeners.
    /// </summary>
    public void Logout()
    {
        if (isUserLoggedIn())
        {
            PlayerPrefs.SetInt("isUserLoggedin", 0);
            facebookInstance.Logout();
            facebookInstance.isActiveAppDone = false;
            User_Account_Change();
            PlayerPrefs.SetString("FBLoginId", string.Empty);
            if (lstInviteFriendImage != null)
            {
                lstInviteFriendImage.Clear();
                lstInviteFriendImage = null;
            }

            if (OnFBLoginResponse != null)
            {
                OnFBLoginResponse();
            }
        }
    }


    #region Facebook_information
    /// <summary>
    /// Continues the login chain. A successful check clears the retry count and requests the
    /// player's own profile, which leads to MeHandler. A failed check is retried while
    /// checkpermissionCount is below 4, so counts 0 to 3 give four retries after the first attempt;
    /// after that nothing more runs and no login callback is made.
    /// </summary>
    private void PermissionHandler(bool result)
    {
        if (result)
        {
            if (isGameStartCalled && !facebookInstance.haveReadFriendPermission)
            {
                isFriendListPermission = facebookInstance.haveReadFriendPermission;
            }
            checkpermissionCount = 0;
            isGameStartCalled = false;
            facebookInstance.Me(MeHandler);
        }
        else
        {
            if (checkpermissionCount < 4)
            {
                checkpermissionCount++;
                facebookInstance.CheckPermission(PermissionHandler);
            }
        }
    }

    private bool isGameStartCalled;
    private bool isFriendListPermission;
    private int checkpermissionCount = 0; // avoid to continuous call when facebook server not responding


    /// <summary>
    /// Finishes login with the player's profile and picks one of three cases from the saved
    /// ServerUserId. The default "1111111" means a first login, so placeholder data moves to the
    /// new id. A different id means an account switch, so all cached lists are cleared and the
    /// player is added again. The same id changes nothing. It then saves the id, loads level data,
    /// tells FB_LevelsUpdateManager whether the user changed, and schedules Fatch_FBData half a
    /// second later, so the listeners notified at the end run before friend data starts loading.
    /// </summary>
    private void MeHandler(MeClass meClassInstance)
    {
        bool isMeFind = false;
        if (meClassInstance != null)
        {
            MeId = meClassInstance.me;
            MeName = meClassInstance.name;
            bool isNewUser = false;
            bool DiffID = false;

            if (PlayerPrefs.GetString("ServerUserId", "1111111") == "1111111")
            {
                ServerDataManager.instance.Update_ServerUserId(MeId, MeName);
                Update_PlayingFriendList();
                isNewUser = true;
            }
            else if (MeId != PlayerPrefs.GetString("ServerUserId", "1111111"))
            {
                User_Account_Change();
                ServerDataManager.instance.Check_ServerUserId(MeId, MeName);
                lstServerFriendData.Add(new ServerFriendsData(MeId, MeName));
                ServerDataManager.instance.Update_ServerUserId(MeId, MeName);
                Update_PlayingFriendList();
                isNewUser = true; DiffID = true;
            }
            PlayerPrefs.SetString("FBLoginId", MeId);
            PlayerPrefs.SetString("ServerUserId", MeId);
            showLog("User MeId is :: " + MeId + " :: " + MeName);

            ServerDataManager.instance.GetUserAllLevelData(MeId);
            if (!isLevelsUpdateManager)
            {
                isLevelsUpdateManager = true;
                FB_LevelsUpdateManager.instance.EnableWifiLoadingIndicator();
            }
            FB_LevelsUpdateManager.instance.isUserChange = isNewUser;
            FB_LevelsUpdateManager.instance.Check_UserIdDifferent(DiffID);

            PlayerPrefs.SetInt("FBFirstLogin", 1);
            PlayerPrefs.Save();
            GameDataManager.instance.setGameDataField("FBFirstLogin", "1");

            // The Android plugin receives the id and name only when they differ from the id last
            // sent, which is kept in PlayerPrefs.
            if (MeId != null && MeName != null && PlayerPrefs.GetString("ParseUserId", "1111111") != MeId)
            {
                plugin = new AndroidJavaClass("com.lannolin.parsepushnotification.ParsePushNotification");
                unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                plugin.CallStatic("UpdateUserData", MeId, MeName);
                PlayerPrefs.SetString("ParseUserId", MeId);
            }


            this.Invoke("Fatch_FBData", 0.5f);

            if (OnFBLoginResponse != null)
            {
                OnFBLoginResponse();
            }
            if (loginCallbackInstance != null)
            {
                loginCallbackInstance(true);
            }

        }
        else
        {
            if (OnFBLoginResponse != null)
            {
                OnFBLoginResponse();
            }
            if (loginCallbackInstance != null)
            {
                loginCallbackInstance(false);
            }
        }
    }

    /// <summary>
    /// Resets everything tied to the current player. It stops the friend picture coroutine by name,
    /// clears the display flags, the fetched level numbers and all friend, image, request and score
    /// lists, and reopens the loading-indicator and score-request guards. Lists are cleared rather
    /// than replaced, so other holders of the same list objects see them empty.
    /// </summary>
    public void User_Account_Change()
    {
        showLog("lstPlayingFriendLevelData Cleared :: ");
        StopCoroutine("fetchServerImageAtUrl");
        PlayerPrefs.SetInt("InviteDispalyList", 0);
        PlayerPrefs.SetInt("InviteDispalySocialList", 0);
        checkpermissionCount = 0;
        if (ServerDataManager.instance.lstFetchedLevelNo != null)
        {
            ServerDataManager.instance.lstFetchedLevelNo.Clear();
        }
        if (lstInviteFriendImage != null)
        {
            lstInviteFriendImage.Clear();
        }
        if (lstServerAllFriendId != null)
        {
            lstServerAllFriendId.Clear();
        }
        if (lstServerFriendData != null)
        {
            lstServerFriendData.Clear();
        }
        if (lstServerFriendImage != null)
        {
            lstServerFriendImage.Clear();
        }
        if (lstappRequestsData != null)
        {
            lstappRequestsData.Clear();
        }
        if (lstInviteFriendData != null)
        {
            lstInviteFriendData.Clear();
        }
        if (lstPlayingFriendLevelData != null)
        {
            lstPlayingFriendLevelData.Clear();
        }
        isLevelsUpdateManager = false;
        CurrentRetrievingLevelNo = -1;
    }

    /// <summary>
    /// Moves offline progress stored under the placeholder id "1111111" onto MeId. If MeId already
    /// has an entry, each of its score rows takes the higher placeholder score for the same level,
    /// and that placeholder row is then removed; for example, a placeholder 900 against 700 leaves
    /// one row with 900. Without an entry for MeId, the placeholder entry is renamed and its rows
    /// relabelled, which keeps their serverIndex valid.
    /// </summary>
    public void Update_PlayingFriendList()
    {
        int ServerIndex = lstServerFriendData.FindIndex(f => f.id == MeId);
        if (ServerIndex > -1)
        {
            int localIndex = lstServerFriendData.FindIndex(f => f.id == "1111111");
            if (localIndex > -1)
            {
                List<PlayingFriendsLevelData> findData = lstPlayingFriendLevelData.FindAll(f => f.serverIndex == ServerIndex);

                foreach (PlayingFriendsLevelData friend in findData)
                {
                    int index = lstPlayingFriendLevelData.FindIndex(f => f.serverIndex == localIndex && f.level == friend.level);
                    if (index > -1)
                    {
                        if (lstPlayingFriendLevelData[index].score > friend.score)
                        {
                            friend.score = lstPlayingFriendLevelData[index].score;
                            showLog("lstPlayingFriendLevelData.RemoveAt :: ");
                            lstPlayingFriendLevelData.RemoveAt(index);
                        }
                    }
                }
            }
        }
        else
        {
            ServerIndex = lstServerFriendData.FindIndex(f => f.id == "1111111");
            if (ServerIndex > -1)
            {
                lstServerFriendData[ServerIndex].id = MeId;
                lstServerFriendData[ServerIndex].name = MeName;

                List<PlayingFriendsLevelData> findData = lstPlayingFriendLevelData.FindAll(f => f.serverIndex == ServerIndex);
                foreach (PlayingFriendsLevelData friend in findData)
                {
                    friend.id = MeId;
                }
            }
        }
    }

    #endregion

    #region new_FB_Calls

    /// <summary>
    /// Starts all post-login loads when friend lists are enabled. The timestamp is taken first so
    /// that cooldown checks during these loads use the current time.
    /// </summary>
    public void Fatch_FBData()
    {
        if (Constants.EnableFacebookFriendList == true)
        {
            CurrentTimeStep();
            getFriendData();
            getInviableFriend();
            CheckAppRequest();
            CheckPendingListofGraphStory();
        }
    }

    /// <summary>
    /// Adds the player to the known list before asking for friends, so the player appears in the
    /// friend data that FriendsHandler works with.
    /// </summary>
    public void getFriendData()
    {
        showLog("Get Friend Data");
        if (isUserLoggedIn() && Constants.EnableFacebookFriendList)
        {
            MeAddInServerLst();
            facebookInstance.GetFriend_Server(FriendsHandler);
        }
    }

    /// <summary>
    /// Guards the loading indicator so it is enabled once per account; User_Account_Change clears
    /// it.
    /// </summary>
    private bool isLevelsUpdateManager = false;
    /// <summary>
    /// Adds an entry for MeId to lstServerFriendData only when none exists, registering the id with
    /// ServerDataManager first.
    /// </summary>
    void MeAddInServerLst()
    {
        int index = lstServerFriendData.FindIndex(f => f.id == MeId);
        showLog("Get Friend Data :" + index);
        if (index < 0)
        {
            ServerDataManager.instance.Check_ServerUserId(MeId, MeName);
            lstServerFriendData.Add(new ServerFriendsData(MeId, MeName));
        }
    }

    /// <summary>
    /// Receives the friend list. New friends who use the app get a picture queued, their id added
    /// for score requests, and an entry built with cooldown flags. Known friends get their picture
    /// queued again only if it never loaded. Friends who do not use the app and are not yet known
    /// are ignored. The player's own picture and id are then added when missing, scores are fetched
    /// unless isLoginGameplay is set, and picture downloads start.
    /// </summary>
    private void FriendsHandler(List<FriendsClass> friendsClassInstance)
    {
        // The new ServerFriendsData entries below read currentFbTimestamp in their constructor.
        CurrentTimeStep();
        if (lstServerFriendImage == null)
        {
            lstServerFriendImage = new List<ImageUrlDownload>();
        }
        if (lstServerAllFriendId == null)
        {
            lstServerAllFriendId = new List<string>();
        }
        //Dev: add20/04/2016: for build ver 1.9.5 start
        foreach (FriendsClass friend in friendsClassInstance)
        {
            int findFriendDataIndex = lstServerFriendData.FindIndex(f => f.id == friend.uid);
            if (friend.isAppUser && findFriendDataIndex < 0)
            {
                string tempUrl = "https://graph.facebook.com/" + friend.uid + "/picture";
                lstServerFriendImage.Add(new ImageUrlDownload(friend.uid, tempUrl));
                lstServerAllFriendId.Add(friend.uid);
                ServerDataManager.instance.Check_ServerUserId(friend.uid, friend.name);
                lstServerFriendData.Add(new ServerFriendsData(friend.uid, friend.name));
            }
            else if (findFriendDataIndex > -1)
            {
                if (!lstServerFriendData[findFriendDataIndex].isImageLoaded)
                {
                    string tempUrl = "https://graph.facebook.com/" + friend.uid + "/picture";
                    lstServerFriendImage.Add(new ImageUrlDownload(friend.uid, tempUrl));
                }
            }
        }
        //Dev add 20/04/2016 start
        int ising = lstServerFriendImage.FindIndex(f => f.uid == MeId);
        // The player's picture is queued if it is not queued yet, or queued again when the
        // player's entry shows it has not loaded.
        if (ising < 0)
        {
            string tempUrl = "https://graph.facebook.com/" + MeId + "/picture";
            lstServerFriendImage.Add(new ImageUrlDownload(MeId, tempUrl));
        }
        else
        {
            ising = lstServerFriendData.FindIndex(f => f.id == MeId);
            if (!lstServerFriendData[ising].isImageLoaded)
            {
                string tempUrl = "https://graph.facebook.com/" + MeId + "/picture";
                lstServerFriendImage.Add(new ImageUrlDownload(MeId, tempUrl));
            }
        }

        int ising1 = lstServerAllFriendId.FindIndex(f => f == MeId);
        if (ising1 < 0)
        {
            lstServerAllFriendId.Add(MeId);
        }

        //Dev add 20/04/2016 End
        if (lstServerAllFriendId.Count > 0 && !isLoginGameplay)
        {
            Fatch_All_Level_Score();
        }
        //friend uid for last unlocked level
        FetchImageFromUserId();
    }

    /// <summary>
    /// First full score load. It reads cached friend scores, marks the full fetch as done and
    /// silences the response event for this request, then asks the server for every friend's score
    /// on the player's last unlocked level.
    /// </summary>
    void Fatch_All_Level_Score()
    {
        if (lstServerAllFriendId.Count > 0)
        {
            ServerDataManager.instance.GetUserFriendDataFromLocal(lstServerAllFriendId);
            isAllRecordFatch = true;
            isSendResponse = false;

            List<string> lstLevelNo = new List<string>();
            lstLevelNo.Add(GameController.LastUnlockedLevel.ToString());
            GetFriendsSingleLevelData(lstLevelNo);
        }
    }

    /// <summary>
    /// Filters level numbers against ServerDataManager.lstFetchedLevelNo and records the ones it
    /// returns as fetched. The first entry decides: if it was already fetched, the result is empty
    /// even when later ones were not. Example: input "12","11","13" with 11 already fetched returns
    /// "12","13". The first element is removed from the caller's list, and a non-numeric string
    /// makes int.Parse throw.
    /// </summary>
    List<string> Fetch_Level_Data(List<string> lstLevelNo)
    {
        List<string> lstRequestLevelNo = new List<string>();
        if (isUserLoggedIn())
        {
            int index = ServerDataManager.instance.lstFetchedLevelNo.FindIndex(f => f == int.Parse(lstLevelNo[0]));
            if (index < 0)
            {
                lstRequestLevelNo.Add(lstLevelNo[0]);
                ServerDataManager.instance.lstFetchedLevelNo.Add(int.Parse(lstLevelNo[0]));
                lstLevelNo.RemoveAt(0);
                for (int i = 0; i < lstLevelNo.Count; i++)    //added this line for getting level -10 +10
                {
                    index = ServerDataManager.instance.lstFetchedLevelNo.FindIndex(f => f == int.Parse(lstLevelNo[i]));
                    if (index < 0)
                    {
                        lstRequestLevelNo.Add(lstLevelNo[i]);
                        ServerDataManager.instance.lstFetchedLevelNo.Add(int.Parse(lstLevelNo[i]));
                    }
                }
            }
        }
        return lstRequestLevelNo;
    }

    /// <summary>
    /// Requests scores for the given levels only when a real id is set, the device is online, the
    /// friend id list exists and no request is in flight. Whenever no request starts,
    /// OnServerFatchResponse is raised at once so that waiting screens can go on.
    /// </summary>
    public void GetFriendsSingleLevelData(List<string> lstLevelNo)
    {
        bool isFetch = false;
        if (MeId != "1111111" && isInternetAvailable() && lstServerAllFriendId != null)
        {
            if (CurrentRetrievingLevelNo == -1)
            {
                List<string> lstsrc = Fetch_Level_Data(lstLevelNo);
                if (lstsrc.Count > 0)
                {
                    CurrentRetrievingLevelNo = 1;
                    isFetch = true;
                    ServerDataManager.instance.GetLevelData(lstServerAllFriendId, lstsrc, GetFriendsSingleLevelData_1_CallBack);
                }
            }
        }
        if (!isFetch && OnServerFatchResponse != null)
        {
            OnServerFatchResponse();
        }
    }

    /// <summary>
    /// Merges a score reply. Each record is matched by key to a known player, and nonzero scores
    /// keep the best value per player and level: 500 stored and "800" received gives 800, while
    /// "300" leaves 500. Rows for unknown players get serverIndex -1. For a known player, value
    /// becomes their last unlocked level. Afterwards the in-flight guard is released, the silenced
    /// event is enabled again, and the first full fetch starts if it has not run.
    /// </summary>
    void GetFriendsSingleLevelData_1_CallBack(List<StoreUserData> lstFriendData)
    {
        if (lstFriendData != null && lstFriendData.Count > 0)
        {
            for (int i = 0; i < lstFriendData.Count; i++)
            {
                int serverIndex = lstServerFriendData.FindIndex(f => f.id == lstFriendData[i].key);
                if (int.Parse(lstFriendData[i].score) != 0)
                {
                    int index = lstPlayingFriendLevelData.FindIndex(f => f.id == lstFriendData[i].key && f.level == lstFriendData[i].level);
                    if (index > -1)
                    {
                        if (int.Parse(lstFriendData[i].score) > lstPlayingFriendLevelData[index].score)
                            lstPlayingFriendLevelData[index].score = int.Parse(lstFriendData[i].score);
                    }
                    else
                    {
                        lstPlayingFriendLevelData.Add(new PlayingFriendsLevelData(lstFriendData[i].key, serverIndex, lstFriendData[i].level, int.Parse(lstFriendData[i].score)));
                    }
                    ServerDataManager.instance.Check_ServerUserLevel(lstFriendData[i].key, lstFriendData[i].level, int.Parse(lstFriendData[i].score));
                }
                if (serverIndex > -1)
                {
                    int lastLock = int.Parse(lstFriendData[i].value);
                    lstServerFriendData[serverIndex].LastUnlockLevel = lastLock;
                    ServerDataManager.instance.Update_LastUnlockLevel(lstFriendData[i].key, int.Parse(lstFriendData[i].value));
                }
            }
        }
        if (OnServerFatchResponse != null && isSendResponse)
        {
            OnServerFatchResponse();
        }
        CurrentRetrievingLevelNo = -1;
        isSendResponse = true;
        if (!isAllRecordFatch)
        {
            Fatch_All_Level_Score();
        }
    }

    /// <summary>
    /// Answers at once with OnServerFatchResponse without requesting anything.
    /// </summary>
    public void GetFriendsSingleLevelData(int levelNo)
    {
        bool isFetch = false;
        if (!isFetch && OnServerFatchResponse != null)
        {
            OnServerFatchResponse();
        }
    }

    /// <summary>
    /// Same merge as GetFriendsSingleLevelData_1_CallBack, but for the single level held in
    /// CurrentRetrievingLevelNo, and received scores replace stored ones instead of keeping the
    /// higher.
    /// </summary>
    void GetFriendsSingleLevelData_CallBack(List<StoreUserData> lstFriendData)
    {
        if (lstFriendData != null && lstFriendData.Count > 0)
        {
            for (int i = 0; i < lstFriendData.Count; i++)
            {
                int serverIndex = lstServerFriendData.FindIndex(f => f.id == lstFriendData[i].key);
                if (CurrentRetrievingLevelNo != 0 && int.Parse(lstFriendData[i].score) != 0)
                {
                    int index = lstPlayingFriendLevelData.FindIndex(f => f.id == lstFriendData[i].key && f.level == CurrentRetrievingLevelNo);
                    if (index > -1)
                    {
                        lstPlayingFriendLevelData[index].score = int.Parse(lstFriendData[i].score);
                    }
                    else
                    {
                        lstPlayingFriendLevelData.Add(new PlayingFriendsLevelData(lstFriendData[i].key, serverIndex, CurrentRetrievingLevelNo, int.Parse(lstFriendData[i].score)));
                    }
                    ServerDataManager.instance.Check_ServerUserLevel(lstFriendData[i].key, CurrentRetrievingLevelNo, int.Parse(lstFriendData[i].score));
                }
                if (serverIndex > -1)
                {
                    int lastLock = int.Parse(lstFriendData[i].value);
                    lstServerFriendData[serverIndex].LastUnlockLevel = lastLock;
                    ServerDataManager.instance.Update_LastUnlockLevel(lstFriendData[i].key, int.Parse(lstFriendData[i].value));
                }
            }
        }
        if (OnServerFatchResponse != null && isSendResponse)
        {
            OnServerFatchResponse();
        }
        CurrentRetrievingLevelNo = -1;
        isSendResponse = true;
        if (!isAllRecordFatch)
        {
            Fatch_All_Level_Score();
        }
    }

    //Dev add in play to check again level score due to post delay.
    public void Check_Level_User_Score(int LevelNo)
    {
        // Ensures the player has a row for the level, with score 0 when none exists, so the
        // level's ranking includes the player before the posted score is fetched back.
        int index = lstPlayingFriendLevelData.FindIndex(f => f.level == LevelNo && f.id == MeId);
        if (index < 0)
        {
            int serverIndex = lstServerFriendData.FindIndex(f => f.id == MeId);
            lstPlayingFriendLevelData.Add(new PlayingFriendsLevelData(MeId, serverIndex, LevelNo, 0));
        }
    }

    /// <summary>
    /// Starts the friend picture coroutine by name, which lets User_Account_Change stop it with
    /// StopCoroutine using the same name.
    /// </summary>
    private void FetchImageFromUserId()
    {
        if (lstServerFriendImage != null)
        {
            if (lstServerFriendImage.Count > 0)
            {
                StartCoroutine("fetchServerImageAtUrl");
            }
        }
    }

    /// <summary>
    /// Downloads queued friend pictures one at a time and stores each as a texture and a sprite,
    /// with the pivot at the sprite's top-right corner. After the pass the queue is emptied. If any
    /// download in it succeeded, every entry still without a picture is queued and a new pass
    /// starts, so retries go on until a pass loads nothing.
    /// </summary>
    public IEnumerator fetchServerImageAtUrl()
    {
        bool anyLoaded = false;
        for (int i = 0; i < lstServerFriendImage.Count; i++)
        {
            WWW www = new WWW(lstServerFriendImage[i].userUrl);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                showLog("DownloadImagesTexture( null )");
            }
            else
            {
                int index = lstServerFriendData.FindIndex(f => f.id == lstServerFriendImage[i].uid);
                if (index > -1)
                {
                    lstServerFriendData[index].photoTexture = www.texture;
                    lstServerFriendData[index].SpritePhoto = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.one);
                    lstServerFriendData[index].isImageLoaded = true;
                    if (OnUserInviteImages != null)
                    {
                        OnUserInviteImages(lstServerFriendImage[i].uid);
                    }
                }
                showLog("DownloadImagesTexture( www.texture )");
                anyLoaded = true;
            }
        }
        lstServerFriendImage.Clear();
        List<ServerFriendsData> data = lstServerFriendData.FindAll(f => f.isImageLoaded == false);
        if (data.Count > 0 && anyLoaded)
        {
            foreach (ServerFriendsData friend in data)
            {
                string url = "https://graph.facebook.com/" + friend.id + "/picture";
                lstServerFriendImage.Add(new ImageUrlDownload(friend.id, url));
            }
            FetchImageFromUserId();
        }
    }


    public void getInviableFriend()
    {
        // Asks for invitable friends only while logged in.
        if (isUserLoggedIn())
        {
            facebookInstance.GetInvitableFriends(InviteFriendHandler);
        }
    }

    /// <summary>
    /// Replaces the invite list with the new reply and appends the picture URLs to the queue.
    /// Downloads start when the queue is not empty; otherwise the queue is set back to null.
    /// </summary>
    private void InviteFriendHandler(List<InvitableFriends> friendsClassInstance)
    {
        if (lstInviteFriendImage == null)
        {
            lstInviteFriendImage = new List<ImageUrlDownload>();
        }
        lstInviteFriendData.Clear();
        foreach (InvitableFriends friend in friendsClassInstance)
        {
            lstInviteFriendImage.Add(new ImageUrlDownload(friend.uid, friend.url));
            lstInviteFriendData.Add(new InviteFriendsData(friend.uid, friend.name));
        }
        if (lstInviteFriendImage.Count > 0)
        {
            StartCoroutine("fetchInviteImageAtUrl");
        }
        else if (lstInviteFriendImage != null)
        {
            lstInviteFriendImage.Clear();
            lstInviteFriendImage = null;
        }
    }
    public List<FacebookHelper.InviteFriendsData> lstInviteFriendData = new List<FacebookHelper.InviteFriendsData>();

    /// <summary>
    /// Shuffles the list in place and returns the same list. Going from the last position down,
    /// each slot n swaps with a random slot from n to the end: with three items, slot 2 swaps with
    /// itself, slot 1 with slot 1 or 2, and slot 0 with any slot.
    /// </summary>
    public List<MyList> ShuffleGenericList<MyList>(List<MyList> list)
    {
        System.Random random = new System.Random();
        int n = list.Count;
        MyList value;
        while (n >= 1)
        {
            n--;
            int k = random.Next(n, list.Count);
            value = list[k];
            list[k] = list[n];
            list[n] = value;
        }

        return list;
    }

    /// <summary>
    /// Downloads invite pictures in order and attaches each to the matching InviteFriendsData. The
    /// checks after every yield cover a queue that Logout set to null or User_Account_Change
    /// emptied while the download ran; a null queue ends the loop.
    /// </summary>
    public IEnumerator fetchInviteImageAtUrl()
    {
        for (int i = 0; i < lstInviteFriendImage.Count; i++)
        {
            WWW www = new WWW(lstInviteFriendImage[i].userUrl);
            yield return www;
            if (string.IsNullOrEmpty(www.error) && lstInviteFriendImage != null && lstInviteFriendData.Count > 0 && lstInviteFriendImage.Count > i)
            {
                int index = lstInviteFriendData.FindIndex(f => f.id == lstInviteFriendImage[i].uid);
                if (index > -1)
                {
                    lstInviteFriendData[index].photoTexture = www.texture;
                    lstInviteFriendData[index].isImageLoaded = true;
                    if (OnUserInviteImages != null)
                    {
                        OnUserInviteImages(lstInviteFriendImage[i].uid);
                    }
                }
            }
            if (lstInviteFriendImage == null)
            {
                break;
            }
        }
        if (lstInviteFriendImage != null)
        {
            lstInviteFriendImage.Clear();
        }
    }

    /// <summary>
    /// Fetches pending app requests while logged in, and a non-null handler replaces any stored
    /// one. When a fetch is already running, the stored handler, possibly the one just given, is
    /// called with true at once; it stays stored, so the running fetch calls it again when its
    /// reply arrives.
    /// </summary>
    public void CheckAppRequest(Action<bool> completionHandler = null)
    {
        if (isUserLoggedIn())
        {
            if (completionHandler != null)
            {
                checkAppRequestCallback = completionHandler;
            }
            if (!isAppRequestCompleted && isUserLoggedIn())
            {
                isAppRequestCompleted = true;
                if (completionHandler != null)
                {
                    checkAppRequestCallback = completionHandler;
                }

                facebookInstance.GetAppRequests(AppReqHandler);
            }
            else
            {
                if (checkAppRequestCallback != null)
                {
                    checkAppRequestCallback(true);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds lstappRequestsData from the server reply after refreshing the cooldown flags. Each
    /// request's data is split on '|' into type and value, so "send_life|1" gives type "send_life"
    /// and value "1". Only the five known types are kept; others keep an empty request_id and are
    /// passed over. Invites are deleted on the server at once, and a second request of the same
    /// type from the same sender is deleted too, keeping the first one seen. The result is sorted
    /// by createdTime text in descending order.
    /// </summary>
    private void AppReqHandler(List<AppRequestsClass> appReqClassInstance)
    {
        List<FacebookHelper.FbAppRequestData> set = new List<FacebookHelper.FbAppRequestData>();
        if (lstappRequestsData == null)
        {
            lstappRequestsData = new List<FbAppRequestData>();
        }
        set.Clear();
        UpdateRequest();
        foreach (AppRequestsClass appReq in appReqClassInstance)
        {
            FbAppRequestData life = new FbAppRequestData();
            string Data = string.Empty;
            string DataValue = string.Empty;
            string[] dataarray = appReq.data.Split(new char[] { '|' });
            if (dataarray.Count() > 1)
            {
                Data = dataarray[0];
                DataValue = dataarray[1];
            }
            else
            {
                Data = appReq.data;
            }
            if (Data.Equals("ask_life"))
            {
                life.set(appReq.reqId, appReq.senderUid, Data, appReq.senderName, appReq.message, appReq.createdTime, "ask_life", DataValue);
            }
            else if (Data.Equals("send_life"))
            {
                life.set(appReq.reqId, appReq.senderUid, Data, appReq.senderName, appReq.message, appReq.createdTime, "send_life", DataValue);
            }
            else if (Data.Equals("ask_move"))
            {
                life.set(appReq.reqId, appReq.senderUid, Data, appReq.senderName, appReq.message, appReq.createdTime, "ask_move", DataValue);
            }
            else if (Data.Equals("send_move"))
            {
                life.set(appReq.reqId, appReq.senderUid, Data, appReq.senderName, appReq.message, appReq.createdTime, "send_move", DataValue);
            }
            else if (Data.Equals("invite"))
            {
                life.set(appReq.reqId, appReq.senderUid, Data, appReq.senderName, appReq.message, appReq.createdTime, "invite", DataValue);
            }

            if (!string.IsNullOrEmpty(life.request_id))
            {
                if (Data.Equals("invite"))
                {
                    life.deleteRequest();
                }
                else
                {
                    int index = set.FindIndex(f => (f.sender_uid == life.sender_uid && f.data == life.data));
                    if (index > -1)
                    {
                        life.deleteRequest();
                    }
                    else
                    {
                        set.Add(life);
                    }

                }
            }
        }
        set.Sort(delegate (FbAppRequestData appRequests, FbAppRequestData appRequests2)
        {
            return string.Compare(appRequests.createdTime.ToString(), appRequests2.createdTime.ToString());
        });
        set.Reverse();
        lstappRequestsData.Clear();
        // The old list is cleared before it is replaced, so anyone still holding it sees it empty.
        lstappRequestsData = set;
        if (checkAppRequestCallback != null)
        {
            checkAppRequestCallback(true);
        }
        else
        {
            if (OnCheckAppRequest != null)
            {
                OnCheckAppRequest();

            }
        }
        // Reopens CheckAppRequest for a new fetch and drops the handler, so the next reply falls
        // back to the event.
        isAppRequestCompleted = false;
        checkAppRequestCallback = null;
    }
    /// <summary>
    /// Notifies listeners that the request screen closed, first starting a new request fetch when
    /// isClose is true.
    /// </summary>
    public void AppRequestClose(bool isClose = false)
    {
        if (isClose)
        {
            CheckAppRequest();
        }
        if (OnCheckAppRequest != null)
        {
            OnCheckAppRequest();
        }
    }

    /// <summary>
    /// Recomputes the four gift flags for every known player other than MeId, using the same
    /// one-day rule as ServerFriendsData, and removes the stored request record for each type whose
    /// cooldown has ended.
    /// </summary>
    public void UpdateRequest()
    {

        CurrentTimeStep();
        double storeTimeStamp;
        for (int i = 0; i < lstServerFriendData.Count; i++)
        {
            if (lstServerFriendData[i].id != MeId)
            {
                string meId = MeId;
                string frendId = lstServerFriendData[i].id;
                storeTimeStamp = GameDataManager.instance.Get_RequestTimeStamp(meId, frendId, "send_life");

                if (currentFbTimestamp - (storeTimeStamp + hours) > 0)
                {
                    GameDataManager.instance.Remove_FBAppRequestNode(MeId, lstServerFriendData[i].id, "send_life");
                    lstServerFriendData[i].canSendLife = true;
                }
                else
                {
                    lstServerFriendData[i].canSendLife = false;
                }
                storeTimeStamp = GameDataManager.instance.Get_RequestTimeStamp(meId, frendId, "ask_life");
                if (currentFbTimestamp - (storeTimeStamp + hours) > 0)
                {
                    GameDataManager.instance.Remove_FBAppRequestNode(MeId, lstServerFriendData[i].id, "ask_life");
                    lstServerFriendData[i].canAskForLife = true;
                }
                else
                {
                    lstServerFriendData[i].canAskForLife = false;
                }

                storeTimeStamp = GameDataManager.instance.Get_RequestTimeStamp(meId, frendId, "send_move");
                if (currentFbTimestamp - (storeTimeStamp + hours) > 0)
                {
                    GameDataManager.instance.Remove_FBAppRequestNode(MeId, lstServerFriendData[i].id, "send_move");
                    lstServerFriendData[i].canSendMove = true;
                }
                else
                {
                    lstServerFriendData[i].canSendMove = false;
                }
                storeTimeStamp = GameDataManager.instance.Get_RequestTimeStamp(meId, frendId, "ask_move");
                if (currentFbTimestamp - (storeTimeStamp + hours) > 0)
                {
                    GameDataManager.instance.Remove_FBAppRequestNode(MeId, lstServerFriendData[i].id, "ask_move");
                    lstServerFriendData[i].canAskMove = true;
                }
                else
                {
                    lstServerFriendData[i].canAskMove = false;
                }
            }
        }
    }

    /// <summary>
    /// Sends a request to the comma-joined ids, excluding the comma-joined excludeList, with data
    /// "type|value" that AppReqHandler on the receiving side splits again. SendData is also kept
    /// for SentRequest_Callback. ids and excludeList must not be null, and completionHandler must
    /// not be null because the reply invokes it without a check.
    /// </summary>
    public void SendAppRequest(string Title, string Msg, List<string> ids, string SendData, string DataValue, List<string> excludeList, Action<bool> completionHandler)
    {
        appRequestsCallback = completionHandler;
        string exclude = string.Join(",", excludeList.ToArray());
        string id = string.Join(",", ids.ToArray());
        appRequestType = SendData;
        string smdata = SendData + "|" + DataValue;
        facebookInstance.SendAppRequest(Title, Msg, smdata, id, exclude, SentRequest_Callback);
    }

    /// <summary>
    /// Handles the send reply. For each recipient found in lstServerFriendData, the stored record
    /// for this type is removed; for the four gift types the flag is also cleared and a record
    /// stamped with the current time is inserted, which starts a one-day cooldown. This bookkeeping
    /// is skipped when LifeSentFromMessage is 1, and that flag is reset to 0 afterwards. The
    /// handler gets true only for a successful send with at least one recipient.
    /// </summary>
    private void SentRequest_Callback(bool isSentSuccess, string[] arrtemp)
    {
        showLog("Sent Request Callback ::: " + isSentSuccess);
        CurrentTimeStep();
        if (isSentSuccess)
        {
            int arrcount = arrtemp.Count();
            showLog("Sent Request Callback ::: " + arrcount);
            if (arrcount > 0 && PlayerPrefs.GetInt("LifeSentFromMessage", 0) == 0)
            {
                for (int j = 0; j < arrcount; j++)
                {
                    string FR_id = arrtemp[j];
                    int index = -1;
                    bool isValid = false;
                    index = lstServerFriendData.FindIndex(data => data.id == FR_id);
                    if (index != -1)
                    {
                        GameDataManager.instance.Remove_FBAppRequestNode(MeId, FR_id, appRequestType);

                        switch (appRequestType)
                        {
                            case "send_life":
                                isValid = true;
                                lstServerFriendData[index].canSendLife = false;
                                break;
                            case "ask_life":
                                isValid = true;
                                lstServerFriendData[index].canAskForLife = false;
                                break;
                            case "send_move":
                                isValid = true;
                                lstServerFriendData[index].canSendMove = false;
                                break;
                            case "ask_move":
                                isValid = true;
                                lstServerFriendData[index].canAskMove = false;
                                break;
                        }
                    }
                    if (isValid)
                    {
                        GameDataManager.instance.Insert_FBAppRequestNode(MeId, FR_id, appRequestType, currentFbTimestamp.ToString());
                    }
                }
            }
            if (arrcount > 0)
            {
                appRequestsCallback(true);
            }
            else
            {
                appRequestsCallback(false);
            }
        }
        else
        {
            appRequestsCallback(false);
        }
        PlayerPrefs.SetInt("LifeSentFromMessage", 0);
    }

    public void postLevel(int level)
    {
        // Posts the level as the player's score through FBManager; the reply is only logged.
        showLog("postLevel :: " + level);
        facebookInstance.SetScore(level, postLevelHandler);
    }

    private void postLevelHandler(bool status)
    {
        showLog("post Level Handler result is :: " + status);
    }

    public void ReAuthorized()
    {
        // Records whether friend list permission was held before asking again, so the callback can
        // tell whether it was newly granted.
        isFriendListPermission = facebookInstance.haveReadFriendPermission;
        facebookInstance.Request_Permission(ReAuthorized_Callback);
    }

    public void ReAuthorized_Callback(bool isResult)
    {
        // Reloads the friend and invite lists only when friend list permission was just gained,
        // then sets the flag so a later callback does not reload again.
        if (facebookInstance.haveReadFriendPermission && !isFriendListPermission)
        {
            isFriendListPermission = true;
            getFriendData();
            getInviableFriend();
        }
    }

    //Graph Post Story
    public void PostMessageDialog(string link, string linkName, string pictureUrl, string message, Action<bool> completionHandler = null)
    {
        // A null handler keeps the one stored by an earlier call, which then receives this
        // dialog's result.
        if (completionHandler != null)
        {
            PostDialogCallback = completionHandler;
        }
        facebookInstance.PostDialog(link, message, pictureUrl, linkName, PostMessageDialog_Callback);
    }

    /// <summary>
    /// Passes the dialog result on once and then clears the handler.
    /// </summary>
    private void PostMessageDialog_Callback(bool isResult)
    {
        if (PostDialogCallback != null)
        {
            PostDialogCallback(isResult);
        }
        PostDialogCallback = null;
    }

    public void CheckPendingListofGraphStory()
    {
        // Only refreshes currentFbTimestamp.
        CurrentTimeStep();
    }
    #endregion   //new_FB_Calls

    #region Post Story by Graph

    public void postingGraphStory(string objectName, string actionName, string graphStoryTitle, string imageLink, string graphStroyDescription, bool noFeedStory = false)
    {
    }

    private void postingGraphStoryHandler(bool error, string result)
    {
    }
    #endregion  

    private void showLog(string msg)
    {
    }
    #endregion
}
