/*
 * Builds a level XML file from the editor's current board and settings, by filling in a copy of a
 * template loaded from Resources and saving it under the persistent data path. SaveThisLevel first
 * walks every grid cell, writing each row of block and candy tags as a comma-separated string and
 * raising contain* flags for the piece types it finds. Later sections read those flags, and some
 * set more of them, so each feature's settings element is written only when that feature is on the
 * board or is otherwise enabled. Blank or zero fields get default values written back into the
 * editor's fields, so the defaults stay in place after saving.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Linq;

public partial class GameEditor : MonoBehaviour
{
	/// <summary>
	/// Nothing is written unless the block container has children; on an empty board no defaults
	/// are applied and no file is saved.
	/// </summary>
	private void SaveThisLevel()
	{
		// These flags record which special pieces occur on the board, in the falling-piece list or
		// in surprise lists. Each flag decides whether its settings element is added further down.
		bool containCandyCount = false;
		bool containIceCounter = false;
		bool containSurprisePower = false;
		bool containColorBlast = false;

		bool containLockCounter = false;
		bool containDartCounter = false;

		bool containTimeAdd = false;
		bool containMoveAdd = false;
		bool containPosBugMove = false;
		bool containNegBugMove = false;
		bool containSpiderMove = false;

		// A board with no children under BlockContainer is taken as not yet built, so the whole
		// save is skipped.
		if (BlockContainer.transform.childCount > 0)
		{
			// A blank or "0" level number becomes "1". The value is kept in Constants, so it names
			// the saved file and later saves.
			if (Constants.LevelNo.Equals(string.Empty) || Constants.LevelNo.Equals("0"))
			{
				Constants.LevelNo = "1";
            }

			// A blank or "0" limit becomes 25. It is written as NoOfMoves or TotalTime depending
			// on the mode chosen below.
			if (moveORtime.Equals(string.Empty) || moveORtime.Equals("0"))
			{
				moveORtime = "25";
            }

			XDocument xDoc = new XDocument();
			// The template is expected to already contain Block, Candy, NoOfColors, Mode,
			// Objectives and Star elements. Those elements are filled in place, and Element()
			// returns null for any that are missing, which makes the later accesses throw.
			xDoc = XDocument.Parse(Resources.Load("Xmls/Levels/LevelTemplate").ToString());
			string candyTag = string.Empty;

			// NoOfRows and NoOfColumns are parsed with int.Parse on every pass, so they must hold
			// plain integers or a FormatException stops the save.
			for (int rows = 0; rows < int.Parse(NoOfRows); rows++)
			{
				string blockTag = string.Empty;
				string candyTagRow = string.Empty;
				for (int cols = 0; cols < int.Parse(NoOfColumns); cols++)
				{
					// Each cell relies on child objects named Block_r_c and Candy_r_c; if one is
					// missing, FindChild returns null and reading its tag throws.
					blockTag = blockTag + BlockContainer.transform.FindChild("Block_" + rows.ToString() + "_" + cols.ToString()).tag;

					// The candy tag is kept in a variable outside the loop so the switch below can
					// test the cell that was just read.
					candyTag = CandyContainer.transform.FindChild("Candy_" + rows.ToString() + "_" + cols.ToString()).tag;
					candyTagRow = candyTagRow + candyTag;

					// Only the tags listed here raise a flag; any other tag is written to the row
					// string and has no further effect.
					switch (candyTag)
					{
						case "16": containCandyCount = true;
                            break;

						case "12": containIceCounter = true;
                            break;

						case "17":
							containTimeAdd = true;
							break;

						case "18":
							containMoveAdd = true;
							break;

						case "21":
						case "22":
						case "23":
						case "24":
						case "25":
						case "26":
						case "27": containColorBlast = true;
							break;

						case "28":
						case "29":
						case "30":
						case "31":
						case "32":
						case "33":
						case "34": containSurprisePower = true;
							break;

						case "35":
						case "36":
						case "37":
						case "38":
						case "39":
						case "40":
						case "41": containLockCounter = true;
							break;

						case "51":
						case "53":
							containPosBugMove = true;
							break;

						case "52":
						case "54":
							containNegBugMove = true;
							break;

						case "93":
						case "94":
							containDartCounter = true;
							break;

						case "95":
							containSpiderMove = true;
							break;
					}

					// Commas go between cells but not after the last column. For three columns
					// with candy tags "1", "1" and "0", the row becomes "1,1,0".
					if (cols != int.Parse(NoOfColumns) - 1)
					{
						blockTag = blockTag + ",";
						candyTagRow = candyTagRow + ",";
					}
				}

				// Each board row adds one BlockTag and one CandyTag element, in row order, so a
				// reader can rebuild the grid row by row.
				XElement blockRow = new XElement("BlockTag", blockTag);
				xDoc.Root.Element("Block").Add(blockRow);

				blockRow = new XElement("CandyTag", candyTagRow);
				xDoc.Root.Element("Candy").Add(blockRow);
			}

			//Game Mode Info
			if (Colors.Equals(string.Empty) || Colors.Equals("0"))
			{
				Colors = "7";
            }

			// A colour count of 2 is raised to 3, and blank or "0" became 7 just above. Every
			// other value is stored as typed.
			if (Colors.Equals("2"))
			{
				Colors = "3";
            }

			xDoc.Root.Element("NoOfColors").Value = Colors;

			// The same moveORtime value is used for both modes; only the element name, NoOfMoves
			// or TotalTime, tells the two apart.
			if (moves)
			{
				xDoc.Root.Element("Mode").Value = "Moves";

				XElement elemMoves = new XElement("NoOfMoves", moveORtime);
				xDoc.Root.Add(elemMoves);
			}
			else
			{
				xDoc.Root.Element("Mode").Value = "Time";

				XElement elemTime = new XElement("TotalTime", moveORtime);
				xDoc.Root.Add(elemTime);
            }

			#region Container
			// Container entries are kept or dropped by index across several parallel lists.
			// princessX, princessY, princessRow, princessCol, flipShape and customDesign must each
			// have at least totalAvailablePrincess items.
			if (princesss)
			{
				List<int> unusedIds = new List<int>();
				string cpbX = string.Empty;
				string cpbY = string.Empty;
				string cpRow = string.Empty;
				string cpCol = string.Empty;
				string cpbF = string.Empty;

				// An entry is skipped if any of its four coordinates is "-1" or empty, so a
				// half-filled entry is never written.
				for (int i = 0; i < totalAvailablePrincess; i++)
				{
					if (princessX[i].Equals("-1") || princessY[i].Equals("-1") || princessRow[i].Equals("-1") || princessCol[i].Equals("-1") || princessX[i].Equals(string.Empty) || princessY[i].Equals(string.Empty) || princessRow[i].Equals(string.Empty) || princessCol[i].Equals(string.Empty))
					{
						unusedIds.Add(i);
                    }
                }

				// The output lists stay aligned by position: the nth value in each comma string
				// belongs to the same kept entry.
				for (int i = 0; i < totalAvailablePrincess; i++)
				{
					if (!unusedIds.Contains(i))
					{
						cpbX = cpbX + princessX[i] + ",";
						cpbY = cpbY + princessY[i] + ",";
						cpbF = cpbF + flipShape[i] + ",";

						// For custom designs, "10" is put in front of the row and column values. A
						// row of "3" is written as "103".
						if (customDesign[i])
						{
							cpRow = cpRow + "10" + princessRow[i] + ",";
							cpCol = cpCol + "10" + princessCol[i] + ",";
						}
						else
						{
							cpRow = cpRow + princessRow[i] + ",";
							cpCol = cpCol + princessCol[i] + ",";
						}
					}
				}

				// Every kept entry adds a trailing comma to each string, so one character is cut
				// from each. If nothing was kept, the strings stay empty.
				if (cpbX.Length > 0)
				{
					cpbX = cpbX.Substring(0, cpbX.Length - 1);
					cpbY = cpbY.Substring(0, cpbY.Length - 1);
					cpRow = cpRow.Substring(0, cpRow.Length - 1);
					cpCol = cpCol.Substring(0, cpCol.Length - 1);
					cpbF = cpbF.Substring(0, cpbF.Length - 1);

					// These locals hide the princessX and princessY fields inside this block, and
					// the fields are no longer read after this point.
					XElement princessX = new XElement("PrincessBlockX", cpbX);
					XElement princessY = new XElement("PrincessBlockY", cpbY);
					XElement princessSizeRow = new XElement("PrincessSizeRow", cpRow);
					XElement princessSizeCol = new XElement("PrincessSizeCol", cpCol);
					XElement flip = new XElement("PrincessFlip", cpbF);

					xDoc.Root.Add(princessX);
					xDoc.Root.Add(princessY);
					xDoc.Root.Add(princessSizeRow);
					xDoc.Root.Add(princessSizeCol);
					xDoc.Root.Add(flip);

					XElement container = new XElement("FillPrincess", fillPrincess.ToString());
					xDoc.Root.Add(container);

					container = new XElement("IsPrincessObj", isPrincessObj.ToString());
					xDoc.Root.Add(container);

					container = new XElement("DoubleLayer", doubleLayerPrincess.ToString());
					xDoc.Root.Add(container);
				}
				else
				{
					// When no entry is usable, the container goal is switched off. This has to
					// happen before the score default and the Objectives line read princesss.
					princesss = false;
				}
			}
			#endregion

			#region Ringggs
			// Ring entries are filtered the same way as container entries. The loop bound is
			// totalAvailablePrincess, so the ring lists must be at least that long.
			if (ringggUsed)
			{
				List<int> unusedIds = new List<int>();
				string ringggX = string.Empty;
				string ringggY = string.Empty;
				string ringggRow = string.Empty;
				string ringggCol = string.Empty;

				for (int i = 0; i < totalAvailablePrincess; i++)
				{
					if (this.ringggX[i].Equals("-1") || this.ringggY[i].Equals("-1") || this.ringggRow[i].Equals("-1") || this.ringggCol[i].Equals("-1") || this.ringggX[i].Equals(string.Empty) || this.ringggY[i].Equals(string.Empty) || this.ringggRow[i].Equals(string.Empty) || this.ringggCol[i].Equals(string.Empty))
					{
						unusedIds.Add(i);
                    }
                }

				for (int i = 0; i < totalAvailablePrincess; i++)
				{
					if (!unusedIds.Contains(i))
					{
						ringggX = ringggX + this.ringggX[i] + ",";
						ringggY = ringggY + this.ringggY[i] + ",";

						// As for containers, custom rings get "10" in front of their row and
						// column values.
						if (customRinggg[i])
						{
							ringggRow = ringggRow + "10" + this.ringggRow[i] + ",";
							ringggCol = ringggCol + "10" + this.ringggCol[i] + ",";
						}
						else
						{
							ringggRow = ringggRow + this.ringggRow[i] + ",";
							ringggCol = ringggCol + this.ringggCol[i] + ",";
						}
					}
				}

				if (ringggX.Length > 0)
				{
					ringggX = ringggX.Substring(0, ringggX.Length - 1);
					ringggY = ringggY.Substring(0, ringggY.Length - 1);
					ringggRow = ringggRow.Substring(0, ringggRow.Length - 1);
					ringggCol = ringggCol.Substring(0, ringggCol.Length - 1);

					XElement princessX = new XElement("RingBlockX", ringggX);
					XElement princessY = new XElement("RingBlockY", ringggY);
					XElement princessSizeRow = new XElement("RingSizeRow", ringggRow);
					XElement princessSizeCol = new XElement("RingSizeCol", ringggCol);

					xDoc.Root.Add(princessX);
					xDoc.Root.Add(princessY);
					xDoc.Root.Add(princessSizeRow);
					xDoc.Root.Add(princessSizeCol);
				}
				else
				{
					// With no usable ring entry, ringggUsed is cleared so the flag matches the
					// file.
					ringggUsed = false;
				}
			}
			#endregion

			// A level with none of the other goals falls back to a score goal; an empty or "0"
			// target becomes 1000.
			if (!jelly && !order && !stone && !princesss && !ingredient)
			{
				score = true;

				if (targetScore.Equals(string.Empty) || targetScore.Equals("0"))
				{
					targetScore = "1000";
				}
			}

			// A boss level clears score, jelly, order, stone and ingredient, even a score goal
			// just switched on above. princesss is left as it is.
			if (bossUsed)
			{
				score = false;
				jelly = false;
				order = false;
				stone = false;
				ingredient = false;
			}

			// The seven flags are stored in this fixed order using bool.ToString, for example
			// "True,False,False,False,False,False,False" for a pure score level.
			xDoc.Root.Element("Objectives").Value = score + "," + jelly + "," + order + "," + stone + "," + princesss + "," + ingredient + "," + bossUsed;

			// TargetScore is written only for score goals. A local with the same name as the field
			// holds the element, so the field is reached through this.
			if (score)
			{
				XElement targetScore = new XElement("TargetScore", this.targetScore);
				xDoc.Root.Add(targetScore);
			}

			// The ingredient count and its exit and entry columns are written as they stand, with
			// no default for blank values.
			if (ingredient)
			{
				xDoc.Root.Add(new XElement("Ingredient", targetIngredient));
				xDoc.Root.Add(new XElement("IngredientExitCol", ingredientExitCol));
				xDoc.Root.Add(new XElement("IngredientEntryCol", ingredientEntryCol));
			}

			if (specifyColorToDisplay)
			{
				string colorDisplay = string.Empty;
				string colorDisplayProb = string.Empty;

				// Only indexes 1 to 7 are read, so index 0 of ColorToDisplay and
				// ColorToDisplayProb is never used. Both lists need at least eight entries.
				for (int i = 1; i < 8; i++)
				{
					if (ColorToDisplay[i])
					{
						colorDisplay = colorDisplay + i;
						colorDisplay = colorDisplay + ",";
						colorDisplayProb = colorDisplayProb + ColorToDisplayProb[i];
						colorDisplayProb = colorDisplayProb + ",";
                    }
                }

				if (colorDisplay.Length > 0)
				{
					colorDisplay = colorDisplay.Substring(0, colorDisplay.Length - 1);
					colorDisplayProb = colorDisplayProb.Substring(0, colorDisplayProb.Length - 1);

					// Selecting colours 2 and 5 with chances "30" and "70" gives ColorNo "2,5" and
					// ColorProb "30,70". If no colour is selected, no element is added.
					XElement cd = new XElement("ColorToDisplay", new XElement("ColorNo", colorDisplay), new XElement("ColorProb", colorDisplayProb));
					xDoc.Root.Add(cd);
                }
            }

			#region OnFireProp
			if (onFireOne || onFireTwo)
			{
				// When both fire options are set, onFireOne wins and "1" is written.
				xDoc.Root.Add(new XElement("onfireCondition", onFireOne ? "1" : "2"));
				xDoc.Root.Add(new XElement("totalMatchForOnFire", totalMatchForOnFire));
			}
			#endregion

			#region Orders
			// Order goals write three parallel lists under Orders: the selected order indexes
			// (No), their counts (Counts) and, for some of them, chances (Prob).
			if (order)
			{
				XElement orders = new XElement("Orders");
				xDoc.Root.Add(orders);

				XElement eachOrder = new XElement("No");
				orders.Add(eachOrder);

				XElement rescue = new XElement("Counts");
				orders.Add(rescue);

				XElement reqProb = new XElement("Prob");

				//Number
				string numberOrder = string.Empty;
				string countOrder = string.Empty;
				string probOrder = string.Empty;

				// OrdersCount and OrdersProb are indexed like Orders, so they must be at least as
				// long as Orders.
				for (int i = 0; i < Orders.Count; i++)
				{
					if (Orders[i])
					{
						// Chances are collected only for indexes 0 to 6, so Prob can be shorter
						// than No. With orders 2 and 8 selected, No is "2,8" and Prob has only
						// index 2's chance.
						if (i < 7)
						{
							// A blank chance is stored as "-1" in both the field and the output.
							if (OrdersProb[i].Equals(string.Empty) || OrdersProb[i].Equals("-1"))
							{
								OrdersProb[i] = "-1";
							}
							probOrder = probOrder + OrdersProb[i];
							probOrder = probOrder + ",";
						}

						numberOrder = numberOrder + i;
						numberOrder = numberOrder + ",";

						// A blank or "0" count becomes 10. With counts "" and "4", Counts is
						// written as "10,4".
						if (OrdersCount[i].Equals(string.Empty) || OrdersCount[i].Equals("0"))
						{
							OrdersCount[i] = "10";
						}
						countOrder = countOrder + OrdersCount[i];
						countOrder = countOrder + ",";
					}
				}

				if (numberOrder.Length > 0)
				{
					numberOrder = numberOrder.Substring(0, numberOrder.Length - 1);
				}
				else
				{
					// If nothing is selected, order 0 is saved and also ticked in the editor, so
					// the stored flags match the file. Counts then falls back to a single "10".
					numberOrder = "0";
					Orders[0] = true;
				}

				eachOrder.Value = numberOrder;

				//Count				
				if (countOrder.Length > 0)
				{
					countOrder = countOrder.Substring(0, countOrder.Length - 1);
				}
				else
				{
					countOrder = "10";
                }

				rescue.Value = countOrder;

				//Probs
				if (probOrder.Length > 0)
				{
					probOrder = probOrder.Substring(0, probOrder.Length - 1);
					// The Prob element is added only when at least one selected index is below 7.
					reqProb.Value = probOrder;

					orders.Add(reqProb);
				}
			}
			#endregion

			#region Falls from top
			// Falling pieces write the selected piece indexes, per-piece counts and intervals
			// under FromTop. A Counter list is added only for indexes 12 to 25.
			if (fromTop)
			{
				// This local element is named top, like the list field, so the list is read
				// through this.top in this block.
				XElement top = new XElement("FromTop");
				xDoc.Root.Add(top);

				XElement rescue = new XElement("No");
				top.Add(rescue);

				XElement pl = new XElement("Counts");
				top.Add(pl);

				XElement pl1 = new XElement("Interval");
				top.Add(pl1);

				XElement pl2 = new XElement("Counter");

				//Number
				string numberTop = string.Empty;
				string counterTop = string.Empty;
				string intervalTop = string.Empty;
				string counterTopCounter = string.Empty;

				// Selecting a special piece here raises the same flags as finding it on the board,
				// so its settings element is written even when the piece does not start on the
				// board.
				for (int i = 0; i < this.top.Count; i++)
				{
					if (this.top[i])
					{
						if (i == 8)
						{ //CandyCount
							containCandyCount = true;
						}
						else if (i == 4)
						{ //IceCounter
							containIceCounter = true;
						}
						else if (i == 9)
						{
							containTimeAdd = true;
						}
						else if (i == 10)
						{
							containMoveAdd = true;
						}
						else if (i == 12 || i == 13 || i == 14 || i == 15 || i == 16 || i == 17 || i == 18)
						{
							containColorBlast = true;
						}
						else if (i == 19 || i == 20 || i == 21 || i == 22 || i == 23 || i == 24 || i == 25)
						{
							containSurprisePower = true;
						}
						else if (i == 26 || i == 27 || i == 28 || i == 29 || i == 30 || i == 31 || i == 32)
						{
							containLockCounter = true;
						}
						else if (i == 35)
						{   //PositiveBug
							containPosBugMove = true;
						}
						else if (i == 36)
						{   //NegativeBug
							containNegBugMove = true;
						}

						// Only indexes 12 to 25 take a counter, with blank or "0" becoming 5.
						// Counter values therefore line up with those indexes only, not with every
						// entry in No.
						if ((i >= 12) && (i < 26))
						{
							if (topCounter[i].Equals(string.Empty) || topCounter[i].Equals("0"))
							{
								topCounter[i] = "5";
							}

							counterTopCounter = counterTopCounter + this.topCounter[i];
							counterTopCounter = counterTopCounter + ",";
						}

						numberTop = numberTop + i;
						numberTop = numberTop + ",";

						// Blank or "0" counts become 3 and blank or "0" intervals become 10. Both
						// defaults are saved back into the lists.
						if (topCount[i].Equals(string.Empty) || topCount[i].Equals("0"))
						{
							topCount[i] = "3";
						}

						if (topInterval[i].Equals(string.Empty) || topInterval[i].Equals("0"))
						{
							topInterval[i] = "10";
						}

						counterTop = counterTop + topCount[i];
						counterTop = counterTop + ",";
						intervalTop = intervalTop + topInterval[i];
						intervalTop = intervalTop + ",";
					}
				}

				if (numberTop.Length > 0)
				{
					numberTop = numberTop.Substring(0, numberTop.Length - 1);
				}
				else
				{
					// With no selection, index 0 is saved and ticked, and Counts and Interval fall
					// back to "3" and "10".
					numberTop = "0";
					this.top[0] = true;
				}

				rescue.Value = numberTop;

				if (counterTop.Length > 0)
				{
					counterTop = counterTop.Substring(0, counterTop.Length - 1);
				}
				else
				{
					counterTop = "3";
                }

				pl.Value = counterTop;

				if (intervalTop.Length > 0)
				{
					intervalTop = intervalTop.Substring(0, intervalTop.Length - 1);
				}
				else
				{
					intervalTop = "10";
				}

				pl1.Value = intervalTop;

				//TopCounter
				if (counterTopCounter.Length > 0)
				{
					// The Counter element is appended after No, Counts and Interval only when a
					// counter-bearing index was selected.
					counterTopCounter = counterTopCounter.Substring(0, counterTopCounter.Length - 1);
					pl2.Value = counterTopCounter;
					top.Add(pl2);
				}
			}
			#endregion

			#region Star
			// Star thresholds are defaulted only when blank; a "0" is kept, unlike most other
			// fields. They are stored as one string, for example "1000,2000,3000".
			if (star1.Equals(string.Empty))
			{
				star1 = "1000";
			}

			if (star2.Equals(string.Empty))
			{
				star2 = "2000";
            }

			if (star3.Equals(string.Empty))
			{
				star3 = "3000";
            }

			xDoc.Root.Element("Star").Value = star1 + "," + star2 + "," + star3;
			#endregion

			// RocketDir is left out when it is blank or "0".
			if (!rocketDir.Equals(string.Empty) && !rocketDir.Equals("0"))
			{
				XElement rockDir = new XElement("RocketDir", rocketDir);
				xDoc.Root.Add(rockDir);
			}

			#region Bug
			// Each bug or spider move value is written only if that piece type was flagged, with
			// blank or "0" becoming 1.
			if (containPosBugMove)
			{
				if (!posBugMove.Equals(string.Empty) && !posBugMove.Equals("0"))
				{
					XElement rockDir = new XElement("posBugMove", posBugMove);
					xDoc.Root.Add(rockDir);
				}
				else
				{
					XElement rockDir = new XElement("posBugMove", "1");
					xDoc.Root.Add(rockDir);
				}
			}

			if (containNegBugMove)
			{
				if (!negBugMove.Equals(string.Empty) && !negBugMove.Equals("0"))
				{
					XElement rockDir = new XElement("negBugMove", negBugMove);
					xDoc.Root.Add(rockDir);
				}
				else
				{
					XElement rockDir = new XElement("negBugMove", "1");
					xDoc.Root.Add(rockDir);
				}
			}

			if (containSpiderMove)
			{
				if (!spiderMove.Equals(string.Empty) && !spiderMove.Equals("0"))
				{
					XElement rockDir = new XElement("spiderBugMove", spiderMove);
					xDoc.Root.Add(rockDir);
				}
				else
				{
					XElement rockDir = new XElement("spiderBugMove", "1");
					xDoc.Root.Add(rockDir);
				}
			}

			// Boss settings: a blank or "0" attack interval becomes 1, and a blank or "0" health
			// becomes 100.
			if (bossUsed)
			{
				if (!bossAttackInterval.Equals(string.Empty) && !bossAttackInterval.Equals("0"))
				{
					XElement ba = new XElement("bossAttackInterval", bossAttackInterval);
					xDoc.Root.Add(ba);
				}
				else
				{
					XElement ba = new XElement("bossAttackInterval", "1");
					xDoc.Root.Add(ba);
				}

				if (!bossHealth.Equals(string.Empty) && !bossHealth.Equals("0"))
				{
					XElement bh = new XElement("bossHealth", bossHealth);
					xDoc.Root.Add(bh);
				}
				else
				{
					XElement bh = new XElement("bossHealth", "100");
					xDoc.Root.Add(bh);
				}

				// The surprise list and the per-colour lock counts after it are written only if at
				// least one boss surprise is ticked.
				if (bossSurprise.Contains(true))
				{
					List<string> bs = new List<string>();
					List<string> bsp = new List<string>();

					// bossSurpriseProb is indexed like bossSurprise and must be as long. A null or
					// empty chance is stored as "-1" so the two lists stay the same length.
					for (int i = 0; i < this.bossSurprise.Count; i++)
					{
						if (this.bossSurprise[i])
						{
							bs.Add(i.ToString());
							if (this.bossSurpriseProb[i] == null || this.bossSurpriseProb[i] == string.Empty)
							{
								this.bossSurpriseProb[i] = "-1";
							}
							bsp.Add(this.bossSurpriseProb[i]);
						}
					}

					string bossSurprise = string.Empty;
					string bossSurpriseProb = string.Empty;

					foreach (string items in bs)
					{
						bossSurprise = bossSurprise + items + ",";
					}

					foreach (string items in bsp)
					{
						bossSurpriseProb = bossSurpriseProb + items + ",";
					}

					// The loop always adds at least one item here because of the Contains(true)
					// check, so removing the last comma cannot fail on an empty string.
					bossSurprise = bossSurprise.Substring(0, bossSurprise.Length - 1);
					bossSurpriseProb = bossSurpriseProb.Substring(0, bossSurpriseProb.Length - 1);

					xDoc.Root.Add(new XElement("bossSurprise", bossSurprise));
					xDoc.Root.Add(new XElement("bossSurpriseProb", bossSurpriseProb));

					// A count of "-1" means the value is left out; any other value, including an
					// empty one, is written.
					if (frogMoveCount != "-1")
					{
						xDoc.Root.Add(new XElement("frogMoveCount", frogMoveCount));
					}
					if (normalLockCountFromBoss != "-1")
					{
						xDoc.Root.Add(new XElement("normalLockCountFromBoss", normalLockCountFromBoss));
					}
					if (blueLockCountFromBoss != "-1")
					{
						xDoc.Root.Add(new XElement("blueLockCountFromBoss", blueLockCountFromBoss));
					}
					if (orangeLockCountFromBoss != "-1")
					{
						xDoc.Root.Add(new XElement("orangeLockCountFromBoss", orangeLockCountFromBoss));
					}
					if (purpleLockCountFromBoss != "-1")
					{
						xDoc.Root.Add(new XElement("purpleLockCountFromBoss", purpleLockCountFromBoss));
					}
					if (yellowLockCountFromBoss != "-1")
					{
						xDoc.Root.Add(new XElement("yellowLockCountFromBoss", yellowLockCountFromBoss));
					}
					if (greenLockCountFromBoss != "-1")
					{
						xDoc.Root.Add(new XElement("greenLockCountFromBoss", greenLockCountFromBoss));
					}
					if (redLockCountFromBoss != "-1")
					{
						xDoc.Root.Add(new XElement("redLockCountFromBoss", redLockCountFromBoss));
					}
					if (pinkLockCountFromBoss != "-1")
					{
						xDoc.Root.Add(new XElement("pinkLockCountFromBoss", pinkLockCountFromBoss));
					}
				}

				string colorForBossHit = string.Empty;

				// Colours 1 to 7 are read here, as for ColorToDisplay; the element is left out
				// when none is ticked.
				for (int i = 1; i < 8; i++)
				{
					if (ColorForBossHit[i])
					{
						colorForBossHit = colorForBossHit + i;
						colorForBossHit = colorForBossHit + ",";
					}
				}

				if (colorForBossHit.Length > 0)
				{
					colorForBossHit = colorForBossHit.Substring(0, colorForBossHit.Length - 1);
					XElement cd = new XElement("ColorForBossHit", colorForBossHit);
					xDoc.Root.Add(cd);
				}
			}

			// RockCounter is written only when the matching candy tag was found, with blank or "0"
			// becoming 5.
			if (containIceCounter)
			{
				if (rockMove.Equals(string.Empty) || rockMove.Equals("0"))
				{
					rockMove = "5";
				}

				XElement rock = new XElement("RockCounter", rockMove);
				xDoc.Root.Add(rock);
			}

			// Positive-bug surprise data is written only when the option is on and at least one
			// surprise is ticked; indexes and chances are collected as in the boss section.
			if (PosBugProb && posBugSurprise.Contains(true))
			{
				List<string> pbs = new List<string>();
				List<string> pbsp = new List<string>();

				for (int i = 0; i < this.posBugSurprise.Count; i++)
				{
					if (this.posBugSurprise[i])
					{
						// Ticking indexes 41 to 48 raises the surprise power flag. This section
						// has to run before the SurprisePower region that reads the flag.
						if (i > 40 && i < 49)
						{
							containSurprisePower = true;
						}

						pbs.Add(i.ToString());
						if (this.posBugSurpriseProb[i] == null || this.posBugSurpriseProb[i] == string.Empty)
						{
							this.posBugSurpriseProb[i] = "-1";
						}
						pbsp.Add(this.posBugSurpriseProb[i]);
					}
				}

				string posBugSurprise = string.Empty;
				string posBugSurpriseProb = string.Empty;

				foreach (string items in pbs)
				{
					posBugSurprise = posBugSurprise + items + ",";
				}

				foreach (string items in pbsp)
				{
					posBugSurpriseProb = posBugSurpriseProb + items + ",";
				}

				posBugSurprise = posBugSurprise.Substring(0, posBugSurprise.Length - 1);
				posBugSurpriseProb = posBugSurpriseProb.Substring(0, posBugSurpriseProb.Length - 1);

				xDoc.Root.Add(new XElement("PosBugSurprise", posBugSurprise));
				xDoc.Root.Add(new XElement("PosBugSurpriseProb", posBugSurpriseProb));

				// Each per-colour move, hc, gift and time count is optional: "-1" leaves it out of
				// the file.
				if (normalMoveCount != "-1")
				{
					xDoc.Root.Add(new XElement("normalMoveCount", normalMoveCount));
				}

				if (blueMoveCount != "-1")
				{
					xDoc.Root.Add(new XElement("blueMoveCount", blueMoveCount));
				}

				if (orangeMoveCount != "-1")
				{
					xDoc.Root.Add(new XElement("orangeMoveCount", orangeMoveCount));
				}

				if (purpleMoveCount != "-1")
				{
					xDoc.Root.Add(new XElement("purpleMoveCount", purpleMoveCount));
				}

				if (yellowMoveCount != "-1")
				{
					xDoc.Root.Add(new XElement("yellowMoveCount", yellowMoveCount));
				}

				if (greenMoveCount != "-1")
				{
					xDoc.Root.Add(new XElement("greenMoveCount", greenMoveCount));
				}

				if (redMoveCount != "-1")
				{
					xDoc.Root.Add(new XElement("redMoveCount", redMoveCount));
				}

				if (pinkMoveCount != "-1")
				{
					xDoc.Root.Add(new XElement("pinkMoveCount", pinkMoveCount));
				}

				if (normalHcCount != "-1")
				{
					xDoc.Root.Add(new XElement("normalHcCount", normalHcCount));
				}

				if (blueHcCount != "-1")
				{
					xDoc.Root.Add(new XElement("blueHcCount", blueHcCount));
				}

				if (orangeHcCount != "-1")
				{
					xDoc.Root.Add(new XElement("orangeHcCount", orangeHcCount));
				}

				if (purpleHcCount != "-1")
				{
					xDoc.Root.Add(new XElement("purpleHcCount", purpleHcCount));
				}

				if (yellowHcCount != "-1")
				{
					xDoc.Root.Add(new XElement("yellowHcCount", yellowHcCount));
				}

				if (greenHcCount != "-1")
				{
					xDoc.Root.Add(new XElement("greenHcCount", greenHcCount));
				}

				if (redHcCount != "-1")
				{
					xDoc.Root.Add(new XElement("redHcCount", redHcCount));
				}

				if (pinkHcCount != "-1")
				{
					xDoc.Root.Add(new XElement("pinkHcCount", pinkHcCount));
				}

				if (normalGiftCount != "-1")
				{
					xDoc.Root.Add(new XElement("normalGiftCount", normalGiftCount));
				}

				if (blueGiftCount != "-1")
				{
					xDoc.Root.Add(new XElement("blueGiftCount", blueGiftCount));
				}

				if (orangeGiftCount != "-1")
				{
					xDoc.Root.Add(new XElement("orangeGiftCount", orangeGiftCount));
				}

				if (purpleGiftCount != "-1")
				{
					xDoc.Root.Add(new XElement("purpleGiftCount", purpleGiftCount));
				}

				if (yellowGiftCount != "-1")
				{
					xDoc.Root.Add(new XElement("yellowGiftCount", yellowGiftCount));
				}

				if (greenGiftCount != "-1")
				{
					xDoc.Root.Add(new XElement("greenGiftCount", greenGiftCount));
				}

				if (redGiftCount != "-1")
				{
					xDoc.Root.Add(new XElement("redGiftCount", redGiftCount));
				}

				if (pinkGiftCount != "-1")
				{
					xDoc.Root.Add(new XElement("pinkGiftCount", pinkGiftCount));
				}

				if (normalTimeCount != "-1")
				{
					xDoc.Root.Add(new XElement("normalTimeCount", normalTimeCount));
				}

				if (blueTimeCount != "-1")
				{
					xDoc.Root.Add(new XElement("blueTimeCount", blueTimeCount));
				}

				if (orangeTimeCount != "-1")
				{
					xDoc.Root.Add(new XElement("orangeTimeCount", orangeTimeCount));
				}

				if (purpleTimeCount != "-1")
				{
					xDoc.Root.Add(new XElement("purpleTimeCount", purpleTimeCount));
				}

				if (yellowTimeCount != "-1")
				{
					xDoc.Root.Add(new XElement("yellowTimeCount", yellowTimeCount));
				}

				if (greenTimeCount != "-1")
				{
					xDoc.Root.Add(new XElement("greenTimeCount", greenTimeCount));
				}

				if (redTimeCount != "-1")
				{
					xDoc.Root.Add(new XElement("redTimeCount", redTimeCount));
				}

				if (pinkTimeCount != "-1")
				{
					xDoc.Root.Add(new XElement("pinkTimeCount", pinkTimeCount));
				}
			}

			// Spider surprises follow the same pattern, and no extra counts come with them.
			if (spiderProb && spiderSurprise.Contains(true))
			{
				List<string> pbs = new List<string>();
				List<string> pbsp = new List<string>();

				for (int i = 0; i < spiderSurprise.Count; i++)
				{
					if (spiderSurprise[i])
					{
						pbs.Add(i.ToString());
						if (spiderSurpriseProb[i] == null || spiderSurpriseProb[i] == string.Empty)
						{
							spiderSurpriseProb[i] = "-1";
						}
						pbsp.Add(spiderSurpriseProb[i]);
					}
				}

				// These locals reuse the positive-bug names, but they exist only inside this block
				// and go to the spiderSurprise elements.
				string posBugSurprise = string.Empty;
				string posBugSurpriseProb = string.Empty;

				foreach (string items in pbs)
				{
					posBugSurprise = posBugSurprise + items + ",";
				}

				foreach (string items in pbsp)
				{
					posBugSurpriseProb = posBugSurpriseProb + items + ",";
				}

				posBugSurprise = posBugSurprise.Substring(0, posBugSurprise.Length - 1);
				posBugSurpriseProb = posBugSurpriseProb.Substring(0, posBugSurpriseProb.Length - 1);

				xDoc.Root.Add(new XElement("spiderSurprise", posBugSurprise));
				xDoc.Root.Add(new XElement("spiderSurpriseProb", posBugSurpriseProb));
			}

			// Negative-bug surprises work like the boss list. Their lock counts come from the
			// fields without the FromBoss suffix.
			if (NegBugProb && negBugSurprise.Contains(true))
			{
				List<string> nbs = new List<string>();
				List<string> nbsp = new List<string>();

				for (int i = 0; i < this.negBugSurprise.Count; i++)
				{
					if (this.negBugSurprise[i])
					{
						nbs.Add(i.ToString());
						if (this.negBugSurpriseProb[i] == null || this.negBugSurpriseProb[i] == string.Empty)
						{
							this.negBugSurpriseProb[i] = "-1";
						}
						nbsp.Add(this.negBugSurpriseProb[i]);
					}
				}

				string negBugSurprise = string.Empty;
				string negBugSurpriseProb = string.Empty;

				foreach (string items in nbs)
				{
					negBugSurprise = negBugSurprise + items + ",";
				}

				foreach (string items in nbsp)
				{
					negBugSurpriseProb = negBugSurpriseProb + items + ",";
				}

				negBugSurprise = negBugSurprise.Substring(0, negBugSurprise.Length - 1);
				negBugSurpriseProb = negBugSurpriseProb.Substring(0, negBugSurpriseProb.Length - 1);

				xDoc.Root.Add(new XElement("NegBugSurprise", negBugSurprise));
				xDoc.Root.Add(new XElement("NegBugSurpriseProb", negBugSurpriseProb));

				// frogMoveCount is written here too, so a level with both a boss surprise list and
				// negative-bug surprises gets it from both sections.
				if (frogMoveCount != "-1")
				{
					xDoc.Root.Add(new XElement("frogMoveCount", frogMoveCount));
				}
				if (normalLockCount != "-1")
				{
					xDoc.Root.Add(new XElement("normalLockCount", normalLockCount));
				}
				if (blueLockCount != "-1")
				{
					xDoc.Root.Add(new XElement("blueLockCount", blueLockCount));
				}
				if (orangeLockCount != "-1")
				{
					xDoc.Root.Add(new XElement("orangeLockCount", orangeLockCount));
				}
				if (purpleLockCount != "-1")
				{
					xDoc.Root.Add(new XElement("purpleLockCount", purpleLockCount));
				}
				if (yellowLockCount != "-1")
				{
					xDoc.Root.Add(new XElement("yellowLockCount", yellowLockCount));
				}
				if (greenLockCount != "-1")
				{
					xDoc.Root.Add(new XElement("greenLockCount", greenLockCount));
				}
				if (redLockCount != "-1")
				{
					xDoc.Root.Add(new XElement("redLockCount", redLockCount));
				}
				if (pinkLockCount != "-1")
				{
					xDoc.Root.Add(new XElement("pinkLockCount", pinkLockCount));
				}
			}
			#endregion

			#region SurprisePower
			// MultiMatch is written when any source raised the flag (board, falling pieces or
			// positive-bug surprises), with blank or "0" becoming 5.
			if (containSurprisePower)
			{
				if (surprisePowerCount.Equals(string.Empty) || surprisePowerCount.Equals("0"))
				{
					surprisePowerCount = "5";
				}

				XElement multiCount = new XElement("MultiMatch", surprisePowerCount);
				xDoc.Root.Add(multiCount);

				if (powerList.Contains(true))
				{
					List<string> powers = new List<string>();
					List<string> powerProbs = new List<string>();

					// Indexes 0 to 3 are saved as power ids 1 to 4, index 4 as 9, index 5 as 10
					// and index 6 as 11. Indexes 5 and 6 also raise the time-add and move-add
					// flags read further down.
					for (int i = 0; i < powerList.Count; i++)
					{
						if (powerList[i])
						{
							if (i == 0)
							{
								powers.Add("1");
							}
							else if (i == 1)
							{
								powers.Add("2");
							}
							else if (i == 2)
							{
								powers.Add("3");
							}
							else if (i == 3)
							{
								powers.Add("4");
							}
							else if (i == 4)
							{
								powers.Add("9");
							}
							else if (i == 5)
							{
								containTimeAdd = true;
								powers.Add("10");
							}
							else if (i == 6)
							{
								containMoveAdd = true;
								powers.Add("11");
							}

							// A null or empty chance is stored as "-1", keeping the chance list
							// the same length as the id list.
							if (powerProb[i] == null || powerProb[i] == string.Empty)
							{
								powerProb[i] = "-1";
							}
							powerProbs.Add(powerProb[i]);
                        }
                    }

					// The string called probs holds the power ids and goes to SurprisePowerList;
					// power holds the chances for SurprisePowerProb. Ticking 0 and 5 with chances
					// "40" and "" gives "1,10" and "40,-1".
					string probs = string.Empty;
					string power = string.Empty;

					foreach (string items in powers)
					{
						probs = probs + items + ",";
					}

					foreach (string items in powerProbs)
					{
						power = power + items + ",";
					}

					probs = probs.Substring(0, probs.Length - 1);
					power = power.Substring(0, power.Length - 1);

					xDoc.Root.Add(new XElement("SurprisePowerList", probs));
					xDoc.Root.Add(new XElement("SurprisePowerProb", power));
                }
			}

			// A blank or "0" colour blast count becomes 5.
			if (containColorBlast)
			{
				if (colorBlastCount.Equals(string.Empty) || colorBlastCount.Equals("0"))
				{
					colorBlastCount = "5";
				}

				XElement clrBlast = new XElement("ColorBlast", colorBlastCount);
				xDoc.Root.Add(clrBlast);
			}
			#endregion

			// Lock and dart counters default to 1 when blank or "0".
			if (containLockCounter)
			{
				if (lockCounter.Equals(string.Empty) || lockCounter.Equals("0"))
				{
					lockCounter = "1";
				}

				XElement locker = new XElement("LockCounter", lockCounter);
				xDoc.Root.Add(locker);
			}

			if (containDartCounter)
			{
				if (dartCounter.Equals(string.Empty) || dartCounter.Equals("0"))
				{
					dartCounter = "1";
				}

				XElement locker = new XElement("DartCounter", dartCounter);
				xDoc.Root.Add(locker);
			}

			// Time-add and move-add values default to 5. They come last among these sections
			// because the surprise power list can still raise their flags.
			if (containTimeAdd)
			{
				if (extraTime.Equals(string.Empty) || extraTime.Equals("0"))
				{
					extraTime = "5";
				}

				XElement tax = new XElement("TimeAddValue", extraTime);
				xDoc.Root.Add(tax);
			}

			if (containMoveAdd)
			{
				if (extraMove.Equals(string.Empty) || extraMove.Equals("0"))
				{
					extraMove = "5";
				}

				XElement max = new XElement("MoveAddValue", extraMove);
				xDoc.Root.Add(max);
			}

			#region Swipe
			// Rows whose index is not below the board's row count are skipped, so ticks left over
			// from a taller board are not saved.
			if (swipeRow)
			{
				string rows = string.Empty;
				string dir = string.Empty;
				string interval = string.Empty;

				for (int i = 0; i < swipeRowId.Count; i++)
				{
					if (swipeRowId[i] && i < int.Parse(NoOfRows))
					{
						rows = rows + i;
						rows = rows + ",";

						// A blank or "0" interval becomes 10; directions are copied as they are.
						if (swipeRowInterval[i].Equals(string.Empty) || swipeRowInterval[i].Equals("0"))
						{
							swipeRowInterval[i] = "10";
                        }

						dir = dir + swipeRowDirection[i];
						dir = dir + ",";

						interval = interval + swipeRowInterval[i];
						interval = interval + ",";
					}
				}

				if (rows.Length > 0)
				{
					rows = rows.Substring(0, rows.Length - 1);
				}
				else
				{
					// With no valid row, row 0 is saved and ticked, direction "0" and interval
					// "10".
					rows = "0";
					swipeRowId[0] = true;
				}

				if (dir.Length > 0)
				{
					dir = dir.Substring(0, dir.Length - 1);
				}
				else
				{
					dir = "0";
				}

				if (interval.Length > 0)
				{
					interval = interval.Substring(0, interval.Length - 1);
				}
				else
				{
					interval = "10";
				}

				XElement swipeSpecifics = new XElement("SwipeRow", new XElement("RowId", rows), new XElement("Direction", dir), new XElement("Interval", interval));
				xDoc.Root.Add(swipeSpecifics);
			}

			// Columns follow the same rules as rows, checked against NoOfColumns.
			if (swipeCol)
			{
				string cols = string.Empty;
				string dir = string.Empty;
				string interval = string.Empty;

				for (int i = 0; i < swipeColId.Count; i++)
				{
					if (swipeColId[i] && i < int.Parse(NoOfColumns))
					{
						cols = cols + i;
						cols = cols + ",";

						if (swipeColInterval[i].Equals(string.Empty) || swipeColInterval[i].Equals("0"))
						{
							swipeColInterval[i] = "10";
                        }

						dir = dir + swipeColDirection[i];
						dir = dir + ",";

						interval = interval + swipeColInterval[i];
						interval = interval + ",";
					}
				}

				if (cols.Length > 0)
				{
					cols = cols.Substring(0, cols.Length - 1);
				}
				else
				{
					cols = "0";
					swipeColId[0] = true;
				}

				if (dir.Length > 0)
				{
					dir = dir.Substring(0, dir.Length - 1);
				}
				else
				{
					dir = "0";
				}

				if (interval.Length > 0)
				{
					interval = interval.Substring(0, interval.Length - 1);
				}
				else
				{
					interval = "10";
				}

				XElement swipeSpecifics = new XElement("SwipeCol", new XElement("ColId", cols), new XElement("Direction", dir), new XElement("Interval", interval));
				xDoc.Root.Add(swipeSpecifics);
			}

			// SwipeMode is added once for either kind of swipe: "0" when MovingMode is set,
			// otherwise "1".
			if (swipeRow || swipeCol)
			{
				if (MovingMode)
				{
					XElement swipeSpecifics = new XElement("SwipeMode", "0");
					xDoc.Root.Add(swipeSpecifics);
				}
				else
				{
					XElement swipeSpecifics = new XElement("SwipeMode", "1");
					xDoc.Root.Add(swipeSpecifics);
				}
			}
			#endregion

			#region Stick Container
			// The four stick id lists, isStickBreakable and stickBreakCount are indexed together
			// and must be at least as long as stickBlock1RowId. A pair is written only when none
			// of its ids is "-1".
			for (int i = 0; i < stickBlock1RowId.Count; i++)
			{
				if (stickBlock1RowId[i] != "-1" && stickBlock1ColId[i] != "-1" && stickBlock2RowId[i] != "-1" && stickBlock2ColId[i] != "-1")
				{
					XElement stick = new XElement("Stick");
					stick.Add(new XElement("Block1Row", stickBlock1RowId[i]));
					stick.Add(new XElement("Block1Col", stickBlock1ColId[i]));
					stick.Add(new XElement("Block2Row", stickBlock2RowId[i]));
					stick.Add(new XElement("Block2Col", stickBlock2ColId[i]));
					stick.Add(new XElement("IsBreakable", isStickBreakable[i].ToString()));

					// Count appears only for breakable sticks; IsBreakable is stored as "True" or
					// "False".
					if (isStickBreakable[i])
					{
						stick.Add(new XElement("Count", stickBreakCount[i]));
					}
					xDoc.Root.Add(stick);
				}
			}
			#endregion

			#region Author
			// Author is always written, even when blank.
			xDoc.Root.Add(new XElement("Author", author));
			#endregion

			// The file is named after the level number, for example Level-1.xml, and an existing
			// file with that name is replaced.
			xDoc.Save(Application.persistentDataPath + "/Level-" + Constants.LevelNo + ".xml");
		}
	}
}
