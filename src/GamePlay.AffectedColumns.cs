/*
 * Refills the board after candies are removed, one column at a time. CheckAllAffectedColumns
 * drives the cycle. ColumnHaveUpdate dry-runs the same scan that UpdateThisColumn then performs:
 * starting from the last row, movable candies drop into empty cells, and cells still open past row
 * 0 go to AddNewCandy. Empty cells cut off by a barrier are pushed, with eligible neighbours, onto
 * the shared EmptyBlockTopStack, which checkForSideFill drains by sliding candies in from the
 * upper-left or upper-right. When checkColumns is set, checkForSideFill also fires one rocket per
 * entry in objectDList and marks every column affected before handing over to
 * CheckMatchingAutoUpdatedBlocks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GamePlay : MonoBehaviour
{
		/// <summary>
		/// Coroutine that fills each empty cell in EmptyBlockTopStack from a diagonal neighbour,
		/// then handles cells queued into EmptyBlockTopStackTemp in the meantime, then runs the
		/// rocket step and match checking. finishMove and fromTapTeddy are only passed through to
		/// CheckMatchingAutoUpdatedBlocks.
		/// </summary>
		IEnumerator checkForSideFill(bool finishMove = true, bool fromTapTeddy = false)
		{
				// Iterating a copy keeps the foreach valid if EmptyBlockTopStack changes while
				// this coroutine is paused, as it does when UpdateThisColumn adds cells.
				List<BlockManager> EmptyBlockTopStackUltraTemp = new List<BlockManager>(EmptyBlockTopStack);
				foreach (BlockManager EmptyBlocksColumn in EmptyBlockTopStackUltraTemp) {
						int TurnCount = 0;
						// Keeps trying while the target cell is still empty; a turn in which
						// neither neighbour qualifies ends the loop for this cell.
						while (EmptyBlocksColumn._Candy == null) {
								TurnCount++;
								BlockManager FirstUpperAdjacentBlockTemp;
								BlockManager SecondUpperAdjacentBlockTemp;
								// The side tried first alternates per turn: turn 1 tries the
								// upper-left first, turn 2 the upper-right, turn 3 the upper-left
								// again, so repeated fills into one cell do not always drain the
								// same side.
								if (TurnCount % 2 == 0) {
										FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
										SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
								} else {
										FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
										SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
								}

								// A cell in any princess group may be filled only when
								// fillPrincess is set; a cell in any ringgg group is never filled
								// from the side here.
								bool containPrincess = false;
								foreach (List<BlockManager> blockList in princessBlocks) {
										if (blockList.Contains(EmptyBlocksColumn)) {
												containPrincess = true;
												break;
										}
								}

								bool containRinggg = false;
								foreach (List<BlockManager> blockList in ringggBlocks) {
										if (blockList.Contains(EmptyBlocksColumn)) {
												containRinggg = true;
												break;
										}
								}

								bool firstBlockedByStick = false;
								bool secondBlockedByStick = false;

								// Stick checks run only while a stick is in play; otherwise both
								// neighbours count as unblocked.
								if (isStickUsed) {
										firstBlockedByStick = checkForStickBlock(EmptyBlocksColumn, FirstUpperAdjacentBlockTemp);
										secondBlockedByStick = checkForStickBlock(EmptyBlocksColumn, SecondUpperAdjacentBlockTemp);
								}

								bool filled = false;

								// A neighbour can give up its candy only if it exists, holds a
								// candy, has a block type from 42 to 47, and its candy's tag is
								// none of the six excluded tags. ColumnHaveUpdate and
								// UpdateThisColumn use the same type range and tag list for
								// candies that may fall.
								if (FirstUpperAdjacentBlockTemp != null && FirstUpperAdjacentBlockTemp._Candy != null && FirstUpperAdjacentBlockTemp._BlockType > 41 && FirstUpperAdjacentBlockTemp._BlockType < 48 && FirstUpperAdjacentBlockTemp._Candy.tag != "23" && FirstUpperAdjacentBlockTemp._Candy.tag != "15" && FirstUpperAdjacentBlockTemp._Candy.tag != "25" && FirstUpperAdjacentBlockTemp._Candy.tag != "24" && FirstUpperAdjacentBlockTemp._Candy.tag != "21" && FirstUpperAdjacentBlockTemp._Candy.tag != "18") {
										if (fillPrincess || !containPrincess) {
												if (!containRinggg && !firstBlockedByStick) {
														// The candy is animated into the empty cell at a
														// third of BlockMoveTime. The neighbour's reference
														// is then cleared, so the candy belongs to one cell
														// only.
														AddCandyToPosition(FirstUpperAdjacentBlockTemp._Candy, EmptyBlocksColumn._RowID, EmptyBlocksColumn._ColumnID, false, BlockMoveTime / 3f);
														FirstUpperAdjacentBlockTemp._Candy = null;
														// Block types 42, 43 and 46 switch to 44, 45 and 47
														// once their candy leaves; the other types in the
														// range keep their value.
														if (FirstUpperAdjacentBlockTemp._BlockType == 42) {
																FirstUpperAdjacentBlockTemp._BlockType = 44;
														} else if (FirstUpperAdjacentBlockTemp._BlockType == 43) {
																FirstUpperAdjacentBlockTemp._BlockType = 45;
														} else if (FirstUpperAdjacentBlockTemp._BlockType == 46) {
																FirstUpperAdjacentBlockTemp._BlockType = 47;
														}
														// Both columns are resettled: the donor's, which now
														// has a gap, and the target's, with the last flag
														// set only for the target.
														StartCoroutine(ArrangeThisColumn(FirstUpperAdjacentBlockTemp, true, false));
														StartCoroutine(ArrangeThisColumn(EmptyBlocksColumn, true, true));
														filled = true;
												}
										}
								}

								// The second side is tried only when the first gave nothing, so at
								// most one candy enters the cell per turn.
								if (!filled && SecondUpperAdjacentBlockTemp != null && SecondUpperAdjacentBlockTemp._Candy != null && SecondUpperAdjacentBlockTemp._BlockType > 41 && SecondUpperAdjacentBlockTemp._BlockType < 48 && SecondUpperAdjacentBlockTemp._Candy.tag != "23" && SecondUpperAdjacentBlockTemp._Candy.tag != "15" && SecondUpperAdjacentBlockTemp._Candy.tag != "25" && SecondUpperAdjacentBlockTemp._Candy.tag != "24" && SecondUpperAdjacentBlockTemp._Candy.tag != "21" && SecondUpperAdjacentBlockTemp._Candy.tag != "18") {
										if (fillPrincess || !containPrincess) {
												if (!containRinggg && !secondBlockedByStick) {
														AddCandyToPosition(SecondUpperAdjacentBlockTemp._Candy, EmptyBlocksColumn._RowID, EmptyBlocksColumn._ColumnID, false, BlockMoveTime / 3f);
														SecondUpperAdjacentBlockTemp._Candy = null;
														if (SecondUpperAdjacentBlockTemp._BlockType == 42) {
																SecondUpperAdjacentBlockTemp._BlockType = 44;
														} else if (SecondUpperAdjacentBlockTemp._BlockType == 43) {
																SecondUpperAdjacentBlockTemp._BlockType = 45;
														} else if (SecondUpperAdjacentBlockTemp._BlockType == 46) {
																SecondUpperAdjacentBlockTemp._BlockType = 47;
														}
														StartCoroutine(ArrangeThisColumn(SecondUpperAdjacentBlockTemp, true, false));
														StartCoroutine(ArrangeThisColumn(EmptyBlocksColumn, true, true));
														filled = true;
												}
										}
								}

								// With no donor on either side, the cell stays empty and the next
								// cell in the snapshot is handled.
								if (!filled) {
										break;
								}

								// The 0.05 second pause gives the column coroutines started above
								// some frames to run before the loop condition is tested again.
								yield return new WaitForSeconds(.05f);
						}
				}

				// Cells queued in EmptyBlockTopStackTemp during the previous pass are promoted
				// into EmptyBlockTopStack and handled by the same rules. Rounds repeat until no
				// new cell was queued during the last one.
				while (EmptyBlockTopStackTemp.Count > 0) {
						EmptyBlockTopStack.Clear();
						EmptyBlockTopStack.AddRange(EmptyBlockTopStackTemp);
						EmptyBlockTopStackTemp.Clear();

						EmptyBlockTopStackUltraTemp = new List<BlockManager>(EmptyBlockTopStack);
						// Same per-cell fill loop as the first pass, applied to the promoted
						// cells.
						foreach (BlockManager EmptyBlocksColumn in EmptyBlockTopStackUltraTemp) {
								int TurnCount = 0;
								while (EmptyBlocksColumn._Candy == null) {
										TurnCount++;
										BlockManager FirstUpperAdjacentBlockTemp;
										BlockManager SecondUpperAdjacentBlockTemp;
										if (TurnCount % 2 == 0) {
												FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
												SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
										} else {
												FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
												SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
										}

										bool containPrincess = false;
										foreach (List<BlockManager> blockList in princessBlocks) {
												if (blockList.Contains(EmptyBlocksColumn)) {
														containPrincess = true;
														break;
												}
										}

										bool containRinggg = false;
										foreach (List<BlockManager> blockList in ringggBlocks) {
												if (blockList.Contains(EmptyBlocksColumn)) {
														containRinggg = true;
														break;
												}
										}

										bool firstBlockedByStick = false;
										bool secondBlockedByStick = false;

										if (isStickUsed) {
												firstBlockedByStick = checkForStickBlock(EmptyBlocksColumn, FirstUpperAdjacentBlockTemp);
												secondBlockedByStick = checkForStickBlock(EmptyBlocksColumn, SecondUpperAdjacentBlockTemp);
										}

										bool filled = false;

										if (FirstUpperAdjacentBlockTemp != null && FirstUpperAdjacentBlockTemp._Candy != null && FirstUpperAdjacentBlockTemp._BlockType > 41 && FirstUpperAdjacentBlockTemp._BlockType < 48 && FirstUpperAdjacentBlockTemp._Candy.tag != "23" && FirstUpperAdjacentBlockTemp._Candy.tag != "15" && FirstUpperAdjacentBlockTemp._Candy.tag != "25" && FirstUpperAdjacentBlockTemp._Candy.tag != "24" && FirstUpperAdjacentBlockTemp._Candy.tag != "21" && FirstUpperAdjacentBlockTemp._Candy.tag != "18") {
												if (fillPrincess || !containPrincess) {
														if (!containRinggg && !firstBlockedByStick) {
																AddCandyToPosition(FirstUpperAdjacentBlockTemp._Candy, EmptyBlocksColumn._RowID, EmptyBlocksColumn._ColumnID, false, BlockMoveTime / 3f);
																FirstUpperAdjacentBlockTemp._Candy = null;
																if (FirstUpperAdjacentBlockTemp._BlockType == 42) {
																		FirstUpperAdjacentBlockTemp._BlockType = 44;
																} else if (FirstUpperAdjacentBlockTemp._BlockType == 43) {
																		FirstUpperAdjacentBlockTemp._BlockType = 45;
																} else if (FirstUpperAdjacentBlockTemp._BlockType == 46) {
																		FirstUpperAdjacentBlockTemp._BlockType = 47;
																}
																StartCoroutine(ArrangeThisColumn(FirstUpperAdjacentBlockTemp, true, false));
																StartCoroutine(ArrangeThisColumn(EmptyBlocksColumn, true, true));
																filled = true;
														}
												}
										}

										if (!filled && SecondUpperAdjacentBlockTemp != null && SecondUpperAdjacentBlockTemp._Candy != null && SecondUpperAdjacentBlockTemp._BlockType > 41 && SecondUpperAdjacentBlockTemp._BlockType < 48 && SecondUpperAdjacentBlockTemp._Candy.tag != "23" && SecondUpperAdjacentBlockTemp._Candy.tag != "15" && SecondUpperAdjacentBlockTemp._Candy.tag != "25" && SecondUpperAdjacentBlockTemp._Candy.tag != "24" && SecondUpperAdjacentBlockTemp._Candy.tag != "21" && SecondUpperAdjacentBlockTemp._Candy.tag != "18") {
												if (fillPrincess || !containPrincess) {
														if (!containRinggg && !secondBlockedByStick) {
																AddCandyToPosition(SecondUpperAdjacentBlockTemp._Candy, EmptyBlocksColumn._RowID, EmptyBlocksColumn._ColumnID, false, BlockMoveTime / 3f);
																SecondUpperAdjacentBlockTemp._Candy = null;
																if (SecondUpperAdjacentBlockTemp._BlockType == 42) {
																		SecondUpperAdjacentBlockTemp._BlockType = 44;
																} else if (SecondUpperAdjacentBlockTemp._BlockType == 43) {
																		SecondUpperAdjacentBlockTemp._BlockType = 45;
																} else if (SecondUpperAdjacentBlockTemp._BlockType == 46) {
																		SecondUpperAdjacentBlockTemp._BlockType = 47;
																}
																StartCoroutine(ArrangeThisColumn(SecondUpperAdjacentBlockTemp, true, false));
																StartCoroutine(ArrangeThisColumn(EmptyBlocksColumn, true, true));
																filled = true;
														}
												}
										}

										if (!filled) {
												break;
										}

										yield return new WaitForSeconds(.05f);
								}
						}
				}

				// The stack is emptied so the next refill cycle starts only from the cells
				// UpdateThisColumn adds.
				EmptyBlockTopStack.Clear();

				// afterMove sets checkColumns on each move and this step clears it, so the rocket
				// step and the full-column marking run at most once per move.
				if (checkColumns) {
						checkColumns = false;

						if (objectDList.Count > 0) {
								foreach (BlockManager objDBlock in objectDList) {
										// Each rocket object stores its facing as the text "1" to
										// "4" in a child named direction. It fires that way and is
										// then turned to the next facing.
										string direction = objDBlock._Candy.transform.FindChild("direction").GetComponent<TextMesh>().text;
										// One random colour from the level's colour set is used
										// both for the flame and for every candy this rocket
										// recolours.
										int colorNo = gameProcess.ColorComb[UnityEngine.Random.Range(0, gameProcess.ColorComb.Count)];
										AddScore(1500, new Vector3(), "-1");

										GameObject rocketSmall = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/rocketSmall"));
										// The flying rocket copies the candy's position, one unit
										// lower on z, and its z rotation. The candy is scaled to
										// zero so only the flying rocket shows.
										rocketSmall.transform.position = new Vector3(objDBlock._Candy.transform.position.x, objDBlock._Candy.transform.position.y, objDBlock._Candy.transform.position.z - 1f);
										rocketSmall.transform.localEulerAngles = new Vector3(0, 0, objDBlock._Candy.transform.localEulerAngles.z);
										objDBlock._Candy.transform.localScale = new Vector3(0f, 0f, 1f);

										yield return new WaitForSeconds(.1f);

										rocketSmall.transform.FindChild("rocketFire" + colorNo).gameObject.SetActive(true);
										// Moves the rocket along y by its current y plus 20 at
										// speed 6, ignoring time scale, and then calls
										// destroyRocket on this object with the rocket as
										// argument.
										iTween.MoveBy(rocketSmall, iTween.Hash("y", rocketSmall.transform.position.y + 20, "speed", 6f, "easeType", iTween.EaseType.linear, "ignoretimescale", true, "oncompletetarget", this.gameObject, "oncomplete", "destroyRocket", "oncompleteparams", rocketSmall));

										StartCoroutine(PlayClip(rocketMovingSound));

										yield return new WaitForSeconds(.15f);

										// Direction 1 walks from the rocket toward row 0 in its
										// column, 2 toward higher column indices in its row, 3
										// toward higher row indices, and 4 toward column 0. Only
										// candies tagged "0" are recoloured. Each one is worth 100
										// points and adds 0.15 seconds of delay, and each is
										// recorded once in affectedBlockTemp.
										if (direction == "1") {
												for (int i = objDBlock._RowID - 1; i >= 0; i--) {
														BlockManager b = _BlockList [i] [objDBlock._ColumnID];
														if (b._Candy != null && b._Candy.tag == "0") {
																AddScore(100, new Vector3(), "-1");
																changeCandyColor(b._Candy, colorNo, false);
																yield return new WaitForSeconds(.15f);

																if (!affectedBlockTemp.Contains(b)) {
																		affectedBlockTemp.Add(b);
																}
														}
												}
										} else if (direction == "2") {
												for (int i = objDBlock._ColumnID + 1; i < TotalColumnCount; i++) {
														BlockManager b = _BlockList [objDBlock._RowID] [i];
														if (b._Candy != null && b._Candy.tag == "0") {
																AddScore(100, new Vector3(), "-1");
																changeCandyColor(b._Candy, colorNo, false);
																yield return new WaitForSeconds(.15f);

																if (!affectedBlockTemp.Contains(b)) {
																		affectedBlockTemp.Add(b);
																}
														}
												}
										} else if (direction == "3") {
												for (int i = objDBlock._RowID + 1; i < TotalRowCount; i++) {
														BlockManager b = _BlockList [i] [objDBlock._ColumnID];
														if (b._Candy != null && b._Candy.tag == "0") {
																AddScore(100, new Vector3(), "-1");
																changeCandyColor(b._Candy, colorNo, false);
																yield return new WaitForSeconds(.15f);

																if (!affectedBlockTemp.Contains(b)) {
																		affectedBlockTemp.Add(b);
																}
														}
												}
										} else if (direction == "4") {
												for (int i = objDBlock._ColumnID - 1; i >= 0; i--) {
														BlockManager b = _BlockList [objDBlock._RowID] [i];
														if (b._Candy != null && b._Candy.tag == "0") {
																AddScore(100, new Vector3(), "-1");
																changeCandyColor(b._Candy, colorNo, false);
																yield return new WaitForSeconds(.15f);

																if (!affectedBlockTemp.Contains(b)) {
																		affectedBlockTemp.Add(b);
																}
														}
												}
										}

										// Facings cycle 1, 2, 3, 4, 1. For example, a rocket at
										// "4" becomes 1 and is rotated to 0 degrees, while "2"
										// becomes 3 and is rotated to 180 degrees.
										int newDir = 1;
										int dir = int.Parse(direction);
										if (dir == 4) {
												dir = 1;
										} else {
												dir += 1;
										}
										newDir = dir;

										if (newDir == 1) {
												objDBlock._Candy.transform.localEulerAngles = new Vector3(0, 0, 0);
										} else if (newDir == 2) {
												objDBlock._Candy.transform.localEulerAngles = new Vector3(0, 0, -90);
										} else if (newDir == 3) {
												objDBlock._Candy.transform.localEulerAngles = new Vector3(0, 0, 180);
										} else if (newDir == 4) {
												objDBlock._Candy.transform.localEulerAngles = new Vector3(0, 0, 90);
										}

										// The candy grows back to full size after half a second,
										// together with the delayed generate sound. Its stored
										// facing is updated for the next firing.
										iTween.ScaleTo(objDBlock._Candy, iTween.Hash("delay", .5f, "x", 1f, "y", 1f, "time", .5f, "easeType", iTween.EaseType.easeOutElastic));
										StartCoroutine(PlayClip(rocketGenerateSound, .5f));
										objDBlock._Candy.transform.FindChild("direction").GetComponent<TextMesh>().text = newDir.ToString();
								}
								// The list is emptied once every rocket has fired.
								objectDList.Clear();
						}
						// Every column index from 0 to TotalColumnCount - 1 is added to
						// affectedColumns, which CheckAllAffectedColumns reads and then clears.
						for (int i = 0; i < TotalColumnCount; i++) {
								affectedColumns.Add(i);
						}
				}

				// Matching always runs last, after side filling and any rockets, and this
				// coroutine waits for it to finish.
				yield return StartCoroutine(CheckMatchingAutoUpdatedBlocks(finishMove, fromTapTeddy));
		}

		/// <summary>
		/// Completion callback of the rocket tween: it waits 0.75 seconds, then destroys the rocket
		/// object passed in.
		/// </summary>
		IEnumerator destroyRocket(GameObject rocket)
		{
				yield return new WaitForSeconds(0.75f);
				Destroy(rocket);
		}

		/// <summary>
		/// Coroutine that resettles columns: affected columns update first, then every other
		/// column, followed by match checking or side filling. An empty affectedColumns skips the
		/// updates and the delay and goes straight to those checks.
		/// </summary>
		public IEnumerator CheckAllAffectedColumns(bool finishMove = true, bool fromTapTeddy = false)
		{
				bool delayed = false;
				if (affectedColumns.Count > 0) {

						// Columns that will change are appended to columnWithUpdate before any
						// candy moves.
						for (int i = 0; i < affectedColumns.Count; i++) {
								if (ColumnHaveUpdate(affectedColumns [i])) {
										columnWithUpdate.Add(affectedColumns [i]);
								}
						}

						// A single 0.49 second wait happens before anything moves if at least one
						// affected column will change or haveMatch is set. The break stops the
						// wait from repeating per column.
						for (int i = 0; i < affectedColumns.Count; i++) {
								if (ColumnHaveUpdate(affectedColumns [i]) || haveMatch) {
										delayed = true;
										yield return new WaitForSeconds(.49f);
										break;
								}
						}

						// Affected columns update before the rest. Every column is updated in the
						// end, because remaining holds each index not in affectedColumns.
						for (int i = 0; i < affectedColumns.Count; i++) {
								UpdateThisColumn(affectedColumns [i]);
						}

						List<int> remaining = new List<int>();
						for (int i = 0; i < TotalColumnCount; i++) {
								if (!affectedColumns.Contains(i)) {
										remaining.Add(i);
								}
						}
						for (int i = 0; i < remaining.Count; i++) {
								UpdateThisColumn(remaining [i]);
						}
				}

				affectedColumns.Clear();

				// After a delayed update, the code waits another BlockMoveTime, the duration
				// UpdateThisColumn gives each falling candy, so the moves finish before matching.
				if (delayed) {
						yield return new WaitForSeconds(BlockMoveTime);
				}

				// Matching runs first on the blocks that received candies. The side-fill test is a
				// separate check, not an else, so if that matching leaves affectedBlock empty,
				// side filling also runs in the same call.
				if (affectedBlock.Count > 0) {
						yield return StartCoroutine(CheckMatchingAutoUpdatedBlocks(false, fromTapTeddy));
				}
				if (affectedBlock.Count == 0) {
						yield return StartCoroutine(checkForSideFill(finishMove, fromTapTeddy));
				}
		}

		/// <summary>
		/// Returns whether UpdateThisColumn would change the column, using the same scan without
		/// moving anything. It is true if the row-0 cell is empty with a block type from 39 to 49,
		/// or if a movable candy lies above at least one open empty cell.
		/// </summary>
		bool ColumnHaveUpdate(int ColumnID)
		{
				bool updateColumn = false;
				List<int> DepthList = new List<int>();

				//Looking for block
				if (_BlockList [0] [ColumnID]._Candy == null && _BlockList [0] [ColumnID]._BlockType > 38 && _BlockList [0] [ColumnID]._BlockType < 50) {
						updateColumn = true;	//Column have update
				} else {
						// Rows are scanned from the last index back to row 0. DepthList holds the
						// empty rows waiting for a candy, the first entry being the one farthest
						// from row 0.
						for (int x = TotalRowCount - 1; x >= 0; x--) {
								BlockManager ThisBlock = _BlockList [x] [ColumnID];
								bool blockedByStick = false;
								bool containPrincess = false;
								bool containRinggg = false;

								// Only sticks with _Direction 0 matter, and of their two blocks
								// only the one at the greater world y counts as blocked.
								if (isStickUsed) {
										foreach (StickManager sm in groupOfStick) {
												if (sm._Direction == 0) {
														if (sm._FirstBlock._Block.position.y > sm._SecondBlock._Block.position.y) {
																if (ThisBlock == sm._FirstBlock) {
																		blockedByStick = true;
																}
														} else {
																if (ThisBlock == sm._SecondBlock) {
																		blockedByStick = true;
																}
														}
												}
										}
								}

								// Princess membership comes from princessBlocks when fillPrincess
								// is off and from princessBlocksList when it is on. Cells in such
								// a group, or in a ringgg group, neither move nor break the run of
								// empty cells.
								if (!fillPrincess) {
										bool inPrincessList = false;
										foreach (List<BlockManager> blockList in princessBlocks) {
												if (blockList.Contains(_BlockList [ThisBlock._RowID] [ColumnID])) {
														inPrincessList = true;
														break;
												}
										}
										if (ThisBlock._RowID < TotalRowCount && inPrincessList) {
												containPrincess = true;
										}
								} else {
										bool inPrincessList = false;
										foreach (List<BlockManager> blockList in princessBlocksList) {
												if (blockList.Contains(_BlockList [ThisBlock._RowID] [ColumnID])) {
														inPrincessList = true;
														break;
												}
										}
										if (ThisBlock._RowID < TotalRowCount && inPrincessList) {
												containPrincess = true;
										}
								}
								bool inRingggList = false;
								foreach (List<BlockManager> blockList in ringggBlocks) {
										if (blockList.Contains(_BlockList [ThisBlock._RowID] [ColumnID])) {
												inRingggList = true;
												break;
										}
								}
								if (ThisBlock._RowID < TotalRowCount && inRingggList) {
										containRinggg = true;
								}

								// A cell counts as filled when it holds a candy or its block type
								// is 1, 2 or 21 to 38. Comparing a value with Mathf.Clamp of
								// itself is a range test, true only when the value already lies
								// inside the bounds.
								if (ThisBlock._Candy != null || ThisBlock._BlockType == 1 || ThisBlock._BlockType == 2 || ThisBlock._BlockType == Mathf.Clamp(ThisBlock._BlockType, 21, 38)) {
										// A candy may fall when its block type is 42 to 47, its
										// tag is not excluded, it is not stick-blocked, princess
										// or ringgg, and an empty cell is waiting below it.
										if (ThisBlock._BlockType > 41 && ThisBlock._BlockType < 48 && ThisBlock._Candy.tag != "23" && ThisBlock._Candy.tag != "15" && ThisBlock._Candy.tag != "25" && ThisBlock._Candy.tag != "24" && ThisBlock._Candy.tag != "21" && ThisBlock._Candy.tag != "18" && !blockedByStick && !containPrincess && !containRinggg && DepthList.Count > 0) {
												updateColumn = true; //Column have update
												DepthList.RemoveAt(0);
												DepthList.Add(x);
										} else {
												// Any other filled cell acts as a barrier: the
												// pending empty rows cannot be reached through it
												// from above, so they are dropped. A candy tagged
												// "25" is the exception and keeps the run open.
												if (ThisBlock._BlockType == Mathf.Clamp(ThisBlock._BlockType, 1, 41) || ThisBlock._BlockType == 48 || ThisBlock._BlockType == 49 || blockedByStick || ThisBlock._Candy.tag == "23" || ThisBlock._Candy.tag == "15" || ThisBlock._Candy.tag == "25" || ThisBlock._Candy.tag == "24" || ThisBlock._Candy.tag == "21" || ThisBlock._Candy.tag == "18") {
														if (ThisBlock._Candy == null) {
																if (!containPrincess && !containRinggg) {
																		DepthList.Clear();
																}
														} else if (!containPrincess && !containRinggg && ThisBlock._Candy.tag != "25") {
																DepthList.Clear();
														}
												}
										}
								} else if (ThisBlock._BlockType > 0 && !containPrincess && !containRinggg) {
										if (blockedByStick) {
												DepthList.Clear();
												DepthList.Add(x);
										} else {
												DepthList.Add(x);
										}
								}
						}
				}
				return updateColumn;
		}

		/// <summary>
		/// Carries out the scan ColumnHaveUpdate only predicts. Candies fall to the farthest
		/// pending empty row, rows still open after row 0 go to AddNewCandy, and rows cut off by a
		/// barrier are collected for side filling.
		/// </summary>
		void UpdateThisColumn(int ColumnID)
		{
				List<int> DepthList = new List<int>();
				BlockManager ThisBlock;
				List<BlockManager> destroyList = new List<BlockManager>();

				for (int x = TotalRowCount - 1; x >= 0; x--) {
						ThisBlock = _BlockList [x] [ColumnID];
						bool blockedByStick = false;
						bool containPrincess = false;
						bool containRinggg = false;

						if (isStickUsed) {
								foreach (StickManager sm in groupOfStick) {
										if (sm._Direction == 0) {
												if (sm._FirstBlock._Block.position.y > sm._SecondBlock._Block.position.y) {
														if (ThisBlock == sm._FirstBlock) {
																blockedByStick = true;
														}
												} else {
														if (ThisBlock == sm._SecondBlock) {
																blockedByStick = true;
														}
												}
										}
								}
						}

						if (!fillPrincess) {
								bool inPrincessList = false;
								foreach (List<BlockManager> blockList in princessBlocks) {
										if (blockList.Contains(_BlockList [ThisBlock._RowID] [ColumnID])) {
												inPrincessList = true;
												break;
										}
								}
								if (ThisBlock._RowID < TotalRowCount && inPrincessList) {
										containPrincess = true;
								}
						} else {
								bool inPrincessList = false;
								foreach (List<BlockManager> blockList in princessBlocksList) {
										if (blockList.Contains(_BlockList [ThisBlock._RowID] [ColumnID])) {
												inPrincessList = true;
												break;
										}
								}
								if (ThisBlock._RowID < TotalRowCount && inPrincessList) {
										containPrincess = true;
								}
						}

						bool inRingggList = false;
						foreach (List<BlockManager> blockList in ringggBlocks) {
								if (blockList.Contains(_BlockList [ThisBlock._RowID] [ColumnID])) {
										inRingggList = true;
										break;
								}
						}
						if (ThisBlock._RowID < TotalRowCount && inRingggList) {
								containRinggg = true;
						}

						if (ThisBlock._Candy != null || ThisBlock._BlockType == 1 || ThisBlock._BlockType == 2 || ThisBlock._BlockType == Mathf.Clamp(ThisBlock._BlockType, 21, 38)) {
								if (ThisBlock._BlockType > 41 && ThisBlock._BlockType < 48 && ThisBlock._Candy.tag != "23" && ThisBlock._Candy.tag != "15" && ThisBlock._Candy.tag != "25" && ThisBlock._Candy.tag != "24" && ThisBlock._Candy.tag != "21" && ThisBlock._Candy.tag != "18" && !blockedByStick && !containPrincess && !containRinggg && DepthList.Count > 0) {
										// Worked example with six rows: rows 5 and 4 are empty, so
										// at row 3 DepthList is [5, 4]. The candy moves from row 3
										// to row 5, and row 5 is recorded once in affectedBlock
										// for match checking. DepthList then becomes [4, 3],
										// because row 3 is now empty.
										MoveCandyToPosition(ColumnID, ThisBlock._RowID, DepthList [0], BlockMoveTime);
										if (!affectedBlock.Contains(_BlockList [DepthList [0]] [ColumnID])) {
												affectedBlock.Add(_BlockList [DepthList [0]] [ColumnID]);
										}
										DepthList.RemoveAt(0);
										DepthList.Add(x);
								} else {
										if (ThisBlock._BlockType == Mathf.Clamp(ThisBlock._BlockType, 1, 41) || ThisBlock._BlockType == 48 || ThisBlock._BlockType == 49 || blockedByStick || ThisBlock._Candy.tag == "23" || ThisBlock._Candy.tag == "15" || ThisBlock._Candy.tag == "25" || ThisBlock._Candy.tag == "24" || ThisBlock._Candy.tag == "21" || ThisBlock._Candy.tag == "18") {
												if (ThisBlock._Candy == null) {
														if (!containPrincess && !containRinggg) {
																// Empty rows trapped under a barrier cannot receive
																// a falling candy. They go to destroyList and are
																// handled as side-fill targets after the scan.
																foreach (int dep in DepthList) {
																		destroyList.Add(_BlockList [dep] [ColumnID]);
																}
																DepthList.Clear();
														}
												} else if (!containPrincess && !containRinggg && ThisBlock._Candy.tag != "25") {
														foreach (int dep in DepthList) {
																destroyList.Add(_BlockList [dep] [ColumnID]);
														}
														DepthList.Clear();
												}
										}
								}
						} else if (ThisBlock._BlockType > 0 && !containPrincess && !containRinggg) {
								if (blockedByStick) {
										foreach (int dep in DepthList) {
												destroyList.Add(_BlockList [dep] [ColumnID]);
										}
										DepthList.Clear();
										DepthList.Add(x);
								} else {
										DepthList.Add(x);
								}
						}
				}
				// Rows still pending after row 0 have nothing above them in this column and are
				// handed to AddNewCandy together.
				if (DepthList.Count > 0) {
						AddNewCandy(ColumnID, DepthList);
				}
				if (destroyList.Count > 0) {
						for (int i = 0; i < destroyList.Count; i++) {
								BlockManager block = destroyList [i];
								// Only trapped cells with block type 42 to 47 enter
								// EmptyBlockTopStack. Each one also pulls in every cell of that
								// type from its own row up to row 0, within TotalColumnCount / 2
								// columns on each side. With 8 columns and a cell in column 3,
								// columns 0 to 2 and 4 to 7 are scanned. The Contains checks keep
								// every cell listed once, so the second pass of the outer loop
								// adds nothing new.
								if (block._BlockType > 41 && block._BlockType < 48) {
										if (!EmptyBlockTopStack.Contains(block)) {
												EmptyBlockTopStack.Add(block);
										}

										for (int j = 0; j < 2; j++) {
												for (int k = block._RowID; k >= 0; k--) {
														for (int l = 1; l <= TotalColumnCount / 2; l++) {
																if (block._ColumnID - l >= 0 && _BlockList [k] [block._ColumnID - l]._BlockType > 41 && _BlockList [k] [block._ColumnID - l]._BlockType < 48 && !EmptyBlockTopStack.Contains(_BlockList [k] [block._ColumnID - l])) {
																		EmptyBlockTopStack.Add(_BlockList [k] [block._ColumnID - l]);
																}
																if (block._ColumnID + l < TotalColumnCount && _BlockList [k] [block._ColumnID + l]._BlockType > 41 && _BlockList [k] [block._ColumnID + l]._BlockType < 48 && !EmptyBlockTopStack.Contains(_BlockList [k] [block._ColumnID + l])) {
																		EmptyBlockTopStack.Add(_BlockList [k] [block._ColumnID + l]);
																}
														}
												}
										}
								}
						}
				}
		}

		/// <summary>
		/// Plays a clip once on this object's AudioSource, optionally after Delay seconds. The
		/// sound setting is read before the wait, so a delayed clip still plays if sound is
		/// switched off during the wait.
		/// </summary>
		IEnumerator PlayClip(AudioClip CurrentClip, float Delay = 0)
		{
				if (GameController.instance.isSoundEnabled) {
						if (Delay != 0) {
								yield return new WaitForSeconds(Delay);
								GetComponent<AudioSource>().PlayOneShot(CurrentClip);
						} else {
								GetComponent<AudioSource>().PlayOneShot(CurrentClip);
						}
				}
		}
}
