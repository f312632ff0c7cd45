/*
 * Draws the bodies of the bird and ring editor windows: a toggle shows per-piece text fields laid
 * out with the shared y row cursor, edits go back into per-index string arrays, and Back switches
 * screen flags.
 */
using UnityEngine;
using System;

public partial class GameEditor : MonoBehaviour {

	void princessWindow (int windowID) {
		princesss = GUI.Toggle (new Rect (5, 2, 70, 20), princesss, "Bird");
		
		if (princesss) {
			GUI.Label (new Rect (250-195, 20, 30, 20), "Row");
			GUI.Label (new Rect (300-195, 20, 30, 20), "Col");
			// Each piece takes one 20-pixel row; with y at 40 and three pieces, rows sit at 40, 60
			// and 80.
			for (int i=0; i<totalAvailablePrincess; i++) {

			GUI.Label (new Rect (5, y, 70, 20), "Place");
			princessX[i] = GUI.TextField (new Rect (250-195, y, 20, 20), princessX[i], 2);
			princessY[i] = GUI.TextField (new Rect (250-145, y, 20, 20), princessY[i], 2);
			flipShape[i] = GUI.Toggle(new Rect(250-100,y,40,20),flipShape[i],"Flip");
			GUI.Label (new Rect (250-40, y, 60, 20), "Shape");
			// One field's text goes into both row and column, so the shape size is always square.
			princessRow[i] = princessCol[i] = GUI.TextField (new Rect (250+5, y, 30, 20), princessRow[i], 2);
			
			y += 20;
			}
			// Resetting y lets the next redraw start at the same height.
			y=40;
			fillPrincess = GUI.Toggle(new Rect(340,200,80,20),fillPrincess,"Fill Space");
			isPrincessObj=GUI.Toggle(new Rect(340,220,80,20),isPrincessObj,"Objective");
			doubleLayerPrincess=GUI.Toggle(new Rect(340,240,100,20),doubleLayerPrincess,"Double Layer");
		}
		
		if (GUI.Button(new Rect(340,285,80,20),"Back")) {
			objectiveScreen = true;
			princessScreen = ringggScreen = bossScreen = false;
			}
	}
	
	void ringggWindow (int windowID) {
		ringggUsed = GUI.Toggle (new Rect (5, 2, 70, 20), ringggUsed, "Ring");
		
		if (ringggUsed) {
			GUI.Label (new Rect (250-195, 20, 30, 20), "Row");
			GUI.Label (new Rect (300-195, 20, 30, 20), "Col");
			// Loops over the bird count, so both windows show the same number of rows.
			for (int i=0; i<totalAvailablePrincess; i++) {
				
				
				GUI.Label (new Rect (5, y, 70, 20), "Place");
				ringggX[i] = GUI.TextField (new Rect (250-195, y, 20, 20), ringggX[i], 2);
				ringggY[i] = GUI.TextField (new Rect (250-145, y, 20, 20), ringggY[i], 2);
				
				GUI.Label (new Rect (250-100, y, 60, 20), "Shape");
				ringggRow[i] = ringggCol[i] = GUI.TextField (new Rect (250-55, y, 30, 20), ringggRow[i], 2);
				
				y += 20;
			}
			y=40;
		}

		if (GUI.Button(new Rect(340,285,80,20),"Back")) {
			objectiveScreen = true;
			princessScreen = ringggScreen = bossScreen = false;
			}
	}
}
