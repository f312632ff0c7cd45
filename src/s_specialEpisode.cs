/*
 * Drives a level-selection map: it marks each level node from saved XML progress and animates a
 * marker (ObjectToMove) from the previously unlocked level to the newly unlocked one. Normal mode
 * groups 15 levels per episode under "Episode-Container-N" children, while special mode groups 5
 * per episode under one "EpisodeContainer". SetBGImages is the entry coroutine: it picks the mode,
 * settles CurrentEpisodeNumber and calls the matching Fill method. MoveObject or
 * MoveObject_SpecialMode then either tweens the marker along a Bezier spline or, on the first
 * level of an episode, waits 1.5 s and places it at the new level. In both cases the matching
 * completion handler runs at the end and reveals the new level. State is shared through
 * GameController statics, s_episodeScreen static flags and PlayerPrefs keys such as
 * "LastUnlockedEpisod".
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public class s_specialEpisode : MonoBehaviour
{
    /// <summary>
    /// 1-based episode index, normally ceil(level / 15); it selects which "Episode-Container-N"
    /// child the normal-mode lookups search.
    /// </summary>
    public int CurrentEpisodeNumber;
    public Transform EpisodeContainer;
    /// <summary>
    /// LastUnlockedLevelClip plays at the previous level when the move starts;
    /// CurrentUnlockedLevelClip plays when the marker arrives.
    /// </summary>
    public AudioClip LastUnlockedLevelClip, CurrentUnlockedLevelClip;
    /// <summary>
    /// Looked up by name in SetBGImages; FillEpisodDetails_SpecialMode reads its BGContainer, so
    /// SetBGImages must run first.
    /// </summary>
    public s_episodeScreen episode;
    /// <summary>
    /// The marker that travels between level nodes; its AudioSource, if present, carries the
    /// looping move sound.
    /// </summary>
    public GameObject ObjectToMove;
    public GameObject LevelUnlockParticle;
    /// <summary>
    /// A single scene object, not a prefab; each fill re-parents it onto the node of the last
    /// unlocked level.
    /// </summary>
    public GameObject LastLevelDisplayParticle;
    /// <summary>
    /// Prefab spawned briefly at the previous level when a move begins; LevelUnlockParticle is
    /// spawned at the new level on arrival.
    /// </summary>
    public GameObject LastLevelUnlockParticle;
    RectTransform ScalingObject;
    /// <summary>
    /// Rebuilt by each Fill method: only levels with id up to the last unlocked one, sorted by id.
    /// </summary>
    public List<current_episodLeveldata> level_list;
    /// <summary>
    /// Compared with CurrentEpisodeNumber in SetBGImages to write the "isDoneAnimation" preference
    /// as 1 on a match, else 0.
    /// </summary>
    public int DoneAnimation = -1;
    /// <summary>
    /// True while the marker is travelling; cleared by the completion handlers when no boost screen
    /// follows, by CallBoostScreen, or by OnDisable.
    /// </summary>
    public bool isMoveAnimationRunning;
    /// <summary>
    /// Set by MoveObject and sampled by OnProgress on every tween update, so it must stay unchanged
    /// until the normal-mode move finishes.
    /// </summary>
    BezierSpline Spline;
    /// <summary>
    /// Carries the DoCallBoostScreen argument across the 1.5 s coroutine wait to the completion
    /// handler.
    /// </summary>
    bool callBoost;
    void Awake()
    {
        // Bobs the marker's "child" 0.1 local units up and down every 1.5 s, looping for the
        // object's lifetime.
        if (ObjectToMove)
            iTween.MoveBy(ObjectToMove.transform.FindChild("child").gameObject, iTween.Hash("islocal", true, "y", 0.1f, "time", 1.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
    }
    /// <summary>
    /// Returns the absolute local y minus 5; for example, a local y of -12 gives 7.
    /// CallMoveAnimationComplete subtracts it from the marker's y.
    /// </summary>
    public float GetYValue()
    {
        return Mathf.Abs(this.transform.localPosition.y) -5;
    }
    /// <summary>
    /// Sets this RectTransform's vertical pivot to Position.y divided by its height; for example, y
    /// 300 on a height of 1200 gives pivot 0.25. It then zeroes the marker's local z.
    /// </summary>
    public void SetPivotAndRelativePosition(Vector2 Position, bool ScrollToPos = true)
    {
        var rectTransform = transform.GetComponent<RectTransform>();
        var rectSize = rectTransform.sizeDelta;
        var relativePositionY = Position.y / rectSize.y;
        var rectPivot = new Vector2(0.5f, relativePositionY);
        transform.GetComponent<RectTransform>().pivot = rectPivot;
        ObjectToMove.transform.localPosition = new Vector3(ObjectToMove.transform.localPosition.x, ObjectToMove.transform.localPosition.y, 0f);
    }
    //SpecialMode Move Object
    public void MoveObject_SpecialMode(bool DoCallBoostScreen = true)
    {
        // Takes the path branch unless the level is the first of a 5-level episode; for example,
        // level 7 gives 6 % 5 = 1 and moves along a path, while level 6 gives 5 % 5 = 0 and takes
        // the else branch.
        if ((GameController.SpecialModeLastUnlockedLevel - 1) % 5 != 0)
        {
            EpisodeContainer = transform.FindChild("EpisodeContainer");
            // The path is named after the previous level's episode-local number; this local
            // variable hides the Spline field, so the move uses an iTween path rather than
            // OnProgress.
            BezierSpline Spline = EpisodeContainer.FindChild("levelpath/level-" + (s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel) - 1)).GetComponent<BezierSpline>();
            // A temporary particle appears at the previous level at z -3.2 and is destroyed 2 s
            // later.
            GameObject LastObj = (GameObject)Instantiate(LastLevelUnlockParticle);
            LastObj.transform.parent = this.transform;
            var LastLevelObj = EpisodeContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode((GameController.SpecialModeLastUnlockedLevel - 1)));
            LastObj.transform.position = new Vector3(LastLevelObj.position.x, LastLevelObj.position.y, -3.2f);
            LastObj.gameObject.SetActive(true);
            if (GameController.instance.isSoundEnabled && ObjectToMove.GetComponent<AudioSource>())
            {
                ObjectToMove.GetComponent<AudioSource>().PlayOneShot(LastUnlockedLevelClip);
            }
            Destroy(LastObj.gameObject, 2f);
            // The target level is shown disabled during travel; OnObjectMovingCompleteSpecialmode
            // switches it back to enabled on arrival.
            var tempGo = EpisodeContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel));
            tempGo.transform.FindChild("disable").gameObject.SetActive(true);
            tempGo.transform.FindChild("enable").gameObject.SetActive(false);
            if (Spline != null)
            {
                // Samples 11 points along the spline at t = 0, 0.1, ..., 1.0, which form the
                // polyline the marker follows.
                List<Vector3> points = new List<Vector3>();
                int PointLenght = 0;
                for (int i = 0; i <= 10; i++)
                {
                    points.Add(Spline.GetPoint(i / 10f));
                    PointLenght++;
                }
                // Touch stays blocked for 4 s, longer than the 3 s move.
                GameController.instance.DisableTouchForDelay(4f);
                isMoveAnimationRunning = true;
                if (ObjectToMove.GetComponent<AudioSource>() != null && GameController.instance.isSoundEnabled)
                {
                    ObjectToMove.GetComponent<AudioSource>().Play();
                }
                // Moves linearly for 3 s; on completion iTween calls
                // OnObjectMovingCompleteSpecialmode on this object and passes DoCallBoostScreen.
                iTween.MoveTo(ObjectToMove, iTween.Hash("movetoPath", false, "path", points.ToArray(), "time", 3f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "OnObjectMovingCompleteSpecialmode", "oncompleteparams", DoCallBoostScreen));
            }
        }
        else
        {
            // First level of an episode: there is no path to follow, so the flag is stored and the
            // coroutine places the marker after 1.5 s.
            callBoost = DoCallBoostScreen;
            StartCoroutine(CallMoveAnimationComplete_SpecialMode());
            GameController.instance.DisableTouchForDelay(1.5f);
        }
    }
    public void MoveObject(bool DoCallBoostScreen = true)
    {
        // Same split as special mode but with 15 levels per episode; for example, level 17 gives
        // 16 % 15 = 1 and animates, while level 16 gives 15 % 15 = 0 and uses the coroutine.
        if ((GameController.LastUnlockedLevel - 1) % 15 != 0)
        {
            // ceil(level / 15), computed through a float; for example, level 30 gives 2 and level
            // 31 gives 3.
            CurrentEpisodeNumber = Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15);
            var LevelContainer = transform.FindChild("Episode-Container-" + CurrentEpisodeNumber).FindChild("EpisodeContainer");
            // The path belongs to the previous level's node and is stored in the field so that
            // OnProgress can sample it.
            Spline = LevelContainer.FindChild("levelpath/level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel - 1) + "").GetComponent<BezierSpline>();
            GameObject LastObj = (GameObject)Instantiate(LastLevelUnlockParticle);
            LastObj.transform.parent = this.transform;
            var LastLevelObj = LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel - 1));
            LastObj.transform.position = new Vector3(LastLevelObj.position.x, LastLevelObj.position.y, -3.2f);
            LastObj.gameObject.SetActive(true);
            if (GameController.instance.isSoundEnabled && ObjectToMove.GetComponent<AudioSource>())
            {
                ObjectToMove.GetComponent<AudioSource>().PlayOneShot(LastUnlockedLevelClip);
            }
            Destroy(LastObj.gameObject, 2f);
            var tempGo = LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel));
            tempGo.transform.FindChild("disable").gameObject.SetActive(true);
            tempGo.transform.FindChild("enable").gameObject.SetActive(false);

            if (Spline != null)
            {
                GameController.instance.DisableTouchForDelay(4f);
                isMoveAnimationRunning = true;
                if (ObjectToMove.GetComponent<AudioSource>() != null && GameController.instance.isSoundEnabled)
                {
                    ObjectToMove.GetComponent<AudioSource>().Play();
                }
                // The marker snaps to the start of the path before the pivot is recalculated from
                // its anchored position.
                ObjectToMove.transform.position = Spline.GetPoint(0);
                SetPivotAndRelativePosition(ObjectToMove.GetComponent<RectTransform>().anchoredPosition, true);

                // Tweens a value from 0 to 1 over 3 s; each update calls OnProgress to reposition
                // the marker, and completion calls OnObjectMovingComplete with DoCallBoostScreen.
                iTween.ValueTo(ObjectToMove, iTween.Hash("from", 0f, "to", 1f, "time", 3f, "easeType", iTween.EaseType.linear,
            "onupdate", "OnProgress", "onupdatetarget", gameObject, "oncompletetarget", this.gameObject, "oncomplete", "OnObjectMovingComplete", "oncompleteparams", DoCallBoostScreen));
            }
        }
        else
        {
            callBoost = DoCallBoostScreen;
            StartCoroutine(CallMoveAnimationComplete());
            GameController.instance.DisableTouchForDelay(1.5f);
        }
    }

    /// <summary>
    /// Places the marker at the spline point for the tween's progress (0 is the start, 1 the end)
    /// and zeroes its first child's local offset on every update.
    /// </summary>
    private void OnProgress(float progress)
    {
        Vector3 val = Spline.GetPoint(progress);
        this.ObjectToMove.transform.position = val;
        this.ObjectToMove.transform.GetChild(0).transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// After 1.5 s, places the marker only if the stored episode equals CurrentEpisodeNumber and
    /// the level is still the first of an episode. Otherwise nothing happens, and touch returns
    /// when the 1.5 s block expires.
    /// </summary>
    IEnumerator CallMoveAnimationComplete()
    {
        yield return new WaitForSeconds(1.5f);
        // FillEpisodDetails raises "LastUnlockedEpisod" to the current episode, so this check
        // passes when the fill ran before this call.
        if (PlayerPrefs.GetInt("LastUnlockedEpisod", 1) == CurrentEpisodeNumber && (GameController.LastUnlockedLevel - 1) % 15 == 0)
        {
            Transform LevelContainer = transform.FindChild("Episode-Container-" + CurrentEpisodeNumber).FindChild("EpisodeContainer");
            BezierSpline Spline = LevelContainer.FindChild("levelpath/level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel) + "").GetComponent<BezierSpline>();
            // Starts at the new level's path, lowered by GetYValue; the anchored z is then forced
            // to -6.1.
            ObjectToMove.transform.position = new Vector3(Spline.GetPoint(0).x, Spline.GetPoint(0).y - GetYValue(), 0f);
            var pos = ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D;
            ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x, pos.y, -6.1f);
            ObjectToMove.gameObject.SetActive(true);
            // Runs the same arrival handler as the tweened path, with the flag saved by
            // MoveObject.
            OnObjectMovingComplete(callBoost);
        }
    }
    /// <summary>
    /// Special-mode counterpart: it compares the stored special episode with
    /// s_episodeScreen.CurrentSpecialMode. It searches the EpisodeContainer field, which this
    /// branch does not look up itself.
    /// </summary>
    IEnumerator CallMoveAnimationComplete_SpecialMode()
    {
        yield return new WaitForSeconds(1.5f);
        if (PlayerPrefs.GetInt("lastUnlockedSpecialEpisode", 1) == s_episodeScreen.CurrentSpecialMode && (GameController.SpecialModeLastUnlockedLevel - 1) % 5 == 0)
        {
            BezierSpline Spline = EpisodeContainer.FindChild("levelpath/level-" + s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel) + "").GetComponent<BezierSpline>();
            // The marker goes to the start of the new level's path and then gets local z -0.01.
            ObjectToMove.transform.position = new Vector3(Spline.GetPoint(0).x, Spline.GetPoint(0).y, 0f);
            ObjectToMove.transform.localPosition = new Vector3(ObjectToMove.transform.localPosition.x, ObjectToMove.transform.localPosition.y, -0.01f);
            ObjectToMove.gameObject.SetActive(true);
            OnObjectMovingCompleteSpecialmode(callBoost);
        }
    }
    /// <summary>
    /// Activates the given object after a 1 s delay.
    /// </summary>
    IEnumerator ActiveStar(GameObject objectToActive)
    {
        yield return new WaitForSeconds(1f);
        objectToActive.SetActive(true);
    }

    //Common Code
    public void OnObjectMovingComplete(bool boostScreen)
    {
        GameController.instance.DisableTouchForDelay(1f);

        if (ObjectToMove.GetComponent<AudioSource>() != null)
        {
            ObjectToMove.GetComponent<AudioSource>().Stop();
        }
        GameObject UnlockObj = (GameObject)Instantiate(LevelUnlockParticle);
        UnlockObj.transform.parent = this.transform;
        var LevelContainer = transform.FindChild("Episode-Container-" + CurrentEpisodeNumber).FindChild("EpisodeContainer");
        var LevelObj = LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel));
        UnlockObj.transform.position = new Vector3(LevelObj.position.x, LevelObj.position.y, -3.2f);
        UnlockObj.gameObject.SetActive(true);
        if (GameController.instance.isSoundEnabled && ObjectToMove.GetComponent<AudioSource>())
        {
            ObjectToMove.GetComponent<AudioSource>().PlayOneShot(CurrentUnlockedLevelClip);
        }
        var tempGo = LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel));
        tempGo.transform.FindChild("enable").gameObject.SetActive(true);
        tempGo.transform.FindChild("disable").gameObject.SetActive(false);
        tempGo.transform.FindChild("txt-levelNo").gameObject.SetActive(true);
        // Re-enabling the collider is what lets the player tap the newly unlocked level.
        tempGo.GetComponent<Collider2D>().enabled = true;
        Destroy(UnlockObj, 2f);
        // Records the last unlocked level as the current level number string.
        Constants.LevelNo = GameController.LastUnlockedLevel.ToString();

        // The bounds allow only level 361. The villain intro is shown once, guarded by the
        // "VillanIntroDone" preference, and the intro popup takes over opening the boost screen
        // instead of this method.
        if (GameController.LastUnlockedLevel > 360 && GameController.LastUnlockedLevel < 362 && PlayerPrefs.GetInt("VillanIntroDone", 0) == 0)
        {
            PlayerPrefs.SetInt("VillanIntroDone", 1);
            GameObject PopUp = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_villanIntro");
            GameController.instance.PushWindow(PopUp);
            PopUp.GetComponent<s_villanIntro>().DoOpenBoostscreen = true;
        }
        else
        {
            if (boostScreen)
            {
                // CallBoostScreen runs 1 s later and clears isMoveAnimationRunning.
                Invoke("CallBoostScreen", 1f);
            }
            else
            {
                // Without a boost screen the move ends here: touch is blocked for another second
                // and the running flag is cleared.
                GameController.instance.DisableTouchForDelay(1f);
                isMoveAnimationRunning = false;
            }
        }
    }
    /// <summary>
    /// Special-mode arrival handler: like OnObjectMovingComplete, but it uses the single container,
    /// records CurrentSpecialLevelNo and never shows the villain intro.
    /// </summary>
    public void OnObjectMovingCompleteSpecialmode(bool boostScreen)
    {
        GameController.instance.DisableTouchForDelay(1f);
        if (ObjectToMove.GetComponent<AudioSource>() != null)
        {
            ObjectToMove.GetComponent<AudioSource>().Stop();
        }
        GameObject UnlockObj = (GameObject)Instantiate(LevelUnlockParticle);
        UnlockObj.transform.parent = this.transform;
        var LevelContainer = transform.FindChild("EpisodeContainer");
        var LevelObj = LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel));
        UnlockObj.transform.position = new Vector3(LevelObj.position.x, LevelObj.position.y, -3.2f);
        UnlockObj.gameObject.SetActive(true);
        if (GameController.instance.isSoundEnabled && ObjectToMove.GetComponent<AudioSource>())
        {
            ObjectToMove.GetComponent<AudioSource>().PlayOneShot(CurrentUnlockedLevelClip);
        }
        var tempGo = LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel));
        tempGo.transform.FindChild("enable").gameObject.SetActive(true);
        tempGo.transform.FindChild("disable").gameObject.SetActive(false);
        tempGo.transform.FindChild("txt-levelNo").gameObject.SetActive(true);
        tempGo.GetComponent<Collider2D>().enabled = true;
        Destroy(UnlockObj, 2f);
        Constants.CurrentSpecialLevelNo = GameController.SpecialModeLastUnlockedLevel.ToString();

        if (boostScreen)
        {
            Invoke("CallBoostScreen", 1f);
        }
        else
        {
            GameController.instance.DisableTouchForDelay(1f);
            isMoveAnimationRunning = false;
        }
    }
    /// <summary>
    /// Shows the loading-indicator popup only while "Energy_Instuction" is not 1 and no window is
    /// open; in every case it ends the move by clearing the running flag.
    /// </summary>
    public void CallBoostScreen()
    {
        if (PlayerPrefs.GetInt("Energy_Instuction", 0) != 1 && GameController.instance.PeekWindow() == null)
        {
            GameObject pop = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingTips/Loading_indicator");
            GameController.instance.PushWindow(pop);
            GameController.instance.DisableTouchForDelay(1f);
        }
        isMoveAnimationRunning = false;
    }
    /// <summary>
    /// Each time the map is enabled, the villain-intro check is scheduled for 1 s later and the
    /// background is switched with changeBG(false).
    /// </summary>
    void OnEnable()
    {

        Invoke("CallVillanintro", 1f);
        GameController.instance.changeBG(false);
    }

    void CallVillanintro()
    {
        // Pushes the marker slightly forward to local z -0.01 when it has a RectTransform.
        if (ObjectToMove != null && ObjectToMove.GetComponent<RectTransform>() != null)
        {
            ObjectToMove.transform.localPosition = new Vector3(ObjectToMove.transform.localPosition.x, ObjectToMove.transform.localPosition.y, -0.01f);
        }

        // The intro is only considered while no other window is open; unlike the arrival handler,
        // it does not set DoOpenBoostscreen on the popup.
        if (GameController.instance.PeekWindow() == null)
        {
            if (GameController.LastUnlockedLevel > 360 && GameController.LastUnlockedLevel < 362 && PlayerPrefs.GetInt("VillanIntroDone", 0) == 0)
            {
                PlayerPrefs.SetInt("VillanIntroDone", 1);
                GameController.instance.PushWindow(GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_villanIntro"));
            }
        }

    }
    void OnDisable()
    {
        // Clears the running flag, since a pending tween or Invoke may not finish after the object
        // is disabled.
        isMoveAnimationRunning = false;
    }
    /// <summary>
    /// Entry point. It finds the episode screen, waits 0.1 s, settles CurrentEpisodeNumber and the
    /// container for the active mode, writes "isDoneAnimation" and then fills the level nodes.
    /// </summary>
    public IEnumerator SetBGImages()
    {
        PlayerPrefs.SetInt("isDoneAnimation", 0);

        episode = GameObject.Find("EpisodeScreen").GetComponent<s_episodeScreen>();
        yield return new WaitForSeconds(.1f);

        if (s_episodeScreen.IsSpecialMode)
        {
            // Special mode: the episode is ceil(level / 5), for example 5 for level 23, and the
            // whole object serves as the container. FillEpisodDetails_SpecialMode later replaces
            // this number with CurrentSpecialMode.
            CurrentEpisodeNumber = Mathf.CeilToInt(float.Parse(GameController.SpecialModeLastUnlockedLevel.ToString()) / 5);
            episode.episod_container = transform;
        }
        else
        {
            CurrentEpisodeNumber = episode.Current_Episodno;
            // Requires an FB_LevelSelect component on the grandparent, which receives the episode
            // number and refreshes itself.
            transform.parent.parent.GetComponent<FB_LevelSelect>().Current_Episodeno = CurrentEpisodeNumber;
            transform.parent.parent.GetComponent<FB_LevelSelect>().Update_Episode();

            // An episode number of 0 from the screen falls back to the episode of the last
            // unlocked level.
            if (CurrentEpisodeNumber == 0)
                CurrentEpisodeNumber = Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15);
            episode.episod_container = transform.FindChild("Episode-Container-" + CurrentEpisodeNumber).FindChild("EpisodeContainer");
        }

        if (DoneAnimation != CurrentEpisodeNumber)
        {
            PlayerPrefs.SetInt("isDoneAnimation", 0);
        }
        else
        {
            PlayerPrefs.SetInt("isDoneAnimation", 1);
        }
        if (s_episodeScreen.IsSpecialMode)
        {
            FillEpisodDetails_SpecialMode();
        }
        else
        {
            FillEpisodDetails();
        }

    }
    /// <summary>
    /// Rebuilds the normal-mode map from GameDataManager.xdoc_levelData. It keeps levels of the
    /// current category with id up to LastUnlockedLevel; every id, ratings, status and score
    /// attribute must parse as an int, or int.Parse throws.
    /// </summary>
    public void FillEpisodDetails()
    {
        level_list = new List<current_episodLeveldata>();
        level_list = GameDataManager.xdoc_levelData.Element("Resources").Elements("level").
                    Where(e => e.Attribute("category").Value == GameController.Current_GameCategory && !(int.Parse(e.Attribute("id").Value) > (GameController.LastUnlockedLevel)))
                    .Select(d => new current_episodLeveldata(int.Parse(d.Attribute("id").Value), int.Parse(d.Attribute("ratings").Value), int.Parse(d.Attribute("status").Value), int.Parse(d.Attribute("score").Value))).ToList();

        level_list = level_list.OrderBy(level => level.level_id).ToList();
        int TotalPerEpisodeLevel = 15;
        Transform tempLevelContainer = null;
        Transform tempChildLevel = null;
        for (int i = 0; i < level_list.Count; i++)
        {
            // Finds the node's episode container; for example, id 31 gives ceil(31 / 15) = 3, so
            // it searches "Episode-Container-3".
            int EpisodeCount = Mathf.CeilToInt(float.Parse(level_list[i].level_id.ToString()) / TotalPerEpisodeLevel);
            tempLevelContainer = transform.FindChild("Episode-Container-" + EpisodeCount).FindChild("EpisodeContainer");
            tempChildLevel = tempLevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber(level_list[i].level_id));
            // Status 1 shows the node as enabled, with its number, stars and an active collider;
            // any other status shows it disabled and not tappable.
            if (level_list[i].status == 1)
            {
                GameObject tempStar = null;
                tempChildLevel.FindChild("enable").gameObject.SetActive(true);
                tempChildLevel.FindChild("disable").gameObject.SetActive(false);

                tempChildLevel.FindChild("txt-levelNo").GetComponent<Text>().text = level_list[i].level_id.ToString();
                tempChildLevel.FindChild("txt-levelNo").gameObject.SetActive(true);
                tempChildLevel.FindChild("enable/star").gameObject.SetActive(true);

                // Star j is shown when ratings is at least j; for example, ratings 2 shows the
                // first two stars and hides the third.
                for (int j = 1; j <= 3; j++)
                {
                    tempStar = tempChildLevel.FindChild("enable/star").GetChild(j - 1).gameObject;
                    if (level_list[i].ratings >= j)
                    {
                        tempStar.SetActive(true);
                    }
                    else
                    {
                        tempStar.SetActive(false);
                    }
                }

                // A level with a score but no rating still shows one star.
                if (level_list[i].ratings == 0 && level_list[i].score > 0)
                {
                    tempStar = tempChildLevel.FindChild("enable/star").GetChild(0).gameObject;
                    tempStar.SetActive(true);
                }

                tempChildLevel.GetComponent<Collider2D>().enabled = true;

                // The last unlocked level gets special handling. On the first level of a newly
                // reached episode, while s_episodeScreen.UnlockEpisod is set, the episode-unlock
                // popup opens.
                if (level_list[i].level_id == GameController.LastUnlockedLevel)
                {
                    if (s_episodeScreen.UnlockEpisod && PlayerPrefs.GetInt("LastUnlockedEpisod", 1) < CurrentEpisodeNumber && (GameController.LastUnlockedLevel - 1) % TotalPerEpisodeLevel == 0)
                    {
                        CallEpisodeUnlockAnimation();
                    }
                    else if (s_episodeScreen.CallObjectMoveAnimation)
                    {
                        tempChildLevel.FindChild("disable").gameObject.SetActive(true);
                        tempChildLevel.FindChild("enable").gameObject.SetActive(false);
                        for (int j = 1; j <= 3; j++)
                        {
                            tempStar = tempChildLevel.FindChild("enable/star").GetChild(j - 1).gameObject;
                            if (level_list[i].ratings >= j)
                            {
                                tempStar.SetActive(true);
                            }
                            else
                            {
                                tempStar.SetActive(false);
                            }
                        }
                        tempChildLevel.GetComponent<Collider2D>().enabled = false;
                        tempChildLevel.FindChild("txt-levelNo").gameObject.SetActive(false);
                    }
                    // The highlight is moved under this node at local z -0.02.
                    if (LastLevelDisplayParticle != null)
                    {
                        LastLevelDisplayParticle.transform.parent = tempChildLevel.transform;
                        LastLevelDisplayParticle.transform.localPosition = new Vector3(0, 0, -0.02f);
                        LastLevelDisplayParticle.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                tempChildLevel.FindChild("disable").gameObject.SetActive(true);
                tempChildLevel.FindChild("txt-levelNo").gameObject.SetActive(false);
                tempChildLevel.GetComponent<Collider2D>().enabled = false;
            }
        }
        // Clearing the flag stops later fills from hiding the last level again.
        s_episodeScreen.CallObjectMoveAnimation = false;
        // Raises the stored episode to ceil(LastUnlockedLevel / 15), sends it through WebCallBack
        // as a string and saves the preferences.
        if (PlayerPrefs.GetInt("LastUnlockedEpisod", 1) < CurrentEpisodeNumber)
        {
            PlayerPrefs.SetInt("LastUnlockedEpisod", Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15));
            WebCallBack.instance.Set_StoreData("LastUnlockedEpisod", PlayerPrefs.GetInt("LastUnlockedEpisod").ToString());
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Special-mode fill. It hides the screen's background container and recomputes
    /// SpecialModeLastUnlockedLevel as the number of status-1 levels in the default special
    /// category, so 7 such levels give 7.
    /// </summary>
    public void FillEpisodDetails_SpecialMode()
    {
        episode.BGContainer.gameObject.SetActive(false);
        GameController.SpecialModeLastUnlockedLevel = GameDataManager.xdoc_SpecialModeLevels.Element("Resources").Elements("level").
                Where(e => e.Attribute("category").Value == GameDataManager.instance.DefaultSpecialModecategory && int.Parse(e.Attribute("status").Value) == 1).Count();

        // The episode shown is whichever special mode the screen selected, replacing the value
        // SetBGImages computed.
        CurrentEpisodeNumber = s_episodeScreen.CurrentSpecialMode;

        // Caps the level at 5 levels per special episode times the episode count.
        if (GameController.SpecialModeLastUnlockedLevel > (5 * Constants.TotalSpecialEpisodes))
        {
            GameController.SpecialModeLastUnlockedLevel = 5 * Constants.TotalSpecialEpisodes;
        }

        level_list = new List<current_episodLeveldata>();
        level_list = GameDataManager.xdoc_SpecialModeLevels.Element("Resources").Elements("level").
                Where(e => e.Attribute("category").Value == GameDataManager.instance.DefaultSpecialModecategory && !(int.Parse(e.Attribute("id").Value) > GameController.SpecialModeLastUnlockedLevel))
                .Select(d => new current_episodLeveldata(int.Parse(d.Attribute("id").Value), int.Parse(d.Attribute("ratings").Value), int.Parse(d.Attribute("status").Value), int.Parse(d.Attribute("score").Value))).ToList();

        level_list = level_list.OrderBy(level => level.level_id).ToList();
        int TotalPerEpisodeLevel = 5;
        Transform tempLevelContainer = null;
        Transform tempChildLevel = null;
        for (int i = 0; i < level_list.Count; i++)
        {
            int EpisodeCount = Mathf.CeilToInt(float.Parse(level_list[i].level_id.ToString()) / TotalPerEpisodeLevel);
            // Special mode has a single container, so every node is looked up in the same place.
            tempLevelContainer = transform.FindChild("EpisodeContainer");
            tempChildLevel = tempLevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode(level_list[i].level_id));
            if (level_list[i].status == 1)
            {
                GameObject tempStar = null;
                tempChildLevel.FindChild("enable").gameObject.SetActive(true);
                tempChildLevel.FindChild("disable").gameObject.SetActive(false);
                // Special-mode nodes use a TextMesh and a child named "enable/Star" with a capital
                // S, unlike the normal-mode nodes.
                tempChildLevel.FindChild("txt-levelNo").GetComponent<TextMesh>().text = level_list[i].level_id.ToString();
                tempChildLevel.FindChild("txt-levelNo").gameObject.SetActive(true);

                for (int j = 1; j <= 3; j++)
                {
                    tempStar = tempChildLevel.FindChild("enable/Star").GetChild(j - 1).gameObject;
                    if (level_list[i].ratings >= j)
                    {
                        tempStar.SetActive(true);
                    }
                    else
                    {
                        tempStar.SetActive(false);
                    }
                }
                tempChildLevel.FindChild("enable/Star").gameObject.SetActive(true);

                // As in normal mode, a score with no rating shows the first star.
                if (level_list[i].ratings == 0 && level_list[i].score > 0)
                {
                    tempStar = tempChildLevel.FindChild("enable/Star").GetChild(0).gameObject;
                    tempStar.SetActive(true);
                }

                tempChildLevel.GetComponent<Collider2D>().enabled = true;

                // Same last-level handling as normal mode, but with the special-mode popup and 5
                // levels per episode.
                if (level_list[i].level_id == GameController.SpecialModeLastUnlockedLevel)
                {
                    if (s_episodeScreen.UnlockEpisod && PlayerPrefs.GetInt("lastUnlockedSpecialEpisode", 1) < CurrentEpisodeNumber && (GameController.SpecialModeLastUnlockedLevel - 1) % TotalPerEpisodeLevel == 0)
                    {
                        CallEpisodeUnlockAnimation_Special();
                    }
                    else if (s_episodeScreen.CallObjectMoveAnimation)
                    {
                        tempChildLevel.FindChild("disable").gameObject.SetActive(true);
                        tempChildLevel.FindChild("enable").gameObject.SetActive(false);
                        for (int j = 1; j <= 3; j++)
                        {
                            tempStar = tempChildLevel.FindChild("enable/Star").GetChild(j - 1).gameObject;
                            if (level_list[i].ratings >= j)
                            {
                                tempStar.SetActive(true);
                            }
                            else
                            {
                                tempStar.SetActive(false);
                            }
                        }
                        tempChildLevel.GetComponent<Collider2D>().enabled = false;
                        tempChildLevel.FindChild("txt-levelNo").gameObject.SetActive(false);
                    }
                    if (LastLevelDisplayParticle != null)
                    {
                        LastLevelDisplayParticle.transform.parent = tempChildLevel.transform;
                        LastLevelDisplayParticle.transform.localPosition = new Vector3(0, 0, -0.02f);
                        LastLevelDisplayParticle.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                tempChildLevel.FindChild("disable").gameObject.SetActive(true);
                tempChildLevel.FindChild("txt-levelNo").gameObject.SetActive(false);
                tempChildLevel.GetComponent<Collider2D>().enabled = false;
            }
        }

        // With exactly 5 levels unlocked, the marker is placed directly at the start of path
        // "level-5" instead of being animated there.
        if (GameController.SpecialModeLastUnlockedLevel == 5)
        {
            BezierSpline Spline = transform.FindChild("EpisodeContainer/levelpath/level-" + (GameController.SpecialModeLastUnlockedLevel) + "").GetComponent<BezierSpline>();
            ObjectToMove.transform.position = new Vector3(Spline.GetPoint(0).x, Spline.GetPoint(0).y, 0f);
            ObjectToMove.transform.localPosition = new Vector3(ObjectToMove.transform.localPosition.x, ObjectToMove.transform.localPosition.y, 0f);
            ObjectToMove.gameObject.SetActive(true);
        }

        // Clears the pending-move flag and raises the stored special episode when it is below the
        // selected special mode.
        s_episodeScreen.CallObjectMoveAnimation = false;
        if (PlayerPrefs.GetInt("lastUnlockedSpecialEpisode", 1) < s_episodeScreen.CurrentSpecialMode)
        {
            PlayerPrefs.SetInt("lastUnlockedSpecialEpisode", Mathf.CeilToInt(float.Parse(GameController.SpecialModeLastUnlockedLevel.ToString()) / 15));
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Opens the unlock popup named after the episode, for example "EpisodeUnlockAnimation_3", and
    /// gives it this transform as its background container.
    /// </summary>
    public void CallEpisodeUnlockAnimation()
    {
        GameObject EpisodePopUp = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/EpisodeUnlockAnimation/EpisodeUnlockAnimation_" + CurrentEpisodeNumber);
        EpisodePopUp.GetComponent<s_episodeUnlockAnimation>().BGContainer = transform;
        GameController.instance.PushWindow(EpisodePopUp);
    }
    
    /// <summary>
    /// The special-mode prefab name adds s_episodeScreen.SpecialMode_extension after the
    /// special-mode number.
    /// </summary>
    public void CallEpisodeUnlockAnimation_Special()
    {
        GameObject EpisodePopUp = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/EpisodeUnlockAnimation/EpisodeUnlockAnimation_" + s_episodeScreen.CurrentSpecialMode + s_episodeScreen.SpecialMode_extension);
        EpisodePopUp.GetComponent<s_episodeUnlockAnimation>().BGContainer = transform;
        GameController.instance.PushWindow(EpisodePopUp);
    }    
}
