/*
 * Runs a timed "on fire" mode with its overlay, effects and countdown bar, and shifts whole board
 * lines by one cell when a row or column is swiped. OnFire slides the bottom UI away, shows the
 * bar, plays VictoryAnim, sets onFire to the requested mode and starts onFireCounterReduce. After
 * the given time it waits until canBeSwiped() is true and then runs stopOnFire, which undoes the
 * UI moves, destroys the effects, clears onFire and restores screen orientation. SwipeColomns and
 * SwipeRows run in three phases: recycle one candy per line, compact the remaining candies with
 * findEmptyBlocks, then fill the freed cells with NewCandy. They then hand off to the match and
 * column checks.
 */
#region Header

using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;

#endregion

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Shows one countdown step, waits a second, then starts a fresh copy of itself with time - 1.
    /// For example, time 3 displays 3, 2, 1, 0, and the mask turns three times by updateRotation.
    /// onFire is checked only when each step begins, so setting it to 0 ends the chain at the next
    /// step.
    /// </summary>
    IEnumerator onFireCounterReduce(int time, TextMesh txtMesh, GameObject dragonMask, float updateRotation)
    {

        // With onFire at 0 nothing is shown, so the caller must set onFire before starting the
        // countdown.
        if (onFire != 0)
        {
            txtMesh.text = time.ToString();
            iTween.PunchScale(txtMesh.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.9f));

            // The final step (time 0) shows the number but does not turn the mask any further.
            if (time != 0)
            {
                iTween.RotateTo(dragonMask, iTween.Hash("z", dragonMask.transform.localEulerAngles.z + updateRotation, "time", 1.0f, "easeType", iTween.EaseType.linear));
            }


            yield return new WaitForSeconds(1.0f);
            // A chain ends once it reaches 0. The recursive StartCoroutine detaches each step from
            // the previous one, so stopping the first coroutine does not stop the ones that
            // follow.
            if (time != 0)
            {
                
                time--;
                StartCoroutine(onFireCounterReduce(time, txtMesh, dragonMask, updateRotation));
            }
        }

    }


    /// <summary>
    /// Runs the whole on-fire sequence, in order: bottom UI out and countdown bar in, dark overlay,
    /// VictoryAnim, dragon and effects, countdown, then stopOnFire. ofp.time is used both as the
    /// starting counter value and as the number of seconds waited before stopping.
    /// </summary>
    IEnumerator OnFire(OnfireParams ofp)
    {
        
        float time = ofp.time;
        int mode = ofp.mode;

        Transform bottomUI = transform.FindChild("GamePlayUI/BottomUI");
        Transform Dragon = bottomUI.FindChild("Dragon");
        Transform PowerContainer = bottomUI.FindChild("img-PowerBack");

        // The name "onFireTimer" matters because stopOnFire finds the bar again by this name under
        // the same parent.
        GameObject onFireCounterBar = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/DragonBar"));
        onFireCounterBar.name = "onFireTimer";
        onFireCounterBar.transform.parent = bottomUI.parent;

        // In both orientations the bar's y is set to the bottom edge of the board camera's view.
        // Landscape pins the bar near the left screen edge, and portrait centres it horizontally.
        if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            onFireCounterBar.transform.localPosition = new Vector3(-(GetScreenWidth() / 2) + 1.2f, -(gameProcess.boardCam.orthographicSize - gameProcess.boardCam.transform.localPosition.y), onFireCounterBar.transform.localPosition.z);
        }
        else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            onFireCounterBar.transform.localPosition = new Vector3(0, -(gameProcess.boardCam.orthographicSize - gameProcess.boardCam.transform.localPosition.y), onFireCounterBar.transform.localPosition.z);
        }

        float onfireRotation;
        float updateRotation;
        // Either branch gives the same per-second step, 180 / (onFireTime + onFireInAppTime). For
        // example, with onFireTime 10 and onFireInAppTime 5 the step is 12 in both cases. Without
        // ExtraTimeInApp, onfireRotation is 120 and the locked section below gets the remaining
        // 60.
        if (int.Parse(GameDataManager.instance.GetGameDataField("ExtraTimeInApp")) == 1)
        {
            onfireRotation = 180.0f;
            updateRotation = onfireRotation / (onFireTime + onFireInAppTime);
        }
        else
        {
            onfireRotation = (onFireTime * 180.0f) / (onFireTime + onFireInAppTime);
            updateRotation = onfireRotation / onFireTime;
        }
        // The 180-degree half-circle is split between the playable part (onfireRotation) and the
        // locked part, which is shown only when ExtraTimeInApp is not 1.
        float onfireInappRotation = 180.0f - onfireRotation;

        // get the mask for the onfire count-down bar
        GameObject dragonMask = onFireCounterBar.transform.FindChild("star_mask_container/Star_mask").gameObject;
        // The mask starts turned back by the full playable arc, and each countdown step advances
        // it by updateRotation.
        dragonMask.transform.localEulerAngles = new Vector3(0, 0, -onfireRotation);
        dragonMask.transform.localScale = new Vector3(dragonMask.transform.localScale.x, dragonMask.transform.localScale.y, 0.45f);

        if (int.Parse(GameDataManager.instance.GetGameDataField("ExtraTimeInApp")) != 1)
        {
            GameObject lockedMask = onFireCounterBar.transform.FindChild("lockedMaskContainer/Star_mask").gameObject;
            lockedMask.transform.localEulerAngles = new Vector3(0, 0, onfireInappRotation);
        }
        // The dragon icon and the power container are moved 2 units off their places here.
        // stopOnFire moves them back by the same 2 units, so the two offsets must stay paired.
        iTween.MoveTo(Dragon.gameObject, iTween.Hash("isLocal", true, "y", Dragon.transform.localPosition.y - 2.0f,
            "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
        
        if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            iTween.MoveTo(PowerContainer.gameObject, iTween.Hash("isLocal", true, "x", PowerContainer.transform.localPosition.x + 2.0f,
            "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));

        }
        else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            iTween.MoveTo(PowerContainer.gameObject, iTween.Hash("isLocal", true, "y", PowerContainer.transform.localPosition.y - 2.0f,
            "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));

        }


        // MoveFrom starts the bar 2 units below its set position and slides it up, after the
        // dragon icon has had 0.5 s to move away.
        iTween.MoveFrom(onFireCounterBar, iTween.Hash("delay", 0.5f, "isLocal", true, "y", onFireCounterBar.transform.localPosition.y + -2.0f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
        satOnScreen = true;
        dragonBar.parent.GetComponent<dragonParticles>().deactivateOnFireParticles();

        yield return new WaitForSeconds(0.1f);
        BlackBgForOnFire = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        BlackBgForOnFire.transform.parent = transform;
        // The overlay goes on layer 13 at 70% alpha and then fades in from 0 over 0.2 s.
        // stopOnFire later fades it out and destroys it.
        BlackBgForOnFire.SetLayerRecursively(13);
        Color c = BlackBgForOnFire.GetComponent<SpriteRenderer>().color;
        c = new Color(c.r, c.g, c.b, 0.7f);
        BlackBgForOnFire.GetComponent<SpriteRenderer>().color = c;
        Transform TopUI = GameObject.Find("TopUI").transform;
        TopUI.FindChild("ObjectiveClouds").gameObject.SetActive(false);

        iTween.FadeFrom(BlackBgForOnFire, iTween.Hash("alpha", 0.0f, "time", 0.2f, "easeType", iTween.EaseType.linear));

        // Control does not continue until VictoryAnim(true) has finished. satOnScreen is true for
        // that time and cleared afterwards.
        yield return StartCoroutine(VictoryAnim(true));

        GameController.instance.BackgroundMusic.Pause();

        satOnScreen = false;

        dragonModel = (GameObject)Instantiate(Resources.Load("Prefabs/Popups/DragonAnimation"));
        dragonModel.transform.parent = transform;

        // In landscape the dragon animation is placed in local space near the top-right corner. In
        // portrait it is given a fixed world position. In both cases it slides in from 2 units
        // further right.
        if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            dragonModel.transform.localPosition = new Vector3(GetScreenWidth() / 2 - 1, GetScreenHeight() / 2 - 1, -0.5f);
            iTween.MoveFrom(dragonModel.gameObject, iTween.Hash("x", dragonModel.transform.localPosition.x + 2, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack));
        }
        else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            dragonModel.transform.position = new Vector3(2.4f, 3.75f, -0.5f);
            iTween.MoveFrom(dragonModel.gameObject, iTween.Hash("x", dragonModel.transform.localPosition.x + 2, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack));
        }


        // Outside boss mode the balloon's running tweens are paused and it is lifted 10 units out
        // of view. stopOnFire drops it by 10 and resumes those tweens.
        if (!bossMode)
        {
            iTween.Pause(girlInBalloon.gameObject);
            iTween.MoveTo(girlInBalloon.gameObject, iTween.Hash("y", girlInBalloon.transform.position.y + 10, "time", .5f, "easeType", iTween.EaseType.linear));
        }
        yield return new WaitForSeconds(0.7f);

        // onFire is set only after the 0.7 s wait, just before the countdown starts, which the
        // counter needs because it shows nothing while onFire is 0. If mode is 0, the counter
        // never shows.
        onFire = mode;

        discoLights = (GameObject)Instantiate(Resources.Load("Particles/Prefabs/special effects/disco lights"));
        discoLights.transform.parent = transform;

        // The disco sound object is created only when music is enabled. stopOnFire checks each
        // effect object for null before destroying it.
        if (GameController.instance.isMusicEnabled)
        {
            discoSound = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/discoSound"));
            discoSound.transform.parent = transform;
        }
        flashLT = (GameObject)Instantiate(Resources.Load("Particles/Prefabs/special effects/flash light left top"));
        flashLT.transform.parent = transform;
        flashR = (GameObject)Instantiate(Resources.Load("Particles/Prefabs/special effects/flash light right"));
        flashR.transform.parent = transform;
        glliter = (GameObject)Instantiate(Resources.Load("Particles/Prefabs/special effects/multi coloredglitter"));
        glliter.transform.parent = transform;

        TextMesh fireCounter = onFireCounterBar.transform.FindChild("counter").GetComponent<TextMesh>();
        StartCoroutine(onFireCounterReduce((int)time, fireCounter, dragonMask, updateRotation));

        // The mode lasts at least `time` seconds. After that it also waits frame by frame until
        // canBeSwiped() returns true, so it never ends halfway through a board move.
        yield return new WaitForSeconds(time);
        while (!canBeSwiped())
            yield return null;

        // Because stopOnFire is started by its name string, Unity's StopCoroutine can also stop it
        // by that name.
        yield return StartCoroutine("stopOnFire", true);

    }

    /// <summary>
    /// Undoes OnFire. It brings back music and the top clouds, destroys the effects, clears onFire,
    /// returns the UI elements and finally restores orientation. With delay true, it adds two 0.5 s
    /// pauses so the fades and moves can play before objects are destroyed.
    /// </summary>
    IEnumerator stopOnFire(bool delay)
    {
        // Background music is resumed only if music is enabled and the game is not complete.
        if (GameController.instance.isMusicEnabled && !gameComplete)
        {
            GameController.instance.BackgroundMusic.Play();
        }
            
        iTween.FadeTo(BlackBgForOnFire, iTween.Hash("alpha", 0.0f, "time", 0.3f, "easeType", iTween.EaseType.linear));

        Transform TopUI = GameObject.Find("TopUI").transform;
        TopUI.FindChild("ObjectiveClouds").gameObject.SetActive(true);

        if (delay)
            yield return new WaitForSeconds(0.5f);
        // Each effect object is checked for null before it is destroyed. The disco sound, for
        // example, exists only when music was enabled.
        if (BlackBgForOnFire != null)
        {
            Destroy(BlackBgForOnFire);
        }
        if (discoLights != null)
        {
            Destroy(discoLights);
        }
        if (discoSound != null)
        {
            Destroy(discoSound);
        }
        if (flashLT != null)
        {
            Destroy(flashLT);
        }
        if (flashR != null)
        {
            Destroy(flashR);
        }
        if (glliter != null)
        {
            Destroy(glliter);
        }
        // The dragon animation slides 5 units right here and is destroyed after the UI has moved
        // back.
        iTween.MoveTo(dragonModel.gameObject, iTween.Hash("x", dragonModel.transform.localPosition.x + 5, "time", 0.5f, "easeType", iTween.EaseType.linear));
        if (!bossMode)
        {
            iTween.MoveTo(girlInBalloon.gameObject, iTween.Hash("y", girlInBalloon.transform.position.y - 10, "time", .5f, "easeType", iTween.EaseType.easeOutBack));
            iTween.Resume(girlInBalloon.gameObject);
        }
        // Clearing onFire stops the countdown chain at its next one-second step.
        onFire = 0;
        if (delay)
            yield return new WaitForSeconds(0.5f);

        Transform bottomUI = transform.FindChild("GamePlayUI/BottomUI");
        Transform Dragon = bottomUI.FindChild("Dragon");
        Transform PowerContainer = bottomUI.FindChild("img-PowerBack");
        // The countdown bar is found again by the name given in OnFire. It drops 3 units, while
        // the dragon icon and power container wait 0.5 s before reversing their 2-unit OnFire
        // offsets.
        Transform onFireCounterBar = bottomUI.parent.FindChild("onFireTimer");

        iTween.MoveTo(onFireCounterBar.gameObject, iTween.Hash("isLocal", true, "y", onFireCounterBar.transform.localPosition.y - 3.0f,
            "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));

        iTween.MoveTo(Dragon.gameObject, iTween.Hash("delay", 0.5f, "isLocal", true, "y", Dragon.transform.localPosition.y + 2.0f,
            "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));

        // The power container is moved back along the same axis that OnFire used for the current
        // orientation, so an orientation change during the mode would move it along a different
        // axis.
        if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            iTween.MoveTo(PowerContainer.gameObject, iTween.Hash("delay", 0.5f, "isLocal", true, "x", PowerContainer.transform.localPosition.x - 2.0f,
            "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));

        }
        else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            iTween.MoveTo(PowerContainer.gameObject, iTween.Hash("delay", 0.5f, "isLocal", true, "y", PowerContainer.transform.localPosition.y + 2.0f,
            "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));

        }



        // This wait lets the 0.5 s slide-out finish before the bar and the dragon model are
        // destroyed.
        yield return new WaitForSeconds(0.5f);
        Destroy(onFireCounterBar.gameObject);
        if (dragonModel != null)
        {
            Destroy(dragonModel);  
        }

        // onFireOn is cleared only after all UI and effects have been torn down.
        onFireOn = false;

        OrientationDetector.instance.UnlockOrientation(true);
        // When auto-rotation is off, the screen is forced back to the device default orientation
        // and locked. The layout is then recalculated, and CheckOrientation runs 0.2 s later to
        // repeat the setting and re-anchor the UI.
        if (!OrientationDetector.instance.IsAutoRotationActivated)
        {
            if (OrientationDetector.instance.DeviceDefaultOrientation == "portrait")
            {
                Screen.orientation = ScreenOrientation.Portrait;
                OrientationDetector.instance.currentOrientation = ScreenOrientation.Portrait;
            }
            else
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                OrientationDetector.instance.currentOrientation = ScreenOrientation.LandscapeLeft;
            }

            OrientationDetector.instance.LockOrientation(false);
            UIAspectManager.instance.RecalculateResolution();
            Invoke("CheckOrientation", 0.2f);

        }

    }

    /// <summary>
    /// Sets the default orientation a second time and calls ChangeOrientation. It then schedules
    /// UpdateUIAnchor on the power container and the dragon icon 0.5 s later, matching the 0.5 s
    /// return tweens started in stopOnFire.
    /// </summary>
    void CheckOrientation()
    {


        if (OrientationDetector.instance.DeviceDefaultOrientation == "portrait")
        {
            Screen.orientation = ScreenOrientation.Portrait;
            OrientationDetector.instance.currentOrientation = ScreenOrientation.Portrait;
        }
        else
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            OrientationDetector.instance.currentOrientation = ScreenOrientation.LandscapeLeft;
        }



        OrientationDetector.instance.ChangeOrientation();

        transform.FindChild("GamePlayUI/BottomUI/img-PowerBack").GetComponent<UIAnchorSetter>().Invoke("UpdateUIAnchor", 0.5f);
        transform.FindChild("GamePlayUI/BottomUI/Dragon").GetComponent<UIAnchorSetter>().Invoke("UpdateUIAnchor", 0.5f);

    }

    private void destroyDragonAnim(GameObject dragonAnim)
    {
        Destroy(dragonAnim);
    }


    /// <summary>
    /// Shifts each listed column by one cell. Direction 0 scans from row 0 upward, and any other
    /// value scans from the last row down. IndexList and Direction are paired by position, so both
    /// must be the same length.
    /// </summary>
    public IEnumerator SwipeColomns(List<int> IndexList, List<int> Direction)
    {
        gameProcess.StopHint();
        DisableGameInput();
        yield return new WaitForSeconds(.10f);


        // Random.Range with int bounds excludes the maximum, so r is 0, 1 or 2, and exactly one
        // pipe sound plays.
        int r = UnityEngine.Random.Range(0, 3);
        if (r == 0)
        {
            StartCoroutine(PlayClip(pipe1, 0.0f));
        }
        else if (r == 1)
        {
            StartCoroutine(PlayClip(pipe2, 0.0f));
        }
        else if (r == 2)
        {
            StartCoroutine(PlayClip(pipe3, 0.0f));
        }
   
        List<List<int>> EmptyBlockList = new List<List<int>>();
        int first = -1;
        for (var i = 0; i < IndexList.Count; i++)
        {

            // Every cell of the column goes into affectedBlockTemp once, with duplicates skipped.
            for (int i1 = 0; i1 < TotalRowCount; i1++)
            {
                if (!affectedBlockTemp.Contains(_BlockList[i1][IndexList[i]]))
                {
                    affectedBlockTemp.Add(_BlockList[i1][IndexList[i]]);
                }
            }


            if (Direction[i] == 0)
            {
                for (int i1 = 0; i1 < TotalRowCount; i1++)
                {

                    BlockManager CurrentBlock = _BlockList[i1][IndexList[i]];
                    // Finds the first cell in scan order whose type is between 42 and 47 and whose
                    // candy tag parses to less than 1; that candy is the one removed. int.Parse
                    // throws if a tag is not an integer.
                    if (CurrentBlock._BlockType > 41 && CurrentBlock._BlockType < 48 && CurrentBlock._Candy != null && int.Parse(CurrentBlock._Candy.tag) < 1)
                    {
                        first = i1;
                        break;
                    }
                }
                for (int i1 = 0; i1 < TotalRowCount; i1++)
                {
                    BlockManager CurrentBlock = _BlockList[i1][IndexList[i]];
                    if (CurrentBlock._BlockType > 41 && CurrentBlock._BlockType < 48)
                    {
                        // Every cell in the 42 to 47 range gets a particle puff. Mode 0 places it
                        // to the left or right of the cell.
                        machineParticle(CurrentBlock,0);
                    }
                }
            }
            else
            {
                for (int i1 = TotalRowCount - 1; i1 >= 0; i1--)
                {
                    BlockManager CurrentBlock = _BlockList[i1][IndexList[i]];
                    if (CurrentBlock._BlockType > 41 && CurrentBlock._BlockType < 48 && CurrentBlock._Candy != null && int.Parse(CurrentBlock._Candy.tag) < 1)
                    {
                        first = i1;
                        break;
                    }
                }
                for (int i1 = TotalRowCount - 1; i1 >= 0; i1--)
                {
                    BlockManager CurrentBlock = _BlockList[i1][IndexList[i]];
                    if (CurrentBlock._BlockType > 41 && CurrentBlock._BlockType < 48)
                    {
                        machineParticle(CurrentBlock, 0);
                    }
                }
            }
            // When a candy qualifies, it is recycled and the cell is left empty. Types 42, 43 and
            // 46 change to 44, 45 and 47, while 44, 45 and 47 stay as they are. If nothing
            // qualifies, this column loses no candy.
            if (first >= 0)
            {
                StartCoroutine(RecycleThisCandy(_BlockList[first][IndexList[i]]._Candy, 0.0f));
                _BlockList[first][IndexList[i]]._Candy = null;

                if (_BlockList[first][IndexList[i]]._BlockType == 42)
                {
                    _BlockList[first][IndexList[i]]._BlockType = 44;
                }
                else if (_BlockList[first][IndexList[i]]._BlockType == 43)
                {
                    _BlockList[first][IndexList[i]]._BlockType = 45;
                }
                else if (_BlockList[first][IndexList[i]]._BlockType == 46)
                {
                    _BlockList[first][IndexList[i]]._BlockType = 47;
                }
            }
            // Resetting first here keeps one column's hit from being applied to the next column.
            first = -1;
            }

        yield return new WaitForSeconds(0.3f);


        // The second phase compacts each column. CurrentBlock is passed as null and is reassigned
        // inside findEmptyBlocks, so its value here does not matter.
        for (var i = 0; i < IndexList.Count; i++)
        {
            List<int> EmptyBlocks = new List<int>();
            BlockManager CurrentBlock = null;
            if (Direction[i] == 0)
            {

                for (int i1 = 0; i1 < TotalRowCount; i1++)
                {
                    findEmptyBlocks(IndexList, CurrentBlock, EmptyBlocks, i, i1, 1);
                }
            }
            else
            {
                for (int i1 = TotalRowCount - 1; i1 >= 0; i1--)
                {
                    findEmptyBlocks(IndexList, CurrentBlock, EmptyBlocks, i, i1, 1);
                }
            }
            // Insert at i equals appending, because one list is added per index in order. NewCandy
            // relies on EmptyBlockList[i] matching IndexList[i].
            EmptyBlockList.Insert(i, EmptyBlocks);
        }

        yield return new WaitForSeconds(0.3f);


        // The third phase fills the cells that compaction left empty at the far end of each
        // column.
        for (var i = 0; i < IndexList.Count; i++)
        {
            NewCandy(IndexList, EmptyBlockList, i, 1);
        }


        // The new board is checked for matches first, and then the affected columns are processed.
        // Input is not re-enabled in this coroutine.
        yield return StartCoroutine(UpdateMatchBlocks(0, false));


        yield return StartCoroutine(CheckAllAffectedColumns(true, false));

    }

    /// <summary>
    /// Spawns a pooled "machine air" particle 0.38 units from the block, on a random side, and
    /// 1.001 units lower in z. rowOrCol 0 places it left (z 90) or right (z -90). Any other value
    /// places it below (z 180) or above.
    /// </summary>
    private void machineParticle(BlockManager b, int rowOrCol)
    {
        Transform goParticle = ParticleSpawner.ParticlePool.Spawn("machine air");
        int s = UnityEngine.Random.Range(0, 2);
        if (rowOrCol == 0)
        {
            if (s == 0)
            {
                goParticle.transform.position = new Vector3(b._Block.position.x - .38f, b._Block.position.y, b._Block.position.z - 1.001f);
                goParticle.transform.localEulerAngles = new Vector3(0, 0, 90);
            }
            else
            {
                goParticle.transform.position = new Vector3(b._Block.position.x + .38f, b._Block.position.y, b._Block.position.z - 1.001f);
                goParticle.transform.localEulerAngles = new Vector3(0, 0, -90);
            }
        }
        else
        {
            if (s == 0)
            {
                goParticle.transform.position = new Vector3(b._Block.position.x, b._Block.position.y - .38f, b._Block.position.z - 1.001f);
                goParticle.transform.localEulerAngles = new Vector3(0, 0, 180);
            }
            else
            {
                goParticle.transform.position = new Vector3(b._Block.position.x, b._Block.position.y + .38f, b._Block.position.z - 1.001f);
            }
         }
    }

    /// <summary>
    /// Mirrors SwipeColomns for rows. Direction 0 scans from column 0, and any other value scans
    /// from the last column. Particles use vertical offsets, compaction uses horizontal moves, and
    /// NewCandy reads empty entries as column indices.
    /// </summary>
    public IEnumerator SwipeRows(List<int> IndexList, List<int> Direction)
    {
        gameProcess.StopHint();
        DisableGameInput();
        yield return new WaitForSeconds(.10f);

   
        int r = UnityEngine.Random.Range(0, 3);
        if (r == 0)
        {
            StartCoroutine(PlayClip(pipe1, 0.0f));
        }
        else if (r == 1)
        {
            StartCoroutine(PlayClip(pipe2, 0.0f));
        }
        else if (r == 2)
        {
            StartCoroutine(PlayClip(pipe3, 0.0f));
        }

        List<List<int>> EmptyBlockList = new List<List<int>>();
        int first=-1;
        for (var i = 0; i < IndexList.Count; i++)
        {
            for (int i1 = 0; i1 < TotalColumnCount; i1++)
            {
                if (!affectedBlockTemp.Contains(_BlockList[IndexList[i]][i1]))
                {
                    affectedBlockTemp.Add(_BlockList[IndexList[i]][i1]);
                }
            }

            if (Direction[i] == 0)
            {
                for (int i1 = 0; i1 < TotalColumnCount; i1++)
                {

                    BlockManager CurrentBlock = _BlockList[IndexList[i]][i1];
                    // The removal rule is the same as for columns: the first cell in scan order
                    // with type 42 to 47 and a candy tag below 1.
                    if (CurrentBlock._BlockType > 41 && CurrentBlock._BlockType < 48 && CurrentBlock._Candy != null && int.Parse(CurrentBlock._Candy.tag) < 1)
                    {
                        first = i1;
                        break;
                    }
                }
                for (int i1 = 0; i1 < TotalColumnCount; i1++)
                {
                    BlockManager CurrentBlock = _BlockList[IndexList[i]][i1];
                    if (CurrentBlock._BlockType > 41 && CurrentBlock._BlockType < 48)
                    {
                        machineParticle(CurrentBlock, 1);
                    }
                }
            }
            else
            {
                for (int i1 = TotalColumnCount - 1; i1 >= 0; i1--)
                {
                    BlockManager CurrentBlock = _BlockList[IndexList[i]][i1];
                    if (CurrentBlock._BlockType > 41 && CurrentBlock._BlockType < 48 && CurrentBlock._Candy != null && int.Parse(CurrentBlock._Candy.tag) < 1)
                    {
                        first = i1;
                        break;
                    }
                }
                for (int i1 = TotalColumnCount - 1; i1 >= 0; i1--)
                {
                    BlockManager CurrentBlock = _BlockList[IndexList[i]][i1];
                    if (CurrentBlock._BlockType > 41 && CurrentBlock._BlockType < 48)
                    {
                        machineParticle(CurrentBlock, 1);
                    }
                }
            }
            // Recycles the found candy and applies the same type changes as for columns: 42 to 44,
            // 43 to 45 and 46 to 47.
            if (first >= 0)
            {
                StartCoroutine(RecycleThisCandy(_BlockList[IndexList[i]][first]._Candy, 0.0f));

                _BlockList[IndexList[i]][first]._Candy = null;
                if (_BlockList[IndexList[i]][first]._BlockType == 42)
                {
                    _BlockList[IndexList[i]][first]._BlockType = 44;
                }
                else if (_BlockList[IndexList[i]][first]._BlockType == 43)
                {
                    _BlockList[IndexList[i]][first]._BlockType = 45;
                }
                else if (_BlockList[IndexList[i]][first]._BlockType == 46)
                {
                    _BlockList[IndexList[i]][first]._BlockType = 47;
                }
            }
            first = -1;
        }

        yield return new WaitForSeconds(0.3f);


        for (var i = 0; i < IndexList.Count; i++)
        {
            List<int> EmptyBlocks = new List<int>();
            BlockManager CurrentBlock = null;
            if (Direction[i] == 0)
            {
                for (int i1 = 0; i1 < TotalColumnCount; i1++)
                {
                    // findEmptyBlocks with 0 reads cells as [row][i1] and also adds each visited
                    // column to affectedColumns.
                    findEmptyBlocks(IndexList, CurrentBlock, EmptyBlocks, i, i1, 0);
                }
            }
            else
            {
                for (int i1 = TotalColumnCount - 1; i1 >= 0; i1--)
                {
                    findEmptyBlocks(IndexList, CurrentBlock, EmptyBlocks, i, i1, 0);
                }
            }
            EmptyBlockList.Insert(i, EmptyBlocks);

        }

        yield return new WaitForSeconds(0.3f);


        for (var i = 0; i < IndexList.Count; i++)
        {
            NewCandy(IndexList, EmptyBlockList, i, 0);
        }


        yield return StartCoroutine(UpdateMatchBlocks(0, false));


        yield return StartCoroutine(CheckAllAffectedColumns(true, false));
    }

    /// <summary>
    /// Gives a new candy to each still-empty cell listed in EmptyBlockList[i]. With To 0 the listed
    /// values are columns in row IndexList[i]; otherwise they are rows in column IndexList[i].
    /// Every listed cell is added to affectedBlock, even when it receives no candy.
    /// </summary>
    private void NewCandy(List<int> IndexList, List<List<int>> EmptyBlockList, int i, int To)
    {
        if (EmptyBlockList[i].Count > 0)
        {
            for (int a = 0; a < EmptyBlockList[i].Count; a++)
            {

                int vx, vy;
                if (To == 0)
                {
                    vx = IndexList[i];
                    vy = EmptyBlockList[i][a];
                }
                else
                {
                    vy = IndexList[i];
                    vx = EmptyBlockList[i][a];
                }

                BlockManager CurrentBlock = _BlockList[vx][vy];

                Vector3 pos = new Vector3(CurrentBlock._Block.position.x, CurrentBlock._Block.position.y, 0);
                GameObject Candy = _BlockList[vx][vy]._Candy;


                if (!affectedBlock.Contains(_BlockList[vx][vy]))
                {
                    affectedBlock.Add(_BlockList[vx][vy]);
                }
                // A listed cell that already holds a candy is left alone.
                if (Candy == null)
                {
                    bool Ispp = false;
                    foreach (List<BlockManager> Block in princessBlocks)
                    {
                        if (Block.Contains(_BlockList[vx][vy]))
                        {
                            Ispp = true;
                            break;
                        }
                    }

                    bool Isrgg = false;
                    foreach (List<BlockManager> Block in ringggBlocks)
                    {
                        if (Block.Contains(_BlockList[vx][vy]))
                        {
                            Isrgg = true;
                            break;
                        }
                    }

                    // Princess cells are filled only when fillPrincess is true. Ringgg cells are
                    // never filled here.
                    if (fillPrincess || !Ispp)
                    {
                        if (!Isrgg)
                        {

                            Candy = GetNewCandy(Candy);
                            Candy.transform.position = pos;
                            // The candy is created at the cell's x and y with z 0 and then handed
                            // to AddCandyToPosition with BlockMoveTime.
                            AddCandyToPosition(Candy, vx, vy, false, BlockMoveTime);
                        }
                    }

                }

            }
        }
    }

    /// <summary>
    /// Called once per cell in scan order, it uses EmptyBlocks as a queue of free slots. A free
    /// cell is enqueued. A movable candy moves into the oldest free slot, and its own cell joins
    /// the end of the queue. For example, scanning cells 0 to 4 with 1 and 2 empty: the candy at 3
    /// goes to 1, the candy at 4 goes to 2, and EmptyBlocks ends as [3, 4].
    /// </summary>
    private void findEmptyBlocks(List<int> IndexList, BlockManager CurrentBlock, List<int> EmptyBlocks, int i, int i1, int rowOrCol)
    {
        bool Ispp = false;
        bool Isrgg = false;
        // rowOrCol 0 reads the cell at [IndexList[i]][i1] in a row; any other value reads
        // [i1][IndexList[i]] in a column. The princess and ringgg checks look up the cell by its
        // own _ColumnID or _RowID.
        if (rowOrCol == 0)
        {
            CurrentBlock = _BlockList[IndexList[i]][i1];
            bool ISpp = false;
            foreach (List<BlockManager> Block in princessBlocks)
            {
                if (Block.Contains(_BlockList[IndexList[i]][CurrentBlock._ColumnID]))
                {
                    ISpp = true;
                    break;
                }
            }
            if (ISpp)
            {
                Ispp = true;
            }

            bool ISrgg = false;
            foreach (List<BlockManager> Block in ringggBlocks)
            {
                if (Block.Contains(_BlockList[IndexList[i]][CurrentBlock._ColumnID]))
                {
                    ISrgg = true;
                    break;
                }
            }
            if (ISrgg)
            {
                Isrgg = true;
            }
        } else
        {
            CurrentBlock = _BlockList[i1][IndexList[i]];
            bool ISpp = false;
            foreach (List<BlockManager> Block in princessBlocks)
            {
                if (Block.Contains(_BlockList[CurrentBlock._RowID][IndexList[i]]))
                {
                    ISpp = true;
                    break;
                }
            }
            if (ISpp)
            {
                Ispp = true;
            }

            bool ISrgg = false;
            foreach (List<BlockManager> Block in ringggBlocks)
            {
                if (Block.Contains(_BlockList[CurrentBlock._RowID][IndexList[i]]))
                {
                    ISrgg = true;
                    break;
                }
            }
            if (ISrgg)
            {
                Isrgg = true;
            }
        }

        if (CurrentBlock._Candy != null)
        {
            // A candy moves only if its cell type is 42 to 47, a free slot is waiting, its tag
            // parses below 10, and the cell is neither a princess nor a ringgg cell. Candies that
            // fail these checks stay where they are and do not close the gap.
            if (CurrentBlock._BlockType > 41 && CurrentBlock._BlockType < 48 && EmptyBlocks.Count > 0 && int.Parse(CurrentBlock._Candy.tag) < 10 && !Ispp && !Isrgg)
            {
                if (rowOrCol == 0)
                {
                    // Row compaction uses the horizontal move and column compaction uses the
                    // vertical move, both at a third of BlockMoveTime.
                    MoveCandyHorizontalToPosition(IndexList[i], i1, EmptyBlocks[0], BlockMoveTime / 3);
                }
                else
                {
                    MoveCandyToPosition(IndexList[i], i1, EmptyBlocks[0], BlockMoveTime / 3);
                }
                // Dropping the head and appending i1 keeps the queue in scan order, so later
                // candies fill the nearest remaining slot.
                EmptyBlocks.RemoveAt(0);
                EmptyBlocks.Add(i1);
            }
        }
        else if (CurrentBlock._BlockType != 0 && !Ispp && !Isrgg && (CurrentBlock._BlockType > 41 && CurrentBlock._BlockType < 48))
        {
            // Only an empty cell of type 42 to 47 that is not a princess or ringgg cell counts as
            // a free slot.
            EmptyBlocks.Add(i1);
        }
        // For rows, every visited column index is added to affectedColumns, without a duplicate
        // check.
        if (rowOrCol == 0)
        {
            affectedColumns.Add(i1);
        }

    }
}
