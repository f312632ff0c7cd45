/*
 * Runs the end-of-level bonus sequence and the power sweep it depends on. SugerCrush waits for the
 * boss, help and satisfaction states to clear, awards a moves bonus, plays a banner and calls
 * TriggerAllPower. It then turns leftover moves or time into powers on random plain candies and
 * calls TriggerAllPower again before the victory animation and the UI slide-out. TriggerAllPower
 * keeps collecting power candies, marks them matched and lets UpdateMatchBlocks and
 * CheckAllAffectedColumns resolve the board until isPowerFound reports none. TriggerAllPower
 * re-enables input on exit, so SugerCrush disables it again after the first sweep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// animation adds clouds, lightning and a dimmer around the sweep; SugerCrush calls it without
    /// animation. Whether or not powers are found, input and touch are re-enabled and the power9
    /// button effect is ended, so a caller that needs input locked must disable it again.
    /// </summary>
    public IEnumerator TriggerAllPower(bool animation = false)
    {
        DisableGameInput();

        bool foundPower = false;
        foundPower = isPowerFound();
        if (foundPower)
        {
            List<GameObject> shockWaveList = new List<GameObject>();

            GameObject cloudParent = null, cloud1 = null, cloud2 = null, cloud3 = null;
            GameObject cloud11 = null, cloud22 = null, cloud33 = null, BlackBg = null;
            Transform thunder = null;
            if (animation)
            {
                cloud1 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/cloud1"));
                cloud1.transform.parent = transform;
                cloud1.transform.position = new Vector3(0, 4, -7.6f);
                cloud11 = Instantiate(cloud1) as GameObject;
                cloud11.transform.parent = transform;
                cloud11.transform.position = new Vector3(-1.8f, 2.8f, -7.603f);

                cloud2 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/cloud2"));
                cloud2.transform.parent = transform;
                cloud2.transform.position = new Vector3(-1.35f, 3.7f, -7.601f);
                cloud22 = Instantiate(cloud2) as GameObject;
                cloud22.transform.parent = transform;
                cloud22.transform.position = new Vector3(1.9f, 3.75f, -7.602f);

                cloud3 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/cloud3"));
                cloud3.transform.parent = transform;
                cloud3.transform.position = new Vector3(1.65f, 3.8f, -7.604f);
                cloud33 = Instantiate(cloud3) as GameObject;
                cloud33.transform.parent = transform;
                cloud33.transform.position = new Vector3(0.17f, 2.95f, -7.605f);
                
                shockWaveList.Add(cloud1);
                shockWaveList.Add(cloud2);
                shockWaveList.Add(cloud22);
                
                cloudParent = new GameObject();
                cloudParent.transform.parent = transform;
                cloudParent.transform.position = new Vector3(0, 4, -7.6f);
                cloud1.transform.parent = cloudParent.transform;
                cloud2.transform.parent = cloudParent.transform;
                cloud22.transform.parent = cloudParent.transform;
                iTween.ScaleFrom(cloudParent, iTween.Hash("x", 0, "y", 0, "time", 0.75f, "easeType", iTween.EaseType.easeInCirc, "ignoretimescale", true));
                // cloud1, cloud2 and cloud22 grow with cloudParent, while cloud11, cloud3 and
                // cloud33 grow on their own after a 0.25 s delay. Every tween here ignores the
                // time scale.
                iTween.ScaleFrom(cloud11, iTween.Hash("delay", 0.25f, "x", 0, "y", 0, "time", 0.75f, "easeType", iTween.EaseType.easeInCirc, "ignoretimescale", true));
                iTween.ScaleFrom(cloud3, iTween.Hash("delay", 0.25f, "x", 0, "y", 0, "time", 0.75f, "easeType", iTween.EaseType.easeInCirc, "ignoretimescale", true));
                iTween.ScaleFrom(cloud33, iTween.Hash("delay", 0.25f, "x", 0, "y", 0, "time", 0.75f, "easeType", iTween.EaseType.easeInCirc, "ignoretimescale", true));
                yield return new WaitForSeconds(1);
                

                // After the one-second build-up, thunder sits 0.75 below and 1 in front of the
                // cloud group, and the clouds drift back and forth at different periods.
                thunder = ParticleSpawner.ParticlePool.Spawn("thunder power");
                thunder.position = new Vector3(cloudParent.transform.position.x, cloudParent.transform.position.y - 0.75f, cloudParent.transform.position.z - 1);
                iTween.MoveBy(cloudParent, iTween.Hash("x", 0.2f, "time", 2, "easeType", iTween.EaseType.linear, "ignoretimescale", true, "loopType", iTween.LoopType.pingPong));
                iTween.MoveBy(cloud11, iTween.Hash("x", -0.2f, "time", 1.2f, "easeType", iTween.EaseType.linear, "ignoretimescale", true, "loopType", iTween.LoopType.pingPong));
                iTween.MoveBy(cloud3, iTween.Hash("x", -0.2f, "time", 2, "easeType", iTween.EaseType.linear, "ignoretimescale", true, "loopType", iTween.LoopType.pingPong));
                iTween.MoveBy(cloud33, iTween.Hash("x", -0.2f, "time", 2.6f, "easeType", iTween.EaseType.linear, "ignoretimescale", true, "loopType", iTween.LoopType.pingPong));

                BlackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
                BlackBg.transform.parent = transform;
                Color c = BlackBg.GetComponent<SpriteRenderer>().color;
                c = new Color(c.r, c.g, c.b, 0.7f);
                BlackBg.GetComponent<SpriteRenderer>().color = c;
                iTween.FadeFrom(BlackBg, iTween.Hash("alpha", 0, "time", 0.2f, "easeType", iTween.EaseType.linear));
            }
            // Repeats because resolving one set can create new power candies. Each round fires all
            // current powers together and waits for matching and column refill to finish before
            // looking again.
            while (isPowerFound())
            {
                List<BlockManager> Blocks = new List<BlockManager>();
                for (int i = 0; i < TotalRowCount; i++)
                {
                    for (int j = 0; j < TotalColumnCount; j++)
                    {
                        BlockManager Block = _BlockList[i][j];
                        if (Block._Candy != null)
                        {
                            int candyTag = int.Parse(Block._Candy.tag);
                            // Clamp returns the tag unchanged only when it lies in 1–4, so this
                            // selects tags 1–4 plus 27. Their columns go into affectedColumns for
                            // the refill pass.
                            if ((candyTag == Mathf.Clamp(candyTag, 1, 4)) || (candyTag == 27))
                            {
                                if (!affectedColumns.Contains(Block._ColumnID))
                                {
                                    affectedColumns.Add(Block._ColumnID);
                                }
                                Blocks.Add(Block);
                            }
                        }
                    }
                }
                if (Blocks.Count > 0)
                {
                    if (animation)
                    {
                        StartCoroutine(PlayClip(shockSound, 0.0f));

                        GameObject shockWave = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/ShockWave"));
                        // Range with ints excludes the upper bound, so the bolt starts from one of
                        // the three clouds in shockWaveList and aims at the first collected block.
                        int rand = UnityEngine.Random.Range(0, 3);
                        shockWave.transform.parent = shockWaveList[rand].transform;
                        shockWave.transform.localPosition = new Vector3(0, 0, -0.001f);
                        LightningBolt lb = shockWave.GetComponent<LightningBolt>();
                        lb.target = Blocks[0]._Block;
                        lb.enabled = true;
                    }
                    addToMatchedBlock(Blocks, false);
                    yield return StartCoroutine(UpdateMatchBlocks(0));

                    yield return StartCoroutine(CheckAllAffectedColumns(true));
                }
                Blocks.Clear();
            }
            EnableGameInput();
            GameController.instance.EnableTouch();
            if (animation)
            {
                // Shrinks the clouds and fades the dimmer over 0.5 s, then destroys them and
                // returns thunder to the pool.
                iTween.ScaleTo(cloudParent, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "easeType", iTween.EaseType.easeInCirc, "ignoretimescale", true));
                iTween.ScaleTo(cloud11, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "easeType", iTween.EaseType.easeInCirc, "ignoretimescale", true));
                iTween.ScaleTo(cloud3, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "easeType", iTween.EaseType.easeInCirc, "ignoretimescale", true));
                iTween.ScaleTo(cloud33, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "easeType", iTween.EaseType.easeInCirc, "ignoretimescale", true));
                iTween.FadeTo(BlackBg, iTween.Hash("alpha", 0, "time", 0.3f, "easeType", iTween.EaseType.linear));
                yield return new WaitForSeconds(0.5f);
                Destroy(cloud1);
                Destroy(cloud11);
                Destroy(cloud2);
                Destroy(cloud22);
                Destroy(cloud3);
                Destroy(cloud33);
                ParticleSpawner.ParticlePool.Despawn(thunder);
                Destroy(cloudParent);
                Destroy(BlackBg);
            }

            endPowerBtnAnim(gameProcess.power9);
        }
        else
        {
            EnableGameInput();
            GameController.instance.EnableTouch();
            yield return new WaitForSeconds(0.01f);
            endPowerBtnAnim(gameProcess.power9);
        }
    }

    /// <summary>
    /// Linear search of the grid that returns null when no block holds candy; the outer break stops
    /// at the first hit.
    /// </summary>
    BlockManager GetBlockFromCandyTemp(GameObject candy)
    {
        BlockManager candyBlock = null;
        foreach (List<BlockManager> BlockList in _BlockList)
        {
            foreach (BlockManager block in BlockList)
            {
                if (block._Candy == candy)
                {
                    candyBlock = block;
                    break;
                }
            }
            if (candyBlock != null)
            {
                break;
            }
        }
        return candyBlock;
    }
    /// <summary>
    /// Same search, but if candy sits on no block it falls back to the first block of type 40–49
    /// holding any candy. The result is null only if no such block exists.
    /// </summary>
    BlockManager GetBlockFromCandy(GameObject candy)
    {
        BlockManager candyBlock = null;
        foreach (List<BlockManager> BlockList in _BlockList)
        {
            foreach (BlockManager block in BlockList)
            {
                if (block._Candy == candy)
                {
                    candyBlock = block;
                    break;
                }
            }
            if (candyBlock != null)
            {
                break;
            }
        }
        if (candyBlock == null)
        {
            foreach (List<BlockManager> BlockList in _BlockList)
            {
                foreach (BlockManager block in BlockList)
                {
                    if (block._BlockType > 39 && block._BlockType < 50 && block._Candy != null)
                    {
                        candyBlock = block;
                        break;
                    }
                }
                if (candyBlock != null)
                {
                    break;
                }
            }
        }
        return candyBlock;
    }
    /// <summary>
    /// Waits 3 s, then adds the looping completion music only if music is enabled. SugerCrush
    /// starts it right after the levelCompleteStart one-shot.
    /// </summary>
    IEnumerator startLevelCompleteLoop()
    {
        yield return new WaitForSeconds(3.0f);
        if (GameController.instance.isMusicEnabled)
        {
            GameObject levelComLoop = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/levelCompleteLoop"));
            levelComLoop.transform.parent = transform;
        }
    }
    /// <summary>
    /// Recolours garbage in seven colour bands of divider items each, wrapping after colour 7.
    /// Example: 20 items give divider 2, so items 0–1 get colour 1, items 12–13 colour 7, and items
    /// 14–15 wrap to colour 1. With fewer than 14 items divider is 1 and colours cycle 1–7.
    /// </summary>
    void resetGarbage()
    {
        int totalGarbage = _GarbageList.Count;
        int divider = Mathf.Max(1, totalGarbage / 7);
        int interval = 0;
        for (int i = 0; i < _GarbageList.Count; i++)
        {
            if (i % divider == 0)
            {
                interval++;
            }
            changeCandyColor(_GarbageList[i], (interval - 1) % 7 + 1, true);
        }
    }
    /// <summary>
    /// Acts only while onFire is non-zero. StopCoroutine by name stops an OnFire run only if it was
    /// started by its string name; stopOnFire(false) then ends the effect.
    /// </summary>
    public void stopOnFireInBetween()
    {
        if (onFire != 0)
        {
            StopCoroutine("OnFire");
            StartCoroutine(stopOnFire(false));
        }
    }
    /// <summary>
    /// Input is off and isGamePaused is set from early on. sugerCrushComplete is set, and gameOver
    /// and gameComplete are cleared, only at the very end.
    /// </summary>
    IEnumerator SugerCrush()
    {
        // In boss mode nothing starts until joker is gone.
        if(bossMode){
            while(joker != null){
                yield return null;
            }
        }
        Transform Dragon = transform.FindChild("GamePlayUI/BottomUI/Dragon");
        Dragon.gameObject.SetActive(true);
        Transform PowerContainer = transform.FindChild("GamePlayUI/BottomUI/img-PowerBack");
        PowerContainer.gameObject.SetActive(true);
        // The power tray slides 2 units along the axis that suits the orientation; other
        // orientations leave it where it is.
        if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            iTween.MoveTo(PowerContainer.gameObject, iTween.Hash("isLocal", true, "x", PowerContainer.transform.localPosition.x + 2, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
        }
        else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            iTween.MoveTo(PowerContainer.gameObject, iTween.Hash("isLocal", true, "y", PowerContainer.transform.localPosition.y - 2, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
        }

        DisableGameInput();
        GameController.instance.isGamePaused = true;
        Transform ObjectiveRoot = gamePlayUI.FindChild("ObjectiveContainer");
        int counter = 0;
        resetGarbage();

        // Every second objective waits 0.3 s before starting its bob, so neighbouring icons move
        // out of step.
        foreach (Transform obj in ObjectiveRoot)
        {
            counter++;
            if ((counter % 2) == 0)
            {
                yield return new WaitForSeconds(0.3f);
                iTween.MoveTo(obj.gameObject, iTween.Hash("islocal", true, "y", obj.localPosition.y - 0.3f, "time", 1.0f, "easeType", iTween.EaseType.easeInOutQuad, "looptype", iTween.LoopType.pingPong));
            }
            else
            {
                iTween.MoveTo(obj.gameObject, iTween.Hash("islocal", true, "y", obj.localPosition.y - 0.3f, "time", 1.0f, "easeType", iTween.EaseType.easeInOutQuad, "looptype", iTween.LoopType.pingPong));
            }
        }
        // English level 2 outside special mode shows the HelpSugerCrush tutorial and waits for it
        // to set sugerCrushHelpDone.
        if ((LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) && (Constants.LevelNo == "2") && !s_episodeScreen.IsSpecialMode)
        {
            transform.gameObject.AddComponent<HelpSugerCrush>();
            while (!sugerCrushHelpDone)
            {
                yield return null;
            }
        }
        GameController.instance.DisableTouchForDelay(0.6f);
        if (!mode.Equals("Time"))
        {
            // The bonus is 5000 times the triangular number of moves left: 4 moves give 1+2+3+4 =
            // 10, so 50 000 points. Time mode skips it.
            int totalOfMoves = 0;
            for (int pointCount = 1; pointCount <= moveCounter; pointCount++)
            {
                totalOfMoves += pointCount;
            }
            AddScore(totalOfMoves * 5000, new Vector3(), "-1");
        }
        GameController.instance.DisableTouch();
        while (satOnScreen)
        {
            yield return null;
        }
        GameObject merry = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/MerryChristmas"));
        GameObject txt = merry.transform.FindChild("txt").gameObject;
        merry.transform.parent = transform;
        // The banner snaps to 30% alpha, then fades to full and bounces to scale 1 over 0.6 s.
        // After 1.5 s of waits it fades and shrinks over 0.2 s and is destroyed 0.3 s later.
        iTween.FadeTo(merry, iTween.Hash("includechildren", false, "alpha", 0.3f, "time", 0.01f, "easeType", iTween.EaseType.linear));
        iTween.FadeTo(merry, iTween.Hash("includechildren", false, "delay", 0.01f, "alpha", 1.0f, "time", 0.6f, "easeType", iTween.EaseType.linear));
        iTween.FadeTo(txt, iTween.Hash("alpha", 0.3f, "time", 0.01f, "easeType", iTween.EaseType.linear));
        iTween.FadeTo(txt, iTween.Hash("delay", 0.01f, "alpha", 1.0f, "time", 0.6f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(merry, iTween.Hash("delay", 0.01f, "x", 1, "y", 1, "time", 0.6f, "easeType", iTween.EaseType.easeOutBounce));
        StartCoroutine(PlayClip(satisfaction1, 0.0f));
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(PlayClip(merryChristmas, 0.0f));
        yield return new WaitForSeconds(0.3f);
        Transform merryChristmasBlast = ParticleSpawner.ParticlePool.Spawn("blast");
        merryChristmasBlast.localPosition = new Vector3(0, 0, merry.transform.position.z + 0.01f);
        yield return new WaitForSeconds(0.4f);
        yield return new WaitForSeconds(0.7f);
        iTween.FadeTo(merry, iTween.Hash("includechildren", false, "alpha", 0, "time", 0.2f, "easeType", iTween.EaseType.linear));
        iTween.FadeTo(txt, iTween.Hash("alpha", 0, "time", 0.2f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(merry, iTween.Hash("x", 0.3f, "y", 0.3f, "time", 0.2f, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.3f);
        Destroy(merry);

        GameController.instance.BackgroundMusic.Stop();
        stopOnFireInBetween();
        // The first sweep fires the powers already on the board. Fire is stopped before and after
        // it, and input is disabled again because TriggerAllPower turns it back on.
        yield return StartCoroutine(TriggerAllPower());
        DisableGameInput();
        stopOnFireInBetween();
        if (mode.Equals("Moves"))
        {
            List<BlockManager> totalBlocks = new List<BlockManager>();
            foreach (List<BlockManager> BlockList in _BlockList)
            {
                foreach (BlockManager b in BlockList)
                {
                    // Targets are plain candies (tag 0) on block types 39–49.
                    if (b._Candy != null && (b._BlockType > 38 && b._BlockType < 50) && (int.Parse(b._Candy.tag)) == 0)
                    {
                        totalBlocks.Add(b);
                    }
                }
            }
            // Clamped so each remaining move has its own block, which the totalBlocks[i] indexing
            // below relies on. The shuffle makes the targets random.
            if (moveCounter > totalBlocks.Count)
            {
                moveCounter = totalBlocks.Count;
                updateMovesCountText(false);
            }
            ShuffleGenericList<BlockManager>(totalBlocks);
            int moveCounterTemp = moveCounter;
            Transform objCounter = gamePlayUI.FindChild("Moves-Container").FindChild("txt-moves").transform;
            GameObject counterBlastPart = ParticleSpawner.ParticlePool.Spawn("turn final blast effect").gameObject;
            // The final blast particle appears at the moves counter, with the board-camera offsets
            // added.
            counterBlastPart.transform.position = new Vector3(objCounter.position.x + gameProcess.boardCamDiffX, objCounter.position.y + gameProcess.boardCamDiffY, objCounter.position.z);
            yield return new WaitForSeconds(0.7f);
            if (girlAnim != null && !bossMode)
            {
                girlAnim.playAudio("LoopAnimationClap", 0);
            }
            for (int i = 0; i < moveCounter; i++)
            {
                moveCounterTemp--;
                updateMovesCountText(moveCounterTemp, false);
                // Each step resets the counter to scale 1 and tweens it to 1.5 for a pulse; it is
                // set back to 1 once more after the loop.
                gameProcess.moveortimeCounter.transform.localScale = new Vector3(1, 1, 1);
                iTween.ScaleTo(gameProcess.moveortimeCounter.gameObject, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.2f, "easeType", iTween.EaseType.linear));
                
                // Level 1 outside special mode only counts the moves down, without creating
                // powers.
                if ((int.Parse(Constants.LevelNo) > 1) || s_episodeScreen.IsSpecialMode)
                {
                    GameObject counterFlashPart = ParticleSpawner.ParticlePool.Spawn("turn activate effect").gameObject;
                    GameObject linePart = ParticleSpawner.ParticlePool.Spawn("turn power give streak").gameObject;
                    linePart.transform.position = new Vector3(objCounter.position.x + gameProcess.boardCamDiffX, objCounter.position.y + gameProcess.boardCamDiffY, objCounter.position.z);
                    counterFlashPart.transform.position = new Vector3(objCounter.position.x + gameProcess.boardCamDiffX, objCounter.position.y + gameProcess.boardCamDiffY, objCounter.position.z);
                    // The streak flies from the moves counter to the block over 0.35 s, scaled by
                    // aspectDiff. 0.25 s later the block gets power type 1, 2 or 3, since Range
                    // with ints excludes 4.
                    iTween.MoveTo(linePart, iTween.Hash("x", totalBlocks[i]._Block.position.x * aspectDiff, "y", totalBlocks[i]._Block.position.y * aspectDiff, "time", 0.35f, "easeType", iTween.EaseType.linear));
                    yield return new WaitForSeconds(0.25f);
                    powerGenerated = false;
                    yield return StartCoroutine(AddPowerEffectToCandy(totalBlocks[i], UnityEngine.Random.Range(1, 4)));
                    
                }
            }
            updateMovesCountText(0, false);
            yield return new WaitForSeconds(0.25f);
            gameProcess.moveortimeCounter.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            List<BlockManager> totalBlocks = new List<BlockManager>();
            foreach (List<BlockManager> BlockList in _BlockList)
            {
                foreach (BlockManager b in BlockList)
                {
                    if (b._Candy != null && (b._BlockType > 38 && b._BlockType < 50) && (int.Parse(b._Candy.tag)) == 0)
                    {
                        totalBlocks.Add(b);
                    }
                }
            }
            // Time mode spends 2 seconds per power. For example, timeCounter 9 gives 4 powers, the
            // display steps 7, 5, 3, 1, and it is then set to 0.
            int tempTimeCounter = timeCounter / 2;
            if (tempTimeCounter > totalBlocks.Count)
            {
                tempTimeCounter = totalBlocks.Count;
            }
            ShuffleGenericList<BlockManager>(totalBlocks);
            int timeCounterTemp = timeCounter;
            for (int i = 0; i < tempTimeCounter; i++)
            {
                timeCounterTemp -= 2;                
                updateMovesCountText(timeCounterTemp, false);
                if ((int.Parse(Constants.LevelNo) > 1) || s_episodeScreen.IsSpecialMode)
                {
                    yield return new WaitForSeconds(0.2f);
                    powerGenerated = false;
                    yield return StartCoroutine(AddPowerEffectToCandy(totalBlocks[i], UnityEngine.Random.Range(1, 4)));
                }
            }
            updateMovesCountText(0, false);
        }
        if (girlAnim != null && !bossMode)
        {
            girlAnim.StopLoop();
            girlAnim.playAudio("LoopAnimationJump", 0);
        }
        if (GameController.instance.isMusicEnabled)
        {
            GetComponent<AudioSource>().PlayOneShot(levelCompleteStart);
        }
        // The completion music loop starts in parallel while the second sweep fires the powers
        // just created.
        StartCoroutine(startLevelCompleteLoop());		
        yield return StartCoroutine(TriggerAllPower());
        if (girlAnim != null && !bossMode)
        {
            girlAnim.StopLoop();
        }
        yield return StartCoroutine(VictoryAnim());
        Transform girlInBalloon = null;
        if(!bossMode){
          girlInBalloon = transform.FindChild("GamePlayUI/TopUI/img-ballonBack");
          girlInBalloon.gameObject.SetActive(true);
        }
        // After the victory animation the star bar and moves container slide 2 units left, and
        // outside boss mode the balloon slides 2 units right.
        Transform StarBar = transform.FindChild("GamePlayUI/StarBar");
        Transform MovesContainer = transform.FindChild("GamePlayUI/Moves-Container");
        iTween.MoveTo(StarBar.gameObject, iTween.Hash("isLocal", true, "x", StarBar.transform.localPosition.x - 2, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(MovesContainer.gameObject, iTween.Hash("isLocal", true, "x", MovesContainer.transform.localPosition.x - 2, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
        if(!bossMode){
          iTween.MoveTo(girlInBalloon.gameObject, iTween.Hash("isLocal", true, "x", (girlInBalloon.transform.localPosition.x + 2), "time", 0.5f, "easeType", iTween.EaseType.easeOutBack));
        }
        // Set only after every step above has finished.
        sugerCrushComplete = true;
        gameOver = false;
        gameComplete = false;
    }
}
