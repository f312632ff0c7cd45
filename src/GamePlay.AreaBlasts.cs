/*
 * Builds the sets of grid blocks that an area blast or a same-type blast clears, and tests whether
 * sticks between neighbouring blocks form a given pattern around a fill. GetSquareMatrix takes a
 * centre block and a size and starts the blast visuals. It then walks _BlockList by _RowID and
 * _ColumnID within TotalRowCount and TotalColumnCount, passing each cell to AddToListIfValid; for
 * sizes 3 and 5 the walk stops spreading past cells found in princessBlocksList.
 * GetAllSameTypedObject and findAndAddSameInList scan the whole grid for candies matching a name
 * and drop those tagged "21". checkForStickBlock counts entries of groupOfStick that join an empty
 * block, a filling block and their neighbours.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Returns the blocks hit by a blast of width MatrixSize centred on b, or an empty list when b
	/// is null. When destroySelf is set and b holds a candy, that candy is tagged "0" and b is
	/// added directly, so b is first in the result. Sizes 4 and 6 give off-centre squares, 3 and 5
	/// give princess-aware squares, and other odd sizes give a plain centred square. Any other even
	/// size adds nothing beyond b itself. isBlastParticle only controls the particle and wave
	/// effects.
	/// </summary>
	List<BlockManager> GetSquareMatrix(BlockManager b , int MatrixSize , bool isBlastParticle = true,bool destroySelf = true)
	{
		List<BlockManager> MatchFoundBlocks = new List<BlockManager> ();
		// Only the size-5 branch uses AssignedList. There one cell can be reached from several
		// arms, and the list makes sure each cell is passed to AddToListIfValid at most once.
		List<BlockManager> AssignedList = new List<BlockManager> ();
		if (b != null) {
			if (destroySelf && b._Candy != null) {
				b._Candy.tag = "0";
				if (!MatchFoundBlocks.Contains (b)) {
					MatchFoundBlocks.Add (b);
				}
			}
			if (isBlastParticle) {
				Transform g = null;;
				if (b._Candy != null) {
					// The candy name's character at index 6 picks the particle; for example, a '3'
					// there spawns "Blast3". A name shorter than seven characters makes Substring
					// throw, and a block without a candy uses "Blast7".
					string s = b._Candy.name.Substring (6, 1);
					g = ParticleSpawner.ParticlePool.Spawn("Blast"+s);
				}
				else {
					g = ParticleSpawner.ParticlePool.Spawn("Blast7");
				}
				g.position = new Vector3 (b._Block.transform.position.x * aspectDiff, b._Block.transform.position.y * aspectDiff, -7.55f);
				// Seven column and row wave pairs start with second argument 1 to 7 and delays
				// rising by 0.05 from 0 to 0.3, so each pair starts one step later than the one
				// before it.
				StartCoroutine (columnWaveEffect (b , 1 , 0));
				StartCoroutine (rowWaveEffect (b , 1 , 0));

				StartCoroutine (columnWaveEffect (b , 2 , 0.05f));
				StartCoroutine (rowWaveEffect (b , 2 , 0.05f));

				StartCoroutine (columnWaveEffect (b , 3 , 0.10f));
				StartCoroutine (rowWaveEffect (b , 3 , 0.10f));

				StartCoroutine (columnWaveEffect (b , 4 , 0.15f));
				StartCoroutine (rowWaveEffect (b , 4 , 0.15f));

				StartCoroutine (columnWaveEffect (b , 5 , 0.2f));
				StartCoroutine (rowWaveEffect (b , 5 , 0.2f));

				StartCoroutine (columnWaveEffect (b , 6 , 0.25f));
				StartCoroutine (rowWaveEffect (b , 6 , 0.25f));

				StartCoroutine (columnWaveEffect (b , 7 , 0.3f));
				StartCoroutine (rowWaveEffect (b , 7 , 0.3f));
			}
			// Runs whenever b is non-null, even when isBlastParticle is false.
			StartCoroutine (BlackBgAnimForBlast ());

			// An even width cannot be centred on one cell, so these squares reach one cell further
			// toward higher indices than toward lower ones.
			if (MatrixSize % 2 == 0) {
				if (MatrixSize == 4) {
					// Size 4 spans _RowID-1 to _RowID+2 and _ColumnID-1 to _ColumnID+2; for
					// example, centre (5,5) covers rows and columns 4..7, 16 cells. The Clamp
					// comparison is true only when the index already lies in 0..count-1, so cells
					// off the grid are skipped rather than moved to an edge.
					for (int i = b._RowID - 1; i <= b._RowID + (MatrixSize - 2); i++) {
						for (int j = b._ColumnID - 1; j <= b._ColumnID + (MatrixSize - 2); j++) {
							if (i == Mathf.Clamp (i, 0, TotalRowCount - 1) && j == Mathf.Clamp (j, 0, TotalColumnCount - 1)) {
								AddToListIfValid (_BlockList [i] [j], MatchFoundBlocks , 0);
							}
						}
					}
				} else if (MatrixSize == 6) {
					// Size 6 spans two cells toward lower indices and three toward higher ones;
					// for example, centre (5,5) covers 3..8 on both axes, 36 cells, clipped at the
					// grid edges in the same way.
					for (int i = b._RowID - 2; i <= b._RowID + 3; i++) {
						for (int j = b._ColumnID - 2; j <= b._ColumnID + 3; j++) {
							if (i == Mathf.Clamp (i, 0, TotalRowCount - 1) && j == Mathf.Clamp (j, 0, TotalColumnCount - 1)) {
								AddToListIfValid (_BlockList [i] [j], MatchFoundBlocks , 0);
							}
						}
					}
				}
			} else {
				// Size 5 covers the 5x5 square centred on b in four arms: top, down, left and
				// right. Within an arm, a cell further out is only added when the cell it passes
				// through is not a princess block. The princess cell itself is still added, so it
				// is hit but shields the cells behind it. A shielded cell can still be reached
				// through another arm; for example, (row-1, col-2) is reachable from both the top
				// arm and the left arm.
				if (MatrixSize == 5) {
					//b
					if (!AssignedList.Contains (_BlockList [b._RowID] [b._ColumnID])) {
						AssignedList.Add (_BlockList [b._RowID] [b._ColumnID]);
						AddToListIfValid (_BlockList [b._RowID] [b._ColumnID], MatchFoundBlocks , 0);
					}
					//top
					if (b._RowID - 1 >= 0) {
						// The top arm always adds (row-1, col). Every cell further out in this arm
						// needs that cell to be clear of princess blocks. (row-1, col±2) also
						// needs (row-1, col±1) clear, and the row-2 cells beside the column need
						// (row-2, col) clear.
						if (!isPrincessBlock (_BlockList [b._RowID - 1] [b._ColumnID])) {
							if (b._ColumnID - 1 >= 0) {
								// The && order matters: the column-2 cell is only indexed after
								// the bounds test in the same condition passes.
								if (!isPrincessBlock (_BlockList [b._RowID - 1] [b._ColumnID - 1]) && b._ColumnID - 2 >= 0 && !AssignedList.Contains (_BlockList [b._RowID - 1] [b._ColumnID - 2])) {
									AssignedList.Add (_BlockList [b._RowID - 1] [b._ColumnID - 2]);
									AddToListIfValid (_BlockList [b._RowID - 1] [b._ColumnID - 2], MatchFoundBlocks , 0);
								}
								if (!AssignedList.Contains (_BlockList [b._RowID - 1] [b._ColumnID - 1])) {
									AssignedList.Add (_BlockList [b._RowID - 1] [b._ColumnID - 1]);
									AddToListIfValid (_BlockList [b._RowID - 1] [b._ColumnID - 1], MatchFoundBlocks , 0);
								}
							}
							if (b._ColumnID + 1 < TotalColumnCount) {
								if (!isPrincessBlock (_BlockList [b._RowID - 1] [b._ColumnID + 1]) && b._ColumnID + 2 < TotalColumnCount && !AssignedList.Contains (_BlockList [b._RowID - 1] [b._ColumnID + 2])) {
									
									AssignedList.Add (_BlockList [b._RowID - 1] [b._ColumnID + 2]);
									AddToListIfValid (_BlockList [b._RowID - 1] [b._ColumnID + 2], MatchFoundBlocks , 0);
								}
								if (!AssignedList.Contains (_BlockList [b._RowID - 1] [b._ColumnID + 1])) {
									AssignedList.Add (_BlockList [b._RowID - 1] [b._ColumnID + 1]);
									AddToListIfValid (_BlockList [b._RowID - 1] [b._ColumnID + 1], MatchFoundBlocks , 0);
								}
							}
							// Row-2 cells are reached only through (row-1, col); (row-2, col)
							// itself is added even when it is a princess block, but it then stops
							// the sideways spread at row-2.
							if (b._RowID - 2 >= 0) {
								if (!isPrincessBlock (_BlockList [b._RowID - 2] [b._ColumnID])) {
									if (b._ColumnID - 1 >= 0) {
										if (!isPrincessBlock (_BlockList [b._RowID - 2] [b._ColumnID - 1]) && b._ColumnID - 2 >= 0 && !AssignedList.Contains (_BlockList [b._RowID - 2] [b._ColumnID - 2])) {
											AssignedList.Add (_BlockList [b._RowID - 2] [b._ColumnID - 2]);
											AddToListIfValid (_BlockList [b._RowID - 2] [b._ColumnID - 2], MatchFoundBlocks , 0);
										}
										if (!AssignedList.Contains (_BlockList [b._RowID - 2] [b._ColumnID - 1])) {
											AssignedList.Add (_BlockList [b._RowID - 2] [b._ColumnID - 1]);
											AddToListIfValid (_BlockList [b._RowID - 2] [b._ColumnID - 1], MatchFoundBlocks , 0);
										}
									}
									if (b._ColumnID + 1 < TotalColumnCount) {
										if (!isPrincessBlock (_BlockList [b._RowID - 2] [b._ColumnID + 1]) && b._ColumnID + 2 < TotalColumnCount && !AssignedList.Contains (_BlockList [b._RowID - 2] [b._ColumnID + 2])) {
											AssignedList.Add (_BlockList [b._RowID - 2] [b._ColumnID + 2]);
											AddToListIfValid (_BlockList [b._RowID - 2] [b._ColumnID + 2], MatchFoundBlocks , 0);
										}
										if (!AssignedList.Contains (_BlockList [b._RowID - 2] [b._ColumnID + 1])) {
											AssignedList.Add (_BlockList [b._RowID - 2] [b._ColumnID + 1]);
											AddToListIfValid (_BlockList [b._RowID - 2] [b._ColumnID + 1], MatchFoundBlocks , 0);
										}
									}
								}
								if (!AssignedList.Contains (_BlockList [b._RowID - 2] [b._ColumnID])) {
									AssignedList.Add (_BlockList [b._RowID - 2] [b._ColumnID]);
									AddToListIfValid (_BlockList [b._RowID - 2] [b._ColumnID], MatchFoundBlocks , 0);
								}
							}
						}
						// This cell is added after the spread checks and whatever isPrincessBlock
						// says, so a princess block directly above b is itself hit.
						if (!AssignedList.Contains (_BlockList [b._RowID - 1] [b._ColumnID])) {
							AssignedList.Add (_BlockList [b._RowID - 1] [b._ColumnID]);
							AddToListIfValid (_BlockList [b._RowID - 1] [b._ColumnID], MatchFoundBlocks , 0);
						}
					}

					//down
					if (b._RowID + 1 < TotalRowCount) {
						// Mirrors the top arm toward higher row indices, with row+1 and row+2 in
						// place of row-1 and row-2.
						if (!isPrincessBlock (_BlockList [b._RowID + 1] [b._ColumnID])) {
							if (b._ColumnID - 1 >= 0) {
								if (!isPrincessBlock (_BlockList [b._RowID + 1] [b._ColumnID - 1]) && b._ColumnID - 2 >= 0 && !AssignedList.Contains (_BlockList [b._RowID + 1] [b._ColumnID - 2])) {
									AssignedList.Add (_BlockList [b._RowID + 1] [b._ColumnID - 2]);
									AddToListIfValid (_BlockList [b._RowID + 1] [b._ColumnID - 2], MatchFoundBlocks , 0);
								}
								if (!AssignedList.Contains (_BlockList [b._RowID + 1] [b._ColumnID - 1])) {
									AssignedList.Add (_BlockList [b._RowID + 1] [b._ColumnID - 1]);
									AddToListIfValid (_BlockList [b._RowID + 1] [b._ColumnID - 1], MatchFoundBlocks , 0);
								}
							}
							if (b._ColumnID + 1 < TotalColumnCount) {
								if (!isPrincessBlock (_BlockList [b._RowID + 1] [b._ColumnID + 1]) && b._ColumnID + 2 < TotalColumnCount && !AssignedList.Contains (_BlockList [b._RowID + 1] [b._ColumnID + 2])) {
									AssignedList.Add (_BlockList [b._RowID + 1] [b._ColumnID + 2]);
									AddToListIfValid (_BlockList [b._RowID + 1] [b._ColumnID + 2], MatchFoundBlocks , 0);
								}
								if (!AssignedList.Contains (_BlockList [b._RowID + 1] [b._ColumnID + 1])) {
									AssignedList.Add (_BlockList [b._RowID + 1] [b._ColumnID + 1]);
									AddToListIfValid (_BlockList [b._RowID + 1] [b._ColumnID + 1], MatchFoundBlocks , 0);
								}
							}
							if (b._RowID + 2 < TotalRowCount) {
								if (!isPrincessBlock (_BlockList [b._RowID + 2] [b._ColumnID])) {
									if (b._ColumnID - 1 >= 0) {
										if (!isPrincessBlock (_BlockList [b._RowID + 2] [b._ColumnID - 1]) && b._ColumnID - 2 >= 0 && !AssignedList.Contains (_BlockList [b._RowID + 2] [b._ColumnID - 2])) {
											AssignedList.Add (_BlockList [b._RowID + 2] [b._ColumnID - 2]);
											AddToListIfValid (_BlockList [b._RowID + 2] [b._ColumnID - 2], MatchFoundBlocks , 0);
										}
										if (!AssignedList.Contains (_BlockList [b._RowID + 2] [b._ColumnID - 1])) {
											AssignedList.Add (_BlockList [b._RowID + 2] [b._ColumnID - 1]);
											AddToListIfValid (_BlockList [b._RowID + 2] [b._ColumnID - 1], MatchFoundBlocks , 0);
										}
									}
									if (b._ColumnID + 1 < TotalColumnCount) {
										if (!isPrincessBlock (_BlockList [b._RowID + 2] [b._ColumnID + 1]) && b._ColumnID + 2 < TotalColumnCount && !AssignedList.Contains (_BlockList [b._RowID + 2] [b._ColumnID + 2])) {
											AssignedList.Add (_BlockList [b._RowID + 2] [b._ColumnID + 2]);
											AddToListIfValid (_BlockList [b._RowID + 2] [b._ColumnID + 2], MatchFoundBlocks , 0);
										}
										if (!AssignedList.Contains (_BlockList [b._RowID + 2] [b._ColumnID + 1])) {
											AssignedList.Add (_BlockList [b._RowID + 2] [b._ColumnID + 1]);
											AddToListIfValid (_BlockList [b._RowID + 2] [b._ColumnID + 1], MatchFoundBlocks , 0);
										}
									}
								}
								if (!AssignedList.Contains (_BlockList [b._RowID + 2] [b._ColumnID])) {
									AssignedList.Add (_BlockList [b._RowID + 2] [b._ColumnID]);
									AddToListIfValid (_BlockList [b._RowID + 2] [b._ColumnID], MatchFoundBlocks , 0);
								}

							}
						}
						if (!AssignedList.Contains (_BlockList [b._RowID + 1] [b._ColumnID])) {
							AssignedList.Add (_BlockList [b._RowID + 1] [b._ColumnID]);
							AddToListIfValid (_BlockList [b._RowID + 1] [b._ColumnID], MatchFoundBlocks , 0);
						}
					}

					//left
					if (b._ColumnID - 1 >= 0) {
						// Works like the top arm turned sideways. It spreads along columns col-1
						// and col-2, reaching rows row±1 and row±2 through each column's cell in
						// b's row.
						if (!isPrincessBlock (_BlockList [b._RowID] [b._ColumnID - 1]) ) {
							if (b._RowID - 1 >= 0) {
								if (!isPrincessBlock (_BlockList [b._RowID - 1] [b._ColumnID - 1]) && b._RowID - 2 >= 0 && !AssignedList.Contains (_BlockList [b._RowID - 2] [b._ColumnID - 1])) {
									AssignedList.Add (_BlockList [b._RowID - 2] [b._ColumnID - 1]);
									AddToListIfValid (_BlockList [b._RowID - 2] [b._ColumnID - 1], MatchFoundBlocks , 0);
								}
								if (!AssignedList.Contains (_BlockList [b._RowID - 1] [b._ColumnID - 1])) {
									AssignedList.Add (_BlockList [b._RowID - 1] [b._ColumnID - 1]);
									AddToListIfValid (_BlockList [b._RowID - 1] [b._ColumnID - 1], MatchFoundBlocks , 0);
								}
							}
							if (b._RowID + 1 < TotalRowCount) {
								if (!isPrincessBlock (_BlockList [b._RowID + 1] [b._ColumnID - 1]) && b._RowID + 2 < TotalRowCount && !AssignedList.Contains (_BlockList [b._RowID + 2] [b._ColumnID - 1])) {
									AssignedList.Add (_BlockList [b._RowID + 2] [b._ColumnID - 1]);
									AddToListIfValid (_BlockList [b._RowID + 2] [b._ColumnID - 1], MatchFoundBlocks , 0);
								}
								if (!AssignedList.Contains (_BlockList [b._RowID + 1] [b._ColumnID - 1])) {
									AssignedList.Add (_BlockList [b._RowID + 1] [b._ColumnID - 1]);
									AddToListIfValid (_BlockList [b._RowID + 1] [b._ColumnID - 1], MatchFoundBlocks , 0);
								}
							}
							if (b._ColumnID - 2 >= 0) {
								if (!isPrincessBlock (_BlockList [b._RowID] [b._ColumnID - 2])) {
									if (b._RowID - 1 >= 0) {
										if (!isPrincessBlock (_BlockList [b._RowID - 1] [b._ColumnID - 2]) && b._RowID - 2 >= 0 && !AssignedList.Contains (_BlockList [b._RowID - 2] [b._ColumnID - 2])) {
											AssignedList.Add (_BlockList [b._RowID - 2] [b._ColumnID - 2]);
											AddToListIfValid (_BlockList [b._RowID - 2] [b._ColumnID - 2], MatchFoundBlocks , 0);
										}
										if (!AssignedList.Contains (_BlockList [b._RowID - 1] [b._ColumnID - 2])) {
											AssignedList.Add (_BlockList [b._RowID - 1] [b._ColumnID - 2]);
											AddToListIfValid (_BlockList [b._RowID - 1] [b._ColumnID - 2], MatchFoundBlocks , 0);
										}
									}
									if (b._RowID + 1 < TotalRowCount) {
										if (!isPrincessBlock (_BlockList [b._RowID + 1] [b._ColumnID - 2]) && b._RowID + 2 < TotalRowCount && !AssignedList.Contains (_BlockList [b._RowID + 2] [b._ColumnID - 2])) {
											AssignedList.Add (_BlockList [b._RowID + 2] [b._ColumnID - 2]);
											AddToListIfValid (_BlockList [b._RowID + 2] [b._ColumnID - 2], MatchFoundBlocks , 0);
										}
										if (!AssignedList.Contains (_BlockList [b._RowID + 1] [b._ColumnID - 2])) {
											AssignedList.Add (_BlockList [b._RowID + 1] [b._ColumnID - 2]);
											AddToListIfValid (_BlockList [b._RowID + 1] [b._ColumnID - 2], MatchFoundBlocks , 0);
										}
									}
								}
								if (!AssignedList.Contains (_BlockList [b._RowID] [b._ColumnID - 2])) {
									AssignedList.Add (_BlockList [b._RowID] [b._ColumnID - 2]);
									AddToListIfValid (_BlockList [b._RowID] [b._ColumnID - 2], MatchFoundBlocks , 0);
								}
							}
						}
						if (!AssignedList.Contains (_BlockList [b._RowID] [b._ColumnID - 1])) {
							AssignedList.Add (_BlockList [b._RowID] [b._ColumnID - 1]);
							AddToListIfValid (_BlockList [b._RowID] [b._ColumnID - 1], MatchFoundBlocks , 0);
						}
					}

					//right
					if (b._ColumnID + 1 < TotalColumnCount) {
						// Mirrors the left arm toward higher column indices.
						if (!isPrincessBlock (_BlockList [b._RowID] [b._ColumnID + 1]) ) {
							if (b._RowID - 1 >= 0) {
								if (!isPrincessBlock (_BlockList [b._RowID - 1] [b._ColumnID + 1]) && b._RowID - 2 >= 0 && !AssignedList.Contains (_BlockList [b._RowID - 2] [b._ColumnID + 1])) {
									AssignedList.Add (_BlockList [b._RowID - 2] [b._ColumnID + 1]);
									AddToListIfValid (_BlockList [b._RowID - 2] [b._ColumnID + 1], MatchFoundBlocks , 0);
								}
								if (!AssignedList.Contains (_BlockList [b._RowID - 1] [b._ColumnID + 1])) {
									AssignedList.Add (_BlockList [b._RowID - 1] [b._ColumnID + 1]);
									AddToListIfValid (_BlockList [b._RowID - 1] [b._ColumnID + 1], MatchFoundBlocks , 0);
								}
							}
							if (b._RowID + 1 < TotalRowCount) {
								if (!isPrincessBlock (_BlockList [b._RowID + 1] [b._ColumnID + 1]) && b._RowID + 2 < TotalRowCount && !AssignedList.Contains (_BlockList [b._RowID + 2] [b._ColumnID + 1])) {
									AssignedList.Add (_BlockList [b._RowID + 2] [b._ColumnID + 1]);
									AddToListIfValid (_BlockList [b._RowID + 2] [b._ColumnID + 1], MatchFoundBlocks , 0);
								}
								if (!AssignedList.Contains (_BlockList [b._RowID + 1] [b._ColumnID + 1])) {
									AssignedList.Add (_BlockList [b._RowID + 1] [b._ColumnID + 1]);
									AddToListIfValid (_BlockList [b._RowID + 1] [b._ColumnID + 1], MatchFoundBlocks , 0);
								}
							}
							if (b._ColumnID + 2 < TotalColumnCount) {
								if (!isPrincessBlock (_BlockList [b._RowID] [b._ColumnID + 2])) {
									if (b._RowID - 1 >= 0) {
										if (!isPrincessBlock (_BlockList [b._RowID - 1] [b._ColumnID + 2]) && b._RowID - 2 >= 0 && !AssignedList.Contains (_BlockList [b._RowID - 2] [b._ColumnID + 2])) {
											AssignedList.Add (_BlockList [b._RowID - 2] [b._ColumnID + 2]);
											AddToListIfValid (_BlockList [b._RowID - 2] [b._ColumnID + 2], MatchFoundBlocks , 0);
										}
										if (!AssignedList.Contains (_BlockList [b._RowID - 1] [b._ColumnID + 2])) {
											AssignedList.Add (_BlockList [b._RowID - 1] [b._ColumnID + 2]);
											AddToListIfValid (_BlockList [b._RowID - 1] [b._ColumnID + 2], MatchFoundBlocks , 0);
										}
									}
									if (b._RowID + 1 < TotalRowCount) {
										if (!isPrincessBlock (_BlockList [b._RowID + 1] [b._ColumnID + 2]) && b._RowID + 2 < TotalRowCount && !AssignedList.Contains (_BlockList [b._RowID + 2] [b._ColumnID + 2])) {
											AssignedList.Add (_BlockList [b._RowID + 2] [b._ColumnID + 2]);
											AddToListIfValid (_BlockList [b._RowID + 2] [b._ColumnID + 2], MatchFoundBlocks , 0);
										}
										if (!AssignedList.Contains (_BlockList [b._RowID + 1] [b._ColumnID + 2])) {
											AssignedList.Add (_BlockList [b._RowID + 1] [b._ColumnID + 2]);
											AddToListIfValid (_BlockList [b._RowID + 1] [b._ColumnID + 2], MatchFoundBlocks , 0);
										}
									}
								}
								if (!AssignedList.Contains (_BlockList [b._RowID] [b._ColumnID + 2])) {
									AssignedList.Add (_BlockList [b._RowID] [b._ColumnID + 2]);
									AddToListIfValid (_BlockList [b._RowID] [b._ColumnID + 2], MatchFoundBlocks , 0);
								}
							}
						}
						if (!AssignedList.Contains (_BlockList [b._RowID] [b._ColumnID + 1])) {
							AssignedList.Add (_BlockList [b._RowID] [b._ColumnID + 1]);
							AddToListIfValid (_BlockList [b._RowID] [b._ColumnID + 1], MatchFoundBlocks , 0);
						}
					}
				} 
				else if (MatrixSize == 3) {
					// Size 3 covers the 3x3 square on b, and a corner is added only through an
					// edge neighbour that is not a princess block. Without AssignedList, a corner
					// whose two edge neighbours are both clear is passed to AddToListIfValid
					// twice: once from its row arm and once from its column arm.
					AddToListIfValid (_BlockList [b._RowID] [b._ColumnID], MatchFoundBlocks , 0);
					if (b._RowID - 1 >= 0) {
						if (!isPrincessBlock (_BlockList [b._RowID - 1] [b._ColumnID])) {
							if (b._ColumnID - 1 >= 0) {
								AddToListIfValid (_BlockList [b._RowID - 1] [b._ColumnID - 1], MatchFoundBlocks , 0);
							}
							if (b._ColumnID + 1 < TotalColumnCount) {
								AddToListIfValid (_BlockList [b._RowID - 1] [b._ColumnID + 1], MatchFoundBlocks , 0);
							}
						}
						AddToListIfValid (_BlockList [b._RowID - 1] [b._ColumnID], MatchFoundBlocks , 0);
					}
					if (b._RowID + 1 < TotalRowCount) {
						if (!isPrincessBlock (_BlockList [b._RowID + 1] [b._ColumnID])) {
							if (b._ColumnID - 1 >= 0) {
								AddToListIfValid (_BlockList [b._RowID + 1] [b._ColumnID - 1], MatchFoundBlocks , 0);
							}
							if (b._ColumnID + 1 < TotalColumnCount) {
								AddToListIfValid (_BlockList [b._RowID + 1] [b._ColumnID + 1], MatchFoundBlocks , 0);
							}
						}
						AddToListIfValid (_BlockList [b._RowID + 1] [b._ColumnID], MatchFoundBlocks , 0);
					}
					if (b._ColumnID - 1 >= 0) {
						if (!isPrincessBlock (_BlockList [b._RowID] [b._ColumnID - 1])) {
							if (b._RowID - 1 >= 0) {
								AddToListIfValid (_BlockList [b._RowID - 1] [b._ColumnID - 1], MatchFoundBlocks , 0);
							}
							if (b._RowID + 1 < TotalRowCount) {
								AddToListIfValid (_BlockList [b._RowID + 1] [b._ColumnID - 1], MatchFoundBlocks , 0);
							}
						}
						AddToListIfValid (_BlockList [b._RowID] [b._ColumnID - 1], MatchFoundBlocks , 0);
					}
					if (b._ColumnID + 1 < TotalColumnCount) {
						if (!isPrincessBlock (_BlockList [b._RowID][b._ColumnID + 1])) {
							if (b._RowID - 1 >= 0) {
								AddToListIfValid (_BlockList [b._RowID - 1][b._ColumnID + 1], MatchFoundBlocks , 0);
							}
							if (b._RowID + 1 < TotalRowCount) {
								AddToListIfValid (_BlockList [b._RowID + 1][b._ColumnID + 1], MatchFoundBlocks , 0);
							}
						}
						AddToListIfValid (_BlockList [b._RowID][b._ColumnID + 1], MatchFoundBlocks , 0);

					}
				}
				else {
					// Other odd sizes use the radius (MatrixSize-1)/2. Size 7 covers row-3..row+3
					// and col-3..col+3, and size 1 covers only b's cell; princess blocks do not
					// limit this square.
					for (int i = b._RowID - ((MatrixSize - 1) / 2); i <= b._RowID + ((MatrixSize - 1) / 2); i++) {
						for (int j = b._ColumnID - ((MatrixSize - 1) / 2); j <= b._ColumnID + ((MatrixSize - 1) / 2); j++) {
							if (i == Mathf.Clamp (i, 0, TotalRowCount-1) && j == Mathf.Clamp (j, 0, TotalColumnCount -1 )) {
								AddToListIfValid (_BlockList [i][j], MatchFoundBlocks , 0);
							}
						}
					}
				}
			}
		}
		return MatchFoundBlocks;
	}
	/// <summary>
	/// True when b appears in any list of princessBlocksList; every list is checked even after a
	/// hit.
	/// </summary>
	bool isPrincessBlock(BlockManager b){
		bool isTrue = false;
		foreach (List<BlockManager> list in princessBlocksList) {
			if (list.Contains (b)) {
				isTrue = true;
			}
		}
		return isTrue;
	}
	/// <summary>
	/// Same membership test against the lists in ringggBlocksList.
	/// </summary>
	bool isRingggBlock(BlockManager b){
		bool isTrue = false;
		foreach (List<BlockManager> list in ringggBlocksList) {
			if (list.Contains (b)) {
				isTrue = true;
			}
		}
		return isTrue;
	}
	/// <summary>
	/// Returns block plus every grid block whose candy matches the part of block's candy name
	/// before the first comma, minus candies tagged "21". Returns an empty list when block or its
	/// candy is null. The candy is renamed in place, for example "AB,CD" becomes "AB". If the name
	/// has no comma, IndexOf returns -1 and Remove throws, so a candy whose name lost its comma on
	/// an earlier call would throw here.
	/// </summary>
	List<BlockManager> GetAllSameTypedObject (BlockManager block)
	{
		List<BlockManager> MatchFoundBlocks = new List<BlockManager> ();
		if (block != null && block._Candy != null) {
			block._Candy.tag = "0";
			if (!MatchFoundBlocks.Contains (block)) {
				MatchFoundBlocks.Add (block);
			}
			if (!MatchFoundBlocks.Contains (block)) MatchFoundBlocks.Add (block);
			block._Candy.name = block._Candy.name.Remove (block._Candy.name.IndexOf (','));
			string name = block._Candy.name;
			findAndAddSameInList (MatchFoundBlocks, name);
		}

		return MatchFoundBlocks;
	}
	/// <summary>
	/// Runs the same grid search for an already stripped name, with no seed block, no tagging and
	/// no renaming.
	/// </summary>
	List<BlockManager> GetAllSameTypedObject (string name)
	{
		List<BlockManager> MatchFoundBlocks = new List<BlockManager> ();
		findAndAddSameInList (MatchFoundBlocks, name);

		return MatchFoundBlocks;
	}
	/// <summary>
	/// Scans the grid row by row. Each cell that AddToListIfValidAndMatch accepts for name is
	/// passed to AddToListIfValid, and then every entry whose candy tag is "21" is removed. Entries
	/// the caller put in the list beforehand go through this filter too.
	/// </summary>
	void findAndAddSameInList(List<BlockManager> MatchFoundBlocks , string name){
		for (int i = 0; i < TotalRowCount; i++) {
			for (int j = 0; j < TotalColumnCount; j++) {
				if (AddToListIfValidAndMatch (_BlockList [i] [j], name , 1)) {
					AddToListIfValid (_BlockList [i] [j], MatchFoundBlocks, 1);
				}
			}
		}
		// Indices are collected first because removing from a List inside its own foreach throws.
		// They are removed from the highest down so the earlier ones stay valid; for example,
		// indices [1, 3] remove position 3 and then 1, whereas removing 1 first would shift the
		// target at 3 to 2.
		List<int> index = new List<int> ();
		foreach (BlockManager b in MatchFoundBlocks) {
			if (b._Candy.tag == "21") {
				index.Add (MatchFoundBlocks.IndexOf (b));
			}
		}
		for (int k = index.Count - 1; k >= 0; k--) {
			MatchFoundBlocks.RemoveAt (index [k]);
		}
	}

	/// <summary>
	/// Returns true when enough entries of groupOfStick join emptyBlock, fillingBlock and their
	/// neighbours in the patterns checked below. Returns false when either block is null. count
	/// grows once per stick and per pair it matches, and a single matching stick never gives true.
	/// </summary>
	bool checkForStickBlock(BlockManager emptyBlock , BlockManager fillingBlock){
		bool sf = false;
		bool f = false,g = false,h = false, i = false;
		int count = 0; 
		if (fillingBlock != null && emptyBlock != null) {
			// Branch where fillingBlock is emptyBlock's upper-right neighbour. The pairs checked
			// are up–filling (f), right–filling (g), right–empty and up–empty (i). Three or more
			// matches give true. Exactly two give true unless they are up–filling and up–empty.
			// For example, sticks on right–filling and right–empty give count 2 with f false, so
			// true. Sticks on up–filling and up–empty give count 2 with f and i set, so false.
			if (fillingBlock == emptyBlock._RightUpperAdjacentBlock) {
				foreach (StickManager stick in groupOfStick) {
					if ((stick._FirstBlock == emptyBlock._UpAdjacentBlock && stick._SecondBlock == fillingBlock) || (stick._SecondBlock == emptyBlock._UpAdjacentBlock && stick._FirstBlock == fillingBlock)) {
						f = true;
						count++;
					}
					if ((stick._FirstBlock == emptyBlock._RightAdjacentBlock && stick._SecondBlock == fillingBlock) || (stick._SecondBlock == emptyBlock._RightAdjacentBlock && stick._FirstBlock == fillingBlock)) {
						g = true;
						count++;
					}
					if ((stick._FirstBlock == emptyBlock._RightAdjacentBlock && stick._SecondBlock == emptyBlock) || (stick._SecondBlock == emptyBlock._RightAdjacentBlock && stick._FirstBlock == emptyBlock)) {
						count++;
					}
					if ((stick._FirstBlock == emptyBlock._UpAdjacentBlock && stick._SecondBlock == emptyBlock) || (stick._SecondBlock == emptyBlock._UpAdjacentBlock && stick._FirstBlock == emptyBlock)) {
						i = true;
						count++;
					}
				}
				if (count > 2 || (count == 2 && (!f || !i))) {
					sf = true;
				}
			}
			else {
				// Every other fillingBlock uses the left side. The pairs are up–filling (f),
				// up–empty (g), left–empty and left–filling (h). Three or more matches give true,
				// as do exactly two unless they are up–filling and up–empty. For example, sticks
				// on left–empty and left–filling give count 2 with f false, so true.
				foreach (StickManager stick in groupOfStick) {
					if ((stick._FirstBlock == emptyBlock._UpAdjacentBlock && stick._SecondBlock == fillingBlock) || (stick._SecondBlock == emptyBlock._UpAdjacentBlock && stick._FirstBlock == fillingBlock)) {
						f = true;
						count++;
					}
					if ((stick._FirstBlock == emptyBlock._UpAdjacentBlock && stick._SecondBlock == emptyBlock) || (stick._SecondBlock == emptyBlock._UpAdjacentBlock && stick._FirstBlock == emptyBlock)) {
						g = true;
						count++;
					}
					if ((stick._FirstBlock == emptyBlock._LeftAdjacentBlock && stick._SecondBlock == emptyBlock) || (stick._SecondBlock == emptyBlock._LeftAdjacentBlock && stick._FirstBlock == emptyBlock)) {
						count++;
					}
					if ((stick._FirstBlock == emptyBlock._LeftAdjacentBlock && stick._SecondBlock == fillingBlock) || (stick._SecondBlock == emptyBlock._LeftAdjacentBlock && stick._FirstBlock == fillingBlock)) {
						h = true;
						count++;
					}

				}
				if (count > 2 || (count == 2 && (!f || !g))) {
					sf = true;
				}
			}
		}
		return sf;
	}
}
