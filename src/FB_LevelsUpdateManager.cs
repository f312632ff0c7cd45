/*
 * Keeps one persistent component that, once the server reports new data, merges the logged-in
 * player's own per-level records from the Facebook friend data into local level storage, then
 * refreshes game data and screens. Check_UserIdDifferent re-arms a once-per-sync guard and may
 * show a blocking loading bar. The next successful server event then schedules CompareServerLevels
 * two seconds later. Two indicators live in the LoadingBar and WifiLoadingBar fields; each is
 * spawned only while its field is null and is nulled after it is destroyed. Orientation changes
 * move the wifi indicator to match the new view size.
 */
using System.Collections;
using UnityEngine;

public class FB_LevelsUpdateManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only; later copies leave it unchanged and are not destroyed here.
    /// </summary>
    public static FB_LevelsUpdateManager instance;
    GameObject LoadingBar;
    GameObject WifiLoadingBar;
    /// <summary>
    /// Allows only one CompareServerLevels to be scheduled per sync; only Check_UserIdDifferent
    /// clears it.
    /// </summary>
    bool isLevelChnagesCalled = false;

    /// <summary>
    /// Chooses the delete-then-insert path in CompareServerLevels instead of updating existing
    /// rows.
    /// </summary>
    public bool isUserChange = false;
    /// <summary>
    /// When true, a successful sync also resets the screen stack and skips the cloud flag and
    /// dialog step at the end.
    /// </summary>
    bool isUserIdDiffernet = false;


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }


    void OnEnable()
    {
        ServerDataManager.OnChangeServerDatails += HandleOnChangeServerDatails;
        OrientationDetector.OnOrientationChanged += HandleOnOrientationChanged;
    }


    void HandleOnOrientationChanged(ScreenOrientation obj)
    {
        // The position is measured from the world origin and sits 0.6 units inside the right and
        // bottom edges of the view size. For example, with orthographicSize 5 on a 16:9
        // LandscapeLeft screen, x = 17.78/2 - 0.6 = 8.29 and y = -(10/2 - 0.6) = -4.4.
        Vector3 orrientationAdjustment = new Vector3((GetScreenWidth() / 2.0f) - 0.6f, -((GetScreenHeight() / 2.0f) - 0.6f), -9.8f);
        if (WifiLoadingBar != null)
        {
            WifiLoadingBar.transform.position = orrientationAdjustment; ;
        }
    }

    void OnDisable()
    {
        ServerDataManager.OnChangeServerDatails -= HandleOnChangeServerDatails;
        OrientationDetector.OnOrientationChanged -= HandleOnOrientationChanged;
    }

    void HandleOnChangeServerDatails(bool isResult)
    {
        // On failure both indicators are removed at once. The deferred call is made by method name
        // through Invoke, so renaming CompareServerLevels needs this string changed too.
        if (isResult)
        {
            if (!isLevelChnagesCalled)
            {
                isLevelChnagesCalled = true;
                Invoke("CompareServerLevels", 2.0f);
                if (isUserIdDiffernet)
                {
                    ResetScreens();
                }
            }
        }
        else
        {
            DisableWifiLoadingIndicator();
            StopLoadingIndicator();
        }
    }

    /// <summary>
    /// Waits 10 seconds of real time, unaffected by Time.timeScale, then re-enables touch and
    /// removes the bar. Stopping the bar earlier does not stop this coroutine, so EnableTouch still
    /// runs at the 10 second mark.
    /// </summary>
    IEnumerator StartThresholdTimer()
    {
        float pauseTime = Time.realtimeSinceStartup + 10f;
        while (Time.realtimeSinceStartup < pauseTime)
            yield return 0;
        GameController.instance.EnableTouch();
        StopLoadingIndicator();
    }


    /// <summary>
    /// Must run before the server event of a new sync, because the guard it clears is what lets
    /// that event schedule the comparison.
    /// </summary>
    public void Check_UserIdDifferent(bool isDifferent)
    {
        isLevelChnagesCalled = false;
        isUserIdDiffernet = isDifferent;
        if (isUserIdDiffernet)
        {
            StartLoadingIndicator();
        }
    }


    void CompareServerLevels()
    {
        if (PlayerPrefs.GetInt("isUserLoggedin", 0) == 1)
        {
            int lastLevelNumber = GameController.LastUnlockedLevel;
            PlayerPrefs.SetInt("isCloudVisible", 0);
            // Holds the next level number expected in the sorted records. For records 1, 2 and 4:
            // level 1 moves it to 2, level 2 moves it to 3. Level 4 differs from 3, so level 3
            // gets a reset server score that is stored locally and sent to the server, and it then
            // becomes 5.
            int LastLevel = 1;
            if (isUserChange)
            {
                GameDataManager.instance.Delete_All_Level_Data();
                // Keeps only the records whose id is the player's own, in ascending level order.
                foreach (var level in System.Linq.Enumerable.OrderBy(FacebookHelper.instance.lstPlayingFriendLevelData.FindAll((FacebookHelper.PlayingFriendsLevelData f) => f.id == FacebookHelper.instance.MeId), (FacebookHelper.PlayingFriendsLevelData f) => f.level))
                {
                    if (level.level != LastLevel)
                    {
                        int Score = GameDataManager.instance.Reset_Server_Score(LastLevel);
                        GameDataManager.instance.Update_Level_Data(LastLevel, Score, 1);
                        ServerDataManager.instance.UpdateLevelData(FacebookHelper.instance.MeId, LastLevel, Score);
                    }
                    LastLevel = level.level + 1;
                    GameDataManager.instance.Insert_Level_Data(level.level, level.score, 1);
                }
            }
            else
            {
                foreach (var level in System.Linq.Enumerable.OrderBy(FacebookHelper.instance.lstPlayingFriendLevelData.FindAll((FacebookHelper.PlayingFriendsLevelData f) => f.id == FacebookHelper.instance.MeId), (FacebookHelper.PlayingFriendsLevelData f) => f.level))
                {
                    if (level.level != LastLevel)
                    {
                        int Score = GameDataManager.instance.Reset_Server_Score(LastLevel);
                        GameDataManager.instance.Update_Level_Data(LastLevel, Score, 1);
                        ServerDataManager.instance.UpdateLevelData(FacebookHelper.instance.MeId, LastLevel, Score);
                    }
                    LastLevel = level.level + 1;
                    // Unlike the isUserChange branch, existing local rows are updated in place
                    // rather than inserted after a wipe.
                    GameDataManager.instance.Update_Level_Data(level.level, level.score, 1);
                }
            }
            // Caps the next level at TOTAL_LEVELS.
            if (LastLevel >= Constants.TOTAL_LEVELS)
            {
                LastLevel = Constants.TOTAL_LEVELS;
            }
            if (PlayerPrefs.GetInt("FBAccountChange", 0) == 1)
            {
                // Moving the flag from 1 to 2 makes this analytics event fire once; it reports the
                // last unlocked level captured before the sync and the level computed here.
                PlayerPrefs.SetInt("FBAccountChange", 2);
                GameController.instance.LogFlurryEvent("Game_Installed_Again_And_Connect_with_Same_Facebook_Id", "2_Game_Installed_Again_And_Connect_With_Same_Facebook_Level_Status", "Old_Level_" + lastLevelNumber + "_New_Level_" + LastLevel);
            }

            int playingIndex = FacebookHelper.instance.lstServerFriendData.FindIndex((FacebookHelper.ServerFriendsData f) => f.id == FacebookHelper.instance.MeId);
            // Looks for the record of level LastLevel - 1. If that record exists with a positive
            // score, LastLevel is unlocked. If there is no such record, for example no records at
            // all, where LastLevel stays 1 and level 0 is sought, it is unlocked anyway. A
            // matching record with score 0 unlocks nothing.
            int PlayingLastLevelIndex = FacebookHelper.instance.lstPlayingFriendLevelData.FindIndex((FacebookHelper.PlayingFriendsLevelData f) => f.id == FacebookHelper.instance.MeId && f.level == LastLevel - 1);
            if (PlayingLastLevelIndex >= 0)
            {
                int playedLevelScore = FacebookHelper.instance.lstPlayingFriendLevelData[PlayingLastLevelIndex].score;
                if (playedLevelScore > 0)
                {
                    FacebookHelper.instance.lstServerFriendData[playingIndex].LastUnlockLevel = LastLevel;
                    GameDataManager.instance.Insert_Level_Data(FacebookHelper.instance.lstServerFriendData[playingIndex].LastUnlockLevel, 0, 1);
                }
            }
            else
            {
                FacebookHelper.instance.lstServerFriendData[playingIndex].LastUnlockLevel = LastLevel;
                GameDataManager.instance.Insert_Level_Data(FacebookHelper.instance.lstServerFriendData[playingIndex].LastUnlockLevel, 0, 1);
            }
            GameDataManager.instance.FBLevelUpdateSucessfully();
            GameDataManager.instance.Init_GameData();
            GameDataManager.instance.Update_Power_Status();
            // Flags the episode screen to refresh after the sync; when it is already visible, it
            // is redrawn at once through an episode 0 tap.
            UISpawner.UIPool.transform.FindChild("EpisodeScreen").GetComponent<s_episodeScreen>().CallAfterFbSync = true;
			if (UISpawner.UIPool.transform.FindChild("EpisodeScreen").gameObject.activeSelf) {
				UISpawner.UIPool.transform.FindChild("EpisodeScreen").GetComponent<s_episodeScreen>().OnEpisodeDisplayButtonTap(0);
			}

            // Episodes hold 15 levels: level 31 gives ceil(2.07) = 3, while level 30 gives 2. The
            // value is saved locally and also sent through WebCallBack.
            PlayerPrefs.SetInt("LastUnlockedEpisod", Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15.0f));
            WebCallBack.instance.Set_StoreData("LastUnlockedEpisod", PlayerPrefs.GetInt("LastUnlockedEpisod").ToString());

            GameController.instance.EnableEpisodeUnlockAnimation();

            StopLoadingIndicator();
            // Swaps the wifi indicator to its checkmark, which is removed 2 seconds later.
            WifiLoadingCompleted();
            if (!isUserIdDiffernet)
            {
                int iscloud = 0;
                // Sets the cloud flag to 1 only when the sync left the last unlocked level where
                // it was before.
                if (lastLevelNumber == GameController.LastUnlockedLevel)
                    iscloud = 1;

                PlayerPrefs.SetInt("isCloudVisible", iscloud);
                FacebookHelper.instance.FacebookDialogCalled();
            }
        }
    }
    void OnFbInviteFriends()
    {
        // Touch is blocked for 0.6 seconds whether or not the invite popup opens; the popup needs
        // a logged-in user.
        GameController.instance.DisableTouchForDelay(0.6f);
        if (FacebookHelper.instance.isUserLoggedIn())
        {
            GameObject prefab = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBInviteFriends", false);
            prefab.GetComponent<s_FBInviteFriends>().LoadInviteFriendsData(true);
            GameController.instance.PushWindow(prefab);
        }
    }

    private void ResetScreens()
    {
        if (GameController.instance.PeekScreen() != "MainScreen")
        {
            // Relies on each OnCloseButtonPressed call shrinking the combined count; the stacks
            // are then cleared and rebuilt with only MainScreen.
            while ((GameController.instance.ScreenStack.Count + GameController.instance.WindowStack.Count) > 1)
            {
                GameController.instance.OnCloseButtonPressed(true);
            }
            GameController.instance.ScreenStack.Clear();
            GameController.instance.WindowStack.Clear();
            GameController.instance.PushScreen("MainScreen");
        }
    }

    void StartLoadingIndicator()
    {
        // Repeat calls do nothing while a bar exists. Only a newly spawned bar starts the 10
        // second fallback timer.
        if (LoadingBar == null)
        {
            LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar", true);
            LoadingBar.transform.position = new Vector3(0.0f, 0.0f, -9.5f);
            StartCoroutine("StartThresholdTimer");
        }
    }
    void StopLoadingIndicator()
    {
        if (LoadingBar != null)
        {
            Destroy(LoadingBar);
            LoadingBar = null;
        }
    }

    public void EnableWifiLoadingIndicator()
    {
        if (WifiLoadingBar == null)
        {
            // Replaces any pending timeout so the indicator is removed after 50 seconds by
            // DisableWifiLoading.
            CancelInvoke("DisableWifiLoading");
            Invoke("DisableWifiLoading", 50.0f);
            WifiLoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/WifiLoadingBar", true);
            // Spins the loading image two full turns every 2.5 seconds, looping linearly.
            iTween.RotateTo(WifiLoadingBar.transform.FindChild("img-loading").gameObject,
           iTween.Hash("islocal", true, "z", 720, "time", 2.5f, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear));
        }
    }

    void WifiLoadingCompleted()
    {
        if (WifiLoadingBar != null)
        {
            WifiLoadingBar.transform.FindChild("img-loading").gameObject.SetActive(false);
            WifiLoadingBar.transform.FindChild("img-checkmark").gameObject.SetActive(true);
            Invoke("DisableWifiLoadingIndicator", 2);
        }
    }

    void DisableWifiLoadingIndicator()
    {
        if (WifiLoadingBar != null)
        {
            Destroy(WifiLoadingBar);
            WifiLoadingBar = null;
        }
    }

    /// <summary>
    /// Target of the 50 second timeout; it has the same effect as DisableWifiLoadingIndicator.
    /// </summary>
    void DisableWifiLoading()
    {
        if (WifiLoadingBar != null)
        {
            Destroy(WifiLoadingBar);
            WifiLoadingBar = null;
        }
    }

    float GetScreenWidth()
    {
        // Visible world width is 2 × orthographicSize × the aspect ratio; for example, size 5 at
        // 1920×1080 gives 17.78. Portrait uses height divided by width, and any other orientation,
        // LandscapeRight included, returns 15.
        if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            return Camera.main.orthographicSize * 2.0f * ((float)Screen.width / (float)Screen.height);
        }
        else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            return Camera.main.orthographicSize * 2.0f * ((float)Screen.height / (float)Screen.width);
        }
        return 15.0f;
    }
    float GetScreenHeight()
    {
        // For an orthographic camera, the visible height is twice orthographicSize, which is 10
        // for size 5.
        return Camera.main.orthographicSize * 2.0f;
    }
}
