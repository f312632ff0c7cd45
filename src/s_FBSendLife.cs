/*
 * Builds and drives a popup that lists Facebook friends, lets the player tick them, and sends the
 * ticked ones a "send_life" app request through FacebookHelper. Display_FBContainer rebuilds the
 * list from FacebookHelper's friend lists. It spawns one row prefab per entry and records a
 * matching FriendsData in lstFriendData whose Index equals the row's position under
 * Content-FBFriends. The touch handler, CheckSelectAll, SelectAll_InviteFriend and InviteFriend
 * all read or flip the Id flag of those entries (1 ticked, 0 not), so lstFriendData and the
 * spawned rows must stay in step. A successful request clears the rows and rebuilds the list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Text.RegularExpressions;

public class s_FBSendLife : MonoBehaviour
{
	/// <summary>
	/// Per-friend record; in this popup Id doubles as the tick state and Index as the row's child
	/// position, while the other fields copy name and photo data from FacebookHelper.
	/// </summary>
	public class FriendsData
	{
	    public int Id;
		public int Index;
		public string friendUid;
		public string friendName;
		public bool isAppinstalled;
		public bool isImageDownload;
		public Texture2D UserPhoto;

        public int Buck_Id;
		
		public FriendsData(int index, int id, string uid, string fname, bool isimagedownload, Texture2D userphoto ,int buck_Id)
		{
            Index = index;
			Id = id;
            Buck_Id = buck_Id;
			friendUid = uid;
			friendName = fname;
			isImageDownload = isimagedownload;
			UserPhoto = userphoto;
		}

        /// <summary>
        /// Leaves Buck_Id at 0; every FriendsData built in this class goes through this overload.
        /// </summary>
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
	
	private Transform thisTransform;
    private GameObject FBDetails;
    private int Tapid;
    private GameObject LoadingBar;
    /// <summary>
    /// True while an app request is pending; InviteFriend ignores taps until invite_Callback clears
    /// it.
    /// </summary>
    bool isSendInviteFriend;
    /// <summary>
    /// Rows currently on screen, in spawn order; entry i belongs to the child named
    /// FB_FriendsContainer_i.
    /// </summary>
    private List<FriendsData> lstFriendData;
    /// <summary>
    /// The at most 50 entries chosen for display before their rows are spawned.
    /// </summary>
    private List<s_FBSendLife.FriendsData> lstFriendSort;

    /// <summary>
    /// Scratch list of uids gathered by InviteFriend and emptied after each send.
    /// </summary>
    private List<string> friends_id = new List<string>();
    private int Check_Counter = 0;
	/// <summary>
	/// True shows server friends plus invitable friends; false shows server friends only.
	/// Display_FBContainer reads it on every rebuild.
	/// </summary>
	private bool isAllFriendsSelected = true;

	void Awake()
	{
		// Every button lookup and the list container are resolved under this child, so the prefab
		// must contain PopupBox.
		thisTransform = transform.FindChild("PopupBox");
	}
    // Use this for initialization
    void Start ()
    {
		// Spawns the loading bar with its backdrop hidden and no timeout; because
		// StartLoadingIndicator only spawns when no bar exists, the call with true inside
		// Display_FBContainer then leaves this bar as it is, and the rebuild's
		// StopLoadingIndicator destroys it.
		StartLoadingIndicator(false);
		Display_FriendContainer();
	}

    void OnEnable()
    {
        // Subscribed only while enabled, so taps are not handled while the popup is disabled.
        Gesture.onTouchDownE += OnTouchDownEvent;
        Gesture.onMouse1DownE += OnTouchDownEvent;
    }

    void OnDisable()
    {
        Gesture.onTouchDownE -= OnTouchDownEvent;
        Gesture.onMouse1DownE -= OnTouchDownEvent;
    }
	
    void OnTouchDownEvent(Vector2 pos)
    {
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        // Casts 10 units along the UI camera ray and uses the 2D collider hit; the branch is
        // chosen by that collider's name or its parent's name.
        RaycastHit2D hitInfo = Physics2D.Raycast(ray.origin, ray.direction, 10f);
        if (hitInfo.collider != null)
        {
            if (hitInfo.transform.parent.name.Contains("FB_FriendsContainer_") == true)
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.AddButtonTouchEffect(hitInfo.transform, true);
					GameController.instance.DisableTouchForDelay(1.0f);

                    // Row names have the form FB_FriendsContainer_<n>; for FB_FriendsContainer_3,
                    // Split('_') gives FB, FriendsContainer, 3, so element 2 is the row index into
                    // lstFriendData.
                    int index = int.Parse(hitInfo.transform.parent.name.Split('_')[2]);
                    // Flips the tick flag and shows the hit object's first child only while
                    // ticked, then refreshes the select-all and ask buttons.
                    lstFriendData[index].Id = lstFriendData[index].Id == 0 ? 1 : 0;
                    hitInfo.transform.GetChild(0).gameObject.SetActive(lstFriendData[index].Id == 1 ? true : false);
                    CheckSelectAll();
                }
            }
            else if (hitInfo.transform.name.Contains("btn_asklive") == true)
            {
                if (GameController.instance.isTouchAvailable())
                {
					GameController.instance.DisableTouchForDelay(1.0f);
                    GameController.instance.AddButtonTouchEffect(hitInfo.transform, true);
                    InviteFriend();
                }
            }
            else if (hitInfo.transform.name.Contains("btn_selectall") == true)
            {
                if (GameController.instance.isTouchAvailable())
                {
					GameController.instance.DisableTouchForDelay(1.0f);
                    GameController.instance.AddButtonTouchEffect(hitInfo.transform, true);
                    SelectAll_InviteFriend();
                }
            }
            else if (hitInfo.transform.name == "btn-close-fbFriend")
            {
                if (GameController.instance.isTouchAvailable())
                {
					GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hitInfo.transform, true);
                    // The delay lets the touch effect play before the popup closes; touch stays
                    // disabled slightly longer than the delay.
                    Invoke("OnClosePress", 0.5f);
                }
            }
            else if (hitInfo.transform.name.Contains("btn_fbInviteFriends"))
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.5f);
                    GameController.instance.AddButtonTouchEffect(hitInfo.transform, true);
                    Invoke("OnInviteClick", 0.5f);
                }
            }
			else if (hitInfo.transform.name == "btn_selectAllFriend")
			{
                // Only acts when switching tabs, so tapping the active tab is ignored. The flag is
                // set before the delayed rebuild so Display_FBContainer sees the new tab.
                if (GameController.instance.isTouchAvailable() && isAllFriendsSelected == false)
				{
					isAllFriendsSelected = true;
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(hitInfo.transform, true);
					hitInfo.transform.FindChild("txt-allfriends").GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f);
					hitInfo.transform.FindChild("img-disable").gameObject.SetActive(false);
					thisTransform.transform.FindChild("btn_selectGameFriend/txt-gamefriend").GetComponent<TextMesh>().color = new Color(0.55f, 0.44f, 0.55f);
					thisTransform.transform.FindChild("btn_selectGameFriend/img-disable").gameObject.SetActive(true);
					Invoke("Display_FBContainer", 0.5f);
				}
			}
			else if (hitInfo.transform.name == "btn_selectGameFriend")
			{
				// Mirror of the branch above: selects the server-friends-only tab and greys out
				// the all-friends button.
				if (GameController.instance.isTouchAvailable() && isAllFriendsSelected == true)
				{
					isAllFriendsSelected = false;
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(hitInfo.transform, true);
					hitInfo.transform.FindChild("txt-gamefriend").GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f);
					hitInfo.transform.FindChild("img-disable").gameObject.SetActive(false);
					thisTransform.transform.FindChild("btn_selectAllFriend/txt-allfriends").GetComponent<TextMesh>().color = new Color(0.55f, 0.44f, 0.55f);
					thisTransform.transform.FindChild("btn_selectAllFriend/img-disable").gameObject.SetActive(true);
					Invoke("Display_FBContainer", 0.5f);
				}
			}
        }
    }

    private void OnInviteClick()
    {
        // Closes this popup first, then spawns the invite popup, loads its data and pushes it as
        // the new window.
        GameController.instance.OnCloseButtonPressed(true);
        GameObject container = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBInviteFriends", false);
        container.GetComponent<s_FBInviteFriends>().LoadInviteFriendsData(false);
        GameController.instance.PushWindow(container);
    }

    private void OnClosePress()
    {
        GameController.instance.OnCloseButtonPressed(true);
    }

    /// <summary>
    /// Only spawns a bar when none exists, so isEnabled matters only on that first call; with true
    /// the backdrop is shown and a 10 second timeout starts.
    /// </summary>
    private void StartLoadingIndicator(bool isEnabled = true)
    {
        if (LoadingBar == null)
        {
            LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar", false);
            LoadingBar.transform.parent = transform;
            LoadingBar.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
            LoadingBar.transform.FindChild("background-backlay").GetComponent<Renderer>().enabled = isEnabled;
            LoadingBar.transform.FindChild("txt").GetComponent<TextMesh>().color = new Color(0.27f, 0.31f, 0.11f, 1.0f);
            if (isEnabled == true)
                StartCoroutine("StartThresholdTimer");
        }
    }

	IEnumerator StartThresholdTimer()
	{
        // Uses realtimeSinceStartup so the timeout runs even when timeScale is 0; once it expires,
        // touch is re-enabled and the bar removed.
        float pauseTime = Time.realtimeSinceStartup + 10.0f;
        while (Time.realtimeSinceStartup < pauseTime)
		{
			yield return null;
		}
        
		GameController.instance.EnableTouch();
		StopLoadingIndicator();
	}

    private void StopLoadingIndicator()
    {
        if (LoadingBar != null)
        {
            // The timer was started by name, so it can be stopped by name; stopping it here keeps
            // a pending timeout from re-enabling touch after the bar is gone.
            StopCoroutine("StartThresholdTimer");
            Destroy(LoadingBar);
            LoadingBar = null;
        }
    }

    private void Display_FriendContainer()
    {
        Display_FBContainer();
    }

    private void Display_FBContainer()
    {
        FBDetails = thisTransform.gameObject;
        StartLoadingIndicator(true);
        // Clears the old rows; Destroy takes effect at the end of the frame.
        foreach (Transform child in FBDetails.transform.FindChild("FBMoveContainer").FindChild("Content-FBFriends"))
        {
            Destroy(child.gameObject);
        }
		List<FacebookHelper.ServerFriendsData> tempDatas = new List<FacebookHelper.ServerFriendsData>();
        if (lstFriendData == null)
        {
            lstFriendData = new List<FriendsData>();
        }
        lstFriendData.Clear();
        List<FriendsData> _fdatas = new List<FriendsData>();
        // Server friends minus the player's own id form the base list, shuffled so the order
        // changes on each rebuild.
        List<FacebookHelper.ServerFriendsData> ssbuckFriendData = FacebookHelper.instance.lstServerFriendData.FindAll(f => f.id != FacebookHelper.instance.MeId);

        foreach (FacebookHelper.ServerFriendsData data in ssbuckFriendData)
        {
            _fdatas.Add(new FriendsData(0, 0, data.id, data.name, data.isImageLoaded, data.photoTexture));
        }
        _fdatas = FacebookHelper.instance.ShuffleGenericList<FriendsData>(_fdatas);


        // The all-friends tab adds the invitable friends, then shuffles the combined list again so
        // the two groups are mixed.
        if (isAllFriendsSelected == true)
        {
            List<FacebookHelper.InviteFriendsData> tempInviteData = FacebookHelper.instance.lstInviteFriendData;
            if (tempInviteData.Count > 0)
            {
                // Passes a ToList copy, so FacebookHelper's own list is not the one handed to the
                // shuffle.
                tempInviteData = FacebookHelper.instance.ShuffleGenericList<FacebookHelper.InviteFriendsData>(tempInviteData.ToList<FacebookHelper.InviteFriendsData>());
                foreach (FacebookHelper.InviteFriendsData data in tempInviteData)
                {
                    _fdatas.Add(new FriendsData(0, 0, data.id, data.name, data.isImageLoaded, data.photoTexture));
                }
                _fdatas = FacebookHelper.instance.ShuffleGenericList<FriendsData>(_fdatas);
            }
        }

        if (_fdatas.Count > 0)
        {
            GameObject obj1 = FBDetails.transform.FindChild("FBMoveContainer/Content-FBFriends").gameObject;
            // The container stays hidden while rows are spawned and is shown again once all are
            // placed.
            obj1.SetActive(false);
            friends_id.Clear();
            if (lstFriendSort == null)
                lstFriendSort = new List<FriendsData>();
            lstFriendSort.Clear();
            float Y_pos = 1.7f;
            GameObject item = null;
            int Index = 0;
            float Y_val = 1.2f;
            // At most 50 rows are shown per rebuild; longer lists are paged through with an offset
            // stored in PlayerPrefs.
            int valuecount = 50;
            List<FriendsData> templist = _fdatas;
            int id = 0;
            if (_fdatas.Count > valuecount)
            {
                int displayindex = PlayerPrefs.GetInt("AskLifeDispalyList", 0);
                // A stored offset outside the current list, for example after the friend count
                // shrank, restarts at 0.
                if (displayindex < 0 || displayindex >= _fdatas.Count)
                {
                    displayindex = 0;
                }

                // Takes 50 entries from the stored offset, wrapping to the front when the end is
                // reached. With 120 friends and offset 100: 20 from index 100 plus 30 from index
                // 0, and 30 is stored; with offset 40: indices 40 to 89, and 90 is stored. The
                // list is reshuffled on every rebuild, so the offset walks through a new order
                // each time.
                if (_fdatas.Count - displayindex >= valuecount)
                {
                    templist = _fdatas.GetRange(displayindex, valuecount);
                }
                else
                {
                    templist = _fdatas.GetRange(displayindex, _fdatas.Count - displayindex);
                }

                foreach (FriendsData data in templist)
                {
                    lstFriendSort.Add(new FriendsData(0, 0, data.friendUid, data.friendName, data.isImageDownload, data.UserPhoto));
                }
                if (lstFriendSort .Count <valuecount )
                {
                    int remaining = valuecount - lstFriendSort.Count;
                    // remaining is below 50 and the list holds more than 50 entries here, so this
                    // range stays inside the list.
                    templist = _fdatas.GetRange(0, remaining);

                    foreach (FriendsData data in templist)
                    {
                        lstFriendSort.Add(new FriendsData(0, 0, data.friendUid, data.friendName, data.isImageDownload, data.UserPhoto));
                    }
                    id = remaining;
                }
                else
                {
                    id = displayindex + valuecount;
                }
                PlayerPrefs.SetInt("AskLifeDispalyList", id);
            }
            else
            {
                foreach (FriendsData data in _fdatas)
                {
                    lstFriendSort.Add(new FriendsData(0, 0, data.friendUid, data.friendName, data.isImageDownload, data.UserPhoto));
                }
            }
            

            // Scroll length is 1.2 units per row, matching the row spacing below; 50 rows give 60
            // units.
            obj1.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = lstFriendSort.Count * Y_val;
            

            foreach (FriendsData data in lstFriendSort)
            {
                item = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBInviteFriendContainer", false);
                item.name = "FB_FriendsContainer_" + Index;
                item.transform.parent = obj1.transform;
                item.transform.localScale = Vector3.one;
                // Rows start at y 1.7 and step down 1.2 each, so row 49 sits at -57.1.
                item.transform.localPosition = new Vector3(0.0f, Y_pos, 0.0f);
                // Regex.Unescape turns escape sequences in the stored name into characters before
                // the length is checked.
                string temp = Regex.Unescape(data.friendName);
                // Names longer than 19 characters are cut to 18 plus two dots, so a 25 character
                // name shows as 20 characters.
                if (temp.Length > 19)
                {
                    temp = temp.Substring(0, 18) + "..";
                }
                item.transform.FindChild("txt-username").GetComponent<TextMesh>().text = temp;
                temp = string.Empty;

                // A photo already downloaded is used directly; otherwise s_FBImageUpdate is
                // attached with the uid to fill the image in.
                if (data.isImageDownload == true)
                {
                    item.transform.FindChild("img-fbuserframe/FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = data.UserPhoto;
                }
                else
                {
                    item.transform.FindChild("img-fbuserframe/FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id = data.friendUid.ToString();
                }

                // Each shown friend starts ticked (Id 1), and its Index matches both the row name
                // and the row's child position.
                lstFriendData.Add(new FriendsData(Index, 1, data.friendUid, data.friendName, data.isImageDownload, data.UserPhoto));
                Index++;
                Y_pos -= Y_val;
            }
            item = null;
            CheckSelectAll();
            obj1.SetActive(true);
            // The cut-image mask is shown once there are 5 or more friends and hidden below that.
            if (_fdatas.Count >= 5)
            {
                FBDetails.transform.FindChild("FBMoveContainer/Masks/cut-image").gameObject.SetActive(true);
            }
            else
            {
                FBDetails.transform.FindChild("FBMoveContainer/Masks/cut-image").gameObject.SetActive(false);
            }
            _fdatas = null;
        }
        else
        { 
            // With nobody to show, the list and the selection and ask buttons are hidden and
            // txt-dontplayalone is shown instead.
            thisTransform.FindChild("FBMoveContainer").gameObject.SetActive(false);
            thisTransform.FindChild("btn_asklive").gameObject.SetActive(false);
            thisTransform.FindChild("btn_selectall").gameObject.SetActive(false);
            thisTransform.FindChild("btn_selectGameFriend").gameObject.SetActive(false);
            thisTransform.FindChild("btn_selectAllFriend").gameObject.SetActive(false);
			thisTransform.FindChild("txt-dontplayalone").gameObject.SetActive(true);
        }
        StopLoadingIndicator();
    }
    /// <summary>
    /// The select-all icon is on only when the list is non-empty and every row is ticked; the ask
    /// button's disable overlay is on when no row is ticked.
    /// </summary>
    private void CheckSelectAll()
    {
        List<FriendsData> _fdatas = lstFriendData.FindAll(f => f.Id == 1);
        int Count_ = _fdatas.Count;
        if (lstFriendData.Count == 0)
        {
            thisTransform.FindChild("btn_selectall/img-icon").gameObject.SetActive(false);
        }
        else
        {
            thisTransform.FindChild("btn_selectall/img-icon").gameObject.SetActive(Count_ == lstFriendData.Count ? true : false);
        }
        thisTransform.FindChild("btn_asklive/img-disable").gameObject.SetActive(Count_ == 0 ? true : false);
    }
    /// <summary>
    /// Works as a toggle: if any row is unticked, all are ticked; otherwise all are unticked. Rows
    /// are reached by child position through Index, which relies on the container's children being
    /// in spawn order.
    /// </summary>
    private void SelectAll_InviteFriend()
    {
        List<FriendsData> _fdatas = lstFriendData.FindAll(data => data.Id == 0);
        GameObject obj1 = FBDetails.transform.FindChild("FBMoveContainer/Content-FBFriends").gameObject;
        if (_fdatas.Count > 0)//0-unselected friendData
        {
            foreach (FriendsData data in _fdatas)
            {
                GameObject item = obj1.transform.GetChild(data.Index).gameObject;
                data.Id = 1;
                item.transform.FindChild("btn_select/img-icon").gameObject.SetActive(true);
            }
        }
        else
        {
            _fdatas = lstFriendData.FindAll(data => data.Id == 1);
            foreach (FriendsData data in _fdatas)
            {
                GameObject item = obj1.transform.GetChild(data.Index).gameObject;
                data.Id = 0;
                item.transform.FindChild("btn_select/img-icon").gameObject.SetActive(false);
            }
        }
        CheckSelectAll();
    }
    private void InviteFriend()
    {
        // Sends only when at least one row is ticked and no request is pending.
        List<FriendsData> _fdatas = lstFriendData.FindAll(f => f.Id == 1);
        int _count = _fdatas.Count;
        if (_count > 0 && isSendInviteFriend == false)
        {
            foreach (FriendsData data in _fdatas)
            {
                friends_id.Add(data.friendUid);
            }
            List<string> temp = new List<string>();
            temp.Clear();
            // Passes a separate copy so the friends_id.Clear() below does not empty the list
            // handed to the request.
            temp = friends_id.GetRange(0, friends_id.Count);
            Fb_InviteFriend(temp);
        }
        friends_id.Clear();
    }

	void Fb_InviteFriend(List<string> friendId)
	{
        string title = "Send Life!";
        // Uses only the first space-separated word of the player's name.
        string message = FacebookHelper.instance.MeName.Split(' ')[0] + " Has asked you to send a life. Help Your Friend By Sending Life.";
        List<string> suggest_id = new List<string>();
        // Set before the request so repeated taps on the ask button are ignored until
        // invite_Callback runs.
        isSendInviteFriend = true;
        FacebookHelper.instance.SendAppRequest(title, message, friendId, "send_life", string.Empty, suggest_id, invite_Callback);
        suggest_id.Clear();
        suggest_id = null;
        title = null;
        message = null;
    }

    void invite_Callback(bool isSent)
    {
        
        // Cleared on both outcomes so the player can retry after a cancelled or failed request.
        isSendInviteFriend = false;
        if (isSent == true)
        {
            // On success the rows are cleared and the list rebuilt, which also advances the stored
            // paging offset when more than 50 friends exist.
            Transform masslist_parent = FBDetails.transform.FindChild("FBMoveContainer/Content-FBFriends");
            foreach (Transform child in masslist_parent)
            {
                Destroy(child.gameObject);
            }
            StartCoroutine("Display_FBContainer");
        }
    }

    /// <summary>
    /// Same clear-and-rebuild as a successful invite, without checking any result.
    /// </summary>
    void Device_Callback()
    {
        Transform masslist_parent = FBDetails.transform.FindChild("FBMoveContainer").FindChild("Content-FBFriends");
        foreach (Transform child in masslist_parent)
        {
            Destroy(child.gameObject);
        }
        StartCoroutine("Display_FBContainer");
    }
}
