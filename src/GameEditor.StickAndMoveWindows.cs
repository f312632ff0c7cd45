/*
 * Draws the bodies of four IMGUI editor windows and writes the user's choices straight into
 * GameEditor fields that the rest of the class reads: stick settings between blocks, sliding
 * settings for each row and column, a save prompt, and an unlock prompt. Each method has the
 * int-parameter signature Unity uses for GUI.Window callbacks and runs on every GUI event, so each
 * control is rebuilt every pass and its returned value is stored at once. The stick and move
 * windows each have a Reset button that rebuilds their lists with default values and a Menu button
 * that switches back to the block screen. The save and unlock windows both call SaveThisLevel, and
 * the unlock window also stores or removes the remembered code in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameEditor : MonoBehaviour {

	void StickWindow(int windowID) 
	{
		// The 480x280 viewport scrolls over 600x1020 of content, so stickLines places its controls
		// in content coordinates. The scroll position lives in a field rather than a local so it
		// survives between GUI passes, and EndScrollView must follow before any control is drawn
		// outside the view.
		scrollPosition = GUI.BeginScrollView(new Rect(0,0,480,280), scrollPosition, new Rect(0, 0, 600, 1020));      
		stickLines();
		GUI.EndScrollView();

		// The buttons sit at y=285, below the 280-high viewport, so they stay visible whatever the
		// scroll position is.
		if(GUI.Button(new Rect(150, 285, 80, 20 ),"Reset"))
		{
			// Each list is replaced with a new 50-entry list rather than cleared in place, so all
			// 50 slots exist again even if entries were removed; any code still holding the old
			// list keeps the old values.
			stickBlock1RowId = new List<string>(){"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1"};
			stickBlock2RowId = new List<string>(){"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1"};
			stickBlock1ColId = new List<string>(){"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1"};
			stickBlock2ColId = new List<string>(){"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1"};
			// Every one of the 50 links starts as not breakable.
			isStickBreakable = new List<bool>(){false, false, false, false, false, false, false, false, false, false,
				false, false, false, false, false, false, false, false, false, false, false, false, false, false, false,
				false, false, false, false, false, false, false, false, false, false, false, false, false, false, false,
				false, false, false, false, false, false, false, false, false, false};
			// After a reset, the first 26 break counts are "1" and the remaining 24 are "-1".
			stickBreakCount = new List<string>(){"1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1", 
				"1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1",
				"-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1"};
		}			

		// Returns to the block screen: every other screen flag is cleared, and the scroll,
		// container and id-text transforms are moved back to their home positions.
		if(GUI.Button(new Rect(250, 285, 80, 20 ),"Menu"))
		{
			BackToBlockScreen();
		}
	} 

	void MoveCandyWindow(int windowID) 
	{
		// Always true, so the comparison in the Move toggle below is equivalent to testing
		// MovingMode alone.
		bool isMoveMode = true;
		// Reused for every row and column to hold that slot's enable toggle.
		bool isChecked;
		// The row section and the column section are switched on and off independently; each
		// slot's details are drawn only while its section is on.
		swipeRow = GUI.Toggle(new Rect(0, 5, 100, 20), swipeRow, "Move Row");
		if(swipeRow ) 
		{ 
			// The row list shares scrollPosition with StickWindow, so both windows open at the
			// same scroll offset. Nine slots spaced 25 apart reach y=220, which fits inside the
			// 300-high content.
			scrollPosition = GUI.BeginScrollView(new Rect(0, 30, 240, 160), scrollPosition, new Rect(0, 0, 260, 300));       
			// Slot i sits at y=25*i. Its toggle value is written back immediately, and when it is
			// on, that same pass also draws the direction and interval controls for the slot.
			isChecked = GUI.Toggle(new Rect( 0, 0, 95, 20), swipeRowId[0], "0");
			swipeRowId[0] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 0, 100, 20), "Direction:");
				// The two toggles act as radio buttons. Each shows as on when the stored string
				// matches, and clicking one that is off assigns its code. Clicking the one already
				// on returns false, so nothing is assigned and one direction always stays
				// selected.
				if(GUI.Toggle (new Rect (90, 0, 30, 20), swipeRowDirection[0] == "0", "R"))
				{
					// "0" is stored for R and "1" for L.
					swipeRowDirection[0] = "0";
				}
				if(GUI.Toggle (new Rect (120, 0, 30, 20), swipeRowDirection[0] == "1", "L"))
				{
					swipeRowDirection[0] = "1";
				}
				GUI.Label(new Rect( 160, 0, 100, 20), "Interval:");
				// Stored as free text of at most 3 characters. Nothing here checks that it is
				// numeric.
				swipeRowInterval[0] = GUI.TextField(new Rect( 210, 0, 30, 20), swipeRowInterval[0], 3);
			}

			// The same row pattern repeats for slots 1 through 8, with only the index and the y
			// offset changing.
			isChecked = GUI.Toggle(new Rect( 0, 25, 95, 20), swipeRowId[1], "1");
			swipeRowId[1] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 25, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 25, 30, 20), swipeRowDirection[1] == "0", "R"))
				{
					swipeRowDirection[1] = "0";
				}
				if(GUI.Toggle (new Rect (120, 25, 30, 20), swipeRowDirection[1] == "1", "L"))
				{
					swipeRowDirection[1] = "1";
				}
				GUI.Label(new Rect( 160, 25, 100, 20), "Interval:");
				swipeRowInterval[1] = GUI.TextField(new Rect( 210, 25, 30, 20), swipeRowInterval[1], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 50, 95, 20), swipeRowId[2], "2");
			swipeRowId[2] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 50, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 50, 30, 20), swipeRowDirection[2] == "0", "R"))
				{
					swipeRowDirection[2] = "0";
				}
				if(GUI.Toggle (new Rect (120, 50, 30, 20), swipeRowDirection[2] == "1", "L"))
				{
					swipeRowDirection[2] = "1";
				}
				GUI.Label(new Rect( 160, 50, 100, 20), "Interval:");
				swipeRowInterval[2] = GUI.TextField(new Rect( 210, 50, 30, 20), swipeRowInterval[2], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 75, 95, 20), swipeRowId[3], "3");
			swipeRowId[3] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 75, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 75, 30, 20), swipeRowDirection[3] == "0", "R"))
				{
					swipeRowDirection[3] = "0";
				}
				if(GUI.Toggle (new Rect (120, 75, 30, 20), swipeRowDirection[3] == "1", "L"))
				{
					swipeRowDirection[3] = "1";
				}
				GUI.Label(new Rect( 160, 75, 100, 20), "Interval:");
				swipeRowInterval[3] = GUI.TextField(new Rect( 210, 75, 30, 20), swipeRowInterval[3], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 100, 95, 20), swipeRowId[4], "4");
			swipeRowId[4] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 100, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 100, 30, 20), swipeRowDirection[4] == "0", "R"))
				{
					swipeRowDirection[4] = "0";
				}
				if(GUI.Toggle (new Rect (120, 100, 30, 20), swipeRowDirection[4] == "1", "L"))
				{
					swipeRowDirection[4] = "1";
				}
				GUI.Label(new Rect( 160, 100, 100, 20), "Interval:");
				swipeRowInterval[4] = GUI.TextField(new Rect( 210, 100, 30, 20), swipeRowInterval[4], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 125, 95, 20), swipeRowId[5], "5");
			swipeRowId[5] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 125, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 125, 30, 20), swipeRowDirection[5] == "0", "R"))
				{
					swipeRowDirection[5] = "0";
				}
				if(GUI.Toggle (new Rect (120, 125, 30, 20), swipeRowDirection[5] == "1", "L"))
				{
					swipeRowDirection[5] = "1";
				}
				GUI.Label(new Rect( 160, 125, 100, 20), "Interval:");
				swipeRowInterval[5] = GUI.TextField(new Rect( 210, 125, 30, 20), swipeRowInterval[5], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 150, 95, 20), swipeRowId[6], "6");
			swipeRowId[6] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 150, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 150, 30, 20), swipeRowDirection[6] == "0", "R"))
				{
					swipeRowDirection[6] = "0";
				}
				if(GUI.Toggle (new Rect (120, 150, 30, 20), swipeRowDirection[6] == "1", "L"))
				{
					swipeRowDirection[6] = "1";
				}
				GUI.Label(new Rect( 160, 150, 100, 20), "Interval:");
				swipeRowInterval[6] = GUI.TextField(new Rect( 210, 150, 30, 20), swipeRowInterval[6], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 175, 95, 20), swipeRowId[7], "7");
			swipeRowId[7] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 175, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 175, 30, 20), swipeRowDirection[7] == "0", "R"))
				{
					swipeRowDirection[7] = "0";
				}
				if(GUI.Toggle (new Rect (120, 175, 30, 20), swipeRowDirection[7] == "1", "L"))
				{
					swipeRowDirection[7] = "1";
				}
				GUI.Label(new Rect( 160, 175, 100, 20), "Interval:");
				swipeRowInterval[7] = GUI.TextField(new Rect( 210, 175, 30, 20), swipeRowInterval[7], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 200, 95, 20), swipeRowId[8], "8");
			swipeRowId[8] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 200, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 200, 30, 20), swipeRowDirection[8] == "0", "R"))
				{
					swipeRowDirection[8] = "0";
				}
				if(GUI.Toggle (new Rect (120, 200, 30, 20), swipeRowDirection[8] == "1", "L"))
				{
					swipeRowDirection[8] = "1";
				}
				GUI.Label(new Rect( 160, 200, 100, 20), "Interval:");
				swipeRowInterval[8] = GUI.TextField(new Rect( 210, 200, 30, 20), swipeRowInterval[8], 3);
			}

			GUI.EndScrollView();
		}

		// Columns mirror rows, offset 240 to the right, and store "0" for U and "1" for D.
		swipeCol = GUI.Toggle(new Rect(240, 5, 100, 20), swipeCol, "Move Column");
		if(swipeCol ) 
		{
			// A separate scrollPosition2 lets the column list scroll independently of the row
			// list.
			scrollPosition2 = GUI.BeginScrollView(new Rect(240, 30, 240, 160), scrollPosition2, new Rect(0, 0, 260, 300));       
			isChecked = GUI.Toggle(new Rect( 0, 0, 95, 20), swipeColId[0], "0");
			swipeColId[0] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 0, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 0, 30, 20), swipeColDirection[0] == "0", "U"))
				{
					swipeColDirection[0] = "0";
				}
				if(GUI.Toggle (new Rect (120, 0, 30, 20), swipeColDirection[0] == "1", "D"))
				{
					swipeColDirection[0] = "1";
				}
				GUI.Label(new Rect( 160, 0, 100, 20), "Interval:");
				swipeColInterval[0] = GUI.TextField(new Rect( 210, 0, 30, 20), swipeColInterval[0], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 25, 95, 20), swipeColId[1], "1");
			swipeColId[1] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 25, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 25, 30, 20), swipeColDirection[1] == "0", "U"))
				{
					swipeColDirection[1] = "0";
				}
				if(GUI.Toggle (new Rect (120, 25, 30, 20), swipeColDirection[1] == "1", "D"))
				{
					swipeColDirection[1] = "1";
				}
				GUI.Label(new Rect( 160, 25, 100, 20), "Interval:");
				swipeColInterval[1] = GUI.TextField(new Rect( 210, 25, 30, 20), swipeColInterval[1], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 50, 95, 20), swipeColId[2], "2");
			swipeColId[2] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 50, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 50, 30, 20), swipeColDirection[2] == "0", "U"))
				{
					swipeColDirection[2] = "0";
				}
				if(GUI.Toggle (new Rect (120, 50, 30, 20), swipeColDirection[2] == "1", "D"))
				{
					swipeColDirection[2] = "1";
				}
				GUI.Label(new Rect( 160, 50, 100, 20), "Interval:");
				swipeColInterval[2] = GUI.TextField(new Rect( 210, 50, 30, 20), swipeColInterval[2], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 75, 95, 20), swipeColId[3], "3");
			swipeColId[3] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 75, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 75, 30, 20), swipeColDirection[3] == "0", "U"))
				{
					swipeColDirection[3] = "0";
				}
				if(GUI.Toggle (new Rect (120, 75, 30, 20), swipeColDirection[3] == "1", "D"))
				{
					swipeColDirection[3] = "1";
				}
				GUI.Label(new Rect( 160, 75, 100, 20), "Interval:");
				swipeColInterval[3] = GUI.TextField(new Rect( 210, 75, 30, 20), swipeColInterval[3], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 100, 95, 20), swipeColId[4], "4");
			swipeColId[4] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 100, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 100, 30, 20), swipeColDirection[4] == "0", "U"))
				{
					swipeColDirection[4] = "0";
				}
				if(GUI.Toggle (new Rect (120, 100, 30, 20), swipeColDirection[4] == "1", "D"))
				{
					swipeColDirection[4] = "1";
				}
				GUI.Label(new Rect( 160, 100, 100, 20), "Interval:");
				swipeColInterval[4] = GUI.TextField(new Rect( 210, 100, 30, 20), swipeColInterval[4], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 125, 95, 20), swipeColId[5], "5");
			swipeColId[5] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 125, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 125, 30, 20), swipeColDirection[5] == "0", "U"))
				{
					swipeColDirection[5] = "0";
				}
				if(GUI.Toggle (new Rect (120, 125, 30, 20), swipeColDirection[5] == "1", "D"))
				{
					swipeColDirection[5] = "1";
				}
				GUI.Label(new Rect( 160, 125, 100, 20), "Interval:");
				swipeColInterval[5] = GUI.TextField(new Rect( 210, 125, 30, 20), swipeColInterval[5], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 150, 95, 20), swipeColId[6], "6");
			swipeColId[6] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 150, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 150, 30, 20), swipeColDirection[6] == "0", "U"))
				{
					swipeColDirection[6] = "0";
				}
				if(GUI.Toggle (new Rect (120, 150, 30, 20), swipeColDirection[6] == "1", "D"))
				{
					swipeColDirection[6] = "1";
				}
				GUI.Label(new Rect( 160, 150, 100, 20), "Interval:");
				swipeColInterval[6] = GUI.TextField(new Rect( 210, 150, 30, 20), swipeColInterval[6], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 175, 95, 20), swipeColId[7], "7");
			swipeColId[7] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 175, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 175, 30, 20), swipeColDirection[7] == "0", "U"))
				{
					swipeColDirection[7] = "0";
				}
				if(GUI.Toggle (new Rect (120, 175, 30, 20), swipeColDirection[7] == "1", "D"))
				{
					swipeColDirection[7] = "1";
				}
				GUI.Label(new Rect( 160, 175, 100, 20), "Interval:");
				swipeColInterval[7] = GUI.TextField(new Rect( 210, 175, 30, 20), swipeColInterval[7], 3);
			}

			isChecked = GUI.Toggle(new Rect( 0, 200, 95, 20), swipeColId[8], "8");
			swipeColId[8] = isChecked;
			if(isChecked)
			{
				GUI.Label(new Rect( 30, 200, 100, 20), "Direction:");
				if(GUI.Toggle (new Rect (90, 200, 30, 20), swipeColDirection[8] == "0", "U"))
				{
					swipeColDirection[8] = "0";
				}
				if(GUI.Toggle (new Rect (120, 200, 30, 20), swipeColDirection[8] == "1", "D"))
				{
					swipeColDirection[8] = "1";
				}
				GUI.Label(new Rect( 160, 200, 100, 20), "Interval:");
				swipeColInterval[8] = GUI.TextField(new Rect( 210, 200, 30, 20), swipeColInterval[8], 3);
			}

			GUI.EndScrollView();
		}

		// The mode selector is drawn at y=200, just below both 160-high scroll viewports that
		// start at y=30. It appears only while at least one section is on, and it is one setting
		// shared by rows and columns.
		if (swipeRow || swipeCol) 
		{
			GUI.Label (new Rect (5, 200, 100, 20), "Mode: ");
			// Works the same way as the direction pair: Move stores true and Time stores false,
			// and clicking the choice already selected changes nothing.
			if(GUI.Toggle (new Rect (60, 200, 60, 20), MovingMode == isMoveMode, "Move"))
			{
				MovingMode = true;
			}
			if(GUI.Toggle (new Rect (120, 200, 60, 20), !MovingMode, "Time"))
			{
				MovingMode = false;
			}
		}

		// Rebuilds all six lists with exactly nine entries, one for each of indices 0 to 8 that
		// the controls above index into. Both sections are switched off, and the mode goes back to
		// Move.
		if(GUI.Button(new Rect(150, 285, 80, 20 ),"Reset"))
		{
			swipeRowId = new List<bool>(){false, false, false, false, false, false, false, false, false};
			swipeRowDirection = new List<string>(){"0", "0", "0", "0", "0", "0", "0", "0", "0"};
			swipeRowInterval = new List<string>(){"0", "0", "0", "0", "0", "0", "0", "0", "0"};		

			swipeColId = new List<bool>(){false, false, false, false, false, false, false, false, false};
			swipeColDirection = new List<string>(){"0", "0", "0", "0", "0", "0", "0", "0", "0"};
			swipeColInterval = new List<string>(){"0", "0", "0", "0", "0", "0", "0", "0", "0"};

			swipeRow = false;
			swipeCol = false;
			MovingMode = true;
		}

		// Same return to the block screen as the Menu button in StickWindow, with identical flags,
		// transforms and field values.
		if(GUI.Button(new Rect(250, 285, 80, 20 ),"Menu"))
		{
			BackToBlockScreen();
		}
	} 

	/// <summary>
	/// Save writes the level first and only then closes the prompt by clearing saveDialog. Cancel
	/// closes it without saving, so the prompt closes either way.
	/// </summary>
	void AskForContinue(int windowID) 
	{
		if(GUI.Button(new Rect(20, 65, 110, 50),"Save")) 
		{
			SaveThisLevel();
			saveDialog = false;
		}

		if(GUI.Button(new Rect(230, 65, 60, 50),"Cancel")) 
		{
			saveDialog = false;
		}
	}

	/// <summary>
	/// Shown instead of the editor until a matching unlock code is entered. Continue is the only
	/// path that sets isCreatorUpdated.
	/// </summary>
	void UpdateCreator(int windowID) 
	{    
		GUI.Label (new Rect (10, 40, 300, 20), "Still want to use editor? Enter unlock code to use it!");
		// The entered text is masked with '*', capped at 10 characters, and kept in a field so it
		// survives between passes.
		EntertedunlockCode = GUI.PasswordField(new Rect (60,65, 100, 22), EntertedunlockCode, '*', 10);
		// The Remember Me toggle is drawn only while the entered text matches the code. If the
		// text stops matching, the toggle is hidden but doSavePassword keeps its last value.
		if (EntertedunlockCode == UnlockCode) {
			doSavePassword = GUI.Toggle (new Rect (170, 65, 120, 30), doSavePassword, " Remember Me!");
		}

		// Saves the level, closes the dialog and loads the scene at build index 0, whatever code
		// was typed.
		if(GUI.Button(new Rect(55, 100, 100, 20),"Ok, Thanks."))
		{
			SaveThisLevel();
			saveDialog = false;
			Application.LoadLevel(0);
		}
		if(GUI.Button(new Rect(170, 100, 100, 20),"Continue"))
		{
			// With a non-matching code this button does nothing. The match is checked again here
			// because the typed text can change between passes.
			if( EntertedunlockCode == UnlockCode){
				// The flag is set before LoadLevel runs, so LoadLevel already sees the editor as
				// unlocked.
				isCreatorUpdated = true;
				LoadLevel();
				// A ticked box stores the entered code under the "Password" key. Otherwise the key
				// is deleted, so a code remembered earlier is forgotten when the user continues
				// without ticking the box.
				if (doSavePassword) {
					PlayerPrefs.SetString ("Password", EntertedunlockCode);
				} else {
					PlayerPrefs.DeleteKey ("Password");
				}
			}				
		}
	}

}
