/*
 * Runs the animation and helper routines for the GamePlay board. Coroutines stage the victory
 * banner, the praise captions and the chakra sweep by yielding WaitForSeconds between iTween
 * calls. The move helpers tween candies onto block cells and may also trigger a landing sound, a
 * plus-power conversion and a change of block type. Shared GamePlay state ties these together:
 * playLandSound lets candyLand play a landing sound, and isBlastAnimDone and
 * plusPowerGeneratedBlocks limit blast effects and conversions. satOnScreen marks a caption on
 * screen, and objectives, gameComplete and gameOver carry the bomb countdown result. Several
 * routines identify candies by their numeric tag and by the first seven characters of their name,
 * so renaming and retagging must keep that layout.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Plays the level-end banner on a newly instantiated prefab and destroys it when done. isDino
    /// selects the DinoAnim prefab, which adds a txt_new caption and the party clip; otherwise
    /// VictoryAnim plays with the girl's LevelComplete audio. The waits add up to 3.1 s, or 3.35 s
    /// with isDino, before Destroy, which also removes the looping ray rotation on the child. Each
    /// child name looked up with FindChild must exist in the prefab, or .gameObject throws.
    /// </summary>
    private IEnumerator VictoryAnim(bool isDino = false)
    {
        GameObject VictoryAnim;
        // Stays null unless isDino, and is only touched inside isDino branches.
        GameObject txt_new = null;

        if (isDino) {
            VictoryAnim = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/DinoAnim"));
            txt_new = VictoryAnim.transform.FindChild("txt_new").gameObject;
        } else {
            VictoryAnim = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/VictoryAnim"));
            if (girlAnim != null) {
                girlAnim.playAudio("LevelComplete", 0);
            }
        }
        VictoryAnim.transform.parent = this.transform;

        GameObject txt_victory = VictoryAnim.transform.FindChild("txt").gameObject;

        GameObject victory_bg_r = VictoryAnim.transform.FindChild("victory_parent_rotate").gameObject;
        GameObject victory_bg_s = victory_bg_r.transform.FindChild("victory_bg_scale").gameObject;

        GameObject obj_ray = VictoryAnim.transform.FindChild("ray").gameObject;
        // The ray is pushed 18 units back in z and faded to alpha 0 almost at once, so it is
        // hidden while the background pops in; the -18 after the first wait restores its depth.
        obj_ray.transform.position = new Vector3(obj_ray.transform.position.x, obj_ray.transform.position.y, obj_ray.transform.position.z + 18);
        iTween.FadeTo(obj_ray, iTween.Hash("includechildren", true, "alpha", 0f, "time", 0.01f, "easeType", iTween.EaseType.linear));
        // looptype loop keeps the ray spinning until the prefab is destroyed.
        iTween.RotateTo(obj_ray, iTween.Hash("delay", 0f, "z", 720f, "time", 3f, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));

        // Scale and rotation tweens on the nested background objects run together over 0.6 s with
        // easeOutBack, which gives an overshooting pop.
        iTween.ScaleTo(victory_bg_s, iTween.Hash ("delay", 0.01f, "x", 1f, "time", 0.6f, "easeType", iTween.EaseType.easeOutBack));
        iTween.RotateTo(victory_bg_r, iTween.Hash("delay", 0.01f, "z", 0f, "time", 0.6f, "easeType", iTween.EaseType.easeOutBack));

        yield return new WaitForSeconds(0.02f);

        obj_ray.transform.position = new Vector3(obj_ray.transform.position.x, obj_ray.transform.position.y, obj_ray.transform.position.z - 18);
        iTween.FadeTo(obj_ray, iTween.Hash("includechildren", true, "alpha", 1f, "time", 1f, "easeType", iTween.EaseType.linear));

        yield return new WaitForSeconds(0.28f);

        txt_victory.SetActive(true);
        // Alpha is forced to 0 right after activation, so the 0.2 s fade that follows starts from
        // invisible rather than flashing at full opacity.
        iTween.FadeTo(txt_victory, iTween.Hash("alpha", 0f, "time", 0.001f, "easeType", iTween.EaseType.linear));
        if (isDino) {
            txt_new.SetActive (true);
            iTween.FadeTo(txt_new, iTween.Hash("alpha", 0f, "time", 0.001f, "easeType", iTween.EaseType.linear));
        }  
        yield return new WaitForSeconds(0.1f);
        if (isDino) {
            StartCoroutine(PlayClip (partyTime, 0f));
            txt_new.transform.localPosition = new Vector3(0f, -0.55f, -0.1f);
            iTween.ScaleTo(txt_new, iTween.Hash ("x", 1f, "y", 1f, "time", 0.2f, "easeType", iTween.EaseType.easeOutBack));
            iTween.FadeTo(txt_new, iTween.Hash("alpha", 1f, "time", 0.2f, "easeType", iTween.EaseType.linear));
        }
        // Position is set before the scale and fade, so the caption grows in place.
        txt_victory.transform.localPosition = new Vector3(0f, 0.2f, -0.1f);
        iTween.ScaleTo(txt_victory, iTween.Hash ("x", 1f, "y", 1f, "time", 0.2f, "easeType", iTween.EaseType.easeOutBack));
        iTween.FadeTo(txt_victory, iTween.Hash("alpha", 1f, "time", 0.2f, "easeType", iTween.EaseType.linear));  

        yield return new WaitForSeconds(0.2f);
        GameObject container = VictoryAnim.transform.FindChild("container").gameObject;
        container.SetActive(true);
        iTween.ScaleTo(container, iTween.Hash ("x", 1f, "y", 1f, "time", 0.2f, "easeType", iTween.EaseType.easeOutBack));

        GameObject container_bg = VictoryAnim.transform.FindChild("container_bg").gameObject;
        container_bg.SetActive(true);
        iTween.ScaleTo(container_bg, iTween.Hash ("x", 1f, "y", 1f, "time", 0.15f, "easeType", iTween.EaseType.linear));

        // The banner stays up 2 s before the ray fades and both containers slide to y -4.
        yield return new WaitForSeconds(2f);
        iTween.FadeTo(obj_ray, iTween.Hash("includechildren", true, "alpha", 0f, "time", 0.6f, "easeType", iTween.EaseType.linear));
        iTween.MoveTo (container, iTween.Hash("y",-4f,"time",0.25f,"easeType",iTween.EaseType.linear));
        iTween.MoveTo (container_bg, iTween.Hash("y",-4f,"time",0.25f,"easeType",iTween.EaseType.linear));

        yield return new WaitForSeconds(0.5f);
        // Only the dino variant collapses its background and captions, which is why it needs the
        // extra 0.25 s wait before Destroy.
        if (isDino) {
            iTween.ScaleTo (victory_bg_s, iTween.Hash("x", 0f, "time", 0.25f, "easeType", iTween.EaseType.linear));
            iTween.FadeTo(victory_bg_s, iTween.Hash("includechildren", true, "alpha", 0f, "time", 0.25f, "easeType", iTween.EaseType.linear));

            iTween.ScaleTo (txt_victory, iTween.Hash("x", 0f, "time", 0.25f, "easeType", iTween.EaseType.linear));
            iTween.FadeTo(txt_victory, iTween.Hash("includechildren", true, "alpha", 0f, "time", 0.25f, "easeType", iTween.EaseType.linear));

            iTween.ScaleTo (txt_new, iTween.Hash("x", 0f, "time", 0.25f, "easeType", iTween.EaseType.linear));
            iTween.FadeTo(txt_new, iTween.Hash("includechildren", true, "alpha", 0f, "time", 0.25f, "easeType", iTween.EaseType.linear));

            yield return new WaitForSeconds(0.25f);
        }

        Destroy (VictoryAnim);
    }

    /// <summary>
    /// Completion target for PunchScale in MoveObjectToPosition, which passes the moved object as
    /// oncompleteparams; resetting scale to one clears whatever the punch left behind.
    /// </summary>
    private void resetTransforms(GameObject g) {
        g.transform.localScale = Vector3.one;
    }

	/// <summary>
	/// Each call parses every bomb counter's TextMesh text, decrements it and writes it back, e.g.
	/// "3" becomes "2". A counter reaching 0 ends the game: gameComplete when every objective is
	/// false, otherwise gameOver. The next call takes it to -1, which does not match 0 again.
	/// int.Parse throws if a counter's text is not an integer.
	/// </summary>
	private void CheckForBomb()
	{
		foreach(GameObject obj in allBombCounter)
		{
			TextMesh textMesh = obj.GetComponent<TextMesh>();
			int bombCount = int.Parse(textMesh.text);
			bombCount--;
			textMesh.text = bombCount.ToString();
			if( bombCount == 0 )
			{
				// objectives must hold at least three entries; entries 3 to 6 are checked only
				// when the array is long enough, so a three-element array that is all false counts
				// as complete.
				if( 
					!objectives[0] && !objectives[1] && !objectives[2] &&          
					(objectives.Length > 3 ? !objectives[3] : true) &&
					(objectives.Length > 4 ? !objectives[4] : true) &&
					(objectives.Length > 5 ? !objectives[5] : true) &&
					(objectives.Length > 6 ? !objectives[6] : true) )
				{
					gameComplete = true;
					// continue skips the gameOver assignment, and the remaining counters are still
					// decremented in the same pass.
					continue;
				}
				gameOver = true;
			}
		}
	}

    /// <summary>
    /// Tweens a candy onto targetBlock's local position over moveTime - 0.1 s, after Delay. Tag 11
    /// uses easeInOutQuart and tag 24 uses linear, neither with a punch; other candies also get a
    /// squash punch, which resetTransforms undoes. Afterwards the target block's type may be
    /// switched, and with makePower a plus-power conversion may be scheduled.
    /// </summary>
    private void MoveObjectToPosition(GameObject _Object, BlockManager targetBlock, float moveTime, float Delay, bool keepZzero = true, bool makePower = false)
    {
        if (_Object != null) {
            Vector3 from;
            Vector3 target;
            from = _Object.transform.localPosition;
            target = targetBlock._Block.localPosition;
            if (keepZzero) { //by default we need to keep Z value 0, because all the blocks are in same plane
                from = new Vector3(from.x, from.y, 0f);
                target = new Vector3(target.x, target.y, 0f);
            }
            // The start position is written back so the tween begins from the flattened z.
            _Object.transform.localPosition = from;

            // Looks for an iTween on the object named dr_punch, which only the PunchScale in the
            // second branch creates; its presence forces that branch. When the gap between the
            // object's position.x and the target x is under 0.3 and no dr_punch tween exists, the
            // move uses the easeType field and an unnamed punch. Otherwise the move is linear and
            // the punch is named dr_punch.
            Component[] tws = _Object.GetComponents (typeof(iTween)); 
            var _isItweenAvailable = false;
            foreach (iTween tw in tws) {  
                if (tw._name == "dr_punch") {   
                    _isItweenAvailable = true;
                }
            }

            //check for 0.3f A soft logic, but will work :)
            if (Mathf.Abs(_Object.transform.position.x - target.x) < 0.3f && !_isItweenAvailable) {
                if (_Object.tag == "11") { // don't add punch for lighting. 11 is used as lightning as it applicaple to all the levels
                    iTween.MoveTo (_Object, iTween.Hash("position",target,"easeType",iTween.EaseType.easeInOutQuart,"delay", Delay,"time",moveTime-0.1f,"isLocal",true));
                    // candyLand fires 0.25 s before the move ends: with moveTime 0.5 and Delay 0.1
                    // the wait is (0.4 - 0.25) + 0.1 = 0.25 s.
                    StartCoroutine(candyLand(((moveTime-0.1f) - 0.25f) + Delay));
                } else if (_Object.tag == "24") { // don't add punch for Lollipop
                    iTween.MoveTo (_Object, iTween.Hash("position",target,"easeType",iTween.EaseType.linear,"delay", Delay,"time",moveTime-0.1f,"isLocal",true));
                } else {
                    iTween.MoveTo (_Object, iTween.Hash("position",target,"easeType",easeType,"delay", Delay,"time",moveTime-0.1f,"isLocal",true));
                    // The punch starts at moveTime - 0.35 and lasts moveTime * 2, so it overlaps
                    // the end of the move; oncomplete calls resetTransforms on this GamePlay with
                    // the candy.
                    iTween.PunchScale(_Object,iTween.Hash("x",0.1f,"y",-0.15f,"easeType",iTween.EaseType.linear,"delay",moveTime-0.35f,"time",moveTime*2, "isLocal", true, "oncompletetarget", gameObject, "oncomplete", "resetTransforms", "oncompleteparams", _Object));
                    StartCoroutine(candyLand(((moveTime-0.1f) - 0.25f) + Delay));
                }
            } else {
                if (_Object.tag == "11") { // don't add punch for lighting. 11 is used as lightning as it applicaple to all the levels
                    iTween.MoveTo (_Object, iTween.Hash("position",target,"easeType",iTween.EaseType.easeInOutQuart,"delay", Delay,"time",moveTime-0.1f,"isLocal",true));
                    StartCoroutine(candyLand(((moveTime-0.1f) - 0.25f) + Delay));
                } else if (_Object.tag == "24") { // don't add punch for Lollipop
                    iTween.MoveTo (_Object, iTween.Hash("position",target,"easeType",iTween.EaseType.linear,"delay", Delay,"time",moveTime-0.1f,"isLocal",true));
                } else {
                    iTween.MoveTo (_Object, iTween.Hash("position",target,"easeType",iTween.EaseType.linear,"delay", Delay,"time",moveTime-0.1f,"isLocal",true));
                    iTween.PunchScale(_Object,iTween.Hash("name","dr_punch","x",0.1f,"y",-0.15f,"easeType",iTween.EaseType.linear,"delay",moveTime-0.35f,"time",moveTime*2, "isLocal", true, "oncompletetarget", gameObject, "oncomplete", "resetTransforms", "oncompleteparams", _Object));
                    StartCoroutine(candyLand(((moveTime-0.1f) - 0.25f) + Delay));
                }
            }

            // The target cell's type changes once a candy is sent to it: 44 becomes 42, 45 becomes
            // 43 and 47 becomes 46, while other types stay.
            if (targetBlock._BlockType == 44) { // N0_F1 Cell Station
                targetBlock._BlockType = 42;
            } else if (targetBlock._BlockType == 45) { // N1_F1 Cloud Station
                targetBlock._BlockType = 43;
            } else if (targetBlock._BlockType == 47) { // N0_F2 Cell Station
                targetBlock._BlockType = 46;
            }

            // The candy's own block, when GetBlockFromCandyTemp finds one, is used to pick a
            // plus-power block in the target's column.
            if (makePower) {
                    BlockManager blockItem = GetBlockFromCandyTemp(_Object);
                    BlockManager ownerBox = targetBlock;
                    if (ownerBox != null) {
                        BlockManager blockInCol = null;
                        // Takes the first plus-power block in the same column whose row ID is not
                        // less than the candy's row ID, or simply the first in the column when the
                        // candy's block is unknown. List order decides between several candidates.
                        foreach (BlockManager plusItem in PlusPowerBlocks) {
                            if (ownerBox._ColumnID == plusItem._ColumnID) {
                                if (blockItem == null || blockItem._RowID <= plusItem._RowID) {
                                    blockInCol = plusItem;
                                    break;
                                }
                            }
                        }
                        if (blockInCol != null) {
                            // Conversion happens only when the target's row ID is greater than the
                            // power block's. For example, a candy landing at row 5 with the power
                            // block at row 2 qualifies, but one landing at row 2 does not.
                            if (ownerBox._RowID > blockInCol._RowID && ownerBox._ColumnID == blockInCol._ColumnID) {
                                // isBlastAnimDone lets the blast particles and clip start once,
                                // while every qualifying move still schedules a conversion.
                                if (!isBlastAnimDone) {
                                    isBlastAnimDone = true;
                                    blockInCol._Block.FindChild("plus_blast_top").gameObject.SetActive(true);
                                    blockInCol._Block.FindChild("plus_blast_bottom").gameObject.SetActive(true);
                                    StartCoroutine(PlayClip(blockInCol._Block.FindChild("plus_blast_bottom").GetComponent<s_deactiveateParticles>().BlastClip, 0f));
                                }
                                StartCoroutine(ConvertToPlusPower(_Object, blockInCol));
                            }
                        }
                    }
            }
        }
    }

    /// <summary>
    /// After 0.2 s, turns a plain candy (tag 0) into a plus power, at most once per power block:
    /// the block goes into plusPowerGeneratedBlocks first, so later calls for it do nothing. The
    /// null check also catches a candy destroyed during the wait. The name is cut to its first
    /// seven characters before GeneratePlusPower, so it must be at least that long.
    /// </summary>
    private IEnumerator ConvertToPlusPower(GameObject _Object, BlockManager powerBlock) {
        yield return new WaitForSeconds(0.2f);
        if (!plusPowerGeneratedBlocks.Contains(powerBlock) && _Object != null && _Object.tag == "0") {
            plusPowerGeneratedBlocks.Add(powerBlock);
            _Object.GetComponent<Renderer>().enabled = true;
            _Object.name = _Object.name.Substring(0, 7);
            GeneratePlusPower(_Object);
        }
    }

    /// <summary>
    /// playLandSound gates the landing sound. The first candyLand to finish its wait plays it and
    /// clears the flag, and later ones stay silent until the flag is set true again.
    /// </summary>
    private IEnumerator candyLand(float delay) {
        yield return new WaitForSeconds(delay);
        if (playLandSound) {
            playLandSound = false;
            landingSound();
        }
    }

    /// <summary>
    /// Swipe variant with no z flattening, no punch and no landing sound. The move is linear for
    /// the full moveTime, and the target cell's type changes with the same 44/45/47 mapping.
    /// </summary>
    private void MoveObjectToPositionForSwipe(GameObject _Object, BlockManager targetBlock, float moveTime, float Delay)
    {
        if(_Object != null) {
            var from = _Object.transform.localPosition;
            var target = targetBlock._Block.localPosition;

            from = _Object.transform.localPosition;

            _Object.transform.localPosition = from;
            iTween.MoveTo(_Object, iTween.Hash("position", target, "easeType", iTween.EaseType.linear, "delay", Delay, "time", moveTime, "isLocal", true));

            if (targetBlock._BlockType == 44) { // N0_F1 Cell Station
                targetBlock._BlockType = 42;
            } else if (targetBlock._BlockType == 45) { // N1_F1 Cloud Station
                targetBlock._BlockType = 43;
            } else if (targetBlock._BlockType == 47) { // N0_F2 Cell Station
                targetBlock._BlockType = 46;
            }
        }
    }

    /// <summary>
    /// Moves the object to any local position over moveTime, after Delay, using the shared easeType
    /// field, with no punch, sound or change of block type.
    /// </summary>
    private void MoveObjectToPosition(GameObject _Object, Vector3 targetPos, float moveTime, float Delay = 0f, bool keepZzero = true)
    {
        if(_Object != null) {
            Vector3 from;
            Vector3 target;
            from = _Object.transform.localPosition;
            target = targetPos;
            if (keepZzero) { //by default we need to keep Z value 0, because all the blocks are in same plane
                from = new Vector3(from.x, from.y, 0f);
                target = new Vector3(target.x, target.y, 0f);
            }
            _Object.transform.localPosition = from;
            iTween.MoveTo(_Object, iTween.Hash("position", target, "easeType", easeType, "delay", Delay, "time", moveTime, "isLocal", true));
        }
    }

    /// <summary>
    /// Counts rainbow uses made while rainbowTapedOnce is still 0. Up to unlocked level 30, every
    /// second such use sets showRainbowTapHint and resets the counter: the first use stores 1, and
    /// the second reaches 2, sets the hint and stores 0. Each value written is also pushed through
    /// WebCallBack.Set_StoreData before PlayerPrefs.Save.
    /// </summary>
    private void rainbowUsedWithoutTap() {
        int rainbowTaped = PlayerPrefs.GetInt("rainbowTapedOnce", 0);
        if (rainbowTaped == 0) {
            // Set even past level 30, where the counter is no longer touched.
            rainbowUsedWithoutTapInLevel = true;
            if (GameController.LastUnlockedLevel <= 30) {
                int rainbowUsedWithoutTapCount = PlayerPrefs.GetInt("rainbowUsedWithoutTapCount", 0);
                rainbowUsedWithoutTapCount++;
                if (rainbowUsedWithoutTapCount > 1) {
                    PlayerPrefs.SetInt("showRainbowTapHint", 1);
                    WebCallBack.instance.Set_StoreData("showRainbowTapHint", PlayerPrefs.GetInt("showRainbowTapHint").ToString());
                    PlayerPrefs.SetInt("rainbowUsedWithoutTapCount", 0);
                } else {
                    PlayerPrefs.SetInt("rainbowUsedWithoutTapCount", rainbowUsedWithoutTapCount);
                }
                WebCallBack.instance.Set_StoreData("rainbowUsedWithoutTapCount", PlayerPrefs.GetInt("rainbowUsedWithoutTapCount").ToString());
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Coroutine for the chakra power. It gathers the blocks to blast, dims the board, spawns the
    /// tornado at the board centre and swirls each chosen candy into it. DowngradeBlockEnergy is
    /// applied to every block, whether or not it is picked.
    /// </summary>
    private IEnumerator chakraAnim() {
        // get candies with special powers to blast first.
        List<BlockManager> listToRemove = new List<BlockManager> ();
        foreach (List<BlockManager> bList in _BlockList) {
            foreach (BlockManager block in bList) {
                if (block._BlockType > 41 && block._BlockType < 48) { // special powers, N0_F1, N1_F1, N2_F1, N3_F1, N0_F2, N1_F2, N2_F2
                    // A block of type 42–47 is picked if it has no candy, or if its candy tag
                    // parses to below 9 or to 14, 17, 20, 21 or 27; int.Parse throws on a tag that
                    // is not a number.
                    if (block._Candy != null ? int.Parse (block._Candy.tag) < 9 || int.Parse (block._Candy.tag) == 14 || int.Parse (block._Candy.tag) == 17
                    || int.Parse (block._Candy.tag) == 20 || int.Parse (block._Candy.tag) == 21 || int.Parse (block._Candy.tag) == 27 : true) {
                        listToRemove.Add (block);
                    }
                }
                DowngradeBlockEnergy (block, false, false);
            }
        }
        // Shuffling randomises the order in which candies are pulled into the tornado.
        ShuffleGenericList (listToRemove);

        //prepare blasting elements
        BlackBgDynamic = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		BlackBgDynamic.transform.parent = this.transform;

		Color tempColor = BlackBgDynamic.GetComponent<SpriteRenderer>().color;
		// Alpha 0.7 is the end value, and FadeFrom then animates up to it from 0.
		tempColor = new Color(tempColor.r, tempColor.g, tempColor.b, 0.7f);
		BlackBgDynamic.GetComponent<SpriteRenderer>().color = tempColor;

        iTween.FadeFrom(BlackBgDynamic, iTween.Hash ("alpha", 0f, "time", 0.2f, "easeType", iTween.EaseType.linear));
        tornedo = (GameObject)Instantiate(Resources.Load("Particles/Prefabs/chakra 2 selected"));
        iTween.ScaleFrom(tornedo, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f));

        // The board centre is the midpoint of the first and last column x in row 0, and of the
        // first and last row y in column 0; e.g. x -2 and 2 give 0. This needs _BlockList filled
        // to TotalRowCount by TotalColumnCount.
        Vector3 boardCenterPoint = new Vector3(_BlockList[0][0]._Block.position.x + (_BlockList[0][TotalColumnCount - 1]._Block.position.x - _BlockList[0][0]._Block.position.x) / 2
                , _BlockList[TotalRowCount - 1][0]._Block.position.y + (_BlockList[0][0]._Block.position.y - _BlockList[TotalRowCount - 1][0]._Block.position.y) / 2
                , 0f);
        tornedo.transform.position = new Vector3(boardCenterPoint.x, boardCenterPoint.y, tornedo.transform.position.z);
        // All picked blocks are registered as matched before the swirl starts.
        addToMatchedBlock(listToRemove, false, 2); // match all for chakra power
        for (int i = 0; i < listToRemove.Count; i++) {
            if (listToRemove[i]._Candy != null) {
                // Each candy is reparented under a new root at the tornado's x and y, so rotating
                // the root swings the candy around the tornado while it moves toward the centre.
                GameObject tempRoot = new GameObject();
                tempRoot.name = "tempRoot";
                tempRoot.transform.parent = listToRemove[i]._Candy.transform.parent;
                tempRoot.transform.position = new Vector3(tornedo.transform.position.x, tornedo.transform.position.y, tempRoot.transform.parent.position.z);
                listToRemove[i]._Candy.transform.parent = tempRoot.transform;
                iTween.RotateBy(tempRoot, iTween.Hash("z", -1f, "time", 2.5f, "easeType", iTween.EaseType.linear));
                // The 0.03 s wait staggers the candies. The move that follows runs 10 s toward the
                // centre with y reduced by gameProcess.boardCamYPos, which outlasts the 2.5 s
                // rotation.
                yield return new WaitForSeconds(0.03f); 
                MoveObjectToPosition(listToRemove[i]._Candy, new Vector3(boardCenterPoint.x, boardCenterPoint.y - gameProcess.boardCamYPos, boardCenterPoint.z), 10, 0, true);
            }
        }
    }

    /// <summary>
    /// Like openedGift and UnlockedSafe below, this reports one event to Achievements_Manager by
    /// counter id.
    /// </summary>
    private void BlastBonusBalloons(int count = 1)
    {
        Achievements_Manager.UpdateAchievementObjectCounter(1, 1);
    }

    private void openedGift() {
        Achievements_Manager.UpdateAchievementObjectCounter(3, 1);
    }

    private void UnlockedSafe() {
        Achievements_Manager.UpdateAchievementObjectCounter(4, 1);
    }

    /// <summary>
    /// Each call holds satOnScreen true for 1.2 s; the flag is cleared by whichever running call
    /// finishes its wait.
    /// </summary>
    private IEnumerator satCoroutine() {
        satOnScreen = true;
        yield return new WaitForSeconds(1.2f);
        satOnScreen = false;
    }

    /// <summary>
    /// id 1–4 picks a caption and the girl's audio; any other id shows nothing but still sets
    /// satOnScreen. English uses the prefabs ending in _en, which carry their own text, while other
    /// locales set the text from LocaleManager. The caption pops in over 0.8 s, the clip plays at
    /// 0.5 s, the caption shrinks at 1 s and it is destroyed at 2 s.
    /// </summary>
    private IEnumerator showSatisfaction(int id) {
        StartCoroutine(satCoroutine()); // for tap
        GameObject satText = null;
        if (id == 1) { // wellDone
            if (girlAnim != null) {
                girlAnim.playAudio("Star", 1);
            }
            if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
                satText = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/welldoneTxt_en"));
            } else {
                satText = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/welldoneTxt"));
                satText.GetComponent<EasyFontTextMesh>().text = LocaleManager.instance.GetLocaleString("txt_wellDone");
            }
        } else if (id == 2) { // Perfect
            if (girlAnim != null) {
                girlAnim.playAudio("Star", 2);
            }
            if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
                satText = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/perfectTxt_en"));
            } else {
                satText = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/perfectTxt"));
                satText.GetComponent<EasyFontTextMesh>().text = LocaleManager.instance.GetLocaleString("txt_perfect");
            }
        } else if (id == 3) { // Fantastic
            if (girlAnim != null) {
                girlAnim.playAudio("Star", 3);
            }
            if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
                satText = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/fantasticTxt_en"));
            } else {
                satText = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/fantasticTxt"));
                satText.GetComponent<EasyFontTextMesh>().text = LocaleManager.instance.GetLocaleString("txt_fantastic");
            }
        } else if (id == 4) { // amazing
            if (girlAnim != null) {
                girlAnim.playAudio("Power", 0);
            }
            if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
                satText = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/amazingTxt_en"));
            } else {
                satText = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/amazingTxt"));
                satText.GetComponent<EasyFontTextMesh>().text = LocaleManager.instance.GetLocaleString("txt_amazing");
            }
        }

        if (satText != null) {
            satText.transform.parent = this.transform;
            // The tweens ignore time scale while the WaitForSeconds pauses use scaled time, so a
            // slowed time scale stretches the waits but not the tweens.
            iTween.ScaleFrom(satText, iTween.Hash ("x", 0f, "y", 0f, "time", 0.8f, "easeType", iTween.EaseType.easeOutElastic, "ignoretimescale", true));
            yield return new WaitForSeconds(0.5f);

            StartCoroutine (PlayClip (objectiveInst, 0f));

            yield return new WaitForSeconds(0.5f);
            iTween.ScaleTo(satText, iTween.Hash ("x", 0f, "y", 0f, "time", 0.3f, "easeType", iTween.EaseType.easeInSine, "ignoretimescale", true));
            yield return new WaitForSeconds(1f);
            Destroy(satText);
        }
    }

    /// <summary>
    /// Decides which candy becomes the new power. In help mode, low levels block some powers:
    /// LevelNo below 1 blocks types 1 and 2, below 2 blocks 3, and below 4 blocks 4, so LevelNo "3"
    /// with type 4 is blocked. Special mode always converts. A blocked power just adds blockItem to
    /// the first match list, so MatchBlockList needs at least one list.
    /// </summary>
    private IEnumerator AddPowerEffectToProperCandy(BlockManager blockItem, int PowerType, bool Downgrade, List<List<BlockManager>> MatchBlockList) {
        bool convert = true;
        if (Constants.showHelp) {
            if (int.Parse(Constants.LevelNo) < 1) {
                if (PowerType == 1 || PowerType == 2) {
                    convert = false;
                }
            }
            if (int.Parse(Constants.LevelNo) < 2 && PowerType == 3) {
                convert = false;
            }
            if (int.Parse(Constants.LevelNo) < 4 && PowerType == 4) {
                convert = false;
            }
        }

        if (s_episodeScreen.IsSpecialMode) {
            convert = true;
        }
        
        if (convert) {
            // A plain candy (tag 0) is scored and converted in place.
            if (blockItem._Candy.tag == "0") {
                scoringForPowerGeneration(PowerType, blockItem);
                yield return StartCoroutine(AddPowerEffectToCandy(blockItem, PowerType, Downgrade, true, true, false, 0));
            } else {
                bool found = false;
                // Otherwise the first plain candy found in the match lists becomes the power and
                // trades places with blockItem in its list, so blockItem is cleared with the match
                // while the converted candy stays. With no plain candy, blockItem only joins the
                // first list.
                foreach (List<BlockManager> bList in MatchBlockList) {
                    foreach (BlockManager b in bList) {
                        if (b._Candy.tag == "0") {
                            scoringForPowerGeneration(PowerType, b);
                            yield return StartCoroutine(AddPowerEffectToCandy(b, PowerType, Downgrade, true, true, false, 0));
                            // Breaking right after Remove and Add stops the foreach from advancing
                            // over the list it just changed.
                            bList.Remove(b);
                            bList.Add(blockItem);
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        break;
                    }
                }

                if (!found) {
                    MatchBlockList[0].Add(blockItem);
                }
            }
        } else {
            MatchBlockList[0].Add(blockItem);
        }
    }

    /// <summary>
    /// Power types 1 and 2 score 120, 3 scores 250 and 4 scores 200, while any other type scores
    /// nothing. The seventh character of the candy name goes to AddScore, so the name must be at
    /// least seven characters long.
    /// </summary>
    private void scoringForPowerGeneration(int PowerType, BlockManager Block) {
        if (PowerType == 1 || PowerType == 2)
            AddScore(120, Block._Block.position, Block._Candy.name.Substring(6, 1));
        else if (PowerType == 3)
            AddScore(250, Block._Block.position, Block._Candy.name.Substring(6, 1));
        else if (PowerType == 4)
            AddScore(200, Block._Block.position, Block._Candy.name.Substring(6, 1));
    }

    /// <summary>
    /// Iterative n! for n above 0, e.g. 4 gives 4*3*2*1 = 24, while 0 and negatives give 1. Results
    /// beyond 12! exceed the int range.
    /// </summary>
    private int getFactorial(int number) // only when we pass positive number
    {
        if (number > 0) {
            int fact = 1;
            for (int i = number; i >= 1; i--) {
                fact = fact * i;
            }
            return fact;
        } else {
            return 1;
        }
    }

    /// <summary>
    /// Recolours a candy by replacing everything from the seventh character of its name with no and
    /// picking the matching sprite. Tags 0–7 each map to a sprite suffix, and any other tag leaves
    /// the candy unchanged. Unless forGarbage is set, a garbage object already carrying the new
    /// seven-character name takes the old name and sprite, so the two swap colours: a prefix P3
    /// changed to 5 makes the candy P5, and a garbage object named P5 becomes P3.
    /// </summary>
    public void changeCandyColor(GameObject candy, int no, bool forGarbage = false) {
        if (candy != null) {
            // Captured before renaming so the garbage swap can restore it; the name must have at
            // least seven characters.
            string prevName = candy.name.Substring(0, 7);
            bool found = false;
            if (candy.tag == "0") {
                candy.name = candy.name.Substring(0, 6) + no;
                tk2dSprite tsp = candy.GetComponent<tk2dSprite>();
                // tsp.name is the candy's own, just-updated name, so its first six characters plus
                // no give the sprite name.
                tsp.spriteId = tsp.GetSpriteIdByName(tsp.name.Substring(0, 6) + no);
                found = true;
            } else if (candy.tag == "1") {
                candy.name = candy.name.Substring(0, 6) + no;
                tk2dSprite tsp = candy.GetComponent<tk2dSprite>();
                tsp.spriteId = tsp.GetSpriteIdByName(tsp.name.Substring(0, 6) + no + "_Stripe_Up");
                found = true;
            } else if (candy.tag == "2") {
                candy.name = candy.name.Substring(0, 6) + no;
                tk2dSprite tsp = candy.GetComponent<tk2dSprite>();
                tsp.spriteId = tsp.GetSpriteIdByName(tsp.name.Substring(0, 6) + no + "_Stripe_Side");
                found = true;
            } else if (candy.tag == "3") {
                candy.name = candy.name.Substring(0, 6) + no;
                tk2dSprite tsp = candy.GetComponent<tk2dSprite>();
                tsp.spriteId = tsp.GetSpriteIdByName(tsp.name.Substring(0, 6) + no + "_Wrapper");
                found = true;
            } else if (candy.tag == "4") {
                candy.name = candy.name.Substring(0, 6) + no;
                tk2dSprite tsp = candy.GetComponent<tk2dSprite>();
                tsp.spriteId = tsp.GetSpriteIdByName(tsp.name.Substring(0, 6) + no + "_Fish_Wrapper");
                found = true;
            } else if (candy.tag == "5") {
                candy.name = candy.name.Substring(0, 6) + no;
                tk2dSprite tsp = candy.GetComponent<tk2dSprite>();
                tsp.spriteId = tsp.GetSpriteIdByName(tsp.name.Substring(0, 6) + no + "_Timer");
                found = true;
            } else if (candy.tag == "6") {
                candy.name = candy.name.Substring(0, 6) + no;
                tk2dSprite tsp = candy.GetComponent<tk2dSprite>();
                tsp.spriteId = tsp.GetSpriteIdByName(tsp.name.Substring(0, 6) + no + "_Fish_Time");
                found = true;
            } else if (candy.tag == "7") {
                candy.name = candy.name.Substring(0, 6) + no;
                tk2dSprite tsp = candy.GetComponent<tk2dSprite>();
                tsp.spriteId = tsp.GetSpriteIdByName(tsp.name.Substring(0, 6) + no + "_Fish_Moves");
                found = true;
            }
            if (found && !forGarbage) {
                // Only the first garbage object with a matching name is swapped.
                foreach (GameObject g in _GarbageList) {
                    if (g.name.Equals(candy.name.Substring(0, 7))) {
                        g.name = prevName;
                        tk2dSprite tsp = g.GetComponent<tk2dSprite>();
                        tsp.spriteId = tsp.GetSpriteIdByName(tsp.name.Substring(0, 7));
                        break;
                    }
                }
            }
        }
    }
}
