/*
 * Holds three GameProcess helpers. CustomPrincess turns a shape number and the anchor cell at
 * princessX[i], princessY[i] into a fixed set of offset cells. It passes each cell to checkAndAdd,
 * together with i and the two lists the caller owns. setOrderSprite sets the tk2dSprite on a
 * transform to one of 34 named sprites, chosen by index. setBoardCamPos moves the game board to
 * local height zero and keeps its old height in boardCamYPos. It then shifts the board's content
 * children by that same height, so the board's move and theirs cancel out.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GameProcess : MonoBehaviour {


	#region Handle Check Princess

	/// <summary>
	/// Every cell passed on is the anchor plus a non-negative offset, so each shape lies at or
	/// beyond the anchor on both axes. The first offset is added to princessX[i] and the second to
	/// princessY[i]. The two lists are only forwarded, never read or changed here. A shapeId
	/// outside 1 to 19 matches no branch and makes no calls. Shapes 11 and 17 cover the same three
	/// cells, and so do 12 and 16, only in a different call order.
	/// </summary>
	private void CustomPrincess( int shapeId, int i, List<List<int>> princessBlockRowList, List<List<int>> princessBlockColList ) {
		// Shape 1 is a 2 by 2 square: the nested loops give offsets (0,0), (0,1), (1,0) and (1,1),
		// so four calls.
		if( shapeId == 1 ){
			for (int t1 = 0; t1 < 2; t1++) {
				for (int t2 = 0; t2 < 2; t2++) {
					checkAndAdd( princessX[i]+t1 , princessY[i]+t2, i, princessBlockRowList, princessBlockColList );
				}
			}
		}else if( shapeId == 2 ){
			// Shape 2 is a five-cell plus centred on offset (1,1); the anchor cell (0,0) itself is
			// not part of it.
			checkAndAdd( princessX[i]  , princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1  , princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1  , princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1  , princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2  , princessY[i]+1, i, princessBlockRowList, princessBlockColList );
		}else if( shapeId == 3 ){
			// Shape 3 has nine cells: one at (0,2), three from (1,1) to (1,3), and five from (2,0)
			// to (2,4). Each row widens around the same middle offset 2.
			checkAndAdd( princessX[i]  , princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1  , princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1  , princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1  , princessY[i]+3, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2  , princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2  , princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2  , princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2  , princessY[i]+3, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2  , princessY[i]+4, i, princessBlockRowList, princessBlockColList );

		}else if( shapeId == 4 ){

			// Shape 4 is a line of three that varies only the second coordinate, offsets (0,0) to
			// (0,2). Shape 5 below is the same line along the first coordinate.
			for (int t1 = 0; t1 < 3; t1++) {
				checkAndAdd( princessX[i], princessY[i]+t1, i, princessBlockRowList, princessBlockColList );
			}
		}else if( shapeId == 5 ){
			for (int t1 = 0; t1 < 3; t1++) {
				checkAndAdd( princessX[i]+t1, princessY[i], i, princessBlockRowList, princessBlockColList );
			}
		}else if( shapeId == 6 ){
			// Shape 6 spans 2 by 3 and makes six calls, with first offset 0..1 and second offset
			// 0..2. Shape 7 below is the 3 by 2 transpose.
			for (int t1 = 0; t1 < 2; t1++) {
				for (int t2 = 0; t2 < 3; t2++) {
					checkAndAdd( princessX[i] + t1, princessY[i]+t2, i, princessBlockRowList, princessBlockColList );
				}
			}
		}else if( shapeId == 7 ){
			for (int t1 = 0; t1 < 3; t1++) {
				for (int t2 = 0; t2 < 2; t2++) {
					checkAndAdd( princessX[i]+t1, princessY[i]+t2, i, princessBlockRowList, princessBlockColList );
				}
			}
		}else if( shapeId == 8 ){
			// Shape 8 has six cells over first offsets 0 to 3: single cells at the ends, (0,1) and
			// (3,1), and full pairs at first offsets 1 and 2.
			checkAndAdd( princessX[i], princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2, princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+3, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
		}else if( shapeId == 9 ){
			// Shape 9 has nine cells. A run of five at first offset 1, from (1,0) to (1,4), is
			// crossed by a line at second offset 2 running from (0,2) to (4,2). The shared cell
			// (1,2) is sent only once.
			checkAndAdd( princessX[i], princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+3, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+4, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2, princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+3, princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+4, princessY[i]+2, i, princessBlockRowList, princessBlockColList );
		}else if( shapeId == 10 ){
			// Shape 10 has six cells: two end cells (0,0) and (0,3), above a run of four at first
			// offset 1.
			checkAndAdd( princessX[i], princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i], princessY[i]+3, i, princessBlockRowList, princessBlockColList );
			for (int t1 = 0; t1 < 4; t1++) {
				checkAndAdd( princessX[i]+1, princessY[i]+t1, i, princessBlockRowList, princessBlockColList );
			}
		}else if( shapeId == 11 ){
			// Shapes 11 and 12 are three-cell corners inside a 2 by 2 box. Shape 11 leaves out
			// (0,1) and shape 12 leaves out (0,0).
			checkAndAdd( princessX[i], princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
		}else if( shapeId == 12 ){
			checkAndAdd( princessX[i], princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
		}else if( shapeId == 13 ){
			// Shape 13 lists 14 cells over first offsets 0 to 4 and second offsets 0 to 3. They
			// are issued row by row in ascending order.
			checkAndAdd( princessX[i], princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i], princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+3, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2, princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+3, princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+3, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+3, princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+3, princessY[i]+3, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+4, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+4, princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			
		}else if( shapeId == 14 ){
			// Shape 14 is a 3 by 5 block, giving 15 calls from the nested loops. Three cells at
			// first offset 3 follow, for 18 cells in all.
			for (int t13 = 0; t13 < 3; t13++) {
				for (int t12 = 0; t12 < 5; t12++) {
					checkAndAdd( princessX[i]+t13, princessY[i]+t12, i, princessBlockRowList, princessBlockColList );
				}
			}
			checkAndAdd( princessX[i]+3, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+3, princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+3, princessY[i]+3, i, princessBlockRowList, princessBlockColList );
		}else if( shapeId == 15 ){
			// Shape 15 has six cells: a line at second offset 1 through first offsets 0 to 3, plus
			// (2,0) and (2,2) on either side.
			checkAndAdd( princessX[i], princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2, princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2, princessY[i]+2, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+3, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
		}else if( shapeId == 16 ){
			checkAndAdd( princessX[i], princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i], i, princessBlockRowList, princessBlockColList );
		}else if( shapeId == 17 ){
			checkAndAdd( princessX[i], princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
		}else if( shapeId == 18 ){
			// Shape 18 has six cells: a line at second offset 0 through first offsets 0 to 3, plus
			// (1,1) and (2,1) beside it.
			checkAndAdd( princessX[i], princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+1, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2, princessY[i], i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+2, princessY[i]+1, i, princessBlockRowList, princessBlockColList );
			checkAndAdd( princessX[i]+3, princessY[i], i, princessBlockRowList, princessBlockColList );
		}else if( shapeId == 19 ){
			// Shape 19 is two cells along the first coordinate, (0,0) and (1,0).
			for (int t1 = 0; t1 < 2; t1++) {
				checkAndAdd( princessX[i]+t1, princessY[i], i, princessBlockRowList, princessBlockColList );
			}
		}
	}

	#endregion
	#region Handle Universal Animation

	/// <summary>
	/// Indices 0 to 6 select Candy_1 to Candy_7, 7 to 16 select the paired combination sprites, and
	/// 17 to 33 select single object sprites. For example, i = 9 gives "Stripe-+-Rainbow". Any
	/// other index leaves the sprite as it was. GetComponent is called inside the taken branch, so
	/// t needs a tk2dSprite whenever i is in range.
	/// </summary>
	private void setOrderSprite (Transform t , int i) {
		if( i == 0 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Candy_1" );
		}else if( i == 1 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Candy_2" );
		}else if( i == 2 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Candy_3" );
		}else if( i == 3 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Candy_4" );
		}else if( i == 4 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Candy_5" );
		}else if( i == 5 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Candy_6" );
		}else if( i == 6 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Candy_7" );
		}else if( i == 7 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Stripe-+-Stripe" );
		}else if( i == 8 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Stripe-+-Blast" );
		}else if( i == 9 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Stripe-+-Rainbow" );
		}else if( i == 10 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Stripe-+-Special" );
		}else if( i == 11 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Blast-+-Blast" );
		}else if( i == 12 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Blast-+-Rainbow" );
		}else if( i == 13 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Blast-+-Special" );
		}else if( i == 14 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Rainbow-+-Rainbow" );
		}else if( i == 15 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Rainbow-+-Special" );
		}else if( i == 16 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Special-+-Special" );
		}else if( i == 17 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "objArrow" );
		}else if( i == 18 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "objGranade" );
		}else if( i == 19 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "butterfly" );
		}else if( i == 20 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "objSurprisePower" );
		}else if( i == 21 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "Licorice" );
		}else if( i == 22 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "objHoneyComb" );
		}else if( i == 23 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "objKey" );
		}else if( i == 24 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "objLock" );
		}else if( i == 25 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "SpecialCandy" );
		}else if( i == 26 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "bugPositive" );
		}else if( i == 27 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "bugNagative" );
		}else if( i == 28 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "eggPositive" );
		}else if( i == 29 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "eggNegative" );
		}else if( i == 30 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "objObjectB" );
		}else if( i == 31 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "objObjectA" );
		}else if( i == 32 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "objSixLayer" );
		}else if( i == 33 ){
			t.GetComponent<tk2dSprite> ().SetSprite( "objRinggg" );
		}

	}

	#endregion

	#region Handle Board

	/// <summary>
	/// Works only by side effects. The board ends at local (0, 0, oldZ), and every child handled
	/// below is raised by the board's former local y, so the board's drop and the children's rise
	/// cancel out.
	/// </summary>
	private void setBoardCamPos( bool have9Col ) {
		// ratio is the long screen side over the short one, so it is at least 1 in either
		// orientation. A 1920 by 1080 screen gives about 1.78, and extraY about 0.28.
		float ratio = 0f;
		if (Screen.height > Screen.width) {
			ratio = (float)Screen.height / (float)Screen.width;
		}else{
			ratio = (float)Screen.width/ (float)Screen.height;
		}

		float extraY = ratio -1.5f;
		float camY = 0;
		// set board localPos and save out camY;
		boardCamYPos = gameBoard.transform.localPosition.y;
		gameBoard.transform.localPosition = new Vector3 (0, 0, gameBoard.transform.localPosition.z);

		// Iterating a Transform visits only its direct children, so deeper descendants move with
		// their parents rather than being shifted themselves. Example: with the board at y = -3,
		// the board goes to 0 and each child's local y drops by 3.
		foreach (Transform child in _BlockRoot) {
			child.localPosition = new Vector3 (child.transform.localPosition.x , child.transform.localPosition.y+boardCamYPos, child.transform.localPosition.z);
		}
		foreach (Transform child in _CandyRoot) {
			child.localPosition = new Vector3 (child.transform.localPosition.x , child.transform.localPosition.y+boardCamYPos, child.transform.localPosition.z);
		}
		foreach (Transform child in _GarbaseRoot) {
			child.localPosition = new Vector3 (child.transform.localPosition.x , child.transform.localPosition.y+boardCamYPos, child.transform.localPosition.z);
		}
		// pattern and Index are looked up by name among the board's direct children. Their own
		// children get the same shift as the three roots above.
		Transform _Pattern = gameBoard.transform.FindChild ("pattern");
		foreach (Transform child in _Pattern) {
			child.localPosition = new Vector3 (child.transform.localPosition.x , child.transform.localPosition.y+boardCamYPos, child.transform.localPosition.z);
		}
		Transform _UIIndex = gameBoard.transform.FindChild ("Index");
		foreach (Transform child in _UIIndex) {
			child.localPosition = new Vector3 (child.transform.localPosition.x , child.transform.localPosition.y+boardCamYPos, child.transform.localPosition.z);
		}


	}

	#endregion

}
