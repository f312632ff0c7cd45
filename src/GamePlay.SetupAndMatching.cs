using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour
{
	// Called by GameProcess once the level is read and the board is built: binds the UI the
	// other pieces use, sets the counters and the level's own start state, then opens input.
	public IEnumerator SetGamePlay()
	{
		gamePlayUI = transform.FindChild("GamePlayUI");
		ObjectiveRootContainer = gamePlayUI.FindChild("ObjectiveContainer");
		scoreProgress = gamePlayUI.FindChild("StarBar");
		girlInBalloon = gamePlayUI.FindChild("TopUI/img-ballonBack");
		if (aspectDiff == 0f)
			aspectDiff = 1f;

		jellyTxt = ObjectiveCountText("ObjJelly");
		stoneTxt = ObjectiveCountText("ObjStone");
		princessTxt = ObjectiveCountText("ObjPrincess");
		ingTxt = ObjectiveCountText("ObjIng");
		if (objectives[2]) {
			candy1Txt = ObjectiveCountText("img-gameobjective-0");
			candy2Txt = ObjectiveCountText("img-gameobjective-1");
			candy3Txt = ObjectiveCountText("img-gameobjective-2");
			candy4Txt = ObjectiveCountText("img-gameobjective-3");
			candy5Txt = ObjectiveCountText("img-gameobjective-4");
			candy6Txt = ObjectiveCountText("img-gameobjective-5");
			candy7Txt = ObjectiveCountText("img-gameobjective-6");
		}
		jellyCounter = totalJelly;
		stoneCounter = totalStone;

		// The boss only plays in boss levels; afterMove attacks whenever joker is set.
		// It waits inactive in the prefab and comes on (its Start runs the entry) here.
		bossMode = objectives.Length > 6 && objectives[6];
		if (bossMode && joker == null)
			joker = transform.FindChild("joker");
		if (bossMode && joker != null)
			joker.gameObject.SetActive(true);
		if (!bossMode && joker != null) {
			joker.gameObject.SetActive(false);
			joker = null;
		}

		// Dragon (on-fire) bar: a scale of 1 is empty, 0 is full.
		Transform dragon = gamePlayUI.FindChild("BottomUI/Dragon");
		if (dragon != null) {
			dragonBar = dragon.FindChild("DragonBar");
			Transform barValue = dragon.FindChild("txt-DragonBar");
			if (barValue != null)
				dragonBarValue = barValue.GetComponent<TextMesh>();
		}
		if (dragonBar == null) {
			dragonBar = new GameObject("DragonBar").transform;
			dragonBar.parent = dragon != null ? dragon : gamePlayUI;
		}
		scaleVal = PlayerPrefs.GetFloat("dragonBar", 1f);
		dragonBar.localScale = new Vector3(scaleVal, 1f, 1f);
		if (dragonBarValue != null)
			dragonBarValue.text = getPercentOfVal(scaleVal) + "%";
		onFireBarFull = scaleVal <= 0f;

		if (onFireCondition > 0) {
			string[] colorNames = { string.Empty, "Blue", "Orange", "Purple", "Yellow", "Green", "Red", "Pink" };
			randomColorForOnFire = gameProcess.ColorComb[UnityEngine.Random.Range(0, gameProcess.ColorComb.Count)];
			randomColorForOnFireName = colorNames[randomColorForOnFire];
		}

		if (scoreProgress != null)
			starBarFill();
		OnOrientationChanged(OrientationDetector.instance.currentOrientation);

		// Level 102 teaches the devil bug with the powers hidden; HelpDevil shows them again.
		if (Constants.showHelp && !s_episodeScreen.IsSpecialMode && Constants.LevelNo == "102") {
			helpDevilStage = 1;
			StartCoroutine(hidePowers());
		}
		if (Constants.showHelp && !s_episodeScreen.IsSpecialMode)
			StartLevelHelp(Constants.LevelNo);

		// No move is in progress: board events before the first swap must not count one.
		finishMoveCalled = true;
		checkAgainAfterMove = false;
		gameProcess.introDone = true;

		yield return new WaitForSeconds(0.5f);
		GameController.instance.isGamePaused = false;
		if (GameController.instance.isMusicEnabled && !GameController.instance.BackgroundMusic.isPlaying)
			GameController.instance.BackgroundMusic.Play();
		startTimer();
		EnableGameInput();
		GameController.instance.EnableTouch();
		gameProcess.StartHint();
	}

	// The guided tutorials, each in the level that first brings its mechanic (the level files hold the
	// cells each one points at). Level 1 (stripes are allowed from level 1 on, AddPowerEffectToProperCandy)
	// teaches the match of 3, HelpMatch3 goes on to HelpMatch4; bombs come at 2, jelly at 3, the scissors
	// at 7 (once: scissorPowerHelpDone), the party bar (on fire) at 9, the colour bomb with a wrapped balloon at 15 (after the walnut
	// video, HelpVideoWallNut), keys and locks at 33, stones at 37, the good beetle at 91 (its
	// loading tip comes from 91 on), the clown boss at 362.
	// The later tutorials: layered blocks at 136, rockets at 196, the big bomb at 271 (where their loading
	// tips begin); those that no level in the code names start in 103-117.
	// Colour bombs from 4, the surprise gift at 6, the instant on-fire at 10, the free powers once each at
	// 13 (after the stick video, HelpVideo5), 24 and 406; the moves counter and the moves-add balloon at 80-81.
	void StartLevelHelp(string levelNo)
	{
		if (levelNo == "1") {
			helpMatch3Stage = 1;
			gameObject.AddComponent<HelpMatch3>();
		} else if (levelNo == "2") {
			helpMatchLTStage = 1;
			gameObject.AddComponent<HelpMatchLT>();
		} else if (levelNo == "3") {
			gameObject.AddComponent<HelpJelly>();
		} else if (levelNo == "4") {
			helpMatch5Stage = 1;
			gameObject.AddComponent<HelpMatch5>();
		} else if (levelNo == "6") {
			helpSurprisePowerStage = 1;
			gameObject.AddComponent<HelpSurprisePower>();
		} else if (levelNo == "10") {
			helpPowerOnFireStage = 1;
			gameObject.AddComponent<HelpPowerOnFire>();
		} else if (levelNo == "13" && PlayerPrefs.GetInt("swapPowerHelpDone", 0) == 0) {
			gameObject.AddComponent<HelpVideo5>();
		} else if (levelNo == "24" && PlayerPrefs.GetInt("wrapPowerHelpDone", 0) == 0) {
			helpPowerWrapStage = 1;
			gameObject.AddComponent<HelpPowerWrap>();
		} else if (levelNo == "80") {
			gameObject.AddComponent<HelpMove>();
		} else if (levelNo == "81") {
			gameObject.AddComponent<HelpMoveAdd>();
		} else if (levelNo == "406" && PlayerPrefs.GetInt("plusPowerHelpDone", 0) == 0) {
			helpPowerPlusStage = 1;
			gameObject.AddComponent<HelpPowerPlus>();
		} else if (levelNo == "7" && PlayerPrefs.GetInt("scissorPowerHelpDone", 0) == 0) {
			helpPowerOpenGiftStage = 1;
			gameObject.AddComponent<HelpPowerOpenGift>();
		} else if (levelNo == "9") {
			helpDragonStage = 1;
			gameObject.AddComponent<HelpDragon>();
		} else if (levelNo == "15") {
			gameObject.AddComponent<HelpVideoWallNut>();
		} else if (levelNo == "33") {
			helpKeyLockStage = 1;
			gameObject.AddComponent<HelpKeyLock>();
		} else if (levelNo == "37") {
			gameObject.AddComponent<HelpVideo3>();
		} else if (levelNo == "91") {
			helpBugStage = 1;
			gameObject.AddComponent<HelpBug>();
		} else if (levelNo == "136") {
			helpSixLayerStage = 1;
			gameObject.AddComponent<HelpSixLayer>();
		} else if (levelNo == "196") {
			helpRocketStage = 1;
			gameObject.AddComponent<HelpRocket>();
		} else if (levelNo == "271") {
			helpBigBombStage = 1;
			gameObject.AddComponent<HelpBigBomb>();
		} else if (levelNo == "103") {
			helpGlassBreakStage = 1;
			gameObject.AddComponent<HelpGlassBreak>();
		} else if (levelNo == "104") {
			helpColorBlastStage = 1;
			gameObject.AddComponent<HelpColorBlast>();
		} else if (levelNo == "110") {
			helpObjectBreakStage = 1;
			gameObject.AddComponent<HelpObjectBreak>();
		} else if (levelNo == "113") {
			helpMatchSpecialWrap = 1;
			gameObject.AddComponent<HelpMatchSpecialWrap>();
		} else if (levelNo == "111") {
			helpRainbowMatchStage = 1;
			gameObject.AddComponent<HelpRainbowMatch>();
		} else if (levelNo == "108") {
			gameObject.AddComponent<HelpApple>();
		} else if (levelNo == "105") {
			helpTeddyStage = 1;
			gameObject.AddComponent<HelpTeddy>();
		} else if (levelNo == "106") {
			helpTeddyPopUpStage = 1;
			gameObject.AddComponent<HelpTeddyPopUp>();
		} else if (levelNo == "107") {
			helpTeddySecondStage = 1;
			gameObject.AddComponent<HelpTeddySecond>();
		} else if (levelNo == "109") {
			helpMatchToyStage = 1;
			gameObject.AddComponent<HelpMatchToy>();
		} else if (levelNo == "112") {
			helpMatchPlusPowerStage = 1;
			gameObject.AddComponent<HelpMatchPlusPower>();
		} else if (levelNo == "114") {
			gameObject.AddComponent<HelpVideo2>();
		} else if (levelNo == "115") {
			gameObject.AddComponent<HelpVideo4>();
		} else if (levelNo == "116") {
			gameObject.AddComponent<HelpVideoDart>();
		} else if (levelNo == "117") {
			gameObject.AddComponent<HelpBossAttack>();
		} else if (levelNo == "362") {
			helpBossStage = 1;
			gameObject.AddComponent<HelpBoss>();
		}
	}

	EasyFontTextMesh ObjectiveCountText(string objectiveName)
	{
		Transform objective = ObjectiveRootContainer.FindChild(objectiveName);
		if (objective == null || objective.FindChild("txt-Count") == null)
			return null;
		return objective.FindChild("txt-Count").GetComponent<EasyFontTextMesh>();
	}

	// Started by SwipeThisCandys after two candies changed places.
	public IEnumerator CheckMatchingForSwipedBlocks(List<BlockManager> SwipedObjectList, bool doReswipe)
	{
		BlockManager startBlock = SwipedObjectList[0];
		BlockManager endBlock = SwipedObjectList[1];
		ResetMatchStep();
		haveMatch = false;
		matches = 0;
		jellyBlastLowDone = jellyBlastHighDone = false;
		wallnutBreakFullDone = wallnutBreakHalfDone = false;
		shellDestroySoundPlayed = false;
		splashDone = false;

		int startTag = int.Parse(startBlock._Candy.tag);
		int endTag = int.Parse(endBlock._Candy.tag);
		bool startColour = startTag == 4 || startTag == 9;
		bool endColour = endTag == 4 || endTag == 9;
		bool blastWithMatrix = false;
		bool valid = true;

		if (startColour && endColour) {
			chocChoc++;
			MakePlain(startBlock);
			MakePlain(endBlock);
			yield return StartCoroutine(chakraAnim());
			yield return new WaitForSeconds(0.5f);
			blastWithMatrix = true;
		} else if (startColour || endColour) {
			yield return StartCoroutine(ColourCombo(startColour ? startBlock : endBlock, startColour ? endBlock : startBlock));
		} else if (IsLinePower(startTag) && IsLinePower(endTag)) {
			PowerCombo(startBlock, endBlock, startTag, endTag);
		} else {
			yield return StartCoroutine(FindMatches(new List<BlockManager> { endBlock, startBlock }, true));
			valid = matchFoundInStep;
		}

		if (!valid) {
			StartCoroutine(PlayClip(WrongMatchClip, 0f));
			if (doReswipe) {
				MoveObjectToPositionForSwipe(startBlock._Candy, endBlock, 0.2f, 0f);
				MoveObjectToPositionForSwipe(endBlock._Candy, startBlock, 0.2f, 0f);
				GameObject candy = startBlock._Candy;
				startBlock._Candy = endBlock._Candy;
				endBlock._Candy = candy;
				yield return new WaitForSeconds(0.3f);
			}
			finishMoveCalled = true;
			StartCoroutine(afterMove(false, true));
			yield break;
		}

		// afterMove(true) takes the move off the counter once the board is still.
		if (totalMoves != -1)
			updateMovesCountText(true);
		yield return StartCoroutine(UpdateMatchBlocks(0, blastWithMatrix));
		ResetMatchStep();
		yield return StartCoroutine(CheckAllAffectedColumns(true, false));
	}

	// Called once candies have fallen or moved: resolves the matches they made, refills and
	// repeats through CheckAllAffectedColumns, and finishes the move when nothing matches.
	public IEnumerator CheckMatchingAutoUpdatedBlocks(bool finishMove, bool fromTapTeddy)
	{
		ResetMatchStep();
		haveMatch = false;
		// side-fill columns settle a moment after they were started
		yield return new WaitForSeconds(0.1f);
		List<BlockManager> pivots = new List<BlockManager>(affectedBlockTemp);
		foreach (BlockManager b in affectedBlock) {
			if (!pivots.Contains(b))
				pivots.Add(b);
		}
		affectedBlockTemp.Clear();
		affectedBlock.Clear();

		yield return StartCoroutine(FindMatches(pivots, false));
		if (matchFoundInStep) {
			yield return new WaitForSeconds(BlockMoveTime / 3f);
			yield return StartCoroutine(UpdateMatchBlocks(0, false));
			ResetMatchStep();
			yield return StartCoroutine(CheckAllAffectedColumns(finishMove, fromTapTeddy));
			yield break;
		}

		if (BlastReadyItems()) {
			yield return StartCoroutine(UpdateMatchBlocks(0, false));
			ResetMatchStep();
			yield return StartCoroutine(CheckAllAffectedColumns(finishMove, fromTapTeddy));
			yield break;
		}

		// A gift whose count ran out (generateSurprisePower) opens now; tearing it refills the board
		// and ends the move itself.
		while (generateSurprisePower.Count > 0) {
			GameObject gift = generateSurprisePower[0];
			generateSurprisePower.RemoveAt(0);
			BlockManager giftBlock = gift == null ? null : GetBlockFromCandy(gift);
			if (giftBlock != null && gift.tag == "12") {
				yield return StartCoroutine(tearSurprisePower(giftBlock));
				yield break;
			}
		}

		yield return StartCoroutine(checkForPrincessObjectiveCompletion());
		if (CollectIngredients()) {
			yield return StartCoroutine(UpdateMatchBlocks(0, false));
			ResetMatchStep();
			yield return StartCoroutine(CheckAllAffectedColumns(false, fromTapTeddy));
		}
		CheckObjectives();

		if (finishMove && !finishMoveCalled) {
			finishMoveCalled = true;
			bool countMove = !checkAgainAfterMove;
			checkAgainAfterMove = false;
			StartCoroutine(afterMove(countMove, true));
		}
	}

	// Lists that guard against doing a thing twice within one blast step.
	void ResetMatchStep()
	{
		matchedBlock.Clear();
		destroyedObject.Clear();
		checkedForAdding.Clear();
		downgradedBlocks.Clear();
		downgradedSticks.Clear();
		rowsWithRays.Clear();
		colsWithRays.Clear();
		chkedForBirdBrk.Clear();
		ping = false;
		powerGenerated = false;
		playLandSound = true;
	}

	bool IsLinePower(int tag)
	{
		return tag == 1 || tag == 2 || tag == 3 || tag == 27;
	}

	// Turns a colour bomb (tag 4 or 9) into a plain candy of its colour so it is simply removed.
	void MakePlain(BlockManager b)
	{
		rainbowList.Remove(b._Candy);
		b._Candy.tag = "0";
		if (b._Candy.name.Contains(","))
			b._Candy.name = b._Candy.name.Remove(b._Candy.name.IndexOf(','));
	}

	// Colour bomb swapped with another candy: every candy of that colour goes; a striped,
	// wrapped or plus partner first turns them all into its own kind.
	IEnumerator ColourCombo(BlockManager colourBlock, BlockManager other)
	{
		string colour = other._Candy.name.Substring(6, 1);
		int otherTag = int.Parse(other._Candy.tag);
		StartCoroutine(BlackBgAnimForButterfly(false));
		List<BlockManager> blastList;
		if (IsLinePower(otherTag)) {
			if (otherTag == 3)
				wrapChoc++;
			else if (otherTag == 27)
				chocSpec++;
			else
				stripeChoc++;
			MakePlain(colourBlock);
			blastList = GetAllSameTypedObject("Candy_" + colour);
			foreach (BlockManager b in blastList) {
				if (b._Candy != null && b._Candy.tag == "0") {
					int powerType = otherTag == 3 ? 3 : (otherTag == 27 ? 5 : UnityEngine.Random.Range(1, 3));
					yield return StartCoroutine(AddPowerEffectToCandy(b, powerType, false, false, false, false, 0));
					yield return new WaitForSeconds(0.05f);
				}
			}
			blastList.Add(colourBlock);
		} else {
			rainbowList.Remove(colourBlock._Candy);
			string kind = colourBlock._Candy.name.Contains(",") ? colourBlock._Candy.name.Substring(colourBlock._Candy.name.IndexOf(',')) : ",Chocolate";
			colourBlock._Candy.name = "Candy_" + colour + kind;
			blastList = GetAllSameTypedObject(colourBlock);
			yield return new WaitForSeconds(0.5f);
		}
		if (!blastList.Contains(other))
			blastList.Add(other);
		AddScore(100 * blastList.Count, colourBlock._Block.position, colour);
		addToMatchedBlock(blastList, false, 2);
		rainbowUsedWithoutTap();
	}

	// Two striped/wrapped/plus candies swapped together blast a bigger shape at the end cell.
	void PowerCombo(BlockManager startBlock, BlockManager endBlock, int startTag, int endTag)
	{
		List<BlockManager> blastList = new List<BlockManager>();
		startBlock._Candy.tag = "0";
		if (startTag == 27 || endTag == 27) {
			specSpec++;
			blastList.AddRange(GetEntireLineByBlock(endBlock, 3));
			blastList.AddRange(GetEntireLineByBlock(endBlock, 6));
		} else if (startTag == 3 && endTag == 3) {
			wrapWrap++;
			StartCoroutine(PlayClip(WrapBlastClip, 0f));
			blastList.AddRange(GetSquareMatrix(endBlock, 6, true, true));
		} else if (startTag == 3 || endTag == 3) {
			stripeWrap++;
			blastList.AddRange(GetEntireLineByBlock(endBlock, 4));
			blastList.AddRange(GetEntireLineByBlock(endBlock, 5));
		} else {
			stripeStripe++;
			blastList.AddRange(GetEntireLineByBlock(endBlock, 3));
		}
		if (!blastList.Contains(startBlock))
			blastList.Add(startBlock);
		AddScore(500, endBlock._Block.position, endBlock._Candy.name.Substring(6, 1));
		addToMatchedBlock(blastList, false, 2);
	}

	bool matchFoundInStep;

	// Looks for lines of 3+ through each pivot (the cells a candy moved into), picks the
	// special candy the shape makes, and puts the rest into matchedBlock; sets matchFoundInStep.
	IEnumerator FindMatches(List<BlockManager> pivots, bool fromSwipe)
	{
		matchFoundInStep = false;
		List<BlockManager> used = new List<BlockManager>();
		foreach (BlockManager pivot in pivots) {
			if (pivot == null || pivot._Candy == null || used.Contains(pivot) || matchedBlock.Contains(pivot))
				continue;
			List<List<BlockManager>> groups = GetAllMatchedAdjacentCandys(pivot);
			List<BlockManager> line = null;
			List<BlockManager> cross = null;
			for (int i = groups.Count - 1; i >= 0; i--) {
				groups[i].RemoveAll(b => used.Contains(b) || matchedBlock.Contains(b));
				if (groups[i].Count < 2) {
					groups.RemoveAt(i);
				} else if (groups[i][0]._RowID == pivot._RowID) {
					line = groups[i];
				} else {
					cross = groups[i];
				}
			}
			if (groups.Count == 0)
				continue;

			int powerType = 0;
			List<BlockManager> longest = (line != null && (cross == null || line.Count >= cross.Count)) ? line : cross;
			if (longest.Count >= 4) {
				powerType = 4;
			} else if (line != null && cross != null) {
				powerType = 3;
			} else if (longest.Count == 3) {
				if (fromSwipe)
					powerType = TouchSwipeDirection == 1 ? 1 : 2;
				else
					powerType = longest == line ? 1 : 2;
			} else {
				BlockManager stub = PlusStub(pivot, longest, used);
				if (stub != null) {
					powerType = 5;
					longest.Add(stub);
				}
			}

			matchFoundInStep = true;
			matches++;
			used.Add(pivot);
			foreach (List<BlockManager> g in groups)
				used.AddRange(g);
			if (powerType != 0)
				yield return StartCoroutine(AddPowerEffectToProperCandy(pivot, powerType, true, groups));
			else
				groups[0].Add(pivot);
			foreach (List<BlockManager> g in groups)
				addToMatchedBlock(g, true, fromSwipe ? 1 : 0);
		}
	}

	// A line of three centred on the pivot with one more candy of its colour beside the pivot
	// (a T of four) makes a plus candy.
	BlockManager PlusStub(BlockManager pivot, List<BlockManager> group, List<BlockManager> used)
	{
		bool horizontal = group[0]._RowID == pivot._RowID;
		if (Mathf.Abs(group[0]._RowID + group[0]._ColumnID - group[1]._RowID - group[1]._ColumnID) != 2)
			return null;
		BlockManager[] sides = horizontal
			? new BlockManager[] { pivot._UpAdjacentBlock, pivot._DownAdjacentBlock }
			: new BlockManager[] { pivot._LeftAdjacentBlock, pivot._RightAdjacentBlock };
		foreach (BlockManager side in sides) {
			if (side != null && side._Candy != null && side._BlockType > 41 && side._BlockType < 48
				&& side._Candy.tag == "0" && side._Candy.name == pivot._Candy.name
				&& !used.Contains(side) && !matchedBlock.Contains(side))
				return side;
		}
		return null;
	}

	// Item candies whose count went down to zero in this move go off: a lock whose keys are all in
	// (locksReadyToBlast) pops with its candy; a colour blast (generateColorBlast) pops every candy
	// of its colour and, as tag 5, itself.
	bool BlastReadyItems()
	{
		List<BlockManager> blastList = new List<BlockManager>();
		foreach (GameObject g in locksReadyToBlast) {
			BlockManager b = g == null ? null : GetBlockFromCandy(g);
			if (b == null)
				continue;
			LockContainer.Remove(g);
			foreach (string part in new string[] { "hide", "total", "extraMove(Clone)" }) {
				if (g.transform.FindChild(part) != null)
					Destroy(g.transform.FindChild(part).gameObject);
			}
			g.tag = "0";
			blastList.Add(b);
			AddScore(500, b._Block.position, g.name.Substring(6, 1));
		}
		locksReadyToBlast.Clear();
		foreach (GameObject g in generateColorBlast) {
			BlockManager b = g == null ? null : GetBlockFromCandy(g);
			if (b == null)
				continue;
			colorBlastContainer.Remove(g);
			g.tag = "5";
			foreach (BlockManager same in GetAllSameTypedObject(g.name.Substring(0, 7))) {
				if (!blastList.Contains(same))
					blastList.Add(same);
			}
			blastList.Add(b);
			AddScore(100 * blastList.Count, b._Block.position);
		}
		generateColorBlast.Clear();
		if (blastList.Count == 0)
			return false;
		addToMatchedBlock(blastList, false, 0);
		return true;
	}

	// Ingredients that reached an exit cell leave the board.
	bool CollectIngredients()
	{
		List<BlockManager> collected = new List<BlockManager>();
		foreach (BlockManager b in ingExit) {
			if (b._Candy != null && b._Candy.tag == "16") {
				ingList.Remove(b._Candy);
				collected.Add(b);
				if (ingCounter > 0)
					ingCounter--;
			}
		}
		if (collected.Count == 0)
			return false;
		updateIngTxt(ingTxt, ingCounter);
		addToMatchedBlock(collected, false, 0);
		return true;
	}

	// Clears each objective that is met; when all are met the level is complete and
	// afterMove starts the end bonus.
	void CheckObjectives()
	{
		if (objectives[0] && targetScore >= 0 && levelScore >= targetScore)
			objectives[0] = false;
		if (objectives[1] && jellyCounter <= 0)
			objectives[1] = false;
		if (objectives[2]) {
			bool allDone = true;
			for (int i = 0; i < orderNo.Count && i < orderCounts.Count; i++) {
				if (CandyCounter(orderNo[i] + 1) < orderCounts[i])
					allDone = false;
			}
			if (allDone)
				objectives[2] = false;
		}
		if (objectives.Length > 3 && objectives[3] && stoneCounter <= 0)
			objectives[3] = false;
		if (objectives.Length > 5 && objectives[5] && ingCounter <= 0)
			objectives[5] = false;

		bool anyLeft = false;
		foreach (bool objective in objectives)
			anyLeft |= objective;
		if (!anyLeft && !gameOver)
			gameComplete = true;
	}

	int CandyCounter(int candyNo)
	{
		switch (candyNo) {
		case 1: return candy1Counter;
		case 2: return candy2Counter;
		case 3: return candy3Counter;
		case 4: return candy4Counter;
		case 5: return candy5Counter;
		case 6: return candy6Counter;
		case 7: return candy7Counter;
		}
		return 0;
	}
}
