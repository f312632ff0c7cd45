/*
 * Turns matched candies into objective progress during play. UpdateMatchBlocks spends a move and
 * decides win or loss when moves run out. It then destroys each matched candy one at a time,
 * recording the columns it touched. Other methods send small pooled candy sprites flying to
 * objective targets (order icons, colour-blast holders, locks, the boss); the tween completion
 * callbacks here receive a collectCandyComplete or dartHitComplete payload, lower the on-screen
 * counters, play a hit sound and return the sprite to the pool. Throughout, an objectives entry of
 * true means that goal is still open; once every present entry is false, the level is complete.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public partial class GamePlay : MonoBehaviour
{

    /// <summary>
    /// Coroutine that handles one match. It only does the move, win/lose and sound work when
    /// matchedBlock is non-empty, but it always walks the list to destroy candies. With delay set,
    /// it waits a frame before each destroy and afterwards tears down the tornado effect and its
    /// dark backdrop.
    /// </summary>
    public IEnumerator UpdateMatchBlocks(int specialCase = 0, bool delay = false)
    {
        if (matchedBlock.Count > 0)
        {
            // A move is spent only for specialCase 99, and never when totalMoves is -1.
            if (specialCase == 99 && totalMoves != -1)
            {
                reduceMoveCounter();
                updateMovesCountText(moveCounter, true);
                if (moveCounter <= 0)
                {
                    // Running out of moves with every objective cleared counts as a win; any open
                    // objective turns it into gameOver.
                    bool allObjectivesDone = false;
                    // Indices 0 to 2 must always exist; 3 to 6 are checked only if the array is
                    // long enough, and a missing entry counts as done.
                    if (!objectives[0] && !objectives[1] && !objectives[2])
                    {
                        if (objectives.Length > 3 ? !objectives[3] : true)
                        {
                            if (objectives.Length > 4 ? !objectives[4] : true)
                            {
                                if (objectives.Length > 5 ? !objectives[5] : true)
                                {
                                    if (objectives.Length > 6 ? !objectives[6] : true)
                                    {
                                        gameComplete = true;
                                        allObjectivesDone = true;
                                    }
                                }
                            }
                        }
                    }
                    if (!allObjectivesDone)
                    {
                        gameOver = true;
                    }
                }
            }
            // Set even when no move was spent, so other code can tell that this turn produced a
            // match.
            haveMatch = true;

            // foundNormal becomes true as soon as one matched candy is not in the order list, so a
            // match made only of ordered candies plays MatchClipCollect instead of MatchClip.
            bool foundNormal = false;
            for (int i = 0; i < matchedBlock.Count; i++)
            {
                BlockManager b = matchedBlock[i];
                if (b._Candy != null && !foundNormal)
                {
                    // Character 6 of the name is the candy digit, e.g. "Candy_4" gives 4; orderNo
                    // holds zero-based indices, hence the minus one.
                    int candyNo = int.Parse(b._Candy.name.Substring(6, 1));
                    if (!orderNo.Contains(candyNo - 1))
                    {
                        foundNormal = true;
                    }
                }
            }
            // The match sound plays only while ping is false, and this sets it, so later calls in
            // the same state stay silent.
            if (!ping)
            {
                ping = true;
                if (foundNormal)
                    StartCoroutine(PlayClip(MatchClip));
                else
                    StartCoroutine(PlayClip(MatchClipCollect));
            }
        }

        // Each destroy is awaited before the next starts, so candies vanish in list order rather
        // than all at once.
        for (int i = 0; i < matchedBlock.Count; i++)
        {
            BlockManager b = matchedBlock[i];
            if (b._Candy != null)
            {
                // Yielding 0 waits one frame, which staggers the destroys for the tornado effect.
                if (delay)
                {
                    yield return 0;
                }
                yield return StartCoroutine(DestroyThisCandy(b, specialCase, false));
                // affectedColumns collects each column ID once, however many candies in that
                // column were matched.
                if (!affectedColumns.Contains(b._ColumnID))
                {
                    affectedColumns.Add(b._ColumnID);
                }
            }
        }
        // Teardown timing: the fade runs for 0.3 s, the backdrop is destroyed 0.2 s in, then after
        // another 0.11 s the tornado shrinks to zero over 0.5 s before being destroyed.
        if (delay)
        {
            tornedo.SetEmissionZeroRecursively();
            // The fade is started before the emission stop's effect ends so both overlap; Destroy
            // at 0.2 s cuts the 0.3 s fade short.
            iTween.FadeTo(BlackBgDynamic, iTween.Hash("alpha", 0f, "time", 0.3f, "easeType", iTween.EaseType.linear));
            yield return new WaitForSeconds(0.2f);
            Destroy(BlackBgDynamic);
            yield return new WaitForSeconds(0.11f);
            iTween.ScaleTo(tornedo, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "easeType", iTween.EaseType.easeInCubic));
            yield return new WaitForSeconds(0.5f);
            Destroy(tornedo);
        }
    }
    /// <summary>
    /// Adds 1 to achievement object counter 5 each call.
    /// </summary>
    private void stoneBroked()
    {
        Achievements_Manager.UpdateAchievementObjectCounter(5, 1);
    }
    #region candy counters methods
    /// <summary>
    /// Adjusts the per-colour candyNCounter for a plain candy (tag "0") by the first seven
    /// characters of its name. Then, on both increase and decrease, it may send a copy of the candy
    /// to the colour-blast holder of the same colour that needs the fewest more candies.
    /// </summary>
    private void UpdateCandyCounter(BlockManager b, bool increase)
    {
        // Only candies tagged "0" are counted; anything else leaves every counter and colour blast
        // untouched.
        if (b != null && b._Candy != null && b._Candy.tag == "0")
        {
            if (increase)
            {
                // Substring(0, 7) yields e.g. "Candy_3" from "Candy_3_x"; a name shorter than
                // seven characters would throw here.
                if (b._Candy.name.Substring(0, 7).Equals("Candy_1"))
                {
                    candy1Counter++;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_2"))
                {
                    candy2Counter++;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_3"))
                {
                    candy3Counter++;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_4"))
                {
                    candy4Counter++;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_5"))
                {
                    candy5Counter++;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_6"))
                {
                    candy6Counter++;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_7"))
                {
                    candy7Counter++;
                }
            }
            else
            {
                if (b._Candy.name.Substring(0, 7).Equals("Candy_1"))
                {
                    candy1Counter--;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_2"))
                {
                    candy2Counter--;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_3"))
                {
                    candy3Counter--;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_4"))
                {
                    candy4Counter--;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_5"))
                {
                    candy5Counter--;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_6"))
                {
                    candy6Counter--;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_7"))
                {
                    candy7Counter--;
                }
            }
            // The holder chosen has the lowest positive "hide" count among those whose name starts
            // with the same seven characters, and the first one wins ties. Example: holders at 3
            // and 1 send the candy to the one at 1.
            if (colorBlastContainer.Count > 0)
            {
                GameObject lowest = null;
                int lowestNo = 9999;
                foreach (GameObject colorBlast in colorBlastContainer)
                {
                    if (b._Candy.name.Substring(0, 7).Equals(colorBlast.name.Substring(0, 7)))
                    {
                        TextMesh hideCounter = (colorBlast.transform.FindChild("hide")).GetComponent<TextMesh>();
                        if (hideCounter != null)
                        {
                            if (int.Parse(hideCounter.text) > 0)
                            {
                                int candyCount = int.Parse(hideCounter.text);
                                if (candyCount < lowestNo)
                                {
                                    lowestNo = candyCount;
                                    lowest = colorBlast;
                                }
                            }
                        }
                    }
                }
                if (lowest != null)
                {
                    #region //method
                    // The "main" child is the flight's target; its own TextMesh is lowered on
                    // arrival by destroyCandiesForColorBlast, while "hide" is lowered right here.
                    GameObject dest = ((lowest.transform.FindChild("main")).transform).gameObject;

                    // The pool is asked for "Candy_1" for every colour; the sprite is then
                    // switched to the candy's real colour.
                    GameObject candySmall = (ParticleSpawner.ParticlePool.Spawn("Candy_1")).gameObject;
                    tk2dSprite CandySprite = candySmall.GetComponent<tk2dSprite>();
                    CandySprite.spriteId = CandySprite.GetSpriteIdByName(b._Candy.name.Substring(0, 7));
                    // z of -7.5 keeps the flying copy in front of the board.
                    candySmall.transform.position = new Vector3(b._Candy.transform.position.x, b._Candy.transform.position.y, -7.5f);
                    // Flight takes 0.5 s and ignores time scale; on completion,
                    // destroyCandiesForColorBlast gets the sprite and the "main" transform.
                    iTween.MoveTo(candySmall, iTween.Hash("x", lowest.transform.position.x, "y", lowest.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "destroyCandiesForColorBlast", "oncompleteparams", new collectCandyComplete(candySmall, dest.transform), "ignoretimescale", true));
                    // The 0.45 s delay makes the holder's punch start just before the 0.5 s flight
                    // lands; resetTransforms runs when it ends.
                    iTween.PunchScale(lowest, iTween.Hash("x", 0.5f, "y", -0.5f, "time", 1f, "easeType", "linear", "delay", 0.45f, "oncompletetarget", gameObject, "oncomplete", "resetTransforms", "oncompleteparams", lowest));
                    TextMesh counter = (lowest.transform.FindChild("hide")).GetComponent<TextMesh>();
                    if (counter != null)
                    {
                        // Lowering "hide" at dispatch time, not on arrival, means the next candy
                        // in the same frame already sees the reduced count when choosing a holder.
                        counter.text = ((int.Parse(counter.text)) - 1).ToString();
                        // At zero, "main" is destroyed at once, so when the flight lands its
                        // targetObj compares equal to null and the arrival step skips the counter.
                        // The holder is queued in generateColorBlast only once.
                        if (int.Parse(counter.text) <= 0)
                        {
                            Destroy(dest);
                            if (!generateColorBlast.Contains(lowest))
                            {
                                generateColorBlast.Add(lowest);
                            }
                        }
                    }
                    #endregion //method  
                }
            }
        }
    }

    /// <summary>
    /// Same colour dispatch as UpdateCandyCounter, but it moves the candyNDisplay counters and has
    /// no colour-blast step. destroyCollectCandy calls it when an order candy lands.
    /// </summary>
    private void UpdateNewCandyCounter(BlockManager b, bool increase)
    {
        if (b != null && b._Candy != null && b._Candy.tag == "0")
        {
            if (increase)
            {
                if (b._Candy.name.Substring(0, 7).Equals("Candy_1"))
                {
                    candy1Display++;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_2"))
                {
                    candy2Display++;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_3"))
                {
                    candy3Display++;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_4"))
                {
                    candy4Display++;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_5"))
                {
                    candy5Display++;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_6"))
                {
                    candy6Display++;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_7"))
                {
                    candy7Display++;
                }
            }
            else
            {
                if (b._Candy.name.Substring(0, 7).Equals("Candy_1"))
                {
                    candy1Display--;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_2"))
                {
                    candy2Display--;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_3"))
                {
                    candy3Display--;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_4"))
                {
                    candy4Display--;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_5"))
                {
                    candy5Display--;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_6"))
                {
                    candy6Display--;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_7"))
                {
                    candy7Display--;
                }
            }
        }
    }
    #endregion

    #region Destroy_Candies
    /// <summary>
    /// Tween callback that returns a finished key sprite to the pool.
    /// </summary>
    void destroyCandiesForKey(GameObject candy)
    {
        ParticleSpawner.ParticlePool.Despawn(candy.transform);
    }

    /// <summary>
    /// Tween callback for a candy reaching a lock. It lowers the lock's counter and advances the
    /// lock sprite through stages at 25, 50 and 75 percent of its total. The total's tag stores the
    /// highest stage reached so far.
    /// </summary>
    void destroyCandiesForLock(collectCandyComplete ccc)
    {
        StartCoroutine(PlayClip(KeyHitLock));

        if (ccc.targetObj != null)
        {
            // The target is the counter text; its parent is the lock body that is punched and
            // re-sprited.
            Transform root = ccc.targetObj.parent;
            iTween.PunchScale(root.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "resetTransforms", "oncompleteparams", root.gameObject));
            TextMesh counter = (ccc.targetObj).GetComponent<TextMesh>();
            if (counter != null)
            {
                // The counter is lowered by one per arriving candy; reaching zero removes the
                // counter object instead of showing 0.
                int count = (int.Parse(counter.text)) - 1;
                if (count > 0)
                {
                    counter.text = count.ToString();
                    Transform total = root.FindChild("total");
                    string key = total.tag;
                    int total_cands = int.Parse(total.GetComponent<TextMesh>().text);
                    // This is integer arithmetic before the float conversion, so it truncates.
                    // Example: total 8 with 6 left gives 200 / 8 = 25, which reaches stage 1.
                    float percent_count = ((total_cands - count) * 100) / total_cands;
                    tk2dSprite lockSprite = root.GetComponent<tk2dSprite>();
                    // The key check stops a stage from replaying. Once the tag is "1", the 25–49
                    // band no longer triggers the sound and sprite change.
                    if (int.Parse(key) < 1 && percent_count >= 25 && percent_count < 50)
                    {
                        total.tag = "1";
                        StartCoroutine(PlayClip(lockMove));
                        lockSprite.SetSprite(lockSprite.CurrentSprite.name.Substring(0, 12) + "2");
                    }
                    else if (int.Parse(key) < 2 && percent_count >= 50 && percent_count < 75)
                    {
                        total.tag = "2";
                        StartCoroutine(PlayClip(lockMove));
                        lockSprite.SetSprite(lockSprite.CurrentSprite.name.Substring(0, 12) + "3");
                    }
                    else if (int.Parse(key) < 3 && percent_count >= 75)
                    {
                        total.tag = "3";
                        StartCoroutine(PlayClip(lockMove));
                        lockSprite.SetSprite(lockSprite.CurrentSprite.name.Substring(0, 12) + "4");
                    }
                }
                else
                {
                    // The counter is destroyed, not the lock body, when the last candy arrives.
                    Destroy(ccc.targetObj.gameObject);
                }
            }
        }
        // The flying sprite goes back to the pool whether or not the target still exists.
        ParticleSpawner.ParticlePool.Despawn(ccc.candySmall.transform);
    }

    /// <summary>
    /// Tween callback for a candy landing on a colour-blast holder. It plays the splash sound once
    /// and spawns the matching "honeyCombAdd" effect for the candy's colour. It then lowers the
    /// "main" counter, or destroys it at zero.
    /// </summary>
    void destroyCandiesForColorBlast(collectCandyComplete ccc)
    {
        // splashDone is set here and never cleared in this method, so the splash plays only on the
        // first landing while it stays true.
        if (!splashDone)
        {
            splashDone = true;
            StartCoroutine(PlayClip(honeyCombSplash));
        }
        Transform happy = null;
        int zz = 0;
        // The colour digit is read from the current sprite name, e.g. "Candy_5" gives zz 5 and the
        // effect "honeyCombAdd5".
        if (ccc.candySmall.GetComponent<tk2dSprite>().CurrentSprite.name.Contains("Candy_1"))
        {
            zz = 1;
        }
        else if (ccc.candySmall.GetComponent<tk2dSprite>().CurrentSprite.name.Contains("Candy_2"))
        {
            zz = 2;
        }
        else if (ccc.candySmall.GetComponent<tk2dSprite>().CurrentSprite.name.Contains("Candy_3"))
        {
            zz = 3;
        }
        else if (ccc.candySmall.GetComponent<tk2dSprite>().CurrentSprite.name.Contains("Candy_4"))
        {
            zz = 4;
        }
        else if (ccc.candySmall.GetComponent<tk2dSprite>().CurrentSprite.name.Contains("Candy_5"))
        {
            zz = 5;
        }
        else if (ccc.candySmall.GetComponent<tk2dSprite>().CurrentSprite.name.Contains("Candy_6"))
        {
            zz = 6;
        }
        else if (ccc.candySmall.GetComponent<tk2dSprite>().CurrentSprite.name.Contains("Candy_7"))
        {
            zz = 7;
        }

        if (zz>0)
        {
            happy = ParticleSpawner.ParticlePool.Spawn("honeyCombAdd" +zz);
        }

        // The effect sits 0.1 closer to the camera than the landing sprite so it draws on top.
        happy.localPosition = new Vector3(ccc.candySmall.transform.localPosition.x, ccc.candySmall.transform.localPosition.y, ccc.candySmall.transform.localPosition.z - 0.1f);
        if (ccc.targetObj != null)
        {
            TextMesh counter = (ccc.targetObj).GetComponent<TextMesh>();
            if (counter != null)
            {
                // If UpdateCandyCounter already destroyed "main", targetObj is null and this step
                // is skipped.
                int count = (int.Parse(counter.text)) - 1;
                if (count > 0)
                {
                    counter.text = count.ToString();
                }
                else
                {
                    Destroy(ccc.targetObj.gameObject);
                }
            }
        }
        // The sprite is despawned rather than destroyed so the pool can reuse it.
        ParticleSpawner.ParticlePool.Despawn(ccc.candySmall.transform);
    }

    /// <summary>
    /// Waits 0.5 s before destroying a trail that was detached from its sprite, so the particles
    /// finish instead of vanishing with the sprite.
    /// </summary>
    private IEnumerator destroyTrails(Transform trail)
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(trail.gameObject);
    }
    #endregion

    #region updated anims
    /// <summary>
    /// Coroutine that starts a collected candy's flight. Ordered colours fly to their order icon
    /// while the order objective (index 2) is open. Otherwise, if the boss objective (index 6) is
    /// open and the colour is in ColorForBossHit, the candy flies at the joker. Candy data is
    /// copied before any wait because the block may change afterwards.
    /// </summary>
    private IEnumerator collectAnim(BlockManager b)
    {
        // Character 6 of the name is the colour digit, e.g. "Candy_2" gives 2.
        int candyNo = int.Parse(b._Candy.name.Substring(6, 1));
        string candyNam = b._Candy.name;
        Vector3 candyPos = b._Candy.transform.position;
        // The boss branch is an else, so it never runs while the order objective is still open.
        if (objectives[2])
        {
            if (orderNo.Contains(candyNo - 1))
            {

                // A detached BlockManager copy keeps the values as they are now;
                // destroyCollectCandy later reads its _Candy name after the 0.2 s wait and the
                // flight.
                BlockManager temp_blk = new BlockManager(b._Block, b._Candy, b._RowID, b._ColumnID, b._BlockOuterSprite, b._BlockInnerSprite, b._BlockType);
                yield return new WaitForSeconds(0.2f);

                // The icon's parent name ends in the zero-based order index, matching what
                // updateTxt parses after 18 characters.
                Transform ordObj = ObjectiveRootContainer.FindChild("img-gameobjective-" + (candyNo - 1)).FindChild("img-objective");

                GameObject candySmall = (ParticleSpawner.ParticlePool.Spawn("Candy_1")).gameObject;
                tk2dSprite CandySprite = candySmall.GetComponent<tk2dSprite>();
                // Takes "Candy_" from the pooled object's name and appends the colour digit to
                // select the sprite.
                CandySprite.spriteId = CandySprite.GetSpriteIdByName(CandySprite.name.Substring(0, 6) + candyNo);

                // The board position is scaled by aspectDiff to line up with the objective bar's
                // coordinates.
                candySmall.transform.position = new Vector3(candyPos.x * aspectDiff, candyPos.y * aspectDiff, -7.5f);
                Transform candyTrail = (GameObject.Instantiate(Resources.Load("Particles/Prefabs/collectable-" + candyNo))as GameObject).transform;
                candyTrail.parent = candySmall.transform;
                candyTrail.transform.localPosition = new Vector3(0, 0, 0.001f);
                candySmall.SetLayerRecursively(9);
                // The path bends through a point 0.5 left and 0.3 below the start before heading
                // to the icon.
                Vector3 point = new Vector3(candySmall.transform.position.x - 0.5f, candySmall.transform.position.y - 0.3f, candySmall.transform.position.z);
                Vector3 target = new Vector3(ordObj.position.x, ordObj.position.y, candySmall.transform.position.z);
                // Flight time grows by 0.1 s per candy and wraps back to 0.6 after passing 2.4, so
                // a burst of candies lands one after another. Example: 0.6, 0.7, … up to about
                // 2.4, then 0.6 again.
                if (speedCount < 2.4f)
                {
                    speedCount += 0.1f;
                }
                else
                {
                    speedCount = 0.6f;
                }
                // On arrival, destroyCollectCandy receives the sprite, the icon and the block
                // copy, which selects its order-candy path.
                iTween.MoveTo(candySmall, iTween.Hash("path", new Vector3[] { point, target }, "time", speedCount, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", gameObject, "oncomplete", "destroyCollectCandy", "oncompleteparams", new collectCandyComplete(candySmall, ordObj, temp_blk), "ignoretimescale", true));
            }
        }
        else if (objectives.Length > 6 && objectives[6] && ColorForBossHit.Contains(candyNo))
        {
            // Marks that the boss was hit during this move.
            bossHitInMove = true;
            if (joker != null)
            {
                Transform ordObj = joker.FindChild("hitLocation");

                GameObject candySmall = (ParticleSpawner.ParticlePool.Spawn("Candy_1")).gameObject;
                candySmall.name = "Candy_" + candyNo;
                tk2dSprite CandySprite = candySmall.GetComponent<tk2dSprite>();
                CandySprite.spriteId = CandySprite.GetSpriteIdByName(CandySprite.name.Substring(0, 6) + candyNo);

                Transform candyTrail = (GameObject.Instantiate(Resources.Load("Particles/Prefabs/collectable-" + candyNo))as GameObject).transform;
                candyTrail.parent = candySmall.transform;
                candyTrail.transform.localPosition = new Vector3(0, 0, 0.001f);
                candySmall.SetLayerRecursively(9);

                // Subtracting the board-to-camera offset places the sprite in the frame the joker
                // uses; destroyBossHitCandy adds it back for the hit effect.
                candySmall.transform.position = new Vector3(candyPos.x - gameProcess.boardCamDiffX, candyPos.y - gameProcess.boardCamDiffY, -7.5f);

                // The logical boss health drops by 5 immediately, while the health bar drops only
                // when the candy lands, through calculateBossHealth.
                bossHealthCounter -= (5);
                AddScore(5, new Vector3(), "-1");
                checkForBossObjComplete();
                StartCoroutine(slerpAnim(candySmall, ordObj));

            }
        }
    }

    /// <summary>
    /// Closes the boss objective once bossHealthCounter is at or below zero, awards 7500 points,
    /// and completes the level if every other present objective is already cleared.
    /// </summary>
    void checkForBossObjComplete()
    {
        if (bossHealthCounter <= 0)
        {
            // Clearing index 6 first lets the completion check below pass on the boss itself.
            objectives[6] = false;
            AddScore(7500, new Vector3(), "-1");
            // Same all-cleared test as in UpdateMatchBlocks, but this sets only gameComplete.
            if (!objectives[0] && !objectives[1] && !objectives[2])
            {
                if (objectives.Length > 3 ? !objectives[3] : true)
                {
                    if (objectives.Length > 4 ? !objectives[4] : true)
                    {
                        if (objectives.Length > 5 ? !objectives[5] : true)
                        {
                            if (objectives.Length > 6 ? !objectives[6] : true)
                            {
                                gameComplete = true;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that staggers boss hits and then animates a candy or dart toward ordObj.
    /// Completion goes to destroyBossHitDart or destroyBossHitCandy.
    /// </summary>
    IEnumerator slerpAnim(GameObject candySmall, Transform ordObj, bool forDart = false, int healthToReduce = 0)
    {
        // The shared delay grows by 0.2 s per call and resets to 0 once it reaches 2, spacing out
        // hits fired together.
        if (delayForCandyForBossHit < 2f)
        {
            delayForCandyForBossHit += 0.2f;
        }
        else
        {
            delayForCandyForBossHit = 0f;
        }

        // Example: starting from 0, the first call sets the delay to 0.2 and waits 0 s, and the
        // next waits 0.2 s.
        yield return new WaitForSeconds(delayForCandyForBossHit - 0.2f);

        // A dart first pops up to double size, then shrinks back to normal over 1.2 s while
        // SlerpTest5 carries it to the target.
        if (forDart)
        {
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(PlayClip(JokerSounds.instance.dartRelease));
            iTween.ScaleTo(candySmall, iTween.Hash("x", 2f, "y", 2f, "time", 0.6f, "easeType", iTween.EaseType.easeOutElastic));

            yield return new WaitForSeconds(0.8f);
            StartCoroutine(PlayClip(JokerSounds.instance.dartMove));
            iTween.ScaleTo(candySmall, iTween.Hash("x", 1f, "y", 1f, "time", 1.2f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "destroyBossHitDart", "oncompleteparams", new dartHitComplete(candySmall, ordObj, healthToReduce), "ignoretimescale", true));
            // The scale tween's 1.2 s length sets when destroyBossHitDart fires; the slerp
            // component handles only the path.
            candySmall.AddComponent<SlerpTest5>().startAnimation(candySmall.transform.position, new Vector3(ordObj.position.x, ordObj.position.y, ordObj.position.z), 0);

        }
        else
        {
            // A candy shrinks to half size over 1.2 s while SlerpTest6 moves it, and
            // destroyBossHitCandy fires at the end.
            iTween.ScaleTo(candySmall, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 1.2f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "destroyBossHitCandy", "oncompleteparams", new collectCandyComplete(candySmall, ordObj), "ignoretimescale", true));
            candySmall.AddComponent<SlerpTest6>().startAnimation(candySmall.transform.position, new Vector3(ordObj.position.x, ordObj.position.y, ordObj.position.z), 0);

        }
    }

    /// <summary>
    /// Applies a landed hit to the health bar. It stuns the joker the first time total damage
    /// reaches 7 percent, then pushes the remaining fraction and the hit to jokerScript.
    /// </summary>
    void calculateBossHealth(int reduction, bool dart = false)
    {
        bossHealthCounterForBar = bossHealthCounterForBar - reduction;
        TotalReducedBossHealth = TotalReducedBossHealth + reduction;
        // Integer percent. Example: total 200 and 14 reduced gives 1400 / 200 = 7, which stuns.
        // jokerStunedMoveCount set to 1 blocks repeats until it is 0 again.
        if (((TotalReducedBossHealth * 100) / TotalbossHealth) >= 7 && jokerStunedMoveCount == 0)
        {
            if (joker != null)
            {
                joker.GetComponent<jokerScript>().jokerStunned(true);
            }
            jokerStunedMoveCount = 1;
        }

        // The bar fraction uses the bar counter, which lags the logical health until each flying
        // candy lands.
        float hBar = (float)bossHealthCounterForBar / (float)TotalbossHealth;
        if (joker != null)
        {
            joker.GetComponent<jokerScript>().setHealth(hBar, !objectives[6]);
            joker.GetComponent<jokerScript>().jokerHit(dart);
        }
    }

    /// <summary>
    /// Returns a rising hit sound per call, from the joker's sounds in boss mode or the collect
    /// punches otherwise. hitCount is increased on every call, so calls 1 to 5 get clips 1 to 5 and
    /// from the sixth on it returns null.
    /// </summary>
    AudioClip GetObjHitSound()
    {
        hitCount++;

        if (bossMode)
        {
            if (hitCount == 1)
            {
                return JokerSounds.instance.hit1;
            }
            else if (hitCount == 2)
            {
                return JokerSounds.instance.hit2;
            }
            else if (hitCount == 3)
            {
                return JokerSounds.instance.hit3;
            }
            else if (hitCount == 4)
            {
                return JokerSounds.instance.hit4;
            }
            else if (hitCount == 5)
            {
                return JokerSounds.instance.hit5;
            }
            else
            {
                return null;
            }
        }
        else
        {
            if (hitCount == 1)
            {
                return collectPunch1;
            }
            else if (hitCount == 2)
            {
                return collectPunch2;
            }
            else if (hitCount == 3)
            {
                return collectPunch3;
            }
            else if (hitCount == 4)
            {
                return collectPunch4;
            }
            else if (hitCount == 5)
            {
                return collectPunch5;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Coroutine run when a fish lands. It animates the objective, detaches and delays the trail's
    /// destruction, and lowers ingCounter without going below zero. When the count reaches zero, it
    /// awaits the column check and then afterMove in that order.
    /// </summary>
    IEnumerator destroyCollectFish(collectCandyComplete ccc)
    {
        objectiveHitAnim(ccc.targetObj.parent);
        Transform trail = ccc.candySmall.transform.FindChild("Fish_Trail");

        // The trail is moved under the pool root before the fish is destroyed, so destroying the
        // fish doesn't take the trail with it.
        trail.parent = ParticleSpawner.PartiplePoolRoot;

        Destroy(ccc.candySmall.gameObject);
        StartCoroutine(destroyTrails(trail));

        if (ingCounter > 0)
            ingCounter--;

        if (ingTxt != null)
            ingTxt.text = ingCounter.ToString();

        // Reaching zero here, rather than at match time, means the follow-up board work waits for
        // the last fish to land.
        if (ingCounter <= 0)
        {
            yield return StartCoroutine(CheckAllAffectedColumns(false, false));
            yield return StartCoroutine(afterMove(false, true));
        }
    }

    /// <summary>
    /// Tween callback for a boss-hit candy. It spawns a coloured star burst, plays the next hit
    /// sound, lowers the health bar by 5 and returns the sprite to the pool.
    /// </summary>
    void destroyBossHitCandy(collectCandyComplete ccc)
    {
        // The name was set to "Candy_N" in collectAnim, so e.g. "Candy_3" selects
        // "butterColorStars3".
        string CandyFX = "butterColorStars" + (ccc.candySmall).name.Substring(6, 1);
        Transform candyButterfly = ParticleSpawner.ParticlePool.Spawn(CandyFX);
        candyButterfly.position = new Vector3(ccc.candySmall.transform.position.x + gameProcess.boardCamDiffX, ccc.candySmall.transform.position.y + gameProcess.boardCamDiffY, ccc.candySmall.transform.position.z - 0.1f);
        string candySmallName = (ccc.candySmall).name;
        StartCoroutine(PlayClip(GetObjHitSound()));
        calculateBossHealth(5, false);
        Transform trail = ccc.candySmall.transform.GetChild(0);
        trail.parent = gameObject.transform;
        // Name and scale are restored to the pooled default ("Candy_1", scale 1 after the shrink
        // to 0.5) so the next spawn starts clean.
        ccc.candySmall.name = "Candy_1";
        ccc.candySmall.transform.localScale = new Vector3(1, 1, 1);
        ParticleSpawner.ParticlePool.Despawn(ccc.candySmall.transform);
        StartCoroutine(destroyTrails(trail));
    }

    /// <summary>
    /// Tween callback for a landed dart. It spawns a hit effect, plays the next hit sound, applies
    /// the dart's own damage to the bar and destroys the dart instead of pooling it.
    /// </summary>
    void destroyBossHitDart(dartHitComplete ccc)
    {
        Transform CandyFX = ParticleSpawner.ParticlePool.Spawn("clown hit");
        CandyFX.position = new Vector3(ccc.candySmall.transform.position.x, ccc.candySmall.transform.position.y, ccc.candySmall.transform.position.z - 0.1f);
        StartCoroutine(PlayClip(GetObjHitSound()));
        calculateBossHealth(ccc.health, true);
        Destroy(ccc.candySmall);
    }

    /// <summary>
    /// Tween callback for a candy reaching its order icon. Flights with a block copy raise the
    /// display counter and refresh the order text at once; flights without one refresh the text
    /// after 0.5 s. Both then play a hit sound, animate the icon, detach the trail and pool the
    /// sprite.
    /// </summary>
    void destroyCollectCandy(collectCandyComplete ccc)
    {
        string candySmallName = (ccc.candySmall).name;
        // Only collectAnim's order branch passes a block copy here.
        if (ccc.blk != null)
        {
            UpdateNewCandyCounter(ccc.blk, true);
            StartCoroutine(delayCall((ccc.blk._Candy).name));
        }
        else
        {
            StartCoroutine(delayCall2(candySmallName));
        }
        StartCoroutine(PlayClip(GetObjHitSound()));
        objectiveHitAnim(ccc.targetObj.parent);

        Transform trail = ccc.candySmall.transform.GetChild(0);
        trail.parent = gameObject.transform;
        ccc.candySmall.name = "Candy_1";
        ccc.candySmall.transform.localScale = new Vector3(1, 1, 1);
        ParticleSpawner.ParticlePool.Despawn(ccc.candySmall.transform);
        StartCoroutine(destroyTrails(trail));
    }

    /// <summary>
    /// Calls displayOrderTxt on the first step, before its 0.5 s wait; delayCall2 waits first
    /// instead.
    /// </summary>
    IEnumerator delayCall(string candyName)
    {
        displayOrderTxt(candyName);
        yield return new WaitForSeconds(0.5f);
    }
	
    /// <summary>
    /// Updates the order text only after 0.5 s.
    /// </summary>
    IEnumerator delayCall2(string candyName)
    {
		
        yield return new WaitForSeconds(0.5f);
        updateOrderTxt(candyName);
		
    }

    /// <summary>
    /// Replays the hit animation on an objective that has an Animator, and does nothing otherwise.
    /// </summary>
    void objectiveHitAnim(Transform obj)
    {
        if (obj.GetComponent<Animator>())
        {
            Animator animator = obj.GetComponent<Animator>();

            // If the current clip is neither a hit clip nor the completed clip, the hit is started
            // fresh; otherwise, or when there is no clip info, "HitAgain" is triggered.
            if (animator.GetCurrentAnimatorClipInfo(0).Count() > 0 && animator.GetCurrentAnimatorClipInfo(0)[0].clip != null && !animator.GetCurrentAnimatorClipInfo(0)[0].clip.name.Contains("ObjectiveHitAnimation1") && !animator.GetCurrentAnimatorClipInfo(0)[0].clip.name.Contains("ObjectiveHitAnimation2") && !animator.GetCurrentAnimatorClipInfo(0)[0].clip.name.Contains("ObjectiveAnimationCopnpleted"))
            {
                animator.SetTrigger("CallObjectiveHitAnim");
            }
            else
            {
                animator.SetTrigger("HitAgain");
            }
        }
    }

    /// <summary>
    /// Tween callback for a bird. It is like destroyCollectCandy without a block copy, but the
    /// sprite is destroyed rather than returned to the pool.
    /// </summary>
    void destroyCollectBird(collectCandyComplete ccc)
    {
        string candySmallName = (ccc.candySmall).name;
        StartCoroutine(delayCall(candySmallName));
        StartCoroutine(PlayClip(GetObjHitSound()));
        objectiveHitAnim(ccc.targetObj.parent);

        Transform trail = ccc.candySmall.transform.GetChild(0);
        trail.parent = gameObject.transform;
        Destroy(ccc.candySmall);
        StartCoroutine(destroyTrails(trail));
    }

    /// <summary>
    /// Shows jellyCounter, or writes "0" and hides the text once the count is at or below zero;
    /// updateStoneTxt and updatePrincessTxt follow the same rule.
    /// </summary>
    public void updateJellyTxt()
    {
        if (jellyTxt != null)
        {
            if (jellyCounter <= 0)
            {
                jellyTxt.text = "0";
                jellyTxt.gameObject.SetActive(false);
            }
            else
            {
                jellyTxt.text = jellyCounter.ToString();
            }
        }
    }

    public void updateStoneTxt()
    {
        if (stoneTxt != null)
        {
            if (stoneCounter <= 0)
            {
                stoneTxt.text = "0";
                stoneTxt.gameObject.SetActive(false);
            }
            else
            {
                stoneTxt.text = stoneCounter.ToString();
            }
        }
    }

    public void updatePrincessTxt()
    {
        if (princessTxt != null)
        {
            if (princessCounter <= 0)
            {
                princessTxt.text = "0";
                princessTxt.gameObject.SetActive(false);
            }
            else
            {
                princessTxt.text = princessCounter.ToString();
            }
        }
    }

    /// <summary>
    /// Shows how many of a candy the order still needs, and hides the text when none remain.
    /// </summary>
    void updateTxt(EasyFontTextMesh text, int counter)
    {
        if (text != null)
        {
            // The parent is named "img-gameobjective-N", and the 18-character prefix is skipped to
            // read N, e.g. "img-gameobjective-2" gives 2.
            int candyNo = int.Parse(text.transform.parent.name.Substring(18));
            int foundIndex = orderNo.IndexOf(candyNo);

            if (foundIndex > -1 && foundIndex < orderCounts.Count)
            {
                int val = orderCounts[foundIndex];
                // Example: a target of 20 with counter 15 shows "5"; with counter 20 or more it
                // shows "0" and hides.
                if (counter < val)
                {
                    text.text = (val - counter).ToString();
                }
                else
                {
                    text.text = "0";
                    text.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Writes ingCounter to ingTxt, hiding it at zero or below; the passed text only has to be
    /// non-null for anything to happen.
    /// </summary>
    void updateIngTxt(EasyFontTextMesh text, int counter)
    {
        if (text != null)
        {
            if (ingCounter <= 0)
            {
                ingTxt.text = "0";
                ingTxt.gameObject.SetActive(false);
            }
            else
            {
                ingTxt.text = ingCounter.ToString();
            }
        }
    }
    #endregion
}
