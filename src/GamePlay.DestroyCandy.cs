/*
 * Destroys a candy on a board block and its side effects, and updates the order-panel text for a
 * candy color. DestroyThisCandy is a coroutine with four main steps. It skips candies already in
 * destroyedObject and adds 25 points. It may spawn a break particle and updates counters. It then
 * branches on the candy's tag, parsed as an integer. Line, square and two-color branches gather
 * more blocks and destroy them one at a time by yielding on nested DestroyThisCandy calls, so each
 * nested cascade finishes before the outer loop moves on. Most branches empty the block, remap its
 * type, recycle the candy and record its column in affectedColumns; a few instead queue the candy
 * or block in a list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Maps a candy name to its order-panel text and writes that color's display value into it. The
    /// checks run from "Candy_1" to "Candy_7" and the first Contains match wins. A name that
    /// matches none of them changes nothing.
    /// </summary>
    private void displayOrderTxt(string candyName)
    {
        if (candyName.Contains("Candy_1"))
        {
            updateTxt(candy1Txt, candy1Display);
        }
        else if (candyName.Contains("Candy_2"))
        {
            updateTxt(candy2Txt, candy2Display);
        }
        else if (candyName.Contains("Candy_3"))
        {
            updateTxt(candy3Txt, candy3Display);
        }
        else if (candyName.Contains("Candy_4"))
        {
            updateTxt(candy4Txt, candy4Display);
        }
        else if (candyName.Contains("Candy_5"))
        {
            updateTxt(candy5Txt, candy5Display);
        }
        else if (candyName.Contains("Candy_6"))
        {
            updateTxt(candy6Txt, candy6Display);
        }
        else if (candyName.Contains("Candy_7"))
        {
            updateTxt(candy7Txt, candy7Display);
        }

    }
    
    /// <summary>
    /// Uses the same name-to-text mapping as displayOrderTxt, but writes the running counter
    /// instead of the display value. It also handles names containing "colorBlast" or "ingredient".
    /// Names that match no branch are ignored.
    /// </summary>
    private void updateOrderTxt(string candyName)
    {
        if (candyName.Contains("Candy_1"))
        {
            updateTxt(candy1Txt, candy1Counter);
        }
        else if (candyName.Contains("Candy_2"))
        {
            updateTxt(candy2Txt, candy2Counter);
        }
        else if (candyName.Contains("Candy_3"))
        {
            updateTxt(candy3Txt, candy3Counter);
        }
        else if (candyName.Contains("Candy_4"))
        {
            updateTxt(candy4Txt, candy4Counter);
        }
        else if (candyName.Contains("Candy_5"))
        {
            updateTxt(candy5Txt, candy5Counter);
        }
        else if (candyName.Contains("Candy_6"))
        {
            updateTxt(candy6Txt, candy6Counter);
        }
        else if (candyName.Contains("Candy_7"))
        {
            updateTxt(candy7Txt, candy7Counter);
        }
        else if (candyName.Contains("colorBlast"))
        {
            updateTxt(colBlastTxt, colorBlastCounter);
        }
        else if (candyName.Contains("ingredient"))
        {
            // Ingredients are the only branch in this method that goes through updateIngTxt
            // instead of updateTxt.
            updateIngTxt(ingTxt, ingCounter);
        }

    }
    
    #region Destroy Crushed candies

    /// <summary>
    /// Destroys the candy on block b and, for special tags, every candy its effect reaches.
    /// specialCase is forwarded to nested calls only by the square-blast, tag-20 and tag-27
    /// branches. When specialCase is 1, it shrinks the square blast's matrixSize from 5 to 3.
    /// Callers that need the whole cascade finished must yield on this coroutine, as the nested
    /// calls below do.
    /// </summary>
    IEnumerator DestroyThisCandy(BlockManager b, int specialCase = 0, bool fromFunction = false)
    {        
        // A null block, or a block with no candy, ends the coroutine without any score or effect.
        if (b != null)
        {
            if (b._Candy != null)
            {
                    
                // destroyedObject is the duplicate guard. A candy reached twice in one cascade,
                // for example by two crossing lines, is processed once, unless a branch below
                // removes it from the list first.
                if (!destroyedObject.Contains(b._Candy))
                {
                    destroyedObject.Add(b._Candy);
                    // Every candy that passes the guard earns a flat 25 points on top of any
                    // branch score. This includes tags 12 and 23, whose candies stay on the block.
                    AddScore(25, new Vector3(), "-1");
                    // The candy object is kept in a local because most branches null b._Candy
                    // before they recycle or inspect the object.
                    GameObject _Candy = b._Candy;
                    // The color digit is the seventh character of the name, so "Candy_3" gives 3.
                    // Names shorter than seven characters, or without a digit at that position,
                    // make int.Parse or Substring throw here.
                    int candyNo = int.Parse(b._Candy.name.Substring(6, 1));


                        // The Clamp comparison is true only for tags outside 1..4: tag 3 clamps to
                        // 3 and fails, while tag 0 clamps to 1 and passes. Combined with the
                        // explicit exclusions, tags such as 0, 5, 6, 7, 9, 14, 20, 21, 22 and 27
                        // can get the morph particle. Every tag must parse as an integer.
                        if (b._Candy.tag != "24" && b._Candy.tag != "23" && b._Candy.tag != "17" && b._Candy.tag != "16" && b._Candy.tag != "18" && b._Candy.tag != "19" && b._Candy.tag != "8" && b._Candy.tag != "12"  && b._Candy.tag != "13" && b._Candy.tag != "15" && b._Candy.tag != "25" && b._Candy.tag != "10" && int.Parse(b._Candy.tag) != Mathf.Clamp(int.Parse(b._Candy.tag), 1, 4))
                        {
                            // The particle is skipped when candyNo - 1 is in orderNo (color 3
                            // looks for entry 2) or when candyNo itself is in ColorForBossHit.
                            if (!orderNo.Contains(candyNo - 1) && !ColorForBossHit.Contains(candyNo))
                            {
                                // The particle name is "morph-final-" plus the first seven name
                                // characters, for example "morph-final-Candy_3". The null check
                                // skips positioning when Spawn returns nothing; otherwise the
                                // particle sits at the block with z lowered by 0.5.
                                string candyName = "morph-final-" + b._Candy.name.Substring(0, 7);
                                Transform BallonBlast = ParticleSpawner.ParticlePool.Spawn(candyName);
                                if (BallonBlast != null)
                                    BallonBlast.position = new Vector3(b._Block.transform.position.x, b._Block.transform.position.y, b._Block.transform.position.z - 0.5f);
                            }
                        }
                        else if (b._Candy.tag == "8")
                        {
                                // shellDestroySoundPlayed makes the tag-8 sound play once even
                                // when several tag-8 candies break in one cascade. This method
                                // only ever sets it to true.
                                if (!shellDestroySoundPlayed)
                                {
                                    shellDestroySoundPlayed = true;
                                    StartCoroutine(PlayClip(snowman, 0));
                                }
                                // The shell particle is parented to the block and placed at local
                                // (0, 0, -1), one unit lower in z than the block.
                                Transform objBreakDestroy = ParticleSpawner.ParticlePool.Spawn("shell particles");
                                objBreakDestroy.parent = b._Block;
                                if (objBreakDestroy != null)
                                {
                                    objBreakDestroy.transform.localPosition = new Vector3(0, 0, -1);
                                }
                           
                        }
                        // This first counter update, with true, runs for every tag before the
                        // switch. The line, square and two-color branches and tags 20 and 27 call
                        // it again with false.
                        if (b._Candy != null)
                        {
                            UpdateCandyCounter(b, true);
                            bool fromTearGift = false;
                            // Only tags 1, 2, 3, 4 and 7 can be flagged by a "fromGiftTear" child.
                            // Those branches then triple their score, for example 150 becomes 450
                            // and 750 becomes 2250.
                            List<string> canBeFromTear = new List<string>() { "1", "2", "3", "4", "7" };
                            if (canBeFromTear.Contains(b._Candy.tag) && b._Candy.transform.FindChild("fromGiftTear") != null)
                            {
                                fromTearGift = true;
                            }
                            // Tags with no case here, such as 9, 10 or 13, get only the base 25
                            // points, the counter update and, where the test above allows, the
                            // particle. Their candy is left on the block.
                            switch (int.Parse(b._Candy.tag))
                            {

                                #region Candy

                                case 0:
                                    // collectAnim receives the block while b._Candy is still set;
                                    // the reference is cleared right after.
                                    StartCoroutine(collectAnim(b));
                                    // Clearing b._Candy before recycling means anything inspecting
                                    // this block sees it empty while the recycle coroutine runs.
                                    b._Candy = null;
                                    // Block types 42, 43 and 46 become 44, 45 and 47 once their
                                    // candy is gone; any other type is unchanged. The same remap
                                    // appears in every branch below that clears b._Candy itself.
                                    if (b._BlockType == 42)
                                        b._BlockType = 44;
                                    else if (b._BlockType == 43)
                                    {
                                        b._BlockType = 45;
                                    }
                                    else if (b._BlockType == 46)
                                        b._BlockType = 47;

                                    if (_Candy != null)
                                    {
                                        // Recycling goes through the saved local, since b._Candy
                                        // is already null at this point.
                                        StartCoroutine(RecycleThisCandy(_Candy, 0f));
                                    }
                                    // affectedColumns holds each touched column once; a column
                                    // already listed is not added again.
                                    if (!affectedColumns.Contains(b._ColumnID))
                                    {
                                        affectedColumns.Add(b._ColumnID);
                                    }
                                    break;

                                #endregion

                                #region Stripe Horizontal

                                // Tags 1 and 2 run identical code. The tag value itself is passed
                                // to GetEntireLineByBlock and selects which line is gathered.
                                case 1:
                                    stripeCounter++;
                                    BlastBonusBalloons(1);
                                    if (fromTearGift)
                                    {
                                        // Scores 150, or 450 when flagged from a tear gift, at the
                                        // block's position with the color digit.
                                        AddScore(450, b._Block.position, b._Candy.name.Substring(6, 1));
                                    }
                                    else
                                    {
                                        AddScore(150, b._Block.position, b._Candy.name.Substring(6, 1));
                                    }
                                    // The second counter update passes false, followed by
                                    // UpdateNewCandyCounter for the same block.
                                    UpdateCandyCounter(b, false);
                                    UpdateNewCandyCounter(b, false);
                                    StartCoroutine(PlayClip(StripeBlastClip5, 0));
                                    // Each block in the line is destroyed in turn. yield return
                                    // waits for that block's whole cascade, including any line or
                                    // square blast it sets off, before the next block is handled.
                                    foreach (BlockManager block in GetEntireLineByBlock(b, int.Parse(b._Candy.tag)))
                                    {
                                        // Removing this candy from destroyedObject before each
                                        // nested call lets a later request for the same candy pass
                                        // the duplicate guard again. This branch never clears
                                        // b._Candy.
                                        destroyedObject.Remove(b._Candy);
                                        // No specialCase is passed here, so a square blast reached
                                        // from a line blast uses matrixSize 5 whatever this call
                                        // received.
                                        yield return StartCoroutine(DestroyThisCandy(block));
                                        if (!affectedColumns.Contains(block._ColumnID))
                                        {
                                            affectedColumns.Add(block._ColumnID);
                                        }
                                    }

                                    break;

                                #endregion
                                #region Stripe Vertical

                                // Same steps as tag 1; only the tag passed to GetEntireLineByBlock
                                // differs.
                                case 2:
                                    stripeCounter++;
                                    BlastBonusBalloons(1);
                                    if (fromTearGift)
                                    {
                                        AddScore(450, b._Block.position, b._Candy.name.Substring(6, 1));
                                    }
                                    else
                                    {
                                        AddScore(150, b._Block.position, b._Candy.name.Substring(6, 1));
                                    }
                                    UpdateCandyCounter(b, false);
                                    UpdateNewCandyCounter(b, false);
                                    StartCoroutine(PlayClip(StripeBlastClip5, 0));
                                    foreach (BlockManager block in GetEntireLineByBlock(b, int.Parse(b._Candy.tag)))
                                    {
                                        destroyedObject.Remove(b._Candy);
                                        yield return StartCoroutine(DestroyThisCandy(block));
                                        if (!affectedColumns.Contains(block._ColumnID))
                                        {
                                            affectedColumns.Add(block._ColumnID);
                                        }
                                    }
                                    break;

                                #endregion

                                #region Package

                                case 3:
                                    wrapCounter++;
                                    BlastBonusBalloons(1);
                                    if (fromTearGift)
                                    {
                                        // Scores 250, or 750 when flagged from a tear gift.
                                        AddScore(750, b._Block.position, b._Candy.name.Substring(6, 1));
                                    }
                                    else
                                    {
                                        AddScore(250, b._Block.position, b._Candy.name.Substring(6, 1));
                                    }
                                    UpdateCandyCounter(b, false);
                                    UpdateNewCandyCounter(b, false);
                                    // matrixSize is 5 by default and 3 when specialCase is 1.
                                    // specialCase is also forwarded below, so nested square blasts
                                    // in the same cascade use 3 as well.
                                    int matrixSize = 5;
                                    if (specialCase == 1)
                                        matrixSize = 3;
                                    StartCoroutine(PlayClip(WrapBlastClip, 0));
                                    foreach (BlockManager block in GetSquareMatrix(b, matrixSize, true, true))
                                    {
                                        destroyedObject.Remove(b._Candy);
                                        // Unlike the line branches, the nested call here forwards
                                        // specialCase.
                                        yield return StartCoroutine(DestroyThisCandy(block, specialCase));
                                        if (!affectedColumns.Contains(block._ColumnID))
                                        {
                                            affectedColumns.Add(block._ColumnID);
                                        }
                                    }
                                    break;

                                #endregion
                                #region Rainbow

                                case 4:
                                    // chocolateCounter counts this branch, alongside the
                                    // stripeCounter and wrapCounter counts kept by the line and
                                    // square branches.
                                    chocolateCounter++;
                                    BlastBonusBalloons(1);
                                    UpdateCandyCounter(b, false);
                                    UpdateNewCandyCounter(b, false);
                                    List<int> twoColor = new List<int>();
                                    // ToList makes a separate copy, so the shuffle never reorders
                                    // gameProcess.ColorComb. ColorComb must hold at least one
                                    // entry for twoColor[0] below.
                                    twoColor = gameProcess.ColorComb.ToList();
                                    ShuffleGenericList(twoColor);
                                    // newOne ends as the last shuffled entry that differs from
                                    // this candy's color. For example, ColorComb {2, 5, 6}, color
                                    // 2 and shuffle [6, 2, 5] give 5. If every entry equals the
                                    // candy's color, newOne stays twoColor[0].
                                    int newOne = twoColor[0];
                                    foreach (int i in twoColor)
                                    {
                                        if (!i.Equals(int.Parse(b._Candy.name.Substring(6, 1))))
                                        {
                                            newOne = i;
                                        }
                                    }
                                    // bList gathers every block of this candy's own type, then
                                    // every block whose candy is "Candy_" + newOne, so two colors
                                    // are cleared together.
                                    List<BlockManager> bList = new List<BlockManager>();

                                    foreach (BlockManager block in GetAllSameTypedObject(b))
                                    {
                                        bList.Add(block);
                                    }
                                    foreach (BlockManager block in GetAllSameTypedObject("Candy_" + newOne))
                                    {
                                        bList.Add(block);
                                    }

                                    if (fromTearGift)
                                    {
                                        // Scores 100 per gathered block, tripled when flagged from
                                        // a tear gift. For example, 14 blocks give 1400, or 4200
                                        // from a tear gift.
                                        AddScore(100 * bList.Count * 3, b._Block.position, b._Candy.name.Substring(6, 1));
                                    }
                                    else
                                    {
                                        AddScore(100 * bList.Count, b._Block.position, b._Candy.name.Substring(6, 1)); 
                                    }
                                    // The gathered blocks are destroyed one after another, each
                                    // nested cascade finishing before the next starts.
                                    foreach (BlockManager block in bList)
                                    {
                                        destroyedObject.Remove(b._Candy);
                                        yield return StartCoroutine(DestroyThisCandy(block));
                                        if (!affectedColumns.Contains(block._ColumnID))
                                        {
                                            affectedColumns.Add(block._ColumnID);
                                        }
                                    }
                                    // rainbowUsedWithoutTap runs only after every gathered block
                                    // has been processed.
                                    rainbowUsedWithoutTap();
                                   
                                    break;

                                #endregion

                                #region Color Blast

                                case 5:

                                    // The candy's first child is taken out of allBombCounter and
                                    // destroyed before the candy is cleared like a plain candy.
                                    // This branch scores nothing beyond the base 25.
                                    GameObject counter = b._Candy.transform.GetChild(0).transform.gameObject;
                                    allBombCounter.Remove(counter);
                                    Destroy(counter);
                                    b._Candy = null;
                                    if (b._BlockType == 42)
                                        b._BlockType = 44;
                                    else if (b._BlockType == 43)
                                    {
                                        b._BlockType = 45;
                                    }
                                    else if (b._BlockType == 46)
                                        b._BlockType = 47;

                                    if (_Candy != null)
                                    {
                                        StartCoroutine(RecycleThisCandy(_Candy, 0f));
                                    }
                                    if (!affectedColumns.Contains(b._ColumnID))
                                    {
                                        affectedColumns.Add(b._ColumnID);
                                    }
                                
                                    break;

                                #endregion
                                #region Snowman

                                case 8:
                                    // Tags 8, 18, 19, 24 and 25 hand the block and the saved candy
                                    // object to separate helpers. The switch does nothing else for
                                    // these tags.
                                    case8(b, _Candy);
                                    break;

                                #endregion


                                #region balloon

                                case 6:
                                
                                    // The first child is destroyed. timeCounter then grows by
                                    // extraTime parsed as an integer, for example 20 plus "5"
                                    // gives 25, and the moves text is refreshed.
                                    GameObject counter1 = b._Candy.transform.GetChild(0).transform.gameObject;
                                    Destroy(counter1);
                                    timeCounter = timeCounter + int.Parse(extraTime);
                                    updateMovesCountText(timeCounter);
                                    b._Candy = null;
                                    if (b._BlockType == 42)
                                        b._BlockType = 44;
                                    else if (b._BlockType == 43)
                                    {
                                        b._BlockType = 45;
                                    }
                                    else if (b._BlockType == 46)
                                        b._BlockType = 47;

                                    if (_Candy != null)
                                    {
                                        StartCoroutine(RecycleThisCandy(_Candy, 0f));
                                    }
                                    if (!affectedColumns.Contains(b._ColumnID))
                                    {
                                        affectedColumns.Add(b._ColumnID);
                                    }
                                    break;
                                    #endregion
                                #region Fish

                                case 7:
                                    // Reads the text of the "counter" child and drops its first
                                    // character. The rest is stored as the tag of a new flying
                                    // sprite, which is passed to destroyCandiesForMove when the
                                    // flight ends.
                                    string cont = b._Candy.transform.FindChild("counter").GetComponent<TextMesh>().text;
                                    cont = cont.Substring(1);
                                    GameObject moveAddImg = ParticleSpawner.ParticlePool.Spawn("Candy_1").gameObject;
                                    moveAddImg.tag = cont;
                                    tk2dSprite CandySprite = moveAddImg.GetComponent<tk2dSprite>();
                                    // The sprite id is looked up from the first six characters of
                                    // the spawned object's name, the color digit and
                                    // "_Fish_Moves". For example, a name starting "Candy_" with
                                    // color 3 gives "Candy_3_Fish_Moves".
                                    CandySprite.spriteId = CandySprite.GetSpriteIdByName(CandySprite.name.Substring(0, 6) + candyNo.ToString() + "_Fish_Moves");
                                    moveAddImg.layer = 9;
                                    // Layer 9 is used. x and y are scaled by aspectDiff and z is
                                    // fixed at -7.5.
                                    moveAddImg.transform.position = new Vector3(b._Candy.transform.position.x * aspectDiff, b._Candy.transform.position.y * aspectDiff, -7.5f);

                                    GameObject moveImage = gameProcess.moveortimeCounter.gameObject;

                                    // The sprite flies linearly to the moves counter in 0.5 s.
                                    // Because ignoretimescale is set, iTween moves it on real
                                    // time. On arrival iTween calls destroyCandiesForMove on this
                                    // object with the sprite.
                                    iTween.MoveTo(moveAddImg, iTween.Hash("x", moveImage.transform.position.x, "y", moveImage.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "ignoretimescale", true, "oncompletetarget", this.gameObject, "oncomplete", "destroyCandiesForMove", "oncompleteparams", moveAddImg));
                                    
                                    if (fromTearGift)
                                    {
                                        // Scores 750, or 2250 when flagged from a tear gift.
                                        AddScore(2250, b._Block.position, b._Candy.name.Substring(6, 1));
                                    }
                                    else
                                    {
                                        AddScore(750, b._Block.position, b._Candy.name.Substring(6, 1));
                                    }
                                    b._Candy = null;
                                    if (b._BlockType == 42)
                                        b._BlockType = 44;
                                    else if (b._BlockType == 43)
                                    {
                                        b._BlockType = 45;
                                    }
                                    else if (b._BlockType == 46)
                                        b._BlockType = 47;

                                    if (_Candy != null)
                                    {
                                        StartCoroutine(RecycleThisCandy(_Candy, 0f));
                                    }
                                    if (!affectedColumns.Contains(b._ColumnID))
                                    {
                                        affectedColumns.Add(b._ColumnID);
                                    }
                                    break;

                                #endregion

                                #region gift

                                case 12:

                                    // With a "main" child, each hit lowers its number by one, for
                                    // example "3" becomes "2". Each hit also spawns a colored
                                    // collect particle one unit lower in z, plays a sound and
                                    // pulses the candy to 1.5 and back over 0.4 s. The candy is
                                    // never cleared or recycled here.
                                    if (b._Candy.transform.FindChild("main") != null)
                                    {
                                        GameObject counter3 = b._Candy.transform.FindChild("main").transform.gameObject;
                                        TextMesh count = counter3.GetComponent<TextMesh>();
                                        count.text = (int.Parse(count.text) - 1).ToString();
                                        GameObject giftCollect = ParticleSpawner.ParticlePool.Spawn("giftCollect" + candyNo).gameObject;
                                        giftCollect.transform.position = new Vector3(b._Candy.transform.position.x, b._Candy.transform.position.y, b._Candy.transform.position.z - 1);
                                        StartCoroutine(PlayClip(surprisePowerReducedCount, 0));
                                        iTween.ScaleTo(b._Candy, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.2f, "easeType", iTween.EaseType.linear));
                                        iTween.ScaleTo(b._Candy, iTween.Hash("delay", 0.2f, "x", 1f, "y", 1f, "time", 0.2f, "easeType", iTween.EaseType.linear));

                                        // At zero or below, the number child is destroyed and the
                                        // candy is queued once in generateSurprisePower. Later
                                        // hits skip the "main" branch and only re-check the queue.
                                        if (int.Parse(count.text) <= 0)
                                        {
                                            Destroy(counter3);
                                            if (!generateSurprisePower.Contains(b._Candy))
                                            {
                                                generateSurprisePower.Add(b._Candy);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without a "main" child the candy is queued on its first
                                        // hit.
                                        if (!generateSurprisePower.Contains(b._Candy))
                                        {
                                            generateSurprisePower.Add(b._Candy);
                                        }
                                    }



                                    break;

                                #endregion
                                #region key

                                case 14:
                                    keyCounter++;
                                    // Scores 500 with the color digit.
                                    AddScore(500, b._Block.position, b._Candy.name.Substring(6, 1));
                                    // objectives[2] gates the fly-to-objective effect. One key
                                    // sprite flies for each orderNo entry equal to 23.
                                    if (objectives[2])
                                    {
                                        for (int i = 0; i < orderNo.Count; i++)
                                        {
                                            if (orderNo[i] == 23)
                                            {
                                                Transform ordObj = ObjectiveRootContainer.FindChild("img-gameobjective-23").FindChild("img-objective");
                                                GameObject Candy = ParticleSpawner.ParticlePool.Spawn("Candy_1").gameObject;
                                                tk2dSprite CandySprite1 = Candy.GetComponent<tk2dSprite>();
                                                CandySprite1.spriteId = CandySprite1.GetSpriteIdByName(CandySprite1.name.Substring(0, 6) + candyNo.ToString() + "_key");
                                                Candy.layer = 9;
                                                Candy.transform.position = new Vector3(b._Candy.transform.position.x, b._Candy.transform.position.y, -7.5f);
                                                // The key sprite flies to the objective icon in 0.5
                                                // s on real time, then destroyCandiesForKey receives
                                                // it.
                                                iTween.MoveTo(Candy, iTween.Hash("x", ordObj.position.x, "y", ordObj.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "destroyCandiesForKey", "oncompleteparams", Candy, "ignoretimescale", true));
                                                // The icon punches after 0.45 s, about when the key
                                                // arrives, then resetTransforms is called with the
                                                // icon.
                                                iTween.PunchScale(ordObj.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.5f, "delay", 0.45f, "oncompletetarget", this.gameObject, "oncomplete", "resetTransforms", "oncompleteparams", ordObj.gameObject));
                                            }
                                        }
                                    }
                                    GameObject lockk = null;
                                    // finalCount starts at 9999 as a ceiling. Among locks whose
                                    // first seven name characters match the key's and whose "hide"
                                    // number is above zero, the lowest number wins; on a tie the
                                    // first lock found is kept. For example, hide numbers 3 and 1
                                    // pick the lock showing 1.
                                    int finalCount = 9999;
                                    foreach (GameObject g in LockContainer)
                                    {
                                        if (b._Candy.name.Substring(0, 7).Equals(g.name.Substring(0, 7)))
                                        {
                                            TextMesh hide = g.transform.FindChild("hide").GetComponent<TextMesh>();
                                            if (hide != null && int.Parse(hide.text) > 0)
                                            {
                                                int count = int.Parse(hide.text);
                                                if (count < finalCount)
                                                {
                                                    finalCount = count;
                                                    lockk = g;
                                                }
                                            }
                                        }
                                    }
                                    // The chosen lock is used only if its full name equals the
                                    // key's full name, which is stricter than the seven-character
                                    // match above. Otherwise the key is cleared with no lock
                                    // effect.
                                    if (lockk != null && lockk.name.Equals(b._Candy.name))
                                    {
                                        GameObject Candy = ParticleSpawner.ParticlePool.Spawn("Candy_1").gameObject;
                                        tk2dSprite CandySprite1 = Candy.GetComponent<tk2dSprite>();
                                        CandySprite1.spriteId = CandySprite1.GetSpriteIdByName(CandySprite1.name.Substring(0, 6) + candyNo.ToString() + "_key");
                                        GameObject counter5 = lockk.transform.FindChild("main").gameObject;
                                        Candy.transform.position = new Vector3(b._Candy.transform.position.x, b._Candy.transform.position.y, -7.5f);
                                        // The key flies to the lock. destroyCandiesForLock
                                        // receives the sprite and the lock's "main" transform
                                        // wrapped in collectCandyComplete.
                                        iTween.MoveTo(Candy, iTween.Hash("x", lockk.transform.position.x, "y", lockk.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "destroyCandiesForLock", "oncompleteparams", new collectCandyComplete(Candy, counter5.transform), "ignoretimescale", true));
                                        TextMesh count = lockk.transform.FindChild("hide").GetComponent<TextMesh>();
                                        if (count != null)
                                        {
                                            // The lock's hide number drops by one. At zero or
                                            // below, its "main" child is destroyed and the lock is
                                            // queued once in locksReadyToBlast, for example 1
                                            // becomes 0 and the lock is queued.
                                            count.text = (int.Parse(count.text) - 1).ToString();
                                            if (int.Parse(count.text) <= 0)
                                            {
                                                Destroy(counter5);
                                                if (!locksReadyToBlast.Contains(lockk))
                                                {
                                                    locksReadyToBlast.Add(lockk);
                                                }
                                            }
                                        }
                                    }
                                    b._Candy = null;
                                    if (b._BlockType == 42)
                                        b._BlockType = 44;
                                    else if (b._BlockType == 43)
                                    {
                                        b._BlockType = 45;
                                    }
                                    else if (b._BlockType == 46)
                                        b._BlockType = 47;

                                    if (_Candy != null)
                                    {
                                        StartCoroutine(RecycleThisCandy(_Candy, 0f));
                                    }
                                    if (!affectedColumns.Contains(b._ColumnID))
                                    {
                                        affectedColumns.Add(b._ColumnID);
                                    }
                                    break;

                                #endregion

                                #region CollectSilverProtienFish
                                case 16:
                                // Scores 2000 times fishCollectCombo, then raises the combo by
                                // one. For example, combos 1, 2 and 3 give 2000, 4000 and 6000.
                                AddScore(2000 * fishCollectCombo, b._Block.position, "-1");
                                fishCollectCombo++;
                                if (b._Candy != null)
                                {
                                    // The renderer is switched back on before the object goes to
                                    // RecycleThisCandy.
                                    b._Candy.GetComponent<Renderer>().enabled = true;
                                }
                                if (_Candy != null)
                                {
                                    _Candy.GetComponent<Renderer>().enabled = true;
                                }
                                b._Candy = null;
                                if (b._BlockType == 42)
                                    b._BlockType = 44;
                                else if (b._BlockType == 43)
                                {
                                    b._BlockType = 45;
                                }
                                else if (b._BlockType == 46)
                                    b._BlockType = 47;

                                if (_Candy != null)
                                {
                                    StartCoroutine(RecycleThisCandy(_Candy, 0f));
                                }
                                if (!affectedColumns.Contains(b._ColumnID))
                                {
                                    affectedColumns.Add(b._ColumnID);
                                }
                                    break;
                                #endregion
                                #region Disco
                                case 17:
                                // Scores 750 at the block with no color digit.
                                // CollectDiscoBallAnim receives the block before its candy
                                // reference is cleared.
                                AddScore(750, b._Block.position, "-1");
                                CollectDiscoBallAnim(b);
                                b._Candy = null;
                                if (b._BlockType == 42)
                                    b._BlockType = 44;
                                else if (b._BlockType == 43)
                                {
                                    b._BlockType = 45;
                                }
                                else if (b._BlockType == 46)
                                    b._BlockType = 47;

                                if (_Candy != null)
                                {
                                    StartCoroutine(RecycleThisCandy(_Candy, 0f));
                                }
                                if (!affectedColumns.Contains(b._ColumnID))
                                {
                                    affectedColumns.Add(b._ColumnID);
                                }
                                    break;
                                #endregion
                                #region Lollipop
                                case 18:
                                case18(b, _Candy);
                                    break;
                                #endregion
                                #region Bee

                                case 19:

                                    case19(b, _Candy);
                                    break;

                                #endregion
                                #region Bee Bomb

                                case 20:
                                    // Scores 250, then destroys the line GetEntireLineByBlock
                                    // returns for code 6, forwarding specialCase to each nested
                                    // call.
                                    AddScore(250, b._Block.position, b._Candy.name.Substring(6, 1));
                                    UpdateCandyCounter(b, false);
                                    UpdateNewCandyCounter(b, false);
                                    foreach (BlockManager block in GetEntireLineByBlock(b, 6))
                                    {
                                        destroyedObject.Remove(b._Candy);
                                        yield return StartCoroutine(DestroyThisCandy(block, specialCase));
                                        if (!affectedColumns.Contains(block._ColumnID))
                                        {
                                            affectedColumns.Add(block._ColumnID);
                                        }
                                    }
                                    break;

                                #endregion

                                #region object B

                                case 21:

                                    objBCounter++;
                                    // Scores 1000 and counts the hit in objBCounter, whether or
                                    // not an objective icon exists.
                                    AddScore(1000, b._Block.position, b._Candy.name.Substring(6, 1));
                                    if (objectives[2])
                                    {
                                        for (int i = 0; i < orderNo.Count; i++)
                                        {
                                            if (orderNo[i] == 30)
                                            {
                                                // One sprite flies for each orderNo entry equal to
                                                // 30, toward icon "img-gameobjective-30".
                                                Transform ordObj = ObjectiveRootContainer.FindChild("img-gameobjective-30").FindChild("img-objective");
                                                GameObject Candy = ParticleSpawner.ParticlePool.Spawn("Candy_1").gameObject;
                                                tk2dSprite CandySprite1 = Candy.GetComponent<tk2dSprite>();
                                                CandySprite1.spriteId = CandySprite1.GetSpriteIdByName(CandySprite1.name.Substring(0, 6) + candyNo.ToString() + "_ObjB");
                                                Candy.layer = 9;
                                                Candy.transform.position = new Vector3(b._Candy.transform.position.x, b._Candy.transform.position.y, -7.5f);
                                                Transform wobbleBlast = ParticleSpawner.ParticlePool.Spawn("wobbleCollect" + candyNo);
                                                // The collect particle uses aspect-scaled x and y
                                                // and sits 0.01 higher in z than the candy.
                                                wobbleBlast.transform.position = new Vector3(b._Candy.transform.position.x * aspectDiff, b._Candy.transform.position.y * aspectDiff, b._Candy.transform.position.z + 0.01f);
                                                iTween.ScaleTo(Candy, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.2f, "easeType", iTween.EaseType.linear));
                                                StartCoroutine(PlayClip(wobbleCollect, 0));
                                                // This 0.6 s wait pauses this call and every
                                                // DestroyThisCandy call above it that yields on it.
                                                // WaitForSeconds follows scaled time, unlike the
                                                // real-time key and fish flights.
                                                yield return new WaitForSeconds(0.6f);
                                                StartCoroutine(PlayClip(BirdGoingUp, 0.6f));
                                                // After a further 0.3 s delay, the sprite flies for
                                                // 0.8 s to the icon while shrinking back to scale 1.
                                                // The icon punches after 1 s.
                                                iTween.MoveTo(Candy, iTween.Hash("delay", 0.3f, "x", ordObj.position.x, "y", ordObj.position.y, "time", 0.8f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "destroyCandiesForKey", "oncompleteparams", Candy));
                                                iTween.ScaleTo(Candy, iTween.Hash("delay", 0.3f, "x", 1f, "y", 1f, "time", 0.8f, "easeType", iTween.EaseType.linear));
                                                iTween.PunchScale(ordObj.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.5f, "delay", 1f, "oncompletetarget", this.gameObject, "oncomplete", "resetTransforms", "oncompleteparams", ordObj.gameObject));


                                            }
                                        }
                                    }
                                    b._Candy = null;
                                    if (b._BlockType == 42)
                                        b._BlockType = 44;
                                    else if (b._BlockType == 43)
                                    {
                                        b._BlockType = 45;
                                    }
                                    else if (b._BlockType == 46)
                                        b._BlockType = 47;
                                    if (_Candy != null)
                                    {
                                        // The Animator component is removed before the candy
                                        // object is recycled.
                                        Destroy(_Candy.GetComponent<Animator>());
                                        StartCoroutine(RecycleThisCandy(_Candy, 0f));
                                    }
                                    if (!affectedColumns.Contains(b._ColumnID))
                                    {
                                        affectedColumns.Add(b._ColumnID);
                                    }
                                    break;

                                #endregion

                                #region object A

                                case 22:
                                    objACounter++;
                                    // This candy leaves objAList first, so the loop at the end of
                                    // this branch only visits the remaining ones.
                                    objAList.Remove(_Candy);
                                    // Scores 300 when the name is exactly seven characters long,
                                    // for example "Candy_3", and 500 otherwise.
                                    if (_Candy.name.Length == 7)
                                    {
                                        AddScore(300, new Vector3(), "-1");
                                    }
                                    else
                                    {
                                        AddScore(500, new Vector3(), "-1");
                                    }

                                    if (objectives[2])
                                    {

                                        for (int i = 0; i < orderNo.Count; i++)
                                        {
                                            // Same flight as tag 21, but toward icon
                                            // "img-gameobjective-31" with the "_ObjA" sprite and
                                            // its own collect sound.
                                            if (orderNo[i] == 31)
                                            {
                                                Transform ordObj = ObjectiveRootContainer.FindChild("img-gameobjective-31").FindChild("img-objective");
                                                GameObject Candy = ParticleSpawner.ParticlePool.Spawn("Candy_1").gameObject;
                                                tk2dSprite CandySprite1 = Candy.GetComponent<tk2dSprite>();
                                                CandySprite1.spriteId = CandySprite1.GetSpriteIdByName(CandySprite1.name.Substring(0, 6) + candyNo.ToString() + "_ObjA");
                                                Candy.layer = 9;
                                                Candy.transform.position = new Vector3(b._Candy.transform.position.x, b._Candy.transform.position.y, -7.5f);
                                                Transform wobbleBlast = ParticleSpawner.ParticlePool.Spawn("wobbleCollect" + candyNo);
                                                wobbleBlast.transform.position = new Vector3(b._Candy.transform.position.x * aspectDiff, b._Candy.transform.position.y * aspectDiff, b._Candy.transform.position.z + 0.01f);
                                                iTween.ScaleTo(Candy, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.2f, "easeType", iTween.EaseType.linear));
                                                StartCoroutine(PlayClip(smilyCollect, 0));
                                                yield return new WaitForSeconds(0.6f);
                                                StartCoroutine(PlayClip(BirdGoingUp, 0.6f));
                                                iTween.MoveTo(Candy, iTween.Hash("delay", 0.3f, "x", ordObj.position.x, "y", ordObj.position.y, "time", 0.8f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "destroyCandiesForKey", "oncompleteparams", Candy));
                                                iTween.ScaleTo(Candy, iTween.Hash("delay", 0.3f, "x", 1f, "y", 1f, "time", 0.8f, "easeType", iTween.EaseType.linear));
                                                iTween.PunchScale(ordObj.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.5f, "delay", 1f, "oncompletetarget", this.gameObject, "oncomplete", "resetTransforms", "oncompleteparams", ordObj.gameObject));
                                            }
                                        }
                                    }
                                    b._Candy = null;
                                    if (b._BlockType == 42)
                                        b._BlockType = 44;
                                    else if (b._BlockType == 43)
                                    {
                                        b._BlockType = 45;
                                    }
                                    else if (b._BlockType == 46)
                                        b._BlockType = 47;
                                    if (_Candy != null)
                                    {
                                        StartCoroutine(RecycleThisCandy(_Candy, 0f));
                                    }
                                    if (!affectedColumns.Contains(b._ColumnID))
                                    {
                                        affectedColumns.Add(b._ColumnID);
                                    }
                                    // Each remaining entry whose "doneChange" text is "0" is set
                                    // to "1". The only exception is an entry whose current sprite
                                    // is named "teddy" and whose object name also contains
                                    // "teddy".
                                    foreach (GameObject g in objAList)
                                    {
                                        TextMesh t = g.transform.FindChild("doneChange").GetComponent<TextMesh>();
                                        if (t.text == "0")
                                        {

                                            tk2dSprite CandySprite1 = g.GetComponent<tk2dSprite>();
                                            if (!CandySprite1.CurrentSprite.name.Equals("teddy") || !g.name.Contains("teddy"))
                                            {
                                                t.text = "1";
                                            }
                                        }
                                    }
                                    break;

                                #endregion

                                #region Object D

                                case 23:

                                    // The block is queued once in objectDList. Nothing else
                                    // changes here, so the candy stays on the block.
                                    if (!objectDList.Contains(b))
                                    {
                                        objectDList.Add(b);
                                    }
                                    break;

                                #endregion
                                #region Licorice
                                case 24:
                                    case24(b, _Candy);
                                    break;
                                #endregion
                                #region Tripper
                                case 25:
                                    case25(b, _Candy);
                                    break;
                                #endregion

                                case 27:
                                    if (fromTearGift)
                                    {
                                        AddScore(750, b._Block.position, b._Candy.name.Substring(6, 1));
                                    }
                                    else
                                    {
                                        AddScore(500, b._Block.position, b._Candy.name.Substring(6, 1));
                                    }
                                    // Same counter updates as the line branches, after the score.
                                    UpdateCandyCounter(b, false);
                                    UpdateNewCandyCounter(b, false);
                                    // The sound depends on visibility: StripeBlastClip5 plays when
                                    // the candy's renderer is enabled, plusArrowBlast otherwise.
                                    if (b._Candy.GetComponent<Renderer>().enabled)
                                    {
                                        StartCoroutine(PlayClip(StripeBlastClip5, 0));
                                    }
                                    else
                                    {
                                        StartCoroutine(PlayClip(plusArrowBlast, 0));
                                    }
                                    // Destroys the blocks GetEntireLineByBlock returns for code 3,
                                    // one at a time, forwarding specialCase to each nested call.
                                    foreach (BlockManager block in GetEntireLineByBlock(b, 3))
                                    {
                                        destroyedObject.Remove(b._Candy);
                                        yield return StartCoroutine(DestroyThisCandy(block, specialCase));
                                        if (!affectedColumns.Contains(block._ColumnID))
                                        {
                                            affectedColumns.Add(block._ColumnID);
                                        }
                                    }
                                    break;
                            }
                        }
                }
            }
        }
    }
    #endregion
}
