/*
 * Draws the boss-fight settings panel of the level editor with Unity's immediate-mode GUI and
 * writes every edit straight back into fields of the partial GameEditor class. bossWindow rebuilds
 * the whole panel on each GUI event, so those fields hold all state between frames, and each
 * control reads its old value and returns the new one. A master toggle gates everything except the
 * Back button. Under it, a scroll view lists 36 surprise pieces, each with a probability field,
 * and lock pieces also get a count field. Beside the scroll view are the attack interval, boss
 * health and colour check boxes, all kept as text or booleans for other code to read.
 */
using UnityEngine;

public partial class GameEditor : MonoBehaviour
{
/// <summary>
/// Window callback that runs once per GUI event while the boss window is shown; windowID is not
/// read, and every Rect below is relative to the window's top-left corner except inside the scroll
/// view.
/// </summary>
private void bossWindow (int windowID)

	{
		// The assignment inside the condition both stores the toggle's new state in bossUsed and
		// branches on it, so unticking "Boss Mode" hides every boss control on that same frame
		// while their field values stay as they were.
		if (bossUsed = GUI.Toggle (new Rect (5f,2f,100f,20f), bossUsed, "Boss Mode"))
		{
			// Viewport of 240 by 230 pixels over a 400 by 950 content area, so both scroll bars
			// appear; the last row ends at y 895, inside 950, and the lock Count fields at x 250
			// sit past the 240-pixel viewport width, so they are only reached by scrolling right.
			// scrollPosition2 must persist between calls or the view would jump back to the top.
			scrollPosition2 = GUI.BeginScrollView (new Rect (5f,30f, 240f, 230f), scrollPosition2, new Rect (0, 0, 400, 950));
			// Icons run in a column at x 110, one per 25-pixel row, matching the toggle rows below
			// by y; they are drawn first so the later toggles, whose 120-pixel width reaches x
			// 120, paint over them, and Resources.Load runs for each icon on every call.
			GUI.DrawTexture (new Rect (110f,25f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_2",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,50f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_2",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,75f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_2",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,100f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_4",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,125f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_4",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,150f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_4",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,175f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_2",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,200f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_2",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,225f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_2",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,250f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_4",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,275f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_4",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,300f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_4",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,325f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_5",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,350f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_5",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,375f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Health_5",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,400f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/DoubleJelly_Candy",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,425f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Jelly_Candy",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,450f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/StrongJelly",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,475f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Jelly",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,500f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Licorice",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,525f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/SpecialRock",typeof(Texture2D)));
			// Icons jump from y 525 to 575, so the rows at y 0 ("Space") and y 550 ("Normal Lock")
			// have no icon beside them.
			GUI.DrawTexture (new Rect (110f,575f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Candy_1_lock",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,600f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Candy_2_lock",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,625f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Candy_3_lock",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,650f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Candy_4_lock",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,675f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Candy_5_lock",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,700f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Candy_6_lock",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,725f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/Candy_7_lock",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,750f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/oneLayer",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,775f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/twoLayer",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,800f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/threeLayer",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,825f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/fourLayer",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,850f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/fiveLayer",typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110f,875f, 20f, 20f), (Texture2D)Resources.Load ("ImagesForCreator/sixLayer",typeof(Texture2D)));
			// Each surprise row follows one pattern: bossSurprise[i] is the toggle at y = 25 * i,
			// and only when it is ticked are its "Prob" label and text field drawn. For example, i
			// = 22 gives y = 550, the "Normal Lock" row.
			if (bossSurprise [0] = GUI.Toggle (new Rect (0,0f, 120f, 20f), bossSurprise [0], "Space"))
			{
				GUI.Label (new Rect (130f,0f, 30f, 20f), "Prob");
				// The probability is kept as text exactly as typed, cut to at most three
				// characters by TextField's maxLength. Nothing here parses or range-checks it, and
				// hiding the row by unticking does not clear it.
				bossSurpriseProb [0] = GUI.TextField (new Rect (165,0f, 25f, 20f), bossSurpriseProb [0], 3);
			}
			if (bossSurprise [1] = GUI.Toggle (new Rect (0,25f, 120f, 20f), bossSurprise [1], "2s-2j-c"))
			{
				GUI.Label (new Rect (130f,25f, 30f, 20f), "Prob");
				bossSurpriseProb [1] = GUI.TextField (new Rect (165,25f, 25f, 20f), bossSurpriseProb [1], 3);
			}
			if (bossSurprise [2] = GUI.Toggle (new Rect (0,50f, 120f, 20f), bossSurprise [2], "2s-1j-c"))
			{
				GUI.Label (new Rect (130f,50f, 30f, 20f), "Prob");
				bossSurpriseProb [2] = GUI.TextField (new Rect (165,50f, 25f, 20f), bossSurpriseProb [2], 3);
			}
			if (bossSurprise [3] = GUI.Toggle (new Rect (0,75f, 120f, 20f), bossSurprise [3], "2s-0j-c"))
			{
				GUI.Label (new Rect (130f,75f, 30f, 20f), "Prob");
				bossSurpriseProb [3] = GUI.TextField (new Rect (165,75f, 25f, 20f), bossSurpriseProb [3], 3);
			}
			if (bossSurprise [4] = GUI.Toggle (new Rect (0,100f, 120f, 20f), bossSurprise [4], "1s-2j-c"))
			{
				GUI.Label (new Rect (130f,100f, 30f, 20f), "Prob");
				bossSurpriseProb [4] = GUI.TextField (new Rect (165,100f, 25f, 20f), bossSurpriseProb [4], 3);
			}
			if (bossSurprise [5] = GUI.Toggle (new Rect (0,125f, 120f, 20f), bossSurprise [5], "1s-1j-c"))
			{
				GUI.Label (new Rect (130f,125f, 30f, 20f), "Prob");
				bossSurpriseProb [5] = GUI.TextField (new Rect (165,125f, 25f, 20f), bossSurpriseProb [5], 3);
			}
			if (bossSurprise [6] = GUI.Toggle (new Rect (0,150f, 120f, 20f), bossSurprise [6], "1s-0j-c"))
			{
				GUI.Label (new Rect (130f,150f, 30f, 20f), "Prob");
				bossSurpriseProb [6] = GUI.TextField (new Rect (165,150f, 25f, 20f), bossSurpriseProb [6], 3);
			}
			if (bossSurprise [7] = GUI.Toggle (new Rect (0,175f, 120f, 20f), bossSurprise [7], "2s-2j-e"))
			{
				GUI.Label (new Rect (130f,175f, 30f, 20f), "Prob");
				bossSurpriseProb [7] = GUI.TextField (new Rect (165,175f, 25f, 20f), bossSurpriseProb [7], 3);
			}
			if (bossSurprise [8] = GUI.Toggle (new Rect (0,200f, 120f, 20f), bossSurprise [8], "2s-1j-e"))
			{
				GUI.Label (new Rect (130f,200f, 30f, 20f), "Prob");
				bossSurpriseProb [8] = GUI.TextField (new Rect (165,200f, 25f, 20f), bossSurpriseProb [8], 3);
			}
			if (bossSurprise [9] = GUI.Toggle (new Rect (0,225f, 120f, 20f), bossSurprise [9], "2s-0j-e"))
			{
				GUI.Label (new Rect (130f,225f, 30f, 20f), "Prob");
				bossSurpriseProb [9] = GUI.TextField (new Rect (165,225f, 25f, 20f), bossSurpriseProb [9], 3);
			}
			if (bossSurprise [10] = GUI.Toggle (new Rect (0,250f, 120f, 20f), bossSurprise [10], "1s-2j-e"))
			{
				GUI.Label (new Rect (130f,250f, 30f, 20f), "Prob");
				bossSurpriseProb [10] = GUI.TextField (new Rect (165,250f, 25f, 20f), bossSurpriseProb [10], 3);
			}
			if (bossSurprise [11] = GUI.Toggle (new Rect (0,275f, 120f, 20f), bossSurprise [11], "1s-1j-e"))
			{
				GUI.Label (new Rect (130f,275f, 30f, 20f), "Prob");
				bossSurpriseProb [11] = GUI.TextField (new Rect (165,275f, 25f, 20f), bossSurpriseProb [11], 3);
			}
			if (bossSurprise [12] = GUI.Toggle (new Rect (0,300f, 120f, 20f), bossSurprise [12], "1s-0j-e"))
			{
				GUI.Label (new Rect (130f,300f, 30f, 20f), "Prob");
				bossSurpriseProb [12] = GUI.TextField (new Rect (165,300f, 25f, 20f), bossSurpriseProb [12], 3);
			}
			if (bossSurprise [13] = GUI.Toggle (new Rect (0,325f, 120f, 20f), bossSurprise [13], "W-2j"))
			{
				GUI.Label (new Rect (130f,325f, 30f, 20f), "Prob");
				bossSurpriseProb [13] = GUI.TextField (new Rect (165,325f, 25f, 20f), bossSurpriseProb [13], 3);
			}
			if (bossSurprise [14] = GUI.Toggle (new Rect (0,350f, 120f, 20f), bossSurprise [14], "W-1j"))
			{
				GUI.Label (new Rect (130f,350f, 30f, 20f), "Prob");
				bossSurpriseProb [14] = GUI.TextField (new Rect (165,350f, 25f, 20f), bossSurpriseProb [14], 3);
			}
			if (bossSurprise [15] = GUI.Toggle (new Rect (0,375f, 120f, 20f), bossSurprise [15], "W-0j"))
			{
				GUI.Label (new Rect (130f,375f, 30f, 20f), "Prob");
				bossSurpriseProb [15] = GUI.TextField (new Rect (165,375f, 25f, 20f), bossSurpriseProb [15], 3);
			}
			if (bossSurprise [16] = GUI.Toggle (new Rect (0,400f, 120f, 20f), bossSurprise [16], "2j-c"))
			{
				GUI.Label (new Rect (130f,400f, 30f, 20f), "Prob");
				bossSurpriseProb [16] = GUI.TextField (new Rect (165,400f, 25f, 20f), bossSurpriseProb [16], 3);
			}
			if (bossSurprise [17] = GUI.Toggle (new Rect (0,425f, 120f, 20f), bossSurprise [17], "1j-c"))
			{
				GUI.Label (new Rect (130f,425f, 30f, 20f), "Prob");
				bossSurpriseProb [17] = GUI.TextField (new Rect (165,425f, 25f, 20f), bossSurpriseProb [17], 3);
			}
			if (bossSurprise [18] = GUI.Toggle (new Rect (0,450f, 120f, 20f), bossSurprise [18], "2j-e"))
			{
				GUI.Label (new Rect (130f,450f, 30f, 20f), "Prob");
				bossSurpriseProb [18] = GUI.TextField (new Rect (165,450f, 25f, 20f), bossSurpriseProb [18], 3);
			}
			if (bossSurprise [19] = GUI.Toggle (new Rect (0,475f, 120f, 20f), bossSurprise [19], "1j-e"))
			{
				GUI.Label (new Rect (130f,475f, 30f, 20f), "Prob");
				bossSurpriseProb [19] = GUI.TextField (new Rect (165,475f, 25f, 20f), bossSurpriseProb [19], 3);
			}
			if (bossSurprise [20] = GUI.Toggle (new Rect (0,500f, 120f, 20f), bossSurprise [20], "Shell"))
			{
				GUI.Label (new Rect (130f,500f, 30f, 20f), "Prob");
				bossSurpriseProb [20] = GUI.TextField (new Rect (165,500f, 25f, 20f), bossSurpriseProb [20], 3);
			}
			if (bossSurprise [21] = GUI.Toggle (new Rect (0,525f, 120f, 20f), bossSurprise [21], "Frog"))
			{
				GUI.Label (new Rect (130f,525f, 30f, 20f), "Prob");
				bossSurpriseProb [21] = GUI.TextField (new Rect (165,525f, 25f, 20f), bossSurpriseProb [21], 3);
			}
			// Rows 22 to 29 are lock pieces and add a second field for how many locks to place.
			// Each colour has its own string field rather than an array slot, so adding a lock
			// colour means a new field as well as a new index.
			if (bossSurprise [22] = GUI.Toggle (new Rect (0,550f, 120f, 20f), bossSurprise [22], "Normal Lock"))
			{
				GUI.Label (new Rect (130f,550f, 30f, 20f), "Prob");
				bossSurpriseProb [22] = GUI.TextField (new Rect (165,550f, 25f, 20f), bossSurpriseProb [22], 3);
				GUI.Label (new Rect (205f,550f, 40f, 20f), "Count");
				// Same three-character limit as the probability fields; the Count label and field
				// sit at x 205 and 250, to the right of the Prob field at x 165.
				normalLockCountFromBoss = GUI.TextField (new Rect (250,550f, 25f, 20f), normalLockCountFromBoss, 3);
			}
			if (bossSurprise [23] = GUI.Toggle (new Rect (0,575f, 120f, 20f), bossSurprise [23], "Blue Lock"))
			{
				GUI.Label (new Rect (130f,575f, 30f, 20f), "Prob");
				bossSurpriseProb [23] = GUI.TextField (new Rect (165,575f, 25f, 20f), bossSurpriseProb [23], 3);
				GUI.Label (new Rect (205f,575f, 40f, 20f), "Count");
				blueLockCountFromBoss = GUI.TextField (new Rect (250,575f, 25f, 20f), blueLockCountFromBoss, 3);
			}
			if (bossSurprise [24] = GUI.Toggle (new Rect (0,600f, 120f, 20f), bossSurprise [24], "Orange Lock"))
			{
				GUI.Label (new Rect (130f,600f, 30f, 20f), "Prob");
				bossSurpriseProb [24] = GUI.TextField (new Rect (165,600f, 25f, 20f), bossSurpriseProb [24], 3);
				GUI.Label (new Rect (205f,600f, 40f, 20f), "Count");
				orangeLockCountFromBoss = GUI.TextField (new Rect (250,600f, 25f, 20f), orangeLockCountFromBoss, 3);
			}
			if (bossSurprise [25] = GUI.Toggle (new Rect (0,625f, 120f, 20f), bossSurprise [25], "Purple Lock"))
			{
				GUI.Label (new Rect (130f,625f, 30f, 20f), "Prob");
				bossSurpriseProb [25] = GUI.TextField (new Rect (165,625f, 25f, 20f), bossSurpriseProb [25], 3);
				GUI.Label (new Rect (205f,625f, 40f, 20f), "Count");
				purpleLockCountFromBoss = GUI.TextField (new Rect (250,625f, 25f, 20f), purpleLockCountFromBoss, 3);
			}
			if (bossSurprise [26] = GUI.Toggle (new Rect (0,650f, 120f, 20f), bossSurprise [26], "Yellow Lock"))
			{
				GUI.Label (new Rect (130f,650f, 30f, 20f), "Prob");
				bossSurpriseProb [26] = GUI.TextField (new Rect (165,650f, 25f, 20f), bossSurpriseProb [26], 3);
				GUI.Label (new Rect (205f,650f, 40f, 20f), "Count");
				yellowLockCountFromBoss = GUI.TextField (new Rect (250,650f, 25f, 20f), yellowLockCountFromBoss, 3);
			}
			if (bossSurprise [27] = GUI.Toggle (new Rect (0,675f, 120f, 20f), bossSurprise [27], "Green Lock"))
			{
				GUI.Label (new Rect (130f,675f, 30f, 20f), "Prob");
				bossSurpriseProb [27] = GUI.TextField (new Rect (165,675f, 25f, 20f), bossSurpriseProb [27], 3);
				GUI.Label (new Rect (205f,675f, 40f, 20f), "Count");
				greenLockCountFromBoss = GUI.TextField (new Rect (250,675f, 25f, 20f), greenLockCountFromBoss, 3);
			}
			if (bossSurprise [28] = GUI.Toggle (new Rect (0,700f, 120f, 20f), bossSurprise [28], "Red Lock"))
			{
				GUI.Label (new Rect (130f,700f, 30f, 20f), "Prob");
				bossSurpriseProb [28] = GUI.TextField (new Rect (165,700f, 25f, 20f), bossSurpriseProb [28], 3);
				GUI.Label (new Rect (205f,700f, 40f, 20f), "Count");
				redLockCountFromBoss = GUI.TextField (new Rect (250,700f, 25f, 20f), redLockCountFromBoss, 3);
			}
			if (bossSurprise [29] = GUI.Toggle (new Rect (0,725f, 120f, 20f), bossSurprise [29], "Pink Lock"))
			{
				GUI.Label (new Rect (130f,725f, 30f, 20f), "Prob");
				bossSurpriseProb [29] = GUI.TextField (new Rect (165,725f, 25f, 20f), bossSurpriseProb [29], 3);
				GUI.Label (new Rect (205f,725f, 40f, 20f), "Count");
				pinkLockCountFromBoss = GUI.TextField (new Rect (250,725f, 25f, 20f), pinkLockCountFromBoss, 3);
			}
			// Rows 30 to 35 end the list at y 750 to 875 and use the same toggle-plus-probability
			// pattern with no count field; a new row would need y 900 and still fit, because the
			// content height is 950.
			if (bossSurprise [30] = GUI.Toggle (new Rect (0,750f, 120f, 20f), bossSurprise [30], "oneLayer"))
			{
				GUI.Label (new Rect (130f,750f, 30f, 20f), "Prob");
				bossSurpriseProb [30] = GUI.TextField (new Rect (165,750f, 25f, 20f), bossSurpriseProb [30], 3);
			}
			if (bossSurprise [31] = GUI.Toggle (new Rect (0,775f, 120f, 20f), bossSurprise [31], "twoLayer"))
			{
				GUI.Label (new Rect (130f,775f, 30f, 20f), "Prob");
				bossSurpriseProb [31] = GUI.TextField (new Rect (165,775f, 25f, 20f), bossSurpriseProb [31], 3);
			}
			if (bossSurprise [32] = GUI.Toggle (new Rect (0,800f, 120f, 20f), bossSurprise [32], "threeLayer"))
			{
				GUI.Label (new Rect (130f,800f, 30f, 20f), "Prob");
				bossSurpriseProb [32] = GUI.TextField (new Rect (165,800f, 25f, 20f), bossSurpriseProb [32], 3);
			}
			if (bossSurprise [33] = GUI.Toggle (new Rect (0,825f, 120f, 20f), bossSurprise [33], "fourLayer"))
			{
				GUI.Label (new Rect (130f,825f, 30f, 20f), "Prob");
				bossSurpriseProb [33] = GUI.TextField (new Rect (165,825f, 25f, 20f), bossSurpriseProb [33], 3);
			}
			if (bossSurprise [34] = GUI.Toggle (new Rect (0,850f, 120f, 20f), bossSurprise [34], "fiveLayer"))
			{
				GUI.Label (new Rect (130f,850f, 30f, 20f), "Prob");
				bossSurpriseProb [34] = GUI.TextField (new Rect (165,850f, 25f, 20f), bossSurpriseProb [34], 3);
			}
			if (bossSurprise [35] = GUI.Toggle (new Rect (0,875f, 120f, 20f), bossSurprise [35], "sixLayer"))
			{
				GUI.Label (new Rect (130f,875f, 30f, 20f), "Prob");
				bossSurpriseProb [35] = GUI.TextField (new Rect (165,875f, 25f, 20f), bossSurpriseProb [35], 3);
			}
			// Closes the scroll view; from here coordinates are window-relative again, and every
			// control above must be drawn before this call so that it is clipped and scrolled.
			GUI.EndScrollView ();
			// y 300 places this row below the scroll view, which ends at 30 + 230 = 260. It is
			// drawn only in boss mode, because it is still inside the bossUsed branch.
			GUI.Label (new Rect (2f,300f, 100f, 20f), "Attack Interval");
			// maxLength 2 limits the interval text to two characters, so at most "99". It is
			// stored unparsed like the probabilities.
			bossAttackInterval = GUI.TextField (new Rect (90,300f, 30f, 20f), bossAttackInterval, 2);
			GUI.Label (new Rect (132f,300f, 100f, 20f), "Boss Health");
			// Health allows up to ten characters of text. The field spans x 220 to 320, so it
			// overlaps the Back button's column only if widened past x 340.
			bossHealth = GUI.TextField (new Rect (220,300f, 100f, 20f), bossHealth, 10);
			// The colour list sits at x 280, to the right of the scroll view's right edge at 5 +
			// 240 = 245, so it never scrolls.
			GUI.Label (new Rect (280f,5f, 150f, 20f), "Colors To Hit Boss");
			// ColorForBossHit is filled from index 1 to 7, and index 0 is never touched here. The
			// empty bodies mean only the assignment in each condition matters: it stores whether
			// that colour's candies damage the boss.
			if (ColorForBossHit [1] = GUI.Toggle (new Rect (280f,30f, 80f, 20f), ColorForBossHit [1], "Blue"))
			{
			}
			if (ColorForBossHit [2] = GUI.Toggle (new Rect (280f,55f, 80f, 20f), ColorForBossHit [2], "Orange"))
			{
			}
			// The label text "Perple" is shown to the user as written; index 3 is the purple slot
			// by position between orange and yellow.
			if (ColorForBossHit [3] = GUI.Toggle (new Rect (280f,80f, 80f, 20f), ColorForBossHit [3], "Perple"))
			{
			}
			if (ColorForBossHit [4] = GUI.Toggle (new Rect (280f,105f, 80f, 20f), ColorForBossHit [4], "Yellow"))
			{
			}
			if (ColorForBossHit [5] = GUI.Toggle (new Rect (280f,130f, 80f, 20f), ColorForBossHit [5], "Green"))
			{
			}
			if (ColorForBossHit [6] = GUI.Toggle (new Rect (280f,155f, 80f, 20f), ColorForBossHit [6], "Red"))
			{
			}
			if (ColorForBossHit [7] = GUI.Toggle (new Rect (280f,180f, 80f, 20f), ColorForBossHit [7], "Pink"))
			{
			}
		}
		// Drawn outside the bossUsed branch, so Back is always available even when boss mode is
		// off. GUI.Button returns true only on the event where the click completes.
		if (GUI.Button (new Rect (340.0f, 285.0f, 80.0f, 20.0f), "Back")) {
			// Switches the editor back to the objective screen by setting its flag and clearing
			// the other screen flags, including bossScreen. No boss setting is reset, so returning
			// to this window shows the same values.
			objectiveScreen = true;
			princessScreen = false;
			ringggScreen = false;
			bossScreen = false;
		}

	}
}
