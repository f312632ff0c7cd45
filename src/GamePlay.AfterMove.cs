/*
 * Runs the per-move upkeep once a move has resolved, then either reopens input or starts the
 * end-of-level sequence. afterMove resets per-move state and scores repeated layer downgrades.
 * When countMove is set, it spends a move and advances each timed board element, most of them
 * keyed to moves used, totalMoves minus moveCounter. Timed row and column swipes show a four-light
 * countdown, with blink objects from lightBlinkAnim and an air effect from airBlowRow or
 * airBlowCol, which restart themselves by name until stopped. The remaining methods reset bug
 * bulbs, display the moves count and report whether the board holds a power candy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Coroutine run after each move. countMove decides whether a move is spent and timed hazards
	/// advance; affected alone triggers only the rainbow cleanup. It also sets checkColumns, which
	/// the next checkForSideFill consumes.
	/// </summary>
	public IEnumerator afterMove(bool countMove, bool affected = true)
	{
		if (joker != null && bossMode)
		{
			StartCoroutine(joker.GetComponent<jokerScript>().setHealthAfterMove());
			// A boss that goes three moves in a row without being hit laughs, and the count
			// restarts; any hit resets both the flag and the count.
			if (!bossHitInMove)
			{
				moveWithoutBossHit++;
				if (moveWithoutBossHit >= 3)
				{
					joker.GetComponent<jokerScript>().jokerLaughCall();
					moveWithoutBossHit = 0;
				}
			}
			else
			{
				bossHitInMove = false;
				moveWithoutBossHit = 0;
			}
		}
		swapPowerMoveMultiplier = 1;
		fishCollectCombo = 1;
		float rand = UnityEngine.Random.Range(1f, 10f);
		doneFromTopForMove.Clear();
		affectedEggInThisMove.Clear();
		checkColumns = true;
		isBlastAnimDone = false;
		// sixLayerDowngraded may list one block several times. Each distinct block scores its
		// count squared times 1000, so a block listed three times adds 9000.
		if (sixLayerDowngraded.Count > 0)
		{
			List<BlockManager> done = new List<BlockManager>();
			foreach (BlockManager b in sixLayerDowngraded)
			{
				if (!done.Contains(b))
				{
					int count = 0;
					done.Add(b);
					foreach (BlockManager b1 in sixLayerDowngraded)
					{
						if (b == b1)
						{
							count++;
						}
					}
					AddScore(count * count * 1000, default(Vector3), "-1");
				}
			}
			sixLayerDowngraded.Clear();
		}
		// Rainbow entries tagged "4" get the butterflyMain sprite and stay listed; every other
		// entry is removed. Removals are collected first, because a List cannot change while a
		// foreach walks it.
		if (affected || countMove)
		{
			List<GameObject> temp = new List<GameObject>();
			foreach (GameObject g in rainbowList)
			{
				if (g.tag == "4")
				{
					tk2dSprite CandySprite = g.GetComponent<tk2dSprite>();
					CandySprite.spriteId = CandySprite.GetSpriteIdByName("butterflyMain");
				}
				else
				{
					temp.Add(g);
				}
			}
			foreach (GameObject g in temp)
			{
				rainbowList.Remove(g);
			}
			temp.Clear();
		}
		if (countMove)
		{
			// A totalMoves of -1 skips both the move counter and the win-or-lose test.
			if (totalMoves != -1)
			{
				reduceMoveCounter();
				if (moveCounter <= 0)
				{
					// With no moves left, the level is complete only if every objective flag
					// present is false. Indexes 3 to 6 are checked only when the array is that
					// long, while 0 to 2 are always read.
					if (!objectives[0] && !objectives[1] && !objectives[2] && (objectives.Length <= 3 || !objectives[3]) && (objectives.Length <= 4 || !objectives[4]) && (objectives.Length <= 5 || !objectives[5]) && (objectives.Length <= 6 || !objectives[6]))
					{
						gameComplete = true;
					}
					else
					{
						gameOver = true;
					}
				}
				else if (moveCounter == 5 && !gameComplete && !gameOver)
				{
					// When exactly five moves remain, the counter pulses and the warning waits
					// until satOnScreen clears. It then shows a banner for two seconds: scaled in,
					// sound at 0.5 s, scaled out at 1 s, destroyed at 2 s.
					Transform MovesRemainParticle = base.transform.FindChild("GamePlayUI/StarBar/turn activate effect Loop");
					MovesRemainParticle.gameObject.SetActive(true);
					Transform MovesContainer = base.transform.FindChild("GamePlayUI/Moves-Container");
					iTween.ScaleTo(MovesContainer.GetChild(0).gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.6f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
					while (satOnScreen)
					{
						yield return null;
					}
					GameObject fiveMoveRemain = null;
					// English uses its own prefab. Other locales use a shared prefab with
					// localized text and a font size per language, plus the current font for
					// Hindi.
					if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
					{
						fiveMoveRemain = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/GamePlay/fiveMoveTxt_en"));
					}
					else
					{
						fiveMoveRemain = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/GamePlay/fiveMoveTxt"));
						fiveMoveRemain.GetComponent<EasyFontTextMesh>().text = LocaleManager.instance.WrapBySpace(LocaleManager.instance.GetLocaleString("txt_movesLeft"), 1);
						if (LocaleManager.instance.currentLocale == LocaleManager.Locales.HIN)
						{
							fiveMoveRemain.GetComponent<EasyFontTextMesh>().FontType = LocaleManager.instance.CurrentFont;
							fiveMoveRemain.GetComponent<MeshRenderer>().material = LocaleManager.instance.CurrentFont.material;
						}
						if (LocaleManager.instance.currentLocale == LocaleManager.Locales.ZHtr || LocaleManager.instance.currentLocale == LocaleManager.Locales.ZHsi || LocaleManager.instance.currentLocale == LocaleManager.Locales.RU)
						{
							fiveMoveRemain.GetComponent<EasyFontTextMesh>().Size = 0.6f;
						}
						else if (LocaleManager.instance.currentLocale == LocaleManager.Locales.KO || LocaleManager.instance.currentLocale == LocaleManager.Locales.FR || LocaleManager.instance.currentLocale == LocaleManager.Locales.NO || LocaleManager.instance.currentLocale == LocaleManager.Locales.ES || LocaleManager.instance.currentLocale == LocaleManager.Locales.IT)
						{
							fiveMoveRemain.GetComponent<EasyFontTextMesh>().Size = 0.55f;
						}
						else if (LocaleManager.instance.currentLocale == LocaleManager.Locales.RO)
						{
							fiveMoveRemain.GetComponent<EasyFontTextMesh>().Size = 0.5f;
						}
						else
						{
							fiveMoveRemain.GetComponent<EasyFontTextMesh>().Size = 0.6f;
						}
					}
					fiveMoveRemain.transform.parent = base.transform;
					iTween.ScaleFrom(fiveMoveRemain, iTween.Hash("x", 0f, "y", 0f, "time", 0.8f, "easeType", iTween.EaseType.easeOutElastic));
					yield return new WaitForSeconds(0.5f);
					StartCoroutine(PlayClip(objectiveInst, 0f));
					yield return new WaitForSeconds(0.5f);
					iTween.ScaleTo(fiveMoveRemain, iTween.Hash("x", 0f, "y", 0f, "time", 0.3f, "easeType", iTween.EaseType.easeInSine));
					yield return new WaitForSeconds(1f);
					UnityEngine.Object.Destroy(fiveMoveRemain);
					gameProcess.power9.transform.parent.gameObject.AddComponent<highLightPower>();
				}
			}
			// Each objA whose doneChange marker reads "0" is set to "1", except while its sprite
			// is teddy.
			foreach (GameObject g in objAList)
			{
				TextMesh t = g.transform.FindChild("doneChange").GetComponent<TextMesh>();
				if (t.text == "0")
				{
					tk2dSprite CandySprite = g.GetComponent<tk2dSprite>();
					if (!CandySprite.CurrentSprite.name.Equals("teddy"))
					{
						t.text = "1";
					}
				}
			}
			if (onFireCondition > 0)
			{
				// A random colour from the level's set is picked and given a name; a value outside
				// 1 to 7 leaves the previous name in place.
				randomColorForOnFire = gameProcess.ColorComb[UnityEngine.Random.Range(0, gameProcess.ColorComb.Count)];
				if (randomColorForOnFire == 1)
				{
					randomColorForOnFireName = "Blue";
				}
				else if (randomColorForOnFire == 2)
				{
					randomColorForOnFireName = "Orange";
				}
				else if (randomColorForOnFire == 3)
				{
					randomColorForOnFireName = "Purple";
				}
				else if (randomColorForOnFire == 4)
				{
					randomColorForOnFireName = "Yellow";
				}
				else if (randomColorForOnFire == 5)
				{
					randomColorForOnFireName = "Green";
				}
				else if (randomColorForOnFire == 6)
				{
					randomColorForOnFireName = "Red";
				}
				else if (randomColorForOnFire == 7)
				{
					randomColorForOnFireName = "Pink";
				}
			}
			if (bombMoves != 0)
			{
				CheckForBomb();
			}
			if (infect)
			{
				InfectBlocks();
			}
			// (totalMoves - moveCounter) is the number of moves used. With totalMoves 30,
			// moveCounter 24 and rockInterval 3, six moves are used, so the rock moves.
			if (rockInterval != 0 && (totalMoves - moveCounter) % rockInterval == 0)
			{
				yield return StartCoroutine(MoveRock());
			}
			if (monsterOnBoard)
			{
				yield return StartCoroutine(MoveMonster());
			}
			if (joker != null)
			{
				if (bossAttackInterval != 0 && !joker.GetComponent<jokerScript>().jokerLose)
				{
					// The boss attacks on every bossAttackInterval-th move used and charges its
					// power one move earlier. The attack is told whether the boss is currently
					// stunned.
					if ((totalMoves - moveCounter) % bossAttackInterval == 0)
					{
						if (jokerStunedMoveCount > 0)
						{
							yield return StartCoroutine(bossAttack(true));
						}
						else
						{
							yield return StartCoroutine(bossAttack(false));
						}
					}
					else if ((totalMoves - moveCounter + 1) % bossAttackInterval == 0 && joker != null)
					{
						joker.GetComponent<jokerScript>().jokerPowerGenerate();
					}
				}
				// A stun count of 1 advances to 2, and 2 resets to 0 and ends the stun, so the
				// stun lifts on the second counted move after it was set to 1.
				if (jokerStunedMoveCount == 1)
				{
					jokerStunedMoveCount++;
				}
				else if (jokerStunedMoveCount == 2)
				{
					jokerStunedMoveCount = 0;
					joker.GetComponent<jokerScript>().jokerStunned(false);
				}
			}
			if (posBugInterval != 0 || negBugInterval != 0)
			{
				if (!gameOver && !gameComplete)
				{
					// Both bug kinds move together with -1; positive bugs alone use 1 and negative
					// bugs alone use 0.
					if (posBugInterval != 0 && negBugInterval != 0)
					{
						yield return StartCoroutine(MoveBug(-1));
						MoveBugWings(-1);
					}
					else if (posBugInterval != 0)
					{
						yield return StartCoroutine(MoveBug(1));
						MoveBugWings(1);
					}
					else if (negBugInterval != 0)
					{
						yield return StartCoroutine(MoveBug(0));
						MoveBugWings(0);
					}
				}
			}
			if (spiderInterval != 0 && !gameOver && !gameComplete)
			{
				yield return StartCoroutine(MoveSpider());
				MoveSpiderWings();
			}
			// Row and column swipes run only when MovingMode is 0.
			if (MovingMode == 0)
			{
				if (swipeRowId.Count > 0)
				{
					List<int> Rowlist = new List<int>();
					List<int> Direction = new List<int>();
					List<int> RowToStartAirBlow = new List<int>();
					for (int i = 0; i < swipeRowInterval.Count; i++)
					{
						// Each swiping row counts down with its lamps. With an interval of 4: one
						// move used lights one lamp, two moves light two, three start the blink
						// and air effect, and four fire the swipe. A mod of 0 stops every running
						// airBlowRow, because StopCoroutine by name ends all coroutines started
						// under that name, and it removes the blink objects.
						int mod = (totalMoves - moveCounter) % swipeRowInterval[i];
						if (mod == 0)
						{
							StopCoroutine("airBlowRow");
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingRow" + swipeRowId[i]);
							for (int i1 = 1; i1 < 5; i1++)
							{
								if (lighting.FindChild("lightingAnim" + i1) != null)
								{
									UnityEngine.Object.Destroy(lighting.FindChild("lightingAnim" + i1).gameObject);
								}
							}
							Rowlist.Add(swipeRowId[i]);
							Direction.Add(swipeRowDirection[i]);
						}
						else if (swipeRowInterval[i] - mod == 1)
						{
							RowToStartAirBlow.Add(swipeRowId[i]);
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingRow" + swipeRowId[i]);
							lighting.FindChild("light1").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light2").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light3").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light4").GetComponent<tk2dSprite>().SetSprite("light-disable");
							StartCoroutine(lightBlinkAnim(lighting));
						}
						else if (swipeRowInterval[i] - mod == 2)
						{
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingRow" + swipeRowId[i]);
							lighting.FindChild("light1").GetComponent<tk2dSprite>().SetSprite("light-enable");
							lighting.FindChild("light2").GetComponent<tk2dSprite>().SetSprite("light-enable");
							lighting.FindChild("light3").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light4").GetComponent<tk2dSprite>().SetSprite("light-disable");
						}
						else if (swipeRowInterval[i] - mod == 3)
						{
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingRow" + swipeRowId[i]);
							lighting.FindChild("light1").GetComponent<tk2dSprite>().SetSprite("light-enable");
							lighting.FindChild("light2").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light3").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light4").GetComponent<tk2dSprite>().SetSprite("light-disable");
						}
						else if (swipeRowInterval[i] - mod == 3)
						{
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingRow" + swipeRowId[i]);
							lighting.FindChild("light1").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light2").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light3").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light4").GetComponent<tk2dSprite>().SetSprite("light-disable");
						}
					}
					// Starting the air effects after the loop means a StopCoroutine call inside
					// the loop cannot end one begun in this same call.
					foreach (int i in RowToStartAirBlow)
					{
						StartCoroutine("airBlowRow", i);
					}
					// All lamps are lit and the sound plays while SwipeRows runs; afterwards every
					// lamp is turned off.
					if (Rowlist.Count > 0)
					{
						StartCoroutine(PlayClip(lightingSound, 0f));
						foreach (int i in Rowlist)
						{
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingRow" + i);
							lighting.FindChild("light1").GetComponent<tk2dSprite>().SetSprite("light-enable");
							lighting.FindChild("light2").GetComponent<tk2dSprite>().SetSprite("light-enable");
							lighting.FindChild("light3").GetComponent<tk2dSprite>().SetSprite("light-enable");
							lighting.FindChild("light4").GetComponent<tk2dSprite>().SetSprite("light-enable");
						}
						yield return StartCoroutine(SwipeRows(Rowlist, Direction));
						foreach (int i in Rowlist)
						{
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingRow" + i);
							lighting.FindChild("light1").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light2").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light3").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light4").GetComponent<tk2dSprite>().SetSprite("light-disable");
						}
					}
				}
				// Columns follow the same countdown as rows, using the lightingCol objects,
				// airBlowCol and SwipeColomns.
				if (swipeColId.Count > 0)
				{
					List<int> Collist = new List<int>();
					List<int> Direction = new List<int>();
					List<int> ColToStartAirBlow = new List<int>();
					for (int i = 0; i < swipeColInterval.Count; i++)
					{
						int mod = (totalMoves - moveCounter) % swipeColInterval[i];
						if (mod == 0)
						{
							StopCoroutine("airBlowCol");
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingCol" + swipeColId[i]);
							for (int i1 = 1; i1 < 5; i1++)
							{
								if (lighting.FindChild("lightingAnim" + i1) != null)
								{
									UnityEngine.Object.Destroy(lighting.FindChild("lightingAnim" + i1).gameObject);
								}
							}
							Collist.Add(swipeColId[i]);
							Direction.Add(swipeColDirection[i]);
						}
						else if (swipeColInterval[i] - mod == 1)
						{
							ColToStartAirBlow.Add(swipeColId[i]);
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingCol" + swipeColId[i]);
							lighting.FindChild("light1").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light2").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light3").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light4").GetComponent<tk2dSprite>().SetSprite("light-disable");
							StartCoroutine(lightBlinkAnim(lighting));
						}
						else if (swipeColInterval[i] - mod == 2)
						{
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingCol" + swipeColId[i]);
							lighting.FindChild("light1").GetComponent<tk2dSprite>().SetSprite("light-enable");
							lighting.FindChild("light2").GetComponent<tk2dSprite>().SetSprite("light-enable");
							lighting.FindChild("light3").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light4").GetComponent<tk2dSprite>().SetSprite("light-disable");
						}
						else if (swipeColInterval[i] - mod == 3)
						{
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingCol" + swipeColId[i]);
							lighting.FindChild("light1").GetComponent<tk2dSprite>().SetSprite("light-enable");
							lighting.FindChild("light2").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light3").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light4").GetComponent<tk2dSprite>().SetSprite("light-disable");
						}
						else if (swipeColInterval[i] - mod == 3)
						{
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingCol" + swipeColId[i]);
							lighting.FindChild("light1").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light2").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light3").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light4").GetComponent<tk2dSprite>().SetSprite("light-disable");
						}
					}
					foreach (int i in ColToStartAirBlow)
					{
						StartCoroutine("airBlowCol", i);
					}
					if (Collist.Count > 0)
					{
						StartCoroutine(PlayClip(lightingSound, 0f));
						foreach (int i in Collist)
						{
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingCol" + i);
							lighting.FindChild("light1").GetComponent<tk2dSprite>().SetSprite("light-enable");
							lighting.FindChild("light2").GetComponent<tk2dSprite>().SetSprite("light-enable");
							lighting.FindChild("light3").GetComponent<tk2dSprite>().SetSprite("light-enable");
							lighting.FindChild("light4").GetComponent<tk2dSprite>().SetSprite("light-enable");
						}
						yield return StartCoroutine(SwipeColomns(Collist, Direction));
						foreach (int i in Collist)
						{
							Transform lighting = gameProcess.gameBoard.transform.FindChild("lightingCol" + i);
							lighting.FindChild("light1").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light2").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light3").GetComponent<tk2dSprite>().SetSprite("light-disable");
							lighting.FindChild("light4").GetComponent<tk2dSprite>().SetSprite("light-disable");
						}
					}
				}
			}
			// Each bug's damage is reset to "0", except for bugs in bugsNotToReset. Bugs that had
			// taken damage also play the bulb reset animation. bugsNotToReset is emptied
			// afterwards, so an exemption lasts one call.
			foreach (GameObject bug in bugContainer)
			{
				if (!bugsNotToReset.Contains(bug) && bug != null)
				{
					TextMesh health = bug.transform.FindChild("damage").GetComponent<TextMesh>();
					if (health.text != "0")
					{
						int type = int.Parse(bug.transform.FindChild("type").GetComponent<TextMesh>().text);
						StartCoroutine(resetBugBulb(type, bug));
					}
					health.text = "0";
				}
			}
			bugsNotToReset.Clear();
			if (helpBugStage == 5)
			{
				base.transform.gameObject.AddComponent<HelpVideoPosBug>();
			}
			else if (helpDevilStage == 3)
			{
				base.transform.gameObject.AddComponent<HelpVideoNegBug>();
			}
			// Once every topCounts entry is 0 and none is queued to fall, the three parallel lists
			// are cleared. Otherwise newCandyCounter is the number of the next move, and index i
			// is queued once when that number divides by topInterval[i]. For example, with 6 moves
			// used and an interval of 7, index i is queued.
			if (topCounts.Count > 0)
			{
				bool done = true;
				for (int i = 0; i < topCounts.Count; i++)
				{
					if (topCounts[i] != 0)
					{
						done = false;
						break;
					}
				}
				if (done && fromTopIdToFall.Count == 0)
				{
					topNo.Clear();
					topCounts.Clear();
					topInterval.Clear();
				}
				else
				{
					newCandyCounter = totalMoves - moveCounter + 1;
					for (int i = 0; i < topCounts.Count; i++)
					{
						if (newCandyCounter % topInterval[i] == 0 && !fromTopIdToFall.Contains(i))
						{
							fromTopIdToFall.Add(i);
						}
					}
				}
			}
		}
		// askedOnce lets the end sequence start only once; otherwise input, touch and hints are
		// turned back on.
		if (gameComplete && !askedOnce)
		{
			askedOnce = true;
			DisableGameInput();
			StopCoroutine("Timer");
			StartCoroutine(SugerCrush());
		}
		else
		{
			EnableGameInput();
			GameController.instance.EnableTouch();
			gameProcess.StartHint();
		}
		// Praise is skipped while a no-move or five-moves banner is still on screen. rand is drawn
		// at the start from 1 to 10. More than 7 matches always gives level 4; 6 or 7 matches give
		// 3 when rand exceeds 6 and 4 otherwise; 4 or 5 matches give 1 or 3 the same way.
		if (!base.transform.FindChild("noPossibleMove_en(Clone)") && !base.transform.FindChild("noPossibleMove(Clone)") && !base.transform.FindChild("fiveMoveTxt_en(Clone)") && !base.transform.FindChild("fiveMoveTxt(Clone)"))
		{
			if (matches > 7)
			{
				StartCoroutine(showSatisfaction(4));
			}
			else if (matches > 5)
			{
				if (rand > 6f)
				{
					StartCoroutine(showSatisfaction(3));
				}
				else
				{
					StartCoroutine(showSatisfaction(4));
				}
			}
			else if (matches > 3)
			{
				if (rand > 6f)
				{
					StartCoroutine(showSatisfaction(1));
				}
				else
				{
					StartCoroutine(showSatisfaction(3));
				}
			}
		}
		// matches is reset here so each move's praise counts only its own matches.
		matches = 0;
	}

	/// <summary>
	/// Plays the revive effect on a bug's body, found under Angle for type 1 and under Devil
	/// otherwise. After 0.8 seconds it switches bulb1 on and bulb2 off, and removes the effect 0.3
	/// seconds later.
	/// </summary>
	public IEnumerator resetBugBulb(int type, GameObject bug)
	{
		GameObject blink = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Particles/Prefabs/relife bug"));
		if (type == 1)
		{
			Transform bugBody = bug.transform.FindChild("Angle").FindChild("positive bug animation");
			blink.transform.parent = bugBody;
			blink.transform.localPosition = new Vector3(0f, -0.3f, -0.2f);
			yield return new WaitForSeconds(0.8f);
			bugBody.FindChild("bulb1").gameObject.SetActive(value: true);
			bugBody.FindChild("bulb2").gameObject.SetActive(value: false);
			yield return new WaitForSeconds(0.3f);
			UnityEngine.Object.Destroy(blink);
		}
		else
		{
			Transform bugBody = bug.transform.FindChild("Devil").FindChild("negative bug animation");
			blink.transform.parent = bugBody;
			blink.transform.localPosition = new Vector3(0f, -0.3f, -0.2f);
			yield return new WaitForSeconds(0.8f);
			bugBody.FindChild("bulb1").gameObject.SetActive(value: true);
			bugBody.FindChild("bulb2").gameObject.SetActive(value: false);
			yield return new WaitForSeconds(0.3f);
			UnityEngine.Object.Destroy(blink);
		}
	}

	/// <summary>
	/// Decrements without a lower bound; afterMove tests for zero or below.
	/// </summary>
	public void reduceMoveCounter()
	{
		moveCounter--;
	}

	/// <summary>
	/// Shows one less than moveCounter, never below 0: a moveCounter of 3 shows 2, and 0 shows 0.
	/// The optional punch calls resetTransforms on the counter when it finishes.
	/// </summary>
	public void updateMovesCountText(bool doHighLight = false)
	{
		int MoveCC = moveCounter - 1 >= 0 ? moveCounter - 1 : 0;
		gameProcess.moveortimeCounter.text = MoveCC.ToString();
		if (doHighLight)
		{
			iTween.PunchScale(gameProcess.moveortimeCounter.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 1f, "oncompletetarget", base.gameObject, "oncomplete", "resetTransforms", "oncompleteparams", gameProcess.moveortimeCounter.gameObject));
		}
	}

	/// <summary>
	/// Shows the given count, with negative values shown as 0.
	/// </summary>
	public void updateMovesCountText(int MovesCount, bool doHighLight = false)
	{
		MovesCount = ((MovesCount >= 0) ? MovesCount : 0);
		gameProcess.moveortimeCounter.text = MovesCount.ToString();
		if (doHighLight)
		{
			iTween.PunchScale(gameProcess.moveortimeCounter.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 1f, "oncompletetarget", base.gameObject, "oncomplete", "resetTransforms", "oncompleteparams", gameProcess.moveortimeCounter.gameObject));
		}
	}

	/// <summary>
	/// Picks a random block in the row with a type above 1 and shows a pooled air effect either
	/// 0.38 below it, turned 180 degrees, or 0.38 above it. It restarts itself by name after 1
	/// second, which lets afterMove stop the whole chain with StopCoroutine. It ends on its own
	/// when the row has no such block.
	/// </summary>
	private IEnumerator airBlowRow(int rowId)
	{
		BlockManager b = null;
		List<BlockManager> available = new List<BlockManager>();
		for (int i = 0; i < TotalColumnCount; i++)
		{
			if (_BlockList[rowId][i]._BlockType > 1)
			{
				available.Add(_BlockList[rowId][i]);
			}
		}
		if (available.Count > 0)
		{
			this.ShuffleGenericList(available);
			b = available[0];
		}
		if (b != null)
		{
			Transform matchine = ParticleSpawner.ParticlePool.Spawn("machine air");
			int rand = UnityEngine.Random.Range(0, 2);
			if (rand == 0)
			{
				matchine.transform.position = new Vector3(b._Block.position.x, b._Block.position.y - 0.38f, b._Block.position.z - 1.001f);
				matchine.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
			}
			else
			{
				matchine.transform.position = new Vector3(b._Block.position.x, b._Block.position.y + 0.38f, b._Block.position.z - 1.001f);
			}
			yield return new WaitForSeconds(1f);
			StartCoroutine("airBlowRow", rowId);
		}
	}

	/// <summary>
	/// Column version of airBlowRow: the effect sits 0.38 left or right of a random block and is
	/// turned 90 or -90 degrees.
	/// </summary>
	private IEnumerator airBlowCol(int colId)
	{
		BlockManager b = null;
		List<BlockManager> available = new List<BlockManager>();
		for (int i = 0; i < TotalRowCount; i++)
		{
			if (_BlockList[i][colId]._BlockType > 1)
			{
				available.Add(_BlockList[i][colId]);
			}
		}
		if (available.Count > 0)
		{
			this.ShuffleGenericList(available);
			b = available[0];
		}
		if (b != null)
		{
			Transform matchine = ParticleSpawner.ParticlePool.Spawn("machine air");
			int rand = UnityEngine.Random.Range(0, 2);
			if (rand == 0)
			{
				matchine.transform.position = new Vector3(b._Block.position.x - 0.38f, b._Block.position.y, b._Block.position.z - 1.001f);
				matchine.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
			}
			else
			{
				matchine.transform.position = new Vector3(b._Block.position.x + 0.38f, b._Block.position.y, b._Block.position.z - 1.001f);
				matchine.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
			}
			yield return new WaitForSeconds(1f);
			StartCoroutine("airBlowCol", colId);
		}
	}

	/// <summary>
	/// Places one blink object over each of the four lamps, 0.1 seconds apart and slightly in
	/// front. The names lightingAnim1 to lightingAnim4 are what afterMove looks up to destroy them
	/// before a swipe.
	/// </summary>
	private IEnumerator lightBlinkAnim(Transform lighting)
	{
		for (int i = 1; i < 5; i++)
		{
			GameObject lightingAnim = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/GamePlay/lightBlinkAnim"));
			lightingAnim.name = "lightingAnim" + i;
			Transform light = lighting.FindChild("light" + i);
			lightingAnim.transform.parent = light.parent;
			lightingAnim.transform.localEulerAngles = light.localEulerAngles;
			lightingAnim.transform.localPosition = new Vector3(light.localPosition.x, light.localPosition.y, light.localPosition.z - 0.001f);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Scans rows, then columns within each row, and returns true at the first candy whose tag
	/// parses to 1 through 4 or 27. The outer break stops the scan once one is found.
	/// </summary>
	private bool isPowerFound()
	{
		bool result = false;
		for (int j = 0; j < TotalRowCount; j++)
		{
			for (int k = 0; k < TotalColumnCount; k++)
			{
				BlockManager bm = _BlockList[j][k];
				if (bm._Candy != null)
				{
					int candyType = int.Parse(bm._Candy.tag);
					if (candyType == Mathf.Clamp(candyType, 1, 4) || candyType == 27)
					{
						result = true;
						break;
					}
				}
			}
			if (result)
			{
				break;
			}
		}
		return result;
	}
}
