/*
 * Builds a match-three board for the current level from an XML level description, all in one long
 * pass through ReadLevel. It first sends first-start analytics events, uses the stored retry count
 * to decide whether an alternate layout replaces the normal one, and loads the document from
 * persistent storage, Resources or a remote server depending on editor and user flags. Header
 * elements then fill game-wide state on ccms and on fields of this partial class: moves or time,
 * objectives, boss, orders, swipe, stick and surprise-power settings. The candy grid decides which
 * colours are in play and how they are weighted, a pool of spare candies is generated from those
 * weights, and the tile grid instantiates one Block prefab per cell and stores rows of
 * BlockManager objects in ccms._BlockList. The later passes read that finished list to place
 * rings, princess pieces, special candies, sticks, backgrounds, swipe lights, border lines and
 * corners, and then the board is positioned and shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.Globalization;
using UnityEngine;
public partial class GameProcess : MonoBehaviour
{
	/// <summary>
	/// Reads the level id from Constants.LevelNo, or from Constants.CurrentSpecialLevelNo in
	/// special mode, and parses it with int.Parse, so a non-numeric id throws before any object is
	/// created. Many of the lists it writes are appended to rather than replaced: candy1 to candy7,
	/// ColorComb, ColorCombProb, flipShapeX and many ccms lists. Whatever those lists hold on entry
	/// therefore stays part of the built level.
	/// </summary>
	void ReadLevel()
	{
		// Start-of-level analytics run only outside special mode, and only when the "newUser" pref
		// equals 1. If that pref was never stored it reads as -1 and the whole block is skipped.
		if (!s_episodeScreen.IsSpecialMode)
		{
			if (PlayerPrefs.GetInt("newUser", -1) == 1)
			{
				// Levels below 101 report through GameController's event logger, and levels 101
				// and above through its googleAnalytics logger. Both branches are guarded by the
				// same "loggedStartSP" + level pref, so each level's start is sent at most once
				// for the stored prefs.
				if (int.Parse(Constants.LevelNo) < 101)
				{
					// The flag is written before the event is sent, so replaying the same level,
					// or calling ReadLevel again for it, reads 1 and skips the logging.
					if (PlayerPrefs.GetInt("loggedStartSP" + Constants.LevelNo, 0) == 0)
					{
						PlayerPrefs.SetInt("loggedStartSP" + Constants.LevelNo, 1);
						
						int hh = int.Parse(Constants.LevelNo);
						// Level 1 and level 7 each send an extra tutorial-start event before the
						// per-level one. Level 7 sends SP_Tutorial_Start_2 and then
						// SP_Level_7_Start, while level 12 sends only SP_Level_12_Start.
						if (hh == 1)
							GameController.instance.LogFlurryEvent("SP_Tutorial_Start_1", string.Empty, string.Empty);
						
						if (hh == 7)
							GameController.instance.LogFlurryEvent("SP_Tutorial_Start_2", string.Empty, string.Empty);
						
						GameController.instance.LogFlurryEvent("SP_Level_" + Constants.LevelNo + "_Start", string.Empty, string.Empty);
					}
				}
				else
				{
					if(PlayerPrefs.GetInt("loggedStartSP" + Constants.LevelNo, 0) == 0)
					{
						PlayerPrefs.SetInt("loggedStartSP" + Constants.LevelNo, 1);
						// Above level 100 the fixed first argument Exit_Point_Event_Tracking is
						// used, with the level name as the second argument and a count of 1,
						// instead of one event name per level.
						GameController.instance.googleAnalytics.LogEvent("Exit_Point_Event_Tracking", "SP_Level_" + Constants.LevelNo + "_Start", string.Empty, 1);
					}
				}
				
				// Episodes are blocks of 15 levels, and a level where LevelNo % 15 == 1 opens one:
				// levels 1, 16, 31 and so on. For level 31, 31 / 15f is 2.07 and CeilToInt gives
				// episode 3. The episode start has its own pref, so it is also logged once.
				if(int.Parse(Constants.LevelNo) % 15 == 1)
				{
					int episodeNo = Mathf.CeilToInt(int.Parse(Constants.LevelNo) / 15f);
					if(PlayerPrefs.GetInt("loggedStartEpisodeSP" + episodeNo, 0 ) == 0)
					{
						PlayerPrefs.SetInt("loggedStartEpisodeSP" + episodeNo, 1);
						GameController.instance.LogFlurryEvent("SP_Episode_" + episodeNo + "_Start", string.Empty, string.Empty);
					}
				}
			}
		}
		// Decides whether the alternate layout, the level file with a "_1" suffix, replaces the
		// normal one. It is only considered when GameDataManager has a node for this level whose
		// score attribute is 0 and whose retry attribute is above 0. Both attributes must be
		// present and numeric, or int.Parse throws.
		bool loadalternateLevel = false;
		//Alternate levels parsing...
		XElement localLevelInfo1 = GameDataManager.instance.getlevelNode(int.Parse(Constants.LevelNo));
		int coun = 0;
		if (localLevelInfo1 != null)
		{
			if (int.Parse(localLevelInfo1.Attribute("score").Value) == 0)
			{
				// coun is the stored retry count. The episode rules below turn particular retry
				// counts into an alternate load, and any count they do not match keeps the normal
				// layout.
				coun = int.Parse(localLevelInfo1.Attribute("retry").Value);
				if (coun > 0)
				{
					// Uses the same 15-level episode numbering as the analytics block, but
					// computed with float.Parse under the current culture. Levels 16 to 30 give
					// episode 2.
					int epis = Mathf.CeilToInt(float.Parse(Constants.LevelNo) / 15f);
					
					if (epis == 1)
					{
						// Episode 1 is the only one with a plain period. Levels "8" and "14" swap
						// on every third retry (3, 6, 9 ...), and every other level on every
						// fourth (4, 8, 12 ...). The test compares strings, so the id must be
						// written exactly as 8 or 14.
						if (Constants.LevelNo == "8" || Constants.LevelNo == "14")
						{
							if (coun % 3 == 0)
							{
								//load alternate level
								loadalternateLevel = true;
							}
						}
						else
						{
							if (coun % 4 == 0)
							{
								//load alternate level
								loadalternateLevel = true;
							}
						}
					}	
					
					// From episode 2 on, each band of episodes has three fixed retry counts and
					// then a fixed period counted from the last of them. Episode 2 swaps at
					// retries 9, 16 and 21, then at 26, 31, 36 and so on, because (26 - 21) % 5 ==
					// 0.
					if (epis == 2)
					{
						if (coun == 9 || coun == 16 || coun == 21)
						{
							//load alternate level
							loadalternateLevel = true;
						} else if (coun > 21)
						{
							if ((coun - 21) %5 == 0)
							{
								//load alternate level
								loadalternateLevel = true;
							}
						}
					}
					
					// Episodes 3 to 8 swap at retries 12, 22 and 29, then every 7 after 29: 36,
					// 43, 50 and so on. Retries 30 to 35 keep the normal layout.
					if (epis == 3 || epis == 4 || epis == 5 || epis == 6 || epis == 7 || epis== 8)
					{
						if (coun == 12 || coun == 22 || coun == 29)
						{
							//load alternate level
							loadalternateLevel = true;
						} else if (coun > 29)
						{
							if ((coun - 29) %7 == 0)
							{
								//load alternate level
								loadalternateLevel = true;
							}
						}
					}
					
					// Episodes 9 to 12 swap at retries 14, 25 and 34, then every 9 after 34: 43,
					// 52 and so on.
					if (epis == 9 || epis == 10 || epis == 11 || epis == 12)
					{
						if (coun == 14 || coun == 25 || coun == 34)
						{
							//load alternate level
							loadalternateLevel = true;
						} else if (coun > 34)
						{
							if ((coun - 34) %9 == 0)
							{
								//load alternate level
								loadalternateLevel = true;
							}
						}
					}
					
					// Episodes 13 to 18 swap at retries 16, 30 and 42, then every 12 after 42: 54,
					// 66 and so on.
					if (epis == 13 || epis == 14 || epis == 15 || epis == 16 || epis == 17 || epis == 18)
					{
						if (coun == 16 || coun == 30 || coun == 42)
						{
							//load alternate level
							loadalternateLevel = true;
						} else if (coun > 42)
						{
							if ((coun - 42)%12 == 0)
							{
								//load alternate level
								loadalternateLevel = true;
							}
						}
					}
					
					// Episodes 19 to 24 swap at retries 19, 33 and 44, then every 11 after 44: 55,
					// 66 and so on.
					if (epis == 19 || epis == 20 || epis == 21 || epis == 22 || epis == 23 || epis == 24)
					{
						if (coun == 19 || coun == 33 || coun == 44)
						{
							//load alternate level
							loadalternateLevel = true;
						} else if (coun > 44)
						{
							if ((coun - 44)%11 == 0)
							{
								//load alternate level
								loadalternateLevel = true;
							}
						}
					}
					
					// Episode 25 and every later episode share the last band: retries 21, 38 and
					// 51, then every 13 after 51, giving 64, 77 and so on. The bands are separate
					// if statements, but any episode number falls into exactly one of them.
					if (epis >= 25)
					{
						if (coun == 21 || coun == 38 || coun == 51)
						{
							//load alternate level
							loadalternateLevel = true;
						} else if (coun > 51)
						{
							if ((coun - 51)%13 == 0)
							{
								//load alternate level
								loadalternateLevel = true;
							}
						}
					}
				}
			}
		}
		
		// Special mode never loads an alternate layout, whatever the retry rules decided. Those
		// rules read Constants.LevelNo, not the special level id that is used for loading.
		if(s_episodeScreen.IsSpecialMode == true){
			loadalternateLevel = false;
		}
		// The file name is "Level-" + id, then "_SP" in special mode, then "_1" for the alternate
		// layout. Normal level 12 in its alternate form becomes Level-12_1, and special level 3
		// becomes Level-3_SP.
		string levelToParse = Constants.LevelNo;
		string spMode = string.Empty;
		if(s_episodeScreen.IsSpecialMode == true){
			spMode = "_SP";
			levelToParse = Constants.CurrentSpecialLevelNo;
		}else{
			// ServerDataManager's level timer is started only for normal levels, with the numeric
			// level id. Special levels skip it.
			ServerDataManager.instance.StartLevelTimer(int.Parse(levelToParse));
		}
		// Each source branch below assigns xDoc, so this empty document is always replaced before
		// anything reads it.
		XDocument xDoc = new XDocument();
		
		// Source selection: with GameEditor.localPath and withCreator, the XML comes from files in
		// Application.persistentDataPath; with localPath alone, from text assets under
		// Resources/Xmls/Levels. Otherwise Constants.currentUser decides: "Res" uses Resources,
		// and any other value loads from a per-user folder on a remote server.
		if ((GameEditor.localPath))
		{
			if(GameEditor.withCreator == true)
			{
				// The persistent-data path has no existence check and no fallback, so a missing
				// "_1" file makes XDocument.Load throw instead of falling back to the normal
				// layout.
				if (loadalternateLevel)
				{
					xDoc = XDocument.Load((Application.persistentDataPath + "/Level-" + levelToParse +spMode+ "_1" + ".xml").ToString());
				} else
				{
					xDoc = XDocument.Load((Application.persistentDataPath + "/Level-" + levelToParse +spMode+ ".xml").ToString());
				}
			}
			else
			{
				if (loadalternateLevel)
				{
					// In the Resources branches a missing "_1" asset is not an error. The normal
					// asset is parsed instead and loadalternateLevel is cleared, so the alternate
					// flag and its event further down are not set. The normal asset must exist, or
					// ToString on null throws.
					if (Resources.Load ("Xmls/Levels/Level-" + levelToParse +spMode+ "_1") != null)
					{
						// The XML text comes from ToString on the loaded asset, which for a Unity
						// TextAsset returns its text. The asset is loaded a second time here,
						// after the null check.
						xDoc = XDocument.Parse((Resources.Load ("Xmls/Levels/Level-" + levelToParse +spMode+ "_1")).ToString());
					} else
					{
						loadalternateLevel = false;
						xDoc = XDocument.Parse((Resources.Load ("Xmls/Levels/Level-" + levelToParse +spMode)).ToString());
					}
				}
				else
				{
					xDoc = XDocument.Parse((Resources.Load ("Xmls/Levels/Level-" + levelToParse +spMode)).ToString());
				}
			}
		}
		else
		{
			if (Constants.currentUser.Equals("Res"))
			{
				// Follows the same rule as the editor Resources branch: use the alternate asset
				// when it exists, otherwise fall back to the normal asset and clear the alternate
				// flag.
				if (loadalternateLevel)
				{
					if (Resources.Load ("Xmls/Levels/Level-" + levelToParse +spMode+ "_1") != null)
					{
						xDoc = XDocument.Parse((Resources.Load ("Xmls/Levels/Level-" + levelToParse +spMode+ "_1")).ToString());
					} else
					{
						loadalternateLevel = false;
						xDoc = XDocument.Parse((Resources.Load ("Xmls/Levels/Level-" + levelToParse +spMode)).ToString());
					}
				}
				else
				{
					xDoc = XDocument.Parse((Resources.Load("Xmls/Levels/Level-" + levelToParse +spMode)).ToString());
				}
			}
			else
			{
				if(loadalternateLevel)
				{
					// The remote branch builds a URL from the user's folder and the same file
					// name, and XDocument.Load fetches it synchronously. There is no fallback, so
					// a missing alternate file on the server throws.
					xDoc = XDocument.Load(("http://203.0.113.10/and-apk/Unity/Match3Levels/" + "creatorsTestingLevels/" + Constants.currentUser + "/Levels/" + "Level-" + levelToParse +spMode+ "_1" + ".xml").ToString());
				}
				else
				{
					xDoc = XDocument.Load(("http://203.0.113.10/and-apk/Unity/Match3Levels/" + "creatorsTestingLevels/" + Constants.currentUser + "/Levels/" + "Level-" + levelToParse +spMode+ ".xml").ToString());
				}
			}
		}
		// loadalternateLevel is still true here only when an alternate file was actually loaded.
		// ccms is told the alternate layout is in use, and the level id is sent with the event.
		if(loadalternateLevel == true){
			ccms.alternateLevelLoaded = true;
			GameController.instance.LogFlurryEvent("Alternate_Levels", "1_Alternate_Levels_Loaded", levelToParse);
		}
		
		// Each query is lazy, so every Count, ElementAt or foreach on it walks xDoc again. Each
		// BlockTag element holds one board row of tile codes, CandyTag elements are read as the
		// same grid of candy codes, and sCandy elements hold lists of static candy codes.
		IEnumerable<XElement> TileList =
			from TileT in xDoc.Descendants("BlockTag")
				select TileT;
		
		
		IEnumerable<XElement> CandyList =
			from CandyT in xDoc.Descendants("CandyTag")
				select CandyT;
		
		
		IEnumerable<XElement> StaticCandyList =
			from CandyT in xDoc.Descendants("sCandy")
				select CandyT;
		
		// Board size comes only from the tile rows. The number of BlockTag elements is the row
		// count, and the number of comma-separated codes in the first one is the column count. A
		// first row of "0,1,1,1,1,1,1,1,0" gives 9 columns; an empty BlockTag list makes
		// ElementAt(0) throw.
		ccms.TotalRowCount = TileList.Count ();
		ccms.TotalColumnCount = TileList.ElementAt (0).Value.ToString ().Split (new char[]{ ',' }).Length;
		// NoOfColors sets how many colours the random colour top-up aims for. Star holds
		// comma-separated integers, and at least the first three are used as thresholds further
		// down.
		TotalColors = int.Parse (xDoc.Root.Element ("NoOfColors").Value);
		ccms.starTarget = ((xDoc.Root.Element("Star").Value.Split(new char[] { ',' })).Select(s => int.Parse(s)).ToArray());
		// Only Mode "Moves", matched exactly and case-sensitively, reads a move budget. Any other
		// text is treated as a timed level and reads TotalTime in seconds.
		ccms.mode = xDoc.Root.Element ("Mode").Value;
		if (ccms.mode.Equals ("Moves"))
		{
			ccms.moveCounter = ccms.totalMoves = int.Parse (xDoc.Root.Element ("NoOfMoves").Value);
			// The move budget adds the isExtraMovesClaimed pref, which reads 3 if it was never
			// stored. The pref is then set to 0 and sent to WebCallBack. On a first-ever level
			// with NoOfMoves 20 the player starts with 23 moves; on the next load the pref reads
			// 0, giving 20.
			ccms.moveCounter = ccms.totalMoves = ccms.totalMoves + PlayerPrefs.GetInt("isExtraMovesClaimed", 3);
			PlayerPrefs.SetInt("isExtraMovesClaimed", 0);
			WebCallBack.instance.Set_StoreData ("isExtraMovesClaimed", PlayerPrefs.GetInt ("isExtraMovesClaimed").ToString ());
			ccms.updateMovesCountText (ccms.moveCounter, false);
		} else
		{
			ccms.timeCounter = int.Parse(xDoc.Root.Element ("TotalTime").Value);
			ccms.updateMovesCountText(ccms.timeCounter, false);
			// Timed levels change the CounterType text under moveortimeCounter to "Seconds". Moves
			// levels leave that label as the scene set it.
			moveortimeCounter.transform.FindChild ("CounterType").GetComponent<TextMesh> ().text = "Seconds";
		}
		// Objectives is a list of booleans parsed with bool.Parse, so each entry must be "true" or
		// "false" in any letter case. Indexes 0, 1 and 2 are read without a length check and must
		// exist; 3 to 6 are guarded. Here index 0 reads TargetScore, 1 shows the jelly total, 2
		// reads Orders, 3 shows the stone total, 4 builds princess pieces, 5 reads Ingredient and
		// 6 turns on boss mode.
		ccms.objectives = (xDoc.Root.Element ("Objectives").Value.Split (new char[]{ ',' })).Select (s => bool.Parse (s)).ToArray ();
		
		bool bossMode = false;
		
		// Boss mode needs at least seven objective entries with index 6 true. It then switches off
		// objectives 0, 1, 2, 3 and 5, leaving entries 4 and 6 as they were read.
		if (ccms.objectives.Length > 6)
		{
			if (ccms.objectives[6] == true)
			{
				bossMode = true;
				ccms.objectives[0] = false;
				ccms.objectives[1] = false;
				ccms.objectives[2] = false;
				if (ccms.objectives.Length > 3)
				{
					ccms.objectives[3] = false;
				}
				if (ccms.objectives.Length > 5)
				{
					ccms.objectives[5] = false;
				}
				// bossAttackInterval and bossHealth are required in boss levels. The health value
				// starts bossHealthCounter, TotalbossHealth and bossHealthCounterForBar at the
				// same number.
				ccms.bossAttackInterval = int.Parse(xDoc.Root.Element("bossAttackInterval").Value);
				ccms.bossHealthCounter = ccms.TotalbossHealth = ccms.bossHealthCounterForBar = int.Parse (xDoc.Root.Element ("bossHealth").Value);
				
				// bossSurprise and bossSurpriseProb are parallel comma lists, and when
				// bossSurprise is present the probability element must be present too. Its floats
				// are parsed with the invariant culture, so "12.5" reads the same whatever the
				// device locale.
				XElement bossSurprise = xDoc.Root.Element ("bossSurprise");
				if (bossSurprise != null)
				{
					XElement bossSurpriseProb = xDoc.Root.Element ("bossSurpriseProb");
					
					ccms.bossSurprise = ((bossSurprise.Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
					ccms.bossSurpriseProb = ((bossSurpriseProb.Value.Split (new char[]{ ',' })).Select (s => float.Parse (s, CultureInfo.InvariantCulture)).ToArray ()).ToList<float> ();
					
					// Probabilities are percentages, and an entry of -1 means an equal share of
					// whatever is left of 100. For "30,-1,-1", missedProb becomes 70 and
					// missedCount 2, so the list becomes 30, 35, 35. If no entry is -1, the list
					// is kept as written even when it does not sum to 100.
					float missedProb = 100f;
					int missedCount = 0;
					foreach (float prob in ccms.bossSurpriseProb)
					{
						if(prob == -1f)
						{
							missedCount += 1;
						}
						else
						{
							missedProb = missedProb - prob;
						}
					}
					
					if(missedCount > 0)
					{
						float eachShareProb = missedProb / missedCount;
						for(int ccc = 0; ccc < ccms.bossSurpriseProb.Count; ccc ++)
						{
							if(ccms.bossSurpriseProb[ccc] == -1f)
							{
								ccms.bossSurpriseProb[ccc] = eachShareProb;
							}
						}
					}
					
					// frogMoveCount and the per-colour lock counts are stored as raw strings. They
					// are read only when bossSurprise is present, and a missing element leaves its
					// field at its previous value.
					XElement frogMoveCount = xDoc.Root.Element ("frogMoveCount");
					if (frogMoveCount != null)
					{
						ccms.frogMoveCount = frogMoveCount.Value;
					}
					
					XElement normalLockCount = xDoc.Root.Element ("normalLockCountFromBoss");
					if (normalLockCount != null)
					{
						ccms.normalLockCountFromBoss = normalLockCount.Value;
					}
					XElement blueLockCount = xDoc.Root.Element ("blueLockCountFromBoss");
					if (blueLockCount != null)
					{
						ccms.blueLockCountFromBoss = blueLockCount.Value;
					}
					XElement orangeLockCount = xDoc.Root.Element ("orangeLockCountFromBoss");
					if (orangeLockCount != null)
					{
						ccms.orangeLockCountFromBoss = orangeLockCount.Value;
					}
					XElement purpleLockCount = xDoc.Root.Element ("purpleLockCountFromBoss");
					if (purpleLockCount != null)
					{
						ccms.purpleLockCountFromBoss = purpleLockCount.Value;
					}
					XElement yellowLockCount = xDoc.Root.Element ("yellowLockCountFromBoss");
					if (yellowLockCount != null)
					{
						ccms.yellowLockCountFromBoss = yellowLockCount.Value;
					}
					XElement greenLockCount = xDoc.Root.Element ("greenLockCountFromBoss");
					if (greenLockCount != null)
					{
						ccms.greenLockCountFromBoss = greenLockCount.Value;
					}
					XElement redLockCount = xDoc.Root.Element ("redLockCountFromBoss");
					if (redLockCount != null)
					{
						ccms.redLockCountFromBoss = redLockCount.Value;
					}
					XElement pinkLockCount = xDoc.Root.Element ("pinkLockCountFromBoss");
					if (pinkLockCount != null)
					{
						ccms.pinkLockCountFromBoss = pinkLockCount.Value;
					}
					
				}
				
				// ColorForBossHit entries are appended to ccms.ColorForBossHit, not assigned, and
				// later fill the boss objective slots, one colour per slot.
				XElement ColorForBossHit = xDoc.Root.Element ("ColorForBossHit");
				if (ColorForBossHit != null)
				{
					string[] ColorForBossHitArray = ColorForBossHit.Value.Split (new char[]{ ',' });
					for (int i = 0; i < ColorForBossHitArray.Length; i++)
					{
						ccms.ColorForBossHit.Add (int.Parse (ColorForBossHitArray [i]));
					}
				}
				
				
			}
		}
		
		
		// Outside boss mode, power1 is hidden and power3 is moved to power1's position. In boss
		// mode power3 is shown, power9 is hidden and power1 is left as it is.
		if (bossMode == false)
		{
			power1.SetActive (false);
			power3.SetActive (true);
			power3.transform.position = power1.transform.position;
		} else
		{
			power3.SetActive (true);
			power9.SetActive (false);
		}
		
		// TargetScore is required only when objective 0 is true, and boss mode has already turned
		// that objective off.
		if (ccms.objectives [0]) {
			ccms.targetScore = int.Parse (xDoc.Root.Element ("TargetScore").Value);
		}
		
		
		// The nested if statements without braces mean Ingredient is read only when objectives has
		// at least six entries and index 5 is true.
		if (ccms.objectives.Length > 5)
		if (ccms.objectives[5]) {
			ccms.totalIng = int.Parse (xDoc.Root.Element ("Ingredient").Value);
		}
		
		if (ccms.objectives [2]) {
			// Orders/No and Orders/Counts are parallel integer lists, one order per position.
			// Orders/Prob is optional; its floats are matched to orders by index when colour
			// weights are built, and orders past its end get weight -1.
			ccms.orderNo = ((xDoc.Root.Element("Orders").Element("No").Value.Split(new char[] { ',' })).Select(s => int.Parse(s)).ToArray()).ToList<int>();
			ccms.orderCounts = ((xDoc.Root.Element("Orders").Element("Counts").Value.Split(new char[] { ',' })).Select(s => int.Parse(s)).ToArray()).ToList<int>();
			XElement orderProbElement = xDoc.Root.Element ("Orders").Element ("Prob");
			if (orderProbElement != null) {
				orderProb = ((orderProbElement.Value.Split (new char[]{ ',' })).Select (s => float.Parse (s, CultureInfo.InvariantCulture)).ToArray ()).ToList<float> ();
			}
		}
		
		// Ring data is four optional parallel lists. RingBlockX is the top row, RingBlockY the
		// left column, RingSizeRow the height (or a custom-shape code of 100 or above) and
		// RingSizeCol the width. A missing element leaves that field's current list in place.
		if (xDoc.Root.Element ("RingBlockX") != null) {
			ringggX = ((xDoc.Root.Element ("RingBlockX").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
		}
		
		if (xDoc.Root.Element ("RingBlockY") != null) {
			ringggY = ((xDoc.Root.Element ("RingBlockY").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
		}
		
		if (xDoc.Root.Element ("RingSizeRow") != null) {
			ringggShapeIds = ((xDoc.Root.Element ("RingSizeRow").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
		}
		
		if (xDoc.Root.Element ("RingSizeCol") != null) {
			ringggCol = ((xDoc.Root.Element ("RingSizeCol").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
		}
		
		// When objective 4 is on, the four princess lists plus FillPrincess and DoubleLayer are
		// required. The lists use the same row, column, height and width layout as the ring lists.
		if (ccms.objectives.Length > 4)
		if (ccms.objectives [4]) {
			princessX = ((xDoc.Root.Element ("PrincessBlockX").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
			princessY = ((xDoc.Root.Element ("PrincessBlockY").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
			
			princessShapeIds = ((xDoc.Root.Element ("PrincessSizeRow").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
			princessCol = ((xDoc.Root.Element ("PrincessSizeCol").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
			
			
			// PrincessFlip is optional; without it flipShapeX gets one false per princess entry.
			// Entries are appended, so flipShapeX must start empty for its indexes to line up with
			// princessX.
			XElement princessFlipShapelement = xDoc.Root.Element ("PrincessFlip");
			if (princessFlipShapelement != null) {
				flipShapeX = ((xDoc.Root.Element ("PrincessFlip").Value.Split (new char[]{ ',' })).Select (s => bool.Parse (s)).ToArray ()).ToList<bool> ();
			} else {
				for (int ii = 0; ii<princessX.Count; ii++) {
					flipShapeX.Add (false);
				}
			}
			
			// DoubleLayer picks the tile code that princess cells are forced to in the block loop:
			// 29 when true, 35 when false.
			ccms.fillPrincess = bool.Parse (xDoc.Root.Element ("FillPrincess").Value);
			doubleLayerPrincess = bool.Parse (xDoc.Root.Element ("DoubleLayer").Value);
			
			XElement isPrincessObj = xDoc.Root.Element ("IsPrincessObj");
			if (isPrincessObj != null)
			{
				isPrincessObjective = bool.Parse (isPrincessObj.Value);
			}
			
			// Boss mode keeps the princess pieces on the board but turns isPrincessObjective off,
			// so no princess slot is shown and objective 4 is cleared further down.
			if (bossMode == true)
			{
				isPrincessObjective = false;
			}
		}

		// Princess positions and sizes are read again outside the objective check, so they load
		// even when objective 4 is false; when both reads run, the second reparses the same
		// elements. Without objective 4 the per-piece cell lists are created but never filled, so
		// no piece gets an object.
		if (xDoc.Root.Element ("PrincessBlockX") != null) {
			princessX = ((xDoc.Root.Element ("PrincessBlockX").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
		}
		
		if (xDoc.Root.Element ("PrincessBlockY") != null) {
			princessY = ((xDoc.Root.Element ("PrincessBlockY").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
		}
		
		if (xDoc.Root.Element ("PrincessSizeRow") != null) {
			princessShapeIds = ((xDoc.Root.Element ("PrincessSizeRow").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
			
		}
		
		if (xDoc.Root.Element ("PrincessSizeCol") != null) {
			princessCol = ((xDoc.Root.Element ("PrincessSizeCol").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
		}
		
		// FromTop needs No, Counts and Interval as parallel integer lists. When its Counter child
		// exists, each topNo value from 12 to 25 is copied into topCounterId in list order, and
		// Counter's values go to topCounter.
		var topmovingCandies = xDoc.Root.Element("FromTop");
		if(topmovingCandies != null)
		{
			ccms.topNo = ((xDoc.Root.Element("FromTop").Element("No").Value.Split(new char[] { ',' })).Select(s => int.Parse(s)).ToArray()).ToList<int>();
			ccms.topCounts = ((xDoc.Root.Element("FromTop").Element("Counts").Value.Split(new char[] { ',' })).Select(s => int.Parse(s)).ToArray()).ToList<int>();
			ccms.topInterval = ((xDoc.Root.Element("FromTop").Element("Interval").Value.Split(new char[] { ',' })).Select(s => int.Parse(s)).ToArray()).ToList<int>();
			
			XElement fromTopCounter = xDoc.Root.Element("FromTop").Element("Counter");
			if(fromTopCounter != null)
			{
				foreach(var tpCocobom in ccms.topNo)
				{
					if(tpCocobom >= 12 && tpCocobom < 26)
					{
						ccms.topCounterId.Add(tpCocobom);
					}
				}
				
				ccms.topCounter = ((fromTopCounter.Value.Split(new char[] { ',' })).Select(s => int.Parse(s)).ToArray()).ToList<int>();
			}
			
		}
		
		// SwipeRow and SwipeCol each give a list of ids, plus one direction and one interval per
		// id, as parallel lists. In the lighting pass near the end, direction 0 is drawn
		// differently from any other value.
		if (xDoc.Root.Element ("SwipeRow") != null) {
			ccms.swipeRowId = ((xDoc.Root.Element ("SwipeRow").Element ("RowId").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
			ccms.swipeRowDirection = ((xDoc.Root.Element ("SwipeRow").Element ("Direction").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
			
			ccms.swipeRowInterval = ((xDoc.Root.Element ("SwipeRow").Element ("Interval").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
		}
		
		if (xDoc.Root.Element ("SwipeCol") != null) {
			ccms.swipeColId = ((xDoc.Root.Element ("SwipeCol").Element ("ColId").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
			ccms.swipeColDirection = ((xDoc.Root.Element ("SwipeCol").Element ("Direction").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
			
			ccms.swipeColInterval = ((xDoc.Root.Element ("SwipeCol").Element ("Interval").Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
		}
		// SwipeMode, RocketDir and the three move-interval elements are optional, and their ccms
		// fields are untouched when an element is missing. RockCounter is different: rockInterval
		// is reset to 0 when it is absent.
		XElement swipeMode = xDoc.Root.Element ("SwipeMode");
		if (swipeMode != null) {
			ccms.MovingMode = int.Parse (swipeMode.Value);
		}
		
		XElement RocketDirList = xDoc.Root.Element ("RocketDir");
		if (RocketDirList != null) {
			ccms.RocketDirList = ((RocketDirList.Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
		}
		
		
		XElement posBugMoveCount = xDoc.Root.Element ("posBugMove");
		if (posBugMoveCount != null) {
			ccms.posBugInterval = int.Parse (posBugMoveCount.Value);
		}
		XElement negBugMoveCount = xDoc.Root.Element ("negBugMove");
		if (negBugMoveCount != null) {
			ccms.negBugInterval = int.Parse (negBugMoveCount.Value);
		}
		XElement spiderBugMoveCount = xDoc.Root.Element ("spiderBugMove");
		if (spiderBugMoveCount != null) {
			ccms.spiderInterval = int.Parse (spiderBugMoveCount.Value);
		}
		
		XElement rockInterval = xDoc.Root.Element ("RockCounter");
		if (rockInterval != null) {
			ccms.rockInterval = int.Parse (rockInterval.Value);
		} else {
			ccms.rockInterval = 0;
		}
		
		// TimeAddValue and MoveAddValue are kept as strings, unparsed.
		XElement extraTime = xDoc.Root.Element ("TimeAddValue");
		if (extraTime != null) {
			ccms.extraTime = extraTime.Value;
		}
		
		XElement extraMove = xDoc.Root.Element ("MoveAddValue");
		if (extraMove != null) {
			ccms.extraMove = extraMove.Value;
		}
		
		
		
		// -Creator's Custom Star Target
		ccms.starTarget[0] = ccms.starTarget[0] == 0 ? 10000 : ccms.starTarget[0];
		// Each of the first three Star thresholds that is 0 is replaced by its default: 10000,
		// 30000 and 50000 in order. A level with Star "0,25000,0" ends with 10000, 25000, 50000.
		// Star must have at least three entries, or the indexing throws.
		ccms.starTarget[1] = ccms.starTarget[1] == 0 ? 30000 : ccms.starTarget[1];
		ccms.starTarget[2] = ccms.starTarget[2] == 0 ? 50000 : ccms.starTarget[2];
		
		// CalculatedFirstPoint gets the column and row counts before any block is placed. The
		// block loop then places its first block at ObjectMovePosition_X and ObjectMovePosition_Y
		// and steps by ccms.ObjectBaseScale.
		CalculatedFirstPoint (ccms.TotalColumnCount, ccms.TotalRowCount);
		
		GameObject candyPrefab = null, BlockPrefab = null;
		
		tk2dSprite shapeSprite1 = null, shapeSprite2 = null;
		// collcount is the row index while scanning candy rows, and rowcount a running cell
		// counter used to index RandomCandySeed. rectCount, rowCount, colCount and simpleCount
		// tally the candy codes whose per-item counters are read from the header below.
		int collcount = 0, rowcount = 0, rectCount = 0, simpleCount = 0, rowCount = 0, colCount = 0;
		Vector3 candyScale = new Vector3 (1f, 1f, 1f);
		Vector3 candyRotation = new Vector3 (-3.8f, -5.4f, 0f);
		// First candy pass: each coloured candy code is recorded as a flat cell index, row *
		// columns + column, in the list for its colour. With 9 columns, the code at row 2, column
		// 4 gives 9 * 2 + (4 + 1) - 1 = 22. Codes not listed are skipped but still advance the
		// column.
		foreach (XElement t1 in CandyList) {
			string[] candycelllist = t1.Value.Split (new char[]{ ',' });
			int itemtrav = 0;
			
			foreach (string t in candycelllist) {
				// Codes 1 to 7, 42 to 48, 76 to 82 and 83 to 89 map one-to-one to colours 1 to 7.
				// Codes 55 to 75 map in groups of three: 55 to 57 to colour 1, 58 to 60 to colour
				// 2, and so on. Code 19 goes to sameCandy instead.
				switch (int.Parse (t.ToString ())) {
				case 1:
				case 42:
				case 55:
				case 56:
				case 57:
				case 76:
				case 83:
					candy1.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					break;
				case 2:
				case 43:
				case 58:
				case 59:
				case 60:
				case 77:
				case 84:
					candy2.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					break;
				case 3:
				case 44:
				case 61:
				case 62:
				case 63:
				case 78:
				case 85:
					candy3.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					break;
				case 4:
				case 45:
				case 64:
				case 65:
				case 66:
				case 79:
				case 86:
					candy4.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					break;
				case 5:
				case 46:
				case 67:
				case 68:
				case 69:
				case 80:
				case 87:
					candy5.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					break;
				case 6:
				case 47:
				case 70:
				case 71:
				case 72:
				case 81:
				case 88:
					candy6.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					break;
				case 7:
				case 48:
				case 73:
				case 74:
				case 75:
				case 82:
				case 89:
					candy7.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					break;
				case 19:
					sameCandy.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					break;
					
					
				// Codes 21 to 27 also count toward rowCount, which sizes the ColorBlast counter
				// list. Codes 28 to 34 count toward colCount for MultiMatch, and 35 to 41 toward
				// rectCount for LockCounter.
				case 21:
					candy1.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rowCount++;
					break;
				case 22:
					candy2.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rowCount++;
					break;
				case 23:
					candy3.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rowCount++;
					break;
				case 24:
					candy4.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rowCount++;
					break;
				case 25:
					candy5.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rowCount++;
					break;
				case 26:
					candy6.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rowCount++;
					break;
				case 27:
					candy7.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rowCount++;
					break;
					
					
				case 28:
					candy1.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					colCount++;
					break;
				case 29:
					candy2.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					colCount++;
					break;
				case 30:
					candy3.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					colCount++;
					break;
				case 31:
					candy4.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					colCount++;
					break;
				case 32:
					candy5.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					colCount++;
					break;
				case 33:
					candy6.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					colCount++;
					break;
				case 34:
					candy7.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					colCount++;
					break;
					
					
				case 35:
					candy1.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rectCount++;
					break;
				case 36:
					candy2.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rectCount++;
					break;
				case 37:
					candy3.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rectCount++;
					break;
				case 38:
					candy4.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rectCount++;
					break;
				case 39:
					candy5.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rectCount++;
					break;
				case 40:
					candy6.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rectCount++;
					break;
				case 41:
					candy7.Add ((ccms.TotalColumnCount * collcount) + (itemtrav + 1) - 1);
					rectCount++;
					break;
					
				// Codes 93 and 94 add no colour. They only count toward simpleCount, which sizes
				// the DartCounter list.
				case 93:
				case 94:	////---------------COUNT OUT OF LOOP ( DART )
					simpleCount ++;
					break;
				}
				itemtrav++;
			}
			collcount++;
		}
		
		// LockCounter gives one value per code 35 to 41 candy in reading order, padded with 1 when
		// it runs short and cut off when it is longer. With three such candies and LockCounter
		// "2", LockCountList gains 2, 1, 1. Without the element nothing is added.
		XElement lockCount = xDoc.Root.Element ("LockCounter");
		if (lockCount != null) {
			string[] lockCounArray = lockCount.Value.Split (new char[]{ ',' });
			for (int ll=0; ll<rectCount; ll++) {
				if (lockCounArray.Length > ll) {
					ccms.LockCountList.Add (int.Parse (lockCounArray [ll]));
				} else {
					ccms.LockCountList.Add (1);
				}
			}
		}
		
		//dart
		XElement dartCount = xDoc.Root.Element ("DartCounter");
		// Darts use the same scheme: one entry per code 93 or 94 candy, defaulting to 3.
		if (dartCount != null) {
			string[] dartCountArray = dartCount.Value.Split (new char[]{ ',' });
			for (int ll=0; ll<simpleCount; ll++) {
				if (dartCountArray.Length > ll) {
					ccms.DartCountList.Add (int.Parse (dartCountArray [ll]));
				} else {
					ccms.DartCountList.Add (3);
				}
			}
		}
		
		
		// ColorBlast gives one entry per code 21 to 27 candy, defaulting to 5.
		XElement CBlastCounter = xDoc.Root.Element ("ColorBlast");
		if (CBlastCounter != null) {
			string[] CBlastCounterArray = CBlastCounter.Value.Split (new char[]{ ',' });
			for (int ll=0; ll<rowCount; ll++) {
				if (CBlastCounterArray.Length > ll) {
					ccms.ColorBlastCountList.Add (int.Parse (CBlastCounterArray [ll]));
				} else {
					ccms.ColorBlastCountList.Add (5);
				}
			}
		}
		
		// MultiMatch gives one entry per code 28 to 34 candy, defaulting to 5, stored in
		// surprisePowerCountList.
		XElement MultiMatchCounter = xDoc.Root.Element ("MultiMatch");
		if (MultiMatchCounter != null) {
			string[] MultiMatchCounterArray = MultiMatchCounter.Value.Split (new char[]{ ',' });
			for (int ll=0; ll<colCount; ll++) {
				if (MultiMatchCounterArray.Length > ll) {
					ccms.surprisePowerCountList.Add (int.Parse (MultiMatchCounterArray [ll]));
				} else {
					ccms.surprisePowerCountList.Add (5);
				}
			}
		}
		
		//surprisePowers
		XElement surPowerList = xDoc.Root.Element ("SurprisePowerList");
		// SurprisePowerList needs SurprisePowerProb alongside it. Any -1 probability is filled
		// with an equal share of what remains of 100, as for the boss surprises.
		if (surPowerList != null) {
			XElement surPowerListProb = xDoc.Root.Element ("SurprisePowerProb");
			
			ccms.surprisePowersList = ((surPowerList.Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
			ccms.surprisePowersProb = ((surPowerListProb.Value.Split (new char[]{ ',' })).Select (s => float.Parse (s, CultureInfo.InvariantCulture)).ToArray ()).ToList<float> ();
			
			float missedProb = 100f;
			int missedCount = 0;
			foreach (float prob in ccms.surprisePowersProb) {
				if (prob == -1f) {
					missedCount += 1;
				} else {
					missedProb = missedProb - prob;
				}
			}
			
			if (missedCount > 0) {
				float eachShareProb = missedProb / missedCount;
				for (int ccc = 0; ccc<ccms.surprisePowersProb.Count; ccc ++) {
					if (ccms.surprisePowersProb [ccc] == -1f) {
						ccms.surprisePowersProb [ccc] = eachShareProb;
					}
				}
			}
		}
		
		// PosBugSurprise and its probability list use the same -1 sharing rule. The per-colour
		// move, Hc, gift and time counts that follow are read only when PosBugSurprise exists;
		// each is kept as a raw string and skipped when absent.
		XElement posBugSurprisePower = xDoc.Root.Element ("PosBugSurprise");
		if (posBugSurprisePower != null) {
			XElement posBugSurprisePowerProb = xDoc.Root.Element ("PosBugSurpriseProb");
			
			ccms.posBugSurprise = ((posBugSurprisePower.Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
			ccms.posBugSurpriseProb = ((posBugSurprisePowerProb.Value.Split (new char[]{ ',' })).Select (s => float.Parse (s, CultureInfo.InvariantCulture)).ToArray ()).ToList<float> ();
			
			float missedProb = 100f;
			int missedCount = 0;
			foreach (float prob in ccms.posBugSurpriseProb) {
				if (prob == -1f) {
					missedCount += 1;
				} else {
					missedProb = missedProb - prob;
				}
			}
			
			if (missedCount > 0) {
				float eachShareProb = missedProb / missedCount;
				for (int ccc = 0; ccc<ccms.posBugSurpriseProb.Count; ccc ++) {
					if (ccms.posBugSurpriseProb [ccc] == -1f) {
						ccms.posBugSurpriseProb [ccc] = eachShareProb;
					}
				}
			}
			
			// Each family has eight slots, normal plus blue, orange, purple, yellow, green, red
			// and pink, each copied to the ccms field of the same name.
			XElement spiderMoveCount = xDoc.Root.Element ("normalMoveCount");
			if (spiderMoveCount != null) {
				ccms.normalMoveCount = spiderMoveCount.Value;
			}
			XElement spiderMoveBlueCount = xDoc.Root.Element ("blueMoveCount");
			if (spiderMoveBlueCount != null) {
				ccms.blueMoveCount = spiderMoveBlueCount.Value;
			}
			XElement spiderMoveOrangeCount = xDoc.Root.Element ("orangeMoveCount");
			if (spiderMoveOrangeCount != null) {
				ccms.orangeMoveCount = spiderMoveOrangeCount.Value;
			}
			XElement spiderMovePurpleCount = xDoc.Root.Element ("purpleMoveCount");
			if (spiderMovePurpleCount != null) {
				ccms.purpleMoveCount = spiderMovePurpleCount.Value;
			}
			XElement spiderMoveYellowCount = xDoc.Root.Element ("yellowMoveCount");
			if (spiderMoveYellowCount != null) {
				ccms.yellowMoveCount = spiderMoveYellowCount.Value;
			}
			XElement spiderMoveGreenCount = xDoc.Root.Element ("greenMoveCount");
			if (spiderMoveGreenCount != null) {
				ccms.greenMoveCount = spiderMoveGreenCount.Value;
			}
			XElement spiderMoveRedCount = xDoc.Root.Element ("redMoveCount");
			if (spiderMoveRedCount != null) {
				ccms.redMoveCount = spiderMoveRedCount.Value;
			}
			XElement spiderMovePinkCount = xDoc.Root.Element ("pinkMoveCount");
			if (spiderMovePinkCount != null) {
				ccms.pinkMoveCount = spiderMovePinkCount.Value;
			}
			
			XElement candyHCMoveNormalCount = xDoc.Root.Element ("normalHcCount");
			if (candyHCMoveNormalCount != null) {
				ccms.normalHcCount = candyHCMoveNormalCount.Value;
			}
			XElement candyHCMoveBlueCount = xDoc.Root.Element ("blueHcCount");
			if (candyHCMoveBlueCount != null) {
				ccms.blueHcCount = candyHCMoveBlueCount.Value;
			}
			XElement candyHCMoveOrangeCount = xDoc.Root.Element ("orangeHcCount");
			if (candyHCMoveOrangeCount != null) {
				ccms.orangeHcCount = candyHCMoveOrangeCount.Value;
			}
			XElement candyHCMovePurpleCount = xDoc.Root.Element ("purpleHcCount");
			if (candyHCMovePurpleCount != null) {
				ccms.purpleHcCount = candyHCMovePurpleCount.Value;
			}
			XElement candyHCMoveYellowCount = xDoc.Root.Element ("yellowHcCount");
			if (candyHCMoveYellowCount != null) {
				ccms.yellowHcCount = candyHCMoveYellowCount.Value;
			}
			XElement candyHCMoveGreenCount = xDoc.Root.Element ("greenHcCount");
			if (candyHCMoveGreenCount != null) {
				ccms.greenHcCount = candyHCMoveGreenCount.Value;
			}
			XElement candyHCMoveRedCount = xDoc.Root.Element ("redHcCount");
			if (candyHCMoveRedCount != null) {
				ccms.redHcCount = candyHCMoveRedCount.Value;
			}
			XElement candyHCMovePinkCount = xDoc.Root.Element ("pinkHcCount");
			if (candyHCMovePinkCount != null) {
				ccms.pinkHcCount = candyHCMovePinkCount.Value;
			}
			
			
			XElement candyGiftNormalCount = xDoc.Root.Element ("normalGiftCount");
			if (candyGiftNormalCount != null) {
				ccms.normalGiftCount = candyGiftNormalCount.Value;
			}
			XElement candyGiftBlueCount = xDoc.Root.Element ("blueGiftCount");
			if (candyGiftBlueCount != null) {
				ccms.blueGiftCount = candyGiftBlueCount.Value;
			}
			XElement candyGiftOrangeCount = xDoc.Root.Element ("orangeGiftCount");
			if (candyGiftOrangeCount != null) {
				ccms.orangeGiftCount = candyGiftOrangeCount.Value;
			}
			XElement candyGiftPurpleCount = xDoc.Root.Element ("purpleGiftCount");
			if (candyGiftPurpleCount != null) {
				ccms.purpleGiftCount = candyGiftPurpleCount.Value;
			}
			XElement candyGiftYellowCount = xDoc.Root.Element ("yellowGiftCount");
			if (candyGiftYellowCount != null) {
				ccms.yellowGiftCount = candyGiftYellowCount.Value;
			}
			XElement candyGiftGreenCount = xDoc.Root.Element ("greenGiftCount");
			if (candyGiftGreenCount != null) {
				ccms.greenGiftCount = candyGiftGreenCount.Value;
			}
			XElement candyGiftRedCount = xDoc.Root.Element ("redGiftCount");
			if (candyGiftRedCount != null) {
				ccms.redGiftCount = candyGiftRedCount.Value;
			}
			XElement candyGiftPinkCount = xDoc.Root.Element ("pinkGiftCount");
			if (candyGiftPinkCount != null) {
				ccms.pinkGiftCount = candyGiftPinkCount.Value;
			}
			
			XElement candyTimeNormalCount = xDoc.Root.Element ("normalTimeCount");
			if (candyTimeNormalCount != null) {
				ccms.normalTimeCount = candyTimeNormalCount.Value;
			}
			XElement candyTimeBlueCount = xDoc.Root.Element ("blueTimeCount");
			if (candyTimeBlueCount != null) {
				ccms.blueTimeCount = candyTimeBlueCount.Value;
			}
			XElement candyTimeOrangeCount = xDoc.Root.Element ("orangeTimeCount");
			if (candyTimeOrangeCount != null) {
				ccms.orangeTimeCount = candyTimeOrangeCount.Value;
			}
			XElement candyTimePurpleCount = xDoc.Root.Element ("purpleTimeCount");
			if (candyTimePurpleCount != null) {
				ccms.purpleTimeCount = candyTimePurpleCount.Value;
			}
			XElement candyTimeYellowCount = xDoc.Root.Element ("yellowTimeCount");
			if (candyTimeYellowCount != null) {
				ccms.yellowTimeCount = candyTimeYellowCount.Value;
			}
			XElement candyTimeGreenCount = xDoc.Root.Element ("greenTimeCount");
			if (candyTimeGreenCount != null) {
				ccms.greenTimeCount = candyTimeGreenCount.Value;
			}
			XElement candyTimeRedCount = xDoc.Root.Element ("redTimeCount");
			if (candyTimeRedCount != null) {
				ccms.redTimeCount = candyTimeRedCount.Value;
			}
			XElement candyTimePinkCount = xDoc.Root.Element ("pinkTimeCount");
			if (candyTimePinkCount != null) {
				ccms.pinkTimeCount = candyTimePinkCount.Value;
			}
			
		}
		
		// spiderSurprise and spiderSurpriseProb follow the same list-and-share pattern. The share
		// is missedProb / missedCount: 100 - 40 = 60 over three -1 entries gives 20 each.
		XElement spiderBugSurprisePower = xDoc.Root.Element ("spiderSurprise");
		if (spiderBugSurprisePower != null) {
			XElement spiderBugSurprisePowerProb = xDoc.Root.Element ("spiderSurpriseProb");
			
			ccms.spiderSurprise = ((spiderBugSurprisePower.Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
			ccms.spiderSurpriseProb = ((spiderBugSurprisePowerProb.Value.Split (new char[]{ ',' })).Select (s => float.Parse (s, CultureInfo.InvariantCulture)).ToArray ()).ToList<float> ();
			
			float missedProb = 100f;
			int missedCount = 0;
			foreach (float prob in ccms.spiderSurpriseProb) {
				if (prob == -1f) {
					missedCount += 1;
				} else {
					missedProb = missedProb - prob;
				}
			}
			
			if (missedCount > 0) {
				float eachShareProb = missedProb / missedCount;
				for (int ccc = 0; ccc<ccms.spiderSurpriseProb.Count; ccc ++) {
					if (ccms.spiderSurpriseProb [ccc] == -1f) {
						ccms.spiderSurpriseProb [ccc] = eachShareProb;
					}
				}
			}
		}
		
		
		// NegBugSurprise follows the same pattern and also reads frogMoveCount and the per-colour
		// normal lock counts, each only when its element exists.
		XElement negBugSurprisePower = xDoc.Root.Element ("NegBugSurprise");
		if (negBugSurprisePower != null) {
			XElement negBugSurprisePowerProb = xDoc.Root.Element ("NegBugSurpriseProb");
			
			ccms.negBugSurprise = ((negBugSurprisePower.Value.Split (new char[]{ ',' })).Select (s => int.Parse (s)).ToArray ()).ToList<int> ();
			ccms.negBugSurpriseProb = ((negBugSurprisePowerProb.Value.Split (new char[]{ ',' })).Select (s => float.Parse (s, CultureInfo.InvariantCulture)).ToArray ()).ToList<float> ();
			float missedProb = 100f;
			int missedCount = 0;
			foreach (float prob in ccms.negBugSurpriseProb) {
				if (prob == -1f) {
					missedCount += 1;
				} else {
					missedProb = missedProb - prob;
				}
			}
			
			if (missedCount > 0) {
				float eachShareProb = missedProb / missedCount;
				for (int ccc = 0; ccc<ccms.negBugSurpriseProb.Count; ccc ++) {
					if (ccms.negBugSurpriseProb [ccc] == -1f) {
						ccms.negBugSurpriseProb [ccc] = eachShareProb;
					}
				}
			}
			
			// This reads the same frogMoveCount element as the boss block, so a level that has
			// both writes the same value twice.
			XElement negMoveCount = xDoc.Root.Element ("frogMoveCount");
			if (negMoveCount != null) {
				ccms.frogMoveCount = negMoveCount.Value;
			}
			XElement negLockCount = xDoc.Root.Element ("normalLockCount");
			if (negLockCount != null) {
				ccms.normalLockCount = negLockCount.Value;
			}
			XElement negLockBlueCount = xDoc.Root.Element ("blueLockCount");
			if (negLockBlueCount != null) {
				ccms.blueLockCount = negLockBlueCount.Value;
			}
			XElement negLockOrangeCount = xDoc.Root.Element ("orangeLockCount");
			if (negLockOrangeCount != null) {
				ccms.orangeLockCount = negLockOrangeCount.Value;
			}
			XElement negLockPurpleCount = xDoc.Root.Element ("purpleLockCount");
			if (negLockPurpleCount != null) {
				ccms.purpleLockCount = negLockPurpleCount.Value;
			}
			XElement negLockYellowCount = xDoc.Root.Element ("yellowLockCount");
			if (negLockYellowCount != null) {
				ccms.yellowLockCount = negLockYellowCount.Value;
			}
			XElement negLockGreenCount = xDoc.Root.Element ("greenLockCount");
			if (negLockGreenCount != null) {
				ccms.greenLockCount = negLockGreenCount.Value;
			}
			XElement negLockRedCount = xDoc.Root.Element ("redLockCount");
			if (negLockRedCount != null) {
				ccms.redLockCount = negLockRedCount.Value;
			}
			XElement negLockPinkCount = xDoc.Root.Element ("pinkLockCount");
			if (negLockPinkCount != null) {
				ccms.pinkLockCount = negLockPinkCount.Value;
			}
		}
		
		// ColorToDisplay forces particular colours in with integer weights. ColorNo and ColorProb
		// are parallel lists, and ColorProb must have at least as many entries as ColorNo.
		bool customDisplay = false;
		List<int> ColorToDisplay = new List<int> ();
		List<int> ColorToDisplayProb = new List<int> ();
		XElement ColorToDisplayElement = xDoc.Root.Element ("ColorToDisplay");
		if (ColorToDisplayElement != null) {
			customDisplay = true;
			string[] colorNumers = xDoc.Root.Element ("ColorToDisplay").Element ("ColorNo").Value.Split (new char[]{ ',' });
			string[] colorNumerProb = xDoc.Root.Element ("ColorToDisplay").Element ("ColorProb").Value.Split (new char[]{ ',' });
			for (int nn = 0; nn<colorNumers.Length; nn++) {
				ColorToDisplay.Add (int.Parse (colorNumers [nn]));
				ColorToDisplayProb.Add (int.Parse (colorNumerProb [nn]));
			}
		}
		
		// fillUpColor starts with all seven colours, and each colour moved into ColorComb is
		// removed from it, so what remains is the pool for the random top-up. ColorComb and
		// ColorCombProb are appended together and stay parallel.
		List<int> fillUpColor = new List<int> { 1, 2, 3, 4, 5, 6, 7 };
		// Forced colours come first with their given weights. A repeated colour is skipped, so its
		// first weight wins.
		if (customDisplay == true) {
			for (int aa = 0; aa<ColorToDisplay.Count; aa ++) {
				if (!ColorComb.Contains (ColorToDisplay [aa])) {
					ColorComb.Add (ColorToDisplay [aa]);
					ColorCombProb.Add (ColorToDisplayProb [aa]);
					fillUpColor.Remove (ColorToDisplay [aa]);
				}
			}
		}
		
		// Each order id below 7 brings in colour orderNo + 1: order 0 is colour 1, order 6 is
		// colour 7. Its weight is orderProb at the same index, or -1 when Prob is shorter. Order
		// ids of 7 and above add no colour.
		for (int aa = 0; aa < ccms.orderNo.Count; aa ++) {
			if (ccms.orderNo [aa] < 7 && !ColorComb.Contains (ccms.orderNo [aa] + 1)) {
				ColorComb.Add (ccms.orderNo [aa] + 1);
				if (orderProb.Count > aa) {
					ColorCombProb.Add (orderProb [aa]);
				} else {
					ColorCombProb.Add (-1);
				}
				fillUpColor.Remove (ccms.orderNo [aa] + 1);
			}
		}
		
		// topNo values 12 to 32 bring in colours in three bands of seven: 12 to 18 subtract 11, 19
		// to 25 subtract 18, and 26 to 32 subtract 25. For 20, 20 - 11 = 9 is above 7 but not
		// above 14, so the colour is 20 - 18 = 2.
		for (int aa = 0; aa < ccms.topNo.Count; aa ++) {
			if (ccms.topNo [aa] >= 12 && ccms.topNo [aa] <= 32) {
				if ((ccms.topNo [aa] - 11) <= 7) {
					if (!ColorComb.Contains (ccms.topNo [aa] - 11)) {
						ColorComb.Add (ccms.topNo [aa] - 11);
						ColorCombProb.Add (-1);
						fillUpColor.Remove (ccms.topNo [aa] - 11);
					}
				} else if ((ccms.topNo [aa] - 11) <= 14) {
					if (!ColorComb.Contains (ccms.topNo [aa] - 18)) {
						ColorComb.Add (ccms.topNo [aa] - 18);  
						ColorCombProb.Add (-1);
						fillUpColor.Remove (ccms.topNo [aa] - 18);
					}
				} else if ((ccms.topNo [aa] - 11) <= 21) {
					if (!ColorComb.Contains (ccms.topNo [aa] - 25)) {
						ColorComb.Add (ccms.topNo [aa] - 25);
						ColorCombProb.Add (-1);
						fillUpColor.Remove (ccms.topNo [aa] - 25);
					}
				}
			} 
		} 
		
		// Second candy pass: each coloured code on the board adds its colour with weight -1. The
		// codes checked are 1 to 7, 21 to 48 and 76 to 82. Codes 55 to 75 and 83 to 89, though
		// recorded in the first pass, are not checked here.
		foreach (XElement t1 in CandyList) {
			string[] candycelllist = t1.Value.Split (new char[]{ ',' });        
			
			foreach (string t in candycelllist) {
				int candyNo = int.Parse (t);
				if (candyNo == 1 || candyNo == 21 || candyNo == 28 || candyNo == 35 || candyNo == 42 || candyNo == 76) {
					if (!ColorComb.Contains (1)) {
						ColorComb.Add (1);
						ColorCombProb.Add (-1);
						fillUpColor.Remove (1);
					}
				} else if (candyNo == 2 || candyNo == 22 || candyNo == 29 || candyNo == 36 || candyNo == 43 || candyNo == 77) {
					if (!ColorComb.Contains (2)) {
						ColorComb.Add (2);
						ColorCombProb.Add (-1);
						fillUpColor.Remove (2);
					}
				} else if (candyNo == 3 || candyNo == 23 || candyNo == 30 || candyNo == 37 || candyNo == 44 || candyNo == 78) {
					if (!ColorComb.Contains (3)) {
						ColorComb.Add (3);
						ColorCombProb.Add (-1);
						fillUpColor.Remove (3);
					}
				} else if (candyNo == 4 || candyNo == 24 || candyNo == 31 || candyNo == 38 || candyNo == 45 || candyNo == 79) {
					if (!ColorComb.Contains (4)) {
						ColorComb.Add (4);
						ColorCombProb.Add (-1);
						fillUpColor.Remove (4);
					}
				} else if (candyNo == 5 || candyNo == 25 || candyNo == 32 || candyNo == 39 || candyNo == 46 || candyNo == 80) {
					if (!ColorComb.Contains (5)) {
						ColorComb.Add (5);
						ColorCombProb.Add (-1);
						fillUpColor.Remove (5);
					}
				} else if (candyNo == 6 || candyNo == 26 || candyNo == 33 || candyNo == 40 || candyNo == 47 || candyNo == 81) {
					if (!ColorComb.Contains (6)) {
						ColorComb.Add (6);
						ColorCombProb.Add (-1);
						fillUpColor.Remove (6);
					}
				} else if (candyNo == 7 || candyNo == 27 || candyNo == 34 || candyNo == 41 || candyNo == 48 || candyNo == 82) {
					if (!ColorComb.Contains (7)) {
						ColorComb.Add (7);
						ColorCombProb.Add (-1);
						fillUpColor.Remove (7);
					}
				}
			}
		}
		
				
		
		// Shuffling fillUpColor makes the top-up colours random on each load.
		ccms.ShuffleGenericList<int> (fillUpColor);
		// remainColorCount is taken before the removal below. With TotalColors 5 and two colours
		// already chosen, three more are added from the shuffled pool.
		int remainColorCount = TotalColors - ColorComb.Count;
		
		// Unless all seven colours are wanted, the first 3 or 7 met in the shuffled pool is
		// dropped, so at most one of those two is excluded from the top-up. The break right after
		// the removal keeps the loop's indexing valid.
		if (TotalColors != 7) {
			bool colorRemoved = false;
			for (int ll = 0; ll < fillUpColor.Count; ll ++) {
				if (fillUpColor [ll] == 3) {
					fillUpColor.Remove (3);
					colorRemoved = true;
				} else if (fillUpColor [ll] == 7) {
					fillUpColor.Remove (7);
					colorRemoved = true;
				}
				if (colorRemoved == true) {
					break;
				}
			}
		}
		
		// The top-up takes the first remainColorCount colours of the pool, each with weight -1.
		// When remainColorCount is zero or negative, nothing is added.
		for (int gg = 0; gg< (remainColorCount); gg++) {
			if (!ColorComb.Contains (fillUpColor [gg])) {
				ColorComb.Add (fillUpColor [gg]);
				ColorCombProb.Add (-1);
			}
		}
		
		// Weight normalisation: explicit weights are summed, and every -1 entry gets an equal
		// share of 100 minus that sum. With weights 40, -1, -1, -1 the three unset colours get 60
		// / 3 = 20 each.
		int colorProbFixCount = 0;
		float colorProbFixExistingSum = 00f;
		List<int> colorProbFixList = new List<int> ();
		
		for (int qq = 0; qq<ColorCombProb.Count; qq ++) {
			float colorProbs = ColorCombProb [qq];
			if (colorProbs == -1) {
				colorProbFixCount++;
				colorProbFixList.Add (qq);
			} else {
				colorProbFixExistingSum += colorProbs;
			}
		}
		
		float remainingProb = 100f - colorProbFixExistingSum;
		// Explicit weights are not rescaled, so they keep their values whatever they sum to; only
		// the -1 entries are rewritten.
		float eachprobFix = remainingProb / colorProbFixCount;
		foreach (int i in colorProbFixList) {
			ColorCombProb [i] = eachprobFix;
		}
		
		// The spare candy pool holds two candies per cell. On a 9 by 9 board maxColorCount is 162,
		// and a colour weighted 20 gets (int)(162 * 20) / 100 = 32 candies. The cast comes before
		// the division, so each count rounds down.
		int maxColorCount = ccms.TotalColumnCount * ccms.TotalRowCount * 2;
		int candyColor1Count = 0, candyColor2Count = 0, candyColor3Count = 0, candyColor4Count = 0, candyColor5Count = 0, candyColor6Count = 0, candyColor7Count = 0;
		for (int kk = 0; kk < ColorComb.Count; kk ++) {
			
			if (ColorComb [kk] == 1) {
				// Each colour's count goes into the variable for that colour; colours not in
				// ColorComb stay at 0.
				candyColor1Count = (int)(maxColorCount * ColorCombProb [kk]) / 100;
			} else if (ColorComb [kk] == 2) {
				candyColor2Count = (int)(maxColorCount * ColorCombProb [kk]) / 100;
			} else if (ColorComb [kk] == 3) {
				candyColor3Count = (int)(maxColorCount * ColorCombProb [kk]) / 100;
			} else if (ColorComb [kk] == 4) {
				candyColor4Count = (int)(maxColorCount * ColorCombProb [kk]) / 100;
			} else if (ColorComb [kk] == 5) {
				candyColor5Count = (int)(maxColorCount * ColorCombProb [kk]) / 100;
			} else if (ColorComb [kk] == 6) {
				candyColor6Count = (int)(maxColorCount * ColorCombProb [kk]) / 100;
			} else if (ColorComb [kk] == 7) {
				candyColor7Count = (int)(maxColorCount * ColorCombProb [kk]) / 100;
			}
		}
		
		
		// Candies are generated in ColorComb order, with one GenerateGarbaseCandy call per counted
		// candy of that colour.
		foreach (int ct in ColorComb) {
			if (ct == 1) {
				for (int ram1 = 0; ram1 < candyColor1Count; ram1++) {
					GenerateGarbaseCandy (candyPrefab, 1, candyScale, candyRotation);
				}
			} else if (ct == 2) {
				for (int ram2 = 0; ram2 < candyColor2Count; ram2++) {
					GenerateGarbaseCandy (candyPrefab, 2, candyScale, candyRotation);
				}
			} else if (ct == 3) {
				for (int ram3 = 0; ram3 < candyColor3Count; ram3++) {
					GenerateGarbaseCandy (candyPrefab, 3, candyScale, candyRotation);
				}
			} else if (ct == 4) {
				for (int ram4 = 0; ram4 < candyColor4Count; ram4++) {
					GenerateGarbaseCandy (candyPrefab, 4, candyScale, candyRotation);
				}
			} else if (ct == 5) {
				for (int ram5 = 0; ram5 < candyColor5Count; ram5++) {
					GenerateGarbaseCandy (candyPrefab, 5, candyScale, candyRotation);
				}
			} else if (ct == 6) {
				for (int ram6 = 0; ram6 < candyColor6Count; ram6++) {
					GenerateGarbaseCandy (candyPrefab, 6, candyScale, candyRotation);
				}
			} else if (ct == 7) {
				for (int ram7 = 0; ram7 < candyColor7Count; ram7++) {
					GenerateGarbaseCandy (candyPrefab, 7, candyScale, candyRotation);
				}
			}
		}
		// Rounding down leaves a shortfall, which is filled with random in-play colours: five
		// colours at 32 each leave 162 - 160 = 2 extra candies. The whole pool is then shuffled so
		// the colours are not grouped.
		int sum = candyColor1Count + candyColor2Count + candyColor3Count + candyColor4Count + candyColor5Count + candyColor6Count + candyColor7Count;
		int leftOutCount = maxColorCount - sum;
		for (int aa = 0; aa<(leftOutCount); aa ++) {
			GenerateGarbaseCandy (candyPrefab, ColorComb [Random.Range (0, ColorComb.Count)], candyScale, candyRotation);
		}
		ccms.ShuffleGenericList<GameObject> (ccms._GarbageList);
		
		// RandomCandySeed is read once per cell in the block loop, indexed by the running cell
		// counter, so by then it needs at least rows * columns entries.
		RandomCandyCheck ();
		
		// onfireCondition turns on the on-fire rule and needs totalMatchForOnFire alongside it. An
		// empty total leaves ccms.totalMatchForOnFire unchanged.
		XElement onfireCondition = xDoc.Root.Element ("onfireCondition");
		if (onfireCondition != null) {
			ccms.onFireCondition = int.Parse (onfireCondition.Value);
			
			string totalMatch = xDoc.Root.Element ("totalMatchForOnFire").Value;
			if (totalMatch != null) {
				if (totalMatch != string.Empty) {
					ccms.totalMatchForOnFire = int.Parse (totalMatch);
				}
			}

			// Condition 1 picks one in-play colour at random and stores its display name: 1 Blue,
			// 2 Orange, 3 Purple, 4 Yellow, 5 Green, 6 Red, 7 Pink.
			if (ccms.onFireCondition == 1)
			{
				ccms.randomColorForOnFire = ColorComb [Random.Range (0, ColorComb.Count)];
				if(ccms.randomColorForOnFire == 1)
				{
					ccms.randomColorForOnFireName = "Blue";
				}
				else if(ccms.randomColorForOnFire == 2)
				{
					ccms.randomColorForOnFireName = "Orange";
				}
				else if(ccms.randomColorForOnFire == 3)
				{
					ccms.randomColorForOnFireName = "Purple";
				}
				else if(ccms.randomColorForOnFire == 4)
				{
					ccms.randomColorForOnFireName = "Yellow";
				}
				else if(ccms.randomColorForOnFire == 5)
				{
					ccms.randomColorForOnFireName = "Green";
				}
				else if(ccms.randomColorForOnFire == 6)
				{
					ccms.randomColorForOnFireName = "Red";
				}
				else if(ccms.randomColorForOnFire == 7)
				{
					ccms.randomColorForOnFireName = "Pink";
				}
			}
		}
		
		// One pair of cell lists per ring, filled with the board rows and columns that the ring
		// covers.
		List<List<int>> ringblockXList = new List<List<int>> ();
		List<List<int>> ringblockYList = new List<List<int>> ();
		
		for (int ctr = 0; ctr < ringggX.Count; ctr++) {
			ringblockXList.Add (new List<int> ());
			ringblockYList.Add (new List<int> ());
		}
		
		for (int i = 0; i < ringggX.Count; i++) {
			// A shape value below 100 is a plain rectangle of RingSizeRow rows by RingSizeCol
			// columns from (RingBlockX, RingBlockY), clipped at the board edge. On 9 columns, X 2,
			// Y 7 and size 2 by 2 give (2,7), (2,8), (3,7), (3,8); at Y 8 only column 8 would fit.
			if (ringggShapeIds [i] < 100) {
				for (int row = 0; row < ringggShapeIds[i]; row++) {
					for (int col = 0; col < ringggCol[i]; col++) {
						
						if (ringggX [i] + row < ccms.TotalRowCount && ringggY [i] + col < ccms.TotalColumnCount) {
							ringblockXList [i].Add (ringggX [i] + row);
							ringblockYList [i].Add (ringggY [i] + col);
						}
						
					}
				}
			} else {
				// A value of 100 or more keeps the digits after its first two as a custom shape
				// id, so 1003 becomes "03" and then 3, and CustomRinggg fills the cell lists for
				// that shape. The rewritten id, like a plain height, later chooses the ring prefab
				// by name.
				ringggShapeIds [i] = int.Parse (ringggShapeIds [i].ToString ().Substring (2));
				CustomRinggg (ringggShapeIds [i], i, ringblockXList, ringblockYList);
			}
		}
		
		// Princess cell lists are created for every princess entry but filled only when objective
		// 4 is on. They follow the same rectangle and custom-shape rules as rings.
		List<List<int>> princessblockXList = new List<List<int>> ();
		List<List<int>> princessblockYList = new List<List<int>> ();
		
		for (int ctr = 0; ctr < princessX.Count; ctr++) {
			princessblockXList.Add (new List<int> ());
			princessblockYList.Add (new List<int> ());
		}
		if (ccms.objectives.Length > 4)
		if (ccms.objectives [4]) {
			for (int i = 0; i < princessX.Count; i++) {
				if (princessShapeIds [i] < 100) {
					for (int row = 0; row < princessShapeIds[i]; row++) {
						for (int col = 0; col < princessCol[i]; col++) {
							if (princessX [i] + row < ccms.TotalRowCount && princessY [i] + col < ccms.TotalColumnCount) {
								princessblockXList [i].Add (princessX [i] + row);
								princessblockYList [i].Add (princessY [i] + col);
							}
						}
					}
				} else {
					princessShapeIds [i] = int.Parse (princessShapeIds [i].ToString ().Substring (2));
					CustomPrincess (princessShapeIds [i], i, princessblockXList, princessblockYList);
				}
			}
		}
		// Static candies are created from every sCandy code in reading order, with 0 treated as 1,
		// before any block exists.
		foreach (XElement t1 in StaticCandyList) {
			string[] candycelllist = t1.Value.Split (new char[]{ ',' });        
			
			foreach (string t in candycelllist) {
				int candyNo = int.Parse (t);
				if (candyNo == 0) {
					candyNo = 1;
				} 
				GenerateStaticCandy (candyPrefab, candyNo, candyScale, candyRotation);
			}
		}
		// collcount is reset to serve as the row index for the block loop. rowcount is still 0,
		// because the candy passes never advanced it.
		collcount = 0;
		bool isChoker = false;
		bool isRinggg = false;
		
		foreach (XElement t1 in TileList) {
			
			string[] cellList = t1.Value.Split (new char[] { ',' });
			int collowcount = 0;
			List<BlockManager> singleRowCollection = new List<BlockManager> ();
			foreach (string t in cellList) {
				
				// Each cell is checked against every ring and princess cell to set isChoker and
				// isRinggg. The break leaves only the inner loop, but the flag stays true for the
				// rest of the scan.
				isChoker = false;
				if (princessblockXList.Count > 0)
				for (int i = 0; i < princessblockXList.Count; i++) {
					for (int p = 0; p < princessblockXList[i].Count; p++) {
						
						if (collcount == princessblockXList [i] [p] && collowcount == princessblockYList [i] [p]) {
							isChoker = true;
							break;
						}
					}
				}
				
				isRinggg = false;
				if (ringblockXList.Count > 0)
				for (int i = 0; i < ringblockXList.Count; i++) {
					for (int p = 0; p < ringblockXList[i].Count; p++) {
						if (collcount == ringblockXList [i] [p] && collowcount == ringblockYList [i] [p]) {
							isRinggg = true;
							break;
						}
					}
				}
				
				// The flat index row * columns + column becomes the block's tag. Every number up
				// to rows * columns - 1 must therefore exist in the project's tag list, because
				// Unity throws on an undefined tag.
				int blockPosTotalCount = collcount * ccms.TotalColumnCount + collowcount;
				string tempStr = blockPosTotalCount.ToString ();
				
				
				// One Block prefab is created per cell, named "row_col" (for example "3_5") and
				// parented to _BlockRoot at the current running position.
				BlockPrefab = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Block"));
				BlockPrefab.transform.parent = _BlockRoot;
				BlockPrefab.transform.localPosition = new Vector3 (ObjectMovePosition_X, ObjectMovePosition_Y, 0f);
				BlockPrefab.name = collcount.ToString () + "_" + collowcount.ToString ();
				BlockPrefab.tag = tempStr;
				
				// shapeSprite1 (Jelly_Inner) takes the Jelly and DoubleJelly sprites, and
				// shapeSprite2 (Jelly_Outer) the stone, infected, wired and layered overlays. Both
				// are handed to the cell's BlockManager.
				shapeSprite1 = BlockPrefab.transform.FindChild ("root").FindChild ("Jelly_Inner").GetComponent<tk2dSprite> ();
				shapeSprite2 = BlockPrefab.transform.FindChild ("root").FindChild ("Jelly_Outer").GetComponent<tk2dSprite> ();
				
				string Jelly = "Jelly";
				string DoubleJelly = "DoubleJelly";
				
				// The cell colour comes from RandomCandySeed at the running cell count, not at the
				// row index. A colour that is not in play is swapped for a random in-play one.
				int randColor = RandomCandySeed[rowcount];
			if (!ColorComb.Contains (randColor)) {
					randColor = ColorComb [Random.Range (0, ColorComb.Count)];
				}
				
				rowcount++;
				
				GameObject layerobj = null;
				
				// Ring cells are forced to code 32, and princess cells to 29 (DoubleLayer) or 35,
				// overriding the tile code. The princess test is applied second, so a cell in both
				// gets the princess code.
				int colorInt = isRinggg ? 32 : int.Parse (cellList [collowcount].ToString ());
				colorInt = isChoker ? doubleLayerPrincess ? 29 : 35 : colorInt;
				
				// Tile codes: 0 and 1 hide the overlay; 3 to 14 and 21 to 32 pair a stone sprite
				// with a jelly layer; 15 to 17 and 33 to 35 attach a layered prefab; 2, 18 to 20
				// and 36 to 38 join InfectedBlocks; 39 to 41 are wired; 42 to 45 are jelly only;
				// 46 and 47 are bare. A code outside 0 to 47 adds no BlockManager, which leaves
				// that row of _BlockList short.
				switch (colorInt) {
				// Codes 0 and 1 give the block no candy; instead the cell colour is passed to
				// GenerateGarbaseCandy. The overlay gets the case0 or case1 sprite but stays
				// transparent and inactive, and the recorded block type is the code itself.
				case 0:
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 0));
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("case0");
					shapeSprite2.color = new Color (1f, 1f, 1f, 0f);
					shapeSprite2.gameObject.SetActive (false);
					break;
					
				case 1:
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 1));
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("case1");
					shapeSprite2.color = new Color (1f, 1f, 1f, 0f);
					shapeSprite2.gameObject.SetActive (false);
					break;
					
				// Code 2 also has no candy. It shows the cocolateFactory overlay and registers the
				// block in ccms.InfectedBlocks.
				case 2:
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("cocolateFactory");
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 2));
					
					// The BlockManager just added is the last item in singleRowCollection, which
					// is how each infected case finds it.
					ccms.InfectedBlocks.Add (singleRowCollection [singleRowCollection.Count - 1]);
					
					break;
					
				// Codes 3 to 14 place a real candy through GenerateCandy and add stones: 4 for
				// FourthStoneBlock (3 to 5), 3 for TrippleStoneBlock (6 to 8), 2 for
				// DoubleStoneBlock (9 to 11) and 1 for SingleStoneBlock (12 to 14). Within each
				// group the first code adds DoubleJelly worth 2 jellies, the second Jelly worth 1,
				// and the third no jelly.
				case 3:
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("FourthStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (DoubleJelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 3));
					
					ccms.totalJelly += 2;
					ccms.totalStone += 4;
					break;
				case 4:
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("FourthStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (Jelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 4));
					
					ccms.totalJelly += 1;
					ccms.totalStone += 4;
					break;
				case 5:
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("FourthStoneBlock");
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 5));
					
					ccms.totalStone += 4;
					break;
				case 6:
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("TrippleStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (DoubleJelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 6));
					
					ccms.totalJelly += 2;
					ccms.totalStone += 3;
					break;
				case 7:
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("TrippleStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (Jelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 7));
					ccms.totalJelly += 1;
					ccms.totalStone += 3;
					break;
				case 8:
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("TrippleStoneBlock");
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 8));
					
					ccms.totalStone += 3;
					break;
				case 9:
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("DoubleStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (DoubleJelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 9));
					
					ccms.totalJelly += 2;
					ccms.totalStone += 2;
					break;
				case 10:
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("DoubleStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (Jelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 10));
					
					ccms.totalJelly += 1;
					ccms.totalStone += 2;
					break;
				case 11:
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("DoubleStoneBlock");
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 11));
					
					ccms.totalStone += 2;
					break;
				case 12:
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("SingleStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (DoubleJelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 12));
					
					ccms.totalJelly += 2;
					ccms.totalStone += 1;
					break;
				case 13:
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("SingleStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (Jelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 13));
					
					ccms.totalJelly += 1;
					ccms.totalStone += 1;
					break;
				case 14:
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("SingleStoneBlock");
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 14));
					
					ccms.totalStone += 1;
					break;
				// Codes 15, 16, 17, 33, 34 and 35 hide the overlay's renderer and attach a layer
				// prefab: oneLayer with tag "5", twoLayer "4", threeLayer "3", fourLayer "2",
				// fiveLayer "1" and sixLayer "0". Each attached object is named "sixLayerObj"
				// whatever its prefab, and sits 0.01 in front of the overlay.
				case 15:
					shapeSprite2.tag = "5";
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("case1");
					shapeSprite2.GetComponent<Renderer> ().enabled = false;
					layerobj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/oneLayer"));
					layerobj.name = "sixLayerObj";
					layerobj.transform.parent = shapeSprite2.transform;
					layerobj.transform.localPosition = new Vector3 (0f, 0f, -0.01f);
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 15));
					
					break;
				case 16:
					shapeSprite2.tag = "4";
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("case1");
					shapeSprite2.GetComponent<Renderer> ().enabled = false;
					layerobj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/twoLayer"));
					layerobj.name = "sixLayerObj";
					layerobj.transform.parent = shapeSprite2.transform;
					layerobj.transform.localPosition = new Vector3 (0f, 0f, -0.01f);
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 16));
					break;
				case 17:
					shapeSprite2.tag = "3";
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("case1");
					shapeSprite2.GetComponent<Renderer> ().enabled = false;
					layerobj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/threeLayer"));
					layerobj.name = "sixLayerObj";
					layerobj.transform.parent = shapeSprite2.transform;
					layerobj.transform.localPosition = new Vector3 (0f, 0f, -0.01f);
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 17));
					break;
				case 18:
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					// Codes 18 to 20 place a candy under an InfectedColoredBlock overlay and join
					// InfectedBlocks. Code 18 adds 2 jellies, 19 adds 1 and 20 none; none of them
					// adds stones.
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("InfectedColoredBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (DoubleJelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 18));
					ccms.InfectedBlocks.Add (singleRowCollection [singleRowCollection.Count - 1]);
					
					ccms.totalJelly += 2;
					break;
				case 19:
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("InfectedColoredBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (Jelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 19));
					ccms.InfectedBlocks.Add (singleRowCollection [singleRowCollection.Count - 1]);
					
					ccms.totalJelly += 1;
					break;
				case 20:
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("InfectedColoredBlock");
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 20));
					ccms.InfectedBlocks.Add (singleRowCollection [singleRowCollection.Count - 1]);
					break;
				// Codes 21 to 32 repeat the stone and jelly scheme of 3 to 14 with the same
				// counts, but the block gets no candy and the cell colour goes to
				// GenerateGarbaseCandy.
				case 21:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("FourthStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (DoubleJelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 21));
					
					ccms.totalJelly += 2;
					ccms.totalStone += 4;
					break;
				case 22:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("FourthStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (Jelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 22));
					
					ccms.totalJelly += 1;
					ccms.totalStone += 4;
					break;
				case 23:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("FourthStoneBlock");
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 23));
					
					ccms.totalStone += 4;
					break;
				case 24:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("TrippleStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (DoubleJelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 24));
					
					ccms.totalJelly += 2;
					ccms.totalStone += 3;
					break;
				case 25:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("TrippleStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (Jelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 25));
					
					ccms.totalJelly += 1;
					ccms.totalStone += 3;
					break;
				case 26:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("TrippleStoneBlock");
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 26));
					
					ccms.totalStone += 3;
					break;
				case 27:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("DoubleStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (DoubleJelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 27));
					
					ccms.totalJelly += 2;
					ccms.totalStone += 2;
					break;
				case 28:
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("DoubleStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (Jelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 28));
					
					ccms.totalJelly += 1;
					ccms.totalStone += 2;
					break;
				// For a princess cell forced to code 29, the stone overlay and its 2 stones are
				// skipped, so princess cells add nothing to the stone total.
				case 29:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					if (!isChoker) {
						shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
						shapeSprite2.gameObject.SetActive (true);
						
						shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("DoubleStoneBlock");
						
						ccms.totalStone += 2;
					}
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 29));
					
					break;
				case 30:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("SingleStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (DoubleJelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 30));
					
					ccms.totalJelly += 2;
					ccms.totalStone += 1;
					break;
				case 31:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("SingleStoneBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (Jelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 31));
					
					ccms.totalJelly += 1;
					ccms.totalStone += 1;
					break;
				// Likewise, ring cells forced to 32 skip the single stone and its count.
				case 32:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					if (!isRinggg) {
						shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
						shapeSprite2.gameObject.SetActive (true);
						
						shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("SingleStoneBlock");
						
						ccms.totalStone += 1;
					}
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 32));
					break;
				case 33:
					shapeSprite2.tag = "2";
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("case1");
					shapeSprite2.GetComponent<Renderer> ().enabled = false;
					layerobj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/fourLayer"));
					layerobj.name = "sixLayerObj";
					layerobj.transform.parent = shapeSprite2.transform;
					layerobj.transform.localPosition = new Vector3 (0f, 0f, -0.01f);
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 33));
					
					break;
				case 34:
					shapeSprite2.tag = "1";
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("case1");
					shapeSprite2.GetComponent<Renderer> ().enabled = false;
					layerobj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/fiveLayer"));
					layerobj.name = "sixLayerObj";
					layerobj.transform.parent = shapeSprite2.transform;
					layerobj.transform.localPosition = new Vector3 (0f, 0f, -0.01f);
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 34));
					
					
					break;
				// Code 35 outside a princess gets the six-layer prefab and a real candy. A
				// princess cell forced to 35 gets neither, only a BlockManager without a candy.
				// GenerateGarbaseCandy runs in both cases.
				case 35:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					if (!isChoker) {
						
						shapeSprite2.tag = "0";
						shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
						shapeSprite2.gameObject.SetActive (true);
						shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("case1");
						shapeSprite2.GetComponent<Renderer> ().enabled = false;
						layerobj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/sixLayer"));
						layerobj.name = "sixLayerObj";
						layerobj.transform.parent = shapeSprite2.transform;
						layerobj.transform.localPosition = new Vector3 (0f, 0f, -0.01f);
						
						singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 35));
					} else {
						singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 35));
					}
					break;
				// Codes 36 to 38 are the infected overlays of 18 to 20 without a candy, with the
				// same jelly counts.
				case 36:
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("InfectedColoredBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (DoubleJelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 36));
					ccms.InfectedBlocks.Add (singleRowCollection [singleRowCollection.Count - 1]);
					
					ccms.totalJelly += 2;
					break;
				case 37:
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("InfectedColoredBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (Jelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 37));
					ccms.InfectedBlocks.Add (singleRowCollection [singleRowCollection.Count - 1]);
					
					ccms.totalJelly += 1;
					break;
				case 38:
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("InfectedColoredBlock");
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 38));
					ccms.InfectedBlocks.Add (singleRowCollection [singleRowCollection.Count - 1]);
					break;
				// Codes 39 to 41 turn the overlay through RotateWiredBlock and show WiredBlock.
				// They are the only codes that pass true as GenerateCandy's last argument, and
				// their jelly counts are 2, 1 and 0.
				case 39:
					
					shapeSprite2.gameObject.SetActive (true);
					RotateWiredBlock (shapeSprite2.gameObject);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("WiredBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (DoubleJelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, true), collcount, collowcount, shapeSprite1, shapeSprite2, 39));
					
					
					ccms.totalJelly += 2;
					break;
				case 40:
					
					shapeSprite2.gameObject.SetActive (true);
					RotateWiredBlock (shapeSprite2.gameObject);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("WiredBlock");
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (Jelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, true), collcount, collowcount, shapeSprite1, shapeSprite2, 40));
					
					ccms.totalJelly += 1;
					break;
				case 41:
					
					shapeSprite2.gameObject.SetActive (true);
					RotateWiredBlock (shapeSprite2.gameObject);
					
					shapeSprite2.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite2.spriteId = shapeSprite2.GetSpriteIdByName ("WiredBlock");
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, true), collcount, collowcount, shapeSprite1, shapeSprite2, 41));
					
					break;
				// Codes 42 and 43 show only a jelly layer over a real candy, worth 2 and 1
				// jellies. Codes 44 and 45 do the same with no candy.
				case 42:
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (DoubleJelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 42));
					
					ccms.totalJelly += 2;
					break;
				case 43:
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (Jelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 43));
					
					ccms.totalJelly += 1;
					break;
				case 44:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (DoubleJelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 44));
					
					ccms.totalJelly += 2;
					break;
				case 45:
					
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					
					shapeSprite1.color = new Color (1f, 1f, 1f, 1f);
					shapeSprite1.gameObject.SetActive (true);
					
					shapeSprite1.spriteId = shapeSprite1.GetSpriteIdByName (Jelly);
					
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 45));
					
					ccms.totalJelly += 1;
					break;
				// Code 46 is a plain cell with a candy and no sprites changed; code 47 is the same
				// without a candy.
				case 46:
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, GenerateCandy (candyPrefab, randColor, candyScale, false), collcount, collowcount, shapeSprite1, shapeSprite2, 46));
					break;
				case 47:
					GenerateGarbaseCandy (candyPrefab, randColor, candyScale, candyRotation);
					singleRowCollection.Add (new BlockManager (BlockPrefab.transform, null, collcount, collowcount, shapeSprite1, shapeSprite2, 47));
					break;
				}
				// After each cell the X position moves on by one ObjectBaseScale. After each row
				// it is pulled back by ObjectBaseScale * columns and Y drops by one step, so rows
				// are laid out top to bottom.
				ObjectMovePosition_X += ccms.ObjectBaseScale;
				
				collowcount++;
			}
			// Each row's BlockManagers become one inner list, so later code reads
			// ccms._BlockList[row][column].
			ccms._BlockList.Add (singleRowCollection);
			
			ObjectMovePosition_Y -= ccms.ObjectBaseScale;
			ObjectMovePosition_X -= ccms.ObjectBaseScale * ccms.TotalColumnCount;
			collcount++;
		}
		// The running jelly and stone counters start at the totals gathered in the block loop.
		ccms.jellyCounter = ccms.totalJelly;
		ccms.stoneCounter = ccms.totalStone;
		
		// Ring cells are resolved to BlockManagers only now that _BlockList is complete. Each ring
		// gets two lists holding the same cells in the same order.
		for (int i = 0; i < ringblockXList.Count; i++) {
			ccms.ringggBlocks.Add (new List<BlockManager> ());
			ccms.ringggBlocksList.Add (new List<BlockManager> ());
		}
		
		if (ringblockXList.Count > 0) {
			for (int i = 0; i < ringblockXList.Count; i++) {
				for (int j = 0; j < ringblockXList[i].Count; j++) {
					ccms.ringggBlocks[i].Add(ccms._BlockList[ringblockXList[i][j]][ringblockYList[i][j]]);
					ccms.ringggBlocksList[i].Add(ccms._BlockList[ringblockXList[i][j]][ringblockYList[i][j]]);
				}
			}
		}
		
		// One ring prefab is created per ring, loaded as "ring" + shape value and parented to the
		// first cell in that ring's list, so the list must not be empty. A hidden TextContainer1
		// child named "health" is added beside it.
		for (int aa = 0; aa<ringggShapeIds.Count; aa++) {
			GameObject ringggObject = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/ring" + ringggShapeIds [aa]));
			ringggObject.name = "ring";
			ringggObject.tag = "" + ringggShapeIds [aa];
			
			Transform tempTransform = ccms._BlockList [ringblockXList [aa] [0]] [ringblockYList [aa] [0]]._Block.transform;
			
			ringggObject.transform.parent = tempTransform;
			
			GameObject hideObj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/TextContainer1"));
			hideObj.tag = "" + ringggShapeIds [aa];
			hideObj.name = "health"; 
			hideObj.transform.parent = tempTransform;
			
			hideObj.SetActive (false);
			
			// Shapes 1 and 2 sit at (0.395, -0.395) with texts "6" and "11", and shape 3 sits at
			// (0.79, -0.79) with "9". Other values keep the prefab's own position and text.
			if (ringggShapeIds [aa] == 1) {
				
				ringggObject.transform.localPosition = new Vector3 (.395f, -.395f, -0.1f);
				hideObj.transform.localPosition = new Vector3 (.395f, -.395f, -0.17f);
				hideObj.GetComponent<TextMesh> ().text = "6";
				
			} else if(ringggShapeIds [aa] == 2){
				
				ringggObject.transform.localPosition = new Vector3 (.395f, -.395f, -0.1f);
				hideObj.transform.localPosition = new Vector3 (.395f, -.395f, -0.17f);
				hideObj.GetComponent<TextMesh> ().text = "11";
				
			}else if(ringggShapeIds [aa] == 3){
				
				ringggObject.transform.localPosition = new Vector3 (.79f, -.79f, -0.1f);
				hideObj.transform.localPosition = new Vector3 (.79f, -.79f, -0.17f);
				hideObj.GetComponent<TextMesh> ().text = "9";
				
			}
			
		}
		
		// totalPrincess and princessCounter equal the number of princess entries, whether or not
		// the princess objective is active.
		ccms.totalPrincess = ccms.princessCounter = princessX.Count;
		for (int i = 0; i < princessX.Count; i++) {
			ccms.princessBlocks.Add (new List<BlockManager> ());
			ccms.princessBlocksList.Add (new List<BlockManager> ());
		}
		
		if (princessblockXList.Count > 0) {
			for (int i = 0; i < princessblockXList.Count; i++) {
				for (int j = 0; j < princessblockXList[i].Count; j++) {
					ccms.princessBlocks[i].Add(ccms._BlockList[princessblockXList[i][j]][princessblockYList[i][j]]);
					ccms.princessBlocksList[i].Add(ccms._BlockList[princessblockXList[i][j]][princessblockYList[i][j]]);
				}
			}
		}
		
		// For each princess shape, displayOrder lists body sprite names for a mirrored shape, and
		// displayPrincess lists the glass sprite for each piece. Both are indexed by piece.
		for (int aa = 0; aa < princessShapeIds.Count; aa++) {
			
			List<int> displayOrder = new List<int> ();
			
			// Mirrored shapes use displayOrder[piece + 1], so entry 0 is never read. Mirrored
			// shape 4 draws pieces 0, 1, 2 with sprites "3", "2", "1" and FlipX set; unmirrored it
			// draws "1", "2", "3". Shapes 8, 11, 12, 16, 17 and 18 switch mirroring off.
			if (flipShapeX [aa] == true) {
				if (princessShapeIds [aa] == 1) {
					displayOrder = new List<int> {
						0,
						2,
						1,
						4,
						3
					};
				} else if (princessShapeIds [aa] == 2) {
					displayOrder = new List<int> {
						0,
						1,
						4,
						3,
						2,
						5
					};
				} else if (princessShapeIds [aa] == 3) {
					displayOrder = new List<int> {
						0,
						1,
						4,
						3,
						2,
						9,
						8,
						7,
						6,
						5
					};
				} else if (princessShapeIds [aa] == 4) {
					displayOrder = new List<int> {
						0,
						3,
						2,
						1
					};
				} else if (princessShapeIds [aa] == 5) {
					displayOrder = new List<int> {
						0,
						1,
						2,
						3
					};
				} else if (princessShapeIds [aa] == 6) {
					displayOrder = new List<int> {
						0,
						3,
						2,
						1,
						6,
						5,
						4
					};
				} else if (princessShapeIds [aa] == 7) {
					displayOrder = new List<int> {
						0,
						2,
						1,
						4,
						3,
						6,
						5
					};
				} else if (princessShapeIds [aa] == 8) {
					flipShapeX [aa] = false;
				} else if (princessShapeIds [aa] == 9) {
					displayOrder = new List<int> {
						0,
						1,
						6,
						5,
						4,
						3,
						2,
						7,
						8,
						9
					};
				} else if (princessShapeIds [aa] == 10) {
					displayOrder = new List<int> {
						0,
						2,
						1,
						6,
						5,
						4,
						3
					};
				} else if (princessShapeIds [aa] == 11) {
					flipShapeX [aa] = false;
				} else if (princessShapeIds [aa] == 12) {
					flipShapeX [aa] = false;
				} else if (princessShapeIds [aa] == 13) {
					displayOrder = new List<int> {
						0,
						2,
						1,
						6,
						5,
						4,
						3,
						8,
						7,
						12,
						11,
						10,
						9,
						14,
						13
					};
				} else if (princessShapeIds [aa] == 14) {
					displayOrder = new List<int> {
						0,
						5,
						4,
						3,
						2,
						1,
						10,
						9,
						8,
						7,
						6,
						15,
						14,
						13,
						12,
						11,
						18,
						17,
						16
					};
				} else if (princessShapeIds [aa] == 15) {
					displayOrder = new List<int> {
						0,
						1,
						2,
						5,
						4,
						3,
						6
					};
				} else if (princessShapeIds [aa] == 16) {
					flipShapeX [aa] = false;
				} else if (princessShapeIds [aa] == 17) {
					flipShapeX [aa] = false;
				} else if (princessShapeIds [aa] == 18) {
					flipShapeX [aa] = false;
				} else if (princessShapeIds [aa] == 19) {
					displayOrder = new List<int> {
						0,
						1,
						2
					};
				}
			}
			
			// displayPrincess needs one entry for every cell of the shape, because it is indexed
			// by piece number for each of them. Shape 19 has two pieces, so its glass sprites are
			// "17" and then "1".
			List<int> displayPrincess = new List<int> ();
			
			if (princessShapeIds [aa] == 1) {
				displayPrincess = new List<int> {
					2,
					3,
					4,
					5
				};
			} else if (princessShapeIds [aa] == 2) {
				displayPrincess = new List<int> {
					17,
					10,
					11,
					12,
					1
				};
			} else if (princessShapeIds [aa] == 3) {
				displayPrincess = new List<int> {
					17,
					2,
					11,
					3,
					10,
					13,
					13,
					13,
					12
				};
			} else if (princessShapeIds [aa] == 4) {
				displayPrincess = new List<int> {
					10,
					7,
					12
				};
			} else if (princessShapeIds [aa] == 5) {
				displayPrincess = new List<int> {
					17,
					6,
					1
				};
			} else if (princessShapeIds [aa] == 6) {
				displayPrincess = new List<int> {
					2,
					14,
					3,
					4,
					13,
					5
				};
			} else if (princessShapeIds [aa] == 7) {
				displayPrincess = new List<int> {
					2,
					3,
					15,
					16,
					4,
					5
				};
			} else if (princessShapeIds [aa] == 8) {
				displayPrincess = new List<int> {
					17,
					2,
					16,
					4,
					16,
					1
				};
			} else if (princessShapeIds [aa] == 9) {
				displayPrincess = new List<int> {
					17,
					10,
					7,
					11,
					7,
					12,
					6,
					6,
					1
				};
			} else if (princessShapeIds [aa] == 10) {
				displayPrincess = new List<int> {
					17,
					17,
					4,
					7,
					7,
					5
				};
			} else if (princessShapeIds [aa] == 11) {
				displayPrincess = new List<int> {
					17,
					4,
					12
				};
			} else if (princessShapeIds [aa] == 12) {
				displayPrincess = new List<int> {
					17,
					10,
					5
				};
			} else if (princessShapeIds [aa] == 13) {
				displayPrincess = new List<int> {
					2,
					3,
					10,
					11,
					11,
					12,
					15,
					16,
					10,
					11,
					11,
					12,
					4,
					5
				};
			} else if (princessShapeIds [aa] == 14) {
				displayPrincess = new List<int> {
					2,
					14,
					14,
					14,
					3,
					15,
					11,
					11,
					11,
					16,
					4,
					11,
					11,
					11,
					5,
					4,
					13,
					5
				};
			} else if (princessShapeIds [aa] == 15) {
				displayPrincess = new List<int> {
					17,
					6,
					10,
					11,
					12,
					1
				};
			} else if (princessShapeIds [aa] == 16) {
				displayPrincess = new List<int> {
					17,
					5,
					10
				};
			} else if (princessShapeIds [aa] == 17) {
				displayPrincess = new List<int> {
					17,
					4,
					12
				};
			} else if (princessShapeIds [aa] == 18) {
				displayPrincess = new List<int> {
					17,
					15,
					3,
					15,
					5,
					1
				};
			} else if (princessShapeIds [aa] == 19) {
				displayPrincess = new List<int> {
					17,
					1
				};
			}
			
			// Random.Range with int arguments excludes the upper bound, so the glass fade delay is
			// 3 to 7. The same delay is given to every piece of one shape.
			int randStart = Random.Range (3, 8);
			for (int bb = 0; bb < princessblockXList[aa].Count; bb ++) {
				// Each piece loads "princess" + shape id, takes the glass sprite for its index and
				// becomes a child of its cell's block, 0.1 in front of it.
				GameObject princessObj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/princess" + princessShapeIds [aa]));
				princessObj.name = "princess";
				princessObj.tag = "" + princessShapeIds [aa];
				
				GameObject glassObj = princessObj.transform.FindChild ("glass").gameObject;
				glassObj.GetComponent<tk2dSprite> ().SetSprite (displayPrincess [bb].ToString ());
				
				if (flipShapeX [aa] == true) {
					princessObj.GetComponent<tk2dSprite> ().SetSprite (displayOrder [bb + 1].ToString ());
					princessObj.GetComponent<tk2dSprite> ().FlipX = true;
				} else {
					princessObj.GetComponent<tk2dSprite> ().SetSprite ((bb + 1).ToString ());
				}
				
				princessObj.transform.parent = ccms._BlockList [princessblockXList [aa] [bb]] [princessblockYList [aa] [bb]]._Block.transform;
				princessObj.transform.localPosition = new Vector3 (0f, 0f, -0.1f);
				princessObj.transform.FindChild ("glass/glassObject").gameObject.GetComponent<s_GlassFadeAnimation> ().delay = randStart;
			}
		}
		
		
		// Third candy pass: with every block built, special candy codes are applied to the candy
		// already in the matching cell. Cells built without a candy, such as tile codes 0 to 2, 21
		// to 32, 36 to 38, 44, 45 and 47, are skipped.
		collcount = 0;
		//CandyParser
		foreach (XElement t1 in CandyList) {
			string[] candyList = t1.Value.Split (new char[]{ ',' });
			int collowcount = 0;
			foreach (string tt in candyList) {
				switch (int.Parse (tt.ToString ())) {
				// Codes 8, 13, 14 and 15 add power effects 4, 2, 1 and 3 through
				// AddPowerEffectToCandy. It runs as a coroutine, so the effect may finish on later
				// frames, after ReadLevel returns.
				case 8:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 4, false, false, true));
					}
					break;
				case 9:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateObjectBreak (ccms._BlockList [collcount] [collowcount]._Candy);
					}
					break;
				case 10:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateSpecialCandy (ccms._BlockList [collcount] [collowcount]._Candy);
					}
					break;
				case 11:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateRock (ccms._BlockList [collcount] [collowcount]._Candy);
					}
					break;
				case 12:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateSpecialRock (ccms._BlockList [collcount] [collowcount]._Candy);
					}
					break;
				case 13:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 2, false, false, true));
					}
					break;
				case 14:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 1, false, false, true));
					}
					break;
				case 15:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 3, false, false, true));
					}
					break;
				case 16:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateBomb (ccms._BlockList [collcount] [collowcount]._Candy);
					}
					break;
				case 17:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateTimeAddCandy (ccms._BlockList [collcount] [collowcount]._Candy, "");
					}
					break;
				case 18:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateMovesAddCandy (ccms._BlockList [collcount] [collowcount]._Candy, "");
					}
					break;
				// Codes 21 to 27 make colour-blast candies of colours 1 to 7. infectedFlag is true
				// when the cell's block type is 39 to 49, which among the tile codes above covers
				// 39 to 47.
				case 21:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						bool infectedFlag = ccms._BlockList [collcount] [collowcount]._BlockType > 38 && ccms._BlockList [collcount] [collowcount]._BlockType < 50 ? true : false;
						ccms.GenerateColorBlastCandy (ccms._BlockList [collcount] [collowcount]._Candy, 1, false, "-1", infectedFlag);
					}
					break;
				case 22:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						bool infectedFlag = ccms._BlockList [collcount] [collowcount]._BlockType > 38 && ccms._BlockList [collcount] [collowcount]._BlockType < 50 ? true : false;
						ccms.GenerateColorBlastCandy (ccms._BlockList [collcount] [collowcount]._Candy, 2, false, "-1", infectedFlag);
					}
					break;
				case 23:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						bool infectedFlag = ccms._BlockList [collcount] [collowcount]._BlockType > 38 && ccms._BlockList [collcount] [collowcount]._BlockType < 50 ? true : false;
						ccms.GenerateColorBlastCandy (ccms._BlockList [collcount] [collowcount]._Candy, 3, false, "-1", infectedFlag);
					}
					break;
				case 24:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						bool infectedFlag = ccms._BlockList [collcount] [collowcount]._BlockType > 38 && ccms._BlockList [collcount] [collowcount]._BlockType < 50 ? true : false;
						ccms.GenerateColorBlastCandy (ccms._BlockList [collcount] [collowcount]._Candy, 4, false, "-1", infectedFlag);
					}
					break;
				case 25:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						bool infectedFlag = ccms._BlockList [collcount] [collowcount]._BlockType > 38 && ccms._BlockList [collcount] [collowcount]._BlockType < 50 ? true : false;
						ccms.GenerateColorBlastCandy (ccms._BlockList [collcount] [collowcount]._Candy, 5, false, "-1", infectedFlag);
					}
					break;
				case 26:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						bool infectedFlag = ccms._BlockList [collcount] [collowcount]._BlockType > 38 && ccms._BlockList [collcount] [collowcount]._BlockType < 50 ? true : false;
						ccms.GenerateColorBlastCandy (ccms._BlockList [collcount] [collowcount]._Candy, 6, false, "-1", infectedFlag);
					}
					break;
				case 27:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						bool infectedFlag = ccms._BlockList [collcount] [collowcount]._BlockType > 38 && ccms._BlockList [collcount] [collowcount]._BlockType < 50 ? true : false;
						ccms.GenerateColorBlastCandy (ccms._BlockList [collcount] [collowcount]._Candy, 7, false, "-1", infectedFlag);
					}
					break;
				// Codes 28 to 34 make surprise-power candies, 35 to 41 locks and 42 to 48 keys,
				// each for colours 1 to 7 in order.
				case 28:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateSurprisePowerCandy (ccms._BlockList [collcount] [collowcount]._Candy, 1, false, "-1");
					}
					break;
				case 29:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateSurprisePowerCandy (ccms._BlockList [collcount] [collowcount]._Candy, 2, false, "-1");
					}
					break;
				case 30:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateSurprisePowerCandy (ccms._BlockList [collcount] [collowcount]._Candy, 3, false, "-1");
					}
					break;
				case 31:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateSurprisePowerCandy (ccms._BlockList [collcount] [collowcount]._Candy, 4, false, "-1");
					}
					break;
				case 32:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateSurprisePowerCandy (ccms._BlockList [collcount] [collowcount]._Candy, 5, false, "-1");
					}
					break;
				case 33:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateSurprisePowerCandy (ccms._BlockList [collcount] [collowcount]._Candy, 6, false, "-1");
					}
					break;
				case 34:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateSurprisePowerCandy (ccms._BlockList [collcount] [collowcount]._Candy, 7, false, "-1");
					}
					break;
				case 35:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateLock (ccms._BlockList [collcount] [collowcount]._Candy, 1, "-1");
					}
					break;
				case 36:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateLock (ccms._BlockList [collcount] [collowcount]._Candy, 2, "-1");
					}
					break;
				case 37:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateLock (ccms._BlockList [collcount] [collowcount]._Candy, 3, "-1");
					}
					break;
				case 38:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateLock (ccms._BlockList [collcount] [collowcount]._Candy, 4, "-1");
					}
					break;
				case 39:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateLock (ccms._BlockList [collcount] [collowcount]._Candy, 5, "-1");
					}
					break;
				case 40:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateLock (ccms._BlockList [collcount] [collowcount]._Candy, 6, "-1");
					}
					break;
				case 41:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateLock (ccms._BlockList [collcount] [collowcount]._Candy, 7, "-1");
					}
					break;
				case 42:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateKey (ccms._BlockList [collcount] [collowcount]._Candy, 1);
					}
					break;
				case 43:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateKey (ccms._BlockList [collcount] [collowcount]._Candy, 2);
					}
					break;
				case 44:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateKey (ccms._BlockList [collcount] [collowcount]._Candy, 3);
					}
					break;
				case 45:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateKey (ccms._BlockList [collcount] [collowcount]._Candy, 4);
					}
					break;
				case 46:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateKey (ccms._BlockList [collcount] [collowcount]._Candy, 5);
					}
					break;
				case 47:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateKey (ccms._BlockList [collcount] [collowcount]._Candy, 6);
					}
					break;
				case 48:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateKey (ccms._BlockList [collcount] [collowcount]._Candy, 7);
					}
					break;
				// Code 49 places an ingredient and also passes the block. Code 50 calls
				// GenerateDragon; 51, 52 and 95 call GenerateBug with 1, 0 and 2; 53 and 54 call
				// GenerateEgg with 1 and 0.
				case 49:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateIng (ccms._BlockList [collcount] [collowcount]._Candy, ccms._BlockList [collcount] [collowcount]);
					}
					break;
				case 50:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateDragon (ccms._BlockList [collcount] [collowcount]._Candy);
					}
					break;
				case 51:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateBug (ccms._BlockList [collcount] [collowcount]._Candy, 1);
					}
					break;
				case 52:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateBug (ccms._BlockList [collcount] [collowcount]._Candy, 0);
					}
					break;
				case 53:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateEgg (ccms._BlockList [collcount] [collowcount]._Candy, 1);
					}
					break;
				case 54:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateEgg (ccms._BlockList [collcount] [collowcount]._Candy, 0);
					}
					break;
					
					
				// Codes 55 to 75 add power effects in groups of three, powers 2, 1 and 3, with a
				// final argument counting 1 to 7 by group. Code 64 is the first of the fourth
				// group, so power 2 with 4.
				case 55:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 2, false, false, true, false, 1));
					}
					break;
				case 56:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 1, false, false, true, false, 1));
					}
					break;
				case 57:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 3, false, false, true, false, 1));
					}
					break;
					
				case 58:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 2, false, false, true, false, 2));
					}
					break;
				case 59:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 1, false, false, true, false, 2));
					}
					break;
				case 60:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 3, false, false, true, false, 2));
					}
					break;
					
				case 61:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 2, false, false, true, false, 3));
					}
					break;
				case 62:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 1, false, false, true, false, 3));
					}
					break;
				case 63:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 3, false, false, true, false, 3));
					}
					break;
					
				case 64:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 2, false, false, true, false, 4));
					}
					break;
				case 65:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 1, false, false, true, false, 4));
					}
					break;
				case 66:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 3, false, false, true, false, 4));
					}
					break;
					
				case 67:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 2, false, false, true, false, 5));
					}
					break;
				case 68:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 1, false, false, true, false, 5));
					}
					break;
				case 69:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 3, false, false, true, false, 5));
					}
					break;
					
				case 70:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 2, false, false, true, false, 6));
					}
					break;
				case 71:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 1, false, false, true, false, 6));
					}
					break;
				case 72:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 3, false, false, true, false, 6));
					}
					break;
					
				case 73:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 2, false, false, true, false, 7));
					}
					break;
				case 74:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 1, false, false, true, false, 7));
					}
					break;
				case 75:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						StartCoroutine (ccms.AddPowerEffectToCandy (ccms._BlockList [collcount] [collowcount], 3, false, false, true, false, 7));
					}
					break;
					
					
				// Codes 76 to 82 call GenerateObjB with 1 to 7, and 83 calls GenerateObjA. Codes
				// 84 to 89 have no case here and only affect the colour lists.
				case 76:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateObjB (ccms._BlockList [collcount] [collowcount]._Candy, 1);
					}
					break;
				case 77:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateObjB (ccms._BlockList [collcount] [collowcount]._Candy, 2);
					}
					break;
				case 78:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateObjB (ccms._BlockList [collcount] [collowcount]._Candy, 3);
					}
					break;
				case 79:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateObjB (ccms._BlockList [collcount] [collowcount]._Candy, 4);
					}
					break;
				case 80:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateObjB (ccms._BlockList [collcount] [collowcount]._Candy, 5);
					}
					break;
				case 81:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateObjB (ccms._BlockList [collcount] [collowcount]._Candy, 6);
					}
					break;
				case 82:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateObjB (ccms._BlockList [collcount] [collowcount]._Candy, 7);
					}
					break;
				case 83:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateObjA (ccms._BlockList [collcount] [collowcount]._Candy);
					}
					break;
				// Code 90 turns the jelly layer into a visible "rocket-base" sprite before calling
				// GenerateObjD. Code 91 calls GenerateObjC, 92 calls GeneratePlusBlock with the
				// whole block, and 93 and 94 call GenerateDart with 1 and 2.
				case 90:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						tk2dSprite tempsprite = ccms._BlockList [collcount] [collowcount]._Block.FindChild ("root").FindChild ("Jelly_Inner").GetComponent<tk2dSprite> ();
						tempsprite.color = new Color (1f, 1f, 1f, 1f);
						tempsprite.gameObject.SetActive (true);
						tempsprite.SetSprite ("rocket-base");
						ccms.GenerateObjD (ccms._BlockList [collcount] [collowcount]._Candy, 0);
					}
					break;
				case 91:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateObjC (ccms._BlockList [collcount] [collowcount]._Candy, 0);
					}
					break;
				case 92:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GeneratePlusBlock (ccms._BlockList [collcount] [collowcount]);
					}
					break;
				case 93:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateDart (ccms._BlockList [collcount] [collowcount]._Candy, 1);
					}
					break;
				case 94:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateDart (ccms._BlockList [collcount] [collowcount]._Candy, 2);
					}
					break;
				case 95:
					if (ccms._BlockList [collcount] [collowcount]._Candy != null) {
						ccms.GenerateBug (ccms._BlockList [collcount] [collowcount]._Candy, 2);
					}
					break;
				}
				collowcount ++;
			}
			collcount ++;
		}
		
		
		
		
		// The top UI is aligned to the first block: 0.6 above it on 9-column boards and 0.9 above
		// otherwise, capped at 3.2. A first block at y 2.8 on an 8-column board gives 3.7, which
		// is clamped to 3.2.
		float topYposition = 0f;
		
		if (ccms.TotalColumnCount == 9) {
			topYposition = ccms._BlockList [0] [0]._Block.position.y + 0.6f;
		} else {
			topYposition = ccms._BlockList [0] [0]._Block.position.y + 0.9f;
		}
		
		topYposition = topYposition >= 3.2f ? 3.2f : topYposition;
		
		
		Transform objectiveParent = GameObject.Find ("TopUI").transform;
		objectiveParent.localPosition = new Vector3 (objectiveParent.localPosition.x, topYposition, objectiveParent.localPosition.z);
		
		// Objective slots are the children named objective-1 to objective-4, and each objective
		// takes the first inactive one. The order is boss colours, jelly, stone, orders, princess,
		// ingredient; once all four slots are active, later objectives get none.
		Transform objectiveContainer = transform.FindChild ("GamePlayUI").FindChild ("ObjectiveContainer").transform;
		
		// Boss colours try only slots 1 to 3, hide the count text and stop at the first colour
		// with no free slot. setOrderSprite receives colour - 1, the inverse of the orderNo + 1
		// mapping, so a boss colour shows the same icon as the matching order.
		if (ccms.objectives.Length > 6)
		if (ccms.objectives [6])
		for(int ba =0;  ba < ccms.ColorForBossHit.Count; ba ++)
		{
			bool foundObj = false;
			for (int i = 1; i <= 3; i++) {
				Transform child = objectiveContainer.FindChild ("objective-" + i);
				if (child != null) {
					if (!child.gameObject.activeSelf) {
						child.gameObject.SetActive (true);
						
						child.name = "img-gameobjective-" + ccms.ColorForBossHit[ba];
						setOrderSprite (child.FindChild ("img-objective"), ccms.ColorForBossHit[ba] - 1);
						child.FindChild ("txt-Count").gameObject.SetActive (false);
						foundObj = true;
						break;
					}
				}
			}
			if (!foundObj)
			{
				break;
			}
		}
		
		
		
		// The jelly objective shows totalJelly from the block loop.
		if (ccms.objectives [1]) {
			for (int i = 1; i <= 4; i++) {
				Transform child = objectiveContainer.FindChild ("objective-" + i);
				if (child != null) {
					if (!child.gameObject.activeSelf) {
						child.gameObject.SetActive (true);
						
						
						child.name = "ObjJelly";
						tk2dSprite temp = child.FindChild ("img-objective").GetComponent<tk2dSprite> ();
						temp.SetSprite ("objLayer");
						
						child.FindChild ("txt-Count").GetComponent<EasyFontTextMesh> ().text = ccms.totalJelly.ToString ();
						break;
					}
				}
			}
		}
		
		// The stone objective shows totalStone from the block loop.
		if (ccms.objectives.Length > 3)
		if (ccms.objectives [3]) {
			for (int i = 1; i <= 4; i++) {
				Transform child = objectiveContainer.FindChild ("objective-" + i);
				if (child != null) {
					if (!child.gameObject.activeSelf) {
						child.gameObject.SetActive (true);
						
						
						child.name = "ObjStone";
						tk2dSprite temp = child.FindChild ("img-objective").GetComponent<tk2dSprite> ();
						temp.SetSprite ("objWalnut");
						
						child.FindChild ("txt-Count").GetComponent<EasyFontTextMesh> ().text = ccms.totalStone.ToString ();
						break;
					}
				}
			}
		}
		
		// Each order takes a slot named "img-gameobjective-" + order id that shows its icon and
		// count. The loop stops at the first order that finds no free slot.
		if (ccms.objectives [2]) {
			for(int aa=0;  aa < ccms.orderNo.Count; aa ++)
			{
				bool foundObj = false;
				for (int i = 1; i <= 4; i++) {
					Transform child = objectiveContainer.FindChild ("objective-" + i);
					if (child != null) {
						if (!child.gameObject.activeSelf) {
							child.gameObject.SetActive (true);
							
							child.name = "img-gameobjective-" + ccms.orderNo[aa];
							setOrderSprite (child.FindChild ("img-objective"), ccms.orderNo[aa]);
							child.FindChild ("txt-Count").GetComponent<EasyFontTextMesh>().text = ccms.orderCounts[aa].ToString();
							foundObj = true;
							break;
						}
					}
				}
				if (!foundObj)
				{
					break;
				}
			}
		}
		
		// The princess slot, and a birdSound object under this component, appear only when
		// objective 4 is on and isPrincessObjective is still true.
		if (ccms.objectives.Length > 4)
		if (ccms.objectives [4])
		if (isPrincessObjective)
			{
			for (int i = 1; i <= 4; i++) {
				Transform child = objectiveContainer.FindChild ("objective-" + i);
				if (child != null) {
					if (!child.gameObject.activeSelf) {
						child.gameObject.SetActive (true);
						
						
						child.name = "ObjPrincess";
						tk2dSprite temp = child.FindChild ("img-objective").GetComponent<tk2dSprite> ();
						temp.SetSprite ("bird-1");
						
						child.FindChild ("txt-Count").GetComponent<EasyFontTextMesh> ().text = ccms.totalPrincess.ToString ();
						break;
					}
				}
			}
			
			GameObject go = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/birdSound"));
			go.transform.parent = transform;
		}
		
		// Without a princess objective, index 4 is set to false, so later reads of ccms.objectives
		// see no princess goal even though the pieces stay on the board.
		if (!isPrincessObjective)
		if (ccms.objectives.Length > 4)
		if (ccms.objectives [4]) {
			ccms.objectives [4] = false;
		}
		
		// For an ingredient objective, ingCounter starts at the total, a slot is shown, and the
		// exit cells and entry columns are worked out.
		if (ccms.objectives.Length > 5)
		if (ccms.objectives [5]) {
			ccms.ingCounter = ccms.totalIng;
			for (int i = 1; i <= 4; i++) {
				Transform child = objectiveContainer.FindChild ("objective-" + i);
				if (child != null) {
					if (!child.gameObject.activeSelf) {
						child.gameObject.SetActive (true);
						
						child.name = "ObjIng";
						tk2dSprite temp = child.FindChild ("img-objective").GetComponent<tk2dSprite> ();
						temp.SetSprite ("objFish");
						
						child.FindChild ("txt-Count").GetComponent<EasyFontTextMesh> ().text = ccms.totalIng.ToString ();
						break;
					}
				}
			}
			
			//ing
			//ing exit columns
			XElement ingExit = xDoc.Root.Element ("IngredientExitCol");
			// For each listed exit column, the lowest cell with block type above 2 is used, found
			// by scanning up from the bottom row. A column with no such cell adds nothing.
			if (ingExit != null && ingExit.Value.Length > 0) {
				string[] ingExitArray = ingExit.Value.Split (new char[] {','});
				for (int i = 0; i < ingExitArray.Count (); i++) {
					int ingColumn = int.Parse (ingExitArray [i]);
					for (int j=ccms.TotalRowCount-1; j >= 0; j--) {
						if (ccms._BlockList [j] [ingColumn]._BlockType > 2) {
							ccms.ingExit.Add (ccms._BlockList [j] [ingColumn]);
							break;
						}
					}
				}
			} 
			
			// If ingExit is still empty, because the list was missing, empty or matched no cell,
			// each column's lowest cell with type above 2 is used.
			if (ccms.ingExit.Count == 0) {
				for (int i = 0; i < ccms.TotalColumnCount; i++) {
					for (int j=ccms.TotalRowCount-1; j >= 0; j--) {
						if (ccms._BlockList [j] [i]._BlockType > 2) {
							ccms.ingExit.Add (ccms._BlockList [j] [i]);
							break;
						}
					}
				}
			}
			
			//ing columns
			XElement ingEntry = xDoc.Root.Element ("IngredientEntryCol");
			// Entry columns are taken as listed, or every column when the element is missing or
			// empty.
			if (ingEntry != null && ingEntry.Value.Length > 0) {
				string[] ingEntryArray = ingEntry.Value.Split (new char[] {','});
				for (int i = 0; i < ingEntryArray.Count (); i++) {
					int ingColumn = int.Parse (ingEntryArray [i]);
					ccms.ingEntryColumns.Add (ingColumn);
				}
			} 
			
			if (ccms.ingEntryColumns.Count == 0) {
				for (int i = 0; i < ccms.TotalColumnCount; i++) {
					ccms.ingEntryColumns.Add (i);
				}
			}
		}
		
		// Counts the active children of objectiveContainer after every objective has claimed its
		// slot.
		int tempcount = 0;
		foreach (Transform child in objectiveContainer) {
			if (child.gameObject.activeSelf) {
				tempcount ++;
			}
		}
		
		// Boss levels fan out three slots with the outer ones 0.35 lower, set two slots at ±0.4
		// and 0.35 lower, and centre a single slot. Other levels space three slots at -1, 0 and 1,
		// and two at ±0.5. Positions are set on the first children by sibling order, not by which
		// slots are active.
		if (ccms.objectives.Length > 6)
		if (ccms.objectives[6])
		{
		if (tempcount == 3) {
			objectiveContainer.GetChild (0).transform.localPosition = new Vector3 (-.7f, objectiveContainer.GetChild (0).transform.localPosition.y - .35f, objectiveContainer.GetChild (0).transform.localPosition.z);
			objectiveContainer.GetChild (1).transform.localPosition = new Vector3 (0f, objectiveContainer.GetChild (1).transform.localPosition.y, objectiveContainer.GetChild (1).transform.localPosition.z);
			objectiveContainer.GetChild (2).transform.localPosition = new Vector3 (.7f, objectiveContainer.GetChild (2).transform.localPosition.y - .35f, objectiveContainer.GetChild (2).transform.localPosition.z);
		} else if (tempcount == 2) {
			
			objectiveContainer.GetChild (0).transform.localPosition = new Vector3 (-.4f, objectiveContainer.GetChild (0).transform.localPosition.y - .35f, objectiveContainer.GetChild (0).transform.localPosition.z);
			objectiveContainer.GetChild (1).transform.localPosition = new Vector3 (.4f, objectiveContainer.GetChild (1).transform.localPosition.y - .35f, objectiveContainer.GetChild (1).transform.localPosition.z);
			
		} else if (tempcount == 1) {
			
			objectiveContainer.GetChild (0).transform.localPosition = new Vector3 (0f, objectiveContainer.GetChild (0).transform.localPosition.y, objectiveContainer.GetChild (0).transform.localPosition.z);
		}
		} 
		else
		{
			if (tempcount == 3) {
			objectiveContainer.GetChild (0).transform.localPosition = new Vector3 (-1f, objectiveContainer.GetChild (0).transform.localPosition.y, objectiveContainer.GetChild (0).transform.localPosition.z);
			objectiveContainer.GetChild (1).transform.localPosition = new Vector3 (0f, objectiveContainer.GetChild (1).transform.localPosition.y, objectiveContainer.GetChild (1).transform.localPosition.z);
			objectiveContainer.GetChild (2).transform.localPosition = new Vector3 (1f, objectiveContainer.GetChild (2).transform.localPosition.y, objectiveContainer.GetChild (2).transform.localPosition.z);
		} else if (tempcount == 2) {
			
			objectiveContainer.GetChild (0).transform.localPosition = new Vector3 (-.5f, objectiveContainer.GetChild (0).transform.localPosition.y, objectiveContainer.GetChild (0).transform.localPosition.z);
			objectiveContainer.GetChild (1).transform.localPosition = new Vector3 (.5f, objectiveContainer.GetChild (1).transform.localPosition.y, objectiveContainer.GetChild (1).transform.localPosition.z);
			
		} else if (tempcount == 1) {
			
			objectiveContainer.GetChild (0).transform.localPosition = new Vector3 (0f, objectiveContainer.GetChild (0).transform.localPosition.y, objectiveContainer.GetChild (0).transform.localPosition.z);
		}
		}
		
		// Each Stick element names two cells, Block1Row/Block1Col and Block2Row/Block2Col, plus
		// IsBreakable, all required. Count is optional and defaults to 1, values of 0 or less
		// become 1, and unbreakable sticks always get 1. Each ElementAt(i) re-runs the query from
		// the start of the document.
		IEnumerable<XElement> stickList =
			from sticklist in xDoc.Descendants("Stick")
				select sticklist;
		
		if (stickList.Count() > 0) {
			for (int i=0; i < stickList.Count(); i++) {
				XElement curStickElem = stickList.ElementAt(i);
				int block1Row = -1;
				int block1Col = -1;
				int block2Row = -1;
				int block2Col = -1;
				bool isBreakable = false;
				int stickCount = 1;
				
				block1Row = int.Parse(curStickElem.Element("Block1Row").Value);
				block1Col = int.Parse(curStickElem.Element("Block1Col").Value);
				block2Row = int.Parse(curStickElem.Element("Block2Row").Value);
				block2Col = int.Parse(curStickElem.Element("Block2Col").Value);
				isBreakable = bool.Parse(curStickElem.Element("IsBreakable").Value);
				if(curStickElem.Element("Count") != null){
					stickCount = int.Parse(curStickElem.Element("Count").Value);
				}
				if(stickCount <= 0){
					stickCount = 1;
				}
				
				if (isBreakable) {
					ccms.groupOfStick.Add(new StickManager(ccms._BlockList[block1Row][block1Col], ccms._BlockList[block2Row][block2Col], isBreakable, gameBoard.transform, stickCount));
				} else {
					ccms.groupOfStick.Add(new StickManager(ccms._BlockList[block1Row][block1Col], ccms._BlockList[block2Row][block2Col], isBreakable, gameBoard.transform, 1));
				}
			}
		} 
		
		// GenerateStick is called for every StickManager in groupOfStick, including any entries
		// the list held before this call.
		if (ccms.groupOfStick.Count > 0) {
			foreach(StickManager tempSm in ccms.groupOfStick) {
				GenerateStick(tempSm);
			}
		}
		
		// patternHolder is a temporary parent for border pieces: each piece is positioned in its
		// space and then moved under its block.
		GameObject patternHolder = gameBoard.transform.FindChild("pattern").gameObject;
		
		
		
		// Every playable cell, meaning any type other than 0 and 1, gets a BgBox in a
		// checkerboard: bgBox1 where row and column parity match and bgBox2 where they differ, so
		// (0,0) gets bgBox1 and (0,1) gets bgBox2. Cells of type 0 and 1 get a BgBoxMask instead
		// and are collected for the inner-corner pass.
		List<BlockManager> boreCreationBlocks = new List<BlockManager>();
		foreach (List<BlockManager> temp6 in ccms._BlockList) {
			foreach(BlockManager brdMgr in temp6) {
				bool checkPattern = false;
				if(brdMgr._RowID % 2 == 0 && brdMgr._ColumnID % 2 == 0){
					checkPattern = false;
				} else if (brdMgr._RowID % 2 != 0 && brdMgr._ColumnID % 2 != 0) {
					checkPattern = false;
				} else {
					checkPattern = true;
				}
				
				if (brdMgr._BlockType != 1 && brdMgr._BlockType != 0) {
					GameObject bgBox = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBox"));
					if(checkPattern) {
						bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("bgBox2");
					} else {
						bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("bgBox1");
					}
					bgBox.transform.parent = brdMgr._Block;
					bgBox.transform.localPosition = new Vector3(0f, 0f, .5f);
				} else {
					boreCreationBlocks.Add(brdMgr);
					
					GameObject bgMask = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
					bgMask.transform.parent = brdMgr._Block;
					bgMask.transform.localPosition = new Vector3(0f, 0f, .3f);
				}
			}
		}
		
		// Swipe rows set the BgBox of each playable cell to "pet" and rotate it. Direction 0 scans
		// right to left, rotates by -90 and places one Lighting object 0.45 right of the first
		// playable cell. Other directions scan left to right, rotate by 90 and place it 0.45 to
		// the left. The BgBox is found by its instantiated name, "BgBox(Clone)".
		if (ccms.swipeRowId.Count > 0) {
			foreach (int aa in ccms.swipeRowId) {
				bool isFirst = false;
				// IndexOf returns the first match, so a row id listed twice uses the direction of
				// its first entry.
				int dir = ccms.swipeRowDirection[ccms.swipeRowId.IndexOf(aa)];
				
				if (dir == 0) {
					for(int ba=ccms.TotalColumnCount - 1; ba >= 0; ba --)
					{ 
						BlockManager tempBlock = ccms._BlockList[aa][ba];
						
						if (tempBlock._BlockType != 1 && tempBlock._BlockType != 0) {
							GameObject tempObj = tempBlock._Block.FindChild("BgBox(Clone)").gameObject;
							
							GameObject tem1 = null;
							// Only the first playable cell in scan order gets a Lighting object,
							// named "lightingRow" + row; every playable cell in the row gets the
							// "pet" sprite.
							if (!isFirst) {
								//-Only one light per Row,Col
								isFirst = true;	
								tempObj.GetComponent<tk2dSprite>().spriteId = tempObj.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
								
								tem1 = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Lighting")); 
								tem1.name = "lightingRow"+aa;
								tem1.transform.position = new Vector3(tempObj.transform.position.x + .45f, tempObj.transform.position.y, tempObj.transform.position.z - .025f);
								tem1.transform.parent = gameBoard.transform;
							} else {
								tempObj.GetComponent<tk2dSprite>().spriteId = tempObj.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
							}
							
							
							tempObj.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
							if(tem1 != null){
								tem1.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
							}
							
						}
					} 
				} else {
					for(int ba=0; ba < ccms.TotalColumnCount; ba ++)
					{ 
						BlockManager tempBlock = ccms._BlockList[aa][ba];
						
						if (tempBlock._BlockType != 1 && tempBlock._BlockType != 0) {
							GameObject tempObj = tempBlock._Block.FindChild("BgBox(Clone)").gameObject;
							
							GameObject tem1 = null;
							if (!isFirst) {
								isFirst = true;
								tempObj.GetComponent<tk2dSprite>().spriteId = tempObj.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
								
								tem1 = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Lighting")); 
								tem1.name = "lightingRow"+aa;
								
								tem1.transform.position = new Vector3(tempObj.transform.position.x - .45f, tempObj.transform.position.y, tempObj.transform.position.z - .025f);
								tem1.transform.parent = gameBoard.transform;
							} else {
								tempObj.GetComponent<tk2dSprite>().spriteId = tempObj.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
							}
							
							
							tempObj.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
							if(tem1 != null){
								tem1.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
							}
						}
					} 
				}
			}
		}
		
		// Swipe columns follow the same pattern. Direction 0 scans bottom to top, rotates by 180
		// and places the light 0.45 below; other directions scan top to bottom and place it 0.45
		// above, with no rotation set in that branch.
		if (ccms.swipeColId.Count > 0) {
			foreach (int aa in ccms.swipeColId) {
				bool isFirst = false;
				int dir = ccms.swipeColDirection[ccms.swipeColId.IndexOf(aa)];
				if (dir == 0) {
					for(int ba=ccms.TotalRowCount - 1; ba >= 0; ba --)
					{ 
						BlockManager tempBlock = ccms._BlockList[ba][aa];
						
						if (tempBlock._BlockType != 1 && tempBlock._BlockType != 0) {
							GameObject tempObj = tempBlock._Block.FindChild("BgBox(Clone)").gameObject;
							
							GameObject tem1 = null;
							if (!isFirst) {
								isFirst = true;
								tempObj.GetComponent<tk2dSprite>().spriteId = tempObj.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
								
								tem1 = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Lighting")); 
								tem1.name = "lightingCol"+aa;
								
								tem1.transform.position = new Vector3(tempObj.transform.position.x , tempObj.transform.position.y - .45f, tempObj.transform.position.z - .025f);
								tem1.transform.parent = gameBoard.transform;
							}  else {
								tempObj.GetComponent<tk2dSprite>().spriteId = tempObj.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
							}
							
							
							tempObj.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
							if(tem1 != null){
								tem1.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
							}
						}
					} 
				} else {
					for(int ba=0; ba < ccms.TotalRowCount; ba ++)
					{ 
						BlockManager tempBlock = ccms._BlockList[ba][aa];
						
						if (tempBlock._BlockType != 1 && tempBlock._BlockType != 0) {
							GameObject tempObj = tempBlock._Block.FindChild("BgBox(Clone)").gameObject;
							
							GameObject tem1 = null;
							if (!isFirst) {
								isFirst = true;
								tempObj.GetComponent<tk2dSprite>().spriteId = tempObj.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
								
								tem1 = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Lighting")); 
								tem1.name = "lightingCol"+aa;
								
								tem1.transform.position = new Vector3(tempObj.transform.position.x , tempObj.transform.position.y + .45f, tempObj.transform.position.z - .025f);
								tem1.transform.parent = gameBoard.transform;
							} else {
								tempObj.GetComponent<tk2dSprite>().spriteId = tempObj.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
							}
						}
					} 
				}
			}
		}
		
		
		// Border lines mark the ends of each run of playable cells along a scan. Scanning each
		// column downward places BorderLineT 0.4181 above the first playable cell after a gap and
		// adds that cell to bottomCollector; the upward scan places BorderLineB below and fills
		// topCollector. Row scans place rotated lines and fill leftCollector and rightCollector.
		List<BlockManager> topCollector = new List<BlockManager> ();
		List<BlockManager> bottomCollector = new List<BlockManager> ();
		List<BlockManager> leftCollector = new List<BlockManager> ();
		List<BlockManager> rightCollector = new List<BlockManager> ();
		
		for(int ba=0; ba < ccms.TotalColumnCount; ba ++)
		{ 
			bool isblocThere = false;
			
			for(int aa=0; aa < ccms.TotalRowCount; aa ++)
			{ 
				BlockManager tempBlock = ccms._BlockList[aa][ba];
				// A type 0 or 1 cell clears isblocThere, so a column with a hole gets a new line
				// after each gap, not only one at the top.
				if(tempBlock._BlockType != 1 && tempBlock._BlockType != 0 && !isblocThere){
					GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BorderLine"));
					tempObj.name = "BorderLineT";
					tempObj.transform.parent = patternHolder.transform;
					tempObj.transform.localPosition = new Vector3(tempBlock._Block.localPosition.x, tempBlock._Block.localPosition.y + .4181f, -4.01f);
					
					// Each piece is positioned in patternHolder space and then reparented. Unity
					// keeps the world position when the parent changes, so only z is reset, to
					// 0.49 in block space.
					tempObj.transform.parent = tempBlock._Block;
					tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 
					                                              0.49f);
					bottomCollector.Add(tempBlock);
					isblocThere = true;
				} else if(tempBlock._BlockType == 1 || tempBlock._BlockType == 0) { 
					isblocThere = false;
				}
			}
			
		}
		
		for(int ba= 0; ba < ccms.TotalColumnCount; ba ++)
		{ 
			bool isblocThere = false;
			for(int aa = ccms.TotalRowCount-1; aa >= 0; aa --)
			{ 
				BlockManager tempBlock = ccms._BlockList[aa][ba];
				if(tempBlock._BlockType != 1 && tempBlock._BlockType != 0 && !isblocThere){
					GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BorderLine"));
					tempObj.name = "BorderLineB";
					tempObj.transform.parent = patternHolder.transform;
					tempObj.transform.localPosition = new Vector3(tempBlock._Block.localPosition.x, tempBlock._Block.localPosition.y - .4181f, -4.01f);
					
					tempObj.transform.parent = tempBlock._Block;
					tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 
					                                              0.49f);
					
					// topCollector receives the cells that got a line below them, the mirror of
					// bottomCollector.
					topCollector.Add(tempBlock);
					isblocThere = true;
				} else if(tempBlock._BlockType == 1 || tempBlock._BlockType == 0) { 
					isblocThere = false;
				}
			}
		}
		
		for(int ba=0; ba < ccms.TotalRowCount; ba ++)
		{ 
			bool isblocThere = false;
			for(int aa=0; aa < ccms.TotalColumnCount; aa ++)
			{ 
				BlockManager tempBlock = ccms._BlockList[ba][aa];
				if(tempBlock._BlockType != 1 && tempBlock._BlockType != 0 && !isblocThere){
					GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BorderLine"));
					tempObj.name = "BorderLineL";
					tempObj.transform.parent = patternHolder.transform;
					tempObj.transform.localPosition = new Vector3(tempBlock._Block.localPosition.x - .4181f, tempBlock._Block.localPosition.y, -4.01f);
					
					tempObj.transform.localEulerAngles = new Vector3(tempObj.transform.localEulerAngles.x, tempObj.transform.localEulerAngles.y, 90f);
					
					tempObj.transform.parent = tempBlock._Block;
					tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 
					                                              0.49f);
					
					leftCollector.Add(tempBlock);
					isblocThere = true;
				} else if(tempBlock._BlockType == 1 || tempBlock._BlockType == 0) { 
					isblocThere = false;
				}
			}
		}
		
		for(int ba=0; ba < ccms.TotalRowCount; ba ++)
		{ 
			bool isblocThere = false;
			for(int aa=ccms.TotalColumnCount-1; aa >= 0; aa --)
			{ 
				BlockManager tempBlock = ccms._BlockList[ba][aa];
				if(tempBlock._BlockType != 1 && tempBlock._BlockType != 0 && !isblocThere){
					GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BorderLine"));
					tempObj.name = "BorderLineR";
					tempObj.transform.parent = patternHolder.transform;
					tempObj.transform.localPosition = new Vector3(tempBlock._Block.localPosition.x + .4181f, tempBlock._Block.localPosition.y, -4.01f);
					
					
					
					tempObj.transform.localEulerAngles = new Vector3(tempObj.transform.localEulerAngles.x, tempObj.transform.localEulerAngles.y, 90f);
					
					tempObj.transform.parent = tempBlock._Block;
					tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 
					                                              0.49f);
					
					rightCollector.Add(tempBlock);
					isblocThere = true;
				} else if(tempBlock._BlockType == 1 || tempBlock._BlockType == 0) { 
					isblocThere = false;
				}
			}
		}
		
		
		//-----corner
		foreach (BlockManager brdMgr in boreCreationBlocks) {
			// Inner corners around each empty cell: when the cell below begins a run from the top
			// and the cell to the left ends a run on the right, a border-3 angle flipped on Y goes
			// at this cell's lower-left. The other three checks handle lower-right, upper-left and
			// upper-right the same way, each bounds-guarded before indexing.
			if(brdMgr._RowID + 1 < ccms.TotalRowCount)
			if (bottomCollector.Contains(ccms._BlockList[brdMgr._RowID + 1][brdMgr._ColumnID])){
				if (brdMgr._ColumnID - 1 >= 0)
				if (rightCollector.Contains(ccms._BlockList[brdMgr._RowID][brdMgr._ColumnID - 1])) {
					GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BorderAngle"));
					tempObj.transform.parent = patternHolder.transform;
					tempObj.transform.localPosition = new Vector3(brdMgr._Block.localPosition.x - .2041f, brdMgr._Block.localPosition.y - .206f, -4.02f);
					tempObj.GetComponent<tk2dSprite>().FlipY = true;
					
					 tempObj.GetComponent<tk2dSprite>().SetSprite("border-3");
					tempObj.transform.parent = brdMgr._Block;
					tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 
					                                              0.49f);
				} 
				
				// Lower-right inner corner: the cell to the right begins a run from the left, and
				// the angle is flipped on both axes.
				if(brdMgr._RowID + 1 < ccms.TotalRowCount && brdMgr._ColumnID + 1 < ccms.TotalColumnCount)
				if (leftCollector.Contains(ccms._BlockList[brdMgr._RowID][brdMgr._ColumnID + 1])) {
				{
					GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BorderAngle"));
					tempObj.transform.parent = patternHolder.transform;
					tempObj.transform.localPosition = new Vector3(brdMgr._Block.localPosition.x + .2041f, brdMgr._Block.localPosition.y - .206f, -4.02f);
					tempObj.GetComponent<tk2dSprite>().FlipY = true;
					tempObj.GetComponent<tk2dSprite>().FlipX = true;
					
					tempObj.GetComponent<tk2dSprite>().SetSprite("border-3");
					tempObj.transform.parent = brdMgr._Block;
					tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 
					                                              0.49f);
				} 
				}
			}
			
			
			// The upper inner corners use the cell above ending a run at the bottom. The left-side
			// angle is unflipped, and the right-side angle is flipped on X.
			if(brdMgr._RowID - 1 >= 0)
			if (topCollector.Contains(ccms._BlockList[brdMgr._RowID - 1][brdMgr._ColumnID])){
				if (brdMgr._ColumnID - 1 >= 0)
				if (rightCollector.Contains(ccms._BlockList[brdMgr._RowID][brdMgr._ColumnID - 1])) {
					GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BorderAngle"));
					tempObj.transform.parent = patternHolder.transform;
					tempObj.transform.localPosition = new Vector3(brdMgr._Block.localPosition.x - .2041f, brdMgr._Block.localPosition.y + .206f, -4.02f);
					 tempObj.GetComponent<tk2dSprite>().SetSprite("border-3");
					tempObj.transform.parent = brdMgr._Block;
					tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 
					                                              0.49f);
				} 
				
				if(brdMgr._ColumnID + 1 < ccms.TotalColumnCount)
				if (brdMgr._RowID - 1 >= 0)
				if (leftCollector.Contains(ccms._BlockList[brdMgr._RowID][brdMgr._ColumnID + 1])) {
					GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BorderAngle"));
					tempObj.transform.parent = patternHolder.transform;
					tempObj.transform.localPosition = new Vector3(brdMgr._Block.localPosition.x + .2041f, brdMgr._Block.localPosition.y + .206f, -4.02f);
					tempObj.GetComponent<tk2dSprite>().FlipX = true;
					
					tempObj.GetComponent<tk2dSprite>().SetSprite("border-3");
					tempObj.transform.parent = brdMgr._Block;
					tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 
					                                              0.49f);
				} 
			}
		}
		
		//-----corner
		foreach (List<BlockManager> brdMgrs in ccms._BlockList) {
			// Outer corners: a cell that ends runs in two directions gets an angle when both
			// neighbours on those sides are off the board or of type below 2, and then loses its
			// BorderLine children. BorderAngle1 is lower-right, 2 lower-left, 3 upper-left and 4
			// upper-right.
			foreach (BlockManager brdMgr in brdMgrs) {
				if (topCollector.Contains(brdMgr) && rightCollector.Contains(brdMgr)) {
					//---corner logic start
					BlockManager rightBlockMgr = null;
					BlockManager bottomBlockMgr = null;
					
					if (brdMgr._ColumnID + 1 < ccms.TotalColumnCount) {
						rightBlockMgr = ccms._BlockList[brdMgr._RowID][brdMgr._ColumnID + 1];
					}
					
					if (brdMgr._RowID + 1 < ccms.TotalRowCount) {
						bottomBlockMgr = ccms._BlockList[brdMgr._RowID + 1][brdMgr._ColumnID];
					}
					
					if (rightBlockMgr == null || (rightBlockMgr != null && rightBlockMgr._BlockType < 2)) {
						if (bottomBlockMgr == null || (bottomBlockMgr != null && bottomBlockMgr._BlockType < 2)) {
							GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BorderAngle"));
							tempObj.name = "BorderAngle1";
							tempObj.transform.parent = patternHolder.transform;
							tempObj.transform.localPosition = new Vector3(brdMgr._Block.localPosition.x + .251f, brdMgr._Block.localPosition.y - .251f, -4.02f);
							tempObj.GetComponent<tk2dSprite>().FlipX = true;
							tempObj.GetComponent<tk2dSprite>().FlipY = true;
							
							tempObj.transform.parent = brdMgr._Block;
							tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 
							                                              0.49f);
							
							
							
							
							// Destroy takes effect at the end of the frame, so this loop over
							// children is not disturbed. The angle just added survives because its
							// name does not contain "BorderLine".
							foreach (Transform child in brdMgr._Block) {
								if (child.name.Contains("BorderLine")) {
									Destroy(child.gameObject);
								}
							}
						}
					}
				}
				
				if (topCollector.Contains(brdMgr) && leftCollector.Contains(brdMgr)) {
					//---corner logic start
					BlockManager leftBlockMgr = null;
					BlockManager bottomBlockMgr = null;
					
					if (brdMgr._ColumnID - 1 >= 0) {
						leftBlockMgr = ccms._BlockList[brdMgr._RowID][brdMgr._ColumnID - 1];
					}
					
					if (brdMgr._RowID + 1 < ccms.TotalRowCount) {
						bottomBlockMgr = ccms._BlockList[brdMgr._RowID + 1][brdMgr._ColumnID];
					}
					
					if (leftBlockMgr == null || (leftBlockMgr != null && leftBlockMgr._BlockType < 2)) {
						if (bottomBlockMgr == null || (bottomBlockMgr != null && bottomBlockMgr._BlockType < 2)) {
							GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BorderAngle"));
							tempObj.name = "BorderAngle2";
							tempObj.transform.parent = patternHolder.transform;
							tempObj.transform.localPosition = new Vector3(brdMgr._Block.localPosition.x - .251f, brdMgr._Block.localPosition.y - .251f, -4.02f);
							tempObj.GetComponent<tk2dSprite>().FlipY = true;
							
							tempObj.transform.parent = brdMgr._Block;
							tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 
							                                              0.49f);
							
							foreach (Transform child in brdMgr._Block) {
								if (child.name.Contains("BorderLine")) {
									Destroy(child.gameObject);
								}
							}
						}
					}
				}
				
				if (bottomCollector.Contains(brdMgr) && leftCollector.Contains(brdMgr)) {
					//---corner logic start
					BlockManager leftBlockMgr = null;
					BlockManager topBlockMgr = null;
					
					if (brdMgr._ColumnID - 1 >= 0) {
						leftBlockMgr = ccms._BlockList[brdMgr._RowID][brdMgr._ColumnID - 1];
					}
					
					if (brdMgr._RowID - 1 >= 0) {
						topBlockMgr = ccms._BlockList[brdMgr._RowID - 1][brdMgr._ColumnID];
					}
					
					if (leftBlockMgr == null || (leftBlockMgr != null && leftBlockMgr._BlockType < 2)) {
						if (topBlockMgr == null || (topBlockMgr != null && topBlockMgr._BlockType < 2)) {
							GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BorderAngle"));
							tempObj.name = "BorderAngle3";
							tempObj.transform.parent = patternHolder.transform;
							tempObj.transform.localPosition = new Vector3(brdMgr._Block.localPosition.x - .251f, brdMgr._Block.localPosition.y + .251f, -4.02f);
							
							tempObj.transform.parent = brdMgr._Block;
							tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 
							                                              0.49f);
							
							foreach (Transform child in brdMgr._Block) {
								if (child.name.Contains("BorderLine")) {
									Destroy(child.gameObject);
								}
							}
						}
					}
				}
				
				if (bottomCollector.Contains(brdMgr) && rightCollector.Contains(brdMgr)) {
					//---corner logic start
					BlockManager rightBlockMgr = null;
					BlockManager topBlockMgr = null;
					
					if (brdMgr._ColumnID + 1 < ccms.TotalColumnCount) {
						rightBlockMgr = ccms._BlockList[brdMgr._RowID][brdMgr._ColumnID + 1];
					}
					
					if (brdMgr._RowID - 1 >= 0) {
						topBlockMgr = ccms._BlockList[brdMgr._RowID - 1][brdMgr._ColumnID];
					}
					
					if (rightBlockMgr == null || (rightBlockMgr != null && rightBlockMgr._BlockType < 2)) {
						if (topBlockMgr == null || (topBlockMgr != null && topBlockMgr._BlockType < 2)) {
							GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BorderAngle"));
							tempObj.name = "BorderAngle4";
							tempObj.transform.parent = patternHolder.transform;
							tempObj.transform.localPosition = new Vector3(brdMgr._Block.localPosition.x + .251f, brdMgr._Block.localPosition.y + .251f, -4.02f);
							tempObj.GetComponent<tk2dSprite>().FlipX = true;
							
							tempObj.transform.parent = brdMgr._Block;
							tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 
							                                              0.49f);
							
							foreach (Transform child in brdMgr._Block) {
								if (child.name.Contains("BorderLine")) {
									Destroy(child.gameObject);
								}
							}
						}
					}	
				}
				//---start case if holder has 4 borders
				if (topCollector.Contains(brdMgr) && bottomCollector.Contains(brdMgr) && leftCollector.Contains(brdMgr) && rightCollector.Contains(brdMgr)) {
					// A cell with lines on all four sides has its angles set to border-3. It also
					// matches every three-sided test below, so the last of those that applies sets
					// the final sprite.
					foreach (Transform child in brdMgr._Block.transform) {
						if (child.name.Contains("BorderAngle")) {
							tk2dSprite tempsprite = child.GetComponent<tk2dSprite> ();
							tempsprite.spriteId = tempsprite.GetSpriteIdByName ("border-3");
						}
					}
				}
				//---end case if corner holder has 4 borders
				//---start once horizontal corner removed
				if (topCollector.Contains(brdMgr) && bottomCollector.Contains(brdMgr) && rightCollector.Contains(brdMgr)) {
					//---corner logic start
					BlockManager rightBlockMgr = null;
					// For cells with top, bottom and right lines, the neighbour at ColumnID - 1
					// decides: border-4 when it carries a top or bottom line, border-3 otherwise.
					// Off the board that neighbour stays null, and Contains(null) is false.
					if (brdMgr._ColumnID - 1 >= 0) {
						rightBlockMgr = ccms._BlockList[brdMgr._RowID][brdMgr._ColumnID - 1];
					}
					bool isTopValid = topCollector.Contains(rightBlockMgr);
					bool isBottomValid = bottomCollector.Contains(rightBlockMgr);
					
					//---rule 1
					
					foreach (Transform child in brdMgr._Block.transform) {
						
						if (child.name.Contains("BorderAngle")) {
							tk2dSprite tempsprite = child.GetComponent<tk2dSprite> ();
							if (isTopValid || isBottomValid) {
								tempsprite.spriteId = tempsprite.GetSpriteIdByName ("border-4");
							}  else {
								tempsprite.spriteId = tempsprite.GetSpriteIdByName ("border-3");
							}
						}
					}
					//---corner logic end
				}
				
				//---end once horizontal corner removed
				//---start once vertical corner removed
				if (topCollector.Contains(brdMgr) && leftCollector.Contains(brdMgr) && rightCollector.Contains(brdMgr)) {
					//---corner logic start
					BlockManager topBlockMgr = null;
					// For top, left and right lines, the cell above decides: border-5 when it
					// carries a left or right line, border-3 otherwise.
					if (brdMgr._RowID - 1 >= 0) {
						topBlockMgr = ccms._BlockList[brdMgr._RowID - 1][brdMgr._ColumnID];
					}
					
					bool isLeftValid = rightCollector.Contains(topBlockMgr);
					bool isRightValid = leftCollector.Contains(topBlockMgr);
					
					//---rule 1
					foreach (Transform child in brdMgr._Block.transform) {
						if (child.name.Contains("BorderAngle")) {
							tk2dSprite tempsprite = child.GetComponent<tk2dSprite> ();
							if (isLeftValid || isRightValid) {
								tempsprite.spriteId = tempsprite.GetSpriteIdByName ("border-5");
							} else {
								tempsprite.spriteId = tempsprite.GetSpriteIdByName ("border-3");
							}
						}
					}
					//---corner logic end
				}
				
				//---end once vertical corner removed
				//---start once horizontal corner removed
				if (topCollector.Contains(brdMgr) && leftCollector.Contains(brdMgr) && bottomCollector.Contains(brdMgr)) {
					//---corner logic start
					BlockManager rightBlockMgr = null;
					
					// For top, left and bottom lines, the cell at ColumnID + 1 decides between
					// border-4 and border-3.
					if (brdMgr._ColumnID + 1 < ccms.TotalColumnCount) {
						rightBlockMgr = ccms._BlockList[brdMgr._RowID][brdMgr._ColumnID + 1];
					}
					
					bool isTopValid = topCollector.Contains(rightBlockMgr);
					bool isBottomValid = bottomCollector.Contains(rightBlockMgr);
					
					//---rule 1
					foreach (Transform child in brdMgr._Block.transform) {
						if (child.name.Contains("BorderAngle")) {
							tk2dSprite tempsprite = child.GetComponent<tk2dSprite> ();
							if (isTopValid || isBottomValid) {
								tempsprite.spriteId = tempsprite.GetSpriteIdByName ("border-4");
							} else {
								tempsprite.spriteId = tempsprite.GetSpriteIdByName ("border-3");
							}
						}
					}
					//---corner logic end
				}
				//---end once horizontal corner removed
				//---start once vertical corner removed
				if (leftCollector.Contains(brdMgr) && bottomCollector.Contains(brdMgr) && rightCollector.Contains(brdMgr)) {
					//---corner logic start
					BlockManager bottomBlockMgr = null;
					
					// For left, bottom and right lines, the cell below decides between border-5
					// and border-3.
					if (brdMgr._RowID + 1 < ccms.TotalRowCount) {
						bottomBlockMgr = ccms._BlockList[brdMgr._RowID + 1][brdMgr._ColumnID];
					}
					
					bool isLeftValid = leftCollector.Contains(bottomBlockMgr);
					bool isRightValid = rightCollector.Contains(bottomBlockMgr);
					
					//---rule 1
					foreach (Transform child in brdMgr._Block.transform) {
						if (child.name.Contains("BorderAngle")) {
							tk2dSprite tempsprite = child.GetComponent<tk2dSprite> ();
							if (isLeftValid || isRightValid) {
								tempsprite.spriteId = tempsprite.GetSpriteIdByName ("border-5");
							} else {
								tempsprite.spriteId = tempsprite.GetSpriteIdByName ("border-3");
							}
						}
					}
					//---corner logic end
				}
				//---end once vertical corner removed
			}
		}
		
		// Each ingredient exit cell gets a Fish_Trempoline 0.25 below its world position and 0.1
		// behind it, then parented to the block.
		if (ccms.ingExit.Count > 0) {
			foreach (BlockManager brdMgr in ccms.ingExit) {
				GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/Popups/Fish_Trempoline"));
				tempObj.transform.localPosition = new Vector3 (brdMgr._Block.transform.position.x, brdMgr._Block.transform.position.y - .25f, brdMgr._Block.transform.position.z + .1f);
				tempObj.transform.parent = brdMgr._Block;
			}
		}
		
		// movingRowAnimation runs as a coroutine alongside the rest of the level start.
		StartCoroutine (movingRowAnimation ());
		
		// Boards with 9 rows or 9 columns are scaled to 0.889 before SetBoardPosition places the
		// board. The board is activated last, once all its children exist.
		if (ccms.TotalColumnCount == 9 || ccms.TotalRowCount == 9) {
			gameBoard.transform.localScale = new Vector3 (.889f, .889f, 1);
		}
		
		SetBoardPosition ();
		
		gameBoard.SetActive (true);
	}
}
