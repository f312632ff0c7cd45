/*
 * Moves a special candy from one block onto a neighbouring block, recycling the candy it lands on
 * and refilling or pulling a candy into the block it left, then records both blocks as affected.
 * The candy is either a jumping piece (id 0) or a balloon-eating piece (any other id). Infection
 * spreads from one random infected block to one suitable neighbour per call, converting that
 * neighbour's type and adding it to the infected list. The remaining members add multiplied score,
 * open the pause popup and toggle a highlight component on the power button, and three small
 * classes bundle values that travel together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public partial class GamePlay : MonoBehaviour {
    #region PUBLIC METHODS

    /// <summary>
    /// A coroutine that must be started with StartCoroutine; it disables game input at the start
    /// and does not re-enable it anywhere in this method.
    /// </summary>
    public IEnumerator SwipeRock(BlockManager startBlock, BlockManager endBlock, string dir, int id = 0) {
        DisableGameInput();
        startBlock._Candy.transform.localPosition = new Vector3(startBlock._Candy.transform.localPosition.x, startBlock._Candy.transform.localPosition.y, -0.0002f);
        float angle = 0;

        if (id != 0) {
            // Angle in degrees from start to end, plus 90: a target directly to the right gives
            // atan2(0, dx) = 0, so 90; a target directly above gives 180.
            angle = Mathf.Atan2(endBlock._Block.position.y - startBlock._Block.position.y, endBlock._Block.position.x - startBlock._Block.position.x) * Mathf.Rad2Deg + 90;
        }
        GameObject frog = startBlock._Candy;
        // The scale-up, sounds and face animation run only when the candy has a Frog_Spring child;
        // otherwise only the move below happens.
        if (id == 0) {
            iTween.ScaleTo(frog, iTween.Hash("x", 1.4f, "y", 1.4f, "time", .5f, "easeType", iTween.EaseType.easeOutCirc));
            if (frog.transform.FindChild("Frog_Spring")) {
                frog.transform.FindChild("Frog_Spring").GetComponent<s_frogAnimation>().StartJumpAnimation();

                StartCoroutine(PlayClip(CatJumpSound, 0.1f));
                StartCoroutine(PlayClip(catSpringSound, 0f));

                frog.transform.FindChild("Frog_Spring").GetComponent<s_frogAnimation>().StartCoroutine("StartJumpOverAnimation", 0.8f);

                StartCoroutine(PlayClip(CatSounds[UnityEngine.Random.Range(0, CatSounds.Length)], 1.2f));

                StartCoroutine("StartFaceAnimation_Frog");
            }
        }
        else {
            frog.transform.FindChild("balloonEater").localEulerAngles = new Vector3(0, 0, angle);
            Transform balloonEater = frog.transform.FindChild("balloonEater");
            balloonEater.GetComponent<Animator>().SetTrigger("eat");
            int candyColor = 0;
            // The colour comes from the seventh character of the eaten candy's name, and it stays
            // 0 when that candy is tagged "17"; int.Parse throws if that character is not a digit.
            if (endBlock._Candy.tag != "17") {
                candyColor = int.Parse(endBlock._Candy.name.Substring(6, 1));
            }
            StartCoroutine(PlayClip(balloonEaterChavi, 0f));

            StartCoroutine(PlayClip(balloonEat, 0.5f));
            StartCoroutine(startSmokeParticle(balloonEater, candyColor));

        }
        MoveObjectToPosition(startBlock._Candy, endBlock, 1f, 0f, false, false);
        // The landed-on candy is detached from endBlock, recycled after 0.6 s, and its column is
        // recorded once in affectedColumns.
        GameObject _Candy = endBlock._Candy;
        if (endBlock._Candy != null) {
            endBlock._Candy = null;
            if (_Candy != null)
                StartCoroutine(RecycleThisCandy(_Candy, 0.6f));
            if (!affectedColumns.Contains(endBlock._ColumnID))
                affectedColumns.Add(endBlock._ColumnID);
        }
        // Because endBlock's candy was just cleared, this swap leaves startBlock empty and
        // endBlock holding the moving candy.
        GameObject _TempCandy = startBlock._Candy;
        startBlock._Candy = endBlock._Candy;
        endBlock._Candy = _TempCandy;

        // If endBlock's upper neighbour has a type from 42 to 47, the candy in the row above
        // endBlock, in startBlock's column, slides into startBlock over 0.4 s; otherwise a new
        // candy is side-filled.
        if (dir == "2") {
            if (endBlock._RowID > 0 && endBlock._UpAdjacentBlock._BlockType > 41 && endBlock._UpAdjacentBlock._BlockType < 48) {
                BlockManager bm = _BlockList[endBlock._RowID - 1][startBlock._ColumnID];
                MoveObjectToPosition(bm._Candy, startBlock, 0.4f, 0f, false, false);
                GameObject tempCandy = bm._Candy;
                bm._Candy = startBlock._Candy;
                startBlock._Candy = tempCandy;
            }
            else {
                AddNewCandySideFill(startBlock);
            }
        }
        else if (dir == "5" || dir == "6") {
            // For dir "5" or "6", startBlock is refilled only when its upper neighbour's type is
            // 41 or less, or exactly 48 or 49; otherwise it stays empty here.
            if (startBlock._UpAdjacentBlock._BlockType <= 41 || startBlock._UpAdjacentBlock._BlockType == 48 || startBlock._UpAdjacentBlock._BlockType == 49) {
                AddNewCandySideFill(startBlock);
            }
        }

        if (!frogJumpCalled) {
            frogJumpCalled = true;
        }
        // Only the jumping piece waits: 0.5 s after the scale-up starts it bounces back to scale
        // 1, then another 0.5 s passes before the blocks are recorded.
        if (id == 0) {
            yield return new WaitForSeconds(.5f);
            iTween.ScaleTo(frog, iTween.Hash("x", 1f, "y", 1f, "time", .9f, "easeType", iTween.EaseType.easeOutBounce));
            yield return new WaitForSeconds(.5f);
        }
        if (!affectedBlockTemp.Contains(startBlock))
            affectedBlockTemp.Add(startBlock);
        if (!affectedBlockTemp.Contains(endBlock))
            affectedBlockTemp.Add(endBlock);
    }

    /// <summary>
    /// Finds the smoke child matching the colour before waiting, then shows it from 1 s to 3 s
    /// after start.
    /// </summary>
    IEnumerator startSmokeParticle(Transform balloonEater, int candyColor) {
        GameObject g = null;
        if (balloonEater != null) {
            g = balloonEater.FindChild("balloonEatSmoke" + candyColor).gameObject;
        }
        yield return new WaitForSeconds(1f);
        if (g != null) {
            g.SetActive(true);

        }

        yield return new WaitForSeconds(2f);
        if (g != null) {
            g.SetActive(false);

        }
    }
    /// <summary>
    /// Both InfectedBlocks and each block's adjacency list are shuffled in place, so the choice is
    /// random and those lists keep their new order. The first neighbour with a type from 42 to 47
    /// that is empty or holds a candy tagged "0" is infected, so each call infects at most one
    /// block.
    /// </summary>
    public void InfectBlocks() {
        BlockManager startBlkMan = null;
        ShuffleGenericList(InfectedBlocks);
        bool bFound = false;
        foreach (BlockManager bm in InfectedBlocks) {
            ShuffleGenericList(bm._AdjacentBlocks);
            foreach (BlockManager ajacentblkMan in bm._AdjacentBlocks) {
                if (ajacentblkMan._BlockType > 41 && ajacentblkMan._BlockType < 48)
                {
                    if (ajacentblkMan._Candy != null && ajacentblkMan._Candy.tag == "0") {
                        startBlkMan = ajacentblkMan;
                        bFound = true;
                        break;
                    } 
                    else if (ajacentblkMan._Candy == null) {
                        startBlkMan = ajacentblkMan;
                        bFound = true;
                        break;
                    }
                }
            }
            if (bFound)
                break;
        }
        if (startBlkMan != null) {
            startBlkMan._BlockOuterSprite.spriteId = startBlkMan._BlockOuterSprite.GetSpriteIdByName("InfectedColoredBlock");
            startBlkMan._BlockOuterSprite.color = new Color(1, 1, 1, 1);
            startBlkMan._BlockOuterSprite.gameObject.SetActive(true);

            // Each new type lies outside 42 to 47, so a converted block is never chosen as an
            // infection target again.
            switch (startBlkMan._BlockType) {
                case 42:
                    startBlkMan._BlockType = 18;
                    break;
                case 43:
                    startBlkMan._BlockType = 19;
                    break;
                case 44:
                    startBlkMan._BlockType = 36;
                    break;
                case 45:
                    startBlkMan._BlockType = 37;
                    break;
                case 46:
                    startBlkMan._BlockType = 20;
                    break;
                case 47:
                    startBlkMan._BlockType = 38;
                    break;
            }
            // create a list for knowing the infected ones
            InfectedBlocks.Add(startBlkMan);
        }
    }
    #endregion

    #region PRIVATE METHODS
    /// <summary>
    /// The score is multiplied by 5 while onFire is nonzero and by swapPowerMoveMultiplier. For
    /// example, 20 points with onFire 1 and multiplier 2 give 200.
    /// </summary>
    public void AddScore(int addition, Vector3 pos = default(Vector3), string colorId = "-1") {
        int x = 1;
        if (onFire != 0)
            x = 5;
        addition *= (x * swapPowerMoveMultiplier);
        levelScore += addition;
        // A zero position counts as default, so no score popup appears for a position exactly at
        // the origin. If TryParse fails, i becomes 0; the default "-1" parses to -1.
        if (pos != default(Vector3)) {
            int i = -1;
            int.TryParse(colorId, out i);
            scoreAnim(addition.ToString(), pos, i);
        }
        starBarFill();
    }
    public void CallPauseGame(Transform pauseBtn) {
        // The pause popup opens only when touch is available, swiping is allowed, no power is in
        // use, the game is not already paused, no help is on screen and on-fire mode is off.
        if (GameController.instance.isTouchAvailable()
             && canBeSwiped() && !GameController.instance.isPowerInUse
                 && !GameController.instance.isGamePaused
                     && !GameController.instance.isHelpOnScreen && !onFireOn) {
            GameController.instance.DisableTouchForDelay(.6f);
            if (pauseBtn != null)
                GameController.instance.AddButtonTouchEffect(pauseBtn, true);
            GameController.instance.DisableTouchForDelay(1f);
            GameObject popObj = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_Pause", false);
            GameController.instance.PushWindow(popObj);
            // Each successful call flips showGUI instead of setting it to a fixed value.
            if (gameProcess.showGUI)
                gameProcess.showGUI = false;
            else
                gameProcess.showGUI = true;
        }
    }

    public void StartHighlightingPower() {
        GameObject powerButtonFrame = GameObject.Find("img-PowerBack");
        // The component is added only when it is absent, so repeated calls do not stack
        // highlights.
        if (powerButtonFrame.transform != null && powerButtonFrame.GetComponent<highLightPower>() == null) {
            powerButtonFrame.AddComponent<highLightPower>();
        }
    }
    public void StopHighlightingPower() {
        GameObject powerButtonFrame = GameObject.Find("img-PowerBack");
        if (powerButtonFrame.transform != null && powerButtonFrame.GetComponent<highLightPower>()) {
            Destroy(powerButtonFrame.GetComponent<highLightPower>());
        }
    }
    #endregion

}
/// <summary>
/// Groups a small candy object, a target transform and an optional block so they can be passed as
/// one value.
/// </summary>
class collectCandyComplete {
    public GameObject candySmall;
    public Transform targetObj;
    public BlockManager blk;
    public collectCandyComplete(GameObject candySmall, Transform ordObj, BlockManager blk = null) {
        this.candySmall = candySmall;
        this.targetObj = ordObj;
        this.blk = blk;
    }

}
/// <summary>
/// Groups a small candy object, a target transform and a health count.
/// </summary>
class dartHitComplete {
    public GameObject candySmall;
    public Transform targetObj;
    public int health;
    public dartHitComplete(GameObject candySmall, Transform ordObj, int health) {
        this.candySmall = candySmall;
        this.targetObj = ordObj;
        this.health = health;
    }

}
/// <summary>
/// Pairs a time with an integer mode.
/// </summary>
class OnfireParams {
    public float time;
    public int mode;
    public OnfireParams(float time, int mode) {
        this.time = time;
        this.mode = mode;
    }

}
