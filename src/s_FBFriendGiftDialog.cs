/*
 * Builds a popup that lists the player's friends from FacebookHelper's server friend list, leaving
 * out the player, with one row per friend holding buttons to send that friend a life or extra
 * moves. Display_Friend is the entry point: it stores an optional level filter, waits for the
 * friend list to fill, then Display_FBContainer spawns the row prefabs and a parallel FriendsData
 * list at the same indices. OnTouchDownEvent raycasts each touch and routes row, close and invite
 * taps. Row taps recover the row index from the row's name into Tapid, and the send callbacks
 * later read Tapid to disable the tapped button. If no friends remain after filtering, the list is
 * hidden and an invite panel is shown instead.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class s_FBFriendGiftDialog : MonoBehaviour
{
    /// <summary>
    /// The "PopupBox" child found in Awake; every later row and panel lookup starts from it, so
    /// Awake must run before Display_Friend.
    /// </summary>
    private Transform thisTransform;
    private GameObject FBDetails;

    /// <summary>
    /// One record per spawned row. Id holds the life button's state and Buck_Id the move button's
    /// state: 1 means sending is possible, 2 means it is disabled or already sent.
    /// </summary>
    public class FriendsData
    {
        public int Id;
        public int Buck_Id;
        public int Index;
        public string friendUid;
        public string friendName;
        public bool isAppinstalled = false;
        public bool isImageDownload = false;
        public Texture2D UserPhoto;

        /// <summary>
        /// Parameter order differs from field order: the call in Display_FBContainer passes the
        /// life state as id and the move state as buck_Id.
        /// </summary>
        public FriendsData(int index, int id, string uid, string fname, bool isimagedownload, Texture2D userphoto, int buck_Id)
        {
            Index = index;
            Id = id;
            Buck_Id = buck_Id;

            friendUid = uid;
            friendName = fname;
            isImageDownload = isimagedownload;
            UserPhoto = userphoto;
        }
    }
    /// <summary>
    /// Entry j matches the row named "FB_FriendsContainer_j" and the j-th child of
    /// Content-FBFriends, so all three must stay in the same order.
    /// </summary>
    private List<FriendsData> listFriendData;
    /// <summary>
    /// Row index of the last tapped send button, set on each tap and read again when the matching
    /// send callback arrives.
    /// </summary>
    private int Tapid = 0;
    private GameObject LoadingBar;
    /// <summary>
    /// Number of 2.5-second retries made while the friend list is still empty; building goes ahead
    /// after 3.
    /// </summary>
    private int Check_Counter = 0;
    /// <summary>
    /// Zero means no level filter; any other value selects friends whose LastUnlockLevel equals it.
    /// </summary>
    private int LevelNumber = 0;

    #region UNITY CALL-BACK METHODS

    private void Awake()
    {
        thisTransform = transform.FindChild("PopupBox");
    }
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // Both touch and mouse presses go to the same handler; OnDisable removes both, so a hidden
        // popup stops reacting.
        Gesture.onTouchDownE += OnTouchDownEvent;
        Gesture.onMouse1DownE += OnTouchDownEvent;
    }

    private void OnDisable()
    {
        Gesture.onTouchDownE -= OnTouchDownEvent;
        Gesture.onMouse1DownE -= OnTouchDownEvent;
    }
    #endregion UNITY CALL-BACK METHODS

    #region OTHER PRIVATE METHODS
    private void AddDataInFacebook()
    {
    }

    private void OnTouchDownEvent(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10);
        if (hit.collider != null)
        {
            // Row buttons are recognised by their parent's name prefix, which is tested before the
            // close and invite names.
            if (hit.transform.parent.name.Contains("FB_FriendsContainer_"))
            {
                if (GameController.instance.isTouchAvailable())
                {
                    // isTouchAvailable plus the 0.6-second block keep a quick double tap from
                    // sending twice.
                    GameController.instance.DisableTouchForDelay(.6f);
                    GameController.instance.AddButtonTouchEffect(hit.transform, true);
                    if (hit.transform.name.Contains("btn_energy"))
                    {
                        Fb_SendEnergyFriend(hit.transform.parent.name);
                    }
                    else if (hit.transform.name.Contains("btn_move"))
                    {
                        Fb_SendMovesFriend(hit.transform.parent.name);
                    }
                }
            }
            else if (hit.collider.name == "btn-close-fbFriend")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hit.transform, true);
                    // The 0.5-second delay lets the button touch effect play before the popup
                    // closes; the method is invoked by name.
                    Invoke("OnClosePress", 0.5f);
                }
            }
            else if (hit.transform.name.Contains("btn_fbInviteFriends"))
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.5f);
                    GameController.instance.AddButtonTouchEffect(hit.transform, true);
                    Invoke("OnInviteClick", 0.5f);
                }
            }
        }
    }

    private void OnInviteClick()
    {
        // Closes this popup first, then spawns the invite popup and pushes it as the new window.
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
    /// Spawns only when no indicator exists. isEnabled shows the backlay and starts the 10-second
    /// timeout; Display_Friend passes false, so neither happens there.
    /// </summary>
    private void StartLoadingIndicator(bool isEnabled = true)
    {
        if (LoadingBar == null)
        {
            LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar", false);
            LoadingBar.transform.parent = transform;
            LoadingBar.transform.localPosition = new Vector3(0, 0, -1);
            LoadingBar.transform.FindChild("background-backlay").GetComponent<Renderer>().enabled = isEnabled;
            if (isEnabled)
            {
                StartCoroutine("StartThresholdTimer");
            }
        }
    }

    /// <summary>
    /// Uses realtimeSinceStartup, so Time.timeScale does not affect it; after 10 seconds it
    /// restores touch and removes the indicator. Each yield waits one frame.
    /// </summary>
    IEnumerator StartThresholdTimer()
    {
        float pauseTime = Time.realtimeSinceStartup + 10f;
        while (Time.realtimeSinceStartup < pauseTime)
            yield return 0;

        GameController.instance.EnableTouch();
        StopLoadingIndicator();
    }

    private void StopLoadingIndicator()
    {
        if (LoadingBar != null)
        {
            // The coroutine is stopped by the same string name it was started with, which is
            // required for StopCoroutine to find it.
            StopCoroutine("StartThresholdTimer");
            Destroy(LoadingBar);
            LoadingBar = null;
        }
    }

    /// <summary>
    /// set user deatils on friend window 
    /// </summary>
    public void Display_Friend(int LevelNo = 0)
    {
        LevelNumber = LevelNo;
        Check_Counter = 0;

        StartLoadingIndicator(false);
        Display_FriendContainer();
    }

    private void Display_FriendContainer()
    {
        // The result is used only to decide whether to retry; Display_FBContainer filters the list
        // again itself.
        List<FacebookHelper.ServerFriendsData> Lst_FriendData = FacebookHelper.instance.lstServerFriendData.FindAll(f => f.id != FacebookHelper.instance.MeId);

        // Check_Counter goes 0→1→2→3, so an empty list is rechecked at most three times (about 7.5
        // seconds) before building anyway.
        if (Lst_FriendData.Count < 1 && Check_Counter < 3)
        {
            Check_Counter++;
            Invoke("Display_FriendContainer", 2.5f);
        }
        else
        {
            Display_FBContainer();
        }
    }

    private void Display_FBContainer()
    {
        FBDetails = thisTransform.gameObject;

        List<FacebookHelper.ServerFriendsData> Lst_FriendData = FacebookHelper.instance.lstServerFriendData.FindAll(
            f => f.id != FacebookHelper.instance.MeId);

        // With a level filter, for example LevelNumber 12, only friends at level 12 are listed; if
        // none match, it falls back to every friend.
        if (LevelNumber != 0)
        {
            Lst_FriendData = FacebookHelper.instance.lstServerFriendData.FindAll(
                                f => f.LastUnlockLevel == LevelNumber
                                && f.id != FacebookHelper.instance.MeId);

            if (Lst_FriendData.Count < 1)
            {
                Lst_FriendData = FacebookHelper.instance.lstServerFriendData.FindAll(f => f.id != FacebookHelper.instance.MeId);
            }
        }
        if (Lst_FriendData.Count >= 1 && Lst_FriendData[0].id != FacebookHelper.instance.MeId)
        {
            GameObject contentContainer_go = FBDetails.transform.FindChild("FBMoveContainer").FindChild("Content-FBFriends").gameObject;
            // The container stays inactive while rows are added and is reactivated once all are
            // placed.
            contentContainer_go.SetActive(false);
            listFriendData = new List<FriendsData>();
            listFriendData.Clear();
            GameObject p_FriendContainer;
            int j = 0;
            // Rows start at y 2.2 and each next row is 1.2 lower: j=3 sits at 2.2 − 3.6 = −1.4.
            // Scroll length is count × 1.2, so 5 friends give 6.
            float yPos = 2.2f;
            float itemHeight = 1.2f;
            int totalFriends = Lst_FriendData.Count;
            contentContainer_go.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = totalFriends * itemHeight;
            foreach (FacebookHelper.ServerFriendsData friendData in Lst_FriendData)
            {
                p_FriendContainer = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBFRGiftContainer", false);
                // The numeric suffix is read back in the send methods:
                // "FB_FriendsContainer_3".Split('_')[2] is "3".
                p_FriendContainer.name = "FB_FriendsContainer_" + j;
                p_FriendContainer.transform.parent = contentContainer_go.transform;
                p_FriendContainer.transform.localScale = Vector3.one;
                p_FriendContainer.transform.localPosition = new Vector3(0f, yPos, 0f);

                // Shows the first word of the name, unescaped; more than 10 characters becomes the
                // first 9 plus "..", so a 12-character name shows as 11.
                string datastr = System.Text.RegularExpressions.Regex.Unescape(friendData.name.Split(' ')[0]);
                if (datastr.Length > 10) datastr = datastr.Substring(0, 9) + "..";
                p_FriendContainer.transform.FindChild("txt-name").GetComponent<TextMesh>().text = datastr;
                datastr = string.Empty;
                if (friendData.isImageLoaded)
                {
                    p_FriendContainer.transform.FindChild("img-fbuserframe/FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = friendData.photoTexture;
                }
                else
                {
                    // When the photo has not arrived yet, s_FBImageUpdate is attached with the
                    // friend's id and swaps the texture in when the image loads.
                    p_FriendContainer.transform.FindChild("img-fbuserframe/FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id = friendData.id;
                }
                int sendEnergyId = 1;
                int sendMoveId = 1;

                if (friendData.id != FacebookHelper.instance.MeId)
                {
                    // A friend who cannot receive a gift gets state 2, a disabled collider and the
                    // visible disabled overlay.
                    if (!friendData.canSendLife)
                    {
                        sendEnergyId = 2;
                        p_FriendContainer.transform.FindChild("btn_energy").GetComponent<Collider2D>().enabled = false;
                        p_FriendContainer.transform.FindChild("btn_energy/btn-disable").gameObject.SetActive(true);
                    }
                    if (!friendData.canSendMove)
                    {
                        sendMoveId = 2;
                        p_FriendContainer.transform.FindChild("btn_move").GetComponent<Collider2D>().enabled = false;
                        p_FriendContainer.transform.FindChild("btn_move/btn-disable").gameObject.SetActive(true);

                    }
                }
                else
                {
                    p_FriendContainer.transform.FindChild("btn_energy").gameObject.SetActive(false);
                    p_FriendContainer.transform.FindChild("btn_move").gameObject.SetActive(false);
                }
                listFriendData.Add(new FriendsData(j, sendEnergyId, friendData.id, friendData.name, friendData.isImageLoaded, friendData.photoTexture, sendMoveId));
                j++;

                yPos -= itemHeight;
            }
            p_FriendContainer = null;
            contentContainer_go.SetActive(true);
            // The cut-image mask is shown only when there are 5 or more rows.
            if (Lst_FriendData.Count >= 5)
                FBDetails.transform.FindChild("FBMoveContainer/Masks/cut-image").gameObject.SetActive(true);
            else
                FBDetails.transform.FindChild("FBMoveContainer/Masks/cut-image").gameObject.SetActive(false);
        }
        else
        {
            // Empty list: hide the scroll list and show the invite panel, using the player's own
            // photo if it has already loaded.
            thisTransform.FindChild("FBMoveContainer").gameObject.SetActive(false);
            int index = FacebookHelper.instance.lstServerFriendData.FindIndex(f => f.id == FacebookHelper.instance.MeId);
            if (index > -1 && FacebookHelper.instance.lstServerFriendData[index].isImageLoaded)
            {
                thisTransform.FindChild("InviteFriendContainer/p_FBFriendContainer/FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = FacebookHelper.instance.lstServerFriendData[index].photoTexture;
            }
            thisTransform.FindChild("InviteFriendContainer").gameObject.SetActive(true);
        }


        StopLoadingIndicator();
    }

    void Fb_SendEnergyFriend(string hitName)
    {
        // Takes the row index from the third '_'-separated part of the row name.
        Tapid = int.Parse(hitName.Split('_')[2]);
        List<string> ListToSend = new List<string>();

        string msgHeading = "Send Life!";
        string msgBody = FacebookHelper.instance.MeName + " has sent you a life in Balloon Paradise!";

        List<string> MessageStarters = new List<string>();

        ListToSend.Add(listFriendData[Tapid].friendUid);

        // Sends a "send_life" app request to this single friend; SendEnergy_Callback is told
        // whether it went through.
        FacebookHelper.instance.SendAppRequest(msgHeading, msgBody, ListToSend, "send_life",
                 string.Empty, MessageStarters, SendEnergy_Callback);

        MessageStarters.Clear();
        MessageStarters = null;
        ListToSend.Clear();
        ListToSend = null;
        msgHeading = null;
        msgBody = null;
    }

    /// <summary>
    /// send enery callback.
    /// </summary>
    /// <param name="isSent">If set to <c>true</c> the life was sent.</param>
    private void SendEnergy_Callback(bool isSent)
    {
        StopLoadingIndicator();
        if (isSent)
        {
            // GetChild(Tapid) relies on rows being parented in spawn order, so child index equals
            // row index.
            thisTransform.FindChild("FBMoveContainer/Content-FBFriends").GetChild(Tapid).FindChild("btn_energy/btn-disable").gameObject.SetActive(true);
            thisTransform.FindChild("FBMoveContainer/Content-FBFriends").GetChild(Tapid).FindChild("btn_energy").GetComponent<Collider2D>().enabled = false;
            // Keeps the record in step with the now disabled life button.
            listFriendData[Tapid].Id = 2;
        }
    }

    /// <summary>
    /// send extra moves to the tapped friend.
    /// </summary>
    void Fb_SendMovesFriend(string hitName)
    {
        Tapid = int.Parse(hitName.Split('_')[2]);

        List<string> ListToSend = new List<string>();
        List<string> MessageStarters = new List<string>();

        string msgHeading = "Send Moves!";
        string msgBody = FacebookHelper.instance.MeName + " Sent You Extra Move In Balloon Paradise!";
        ListToSend.Add(listFriendData[Tapid].friendUid);

        FacebookHelper.instance.SendAppRequest(msgHeading, msgBody, ListToSend, "send_move",
                 string.Empty, MessageStarters, SendMoves_Callback);

        MessageStarters.Clear();
        MessageStarters = null;
        ListToSend.Clear();
        ListToSend = null;
        msgHeading = null;
        msgBody = null;
    }

    private void SendMoves_Callback(bool isSent)
    {
        if (isSent)
        {
            // The analytics event is logged only when the move gift was actually sent.
            GameController.instance.LogFlurryEvent("Social", "6_Send_Gift_From", "Click_On_Multiple_Friend_Popup_Episode_Screen");
            thisTransform.FindChild("FBMoveContainer/Content-FBFriends").GetChild(Tapid).FindChild("btn_move/btn-disable").gameObject.SetActive(true);
            thisTransform.FindChild("FBMoveContainer/Content-FBFriends").GetChild(Tapid).FindChild("btn_move").GetComponent<Collider2D>().enabled = false;
            // Keeps the record in step with the now disabled move button.
            listFriendData[Tapid].Buck_Id = 2;
        }
    }
    #endregion OTHER PRIVATE METHODS
}
