/*
 * Draws fifty rows of link fields with Unity IMGUI and stores each edit back in per-row arrays;
 * call it during OnGUI, with every array holding at least fifty entries.
 */
using UnityEngine;

public partial class GameEditor : MonoBehaviour {

	void stickLines() {
		for(int i=0; i < 50; i++) {
			GUI.Label(new Rect(0,i*20, 100, 20), "Block1 :   RowId ");
			// Row i sits at y = i*20, so row 3 is at y = 60, and the two-character limit caps ids
			// at 99.
			stickBlock1RowId[i]= GUI.TextField(new Rect(100, i*20, 20, 20), stickBlock1RowId[i], 2);
			
			GUI.Label(new Rect(130, i*20, 100,20), "ColId ");
			stickBlock1ColId[i] = GUI.TextField(new Rect(165, i*20, 20, 20), stickBlock1ColId[i], 2);
			
			GUI.Label(new Rect(200,i*20, 100, 20), "Block2 :   RowId ");
			stickBlock2RowId[i]= GUI.TextField(new Rect(300, i*20, 20, 20), stickBlock2RowId[i], 2);
			
			GUI.Label(new Rect(330, i*20, 100,20), "ColId ");
			stickBlock2ColId[i] = GUI.TextField(new Rect(365, i*20, 20, 20), stickBlock2ColId[i], 2);
			
			isStickBreakable[i]= GUI.Toggle(new Rect(390,i*20, 100, 20),isStickBreakable[i],"Breakable");
			
			// The count field is drawn only for breakable links, so a hidden count keeps its old
			// value.
			if(isStickBreakable[i]) {
				GUI.Label(new Rect(480,i*20, 100, 20), "Count ");
				stickBreakCount[i]= GUI.TextField(new Rect(520, i*20, 20, 20), stickBreakCount[i], 2);
			}
			
		}
		
	}
}
