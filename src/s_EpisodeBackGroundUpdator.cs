/*
 * Drives the level-select map: it lights up level buttons from XML level data and animates a
 * marker from the previous level to the newly unlocked one. Normal mode groups levels 15 per
 * episode under "Episode-Container-N/EpisodeContainer"; special mode groups them 5 per episode in
 * one spawned container. SetBGImages picks the episode and container, then fills the buttons.
 * FillEpisodDetails can hide the newest level so that MoveObject or MoveObject_SpecialMode can
 * later tween ObjectToMove along a BezierSpline. The iTween callbacks (OnProgress, then
 * OnObjectMovingComplete or its special variant) re-enable that level and may open a popup. These
 * methods share isMoveAnimationRunning, Spline, callBoost, CurrentEpisodeNumber and several
 * PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml.Linq;
using System.Linq;

public class s_EpisodeBackGroundUpdator : MonoBehaviour
{
    /// <summary>
    /// Episode whose container path is built as "Episode-Container-N". In normal mode it is
    /// ceil(level/15), so level 31 gives episode 3. MoveObject's episode-boundary branch and
    /// OnObjectMovingComplete use it without recomputing it, so it must already hold the right
    /// episode.
    /// </summary>
    public int CurrentEpisodeNumber;

    /// <summary>
    /// SetBGImages compares this with CurrentEpisodeNumber to write the "isDoneAnimation" pref. At
    /// -1 it matches no episode computed here, so the pref becomes 0.
    /// </summary>
    public int DoneAnimation = -1;
    public Transform EpisodeContainer;
    // Allows different clips to be linked on a level by level or screen by screen basis.
    public AudioClip LastUnlockedLevelClip;
    /// <summary>
    /// Played once when the marker arrives at the newly unlocked level.
    /// </summary>
    public AudioClip CurrentUnlockedLevelClip;

    public s_episodeScreen episode;
    public GameObject ObjectToMove;
    /// <summary>
    /// Instantiated at the newly unlocked level on arrival and destroyed after 2 seconds.
    /// </summary>
    public GameObject LevelUnlockParticle;
    /// <summary>
    /// A single existing object, not a prefab copy. Each fill reparents it onto the newest level
    /// button.
    /// </summary>
    public GameObject LastLevelDisplayParticle;

    /// <summary>
    /// Instantiated at the previous level when the marker departs, and destroyed after 2 seconds.
    /// </summary>
    public GameObject LastLevelUnlockParticle;

    private RectTransform ScalingObject;

    /// <summary>
    /// Rebuilt on every fill. It holds only levels of the current category whose id is at most the
    /// last unlocked level, sorted by id.
    /// </summary>
    public List<current_episodLeveldata> level_list;
    /// <summary>
    /// Set true when a path tween starts. It is cleared when completion does not open a boost
    /// screen, in CallBoostScreen, and in OnDisable.
    /// </summary>
    public bool isMoveAnimationRunning;
    /// <summary>
    /// Root of the spawned special-mode container, assigned in SetBGImages.
    /// </summary>
    public Transform SpecialEpisode;

    void Awake()
    {
        if (ObjectToMove)
        {
        }
    }
    /// <summary>
    /// Distance of this object's local y from zero, less 5. For example, y = -120 gives 115.
    /// </summary>
    public float GetYValue()
    {
        return Mathf.Abs(this.transform.localPosition.y) - 5;
    }

    /// <summary>
    /// Moves this RectTransform's pivot so its y equals Position.y as a fraction of the rect's
    /// height. For example, Position.y 300 and height 1200 give pivot (0.5, 0.25). It also pushes
    /// ObjectToMove to z -400.
    /// </summary>
    public void SetPivotAndRelativePosition(Vector2 Position, bool ScrollToPos = true)
    {
        Vector2 ScalingObjSize = transform.GetComponent<RectTransform>().sizeDelta;
        float YValuePerHeight = Position.y / ScalingObjSize.y;
        transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, YValuePerHeight);
        ObjectToMove.transform.localPosition = new Vector3(ObjectToMove.transform.localPosition.x, ObjectToMove.transform.localPosition.y, -400);

    }
    /// <summary>
    /// Path used by the normal-mode tween. MoveObject assigns it before starting the tween, because
    /// OnProgress samples it on every update.
    /// </summary>
    BezierSpline Spline;
    /// <summary>
    /// Keeps DoCallBoostScreen across the 1.5-second wait in the episode-boundary branches, since
    /// the coroutines take no parameters.
    /// </summary>
    bool callBoost;

    /// <summary>
    /// Special-mode move, with 5 levels per episode. For last unlocked level 7, (7-1)%5 = 1, so the
    /// marker travels along the path into level 7. For level 6, 5%5 = 0: the level is the first of
    /// its episode and has no incoming path, so the coroutine places the marker instead.
    /// </summary>
    public void MoveObject_SpecialMode(bool DoCallBoostScreen = true)
    {

        if ((GameController.SpecialModeLastUnlockedLevel - 1) % 5 != 0)
        {



            // Points the shared EpisodeContainer field at the special container.
            // CallMoveAnimationComplete_SpecialMode also reads this field.
            EpisodeContainer = SpecialEpisode.FindChild("EpisodeContainer");
            // The path spline is looked up by the button number one below the new level's mapped
            // number.
            BezierSpline LevelContainer = EpisodeContainer.FindChild("levelpath/level-" + (s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel) - 1)).GetComponent<BezierSpline>();
            GameObject PrefabPG = Instantiate(LastLevelUnlockParticle) as GameObject;
            PrefabPG.transform.parent = this.transform;
            Transform levelContainer = EpisodeContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel - 1));
            // The particle goes at the previous level button, with z -3.2 putting it in front of
            // the map.
            PrefabPG.transform.position = new Vector3(levelContainer.position.x, levelContainer.position.y, -3.2f);
            PrefabPG.gameObject.SetActive(true);
            if (GameController.instance.isSoundEnabled && ObjectToMove.GetComponent<AudioSource>())
            {
                ObjectToMove.GetComponent<AudioSource>().PlayOneShot(LastUnlockedLevelClip);
            }
            Destroy(PrefabPG.gameObject, 2f);


            // The new level is shown disabled while the marker travels.
            // OnObjectMovingCompleteSpecialmode switches it back to enabled.
            EpisodeContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel)).transform.FindChild("disable").gameObject.SetActive(true);
            EpisodeContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel)).transform.FindChild("enable").gameObject.SetActive(false);

            // Without a spline no tween runs, so the completion handler is not reached from this
            // method.
            if (LevelContainer != null)
            {
                var points = new List<Vector3>();
                // Samples 11 points at t = 0, 0.1, … 1.0 along the spline. iTween's path move then
                // passes through them in order.
                for (var step = 0; step <= 10; step++)
                {
                    points.Add(LevelContainer.GetPoint(step / 10f));
                }
                // Blocks touch for 4 seconds, covering the 3-second tween plus a margin.
                GameController.instance.DisableTouchForDelay(4);

                isMoveAnimationRunning = true;
                if (ObjectToMove.GetComponent<AudioSource>() != null && GameController.instance.isSoundEnabled)
                {
                    ObjectToMove.GetComponent<AudioSource>().Play();
                }



                // oncompleteparams hands DoCallBoostScreen to OnObjectMovingCompleteSpecialmode
                // when the 3-second linear move ends.
                iTween.MoveTo(ObjectToMove, iTween.Hash("movetoPath", false, "path", points.ToArray(), "time", 3f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "OnObjectMovingCompleteSpecialmode", "oncompleteparams", DoCallBoostScreen));
            }

            ObjectToMove.gameObject.SetActive(true);


        }
        else
        {
            // The first level of an episode has no path. The flag is stored, and the coroutine
            // places the marker after a delay.
            callBoost = DoCallBoostScreen;
            StartCoroutine(CallMoveAnimationComplete_SpecialMode());
            GameController.instance.DisableTouchForDelay(1.5f);
        }

    }

    /// <summary>
    /// Normal-mode move, with 15 levels per episode. Whenever (n-1)%15 != 0, levels n-1 and n fall
    /// in the same episode. For example, n = 17 gives 16%15 = 1 and episode ceil(17/15) = 2 for
    /// both levels. For n = 1 or 16 the else branch runs instead.
    /// </summary>
    public void MoveObject(bool DoCallBoostScreen = true)
    {
        if ((GameController.LastUnlockedLevel - 1) % 15 != 0)
        {

            // The parse of the integer's text turns it into a float so the division is fractional.
            // For example, ceil(31/15f) = ceil(2.07) = 3.
            CurrentEpisodeNumber = Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15f);
            Transform Container = transform.FindChild("Episode-Container-" + CurrentEpisodeNumber + "/EpisodeContainer");
            // The spline lives under the path named by the previous level's mapped number, and
            // runs from that level to the new one.
            Spline = Container.FindChild("levelpath/level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel - 1) + "").GetComponent<BezierSpline>();
            GameObject PrefabPG = Instantiate(LastLevelUnlockParticle) as GameObject;
            PrefabPG.transform.parent = this.transform;
            Transform levelContainer = Container.FindChild("level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel - 1));
            PrefabPG.transform.position = new Vector3(levelContainer.position.x, levelContainer.position.y, -3.2f);
            PrefabPG.gameObject.SetActive(true);
            if (GameController.instance.isSoundEnabled && ObjectToMove.GetComponent<AudioSource>())
            {
                ObjectToMove.GetComponent<AudioSource>().PlayOneShot(LastUnlockedLevelClip);
            }
            Destroy(PrefabPG.gameObject, 2f);

            // The new level shows as disabled during travel. OnObjectMovingComplete re-enables it,
            // along with its text and collider.
            Container.FindChild("level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel)).transform.FindChild("disable").gameObject.SetActive(true);
            Container.FindChild("level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel)).transform.FindChild("enable").gameObject.SetActive(false);
            if (Spline != null)
            {
                GameController.instance.DisableTouchForDelay(4);


                isMoveAnimationRunning = true;
                if (ObjectToMove.GetComponent<AudioSource>() != null && GameController.instance.isSoundEnabled)
                {
                    ObjectToMove.GetComponent<AudioSource>().Play();
                }
                // The marker is placed at the path start before the pivot is computed, so the
                // pivot is derived from the start position.
                ObjectToMove.transform.position = Spline.GetPoint(0);

                SetPivotAndRelativePosition(ObjectToMove.GetComponent<RectTransform>().anchoredPosition, true);

                // Tweens a value from 0 to 1 over 3 seconds and calls OnProgress with it on each
                // update. The spline is sampled continuously here, not at 11 fixed points as in
                // special mode.
                iTween.ValueTo(ObjectToMove, iTween.Hash("from", 0f, "to", 1f, "time", 3f, "easeType", iTween.EaseType.linear, "onupdate", "OnProgress", "onupdatetarget", this.gameObject, "oncompletetarget", this.gameObject, "oncomplete", "OnObjectMovingComplete", "oncompleteparams", DoCallBoostScreen));
            }

            ObjectToMove.gameObject.SetActive(true);


        }
        else
        {
            callBoost = DoCallBoostScreen;
            StartCoroutine(CallMoveAnimationComplete());

            GameController.instance.DisableTouchForDelay(1.5f);
        }

    }
    /// <summary>
    /// Places the marker at Spline(progress). It keeps its first child at offset (25, 0, 0) and its
    /// own z at -6.1 on every frame. It needs ObjectToMove to have at least one child.
    /// </summary>
    void OnProgress(float progress)
    {
        Vector3 pos = Spline.GetPoint(progress);
        ObjectToMove.transform.position = pos;

        if (ObjectToMove.transform.GetChild(0).GetComponent<RectTransform>() != null)
        {
            ObjectToMove.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(25, 0, 0);
            var pos1 = ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D;
            pos1.z = -6.1f;
            ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D = pos1;
        }

    }
    /// <summary>
    /// Runs after the episode-boundary branch of MoveObject. It completes only when the stored
    /// "LastUnlockedEpisod" equals CurrentEpisodeNumber and the level is the first of an episode.
    /// In that case it drops the marker at the start of the new level's own path and runs
    /// completion directly, without a tween.
    /// </summary>
    IEnumerator CallMoveAnimationComplete()
    {
        yield return new WaitForSeconds(1.5f);
        if (PlayerPrefs.GetInt("LastUnlockedEpisod", 1) == CurrentEpisodeNumber && (GameController.LastUnlockedLevel - 1) % 15 == 0)
        {
            Transform LevelContainer = transform.FindChild("Episode-Container-" + CurrentEpisodeNumber + "/EpisodeContainer");
            // This local variable hides the Spline field, so the field keeps its previous value.
            BezierSpline Spline = LevelContainer.FindChild("levelpath/level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel) + "").GetComponent<BezierSpline>();
            ObjectToMove.transform.position = new Vector3(Spline.GetPoint(0).x, Spline.GetPoint(0).y, 0);

            Vector3 pos = ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D;
            ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x, pos.y, -6.1f);
            ObjectToMove.gameObject.SetActive(true);
            OnObjectMovingComplete(callBoost);
        }
    }

    /// <summary>
    /// Special-mode counterpart of CallMoveAnimationComplete. It checks the
    /// "lastUnlockedSpecialEpisode" pref against the current special mode, and sets anchored z to
    /// +96 instead of -6.1.
    /// </summary>
    IEnumerator CallMoveAnimationComplete_SpecialMode()
    {
        yield return new WaitForSeconds(1.5f);
        if (PlayerPrefs.GetInt("lastUnlockedSpecialEpisode", 1) == s_episodeScreen.CurrentSpecialMode && (GameController.SpecialModeLastUnlockedLevel - 1) % 5 == 0)
        {

            BezierSpline spline = EpisodeContainer.FindChild("levelpath/level-" + s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel) + "").GetComponent<BezierSpline>();
            ObjectToMove.transform.position = new Vector3(spline.GetPoint(0).x, spline.GetPoint(0).y, 0);

            Vector3 pos = ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D;
            ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x, pos.y, +96f);
            ObjectToMove.gameObject.SetActive(true);
            OnObjectMovingCompleteSpecialmode(callBoost);
        }
    }

    /// <summary>
    /// Activates the given object after one second.
    /// </summary>
    IEnumerator ActiveStar(GameObject objectToActive)
    {
        yield return new WaitForSeconds(1f);
        objectToActive.SetActive(true);
    }
    /// <summary>
    /// Arrival handler for normal mode. It stops the travel audio, plays the unlock particle and
    /// clip, and turns the new level's button fully on (enable, text, collider). It then sets
    /// Constants.LevelNo and picks at most one follow-up: the one-time villain intro, a boost
    /// screen after 1 second, or clearing the running flag. In the villain-intro branch the flag is
    /// left as it was.
    /// </summary>
    public void OnObjectMovingComplete(bool boostScreen)
    {
        // Touch stays blocked for another second while the arrival effects play.
        GameController.instance.DisableTouchForDelay(1f);
        if (ObjectToMove.GetComponent<AudioSource>() != null)
        {
            ObjectToMove.GetComponent<AudioSource>().Stop();
        }
        GameObject PrefabPG = Instantiate(LevelUnlockParticle) as GameObject;
        PrefabPG.transform.parent = this.transform;
        Transform LevelContainer = transform.FindChild("Episode-Container-" + CurrentEpisodeNumber + "/EpisodeContainer");
        Transform levelContainer = LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel));
        PrefabPG.transform.position = new Vector3(levelContainer.position.x, levelContainer.position.y, -3.2f);
        PrefabPG.gameObject.SetActive(true);
        if (GameController.instance.isSoundEnabled && ObjectToMove.GetComponent<AudioSource>())
        {
            ObjectToMove.GetComponent<AudioSource>().PlayOneShot(CurrentUnlockedLevelClip);
        }
        LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel)).transform.FindChild("enable").gameObject.SetActive(true);
        LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel)).transform.FindChild("disable").gameObject.SetActive(false);
        LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel)).transform.FindChild("txt-levelNo").gameObject.SetActive(true);
        LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber(GameController.LastUnlockedLevel)).GetComponent<Collider2D>().enabled = true;
        Destroy(PrefabPG, 2f);

        Constants.LevelNo = "" + GameController.LastUnlockedLevel;
        //level 361 is villain intro
        if (GameController.LastUnlockedLevel > 360 && GameController.LastUnlockedLevel < 362 && PlayerPrefs.GetInt("VillanIntroDone", 0) == 0)
        {
            PlayerPrefs.SetInt("VillanIntroDone", 1);
            GameObject p_villanIntro = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_villanIntro", false);
            GameController.instance.PushWindow(p_villanIntro);
            // Tells the intro popup to open the boost screen itself, taking the place of the
            // Invoke in the next branch.
            p_villanIntro.GetComponent < s_villanIntro>().DoOpenBoostscreen = true;
        } else if (boostScreen)
        {
            // Invoke resolves the method by name after 1 second. CallBoostScreen clears
            // isMoveAnimationRunning.
            Invoke("CallBoostScreen", 1);
        }
        else
        {
            GameController.instance.DisableTouchForDelay(1f);


            isMoveAnimationRunning = false;
        }

        // Restores the marker's anchored z to -6.1 after the tween.
        Vector3 pos = ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D;
        ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x, pos.y, -6.1f);
    }
    /// <summary>
    /// Special-mode arrival handler. It mirrors the normal one without the villain check, and
    /// records Constants.CurrentSpecialLevelNo.
    /// </summary>
    public void OnObjectMovingCompleteSpecialmode(bool boostScreen)
    {
        GameController.instance.DisableTouchForDelay(1f);
        if (ObjectToMove.GetComponent<AudioSource>() != null)
        {
            ObjectToMove.GetComponent<AudioSource>().Stop();
        }
        GameObject PrefabPG = Instantiate(LevelUnlockParticle) as GameObject;
        PrefabPG.transform.parent = this.transform;
        Transform LevelContainer = SpecialEpisode.FindChild("EpisodeContainer");
        Transform levelContainer = LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel));
        PrefabPG.transform.position = new Vector3(levelContainer.position.x, levelContainer.position.y, -3.2f);
        PrefabPG.gameObject.SetActive(true);
        if (GameController.instance.isSoundEnabled && ObjectToMove.GetComponent<AudioSource>())
        {
            ObjectToMove.GetComponent<AudioSource>().PlayOneShot(CurrentUnlockedLevelClip);
        }
        LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel)).transform.FindChild("enable").gameObject.SetActive(true);
        LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel)).transform.FindChild("disable").gameObject.SetActive(false);
        LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel)).transform.FindChild("txt-levelNo").gameObject.SetActive(true);
        LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode(GameController.SpecialModeLastUnlockedLevel)).GetComponent<Collider2D>().enabled = true;
        Destroy(PrefabPG, 2f);

        Constants.CurrentSpecialLevelNo = "" + GameController.SpecialModeLastUnlockedLevel;
        if (boostScreen)
        {
            Invoke("CallBoostScreen", 1);
        }
        else
        {
            GameController.instance.DisableTouchForDelay(1f);


            isMoveAnimationRunning = false;
        }
    }
    /// <summary>
    /// Opens the loading-tips popup only when the "Energy_Instuction" pref is not 1 and no window
    /// is on the stack. The running flag is cleared whether or not the popup opens.
    /// </summary>
    public void CallBoostScreen()
    {
        if (PlayerPrefs.GetInt("Energy_Instuction", 0) != 1 && GameController.instance.PeekWindow() == null)
        {
            GameObject p_boosterScreen = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingTips/Loading_indicator", false);
            GameController.instance.PushWindow(p_boosterScreen);
            GameController.instance.DisableTouchForDelay(1);
       }
        isMoveAnimationRunning = false;
    }
    /// <summary>
    /// Each time this component is enabled, CallVillanintro runs one second later.
    /// </summary>
    void OnEnable()
    {
        Invoke("CallVillanintro", 1f);
    }
    /// <summary>
    /// Resets the marker's z. It then shows the villain intro if no window is open, the last
    /// unlocked level is 361 and the intro has not been shown. Unlike the arrival path, it does not
    /// set DoOpenBoostscreen.
    /// </summary>
    void CallVillanintro()
    {
        if (ObjectToMove != null)
        {
            Vector3 Pos = ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D;
            ObjectToMove.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(Pos.x, Pos.y, -6.1f);
        }
        if (GameController.instance.PeekWindow() == null && GameController.LastUnlockedLevel > 360 && GameController.LastUnlockedLevel < 362 && PlayerPrefs.GetInt("VillanIntroDone", 0) == 0)
        {
            PlayerPrefs.SetInt("VillanIntroDone", 1);
            GameObject p_villanIntro = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_villanIntro", false);
            GameController.instance.PushWindow(p_villanIntro);
        }
    }
    void OnDisable()
    {
        // Keeps the flag from staying true if the object is disabled before a completion handler
        // runs.
        isMoveAnimationRunning = false;
    }

    /// <summary>
    /// Coroutine that selects the episode and container, then fills the buttons. "isDoneAnimation"
    /// is cleared first and set again after the wait. It reads s_episodeScreen from two parents up,
    /// so it requires that hierarchy.
    /// </summary>
    public IEnumerator SetBGImages()
    {
        PlayerPrefs.SetInt("isDoneAnimation", 0);
        episode = transform.parent.parent.GetComponent<s_episodeScreen>();
        if (s_episodeScreen.IsSpecialMode)
        {
			// Special mode uses 5 levels per episode. For example, level 7 gives ceil(7/5) = 2.
			CurrentEpisodeNumber = Mathf.CeilToInt(float.Parse(GameController.SpecialModeLastUnlockedLevel.ToString()
			                                                   ) / 5f);



            // A fresh special container is spawned and shared with s_episodeScreen and
            // s_specialEpisode. The later fill goes through s_specialEpisode, not through this
            // class's FillEpisodDetails_specialMode.
            GameObject EpisodeContainer = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/EpisodeIcons/Episode-Container-1-special", false);
            episode.episod_container = EpisodeContainer.transform;
            SpecialEpisode = EpisodeContainer.transform;
            episode.BGContainer_Special = EpisodeContainer.GetComponent<s_specialEpisode>();
            EpisodeContainer.GetComponent<s_specialEpisode>().episode = episode;


        }
        else
        {
                   // Normal mode takes the episode chosen by s_episodeScreen and pushes it into
                   // FB_LevelSelect. When that episode is 0, it falls back to
                   // ceil(lastUnlocked/15).
                   CurrentEpisodeNumber = episode.Current_Episodno;
        transform.parent.parent.GetComponent<FB_LevelSelect>().Current_Episodeno = CurrentEpisodeNumber;
        transform.parent.parent.GetComponent<FB_LevelSelect>().Update_Episode();
        if (CurrentEpisodeNumber == 0)
            CurrentEpisodeNumber = Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15f);

        episode.episod_container = transform.FindChild("Episode-Container-" + CurrentEpisodeNumber + "/EpisodeContainer");
        }
    

        // Filling starts only after this 0.1-second wait.
        yield return new WaitForSeconds(0.1f);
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
            SpecialEpisode.GetComponent<s_specialEpisode>().FillEpisodDetails_SpecialMode();
        }
        else
        {
            FillEpisodDetails();
        }
    }
    /// <summary>
    /// Normal-mode fill. Each listed level finds its button in episode ceil(id/15) and is drawn
    /// enabled with stars, or disabled. The newest level may instead trigger the episode-unlock
    /// popup, or be hidden pending MoveObject. After the loop it may clear buttons above the newest
    /// level, consumes CallObjectMoveAnimation, and raises the stored episode.
    /// </summary>
    public void FillEpisodDetails()
    {
        if (this.level_list != null)
        {
            this.level_list.Clear();
        }
        this.level_list = new List<current_episodLeveldata>();
        // !(id > last) keeps ids up to and including LastUnlockedLevel. A missing attribute or
        // non-numeric value throws during parsing.
        level_list = GameDataManager.xdoc_levelData.Element("Resources").Elements("level").Where(e => e.Attribute("category").Value == GameController.Current_GameCategory && !(int.Parse(e.Attribute("id").Value) > GameController.LastUnlockedLevel) == true).Select(d => new current_episodLeveldata(int.Parse(d.Attribute("id").Value), int.Parse(d.Attribute("ratings").Value), int.Parse(d.Attribute("status").Value), int.Parse(d.Attribute("score").Value))).ToList();
        level_list = level_list.OrderBy(level => level.level_id).ToList();
        int EpisodeLevel = 15;
        Transform LevelContainer = null;
        Transform levelContainer = null;
        for (int i = 0; i < level_list.Count; i++)
        {
            // For example, id 30 gives episode 2 and id 31 gives episode 3.
            int CurrentEpisode = Mathf.CeilToInt(float.Parse(level_list[i].level_id.ToString()) / EpisodeLevel);
            LevelContainer = transform.FindChild("Episode-Container-" + CurrentEpisode + "/EpisodeContainer");
            levelContainer = LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber(level_list[i].level_id));
            if (level_list[i].status == 1)
            {
                GameObject LevelRating = null;
                levelContainer.FindChild("enable").gameObject.SetActive(true);
                levelContainer.FindChild("disable").gameObject.SetActive(false);
                levelContainer.FindChild("txt-levelNo").GetComponent<Text>().text = "" + level_list[i].level_id;
                // Ids of 300 and above cap the best-fit text size at 28.
                if(level_list[i].level_id >= 300 )
                {
                    levelContainer.FindChild("txt-levelNo").GetComponent<Text>().resizeTextMaxSize = 28;
                   
                }
                levelContainer.FindChild("txt-levelNo").gameObject.SetActive(true);
                levelContainer.FindChild("enable/star").gameObject.SetActive(true);

                // Star child j-1 is shown exactly when ratings ≥ j. Rating 2 shows stars 0 and 1
                // and hides star 2; ratings above 3 show all three.
                for (int j = 1; j <= 3; j++)
                {
                    LevelRating = levelContainer.FindChild("enable/star").GetChild(j - 1).gameObject;
                    if (level_list[i].ratings >= j)
                    {
                        LevelRating.SetActive(true);
                    }
                    else
                    {
                        LevelRating.SetActive(false);
                    }
                }


                // if star is 0 but score > 0 showing 1 star
                if (level_list[i].ratings == 0 && level_list[i].score > 0)
                {
                    LevelRating = levelContainer.FindChild("enable/star").GetChild(0).gameObject;
                    LevelRating.SetActive(true);
                }

                levelContainer.GetComponent<Collider2D>().enabled = true;
                if (level_list[i].level_id == GameController.LastUnlockedLevel)
                {
                    // Fires the unlock popup when the level is the first of its episode and the
                    // stored episode is below CurrentEpisodeNumber. For example, level 31 (30%15 =
                    // 0) with stored episode 2 and current episode 3 opens the popup.
                    if (s_episodeScreen.UnlockEpisod && ((PlayerPrefs.GetInt("LastUnlockedEpisod", 1) < CurrentEpisodeNumber)) && (GameController.LastUnlockedLevel - 1) % EpisodeLevel == 0)
                    {
                        CallEpisodeUnlockAnimation();
                    }
                    else
                        if (s_episodeScreen.CallObjectMoveAnimation)
                    {
                        // Shows the newest level as locked, with no text or collider, so
                        // MoveObject can animate onto it and OnObjectMovingComplete can unlock it.
                        levelContainer.FindChild("disable").gameObject.SetActive(true);
                        levelContainer.FindChild("enable").gameObject.SetActive(false);

                        for (int j = 1; j <= 3; j++)
                        {
                            LevelRating = levelContainer.FindChild("enable/star").GetChild(j - 1).gameObject;
                            if (level_list[i].ratings >= j)
                            {
                                LevelRating.SetActive(true);
                            }
                            else
                            {
                                LevelRating.SetActive(false);
                            }
                        }
                        levelContainer.GetComponent<Collider2D>().enabled = false;
                        levelContainer.FindChild("txt-levelNo").gameObject.SetActive(false);

                    }
					// The display particle moves onto whichever button is newest, just in front of
					// it at local z -0.02.
					if(LastLevelDisplayParticle != null)
					{
						LastLevelDisplayParticle.transform.parent = levelContainer.transform;
						LastLevelDisplayParticle.transform.localPosition = new Vector3 (0f, 0f, -0.02f);
						LastLevelDisplayParticle.gameObject.SetActive (true);
					}
                }

            }
            else
            {
                levelContainer.FindChild("disable").gameObject.SetActive(true);
                levelContainer.FindChild("txt-levelNo").gameObject.SetActive(false);
                levelContainer.GetComponent<Collider2D>().enabled = false;
            }
        }
        // A one-shot flag. The loop resets every button from the one after the highest listed id
        // up to Constants.TOTAL_LEVELS. It indexes the last list entry, so it requires at least
        // one listed level.
        if (PlayerPrefs.GetInt("AllDataDeleted", 0) == 1)
        {
            PlayerPrefs.SetInt("AllDataDeleted", 0);
            for (int remindex = level_list[level_list.Count - 1].level_id + 1; remindex <= Constants.TOTAL_LEVELS; remindex++)
            {
                int CurrentEpisode = Mathf.CeilToInt(float.Parse(remindex.ToString()) / EpisodeLevel);
                LevelContainer = transform.FindChild("Episode-Container-" + CurrentEpisode + "/EpisodeContainer");
                levelContainer = LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber(remindex));
                levelContainer.FindChild("disable").gameObject.SetActive(true);
                levelContainer.FindChild("enable/star").gameObject.SetActive(false);
                levelContainer.FindChild("txt-levelNo").gameObject.SetActive(false);
                levelContainer.GetComponent<Collider2D>().enabled = false;
            }
        }
        // The move-animation request is consumed here, whether or not it was used.
        s_episodeScreen.CallObjectMoveAnimation = false;
        // The check uses the displayed episode, but the stored value is derived from
        // LastUnlockedLevel. The new value is also sent through WebCallBack before the prefs are
        // saved.
        if (PlayerPrefs.GetInt("LastUnlockedEpisod", 1) < CurrentEpisodeNumber)
        {
            PlayerPrefs.SetInt("LastUnlockedEpisod", Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15f));
               WebCallBack.instance.Set_StoreData("LastUnlockedEpisod", PlayerPrefs.GetInt("LastUnlockedEpisod").ToString());
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Special-mode fill. The last unlocked level is taken as the count of levels with status 1,
    /// which equals the highest unlocked id only when unlocked levels run from 1 upward. It is
    /// capped at 5 × TotalSpecialEpisodes, so 3 episodes allow at most 15. All buttons live in one
    /// container.
    /// </summary>
    public void FillEpisodDetails_specialMode()
    {
				GameController.SpecialModeLastUnlockedLevel = GameDataManager.xdoc_SpecialModeLevels.Element ("Resources")
			.Elements ("level")
			.Where (e => e.Attribute ("category").Value == GameDataManager.instance.DefaultSpecialModecategory && int.Parse (e.Attribute ("status").Value) == 1
			).Count ();

		CurrentEpisodeNumber = s_episodeScreen.CurrentSpecialMode;

		if (GameController.SpecialModeLastUnlockedLevel > 5 * Constants.TotalSpecialEpisodes)
		{
			GameController.SpecialModeLastUnlockedLevel = 5 * Constants.TotalSpecialEpisodes;
		}

        this.level_list = new List<current_episodLeveldata>();


       
		level_list = GameDataManager.xdoc_SpecialModeLevels.Element ("Resources")
			.Elements ("level")
			.Where (e => 


				e.Attribute ("category").Value == GameDataManager.instance.DefaultSpecialModecategory && !(int.Parse (e.Attribute ("id").Value) > GameController.SpecialModeLastUnlockedLevel) == true).Select (
				d => new current_episodLeveldata (int.Parse (d.Attribute ("id").Value), int.Parse (d.Attribute ("ratings").Value), int.Parse (d.Attribute ("status").Value), int.Parse (d.Attribute ("score").Value))).ToList ();

		



        level_list = level_list.OrderBy(level => level.level_id).ToList();
		int EpisodeLevel = 5;
        Transform LevelContainer = null;
        Transform levelContainer = null;
        for (int i = 0; i < level_list.Count; i++)
        {
            int CurrentEpisode = Mathf.CeilToInt(float.Parse(level_list[i].level_id.ToString()) / EpisodeLevel);
            // Every special level is looked up in the single container that SetBGImages assigned
            // to episode.episod_container.
            LevelContainer = episode.episod_container.FindChild("EpisodeContainer");
            levelContainer = LevelContainer.FindChild("level-" + s_episodeScreen.getLevelNumber_SpecialMode(level_list[i].level_id));
            if (level_list[i].status == 1)
            {
                GameObject LevelRating = null;
                levelContainer.FindChild("enable").gameObject.SetActive(true);
                levelContainer.FindChild("disable").gameObject.SetActive(false);

                // Special-mode buttons use a TextMesh, where normal mode uses a UI Text.
                levelContainer.FindChild("txt-levelNo").GetComponent<TextMesh>().text = "" + level_list[i].level_id;
                levelContainer.FindChild("txt-levelNo").gameObject.SetActive(true);
                for (int j = 1; j <= 3; j++)
                {
                    LevelRating = levelContainer.FindChild("enable/star").GetChild(j - 1).gameObject;
                    if (level_list[i].ratings >= j)
                    {
                        LevelRating.SetActive(true);
                    }
                    else
                    {
                        LevelRating.SetActive(false);
                    }
                }


                // if star is 0 but score > 0 showing 1 star
                if (level_list[i].ratings == 0 && level_list[i].score > 0)
                {
                    LevelRating = levelContainer.FindChild("enable/star").GetChild(0).gameObject;
                    LevelRating.SetActive(true);
                }

                levelContainer.GetComponent<Collider2D>().enabled = true;
                if (level_list[i].level_id == GameController.SpecialModeLastUnlockedLevel)
                {
					// Same popup rule as normal mode, but with 5 levels per episode and the
					// "lastUnlockedSpecialEpisode" pref.
					if (s_episodeScreen.UnlockEpisod && ((PlayerPrefs.GetInt("lastUnlockedSpecialEpisode", 1) < CurrentEpisodeNumber)) && (GameController.SpecialModeLastUnlockedLevel - 1) % EpisodeLevel == 0)
                    {
                        CallEpisodeUnlockAnimation_Special();
                    }
                    else
                        if (s_episodeScreen.CallObjectMoveAnimation)
                    {
                        levelContainer.FindChild("disable").gameObject.SetActive(true);
                        levelContainer.FindChild("enable").gameObject.SetActive(false);

                        for (int j = 1; j <= 3; j++)
                        {
                            LevelRating = levelContainer.FindChild("enable/star").GetChild(j - 1).gameObject;
                            if (level_list[i].ratings >= j)
                            {
                                LevelRating.SetActive(true);
                            }
                            else
                            {
                                LevelRating.SetActive(false);
                            }
                        }
                        levelContainer.GetComponent<Collider2D>().enabled = false;
                        levelContainer.FindChild("txt-levelNo").gameObject.SetActive(false);

                    }
                    if (LastLevelDisplayParticle != null)
                    {
                        LastLevelDisplayParticle.transform.parent = levelContainer.transform;
                        LastLevelDisplayParticle.transform.localPosition = new Vector3(0f, 0f, -0.02f);
                        LastLevelDisplayParticle.gameObject.SetActive(true);
                    }
                }

            }
            else
            {
                levelContainer.FindChild("disable").gameObject.SetActive(true);
                levelContainer.FindChild("txt-levelNo").gameObject.SetActive(false);
                levelContainer.GetComponent<Collider2D>().enabled = false;
            }
        }

        s_episodeScreen.CallObjectMoveAnimation = false;
        // Raises the stored special episode to ceil(last/5). Unlike normal mode, nothing is sent
        // through WebCallBack.
        if (PlayerPrefs.GetInt("lastUnlockedSpecialEpisode", 1) < s_episodeScreen.CurrentSpecialMode)
        {
            PlayerPrefs.SetInt("lastUnlockedSpecialEpisode", Mathf.CeilToInt(float.Parse(GameController.SpecialModeLastUnlockedLevel.ToString()) / 5f));
            PlayerPrefs.Save();
		}
    }

    /// <summary>
    /// Picks one of eight looping unlock-animation prefabs. The episode is ceil(n/15) % 8, with 0
    /// mapped to 8. For example, level 136 gives episode 10 and prefab 2, and level 106 gives
    /// episode 8 and prefab 8. The popup gets this transform as BGContainer.
    /// </summary>
    public void CallEpisodeUnlockAnimation()
    {
        // if episode mod is 0 then take 8th episod and other episodes should be used as episode%8
        int CurrentEpisodeForEngine = Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15f);
        CurrentEpisodeForEngine = CurrentEpisodeForEngine % 8;
        if (CurrentEpisodeForEngine > 8 || CurrentEpisodeForEngine == 0)
            CurrentEpisodeForEngine = 8;
        GameObject p_episodeBoostScreen = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/EpisodeUnlockAnimation/EpisodeUnlockAnimation_" + CurrentEpisodeForEngine, false);
        p_episodeBoostScreen.GetComponent<s_episodeUnlockAnimation>().BGContainer = this.transform;
        GameController.instance.PushWindow(p_episodeBoostScreen);
    }

    /// <summary>
    /// The special-mode prefab name is the current special mode followed by SpecialMode_extension.
    /// </summary>
    public void CallEpisodeUnlockAnimation_Special()
    {
        GameObject p_episodeBoostScreen = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/EpisodeUnlockAnimation/EpisodeUnlockAnimation_" + s_episodeScreen.CurrentSpecialMode + "" + s_episodeScreen.SpecialMode_extension, false);

        p_episodeBoostScreen.GetComponent<s_episodeUnlockAnimation>().BGContainer = this.transform;
        GameController.instance.PushWindow(p_episodeBoostScreen);
    }
}
