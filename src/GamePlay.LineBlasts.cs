/*
 * Collects the grid blocks that line-clearing specials hit and drives the visual effects around
 * them. GetEntireLineByIndex or GetEntireLineByBlock chooses a pattern: a row, a column, a cross,
 * three parallel lines or the diagonals. The scan helpers then walk outward through
 * checkForPrincessBlocking, which offers each cell to AddToListIfValid and ends a direction at a
 * blocking cell. Row and column scans also spawn one rocket per row or column, dim the board
 * through the BlackBg coroutines and ripple the neighbouring candies with iTween. The shared lists
 * checkedForAdding, chkedForBirdBrk and matchedBlock keep state across calls, and
 * addToMatchedBlock commits blocks and advances the on-fire counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour
{
	
	/// <summary>
	/// Picks a start block halfway along the line and hands it to GetEntireLineByBlock. Direction 1
	/// takes column Index of the middle row (row 3 of 7), so the vertical scan covers that column;
	/// direction 2 takes row Index at the middle column. Any other direction, or a null cell,
	/// leaves StartBlock null and returns an empty list.
	/// </summary>
	List<BlockManager> GetEntireLineByIndex (int Index, int Direction)
	{

		List<BlockManager> BlockListToReturn = new List<BlockManager> ();
		
		BlockManager StartBlock = null;
		
		switch (Direction) {
			
		case 1:
			if (_BlockList [TotalRowCount / 2] [Index] != null) {
				StartBlock = _BlockList [TotalRowCount / 2] [Index];
			}
			break;
			
		case 2:
			if (_BlockList [Index] [TotalColumnCount / 2] != null) {
				StartBlock = _BlockList [Index] [TotalColumnCount / 2];
			}
			break;
			
		}
		
		BlockListToReturn = GetEntireLineByBlock (StartBlock, Direction);

		return BlockListToReturn;
	}
	
	/// <summary>
	/// Direction picks the pattern: 1 the column, 2 the row, 3 both, 4 the column plus the columns
	/// either side, 5 the row plus the rows on either side by index, 6 the four diagonals. A null
	/// block or one without a candy gives an empty list, and an unknown direction gives just
	/// StartBlock.
	/// </summary>
	List<BlockManager> GetEntireLineByBlock (BlockManager StartBlock, int Direction)
	{
		

		List<BlockManager> BlockListToReturn = new List<BlockManager> ();
		

		if (StartBlock != null && StartBlock._Candy != null) {
			
			// "0" is in both tag lists of AddToListIfValid, which the scans below call again on
			// this same cell.
			StartBlock._Candy.tag ="0";

			
			// The list is new, so this always adds, and the start block skips the type and tag
			// tests that scanned cells go through.
			if (!BlockListToReturn.Contains (StartBlock)) {
				BlockListToReturn.Add (StartBlock);
			}
		
			
			switch (Direction) {

			case 1:
				getVerticalLine (StartBlock, BlockListToReturn);
				break;
				
			case 2:
				getHorizontalLine (StartBlock, BlockListToReturn);
				break;
				
			case 3:
				getVerticalLine (StartBlock, BlockListToReturn);
				
				getHorizontalLine (StartBlock, BlockListToReturn);
				
				break;
				
			case 4:
				getVerticalLine (StartBlock, BlockListToReturn);
				
				// A neighbour column is scanned only if it lies inside the grid, so at column 0
				// only the start column and the one to its right are cleared.
				if (StartBlock._ColumnID > 0)
					getVerticalLine (_BlockList [StartBlock._RowID] [StartBlock._ColumnID - 1], BlockListToReturn);
				
				if (StartBlock._ColumnID < (TotalColumnCount - 1))
					getVerticalLine (_BlockList [StartBlock._RowID] [StartBlock._ColumnID + 1], BlockListToReturn);
				
				break;
				
			case 5:
				// Same range check by row index: the top or bottom row clears only two rows.
				if (StartBlock._RowID > 0)
					getHorizontalLine (_BlockList [StartBlock._RowID - 1] [StartBlock._ColumnID], BlockListToReturn);
				
				if (StartBlock._RowID < (TotalRowCount - 1))
					getHorizontalLine (_BlockList [StartBlock._RowID + 1] [StartBlock._ColumnID], BlockListToReturn);
				
				getHorizontalLine (StartBlock, BlockListToReturn);

				
				break;
				
				
			case 6:
				getCrossLines (StartBlock, BlockListToReturn);
				break;
				
			}
			
		}
	
		
		return BlockListToReturn;
	}
	
	/// <summary>
	/// Offers b to AddToListIfValid and reports whether the scan should stop at it. b blocks if any
	/// list in princessBlocksList holds it or chkedForBirdBrk already does; it is then recorded in
	/// chkedForBirdBrk, so it keeps blocking later scans while it stays there. The blocking cell
	/// itself is still offered, so each scan includes the cell it stops on.
	/// </summary>
	bool checkForPrincessBlocking (BlockManager b, List<BlockManager> MatchFoundBlocks)
	{
		bool blocked = false;

		// Made fresh on every call, so its Contains test never finds b and both branches below
		// reach AddToListIfValid; only the returned value differs.
		List<BlockManager> checkedBlocks = new List<BlockManager> ();

		
		
		foreach (List<BlockManager> princessLst in princessBlocksList) {
			if (princessLst.Contains (b) || chkedForBirdBrk.Contains (b)) {
				chkedForBirdBrk.Add (b);
				blocked = true;
			}
		}
		
		
		if (blocked) {
			if (!checkedBlocks.Contains (b)) {
				checkedBlocks.Add (b);
				AddToListIfValid (b, MatchFoundBlocks);
			}
			return true;
		} else {
			if (!checkedBlocks.Contains (b)) {
				checkedBlocks.Add (b);
				AddToListIfValid (b, MatchFoundBlocks);
			}
			return false;
		}
		
		
	}
	
	/// <summary>
	/// Scans b's row leftward by column index down to 0, then rightward to the last column, each
	/// walk ending at the first blocking cell. Both walks visit b's own cell, but checkedForAdding
	/// in AddToListIfValid evaluates it only once.
	/// </summary>
	void getHorizontalLine (BlockManager b, List<BlockManager> MatchFoundBlocks)
	{
		// rowsWithRays limits the rocket and the overlay to one per row, even when several
		// patterns clear the same row.
		if (!rowsWithRays.Contains (b._RowID)) {
			rowsWithRays.Add (b._RowID);
			
			
			Transform ray = null;
			if (b._Candy != null) {
				if (b._Candy.GetComponent<Renderer> ().enabled) {
					// The character at index 6 of the candy name picks the rocket colour, so a
					// name shorter than seven characters makes Substring throw. A candy with a
					// hidden renderer gets the rainbow rocket and an empty cell gets rocketH1.
					string col = b._Candy.name.Substring (6, 1); 
					ray = ParticleSpawner.ParticlePool.Spawn ("rocketH" + col);
				} else {
					ray = ParticleSpawner.ParticlePool.Spawn ("rocketH1-rainbow");
				}
			} else {
				ray = ParticleSpawner.ParticlePool.Spawn ("rocketH1");
			}
			// The block's x and y are scaled by aspectDiff, and z is pulled 2.55 units toward
			// negative z.
			ray.position = new Vector3 ((b._Block.transform.position.x) * aspectDiff, (b._Block.transform.position.y) * aspectDiff, b._Block.transform.position.z - 2.55f);
			
			// BlackBgAnim shows nothing while shownBlackBg is true, so rows after the first add no
			// second overlay.
			StartCoroutine (BlackBgAnim ());
		}
		

		for (int c = b._ColumnID; c >= 0; c--) {
			if (checkForPrincessBlocking (_BlockList [b._RowID] [c], MatchFoundBlocks))
				break;
		}
		
	
		for (int c = b._ColumnID; c < TotalColumnCount; c++) {
			if (checkForPrincessBlocking (_BlockList [b._RowID] [c], MatchFoundBlocks))
				break;
		}

		// No = 1, so the ripple moves only the rows directly beside this one.
		StartCoroutine (rowWaveEffect (b, 1, 0.0f));

	}

	/// <summary>
	/// Ripples candies in rows b._RowID + No and b._RowID − No, spreading out from b's column one
	/// column per step. Step c hits column b._ColumnID − c and, from c = 1, column b._ColumnID + c.
	/// For column 3 of 9, step 3 reaches column 0 and step 5 reaches column 8, and the loop ends
	/// after step 5. There are at most TotalRowCount steps, so with more columns than rows the far
	/// columns may stay still. Only candies with block type 39–49 move.
	/// </summary>
	IEnumerator rowWaveEffect(BlockManager b,int No, float delay)
	{
				yield return new WaitForSeconds (delay);
		float newDelay =0f;
		int up = 0, down =0; 
		GameObject can = null;
		BlockManager block = null;
		for (int c = 0; c < TotalRowCount; c++) {
						// newDelay stays 0, so the steps are 0.03 s apart.
						yield return new WaitForSeconds (newDelay + 0.03f);
						up = b._ColumnID - c;
					
						// The row at +No gets direction 0 and the row at −No gets direction 1, so
						// the two neighbour rows move in opposite y directions.
						if (b._RowID != (TotalRowCount - 1) && b._RowID + No < TotalRowCount && up >=0) {
								block = _BlockList [b._RowID + No] [up];

								if (block._Candy != null && (block._BlockType > 38 && block._BlockType < 50)) {
										can = block._Candy;
										effectRow (can, 0);
								}
						}

						if (b._RowID != 0 && b._RowID - No >= 0 && up >= 0) {
								block = _BlockList [b._RowID - No] [up];
								if (block._Candy != null && (block._BlockType > 38 && block._BlockType < 50)) {
										can = block._Candy;
										effectRow (can, 1);
								}
						}


						if (c != 0) {

				
								down = b._ColumnID + c;
								if (b._RowID != (TotalRowCount - 1) && b._RowID + No < TotalRowCount && down <= (TotalColumnCount - 1)) {
										block = _BlockList [b._RowID + No] [down];
										if (block._Candy != null && (block._BlockType > 38 && block._BlockType < 50)) {
												can = block._Candy;
												effectRow (can, 0);
										}
								}


								if (b._RowID != 0 && b._RowID - No >= 0 && down <= (TotalColumnCount - 1)) {
										block = _BlockList [b._RowID - No] [down];
										if (block._Candy != null && (block._BlockType > 38 && block._BlockType < 50)) {
												can = block._Candy;
												effectRow (can, 1);
										}
								}
						}


						// down is still 0 at step 0, so this exit can fire then only on a
						// one-column grid.
						if (down >= (TotalColumnCount - 1) && up <= 0)
								break;
				}

		newDelay = 0f;
		}
	

	/// <summary>
	/// Leaves g alone while it carries an iTween component, so a moving candy does not get a second
	/// move. Direction 0 moves g down by movepos in y and OnTransitionComplete2 brings it back up;
	/// direction 1 goes up first and OnTransitionComplete1 brings it down. Both also punch the
	/// scale by 0.8 and then call resetTransforms on this object.
	/// </summary>
	private void effectRow(GameObject g, int No)
	{
		iTween itTween = null;
		if(g!=null && g.GetComponent<iTween>())
			itTween = g.GetComponent<iTween>();
		
		if(itTween == null)
		{
			if(No == 0)
				{
					if(g != null){
						iTween.MoveTo(g, iTween.Hash("y", g.transform.position.y-movepos,"time",animTime,"easetype",easeString1,"oncomplete","OnTransitionComplete2","oncompletetarget",gameObject,"oncompleteparams",g));
						iTween.PunchScale(g, iTween.Hash("x", 0.8F,"y", 0.8F,"time",scaleTime,"easeType","linear","oncompletetarget",gameObject,"oncomplete","resetTransforms","oncompleteparams",g));
					}
				}
			else
			{
				if(g != null)
					{
						iTween.MoveTo(g, iTween.Hash("y", g.transform.position.y+movepos,"time",animTime,"easetype",easeString1,"oncomplete","OnTransitionComplete1","oncompletetarget",gameObject,"oncompleteparams",g));
						iTween.PunchScale(g, iTween.Hash("x", 0.8F,"y", 0.8F,"time",scaleTime,"easeType","linear","oncompletetarget",gameObject,"oncomplete","resetTransforms","oncompleteparams",g));
					}
			}
		}
		
	
	}
	/// <summary>
	/// Return leg for effectRow direction 1: moves g back down by movepos, 0.1 s quicker than the
	/// outward move, so with no other move in between it ends at its starting y.
	/// </summary>
	void OnTransitionComplete1(GameObject g)
	{

		if(g != null)
			iTween.MoveTo(g, iTween.Hash("y",g.transform.position.y-movepos,"time",animTime-0.1f,"easetype",easeString2));

		

	}
	
	/// <summary>
	/// Return leg for effectRow direction 0: moves g back up by movepos.
	/// </summary>
	void OnTransitionComplete2 (GameObject g)
	{
		if(g != null)
			iTween.MoveTo(g, iTween.Hash("y",g.transform.position.y+movepos,"time",animTime-0.1f,"easetype",easeString2));


	}
	
	/// <summary>
	/// Column version of getHorizontalLine: walks from b's row toward index 0, then toward the last
	/// row, with colsWithRays limiting rockets to one per column.
	/// </summary>
	void getVerticalLine (BlockManager b, List<BlockManager> MatchFoundBlocks)
	{
		if (!colsWithRays.Contains (b._ColumnID)) {
			colsWithRays.Add (b._ColumnID);

			Transform ray = null;
			if (b._Candy != null) {
				if (b._Candy.GetComponent<Renderer> ().enabled) {
					// Same colour rule as getHorizontalLine, using the vertical rocket names.
					string col = b._Candy.name.Substring (6, 1);
					ray = ParticleSpawner.ParticlePool.Spawn ("rocketV" + col);
				} else {
					ray = ParticleSpawner.ParticlePool.Spawn ("rocketV1-rainbow");
				}
				
			} else {
				ray = ParticleSpawner.ParticlePool.Spawn ("rocketV1");
			}
			ray.position = new Vector3 ((b._Block.transform.position.x) * aspectDiff, (b._Block.transform.position.y) * aspectDiff, b._Block.transform.position.z - 2.55f);
			
			StartCoroutine (BlackBgAnim ());
		}
		

		for (int c = b._RowID; c >= 0; c--) {
			if (checkForPrincessBlocking (_BlockList [c] [b._ColumnID], MatchFoundBlocks)) {
				break;
			}
		}
		
		for (int c = b._RowID; c < TotalRowCount; c++) {
			if (checkForPrincessBlocking (_BlockList [c] [b._ColumnID], MatchFoundBlocks))
				break;
				
		}

		StartCoroutine (columnWaveEffect (b, 1, 0.0f));
	}

	/// <summary>
	/// Column version of rowWaveEffect: moves candies in columns b._ColumnID ± No, walking rows
	/// b._RowID − c and + c for at most TotalColumnCount steps. The +No column gets direction 1 (x
	/// grows) and the −No column gets direction 0.
	/// </summary>
	IEnumerator columnWaveEffect(BlockManager b,int No, float delay)
	{
		yield return new WaitForSeconds (delay);
		float newDelay =0f;
		int up = 0, down =0; 
		GameObject can = null;
		BlockManager block = null;
		for (int c = 0; c < TotalColumnCount; c++) {
			yield return new WaitForSeconds (newDelay + 0.03f);

			up = b._RowID - c;

			if (b._ColumnID != (TotalColumnCount - 1) && b._ColumnID + No < TotalColumnCount && up >=0) {

				block = _BlockList [up][b._ColumnID + No];

				if (block._Candy != null && (block._BlockType > 38 && block._BlockType < 50)) {
					can = block._Candy;
					effectColumn (can, 1);
				}
			}
			
			if (b._ColumnID != 0 && b._ColumnID - No >= 0  && up >= 0)
			{
				block =  _BlockList [up][b._ColumnID - No];
				if (block._Candy != null && (block._BlockType > 38 && block._BlockType < 50)) {
					can = block._Candy;
					effectColumn (can, 0);
				}
			}




			if(c != 0)
			{
				
	
			down = b._RowID + c;
			if(b._ColumnID != (TotalColumnCount-1) && b._ColumnID + No < TotalColumnCount && down <= (TotalRowCount-1))
			{
				block =  _BlockList [down][b._ColumnID + No];

				if(block._Candy != null && (block._BlockType > 38 && block._BlockType <50))
				{
					can = block._Candy;
					effectColumn(can,1);
				}
			}
			
			
			if (b._ColumnID != 0 && b._ColumnID - No >= 0 && down <= (TotalRowCount-1))
			{
				block =  _BlockList [down][b._ColumnID - No];
				if(block._Candy != null && (block._BlockType > 38 && block._BlockType <50))
				{
					can = block._Candy;
					effectColumn(can,0);
				}
			}
			}
			
			if(down >= (TotalRowCount-1) && up <= 0)
				break;
			
		}

		newDelay = 0f;
	}



	/// <summary>
	/// Direction 0 moves g by −movepos in x and OnTransitionComplete4 moves it back; direction 1
	/// moves it by +movepos and OnTransitionComplete3 returns it. A candy already carrying an
	/// iTween is skipped.
	/// </summary>
	private void effectColumn(GameObject g,int No)
	{
		iTween itTween = null;
		if(g!=null && g.GetComponent<iTween>())
			itTween = g.GetComponent<iTween>();
		
		if(itTween == null)
		{
			if(No == 0)
			{

					if(g != null){
						iTween.MoveTo(g, iTween.Hash("x", g.transform.position.x - movepos,"time",animTime,"easetype",easeString1,"oncomplete","OnTransitionComplete4","oncompletetarget",gameObject,"oncompleteparams",g));
						iTween.PunchScale(g, iTween.Hash("x", 0.8F,"y", 0.8F,"time",scaleTime,"easeType","linear","oncompletetarget",gameObject,"oncomplete","resetTransforms","oncompleteparams",g));
					}
			}
			else
			{
				if(g != null)
				{

					iTween.MoveTo(g, iTween.Hash("x", g.transform.position.x + movepos,"time",animTime,"easetype",easeString1,"oncomplete","OnTransitionComplete3","oncompletetarget",gameObject,"oncompleteparams",g));
					iTween.PunchScale(g, iTween.Hash("x", 0.8F,"y", 0.8F,"time",scaleTime,"easeType","linear","oncompletetarget",gameObject,"oncomplete","resetTransforms","oncompleteparams",g));
				}
			}
		}
		
		
	}
	void OnTransitionComplete3 (GameObject g)
	{
		if(g != null)
			iTween.MoveTo(g, iTween.Hash("x",g.transform.position.x-movepos,"time",animTime-0.1f,"easetype",easeString2));
			
	}
	void OnTransitionComplete4(GameObject g)
	{
		if(g != null)
			iTween.MoveTo(g, iTween.Hash("x",g.transform.position.x+movepos,"time",animTime-0.1f,"easetype",easeString2));
			
	}
	
	/// <summary>
	/// Walks the four diagonals from b by index: both indices falling, both rising, column rising
	/// with row falling, and column falling with row rising. Each walk ends at the grid edge or at
	/// the first blocking cell, which is still included. Unlike the line scans, this spawns no
	/// rocket, overlay or ripple.
	/// </summary>
	void getCrossLines (BlockManager b, List<BlockManager> MatchFoundBlocks)
	{
		int v = 0, l = 0;
		
		v = b._ColumnID;
		l = b._RowID;
		
		for (; v >= 0 && l >= 0; v--, l--) {
			if (checkForPrincessBlocking (_BlockList [l][v], MatchFoundBlocks)) {	
				{
					break;
				}
			}
		}
		
		// Each walk restarts from b's own cell; the zeroes are overwritten at once.
		v = 0;
		l = 0;
		v = b._ColumnID;
		l = b._RowID;
		
		for (; v < TotalColumnCount && l < TotalRowCount; v++, l++) {
			if (checkForPrincessBlocking (_BlockList [l][v], MatchFoundBlocks)) {
				break;
			}
		}
		
		v = 0;
		l = 0;
		v = b._ColumnID;
		l = b._RowID;
		
		for (; v < TotalColumnCount && l >= 0; v++, l--) {
			if (checkForPrincessBlocking (_BlockList [l] [v], MatchFoundBlocks)) {
				break;
			}
		}
		
		v = 0;
		l = 0;
		v = b._ColumnID;
		l = b._RowID;
		
		for (; v >= 0 && l < TotalRowCount; v--, l++) {
			if (checkForPrincessBlocking (_BlockList [l] [v], MatchFoundBlocks)) {
				break;
			}
		}
		
	}

	/// <summary>
	/// Loads the BlackBg prefab under this object at alpha 0.7, fades it in from 0 over 0.2 s,
	/// starts the 0.3 s fade-out at 0.4 s and destroys it at 0.8 s. Nothing here sets shownBlackBg
	/// back to false, so once it is set this and the two variants guarded the same way do nothing.
	/// </summary>
	IEnumerator BlackBgAnim()
	{
		if (!shownBlackBg) {
						shownBlackBg = true;
						GameObject BlackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
						BlackBg.transform.parent = transform;
						Color color = BlackBg.GetComponent<SpriteRenderer> ().color;
						color = new Color (color.r, color.g, color.b, 0.7f);
						BlackBg.GetComponent <SpriteRenderer> ().color = color;
						iTween.FadeFrom (BlackBg, iTween.Hash ("alpha", 0f, "time", 0.2f, "easeType", iTween.EaseType.linear));
						yield return new WaitForSeconds (0.4f);
						iTween.FadeTo (BlackBg, iTween.Hash ("alpha", 0f, "time", 0.3f, "easeType", iTween.EaseType.linear));
						yield return new WaitForSeconds (0.4f);

						Destroy (BlackBg);
				}
	}
	
	/// <summary>
	/// Same as BlackBgAnim, but the overlay goes on layer 13 at local z −5.05.
	/// </summary>
	IEnumerator BlackBgAnimForBossAttack()
	{
		if (!shownBlackBg) {
						shownBlackBg = true;
						GameObject BlackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
						BlackBg.transform.parent = transform;
						BlackBg.SetLayerRecursively (13);
						BlackBg.transform.localPosition = new Vector3(BlackBg.transform.localPosition.x,BlackBg.transform.localPosition.y,-5.05f);
						Color color = BlackBg.GetComponent<SpriteRenderer> ().color;
						color = new Color (color.r, color.g, color.b, 0.7f);
						BlackBg.GetComponent <SpriteRenderer> ().color = color;
						iTween.FadeFrom (BlackBg, iTween.Hash ("alpha", 0f, "time", 0.2f, "easeType", iTween.EaseType.linear));
						yield return new WaitForSeconds (0.4f);
						iTween.FadeTo (BlackBg, iTween.Hash ("alpha", 0f, "time", 0.3f, "easeType", iTween.EaseType.linear));
						yield return new WaitForSeconds (0.4f);
						
						Destroy (BlackBg);
				}
	}


	IEnumerator BlackBgAnimForSurprise()
	{
		if (!shownBlackBg) {
						shownBlackBg = true;
						GameObject BlackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
						BlackBg.transform.parent = transform;
						Color color = BlackBg.GetComponent<SpriteRenderer> ().color;
						color = new Color (color.r, color.g, color.b, 0.7f);
						BlackBg.GetComponent <SpriteRenderer> ().color = color;
						iTween.FadeFrom (BlackBg, iTween.Hash ("alpha", 0f, "time", 0.2f, "easeType", iTween.EaseType.linear));
						yield return new WaitForSeconds (0.4f);
						iTween.FadeTo (BlackBg, iTween.Hash ("alpha", 0f, "time", 0.3f, "easeType", iTween.EaseType.linear));
						yield return new WaitForSeconds (0.4f);
						Destroy (BlackBg);
				}
	}

	/// <summary>
	/// Same as BlackBgAnim but holds 0.8 s before fading, about 1.2 s in all.
	/// </summary>
	IEnumerator BlackBgAnimForBlast()
	{
		if (!shownBlackBg) {
						shownBlackBg = true;
						GameObject BlackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
						BlackBg.transform.parent = transform;
						Color color = BlackBg.GetComponent<SpriteRenderer> ().color;
						color = new Color (color.r, color.g, color.b, 0.7f);
						BlackBg.GetComponent <SpriteRenderer> ().color = color;
						iTween.FadeFrom (BlackBg, iTween.Hash ("alpha", 0f, "time", 0.2f, "easeType", iTween.EaseType.linear));
						yield return new WaitForSeconds (0.8f);
						iTween.FadeTo (BlackBg, iTween.Hash ("alpha", 0f, "time", 0.3f, "easeType", iTween.EaseType.linear));
						yield return new WaitForSeconds (0.4f);
						Destroy (BlackBg);
				}
	}
	
	/// <summary>
	/// Has no shownBlackBg guard, so each call adds its own overlay. It fades in over 0.8 s, starts
	/// fading out at 2.5 s when twoMatch and at 1.5 s otherwise, and is destroyed 1.1 s later, at
	/// 3.6 s or 2.6 s.
	/// </summary>
	IEnumerator BlackBgAnimForButterfly(bool twoMatch)
	{
		GameObject BlackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		BlackBg.transform.parent = transform;
		Color color = BlackBg.GetComponent<SpriteRenderer> ().color; 
		color = new Color (color.r, color.g, color.b, 0.7f);
		BlackBg.GetComponent <SpriteRenderer> ().color = color;
		iTween.FadeFrom(BlackBg, iTween.Hash("alpha", 0f,"time",0.8f,"easeType",iTween.EaseType.linear));


		if(twoMatch)
			yield return new WaitForSeconds (2.5f);
		else
			yield return new WaitForSeconds (1.5f);
		
		iTween.FadeTo(BlackBg, iTween.Hash("alpha", 0f,"time",1f,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds (1.1f);
		Destroy (BlackBg);
	}
	
	/// <summary>
	/// Judges a block only once while checkedForAdding holds it. It is added to CurrentList only if
	/// it has a candy, its type is 42–47, its tag parses to an int in the mode's list, and neither
	/// CurrentList nor matchedBlock holds it. Every first-time block goes to DowngradeBlockEnergy,
	/// added or not. int.Parse throws on a non-numeric tag.
	/// </summary>
	void AddToListIfValid(BlockManager block, List<BlockManager> CurrentList,int mode = 0)
	{
		if (!checkedForAdding.Contains (block)) 
		{
			checkedForAdding.Add(block);
			bool cndyCheck = false;
			// These are the same seven types that addToMatchedBlock keeps out of matchedBlock.
			if (block._BlockType == 15 
			    || block._BlockType == 16
			    || block._BlockType == 39
			    || block._BlockType == 40
			    || block._BlockType == 41
			    || block._BlockType == 48
			    || block._BlockType == 49)
			{
				cndyCheck = true;
			}
			
			List<int> lstCndys = null;
			// Mode 1 differs from mode 0 only by leaving out tag 21.
			if(mode == 0)
				lstCndys = new List<int>{0,1,2,3,4,5,6,7,8,23,14,17,18,19,20,21,27};
			else if(mode == 1)
				lstCndys = new List<int>{0,1,2,3,4,5,6,7,8,23,14,17,18,19,20,27};
			if (block._Candy != null && (block._BlockType > 41 && block._BlockType < 48) && lstCndys.Contains (int.Parse (block._Candy.tag)) && !cndyCheck) {
				if (!CurrentList.Contains (block) && !matchedBlock.Contains(block)) {
					CurrentList.Add (block);
				}
			}
			DowngradeBlockEnergy (block, false, false);
		}
	}
	
	/// <summary>
	/// Reports, changing no state, whether block has a candy named exactly CompareString, a tag in
	/// the mode's list and a block type of 39–49, 15 or 16. These lists lack tags 18, 19 and 23,
	/// and mode 1 also drops 21.
	/// </summary>
	bool AddToListIfValidAndMatch (BlockManager block, string CompareString, int mode = 0)
	{
		if (block._Candy !=null && block._Candy.name == CompareString) {
			List<int> lstCndys = null;
			if(mode == 0)
				lstCndys = new List<int>{0,1,2,3,4,5,6,7,8,14,17,20,21,27};
			else if(mode == 1)
				lstCndys = new List<int>{0,1,2,3,4,5,6,7,8,14,17,20,27};
			if( lstCndys.Contains(int.Parse(block._Candy.tag)))
			{
				if(( block._BlockType > 38 &&  block._BlockType < 50) || (block._BlockType == 15 || block._BlockType == 16))
					return true;
				
			}
		}
		return false;
	}
	
	
	
	/// <summary>
	/// Each block not in matchedBlock is recorded there and then downgraded once. The types 15, 16,
	/// 39, 40, 41, 48 and 49 are downgraded but never stored, so later calls can downgrade them
	/// again. An empty list changes nothing, not even the on-fire counter.
	/// </summary>
	public void addToMatchedBlock(List<BlockManager> blockToAdd, bool checkForAdjacent, int matchFromSwiped = 0)
	{
		List< BlockManager > blksAdded = new List<BlockManager>();
		if(blockToAdd.Count >0)
		{
		    foreach(BlockManager b in blockToAdd)
		    {

				if(!matchedBlock.Contains(b))
				{
					if(b._BlockType != 15
				    	&& b._BlockType != 16
				    	&& b._BlockType != 39
				    	&& b._BlockType != 40
				    	&& b._BlockType != 41
				    	&& b._BlockType != 48
				    	&& b._BlockType != 49)
					{						
						matchedBlock.Add(b);
					}			
					blksAdded.Add(b);
				}
			}
			
			// Downgrading begins only after the whole batch is in matchedBlock.
			foreach(BlockManager block in blksAdded)
			{
				DowngradeBlockEnergy(block, checkForAdjacent, true);
			}
			
			if(!gameOver && !gameComplete)
			{
				// The counter advances once per call, not per block. With totalMatchForOnFire 5,
				// the fifth counted call gives 5 − 5 = 0 < 1, so the counter resets and
				// StartOnFire(10f, −1) runs; a total of 0 or less fires on every counted call.
				if(!askedOnce)
				{
					if(onFireCondition == 2)
					{
						onFireCounter ++;
						if(totalMatchForOnFire-onFireCounter < 1)
						{
							onFireCounter = 0;
							StartOnFire(10f,-1);
						}
							
					}
					else if(onFireCondition == 1)
					{
						// Under condition 1 only swiped matches count, and only when the first
						// block's colour digit, index 6 of its candy name, equals
						// randomColorForOnFire; that block must have a candy.
						if(matchFromSwiped ==1)
						{
							
							int crrColor = int.Parse(blockToAdd[0]._Candy.name.Substring(6,1));
							if(crrColor == randomColorForOnFire)
							{
								onFireCounter++;
								if(totalMatchForOnFire-onFireCounter < 1)
								{
									onFireCounter = 0;
									StartOnFire(10f,-1);
								}
							}
						}

					}
				}
			}
			
			
			
		}
	}
	
	
	
}
