/*
 * Shows a scrollable, tickable list of Facebook friends to invite, and sends the ticked ones a
 * single app request. LoadInviteFriendsData either builds the list at once or first polls
 * FacebookHelper's invite list under a loading bar, closing the popup if that list stays empty.
 * Display_FBContainer spawns one row per friend, at most 50 per opening, taking them from a saved
 * offset that wraps around. It mirrors each row in lstFriendData, whose Id field holds the tick
 * state. Touches toggle single rows, select-all or invite, and a successful invite clears the rows
 * and rebuilds the list from the next saved offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class s_FBInviteFriends_Live : MonoBehaviour
{
	Transform thisTransform;
	GameObject FBDetails;
	List<FriendsData> listFriendData;
	int Tapid = 0;
	GameObject LoadingBar;
	
    /// <summary>
    /// Set when an app request is sent and cleared in its callback whatever the result, so
    /// InviteFriend sends nothing while a request is pending.
    /// </summary>
    bool isSendInviteFriend = false;
	/// <summary>
	/// Entries for the rows on screen, in row order: Index matches the number in the row's name and
	/// its sibling position under Content-FBFriends, and Id is 1 when the row is ticked and 0 when
	/// it is not.
	/// </summary>
	private List<FriendsData> lstFriendData;
    [HideInInspector]
    private List<FriendsData> lstFriendSort;

    /// <summary>
    /// Per-friend record; in this class Id is used as the tick flag and is set by the caller rather
    /// than taken from Facebook.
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

        public FriendsData(int index, int id, string uid, string fname,bool isimagedownload, Texture2D userphoto, int buck_Id)
        {
            Index = index;
            Id = id;
            Buck_Id = buck_Id;
            friendUid = uid;
            friendName = fname;
            isImageDownload = isimagedownload;
            UserPhoto = userphoto;
        }
        public FriendsData(int index, int id, string uid, string fname, bool isimagedownload, Texture2D userphoto)
        {
            Index = index;
            Id = id;
            friendUid = uid;
            friendName = fname;
            isImageDownload = isimagedownload;
            UserPhoto = userphoto;
        }
    }

    private void Awake()
    {
		// Every later lookup for buttons and the friend container is made under this child, so it
		// must exist before LoadInviteFriendsData runs.
		thisTransform = transform.FindChild("PopupBox");
    }
	
	private void Start ()
    {
	
	}
    /// <summary>
    /// Number of re-polls made by Check_InviteContainer; it is not reset in this class, so the
    /// three-retry limit counts across all calls on this instance.
    /// </summary>
    int counter = 0;
    /// <summary>
    /// Passing true waits for FacebookHelper to fill its invite list, polling under a loading bar;
    /// false builds from whatever the list holds now and shows the empty-state text if it has
    /// nothing.
    /// </summary>
    public void LoadInviteFriendsData(bool isLoadingBar = false)
    {
        if (isLoadingBar)
        {
            StartCoroutine("Check_InviteContainer");
        }
        else
        {
            Display_FBContainer();
        }
    }
	
	/// <summary>
	/// Subscribes only while enabled and unsubscribes in OnDisable, so a hidden popup ignores
	/// touches and the static events keep no reference to a disabled component.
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
	
    void AddDataInFacebook()
    {
    }
	
	void OnTouchDownEvent(Vector2 pos)
    {
        // The touch becomes a ray from the UI camera, tested against 2D colliders within 10 units;
        // the branches below pick the action by the name of what was hit.
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10.0f);
        if (hit.collider != null)
        {
           // Row colliders sit under a parent named FB_FriendsContainer_N, so the parent's name,
           // not the collider's own, identifies the row.
           if (hit.transform.parent.name.Contains("FB_FriendsContainer_"))
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.AddButtonTouchEffect(hit.transform);
                    GameController.instance.DisableTouchForDelay(1f);

                    // Splitting on '_' gives FB, FriendsContainer and the number, so
                    // FB_FriendsContainer_7 yields 7, the index into lstFriendData.
                    int Id_name = int.Parse(hit.transform.parent.name.Split('_')[2]);
                    // Flips the tick flag between 0 and 1, and the row's first child, its tick
                    // icon, is shown to match; CheckSelectAll then updates the select-all and
                    // invite buttons.
                    lstFriendData[Id_name].Id = lstFriendData[Id_name].Id == 0 ? 1 : 0;
                    hit.transform.GetChild(0).gameObject.SetActive(lstFriendData[Id_name].Id == 1 ? true : false);
                    
                    CheckSelectAll();
                }
           }
           else if (hit.transform.name.Contains("btn_invite"))
		  {
              if (GameController.instance.isTouchAvailable())
              {
                  GameController.instance.DisableTouchForDelay(1f);
                  GameController.instance.AddButtonTouchEffect(hit.transform);
                  InviteFriend();
              }
		  }
		   else if (hit.transform.name.Contains("btn_selectall"))
		  {
             // Select-all is ignored while FacebookHelper holds no invite friends.
             if(GameController.instance.isTouchAvailable() && FacebookHelper.instance.lstInviteFriendData.Count > 0)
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
                  // Closing waits 0.5 s, inside the 0.6 s touch lock, so the button effect shows
                  // before the popup closes.
                  Invoke("OnClosePress", 0.5f);
              }
		  }
       }
     }
    void OnClosePress()
    {
       GameController.instance.OnCloseButtonPressed(true);
    }
	
    #region Thresholdtimer
    /// <summary>
    /// Only one loading bar exists at a time; a call while it is shown does nothing and does not
    /// restart the 15-second timeout.
    /// </summary>
    void StartLoadingIndicator()
    {
        if (LoadingBar == null)
        {
            LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar");
            LoadingBar.transform.FindChild("background-backlay").gameObject.SetActive(false);
            LoadingBar.transform.FindChild("txt").GetComponent<TextMesh>().color = new Color(0.09f, 0.29f, 0.34f);
            // Parenting to this object before setting localPosition places the bar at the popup's
            // centre, 2 units in front of it.
            LoadingBar.transform.parent = this.transform;
            LoadingBar.transform.localPosition = new Vector3(0, 0, -2f);
            StartCoroutine("StartThresholdTimer");
        }
    }
    
    void StopLoadingIndicator()
    {
        if (LoadingBar != null)
        {
            // Stopping by name works because the timer was started by name; this keeps the old
            // timeout from removing a bar created later.
            StopCoroutine("StartThresholdTimer");
            Destroy(LoadingBar);
            LoadingBar = null;
        }
    }
    IEnumerator StartThresholdTimer()
    {
        // Real time since startup is used, so the 15-second timeout still runs when Time.timeScale
        // is zero; when it ends, touch is re-enabled and the bar removed in case loading never
        // finished.
        float pauseTime = Time.realtimeSinceStartup + 15.0f;
        while (Time.realtimeSinceStartup < pauseTime)
        {
            yield return 0;
        }
        GameController.instance.EnableTouch();
        StopLoadingIndicator();
    }
    #endregion

    /// <summary>
    /// Polls every 3 seconds while FacebookHelper's invite list is empty, each retry as a new
    /// coroutine; after three retries (four empty checks, about 12 seconds) the popup closes.
    /// </summary>
    IEnumerator Check_InviteContainer()
    {
        StartLoadingIndicator();
        if (FacebookHelper.instance.lstInviteFriendData.Count < 1)
        {
            yield return new WaitForSeconds(3.0f);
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
   private void Display_FBContainer()
    {

        // lstFriendData is cleared and rebuilt on every call, so ticks made before a rebuild are
        // lost and every new row starts ticked.
        FBDetails = thisTransform.gameObject;
        if (lstFriendData == null)
            lstFriendData = new List<FriendsData>();
        lstFriendData.Clear();
        int count = FacebookHelper.instance.lstInviteFriendData.Count;
        if (count > 0)
        {
            GameObject fbFriendContent = FBDetails.transform.FindChild("FBMoveContainer/Content-FBFriends").gameObject;
            // The content object stays inactive while rows are spawned and is activated once all
            // of them are in place.
            fbFriendContent.SetActive(false);
            if (lstFriendSort == null)
                lstFriendSort = new List<FriendsData>();
            lstFriendSort.Clear();
            float positionY = 2.4f;
            GameObject FBFriendObject;
            int index = 0;
            float itemLength = 1.2f;
            // At most 50 friends are shown per opening; longer lists are shown in blocks of 50
            // starting from an offset saved in PlayerPrefs.
            int Result = 50;
            List<FacebookHelper.InviteFriendsData> lstTemp = FacebookHelper.instance.lstInviteFriendData;
            int tempCounter = 0;
            if (count > Result)
            {
                // An offset beyond the end of the list, as after the list shrank, restarts at the
                // first friend.
                int i = PlayerPrefs.GetInt("InviteDispalyList", 0);
                if (i > count)
                    i = 0;
                if (count - i >= Result)
                {
                    lstTemp = FacebookHelper.instance.lstInviteFriendData.GetRange(i, Result);
                }
                else
                {
                    lstTemp = FacebookHelper.instance.lstInviteFriendData.GetRange(i, count - i);
                }
                foreach (var item in lstTemp)
                {
                    lstFriendSort.Add(new FriendsData(0, 0, item.id, item.name, item.isImageLoaded, item.photoTexture));
                }
                // A block that runs past the end is topped up from the start of the list and the
                // saved offset wraps. With 120 friends and offset 100: 20 friends from 100, 30
                // from 0, and 30 is saved; the next opening takes 30 to 79 and saves 80.
                if (lstFriendSort.Count < Result)
                {
                    int shortfall = Result - lstFriendSort.Count;
                    lstTemp = FacebookHelper.instance.lstInviteFriendData.GetRange(0, shortfall);
                    foreach (var item in lstTemp)
                    {
                        lstFriendSort.Add(new FriendsData(0, 0, item.id, item.name, item.isImageLoaded, item.photoTexture));
                    }
                    tempCounter = shortfall;
                }
                else
                {
                    tempCounter = i + Result;
                }
                PlayerPrefs.SetInt("InviteDispalyList", tempCounter);
            }
            else
            {
                foreach (var item in FacebookHelper.instance.lstInviteFriendData)
                {
                    lstFriendSort.Add(new FriendsData(0, 0, item.id, item.name, item.isImageLoaded, item.photoTexture));
                }
            }
            // The scroll area's length is one item height per row, so 50 rows give 60 units.
            fbFriendContent.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = lstFriendSort.Count * itemLength;
            foreach (var item in lstFriendSort)
            {
                FBFriendObject = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBInviteFriendContainer", false);
                // The number in the name is the row's index in lstFriendData, which
                // OnTouchDownEvent parses back.
                FBFriendObject.name = "FB_FriendsContainer_" + index;
                FBFriendObject.transform.parent = fbFriendContent.transform;
                // Rows go down from y = 2.4 in steps of 1.2, so row 3 sits at -1.2.
                FBFriendObject.transform.localPosition = new Vector3(0, positionY, 0);
                // Regex.Unescape turns escape sequences in the stored name into characters; a name
                // longer than 19 characters is cut to 18 plus two dots.
                string name = Regex.Unescape(item.friendName);
                if (name.Length > 19)
                    name = name.Substring(0, 18) + "..";
                FBFriendObject.transform.FindChild("txt-username").GetComponent<TextMesh>().text = name;
                name = string.Empty;
                // A downloaded photo is applied directly; otherwise an s_FBImageUpdate component
                // is added and given the friend's id.
                if (item.isImageDownload)
                {
                    FBFriendObject.transform.FindChild("img-fbuserframe/FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = item.UserPhoto;
                }
                else
                {
                    FBFriendObject.transform.FindChild("img-fbuserframe/FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id = item.friendUid;
                }
                // Every row is recorded with Id 1, so all friends start ticked, and with Index
                // equal to its row number.
                lstFriendData.Add(new FriendsData(index, 1, item.friendUid, item.friendName, item.isImageDownload, item.UserPhoto));

                index++;
                positionY -= itemLength;
            }
            FBFriendObject = null;
            fbFriendContent.SetActive(true);
            thisTransform.FindChild("btn_selectall").gameObject.SetActive(true);
            thisTransform.FindChild("btn_invite").gameObject.SetActive(true);
            thisTransform.FindChild("FBMoveContainer/Masks/cut-image").gameObject.SetActive(true);
        }
        else
        {
            // With no friends, the list and both buttons are hidden and the txt-dontplayalone text
            // is shown instead.
            thisTransform.FindChild("FBMoveContainer").gameObject.SetActive(false);
            thisTransform.FindChild("btn_selectall").gameObject.SetActive(false);
            thisTransform.FindChild("txt-dontplayalone").gameObject.SetActive(true);
            thisTransform.FindChild("btn_invite").gameObject.SetActive(false);
        }
        CheckSelectAll();
        GameController.instance.DisableTouchForDelay(0.1f);
        // The loading bar is removed here whether or not any rows were made.
        StopLoadingIndicator();
    }
    void CheckSelectAll()
    {
        // The select-all tick shows only when the list is non-empty and every row is ticked; the
        // invite button's disabled overlay shows whenever no row is ticked.
        List<FriendsData> m_TempData = lstFriendData.FindAll(f => f.Id == 1);
        int ID1Count = m_TempData.Count;
        if (lstFriendData.Count == 0)
        {
            thisTransform.FindChild("btn_selectall/img-icon").gameObject.SetActive(false);
            
        }
        else
        {
            thisTransform.FindChild("btn_selectall/img-icon").gameObject.SetActive(ID1Count == lstFriendData.Count ? true : false);
        }
        thisTransform.FindChild("btn_invite/img-disable").gameObject.SetActive(ID1Count == 0 ? true : false);
    }

    void SelectAll_InviteFriend()
	{
	    // If any row is unticked, all rows are ticked; only when every row is already ticked are
	    // all of them unticked.
	    List<FriendsData> m_TempData = lstFriendData.FindAll(data => data.Id == 0);
		GameObject FbFriendContainer = FBDetails.transform.FindChild ("FBMoveContainer/Content-FBFriends").gameObject;
		if(m_TempData.Count > 0)
		{
            foreach (FriendsData item in m_TempData)
            {
                // Rows are found by sibling position, so this relies on Index matching the order
                // of children under Content-FBFriends.
                GameObject c_Index = FbFriendContainer.transform.GetChild(item.Index).gameObject;
                item.Id = 1;
                c_Index.transform.FindChild("btn_select/img-icon").gameObject.SetActive(true);
            }
        }
        else
        {
            m_TempData = lstFriendData.FindAll(data => data.Id == 1);
            foreach (FriendsData item in m_TempData)
            {
                GameObject c_Index = FbFriendContainer.transform.GetChild(item.Index).gameObject;
                item.Id = 0;
                c_Index.transform.FindChild("btn_select/img-icon").gameObject.SetActive(false);
            }
        }
		CheckSelectAll ();
		
	}
    void InviteFriend()
    {
        // Collects the ids of ticked rows; nothing is sent when no row is ticked or an earlier
        // request has not yet called back.
        List<FriendsData> m_TempData = lstFriendData.FindAll(f => f.Id == 1);
        int ID1Count = m_TempData.Count;
        List<string> friendId = new List<string>();
        if (m_TempData.Count > 0 && !isSendInviteFriend)
        {
            foreach (var item in m_TempData)
            {
                friendId.Add(item.friendUid);
            }
            List<string> steam = new List<string>();
            steam.Clear();
            // GetRange over the whole list gives Fb_InviteFriend its own copy, so clearing
            // friendId afterwards leaves the ids passed on untouched.
            steam = friendId.GetRange(0, friendId.Count);
                Fb_InviteFriend(steam);
        }

        friendId.Clear();
        friendId = null;
    }

    void Fb_InviteFriend(List<string> friendId)
   {
	  string m_Title = "Invite Friends!";
      // The message uses only the first word of the player's name.
      string m_Message = FacebookHelper.instance.MeName.Split(' ')[0] + " has invited you to play Balloon Paradise!";
      List<string> m_Tags = new List<string>();
       
      isSendInviteFriend = true;

       // The request type is invite, and invite_Callback receives whether it was sent.
       FacebookHelper.instance.SendAppRequest(m_Title, m_Message, friendId, "invite", string.Empty, m_Tags, invite_Callback);
      
      m_Tags.Clear();
      m_Tags = null;
      m_Title = null;
      m_Message = null;
   }
  
    void invite_Callback(bool isSent)
   {
       // The pending flag is cleared on any result; only a successful send logs the event and
       // rebuilds the list, which also moves the saved offset on when there are more than 50
       // friends.
       isSendInviteFriend = false;
       if (isSent)
       {
           GameController.instance.LogFlurryEvent("Social", "3_Invite_Friends", "Popup");
           Transform c_Index = FBDetails.transform.FindChild("FBMoveContainer/Content-FBFriends");

           foreach (Transform child in c_Index)
           {
               Destroy(child.gameObject);
           }
	
           Display_FBContainer();
       }
   }
    /// <summary>
    /// Removes all rows, shows the loading bar and rebuilds the list from FacebookHelper's current
    /// data.
    /// </summary>
    void Device_Callback()
    {
        Transform c_Index = FBDetails.transform.FindChild("FBMoveContainer").FindChild("Content-FBFriends");

        foreach (Transform child in c_Index)
        {
            Destroy(child.gameObject);
        }
        StartLoadingIndicator();
        Display_FBContainer();
    }
}
