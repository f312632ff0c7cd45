/*
 * Shows a popup that brags on Facebook about getting ahead of friends at a level, with looping
 * cloud animations behind it. A caller invokes AhedadFriend, whose coroutine fills in the player's
 * name and photo. In single-friend mode it also fills one friend's name and photo and stores that
 * friend's id and display name in fields. Touches are raycast against the UI camera and dispatched
 * by collider name. The brag button schedules OnPublishBtnClick, which opens the post dialog and
 * reports to BragFriendResult; the checkmark toggles the AllowBrag preference; the close buttons
 * close the window.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FB_AheadFriend : MonoBehaviour
{
    /// <summary>
    /// Popup root, resolved in Awake; every label and photo lookup below is relative to it, so
    /// Awake must run before AhedadFriendWithDelay.
    /// </summary>
    private Transform thisTransform;
    public Transform cloud1, cloud2, cloud3;
    /// <summary>
    /// True when bragging about all friends; it selects the text, the image and the delays in the
    /// touch handler, publish and result steps.
    /// </summary>
    private bool isAheadAll;
    /// <summary>
    /// Set only in single mode, e.g. "Sam." or "Sam &amp; 2 Other.", and used as the post button
    /// text.
    /// </summary>
    private string FriendName = string.Empty;
    private GameObject LoadingBar;
    private int LevelNo;
    /// <summary>
    /// Id of the friend shown in box_2; it feeds both the server image request and the banner image
    /// URL, so both name the same file. It stays empty if no friend matched.
    /// </summary>
    private string friendId = string.Empty;

    void Awake()
    {
        thisTransform = transform.FindChild("PopupBox");
        CloadAnimation();
    }

    /// <summary>
    /// Each cloud loops back and forth between its start and a small diagonal offset, e.g. cloud1
    /// moves +0.25 on x and y over 1.8 s and returns; the different offsets and times keep the
    /// three out of step.
    /// </summary>
    void CloadAnimation()
    {
        if (cloud1)
        {
            iTween.MoveTo(cloud1.gameObject, iTween.Hash("x", cloud1.localPosition.x + 0.25f, "y", cloud1.localPosition.y + 0.25f, "time", 1.8f, "islocal", true, "looptype", "pingpong", "easetype", "linear"));
            iTween.MoveTo(cloud2.gameObject, iTween.Hash("x", cloud2.localPosition.x - 0.30f, "y", cloud2.localPosition.y + 0.30f, "time", 2f, "islocal", true, "looptype", "pingpong", "easetype", "linear"));
            iTween.MoveTo(cloud3.gameObject, iTween.Hash("x", cloud3.localPosition.x + 0.35f, "y", cloud3.localPosition.y + 0.35f, "time", 2.4f, "islocal", true, "looptype", "pingpong", "easetype", "linear"));
        }
    }

    /// <summary>
    /// Handlers are added here and removed in OnDisable so a hidden popup does not react to taps.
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

    void OnTouchDownEvent(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        // A 2D raycast of 10 units from the UI camera; the name of the collider it hits decides
        // which button was pressed.
        RaycastHit2D hits = Physics2D.Raycast(ray.origin, ray.direction, 10f);
        if (hits.collider != null)
        {
            if (hits.collider.name == "btn-fbbragfriend")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.AddButtonTouchEffect(hits.transform, true);
                    if (!isAheadAll)
                    {
                        // Single mode first asks the server for the "ahead_single" image of this
                        // friend, then publishes 1.5 s later; touch stays blocked for 2 s, which
                        // covers that wait.
                        GameController.instance.DisableTouchForDelay(2f);
                        ServerDataManager.instance.SetFBPostImage("ahead_single", friendId);
                        Invoke("OnPublishBtnClick", 1.5f);
                    }
                    else
                    {
                        GameController.instance.DisableTouchForDelay(0.6f);
                        Invoke("OnPublishBtnClick", 0.5f);
                    }
                }
            }
            else if (hits.collider.name == "btn-checkmark")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hits.transform, true);
                    onCheckBtnClick(hits.transform);
                }
            }
            else if (hits.collider.name == "btn-aheadsingleclose" || hits.collider.name == "btn-aheadallclose")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hits.transform, true);
                    // Closing is delayed 0.5 s, inside the 0.6 s touch block, so the press effect
                    // can show first.
                    Invoke("OnClosePress", 0.5f);
                }
            }
        }
    }

    void OnClosePress()
    {
        GameController.instance.OnCloseButtonPressed(true);
    }

    /// <summary>
    /// Entry point for callers; the fill work runs 0.1 s later in a coroutine.
    /// </summary>
    public void AhedadFriend(int _levelNo, bool _isAheadAll)
    {
        StartCoroutine(AhedadFriendWithDelay(_levelNo, _isAheadAll));
    }

    private IEnumerator AhedadFriendWithDelay(int _levelNo, bool _isAheadAll)
    {
        yield return new WaitForSeconds(0.1f);
        isAheadAll = _isAheadAll;

        // LevelNo is parsed from the string in Constants.LevelNo, which must hold an integer or
        // int.Parse throws.
        LevelNo = int.Parse(Constants.LevelNo);

        // The player's own entry; the lines below index the list with it, so that entry must be
        // present.
        int index = FacebookHelper.instance.lstServerFriendData.FindIndex(f => f.id == FacebookHelper.instance.MeId);

        if (FacebookHelper.instance.lstServerFriendData[index].isImageLoaded)
        {
            thisTransform.FindChild("box_1/FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = FacebookHelper.instance.lstServerFriendData[index].photoTexture as Texture;
        }
        else
        {
            thisTransform.FindChild("box_1/FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id = FacebookHelper.instance.lstServerFriendData[index].id;
        }

        // Only the first word of the name is shown, cut to 7 characters plus "..", e.g.
        // "Alexandra" becomes "Alexand..".
        string _name = FacebookHelper.instance.lstServerFriendData[index].name.Split(' ')[0];
        if (_name.Length > 7)
        {
            _name = _name.Substring(0, 7) + "..";
        }
        thisTransform.FindChild("box_1/txt_name").GetComponent<TextMesh>().text = _name;
        if (!isAheadAll)
        {
            // Friends whose last unlocked level equals this level, excluding the player; if none
            // match, box_2 and friendId are left as they were.
            List<FacebookHelper.ServerFriendsData> Friendlist = FacebookHelper.instance.lstServerFriendData.FindAll(data => data.LastUnlockLevel == LevelNo && data.id != FacebookHelper.instance.MeId);

            foreach (var friendData in Friendlist)
            {
                FriendName = friendData.name.Split(' ')[0];
                _name = FriendName;
                string txt_Display = LocaleManager.instance.GetLocaleString("txt_bragAhead2");
                int FriendCount = 0;
                // With three matches, FriendName becomes e.g. "Sam & 2 Other." and the
                // txt_bragAhead1 text is used; a single match gives "Sam." with txt_bragAhead2.
                if (Friendlist.Count > 1)
                {
                    FriendCount = Friendlist.Count - 1;
                    txt_Display = LocaleManager.instance.GetLocaleString("txt_bragAhead1");
                    FriendName += " & " + FriendCount + " Other";
                }
                FriendName += ".";
                if (_name.Length > 7)
                {
                    _name = _name.Substring(0, 7) + "..";
                }
                thisTransform.FindChild("txt-msg-1").GetComponent<LocaleText>().SetLocaleStringWithWrap(txt_Display);

                if (friendData.isImageLoaded)
                {
                    thisTransform.FindChild("box_2/FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = friendData.photoTexture as Texture;
                }
                else
                {
                    thisTransform.FindChild("box_2/FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id = friendData.id;
                }
                friendId = friendData.id;
                thisTransform.FindChild("box_2/txt_name").GetComponent<TextMesh>().text = _name;
                // Only the first matching friend is shown; the count of the others is already in
                // FriendName.
                break;
            }
        }
    }

    void onCheckBtnClick(Transform hitobject)
    {
        // The colour reflects the new state: a stored 1 turns dark and becomes 0, anything else
        // turns green and becomes 1; a missing key reads as 0.
        hitobject.GetChild(0).GetComponent<tk2dSprite>().color = PlayerPrefs.GetInt("AllowBrag") == 1 ? new Color(0.13f, 0.11f, 0.1f) : new Color(0.62f, 0.71f, 0.11f);
        PlayerPrefs.SetInt("AllowBrag", PlayerPrefs.GetInt("AllowBrag") == 0 ? 1 : 0);
    }

    void OnPublishBtnClick()
    {
        // Nothing happens when the user is not logged in.
        if (FacebookHelper.instance.isUserLoggedIn())
        {
            string btnName = string.Empty, text = string.Empty, imageURL = string.Empty;
            if (isAheadAll)
            {
                text = "Passed level " + LevelNo + " and got ahead of all friends.";
                btnName = "Yeah! I got ahead of all friends";
                imageURL = FacebookHelper.instance.FBPost_Image_Path + "ahead_all.png";
            }
            else
            {
                text = "Passed Level " + LevelNo + " and got ahead of you.";
                btnName = "Yeah! I got ahead of " + FriendName;
                // This banner name combines MeId and friendId, matching the image requested with
                // "ahead_single" in the touch handler.
                imageURL = FacebookHelper.instance.FBBanner_Image_Path + "ahead_single_" + FacebookHelper.instance.MeId + "_" + friendId + ".png";
            }

            StartLoadingIndicator();

            FacebookHelper.instance.PostMessageDialog(Constants.FBSTORELINK, text, imageURL, btnName, BragFriendResult);
        }
    }

    /// <summary>
    /// Called by the post dialog; on success the popup closes and two analytics events are logged
    /// for the current mode, and on failure the popup stays open.
    /// </summary>
    void BragFriendResult(bool isresult)
    {
        StopLoadingIndicator();
        if (isresult)
        {
            OnClosePress();
            if (isAheadAll)
            {
                GameController.instance.LogFlurryEvent("Social", "5_Brag_All_Friend", "1");
                GameController.instance.LogFlurryEvent("Social", "8_Facebook_Share", "Brag_All_Friend");
            }
            else
            {
                GameController.instance.LogFlurryEvent("Social", "4_Brag_One_Friend", "1");
                GameController.instance.LogFlurryEvent("Social", "8_Facebook_Share", "Brag_One_Friend");
            }
        }
    }

    void StartLoadingIndicator()
    {
        if (LoadingBar == null)
        {
        }
    }

    /// <summary>
    /// Clearing the field after destroying makes further calls do nothing.
    /// </summary>
    void StopLoadingIndicator()
    {
        if (LoadingBar != null)
        {
            Destroy(LoadingBar);
            LoadingBar = null;
        }
    }
}
