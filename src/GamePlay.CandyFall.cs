/*
 * Lets candies fall and refills the board for the partial GamePlay class. Candies are drawn from
 * the pooled _GarbageList or the column-ordered _StaticList and handed out as cells empty.
 * ArrangeThisColumn scans a column from the bottom row up and moves each candy into the lowest
 * empty cell below it. Stick, princess and ringgg cells and blocking types stop the fall. Empty
 * cells that are left get new candy from above, and if nothing moved a candy can slide diagonally
 * into a neighbouring column, which restarts the scan for both columns. AddCandyToPosition places
 * every dropped or spawned candy and, for candies from above, may turn it into a queued special
 * piece using topNo, topCounts and fromTopIdToFall. It also records each cell in affectedBlock for
 * the later match passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class GamePlay: MonoBehaviour
{
	/// <summary>
	/// Compacts the column of CurrentColumnBlock. EmptyBlocks holds the row indexes still open
	/// below the scan point, lowest row first. EmptyBlockRoot holds empty cells that a blocker
	/// sealed off. doFillEmptyBlocks sends new candy into the rows still open at the end, and
	/// doCheckNextEmpty allows the diagonal slide when nothing moved.
	/// </summary>
	IEnumerator ArrangeThisColumn(BlockManager CurrentColumnBlock, bool doFillEmptyBlocks, bool doCheckNextEmpty)
	{
		yield return new WaitForSeconds (0.05f);
		List<int> EmptyBlocks = new List<int> ();
		BlockManager CurrentBlock = null;
		List<BlockManager> EmptyBlockRoot = new List<BlockManager> ();
		bool hasMovedIndex = false;

		bool blocked = false;
		bool princess = false;
		bool ringgg = false;

		// Row TotalRowCount - 1 is the bottom; new candies spawn above row 0.
		for (int Iterator = TotalRowCount - 1; Iterator >= 0; Iterator--) 
		{
			CurrentBlock = _BlockList [Iterator] [CurrentColumnBlock._ColumnID];
			// force candy drop logic
			blocked = false;

			// A cell is blocked when it is the higher of the two cells joined by a direction-0
			// stick, judged by world y. Candy cannot pass down through that cell.
			if (isStickUsed) {
				foreach (StickManager sm in groupOfStick) {
					if (sm._Direction == 0) {
						if (sm._FirstBlock._Block.position.y > sm._SecondBlock._Block.position.y) {
							if (CurrentBlock == sm._FirstBlock) {

								blocked = true;

							}
						} 
						else {
							if (CurrentBlock == sm._SecondBlock) {

								blocked = true;
							}
						}
					}
				}
			}

			princess = false;
			ringgg = false;

			// While fillPrincess is set, princessBlocksList is checked instead of princessBlocks.
			// Cells in either list, and ringggBlocks cells, take no part in the fall.
			if (fillPrincess == false) {
				
				bool contain = false;
				
				foreach (List<BlockManager> blockList in princessBlocks) {
					
					if (blockList.Contains (_BlockList [CurrentBlock._RowID] [CurrentColumnBlock._ColumnID])) {
						
						contain = true;
						
						break;
					}
					
				}
				
				if (CurrentBlock._RowID < TotalRowCount && contain) {
					
					princess = true;
				}
			} else {
				
				bool contain = false;
				
				foreach (List<BlockManager> blockList in princessBlocksList) {
					
					if (blockList.Contains (_BlockList [CurrentBlock._RowID] [CurrentColumnBlock._ColumnID])) {
						
						contain = true;
						
						break;
					}
					
				}
				
				if (CurrentBlock._RowID < TotalRowCount && contain) {
					
					princess = true;
				}
			}

			bool containRinggg = false;
			
			foreach (List<BlockManager> blockList in ringggBlocks) {
				
				if (blockList.Contains (_BlockList [CurrentBlock._RowID] [CurrentColumnBlock._ColumnID])) {
					
					containRinggg = true;
					
					break;
				}
				
			}
			
			if (CurrentBlock._RowID < TotalRowCount && containRinggg) {
				
				ringgg = true;
			}

			// The test against Mathf.Clamp is a range check: a type equals its clamped value only
			// if it already lies in 21 to 38. So this branch takes cells that hold a candy, or
			// that are of type 1, 2 or 21 to 38.
			if (CurrentBlock._Candy != null || CurrentBlock._BlockType == 1 || CurrentBlock._BlockType == 2 ||	CurrentBlock._BlockType == Mathf.Clamp (CurrentBlock._BlockType, 21, 38)) 
			{
				// A candy falls only from a block of type 42 to 47. Its tag must not be one of the
				// listed ones, the cell must not be blocked, princess or ringgg, and an open row
				// must exist below.
				if (CurrentBlock._BlockType > 41 && CurrentBlock._BlockType < 48 && CurrentBlock._Candy.tag != "23" && CurrentBlock._Candy.tag != "15"
				    && CurrentBlock._Candy.tag != "25" && CurrentBlock._Candy.tag != "24" && CurrentBlock._Candy.tag != "21" && CurrentBlock._Candy.tag != "18" && blocked == false && princess == false && ringgg == false && EmptyBlocks.Count > 0) 
				{
					// The candy goes to the lowest open row. Its own row then becomes open, so a
					// stack of candies moves down together. For example, with rows 8 and 7 open
					// ([8, 7]) and a candy at row 6, it moves to row 8 and the list becomes [7,
					// 6].
					MoveCandyToPosition (CurrentColumnBlock._ColumnID, CurrentBlock._RowID, EmptyBlocks [0], BlockMoveTime / 3);

					if (!affectedBlock.Contains (_BlockList [EmptyBlocks [0]] [CurrentColumnBlock._ColumnID])) {
						affectedBlock.Add (_BlockList [EmptyBlocks [0]] [CurrentColumnBlock._ColumnID]);
					}

					EmptyBlocks.RemoveAt (0);
					EmptyBlocks.Add (Iterator);
					hasMovedIndex = true;
				} 
				else if (CurrentBlock._BlockType == Mathf.Clamp (CurrentBlock._BlockType, 1, 41) || 
					CurrentBlock._BlockType == 48 || CurrentBlock._BlockType == 49 || blocked == true 
					|| CurrentBlock._Candy.tag == "23" || CurrentBlock._Candy.tag == "15" || CurrentBlock._Candy.tag == "24" 
					|| CurrentBlock._Candy.tag == "21" || CurrentBlock._Candy.tag == "18") 
				{
					// A cell with a blocking type or tag seals off the rows open below it, so
					// candy from above cannot reach them. Princess and ringgg cells, and a "25"
					// tag, let them stay open. A "25" candy on a type 42 to 47 block matches
					// neither branch, so the open rows carry on past it.
					if(CurrentBlock._Candy == null)
					{
						if(! (princess == true || ringgg == true))
						{
							// Candy dropping in a grid containing blocker element (Bomb, stars) or Locked block. 
							foreach (int i in EmptyBlocks) 
							{
								EmptyBlockRoot.Add (_BlockList [i] [CurrentColumnBlock._ColumnID]);
							}
							
							EmptyBlocks.Clear ();
						}
					}
					else
					{
						if(! (princess == true || ringgg == true || CurrentBlock._Candy.tag == "25"))
						{
							// candies dropping in a grid containing blocker element (Bomb, stars) or Locked block. 
							foreach (int i in EmptyBlocks) {
								EmptyBlockRoot.Add (_BlockList [i] [CurrentColumnBlock._ColumnID]);
							}
							
							EmptyBlocks.Clear ();
						}
					}
				}
			}
			else if(CurrentBlock._BlockType > 0 && (princess == false && ringgg == false))
			{

				// An empty blocked cell seals off the rows below it but still takes a candy
				// itself, so it becomes the only open row.
				if (blocked == true) {

					foreach (int i in EmptyBlocks) {
						EmptyBlockRoot.Add (_BlockList [i] [CurrentColumnBlock._ColumnID]);
					}

					EmptyBlocks.Clear ();
					EmptyBlocks.Add (Iterator);
				}
				else
				{
					// Any other empty cell with a positive type is queued as open. Type 0 cells
					// are skipped.
					EmptyBlocks.Add (Iterator);
				}
			}
		}

		// The rows still open at the end are the topmost gap of the column. Each gets a new candy
		// from above.
		if (doFillEmptyBlocks) {

			foreach (int i in EmptyBlocks) {

				AddNewCandySideFill(_BlockList [i] [CurrentColumnBlock._ColumnID]);
			}

		}

		if (EmptyBlockRoot.Count > 0) 
		{
			for (int i = 0; i < EmptyBlockRoot.Count; i++) 
			{
				BlockManager emptyBlock = EmptyBlockRoot [i];

				// Each sealed-off cell of type 42 to 47 is added to EmptyBlockTopStackTemp. So is
				// every type 42 to 47 cell in the rows from row 0 down to that cell's row, within
				// TotalColumnCount / 2 columns on each side. With 9 columns that is 4 columns on
				// each side of the cell.
				if (emptyBlock._BlockType > 41 && emptyBlock._BlockType < 48) 
				{
					// Check if the slider in side blocks are empty or not.
					if (EmptyBlockTopStackTemp.Contains (emptyBlock) == false) {
						EmptyBlockTopStackTemp.Add (emptyBlock);
					}

					for (int Iterator = 0; Iterator < 2; Iterator++) 
					{
						for (int i1 = emptyBlock._RowID; i1 >= 0; i1--) 
						{
							for (int i2 = 1; i2 <= TotalColumnCount / 2; i2++) 
							{
								if (emptyBlock._ColumnID - i2 >= 0 && _BlockList [i1] [emptyBlock._ColumnID - i2]._BlockType > 41 && _BlockList [i1] [emptyBlock._ColumnID - i2]._BlockType < 48 && EmptyBlockTopStackTemp.Contains (_BlockList [i1] [emptyBlock._ColumnID - i2]) == false) {
									EmptyBlockTopStackTemp.Add (_BlockList [i1] [emptyBlock._ColumnID - i2]);
								}

								if (emptyBlock._ColumnID + i2 < TotalColumnCount && _BlockList [i1] [emptyBlock._ColumnID + i2]._BlockType > 41 && _BlockList [i1] [emptyBlock._ColumnID + i2]._BlockType < 48 && EmptyBlockTopStackTemp.Contains (_BlockList [i1] [emptyBlock._ColumnID + i2]) == false) {
									EmptyBlockTopStackTemp.Add (_BlockList [i1] [emptyBlock._ColumnID + i2]);
								}
							}
						}
					}
				}

			}
		}

		// Diagonal slide: when no candy fell in this column, the candy on CurrentColumnBlock may
		// move to the empty cell down-left, and failing that down-right. The right side is tried
		// only if the left side fails its first test; if the left cell passes that test but is
		// princess or ringgg, nothing moves.
		if (hasMovedIndex == false && doCheckNextEmpty) {
			BlockManager FirstDownAdjacentBlockTemp = CurrentColumnBlock._LeftDownAdjacentBlock;
			BlockManager SecondDownAdjacentBlockTemp = CurrentColumnBlock._RightDownAdjacentBlock;

			bool firstBlockedByStick = false;
			bool secondBlockedByStick = false;

			if (isStickUsed) {

				firstBlockedByStick = checkForStickBlock (FirstDownAdjacentBlockTemp, CurrentColumnBlock);
				secondBlockedByStick = checkForStickBlock (SecondDownAdjacentBlockTemp, CurrentColumnBlock);
			}

			if (FirstDownAdjacentBlockTemp != null && FirstDownAdjacentBlockTemp._Candy == null && FirstDownAdjacentBlockTemp._BlockType > 41 && FirstDownAdjacentBlockTemp._BlockType < 48 && firstBlockedByStick == false) {

				bool contain = false;

				foreach (List<BlockManager> blockList in princessBlocks) {

					if (blockList.Contains (FirstDownAdjacentBlockTemp)) {

						contain = true;

						break;
					}

				}

				bool containRinggg = false;
				
				foreach (List<BlockManager> blockList in ringggBlocks) {
					
					if (blockList.Contains (FirstDownAdjacentBlockTemp)) {
						
						containRinggg = true;
						
						break;
					}
					
				}

				// Princess cells take the candy only while fillPrincess is set. Ringgg cells never
				// take it.
				if(fillPrincess || (contain == false))
				{
					if(!containRinggg)
					{
						AddCandyToPosition (CurrentColumnBlock._Candy, FirstDownAdjacentBlockTemp._RowID, FirstDownAdjacentBlockTemp._ColumnID, false, BlockMoveTime/3);
						
						CurrentColumnBlock._Candy = null;
						
						// The emptied cell's type changes, 42 to 44, 43 to 45 and 46 to 47. The
						// same mapping is used in MoveCandyToPosition and
						// MoveCandyHorizontalToPosition.
						if (CurrentColumnBlock._BlockType == 42) {
							CurrentColumnBlock._BlockType = 44;
						} else if (CurrentColumnBlock._BlockType == 43) {
							CurrentColumnBlock._BlockType = 45;
						} else if (CurrentColumnBlock._BlockType == 46) {
							CurrentColumnBlock._BlockType = 47;
						}
						
						// Both columns are rearranged. The source column is refilled without a
						// second diagonal check, while the target column may slide on again, so
						// the candy can keep stepping diagonally.
						StartCoroutine (ArrangeThisColumn (CurrentColumnBlock, true, false));
						
						StartCoroutine (ArrangeThisColumn (FirstDownAdjacentBlockTemp, true, true));
					}
				}
			} else if (SecondDownAdjacentBlockTemp != null && SecondDownAdjacentBlockTemp._Candy == null && SecondDownAdjacentBlockTemp._BlockType > 41 && SecondDownAdjacentBlockTemp._BlockType < 48 && secondBlockedByStick == false) {

				bool contain = false;

				foreach (List<BlockManager> blockList in princessBlocks) {

					if (blockList.Contains (SecondDownAdjacentBlockTemp)) {

						contain = true;

						break;
					}

				}

				bool containRinggg = false; 
				
				foreach (List<BlockManager> blockList in ringggBlocks) {
					
					if (blockList.Contains (SecondDownAdjacentBlockTemp)) {
						
						containRinggg = true;
						
						break;
					}
					
				}

				if(fillPrincess || (contain == false))
				{
					if(!containRinggg)
					{
						AddCandyToPosition (CurrentColumnBlock._Candy, SecondDownAdjacentBlockTemp._RowID, SecondDownAdjacentBlockTemp._ColumnID, false, BlockMoveTime/3);
						
						CurrentColumnBlock._Candy = null;
						
						if (CurrentColumnBlock._BlockType == 42) {
							CurrentColumnBlock._BlockType = 44;
						} else if (CurrentColumnBlock._BlockType == 43) {
							CurrentColumnBlock._BlockType = 45;
						} else if (CurrentColumnBlock._BlockType == 46) {
							CurrentColumnBlock._BlockType = 47;
						}
						
						StartCoroutine (ArrangeThisColumn (CurrentColumnBlock, true, false));
						
						StartCoroutine (ArrangeThisColumn (SecondDownAdjacentBlockTemp, true, true));
					}
				}
			}
		}

	}

	/// <summary>
	/// Moves the candy from row CurrentIndex to row EmptyIndex in the same column. The grid
	/// references move with it and the source cell's type changes as in the diagonal slide. The
	/// caller must make sure that the source holds a candy.
	/// </summary>
	void MoveCandyToPosition(int ColumnID, int CurrentIndex, int EmptyIndex, float time)
	{
		float timeToReachNewPosition = 0f;

		// A tag "16" candy with a "Fish_Candy" child switches that child to its vertical move
		// animation before the drop.
		if (_BlockList [CurrentIndex] [ColumnID]._Candy.tag == "16") {

			Transform fish = _BlockList [CurrentIndex] [ColumnID]._Candy.transform.FindChild ("Fish_Candy");
			
			if (fish != null) {

				fish.GetComponent<FishAnimation>().StopCurrentAnimation();
				fish.GetComponent<FishAnimation>().StartVerticleMoveAnimation();
				
			}

		}
		
		MoveObjectToPosition (_BlockList [CurrentIndex] [ColumnID]._Candy, _BlockList [EmptyIndex] [ColumnID], time, timeToReachNewPosition, true, true);


		// The references change at once while MoveObjectToPosition animates, so later scans
		// already see the candy at its target.
		_BlockList [EmptyIndex] [ColumnID]._Candy = _BlockList [CurrentIndex] [ColumnID]._Candy;
		
		_BlockList [CurrentIndex] [ColumnID]._Candy = null;



		if (_BlockList [CurrentIndex] [ColumnID]._BlockType == 42) {
			_BlockList [CurrentIndex] [ColumnID]._BlockType = 44;
		} else if (_BlockList [CurrentIndex] [ColumnID]._BlockType == 43) {
			_BlockList [CurrentIndex] [ColumnID]._BlockType = 45;
		} else if (_BlockList [CurrentIndex] [ColumnID]._BlockType == 46) {
			_BlockList [CurrentIndex] [ColumnID]._BlockType = 47;
		}
	}

	/// <summary>
	/// The same as MoveCandyToPosition but along a row, from column CurrentIndex to column
	/// EmptyIndex. It has no fish handling, and the last argument passed to MoveObjectToPosition is
	/// false.
	/// </summary>
	void MoveCandyHorizontalToPosition(int RowID, int CurrentIndex, int EmptyIndex, float time)
	{
		MoveObjectToPosition (_BlockList [RowID] [CurrentIndex]._Candy, _BlockList [RowID] [EmptyIndex], time, 0, true, false);
		
		_BlockList [RowID] [EmptyIndex]._Candy = _BlockList [RowID] [CurrentIndex]._Candy;
		
		_BlockList [RowID] [CurrentIndex]._Candy = null;
		
		if (_BlockList [RowID] [CurrentIndex]._BlockType == 42) {
			_BlockList [RowID] [CurrentIndex]._BlockType = 44;
		} else if (_BlockList [RowID] [CurrentIndex]._BlockType == 43) {
			_BlockList [RowID] [CurrentIndex]._BlockType = 45;
		} else if (_BlockList [RowID] [CurrentIndex]._BlockType == 46) {
			_BlockList [RowID] [CurrentIndex]._BlockType = 47;
		}
	}

	/// <summary>
	/// Moves a candy to cell (RowId, ColumnId) and claims the cell for it if the cell is empty.
	/// When cameFromTop is set, the candy may be turned into the next queued special piece.
	/// </summary>
	void AddCandyToPosition(GameObject Candy, int RowId, int ColumnId, bool cameFromTop, float time)
	{
		BlockManager BlockPosition = _BlockList [RowId] [ColumnId];
		MoveObjectToPosition (Candy, BlockPosition, time, 0, true, true);
		
		// A cell that already holds a candy keeps it; the new candy is moved there but not
		// assigned.
		if (BlockPosition._Candy == null) {
			BlockPosition._Candy = Candy;
		}
		
		if (cameFromTop == true) {
			// index is the slot of code 33 in topNo, or -1 if it is not there. Slot -1 may still
			// be put into the queue, and the loop below skips it.
			int index = topNo.IndexOf (33);

			bool shouldForceIng = false;
			
			// When objective 5 is active and ingList is empty, the ingredient slot is put at the
			// front of the queue. It is forced on this candy unless the column is in
			// columnWithUpdate.
			if (objectives.Length > 5 && objectives [5] == true && ingList.Count <= 0) {

				if (!columnWithUpdate.Contains (ColumnId)) {
					shouldForceIng = true;
				}

				if (!fromTopIdToFall.Contains (index)) {

					fromTopIdToFall.Insert (0, index);
				}
			} 

			if (fromTopIdToFall.Count > 0) {

				// In an ingredient entry column the ingredient slot is moved to the front, so it
				// is tried first there.
				if(fromTopIdToFall.Contains (index) && ingEntryColumns.Contains (ColumnId) && !shouldForceIng) {

					fromTopIdToFall.Remove (index);

					fromTopIdToFall.Insert (0, index);
				}

				// The first queued slot that still has a count and whose code is not already in
				// doneFromTopForMove converts this candy, so at most one conversion happens per
				// candy.
				for (int j = 0; j < fromTopIdToFall.Count; j++) {

					int i = fromTopIdToFall [j];

					bool shouldRemoveFromList = false;

					if (i >= 0) {
						if (topCounts [i] > 0 && !doneFromTopForMove.Contains (topNo [i])) {

							shouldRemoveFromList = true;

							// Code to action: 0 and 5 to 7 give power effects 4, 2, 1 and 3. 12 to
							// 18 give colour-blast candies of colours 1 to 7, 19 to 25 surprise
							// candies 1 to 7, and 26 to 32 keys 1 to 7. 35 and 36 give eggs 1 and
							// 0, 37 gives ObjA and 44 a monster with a random direction. A code
							// with no branch here still counts as used.
							if (topNo [i] == 0) {

								StartCoroutine (AddPowerEffectToCandy (BlockPosition, 4, false, false, true, false, 0));

							} else if (topNo [i] == 1) {
								//target creation
								GenerateObjectBreak (Candy);

							} else if (topNo [i] == 2) {
								// different candies target
								GenerateSpecialCandy (Candy);

							} else if (topNo [i] == 3) {
								//target creation
								GenerateRock (Candy);

							} else if (topNo [i] == 4) {
								//target creation
								GenerateSpecialRock (Candy);

							} else if (topNo [i] == 5) {
								//score boosters
								StartCoroutine (AddPowerEffectToCandy (BlockPosition, 2, false, false, true, false, 0));

							} else if (topNo [i] == 6) {
								//score boosters
								StartCoroutine (AddPowerEffectToCandy (BlockPosition, 1, false, false, true, false, 0));

							} else if (topNo [i] == 7) {
								//score boosters
								StartCoroutine (AddPowerEffectToCandy (BlockPosition, 3, false, false, true, false, 0));

							} else if (topNo [i] == 8) {
								// time attack bomb creation
								GenerateBomb (Candy);

							} else if (topNo [i] == 9) {
								// boosters..
								//time booster candy
								GenerateTimeAddCandy (Candy, string.Empty);

							} else if (topNo [i] == 10) {
								// boosters.. 
								//moves booster candy
								GenerateMovesAddCandy (Candy, string.Empty);

							} else if (topNo [i] == 12) {
								//Color blast..
								//color 1 candy booster
								GenerateColorBlastCandy (Candy, 1, true, "-1", true);

							} else if (topNo [i] == 13) {
								//Color blast..
								//color 2 candy booster
								GenerateColorBlastCandy (Candy, 2, true, "-1", true);

							} else if (topNo [i] == 14) {
								//Color blast..
								//color 3 candy booster
								GenerateColorBlastCandy (Candy, 3, true, "-1", true);

							} else if (topNo [i] == 15) {
								//Color blast..
								//color 4 candy booster
								GenerateColorBlastCandy (Candy, 4, true, "-1", true);

							} else if (topNo [i] == 16) {
								//Color blast..
								//color 5 candy booster
								GenerateColorBlastCandy (Candy, 5, true, "-1", true);

							} else if (topNo [i] == 17) {
								//Color blast..
								//color 6 candy booster
								GenerateColorBlastCandy (Candy, 6, true, "-1", true);

							} else if (topNo [i] == 18) {
								//Color blast..
								//color 7 candy booster
								GenerateColorBlastCandy (Candy, 7, true, "-1", true);

							} else if (topNo [i] == 19) {

								// SURPRISE CANDY.. 
								GenerateSurprisePowerCandy (Candy, 1, true, "-1");

							} else if (topNo [i] == 20) {

								GenerateSurprisePowerCandy (Candy, 2, true, "-1");

							} else if (topNo [i] == 21) {

								GenerateSurprisePowerCandy (Candy, 3, true, "-1");

							} else if (topNo [i] == 22) {

								GenerateSurprisePowerCandy (Candy, 4, true, "-1");

							} else if (topNo [i] == 23) {

								GenerateSurprisePowerCandy (Candy, 5, true, "-1");

							} else if (topNo [i] == 24) {

								GenerateSurprisePowerCandy (Candy, 6, true, "-1");

							} else if (topNo [i] == 25) {

								GenerateSurprisePowerCandy (Candy, 7, true, "-1");

							} else if (topNo [i] == 26) {
								// key..
								// key candy
								GenerateKey (Candy, 1);

							} else if (topNo [i] == 27) {

								GenerateKey (Candy, 2);

							} else if (topNo [i] == 28) {

								GenerateKey (Candy, 3);

							} else if (topNo [i] == 29) {

								GenerateKey (Candy, 4);

							} else if (topNo [i] == 30) {

								GenerateKey (Candy, 5);

							} else if (topNo [i] == 31) {

								GenerateKey (Candy, 6);

							} else if (topNo [i] == 32) {

								GenerateKey (Candy, 7);

							} else if (topNo [i] == 33) {
								// ingredient..

								if (ingEntryColumns.Contains (ColumnId) || shouldForceIng) {

									GenerateIng (Candy, null);

								} else {
									// An ingredient is made only in an entry column or when it is
									// forced. Otherwise the slot stays queued and the next slot is
									// tried.
									shouldRemoveFromList = false;
								}

							} else if (topNo [i] == 34) {

								// dragon..
								GenerateDragon (Candy);

							} else if (topNo [i] == 35) {

								GenerateEgg (Candy, 1);

							} else if (topNo [i] == 36) {

								GenerateEgg (Candy, 0);

							} else if (topNo [i] == 37) {

								GenerateObjA (Candy);

							} else if (topNo [i] == 44) {

								GenerateObjC (Candy, 0);

							}

							// A used slot marks its code as done, gives up one from its count and
							// leaves the queue. The break below ends the loop, so the shifted
							// index does not matter.
							if (shouldRemoveFromList) {

								doneFromTopForMove.Add (topNo [i]);

								topCounts [i]--;

								fromTopIdToFall.RemoveAt (j);

							}
						} else if (topCounts [i] == 0) {

							fromTopIdToFall.RemoveAt (j);

							// A slot with no count left is removed and j is stepped back, so the
							// entry that moves into its place is not skipped.
							j--;

						}
					
					}

					if (shouldRemoveFromList) {

						break;

					}
				}
			}
		}
		
		// Every placed candy is recorded as affected, whether or not it was converted.
		if (!affectedBlock.Contains (_BlockList [RowId] [ColumnId])) {
			affectedBlock.Add (_BlockList [RowId] [ColumnId]);
		}
	}

	/// <summary>
	/// Spawns candies for the listed rows of one column. The last row in EmptyBlocks is the base;
	/// each new candy starts one ObjectBaseScale higher than the one before. For example, with base
	/// y = Y the first candy starts at Y + s and the second at Y + 2s, so they fall in as a stack.
	/// </summary>
	void AddNewCandy(int ColumnId, List<int> EmptyBlocks)
	{
		BlockManager BlockPosition = _BlockList [EmptyBlocks [EmptyBlocks.Count - 1]] [ColumnId];
		GameObject Candy = null;
		Vector3 BlockPos = new Vector3 (BlockPosition._Block.position.x, BlockPosition._Block.position.y, 0);
		for (int i = 0; i < EmptyBlocks.Count; i++) 
		{
			
			BlockManager BlockPos1 = _BlockList [EmptyBlocks [i]] [ColumnId];
			
			if (BlockPos1._Candy == null) 
			{
				
				bool contain = false;
				
				foreach (List<BlockManager> blockList in princessBlocks) {
					
					if (blockList.Contains (BlockPos1)) {
						
						contain = true;
						
						break;
					}
					
				}

				bool containRinggg = false;
				
				foreach (List<BlockManager> blockList in ringggBlocks) {
					
					if (blockList.Contains (BlockPos1)) {
						
						containRinggg = true;
						
						break;
					}
					
				}

				// Princess cells are filled only while fillPrincess is set. Ringgg cells are never
				// filled.
				if(fillPrincess || (contain == false))
				{
					if(!containRinggg)
					{
						Candy = GetNewCandy (Candy);
						BlockPos.y += ObjectBaseScale;
						Candy.transform.position = BlockPos;
						Candy.transform.position = new Vector3 (BlockPos.x, BlockPos.y, BlockPos.z);

						// These candies fall over the full BlockMoveTime. The side fill uses a
						// third of it.
						AddCandyToPosition(Candy, BlockPos1._RowID, BlockPos1._ColumnID, true, BlockMoveTime);

						if (!affectedBlock.Contains (BlockPos1)) {
							affectedBlock.Add (BlockPos1);
						}
					}
				}
			}

		}
	}

	/// <summary>
	/// Puts one new candy into EmptyBlock, starting one ObjectBaseScale above row 0 of its column.
	/// Princess and ringgg cells are excluded in the same way as in AddNewCandy.
	/// </summary>
	void AddNewCandySideFill(BlockManager EmptyBlock)
	{
		bool contain = false;

		foreach (List<BlockManager> blockList in princessBlocks) {

			if (blockList.Contains (EmptyBlock)) {

				contain = true;

				break;
			}

		}


		bool containRinggg = false;
		
		foreach (List<BlockManager> blockList in ringggBlocks) {
			
			if (blockList.Contains (EmptyBlock)) {
				
				containRinggg = true;
				
				break;
			}
			
		}

		if(fillPrincess || (contain == false))
		{
			if(!containRinggg)
			{
				GameObject Candy = null;

				BlockManager BlockPosition = _BlockList [0] [EmptyBlock._ColumnID];
				Vector3 BlockPos = new Vector3 (BlockPosition._Block.position.x, BlockPosition._Block.position.y, 0);


				Candy = GetNewCandy (Candy);
				BlockPos.y += ObjectBaseScale;
				Candy.transform.position = BlockPos;
				
				// AddCandyToPosition records the cell in affectedBlock and may turn the candy into
				// a queued special piece.
				AddCandyToPosition(Candy, EmptyBlock._RowID, EmptyBlock._ColumnID, true, BlockMoveTime/3);
			}
		}
	}



	/// <summary>
	/// Removes a bonus-moves candy. Its tag must parse as an int, and that number of moves is added
	/// to both moveCounter and totalMoves. The candy then shrinks to nothing and goes back to the
	/// particle pool.
	/// </summary>
	IEnumerator destroyCandiesForMove(GameObject candy){

			// Moves are added only while the game is still running and askedOnce is false. The
			// shrink and despawn happen in every case.
			if (gameOver == false && gameComplete == false && askedOnce == false) {
				
				string cont = candy.tag;
				
				moveCounter = moveCounter + int.Parse (cont);
				
				totalMoves = totalMoves + int.Parse (cont);
				
				updateMovesCountText (false);
				
				// With more than 5 moves the turn effect loop is switched off, the first child of
				// the moves container stops its tween and its scale is reset, and the power
				// highlight ends.
				if (moveCounter > 5) {
					
					this.transform.FindChild ("GamePlayUI/StarBar/turn activate effect Loop").gameObject.SetActive (false);
					
					Transform MovesContainer = this.transform.FindChild ("GamePlayUI/Moves-Container");
					
					iTween.Stop (MovesContainer.GetChild (0).gameObject);

					MovesContainer.GetChild (0).localScale = Vector3.one;
					
					StopHighlightingPower ();
					
				}
				
			}
			
			
			
			iTween.ScaleTo (candy, iTween.Hash ("x", 0f, "y", 0f, "time", .5f, "easeType", iTween.EaseType.linear));
        
		// The wait is a little longer than the 0.5 s shrink so that the tween finishes first.
		yield return new WaitForSeconds (.55f);

		// The scale is reset before despawning so that the pooled object does not come back at
		// zero size.
		candy.transform.localScale = new Vector3 (1, 1, 1);
		
		ParticleSpawner.ParticlePool.Despawn(candy.transform);

    }

	/// <summary>
	/// Hands out the next candy for a column from _StaticList. Entries are laid out in rows of 9
	/// (column i % 9, row i / 9), and _col_1_List[columnId] is the row to take next. If that row
	/// has no candy, a random pooled candy is returned.
	/// </summary>
	GameObject GetNewStaticCandy(GameObject Candy, Vector3 pos, int columnId){

		// On the first call ten column cursors are created, all at 0.
		if (x == 0) {
			x = 1;

			for (int i = 0; i < 10; i++) {

				_col_1_List.Add (0);

			}

		}

		int index = 0;

		int beforeIdx = _col_1_List [columnId];

		// Non-null entries of the column are scanned in list order. When one lies in the cursor's
		// row, it is chosen and the cursor moves on. For column 2 with the cursor at 0, entry 2 is
		// chosen and the cursor becomes 1; the next call chooses entry 11.
		for (int i = 0; i < _StaticList.Count; i++) {

			if (i % 9 == columnId && _StaticList [i] != null) {

				index = i;

				if (i / 9 == _col_1_List [columnId]) {
					_col_1_List [columnId]++;
					break;
				}
			}
		}

		// If the cursor did not move, index is pushed past the end of the list so that the pool is
		// used.
		if (beforeIdx == _col_1_List [columnId]) {

			index = _StaticList.Count + 10;

		}

		// The last entry of _StaticList is also never used; an index that high falls to the pool
		// too.
		if (index >= _StaticList.Count - 1) {

			index = UnityEngine.Random.Range (0, _GarbageList.Count);

			Candy = _GarbageList [index];

			_GarbageList.RemoveAt (index);
		} else {

			// The entry stays in _StaticList; only the cursor stops it from being returned again.
			Candy = _StaticList [index];

		}

		Candy.transform.parent = gameProcess._CandyRoot;
		
		Candy.transform.localScale = new Vector3 (1, 1, 1);
		
		Candy.SetActive (true);
		
		Candy.GetComponent<Renderer> ().enabled = true;
		
		Candy.transform.position = pos;
		
		Candy.transform.position = new Vector3 (pos.x, pos.y, pos.z);

		return Candy;

	}

	/// <summary>
	/// Takes a random candy out of _GarbageList, resets its parent, scale, active state and
	/// renderer, and returns it. The argument is overwritten. The pool must hold at least one
	/// non-null candy.
	/// </summary>
	GameObject GetNewCandy(GameObject Candy){

		int index = UnityEngine.Random.Range (0, _GarbageList.Count);

		Candy = _GarbageList [index];

		// A null slot is replaced by the first non-null candy in the list, and that candy's slot
		// is removed.
		if (Candy == null) {
			foreach (GameObject G in _GarbageList) {
				if (G != null) {
					Candy = G;
					index = _GarbageList.IndexOf (G);
					break;
				}
			}
		}
		 	
		_GarbageList.RemoveAt (index);

		Candy.transform.parent = gameProcess._CandyRoot;
		
		Candy.transform.localScale = new Vector3 (1, 1, 1);

		Candy.SetActive (true);
		
		Candy.GetComponent<Renderer> ().enabled = true;

		return Candy;

	}
	
	/// <summary>
	/// Finds runs of matching candies through endBlock. The horizontal neighbours on both sides
	/// form one group and the vertical ones another. A group is kept only when it has two or more
	/// neighbours, making three in a line with endBlock, which is not in the list. The result has
	/// zero, one or two groups.
	/// </summary>
	List<List<BlockManager>> GetAllMatchedAdjacentCandys(BlockManager endBlock)
	{
		List<List<BlockManager>> candyMatchgroup = new List<List<BlockManager>> ();
		
		List<BlockManager> candyGroup = new List<BlockManager> ();

		// endBlock must be of type 39 to 49, 15 or 16, hold a candy, and have a tag other than
		// "13" or "4". If not, an empty list is returned.
		if (((endBlock._BlockType > 38 && endBlock._BlockType < 50) || endBlock._BlockType == 15 || endBlock._BlockType == 16) && endBlock._Candy != null && !endBlock._Candy.tag.Equals("13") && !endBlock._Candy.tag.Equals("4"))
		{
			BlockManager nextBlock;
			
			// Each walk stops at the first cell with an unsuitable type, no candy, a tag outside
			// the listed set, or a different name.
			for(int horizontal = endBlock._ColumnID + 1; horizontal < TotalColumnCount; horizontal++)
			{
				
				nextBlock = _BlockList[endBlock._RowID][horizontal];
				
				if (((nextBlock._BlockType > 38 && nextBlock._BlockType < 50) || nextBlock._BlockType == 15 || nextBlock._BlockType == 16) && nextBlock._Candy != null)
				{
					
					// The tag must parse as an int. Tags below 8, and 12, 14, 17, 20, 21, 22 and
					// 27, can match.
					if(int.Parse (nextBlock._Candy.tag) == 22 || int.Parse (nextBlock._Candy.tag) == 21 || int.Parse (nextBlock._Candy.tag) == 17 || int.Parse (nextBlock._Candy.tag) == 12 || int.Parse (nextBlock._Candy.tag) == 14 
					                || int.Parse (nextBlock._Candy.tag) == 20 || int.Parse (nextBlock._Candy.tag) == 27 || int.Parse (nextBlock._Candy.tag) < 8)
					{
						// Candies match on identical GameObject names, not on tags.
						if(nextBlock._Candy.name == endBlock._Candy.name)
						{
							candyGroup.Add(nextBlock);
						}
						else
						{
							break;
						}
					}
					else
					{
						break;
					}
				}
				else
				{
					break;
				}
				
			}
			
			for(int horizontal = endBlock._ColumnID - 1; horizontal >= 0; horizontal--)
			{
				
				nextBlock = _BlockList[endBlock._RowID][horizontal];
				
				if (((nextBlock._BlockType > 38 && nextBlock._BlockType < 50) || nextBlock._BlockType == 15 || nextBlock._BlockType == 16) && nextBlock._Candy != null)
				{
					
					if(int.Parse (nextBlock._Candy.tag) == 22 || int.Parse (nextBlock._Candy.tag) == 21 || int.Parse (nextBlock._Candy.tag) == 17 || int.Parse (nextBlock._Candy.tag) == 12 || int.Parse (nextBlock._Candy.tag) == 14 
					                || int.Parse (nextBlock._Candy.tag) == 20 || int.Parse (nextBlock._Candy.tag) == 27 || int.Parse (nextBlock._Candy.tag) < 8)
					{
						if(nextBlock._Candy.name == endBlock._Candy.name)
						{
							candyGroup.Add(nextBlock);
						}
						else
						{
							break;
						}
					}
					else
					{
						break;
					}
				}
				else
				{
					break;
				}
				
			}
			
			// For example, endBlock in column 4 with the same-named candies in columns 5 and 3 and
			// a different one in column 6 gives the group [col 5, col 3]. Its count is 2, so it is
			// kept.
			if(candyGroup.Count >= 2)
			{
				// add a matched group into 2D array for later statistical usage
				candyMatchgroup.Add(candyGroup);
			}
			
			// A new list is made so that the vertical run does not mix with the horizontal group
			// already stored.
			candyGroup = new List<BlockManager> ();
			
			for(int vertical = endBlock._RowID + 1; vertical < TotalRowCount; vertical++)
			{
				
				nextBlock = _BlockList[vertical][endBlock._ColumnID];
				
				if (((nextBlock._BlockType > 38 && nextBlock._BlockType < 50) || nextBlock._BlockType == 15 || nextBlock._BlockType == 16) && nextBlock._Candy != null)
				{
					
					if(int.Parse (nextBlock._Candy.tag) == 22 || int.Parse (nextBlock._Candy.tag) == 21 || int.Parse (nextBlock._Candy.tag) == 17 || int.Parse (nextBlock._Candy.tag) == 12 || int.Parse (nextBlock._Candy.tag) == 14 
					                || int.Parse (nextBlock._Candy.tag) == 20 || int.Parse (nextBlock._Candy.tag) == 27 || int.Parse (nextBlock._Candy.tag) < 8)
					{
						if(nextBlock._Candy.name == endBlock._Candy.name)
						{
							candyGroup.Add(nextBlock);
						}
						else
						{
							break;
						}
					}
					else
					{
						break;
					}
				}
				else
				{
					break;
				}
				
			}
			
			for(int vertical = endBlock._RowID - 1; vertical >= 0; vertical--)
			{
				
				nextBlock = _BlockList[vertical][endBlock._ColumnID];
				
				if (((nextBlock._BlockType > 38 && nextBlock._BlockType < 50) || nextBlock._BlockType == 15 || nextBlock._BlockType == 16) && nextBlock._Candy != null)
				{
					if(int.Parse (nextBlock._Candy.tag) == 22 || int.Parse (nextBlock._Candy.tag) == 21 || int.Parse (nextBlock._Candy.tag) == 17 || int.Parse (nextBlock._Candy.tag) == 12 || int.Parse (nextBlock._Candy.tag) == 14 
					                || int.Parse (nextBlock._Candy.tag) == 20 || int.Parse (nextBlock._Candy.tag) == 27 || int.Parse (nextBlock._Candy.tag) < 8)
					{
						if(nextBlock._Candy.name == endBlock._Candy.name)
						{
							candyGroup.Add(nextBlock);
						}
						else
						{
							break;
						}
					}
					else
					{
						break;
					}
				}
				else
				{
					break;
				}
				
			}
			
			if(candyGroup.Count >= 2)
			{
				// add a matched group into 2D array for later statistical usage
				candyMatchgroup.Add(candyGroup);
			}
		}
		
		return candyMatchgroup;
	}

	/// <summary>
	/// Starts the on-fire state. The time argument is not used: the length is onFireTime, plus
	/// onFireInAppTime when the game data field "ExtraTimeInApp" is 1. The screen orientation is
	/// locked, the usage is counted and logged, 5000 points are added, and the "OnFire" coroutine
	/// is restarted.
	/// </summary>
	public void StartOnFire(float time, int mode){

		OrientationDetector.instance.LockOrientation (true);

		Achievements_Manager.UpdateAchievementObjectCounter (2, 1);

		float timeToUse = onFireTime;

		if (int.Parse(GameDataManager.instance.GetGameDataField("ExtraTimeInApp")) == 1) {

			timeToUse += onFireInAppTime;

		}

		onFireUsedInLevel = true;

		GameController.instance.LogFlurryEvent ("Level_Status_After_Power_Used","7_Power_and_Onfire_Using_In_Level","Onfire_Generate");

		onFireOn = true;

		time = timeToUse;

		OnfireParams param = new OnfireParams (time, mode);

		AddScore (5000, new Vector3 (0, 0, 0),"-1");

		// StopCoroutine with a string stops only coroutines started by that same name. Starting
		// "OnFire" by name here means a repeat call restarts the timer and does not run a second
		// copy.
		StopCoroutine ("OnFire");

		StartCoroutine ("OnFire", param);

	}

}
