/*
 * Shows a popup that lists the player's Facebook friends as selectable rows and sends the chosen
 * ones an "ask_life" app request through FacebookHelper. Display_FBContainer builds up to 50 rows
 * from FacebookHelper's server friend list, minus the player. When the all-friends tab is active
 * it also adds the invite friend list, and it records each row in lstFriendData. OnTouchDownEvent
 * raycasts each press and routes it to row toggles, select all, the send button, the two tabs,
 * close or the invite popup. Row selection lives in each FriendsData.Id as 1 or 0, and
 * CheckSelectAll redraws the buttons from it after every change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class s_FBAskLifeLive : MonoBehaviour {
    /// <summary>
    /// Set in Awake to the PopupBox child; the FindChild paths used later are relative to it.
    /// </summary>
    Transform thisTransform;		// Our Transform field accessor
    // Popup GameObject Declaration
    GameObject FBDetails;			// GameObject Reference FB Details ( Parent of Both Friend Icon & Image )
    private int Tapid;
    private GameObject	LoadingBar;
    // Additional Variables
    bool isSendInviteFriend = false;
    /// <summary>
    /// One entry per displayed row, in row order. Its Index matches both the row's name suffix and
    /// its child position under Content-FBFriends, and its Id field is the selection flag.
    /// </summary>
    List<FriendsData> lstFriendData;
    /// <summary>
    /// Copies of the friends picked for display, at most 50, from which the rows are built.
    /// </summary>
    List<FriendsData> lstFriendSort;
    /// <summary>
    /// Scratch list of selected uids, filled and emptied within a single InviteFriend call.
    /// </summary>
    List<string> friends_id = new List<string>();
    int Check_Counter = 0;
    #region Friends Data Class
    /// <summary>
    /// Row record shared by the build and selection code; Id serves as the 1/0 selected flag, and
    /// Index is the row position.
    /// </summary>
    public class FriendsData {
        public int Id;
        public int Buck_Id;
        public int Index;
        public string friendUid;
        public string friendName;
        public bool isAppinstalled;
        public bool isImageDownload;
        public Texture2D UserPhoto;

        public FriendsData(int index, int id, string uid, string fname,
                           bool isimagedownload, Texture2D userphoto, int buck_Id) {
            Index = index;
            Id = id;
            Buck_Id = buck_Id;
            friendUid = uid;
            friendName = fname;
            isImageDownload = isimagedownload;
            UserPhoto = userphoto;
        }

        /// <summary>
        /// Same as the first constructor but leaves Buck_Id at 0; every FriendsData built in this
        /// class uses this one.
        /// </summary>
        public FriendsData(int index, int id, string uid, string fname,
                           bool isimagedownload, Texture2D userphoto) {
            Index = index;
            Id = id;
            friendUid = uid;
            friendName = fname;
            isImageDownload = isimagedownload;
            UserPhoto = userphoto;
        }

    }
    /// <summary>
    /// True shows server friends plus invite friends, false shows server friends only; it starts
    /// true and each tab button can only set it to its own value.
    /// </summary>
    bool isAllFriendsSelected = true;
    #endregion
    void Awake() {
        thisTransform = transform.FindChild( "PopupBox" );
    }
    private void Start() {
        // The bar is created with its backlay hidden and no timeout. The StartLoadingIndicator
        // call inside Display_FBContainer then finds it already present and does nothing, and
        // Display_FBContainer's own StopLoadingIndicator removes it.
        StartLoadingIndicator( false );
        Display_FriendContainer();
    }
    private void OnEnable() {
        // Subscribing here and unsubscribing in OnDisable keeps an inactive popup from reacting to
        // presses.
        Gesture.onTouchDownE += OnTouchDownEvent;
        Gesture.onMouse1DownE += OnTouchDownEvent;
    }
    private void OnDisable() {
        Gesture.onTouchDownE -= OnTouchDownEvent;
        Gesture.onMouse1DownE -= OnTouchDownEvent;
    }
    private void OnTouchDownEvent( Vector2 pos ) {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay( pos );
        // Only the first 2D collider within 10 units along the UI camera ray counts; presses that
        // hit nothing are ignored.
        RaycastHit2D hitt = Physics2D.Raycast( ray.origin, ray.direction, 10f );
        if (hitt.collider != null) {
            if (hitt.transform.parent.name.Contains( "FB_FriendsContainer_" )) {
                if (GameController.instance.isTouchAvailable()) {
                    GameController.instance.AddButtonTouchEffect( hitt.transform, true );
                    GameController.instance.DisableTouchForDelay( 1f );
                    // The row index comes from the parent's name, e.g. FB_FriendsContainer_7
                    // splits into FB, FriendsContainer and 7, selecting lstFriendData[7].
                    int ids = int.Parse( hitt.transform.parent.name.Split( '_' )[2] );
                    // Flips that row between selected (1) and unselected (0), and shows child 0 as
                    // the check mark only when selected.
                    lstFriendData[ids].Id = lstFriendData[ids].Id == 0 ? 1 : 0;
                    hitt.transform.GetChild( 0 ).gameObject.SetActive( lstFriendData[ids].Id == 1 ? true : false );
                    CheckSelectAll();
                }
            } else if (hitt.transform.name.Contains( "btn_asklive" )) {
                if (GameController.instance.isTouchAvailable()) {
                    GameController.instance.DisableTouchForDelay( 1f );
                    GameController.instance.AddButtonTouchEffect( hitt.transform, true );
                    InviteFriend();
                }
            } else if (hitt.transform.name.Contains( "btn_selectall" )) {
                if (GameController.instance.isTouchAvailable()) {
                    GameController.instance.DisableTouchForDelay( 1f );
                    GameController.instance.AddButtonTouchEffect( hitt.transform, true );
                    SelectAll_InviteFriend();
                }
            }
            // ************************* SAME FREINDS & APP FRIENDS ( STARTS HERE ) **********************************
            else if (hitt.transform.name == "btn-close-fbFriend") {
                if (GameController.instance.isTouchAvailable()) {
                    GameController.instance.DisableTouchForDelay( 0.6f );
                    GameController.instance.AddButtonTouchEffect( hitt.transform, true );
                    // Touch stays blocked for 0.6 seconds, covering the 0.5 second delay before
                    // OnClosePress runs.
                    Invoke( "OnClosePress", 0.5f );
                }
            } else if (hitt.transform.name.Contains( "btn_fbInviteFriends" )) {
                if (GameController.instance.isTouchAvailable()) {
                    GameController.instance.DisableTouchForDelay( 0.5f );
                    GameController.instance.AddButtonTouchEffect( hitt.transform, true );
                    Invoke( "OnInviteClick", 0.5f );
                }
            } else if (hitt.transform.name == "btn_selectAllFriend") {
                // Acts only when switching away from the game-friends tab, so pressing the already
                // active tab does nothing. The pressed button turns white and drops its disabled
                // overlay, the other tab is greyed, and the list is rebuilt half a second later.
                if (GameController.instance.isTouchAvailable() && !isAllFriendsSelected) {
                    isAllFriendsSelected = true;
                    GameController.instance.DisableTouchForDelay( 0.6f );
                    GameController.instance.AddButtonTouchEffect( hitt.transform, true );
                    hitt.transform.FindChild("txt-allfriends").GetComponent<TextMesh>().color = new Color( 1f, 1f, 1f);
                    hitt.transform.FindChild("img-disable").gameObject.SetActive( false );

                    thisTransform.transform.FindChild("btn_selectGameFriend/txt-gamefriend").GetComponent<TextMesh>().color = new Color(0.55f, 0.44f, 0.55f);
                    thisTransform.transform.FindChild("btn_selectGameFriend/img-disable").gameObject.SetActive(true);
                    Invoke("Display_FBContainer", 0.5f);
                }
            } else if (hitt.transform.name == "btn_selectGameFriend") {
                // Mirror of the all-friends tab: switches to server friends only, restyles both
                // buttons the other way and rebuilds after half a second.
                if (GameController.instance.isTouchAvailable() && isAllFriendsSelected) {
                    isAllFriendsSelected = false;
                    GameController.instance.DisableTouchForDelay( 0.6f );
                    GameController.instance.AddButtonTouchEffect( hitt.transform, true );
                    hitt.transform.FindChild( "txt-gamefriend" ).GetComponent<TextMesh>().color = new Color( 1f, 1f, 1f );
                    hitt.transform.FindChild( "img-disable" ).gameObject.SetActive( false );

                    thisTransform.transform.FindChild("btn_selectAllFriend/txt-allfriends").GetComponent<TextMesh>().color = new Color(0.55f, 0.44f, 0.55f);
                    thisTransform.transform.FindChild("btn_selectAllFriend/img-disable").gameObject.SetActive(true);
                    Invoke("Display_FBContainer", 0.5f);
                }
            }
        }
    }

    void OnInviteClick() {
        // Closes this popup first, then opens the invite popup on the window stack with its data
        // loaded using false.
        GameController.instance.OnCloseButtonPressed( true );
        GameObject container = GameController.instance.SpawnPrefabFromResources( "Prefabs/Popups/p_FBInviteFriends", false );
        container.GetComponent<s_FBInviteFriends>().LoadInviteFriendsData( false );
        GameController.instance.PushWindow( container );
    }

    void OnClosePress() {
        GameController.instance.OnCloseButtonPressed( true );
    }
    // Function For Starting Loading Bar
    private void StartLoadingIndicator( bool isEnabled = true ) {

        // Does nothing when a bar already exists, so a second call neither changes its look nor
        // starts another timeout. isEnabled controls both the backlay and whether the 10 second
        // timeout runs.
        if (LoadingBar == null) {
            LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar", true);
            LoadingBar.transform.parent = transform;
            LoadingBar.transform.localPosition = new Vector3(0, 0, -1f);
            LoadingBar.transform.FindChild("background-backlay").GetComponent<Renderer>().enabled = isEnabled;
            LoadingBar.transform.FindChild("txt").GetComponent<TextMesh>().color = new Color(0.27f, 0.31f, 0.11f, 1);
            if (isEnabled) {
                StartCoroutine("StartThresholdTimer");
            }
        }
    }
    /// <summary>
    /// Uses real time, so the 10 seconds pass even when Time.timeScale is 0. If the bar is still up
    /// by then, touch is re-enabled and the bar removed.
    /// </summary>
    IEnumerator StartThresholdTimer() {
        float pauseTime = Time.realtimeSinceStartup + 10f;
        while (Time.realtimeSinceStartup < pauseTime) {
            yield return 0;
        }
        GameController.instance.EnableTouch();
        StopLoadingIndicator();
    }
    // Function For Stopping Loading bar
    private void StopLoadingIndicator() {
        if (LoadingBar != null) {
            // Stopping by name works because the timer was started by name. The reference is
            // cleared at once, so the next StartLoadingIndicator creates a fresh bar even before
            // Destroy takes effect.
            StopCoroutine("StartThresholdTimer");
            Destroy(LoadingBar);
            LoadingBar = null;
        }
    }
    void Display_FriendContainer() {
        Display_FBContainer();
    }

    // Display All Friend Container
    void Display_FBContainer() {
        // FBDetails is the PopupBox object; the old rows are destroyed before the lists are
        // rebuilt.
        FBDetails = thisTransform.gameObject;
        StartLoadingIndicator();
        foreach (Transform Fchild in FBDetails.transform.FindChild( "FBMoveContainer" ).FindChild( "Content-FBFriends" )) {
            Destroy( Fchild.gameObject );
        }
        List<FacebookHelper.ServerFriendsData> lstServerFriendData = new List<FacebookHelper.ServerFriendsData>();
        if (lstFriendData == null)
            lstFriendData = new List<FriendsData>();
        lstFriendData.Clear();
        List<FriendsData> playerFriendsList = new List<FriendsData>();

        // The player's own entry is dropped by comparing each server friend's id with MeId; photos
        // already loaded are carried over with their textures.
        List<FacebookHelper.ServerFriendsData> _lstfriends = FacebookHelper.instance.lstServerFriendData.FindAll(f => f.id != FacebookHelper.instance.MeId);
        foreach (FacebookHelper.ServerFriendsData data in _lstfriends) {
            playerFriendsList.Add( new FriendsData( 0, 0, data.id, data.name, data.isImageLoaded, data.photoTexture ) );
        }

        // Invite friends are appended after the server friends, so they come last.
        if (isAllFriendsSelected) {
            List<FacebookHelper.InviteFriendsData> FBApppFriends = FacebookHelper.instance.lstInviteFriendData;
            if (FBApppFriends.Count > 0) {
                foreach (FacebookHelper.InviteFriendsData data in FBApppFriends) {
                    playerFriendsList.Add( new FriendsData( 0, 0, data.id, data.name, data.isImageLoaded,
                                                           data.photoTexture ) );
                }
            }
        }
        if (playerFriendsList.Count > 0) {
            GameObject FBFriendContainer = FBDetails.transform.FindChild( "FBMoveContainer/Content-FBFriends" ).gameObject;
            // The container is hidden while rows are added and shown again once all are placed and
            // CheckSelectAll has run.
            FBFriendContainer.SetActive( false );
            friends_id.Clear();
            if (lstFriendSort == null)
                lstFriendSort = new List<FriendsData>();
            lstFriendSort.Clear();

            #region Load Only 50 Friends
            float yPos = 1.7f;
            float additionalPos = 1.2f;
            int Tapcount = 50;
            List<FriendsData> lstDownloadFriend = playerFriendsList;
            int NextTotalCount = 0;
            // With FriendDownloadindex fixed at 0, a list of 120 friends takes GetRange(0, 50),
            // fills lstFriendSort to exactly 50 and stores 50 under AskLifeDispalyList. Lists of
            // 50 or fewer are copied whole and nothing is stored.
            if (playerFriendsList.Count > Tapcount) {
                int FriendDownloadindex = 0;
                if ((playerFriendsList.Count - FriendDownloadindex) >= Tapcount) {
                    lstDownloadFriend = playerFriendsList.GetRange( FriendDownloadindex, Tapcount );
                } else {
                    lstDownloadFriend = playerFriendsList.GetRange( FriendDownloadindex, playerFriendsList.Count - FriendDownloadindex );
                }
                foreach (FriendsData data in lstDownloadFriend) {
                    lstFriendSort.Add(new FriendsData(0, 0, data.friendUid, data.friendName, data.isImageDownload, data.UserPhoto));
                }
                if (lstFriendSort.Count < Tapcount) {
                    int NeedCount = Tapcount - lstFriendSort.Count;
                    lstDownloadFriend = playerFriendsList.GetRange( 0, NeedCount );
                    foreach (FriendsData data in lstDownloadFriend) {
                        lstFriendSort.Add(new FriendsData(0, 0, data.friendUid, data.friendName, data.isImageDownload, data.UserPhoto));
                    }
                    NextTotalCount = NeedCount;
                } else {
                    NextTotalCount = FriendDownloadindex + Tapcount;
                }
                PlayerPrefs.SetInt( "AskLifeDispalyList", NextTotalCount );

            } else {
                foreach (FriendsData data in playerFriendsList) {
                    lstFriendSort.Add(new FriendsData(0, 0, data.friendUid, data.friendName, data.isImageDownload, data.UserPhoto));
                }
            }
            #endregion
            // Each row takes 1.2 units, matching additionalPos, so 50 rows give a scrollable
            // length of 60.
            FBFriendContainer.transform.parent.GetComponent<tk2dUIScrollableArea> ().ContentLength = lstFriendSort.Count * 1.2f;
            GameObject Container = null;
            int ids = 0;
            foreach (FriendsData data in lstFriendSort) {
                Container = GameController.instance.SpawnPrefabFromResources( "Prefabs/Popups/p_FBInviteFriendContainer", false );
                Container.name = "FB_FriendsContainer_" + ids;
                Container.transform.parent = FBFriendContainer.transform;
                // Rows start at y 1.7 and step down 1.2 each: 1.7, 0.5, -0.7 and so on.
                Container.transform.localPosition = new Vector3( 0, yPos, 0f );
                // Names are unescaped first. Anything over 19 characters keeps its first 18 plus
                // two dots, so a 25 character name shows as 20 characters and a 19 character name
                // is kept whole.
                string fname = Regex.Unescape( data.friendName );
                if (fname.Length > 19)
                    fname = fname.Substring(0,18) + "..";
                Container.transform.FindChild("txt-username").GetComponent<TextMesh>().text = fname;
                fname = string.Empty;
                // A loaded photo is applied straight away; otherwise an s_FBImageUpdate component
                // is attached and given the friend's uid.
                if (data.isImageDownload) {
                    Container.transform.FindChild("img-fbuserframe/FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = data.UserPhoto;
                } else {
                    Container.transform.FindChild("img-fbuserframe/FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id = data.friendUid;
                }
                // Every new row starts selected (Id 1), with Index equal to the number in its
                // object name.
                lstFriendData.Add(new FriendsData(ids, 1, data.friendUid, data.friendName, data.isImageDownload, data.UserPhoto));
                ids++;
                yPos -= additionalPos;
            }
            Container = null;
            CheckSelectAll();
            FBFriendContainer.SetActive( true );
            // The cut-image mask follows the full friend count, not the number of rows shown, with
            // 5 as the threshold.
            if (playerFriendsList.Count >= 5) {
                FBDetails.transform.FindChild("FBMoveContainer/Masks/cut-image").gameObject.SetActive(true);
            } else {
                FBDetails.transform.FindChild("FBMoveContainer/Masks/cut-image").gameObject.SetActive(false);
            }
            playerFriendsList = null;
        } else {
            // With no friends at all, the list, buttons and tabs are hidden and only the
            // txt-dontplayalone text is shown.
            FBDetails.transform.FindChild( "FBMoveContainer/Masks/cut-image" ).gameObject.SetActive( false );
            thisTransform.FindChild( "FBMoveContainer" ).gameObject.SetActive( false );
            thisTransform.FindChild( "btn_asklive" ).gameObject.SetActive( false );
            thisTransform.FindChild( "btn_selectall" ).gameObject.SetActive( false );
            thisTransform.FindChild("btn_selectGameFriend").gameObject.SetActive(false);
            thisTransform.FindChild("btn_selectAllFriend").gameObject.SetActive(false);
            thisTransform.FindChild( "txt-dontplayalone" ).gameObject.SetActive( true );
        }
        // Rows are built within this one call, so the loading bar created at its start is removed
        // before it returns.
        StopLoadingIndicator();
    }

    // Function To Mark Select All
    void CheckSelectAll() {
        // The select-all check shows only when the list is non-empty and every row has Id 1. The
        // send button's disabled overlay shows whenever no row is selected, for example 0 of 12.
        List<FriendsData> lstTemp = lstFriendData.FindAll(f => f.Id == 1);
        int icount = lstTemp.Count;
        if (lstFriendData.Count == 0) {
            thisTransform.FindChild("btn_selectall/img-icon").gameObject.SetActive(false);
        } else {
            thisTransform.FindChild("btn_selectall/img-icon").gameObject.SetActive(icount == lstFriendData.Count ? true : false);
        }
        thisTransform.FindChild("btn_asklive/img-disable").gameObject.SetActive(icount == 0 ? true : false);
    }
    // Function To Perform Functionality For Select All
    void SelectAll_InviteFriend() {
        // Toggles as a group: if any row is unselected, all rows become selected, and only when
        // every row is already selected are they all cleared. Each row object is found by its
        // Index among the container's children.
        List<FriendsData> lstTemp = lstFriendData.FindAll(data => data.Id == 0);
        GameObject FBFriendContainer = FBDetails.transform.FindChild("FBMoveContainer/Content-FBFriends").gameObject;
        if (lstTemp.Count > 0) {
            foreach (FriendsData data in lstTemp) {
                GameObject SubContainer = FBFriendContainer.transform.GetChild(data.Index).gameObject;
                data.Id = 1;
                SubContainer.transform.FindChild("btn_select/img-icon").gameObject.SetActive(true);
            }
        } else {
            lstTemp = lstFriendData.FindAll(data => data.Id == 1);
            foreach (FriendsData data in lstTemp) {
                GameObject SubContainer = FBFriendContainer.transform.GetChild(data.Index).gameObject;
                data.Id = 0;
                SubContainer.transform.FindChild("btn_select/img-icon").gameObject.SetActive(false);
            }
        }
        CheckSelectAll();
    }

    void InviteFriend() {
        // Does nothing when no row is selected or a request is still waiting for its callback.
        // friends_id is emptied afterwards in every case, so ids never carry over to the next
        // press.
        List<FriendsData> lstTemp = lstFriendData.FindAll(f => f.Id == 1);
        int totFriends = lstTemp.Count;
        if (totFriends > 0) {
            if (!isSendInviteFriend) {
                foreach (FriendsData data in lstTemp) {
                    friends_id.Add(data.friendUid);
                }
                List<string> listFriend = new List<string>();
                listFriend.Clear();
                // GetRange makes a separate list, so clearing friends_id after the call does not
                // empty the list handed to Fb_InviteFriend.
                listFriend = friends_id.GetRange(0, friends_id.Count);
                Fb_InviteFriend(listFriend);
            }
        }
        friends_id.Clear();
    }

    void Fb_InviteFriend(List<string> friendId) {
        string caption = "Ask Life!";
        string message;
        // Only the first word of MeName is used, e.g. "Ann Lee" gives "Ann has asked you to send
        // life...".
        string _name = FacebookHelper.instance.MeName.Split(' ')[0];
        message = _name + " has asked you to send life. True friend always helps!";
        List<string> notificationIds = new List<string>();
        // The flag is set before the request goes out and cleared only in invite_Callback, which
        // blocks further sends until the result arrives.
        isSendInviteFriend = true;
        FacebookHelper.instance.SendAppRequest( caption, message, friendId, "ask_life",
                                               string.Empty, notificationIds, invite_Callback );
        notificationIds.Clear();
        notificationIds = null;
        caption = null;
        message = null;
    }

    void invite_Callback( bool isSent ) {
        // The guard is released whether or not the request went out; on failure the rows and their
        // selections are left unchanged.
        isSendInviteFriend = false;
        if (isSent) {
            Transform FBFriends = FBDetails.transform.FindChild("FBMoveContainer/Content-FBFriends");
            foreach (Transform Fchild in FBFriends) {
                Destroy(Fchild.gameObject);
            }
            StartCoroutine("Display_FBContainer");
        }
    }

    void Device_Callback() {
        // Clears the rows and requests Display_FBContainer the same way as a successful send,
        // without any result check.
        Transform FBFriends = FBDetails.transform.FindChild("FBMoveContainer").FindChild("Content-FBFriends");
        foreach (Transform Fchild in FBFriends) {
            Destroy(Fchild.gameObject);
        }
        StartCoroutine("Display_FBContainer");
    }
}
