/*
 * Drives a popup that lists Facebook friends who can be invited, and lets the player tick rows,
 * select all and send invites. Rows are built from FacebookHelper's invite list into a scrollable
 * container. A parallel FriendsData list tracks each row, with Id as the 0/1 selection flag and
 * Index as the row position. Taps arrive through Gesture events and are resolved by a 2D raycast;
 * pressing invite copies the selected rows, and InviteFriend sends them in batches of at most 50,
 * each request's callback scheduling the next. When the queue empties, the rows are destroyed and
 * rebuilt unselected, and a loading bar held in LoadingBar covers both the first wait and the
 * sending.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public class s_FBInviteFriends : MonoBehaviour {

    /// <summary>
    /// The "PopupBox" child, set in Awake; every row, button and text lookup is made relative to
    /// it.
    /// </summary>
    private Transform thisTransform;
    private GameObject FBDetails;

    private List<FriendsData> listFriendData;
    int Tapid;
    private GameObject LoadingBar;

    bool isSendInviteFriend = false;

    /// <summary>
    /// lstFriendData holds one entry per displayed row, in child order, so the suffix in a row's
    /// name and the entry's Index both address the same position. lstFriendSort is the staging list
    /// the rows are built from.
    /// </summary>
    private List<FriendsData> lstFriendData = null, lstFriendSort;
    /// <summary>
    /// Queue of selected rows waiting to be sent; InviteFriend drains it from the front.
    /// </summary>
    private List<FriendsData> lstSendFriendData;

    /// <summary>
    /// Number of extra three-second polls made by Check_InviteContainer; after three, the popup
    /// closes.
    /// </summary>
    private int counter = 0;

    private void Awake()
    {
        thisTransform = transform.FindChild ("PopupBox"); 
    }

    private void Start()
    {

    }

    /// <summary>
    /// Public entry point. With a loading bar it polls until FacebookHelper has invite data;
    /// otherwise it builds the rows straight away from whatever data exists.
    /// </summary>
    public void LoadInviteFriendsData(bool isLoadingBar = false)
    {
        if (isLoadingBar)
            StartCoroutine("Check_InviteContainer");
        else
            Display_FBContainer();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps taps from reaching an inactive popup
    /// and stops handlers from stacking if the object is enabled again.
    /// </summary>
    void OnEnable()
    {
        Gesture.onTouchDownE += OnTouchDownEvent;
        Gesture.onMouse1DownE += OnTouchDownEvent;
    }

    void OnDisable()
    {
        Gesture.onTouchDownE -= OnTouchDownEvent;
        Gesture.onMouse1DownE -= OnTouchDownEvent;
    }

    private void AddDataInFacebook()
    {
        
    }

    #region On_Button_Click_Callback
    /// <summary>
    /// Casts a 2D ray up to 10 units from the UI camera through the tap point and dispatches on the
    /// name of what it hits. Each branch first checks isTouchAvailable and then blocks touch for a
    /// delay, so a burst of taps acts only once.
    /// </summary>
    private void OnTouchDownEvent(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10);

        if (hit.collider != null)
        {
            // Row buttons are matched through their parent, the spawned row named
            // "FB_FriendsContainer_<index>".
            if (hit.transform.parent.name.Contains("FB_FriendsContainer_"))
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.AddButtonTouchEffect(hit.transform);
                    GameController.instance.DisableTouchForDelay(1f);

                    // For example, "FB_FriendsContainer_5" splits on '_' into "FB",
                    // "FriendsContainer", "5", so element 2 gives row 5.
                    int tap_id = int.Parse(hit.transform.parent.name.Split('_')[2]);
                    FriendsData temp = lstFriendData[tap_id];
                    // FriendsData is a class, so temp is the list entry itself, and this flips its
                    // flag between 0 and 1 in place; the next line then shows the hit button's
                    // first child only when the row is selected.
                    temp.Id = (lstFriendData[tap_id].Id == 0) ? 1 : 0;
                    hit.transform.GetChild(0).gameObject.SetActive((lstFriendData[tap_id].Id == 1) ? true : false);

                    CheckSelectAll();
                }
            }
            else if (hit.transform.name.Contains("btn_invite"))
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(1f);
                    GameController.instance.AddButtonTouchEffect(hit.transform);

                    // Takes a separate list of the currently selected rows, so later ticks do not
                    // change what is being sent.
                    lstSendFriendData = lstFriendData.FindAll(delegate(FriendsData f) { return f.Id == 1; });
                    // No threshold timer here, so the bar stays until InviteFriend finds the queue
                    // empty and stops it.
                    StartLoadingIndicator(false);
                    Invoke("InviteFriend", GameController.instance.Invokedelay);
                }
            }
            else if (hit.transform.name.Contains("btn_selectall"))
            {
                // Select-all is ignored when FacebookHelper has no invite data.
                if (GameController.instance.isTouchAvailable() && FacebookHelper.instance.lstInviteFriendData.Count > 0)
                {
                    GameController.instance.DisableTouchForDelay(1f);
                    GameController.instance.AddButtonTouchEffect(hit.transform);
                    SelectAll_InviteFriend();
                }
            }
            else if (hit.transform.name == "btn-close-fbFriend")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hit.transform);
                    // Touch stays blocked for 0.6s, which covers the 0.5s delay before the close
                    // runs.
                    Invoke("OnClosePress", 0.5f);
                }
            }
        }
    }

    private void OnClosePress()
    {
        GameController.instance.OnCloseButtonPressed();
    }
    #endregion

    #region DownLoading Bar Methods
    /// <summary>
    /// Creates the bar only if none exists, so repeated calls (such as each poll in
    /// Check_InviteContainer) reuse one bar. It is parented to this popup at local z -2.
    /// </summary>
    private void StartLoadingIndicator(bool isStartThresholdTimer = true)
    {
        if (LoadingBar == null)
        {
            LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar");
            LoadingBar.transform.FindChild("background-backlay").gameObject.SetActive(false);

            LoadingBar.transform.FindChild("txt").GetComponent<TextMesh>().color = new Color(0.09f, 0.29f, 0.34f);

            LoadingBar.transform.parent = this.transform;
            LoadingBar.transform.localPosition = new Vector3(0, 0, -2.0f);

            if (isStartThresholdTimer)
                StartCoroutine("StartThresholdTimer");
        }
    }

    /// <summary>
    /// Waits 15 seconds of real time, not scaled game time, then re-enables touch and removes the
    /// bar if it is still there.
    /// </summary>
    IEnumerator StartThresholdTimer()
    {
        float pauseTime = Time.realtimeSinceStartup + 15.0f;
        while (Time.realtimeSinceStartup < pauseTime) { yield return 0; }

        GameController.instance.EnableTouch();
        StopLoadingIndicator();
    }

    private void StopLoadingIndicator()
    {
        if (LoadingBar != null)
        {
            // Stopping by name works because the timer is started by name.
            StopCoroutine("StartThresholdTimer");

            Destroy(LoadingBar);
            LoadingBar = null;
        }
    }
    #endregion

    #region Facebook Container Methods

    /// <summary>
    /// Polls every three seconds while FacebookHelper's invite list is empty. The first call plus
    /// three retries waits about 12 seconds in all, which is within the 15-second threshold, and
    /// then closes the popup.
    /// </summary>
    IEnumerator Check_InviteContainer()
    {
        StartLoadingIndicator(true);

        if (FacebookHelper.instance.lstInviteFriendData.Count < 1)
        {
            yield return new WaitForSeconds(3f);

            if (counter < 3)
            {
                counter++;
                StartCoroutine("Check_InviteContainer");
            }
            else
            {
                OnClosePress();
            }
        }
        else
        {
            Display_FBContainer();
        }
    }

    /// <summary>
    /// Rebuilds the row list from FacebookHelper's current invite data, shows either the list or
    /// the empty-state text, refreshes the button states and removes the loading bar.
    /// </summary>
    private void Display_FBContainer()
    {
        FBDetails = this.thisTransform.gameObject;

        if (lstFriendData == null)
            lstFriendData = new List<FriendsData>();

        // Cleared before rebuilding, so every row starts unselected with Id 0.
        lstFriendData.Clear();

        int count = FacebookHelper.instance.lstInviteFriendData.Count;

        if (count > 0)
        {
            GameObject friendContainer = FBDetails.transform.FindChild("FBMoveContainer/Content-FBFriends").gameObject;
            // The container is kept hidden while rows are spawned and is shown again once all are
            // placed.
            friendContainer.SetActive(false);

            if (lstFriendSort == null)
                lstFriendSort = new List<FriendsData>();

            lstFriendSort.Clear();

            // Rows step down by yOffset from containerOffset: row 0 sits at y 2.4, row 1 at 1.2,
            // row 2 at 0 and row 3 at -1.2.
            float containerOffset = 2.4f;
            GameObject temp_prefab;
            int index = 0;
            float yOffset = 1.2f;
            int limit = count;
            List<FacebookHelper.InviteFriendsData> lstInviteFriendsData = FacebookHelper.instance.lstInviteFriendData;
        
            int next_limit = 0;
            // Paging branch: it takes up to limit entries starting at the index saved in
            // PlayerPrefs and wraps to the list's start if fewer remain. For example, with count
            // 10, limit 4 and saved index 8, it takes entries 8 and 9, then entries 0 and 1, and
            // saves 2 as the next start.
            if (count > limit)
            {
                int lastIndex = PlayerPrefs.GetInt("InviteDispalyList", 0);

                if ((count - lastIndex) >= limit)
                {
                    lstInviteFriendsData = FacebookHelper.instance.lstInviteFriendData.GetRange(lastIndex, limit);
                }else{
                    lstInviteFriendsData = FacebookHelper.instance.lstInviteFriendData.GetRange(lastIndex, (count - lastIndex));
                }

                foreach (FacebookHelper.InviteFriendsData data in lstInviteFriendsData)
                {
                    lstFriendSort.Add(new FriendsData(0, 0, data.id, data.name, data.isImageLoaded, data.photoTexture));
                }

                if (lstFriendSort.Count < limit)
                {
                    int remainCount = (limit - lstFriendSort.Count);

                    lstInviteFriendsData = FacebookHelper.instance.lstInviteFriendData.GetRange(0, remainCount);

                    foreach (FacebookHelper.InviteFriendsData data in lstInviteFriendsData)
                    {
                        lstFriendSort.Add(new FriendsData(0, 0, data.id, data.name, data.isImageLoaded, data.photoTexture));
                    }

                    next_limit = remainCount;

                }else
                    next_limit = lastIndex + limit;

                PlayerPrefs.SetInt("InviteDispalyList", next_limit);

            }else
            {
                foreach (FacebookHelper.InviteFriendsData data in FacebookHelper.instance.lstInviteFriendData)
                {
                    lstFriendSort.Add(new FriendsData(0, 0, data.id, data.name, data.isImageLoaded, data.photoTexture));
                }
            }

            // The scroll length matches the rows' total height; for example, 10 rows give 12.
            friendContainer.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = lstFriendSort.Count*(yOffset);
        
            foreach (FriendsData data in lstFriendSort)
            {
                
                    temp_prefab = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBInviteFriendContainer", false);
                    temp_prefab.name = "FB_FriendsContainer_" + index;
                    temp_prefab.transform.parent = friendContainer.transform;
                    temp_prefab.transform.localScale = Vector3.one;
                    temp_prefab.transform.localPosition = new Vector3(0f, containerOffset, 0f);

                    // Turns escape sequences stored in the name into characters before measuring
                    // its length.
                    string temp_username = Regex.Unescape(data.friendName);

                    // Names of 20 or more characters are cut to 18 plus "..", for example 25 to 20
                    // characters; a name of exactly 19 is kept whole.
                    if (temp_username.Length > 19)
                    {
                        temp_username = temp_username.Substring(0, 18) + "..";
                    }

                    temp_prefab.transform.FindChild("txt-username").GetComponent<TextMesh>().text = temp_username;
                    temp_username = string.Empty;

                    if (data.isImageDownload)
                    {
                        temp_prefab.transform.FindChild("img-fbuserframe/FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = data.UserPhoto;

                    }else
                    {
                        // With no downloaded photo, the image object is given an s_FBImageUpdate
                        // component that carries the friend's uid.
                        temp_prefab.transform.FindChild("img-fbuserframe/FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id = data.friendUid;
                    }
                    // Index is the row's spawn order, which matches both the name suffix and the
                    // child position used by SelectAll_InviteFriend.
                    lstFriendData.Add(new FriendsData(index, 0, data.friendUid, data.friendName, data.isImageDownload, data.UserPhoto));

                    Transform t_Icon = temp_prefab.transform.FindChild("btn_select/img-icon");
                    t_Icon.gameObject.SetActive(false);

                    index++;
                    containerOffset = containerOffset - yOffset;
            }

            temp_prefab = null;
            friendContainer.SetActive(true);
            thisTransform.FindChild("btn_selectall").gameObject.SetActive(true);
            thisTransform.FindChild("btn_invite").gameObject.SetActive(true);
            thisTransform.FindChild("FBMoveContainer/Masks/cut-image").gameObject.SetActive(true);

        }
        else
        {
            thisTransform.FindChild("FBMoveContainer").gameObject.SetActive(false);
            thisTransform.FindChild("btn_selectall").gameObject.SetActive(false);
            thisTransform.FindChild("txt-dontplayalone").gameObject.SetActive(true);
            thisTransform.FindChild("btn_invite").gameObject.SetActive(false);
        }

        // Runs in both the filled and empty cases, so the select-all tick and invite overlay match
        // the new, all-unselected list.
        CheckSelectAll();
        GameController.instance.DisableTouchForDelay(0.1f);
        StopLoadingIndicator();
    }

    /// <summary>
    /// Shows the select-all tick only when the list is non-empty and every row is selected. Shows
    /// the invite button's "img-disable" overlay whenever no row is selected.
    /// </summary>
    private void CheckSelectAll()
    {
        List<FriendsData> lstData = lstFriendData.FindAll(delegate(FriendsData f) { return f.Id == 1; });

        int lstCount = lstData.Count;

        if (lstFriendData.Count == 0)
        {
            thisTransform.FindChild("btn_selectall/img-icon").gameObject.SetActive(false);
        }else
        {
            thisTransform.FindChild("btn_selectall/img-icon").gameObject.SetActive((lstCount == lstFriendData.Count) ? true : false);
        }

        thisTransform.FindChild("btn_invite/img-disable").gameObject.SetActive((lstCount == 0) ? true : false);

    }

    /// <summary>
    /// Works as a toggle. If any row is unselected, all rows become selected; if every row is
    /// already selected, all are cleared. Each row's icon is found through its Index as a child
    /// position.
    /// </summary>
    private void SelectAll_InviteFriend()
    {
        List<FriendsData> lstData = lstFriendData.FindAll(delegate(FriendsData data) { return data.Id == 0; });
        GameObject friendContainer = FBDetails.transform.FindChild("FBMoveContainer/Content-FBFriends").gameObject;

        if (lstData.Count > 0)
        {
            foreach (FriendsData data in lstData)
            {
                GameObject temp_container = friendContainer.transform.GetChild(data.Index).gameObject;
                data.Id = 1;
                temp_container.transform.FindChild("btn_select/img-icon").gameObject.SetActive(true);
            }

        }
        else
        {
            lstData = lstFriendData.FindAll(delegate(FriendsData data) { return data.Id == 1; });

            foreach (FriendsData data in lstData)
            {
                GameObject temp_container = friendContainer.transform.GetChild(data.Index).gameObject;
                data.Id = 0;
                temp_container.transform.FindChild("btn_select/img-icon").gameObject.SetActive(false);
            }
        }

        CheckSelectAll();
    }
    #endregion

    #region Facebook Opration's

    /// <summary>
    /// Sends one batch of up to 50 queued uids; for example, 120 selected rows go as 50, 50 and 20.
    /// The callback re-invokes this method, and once the queue is empty it removes the loading bar
    /// and rebuilds the rows. While a request is pending, a call does nothing and schedules
    /// nothing.
    /// </summary>
    private void InviteFriend()
    {
        if (lstSendFriendData.Count > 0)
        {
            if (!isSendInviteFriend)
            {
                int lst_limit = lstSendFriendData.Count;

                if (lst_limit > 50)
                    lst_limit = 50;

                // getsendids is evaluated lazily, but it is fully read in the loop below before
                // RemoveRange changes the queue, and FindAll has already copied the matching
                // entries.
                IEnumerable<FriendsData> getsendids = lstSendFriendData.FindAll(delegate(FriendsData f) { return f.Id == 1; }).Take(lst_limit);

                List<string> str_friendsuid = new List<string>();
                str_friendsuid.Clear();

                foreach (FriendsData data in getsendids)
                {
                    str_friendsuid.Add(data.friendUid);
                }
                // Drops the batch just collected from the front of the queue.
                lstSendFriendData.RemoveRange(0, lst_limit);

                Fb_InviteFriend(str_friendsuid);
            }
        }else
        {
            StopLoadingIndicator();
            Transform friendContainer = FBDetails.transform.FindChild("FBMoveContainer/Content-FBFriends");

            foreach (Transform child in friendContainer)
            {
                    // Destroy takes effect at the end of the frame, so these rows are still
                    // present while Display_FBContainer runs below.
                    Destroy(child.gameObject);
            }

            Display_FBContainer();

        }
    }

    private void Fb_InviteFriend(List<string> friendId)
    {
        string title = "Invite Friends!";
        // Uses only the first space-separated word of the player's name.
        string message = FacebookHelper.instance.MeName.Split(' ')[0] + " has invited you to play Balloon Paradise!";

        List<string> filters = new List<string>();

        // Set before the request so InviteFriend sends no second batch until invite_Callback
        // clears it.
        isSendInviteFriend = true;
        FacebookHelper.instance.SendAppRequest(title, message, friendId, "invite", string.Empty, filters, invite_Callback);

        filters.Clear();
        filters = null;
        title = null;
        message = null;
    }

    /// <summary>
    /// Clears the pending flag and schedules the next InviteFriend after 0.5s. On success it logs
    /// an event; on failure it empties the queue, so the next call goes straight to the rebuild.
    /// </summary>
    void invite_Callback(bool isSent)
    {
        isSendInviteFriend = false;

        if (isSent)
        {
            GameController.instance.LogFlurryEvent("Social", "3_Invite_Friends", "Popup");
        }
        else
        {
            lstSendFriendData.Clear();
        }
        Invoke("InviteFriend", 0.5f);
    }
    #endregion

    /// <summary>
    /// Destroys the current rows, shows the bar with its threshold timer, and rebuilds.
    /// Display_FBContainer removes the bar again when it finishes.
    /// </summary>
    private void Device_Callback()
    {
        Transform friendContainer = FBDetails.transform.FindChild("FBMoveContainer").FindChild("Content-FBFriends");

        foreach (Transform child in friendContainer)
        {
           
                    Destroy(child.gameObject);
            
        }

        StartLoadingIndicator(true);

        Display_FBContainer();
    }


    /// <summary>
    /// Per-row state for the popup. Id is the 0/1 selection flag and Index is the row position; in
    /// this class the entries are always built with Id 0.
    /// </summary>
    public class FriendsData
    {
        public int Id;
        public int Buck_Id;
        public int Index;
        public string friendUid;
        public string friendName;
        public bool isAppinstalled;

        public bool isImageDownload;
        public Texture2D UserPhoto;

        public FriendsData(int index, int id, string uid, string fname, bool isimagedownload, Texture2D userphoto, int buck_Id)
        {
            this.Index = index;
            this.Id = id;
            this.Buck_Id = buck_Id;
            this.friendUid = uid;
            this.friendName = fname;
            this.isImageDownload = isimagedownload;
            this.UserPhoto = userphoto;
        }

        /// <summary>
        /// Same as the first constructor, except Buck_Id keeps its default of 0.
        /// </summary>
        public FriendsData(int index, int id, string uid, string fname, bool isimagedownload, Texture2D userphoto)
        {
            this.Index = index;
            this.Id = id;
            this.friendUid = uid;
            this.friendName = fname;
            this.isImageDownload = isimagedownload;
            this.UserPhoto = userphoto;
        }
    }
}
