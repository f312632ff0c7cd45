/*
 * Places Facebook friend avatars on the episode map at the level each friend last unlocked, and
 * keeps a badge on the message button showing how many app requests are pending. When Facebook and
 * the friend list are enabled, OnEnable subscribes touch and FacebookHelper events and checks app
 * requests; otherwise the message button is hidden. Update_Episode clears old markers and
 * refreshes the badge, then Display_Level and Display_LevelInfo build new markers 0.7 s later.
 * Each marker's name encodes a friend count and a level or list index, which OpenFriendsDialog
 * parses on a tap, so the naming and the parsing must agree. Markers stay in fb_Display until
 * DestroyObject_GameObject removes them.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class FB_LevelSelect : MonoBehaviour
{
    /// <summary>
    /// Level container of the episode the latest marker was placed in; reassigned for each marker.
    /// </summary>
    public Transform Episode;
    private Transform thisTransform;
    public int Current_Episodeno;

    public bool isEpisodeLocked = true;
    /// <summary>
    /// Friends shown on the map, sorted by level; single-friend markers store an index into this
    /// list, so it must stay unchanged between building the markers and handling a tap.
    /// </summary>
    private List<LevelDataClass> fb_Data = new List<LevelDataClass>();
    /// <summary>
    /// Every marker placed on the map, so they can be destroyed together.
    /// </summary>
    private List<GameObject> fb_Display = new List<GameObject>();

    void OnEnable()
    {
        isEpisodeLocked = true;

        // Found again on every enable; the badge and message button paths below are relative to
        // it.
        thisTransform = transform.FindChild("EpisodeContainer/common_elements");
        if (Constants.ISFACEBOOKAVAILABLE && Constants.EnableFacebookFriendList)
        {
            Gesture.onTouchDownE += OnTouchDownEvent;
            Gesture.onMouse1DownE += OnTouchDownEvent;
            FacebookHelper.OnCheckAppRequest += HandleOnCheckAppRequest;
            FacebookHelper.OnFBLoginResponse += HandleOnFBLoginResponse;
            FacebookHelper.OnFBDisplayScreen += HandleOnResponse;
            // Asks FacebookHelper to check pending app requests; the badge is refreshed when
            // OnCheckAppRequest fires.
            FacebookHelper.instance.CheckAppRequest(AppRequest_Result);
        }
        else
        {
            thisTransform.FindChild("rightColumn/btn-Fbmsg").gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        // Same condition as OnEnable, so handlers are removed on the path that added them, and
        // markers are destroyed when the screen hides.
        if (Constants.ISFACEBOOKAVAILABLE && Constants.EnableFacebookFriendList)
        {
            DestroyObject_GameObject();
            FacebookHelper.OnCheckAppRequest -= HandleOnCheckAppRequest;
            FacebookHelper.OnFBLoginResponse -= HandleOnFBLoginResponse;
            FacebookHelper.OnFBDisplayScreen -= HandleOnResponse;
            Gesture.onTouchDownE -= OnTouchDownEvent;
            Gesture.onMouse1DownE -= OnTouchDownEvent;
        }
    }

    /// <summary>
    /// Public refresh: markers are cleared and the badge updated at once, while new markers are
    /// built 0.7 s later by Display_Level; in special mode nothing happens.
    /// </summary>
    public void Update_Episode()
    {
        if (!s_episodeScreen.IsSpecialMode)
        {
            DestroyObject_GameObject();
            UpdateApprequst_Data();
            Invoke("Display_Level", 0.7f);
        }
    }

    /// <summary>
    /// Reacts to FacebookHelper's display event; only with a logged-in user outside special mode
    /// does it tell the s_episodeScreen on this object that syncing finished.
    /// </summary>
    void HandleOnResponse()
    {
        if (!s_episodeScreen.IsSpecialMode)
        {
            if (FacebookHelper.instance.isUserLoggedIn())
            {
                Display_Episode();
            }
        }
    }

    void Display_Episode()
    {
        if (!s_episodeScreen.IsSpecialMode)
        {
            GetComponent<s_episodeScreen>().OnFbSyncComplete();
        }
    }

    void OnTouchDownEvent(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D hits = Physics2D.Raycast(ray.origin, ray.direction, 10f);
        if (hits.collider != null)
        {
            // Marker colliders carry names built in Display_LevelInfo; this prefix identifies any
            // marker, single or group.
            if (hits.collider.name.Contains("FBLevelFRImg_"))
            {
                // Opening a friend dialog needs both free touch and a network connection.
                if (GameController.instance.isTouchAvailable() && GameController.instance.isInternetAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hits.transform, true);
                    // Started by method name, with the tapped transform as its argument.
                    StartCoroutine("OpenFriendsDialog", hits.transform);
                }
            }
            else if (hits.collider.name == "EpisodeFriends")
            {
                // A tap on EpisodeFriends closes the current window.
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hits.transform, true);
                    GameController.instance.OnCloseButtonPressed(true);
                }
            }
        }
    }

    IEnumerator OpenFriendsDialog(Transform hitObject)
    {
        // The name splits on '_' into prefix, count and a third number; e.g. "FBLevelFRImg_3_42"
        // gives a count of 3 and level 42, while "FBLevelFRImg_1_5" gives a count of 1 and index 5
        // into fb_Data.
        int frndCount = int.Parse(hitObject.name.Split(new char[] { '_' })[1]);
        yield return new WaitForSeconds(0.3f);
        // A group marker opens the gift dialog for that level, passing the level number from the
        // name.
        if (frndCount > 1)
        {
            GameObject FBFriendDialog = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBFriendGiftDialog");
            FBFriendDialog.GetComponent<s_FBFriendGiftDialog>().Display_Friend(int.Parse(hitObject.name.Split(new char[] { '_' })[2]));

            GameController.instance.PushWindow(FBFriendDialog);
        }
        else
        {
            // When the marker sits in the Content-FBFriends list, that window is closed before the
            // gift screen opens.
            if (hitObject.parent.name == "Content-FBFriends")
            {
                GameController.instance.OnCloseButtonPressed(true);
            }

            GameObject fbGiftScreen = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FB_EpisodeGift", true);
            // For a single marker the third number is an index into fb_Data, so fb_Data must still
            // match the list used when the marker was named.
            fbGiftScreen.GetComponent<s_FBLevelFriendData>().SetFriendData(fb_Data[int.Parse(hitObject.name.Split(new char[] { '_' })[2])]._id);
            GameController.instance.PushWindow(fbGiftScreen);

        }
    }

    void AppRequest_Result(bool isresult)
    {

    }

    void HandleOnCheckAppRequest()
    {
        UpdateApprequst_Data();
    }

    /// <summary>
    /// Only a logout changes the map here: markers are removed and the badge refreshed, while a
    /// login leaves them until the next refresh.
    /// </summary>
    void HandleOnFBLoginResponse()
    {
        if (!FacebookHelper.instance.isUserLoggedIn())
        {
            DestroyObject_GameObject();
            UpdateApprequst_Data();
        }
    }

    void UpdateApprequst_Data()
    {
        // The badge is hidden first so it disappears when no requests remain, then shown with the
        // count, e.g. "3", when some exist.
        thisTransform.FindChild("rightColumn/btn-Fbmsg/img-bage").gameObject.SetActive(false);
        if (FacebookHelper.instance.lstappRequestsData.Count > 0)
        {
            thisTransform.FindChild("rightColumn/btn-Fbmsg/img-bage").gameObject.SetActive(true);
            thisTransform.FindChild("rightColumn/btn-Fbmsg/img-bage/txt-count").GetComponent<UnityEngine.UI.Text>().text = FacebookHelper.instance.lstappRequestsData.Count.ToString();
        }
    }

    void Display_Level()
    {
        if (!s_episodeScreen.IsSpecialMode)
        {
            Display_LevelInfo();
        }
    }

    void DestroyObject_GameObject()
    {
        // Destroys each marker, then clears the list so later calls start empty.
        for (int i = 0; i < fb_Display.Count; i++)
        {
            Destroy(fb_Display[i]);
        }
        fb_Display.Clear();
    }

    void Display_LevelInfo()
    {
        if (FacebookHelper.instance.isUserLoggedIn())
        {
            if (FacebookHelper.instance.lstServerFriendData.Count > 0)
            {
                // The range spans level 0 to TOTAL_LEVELS, so every friend in that range except
                // the player is collected.
                int StartLevel = 0;
                int EndLevel = Constants.TOTAL_LEVELS;

                List<FacebookHelper.ServerFriendsData> friendlist = FacebookHelper.instance.lstServerFriendData.FindAll(f => f.LastUnlockLevel >= StartLevel && f.LastUnlockLevel <= EndLevel && f.id != FacebookHelper.instance.MeId);
                if (StartLevel > Constants.TOTAL_LEVELS)
                {
                    friendlist = FacebookHelper.instance.lstServerFriendData.FindAll(f => f.LastUnlockLevel >= StartLevel && f.id != FacebookHelper.instance.MeId);
                }


                // Rebuilt from scratch on each call so the indexes in marker names match this
                // call's list.
                fb_Data.Clear();
                foreach (var friendData in friendlist)
                {
                    fb_Data.Add(new LevelDataClass(friendData.id, friendData.name, friendData.LastUnlockLevel, friendData.isImageLoaded, friendData.photoTexture, friendData.SpritePhoto));
                }
                if ((fb_Data.Count) > 0)
                {
                    // Sorting by level puts friends on the same level next to each other, and
                    // fb_level marks a level as handled, so each level gets one marker at its
                    // first entry. Because fb_level starts at 0, friends whose level is 0 get no
                    // marker.
                    fb_Data = fb_Data.OrderBy(data => data._level).ToList();
                    GameObject fb_objectDisplay;
                    int fb_level = 0;
                    if (StartLevel <= Constants.TOTAL_LEVELS)
                    {
                        foreach (var data in fb_Data)
                        {
                            var currData = data;
                            if (fb_level != currData._level)
                            {
                                fb_level = currData._level;

                                // Counts the friends on this level to choose between a group
                                // marker and a single one.
                                int frndCount = fb_Data.FindAll(levelData => levelData._level == currData._level).Count;
                                if (frndCount > 1)
                                {
                                    fb_objectDisplay = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBMultiFriend");
                                    fb_objectDisplay.gameObject.SetActive(false);
                                    // A group marker is named with the friend count and the level,
                                    // e.g. "FBLevelFRImg_3_42", and shows the photo of the first
                                    // friend at that level.
                                    fb_objectDisplay.name = "FBLevelFRImg_" + frndCount + "_" + currData._level;
                                    if (currData._isImageLoaded)
                                    {
                                        fb_objectDisplay.transform.FindChild("FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = currData._photoTexture as Texture;
                                    }
                                    else
                                    {
                                        // Without a loaded photo, the friend id is handed to an
                                        // added s_FBImageUpdate component.
                                        fb_objectDisplay.transform.FindChild("FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id = currData._id;
                                    }
                                }
                                else
                                {
                                    // A single marker is named with the friend's index in fb_Data,
                                    // e.g. "FBLevelFRImg_1_5".
                                    int idx = fb_Data.FindIndex(f => f._id == currData._id);
                                    fb_objectDisplay = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBSingleFriend");
                                    fb_objectDisplay.gameObject.SetActive(false);
                                    fb_objectDisplay.name = "FBLevelFRImg_1" + "_" + idx;
                                    if (currData._isImageLoaded)
                                    {
                                        fb_objectDisplay.transform.FindChild("FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = currData._photoTexture as Texture;
                                    }
                                    else
                                    {
                                        fb_objectDisplay.transform.FindChild("FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id = currData._id;
                                    }
                                    // A marker for the player's own id has its collider disabled,
                                    // so raycasts do not hit it.
                                    if (currData._id == FacebookHelper.instance.MeId)
                                        fb_objectDisplay.GetComponent<Collider2D>().enabled = false;
                                }

                                Current_Episodeno = 1;
                                // Episodes hold 15 levels: level 30 gives 30 / 15 + 0 = episode 2,
                                // and level 31 gives 31 / 15 + 1 = episode 3.
                                int ep = (fb_level % 15 == 0) ? 0 : 1;
                                Current_Episodeno = (fb_level / 15) + ep;

                                Episode = transform.FindChild("EpisodeContainer/EpisodeContent/Episode-Container-" + Current_Episodeno + "/EpisodeContainer");

                                // Slot within the episode: level 30 gives 30 - 15 = slot 15, and
                                // level 31 gives 31 - 30 = slot 1.
                                int CurrentLevelno = fb_level - ((Current_Episodeno - 1) * 15);
                                // A marker is placed only when the episode has a matching level
                                // slot; otherwise it is destroyed below.
                                if (Episode.FindChild("level-" + CurrentLevelno) != null)
                                {
                                    fb_objectDisplay.transform.parent = Episode.FindChild("level-" + CurrentLevelno);
                                    if (!isEpisodeLocked)
                                    {
                                        fb_objectDisplay.transform.localPosition = fb_objectDisplay.transform.position;
                                    }
                                    else
                                    {
                                        fb_objectDisplay.transform.localPosition = new Vector3(fb_objectDisplay.transform.position.x, fb_objectDisplay.transform.position.y, fb_objectDisplay.transform.position.z - 1.5f);
                                    }


                                    // At any level other than the player's last unlocked one, the
                                    // marker sits at a fixed offset. At that level the offset
                                    // depends on the slot, e.g. slot 9 gives (-77, -39, -6.1) and
                                    // slots 4 to 7 give (34, -60, -6.1).
                                    if (fb_level != GameController.LastUnlockedLevel)
                                    {
                                        fb_objectDisplay.transform.localPosition = new Vector3(34f, 25f, -6.1f);
                                    }
                                    else
                                    {
                                        switch (CurrentLevelno)
                                        {
                                            case 1:
                                            case 2:
                                            case 3:
                                            case 8:
                                            case 10:
                                            case 11:
                                            case 12:
                                            case 13:
                                            case 14:
                                            case 15:
                                                fb_objectDisplay.transform.localPosition = new Vector3(-80f, 25f, -6.1f);
                                                break;
                                            case 4:
                                            case 5:
                                            case 6:
                                            case 7:
                                                fb_objectDisplay.transform.localPosition = new Vector3(34f, -60f, -6.1f);
                                                break;
                                            case 9:
                                                fb_objectDisplay.transform.localPosition = new Vector3(-77f, -39f, -6.1f);
                                                break;
                                            default:
                                                fb_objectDisplay.transform.localPosition = new Vector3(34f, 25f, -6.1f);
                                                break;
                                        }
                                    }
                                    // The marker was spawned inactive and is shown only after
                                    // parenting and positioning, then scaled to 113.6 on each
                                    // axis.
                                    fb_objectDisplay.SetActive(true);
                                    fb_objectDisplay.transform.localScale = new Vector3(113.6f, 113.6f, 113.6f);

                                    // Recorded so DestroyObject_GameObject can remove it on the
                                    // next refresh or on disable.
                                    fb_Display.Add(fb_objectDisplay);
                                    fb_objectDisplay = null;
                                }
                                else
                                {
                                    Destroy(fb_objectDisplay);
                                    fb_objectDisplay = null;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Copy of one friend's id, name, level and photo data, taken when the markers are built.
    /// </summary>
    public class LevelDataClass
    {
        public int _level;
        public Texture2D _photoTexture;
        public Sprite _photo;
        public bool _isImageLoaded;
        public string _name;
        /// <summary>
        /// Defaults to "0", but the constructor always replaces it.
        /// </summary>
        public string _id = "0";
        public LevelDataClass(string id, string name, int level, bool isImageLoaded, Texture2D photoTexture, Sprite photo)
        {
            _id = id;
            _name = name;
            _level = level;
            _isImageLoaded = isImageLoaded;
            _photoTexture = photoTexture;
            _photo = photo;
        }
    }
}
