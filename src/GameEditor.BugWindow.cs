/*
 * Draws one window of a level editor in which the designer chooses which good surprises, spiders
 * and bad blockers a level may spawn, and how often. It uses immediate-mode GUI: every time the
 * window is drawn, each control is drawn again and returns its current value, and that value is
 * stored straight back into a field. Those fields (the toggle arrays, the probability and count
 * string arrays, and the move-interval strings) are the only state, and other editor code reads
 * them. Three sections can be opened or closed, each with its own scroll view. A Menu button at
 * the bottom switches the editor back to the block screen and resets the shared scroll containers
 * and selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml.XPath;
using System.Security.Cryptography;

public partial class GameEditor : MonoBehaviour {  
	//-----------------------------------Bugs and Spiders------------------------------

	void BugWindow(int windowID){
		// Scratch value that is reused for every control. Each toggle's return value goes in here,
		// and the following if tests it, so a row's Prob and Count fields appear in the same pass
		// in which the designer ticks its box. No extra frame passes between the tick and the
		// fields.
		bool abool;
		//BalloonBug

		PosBugProb = abool = GUI.Toggle (new Rect (0, 2,170, 20),PosBugProb, "Positive Bug Probablity");
		// The section header toggle was just written to both PosBugProb and abool. While it is
		// off, the whole scroll view below is skipped, and none of its entries are drawn or
		// changed. The posBugSurprise and posBugSurpriseProb arrays keep their values, so
		// switching the header off and on again brings back every earlier tick and number.
		if(abool){
			// The visible area is 240 by 130 at y 22, just under the header toggle. The virtual
			// content area is 400 by 2300, which leaves room for the last row at y 2225 plus its
			// 20 px height (2245). The view is scrolled through scrollPosition, which is kept
			// between calls so the scroll offset persists. Every BeginScrollView here must reach
			// its matching EndScrollView in the same pass.
			scrollPosition = GUI.BeginScrollView (new Rect (0, 22, 240, 130), scrollPosition, new Rect (0, 0, 400, 2300));

			// The icon column at x 110 sits one row below each group's first entry. Candy_1 at y
			// 25 lines up with the "Blue Balloon" toggle at y 25, Candy_2 at y 50 with "Orange
			// Balloon", and so on. The "Normal" row at the top of each group gets no icon. Each
			// icon is loaded by resource path every time the window is drawn.
			GUI.DrawTexture(new Rect(110, 25, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_1", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 50, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_2", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 75, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_3", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 100, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_4", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 125, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_5", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 150, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_6", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 175, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_7", typeof(Texture2D)));
			// Lines up with the "Rainbow Balloon" row (index 8, y 200), the last entry of the
			// balloon group.
			GUI.DrawTexture(new Rect(110, 200, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/butterfly", typeof(Texture2D)));
			// These sit at y 250 to 400 and line up with the Blue to Pink StripeR rows (indices 10
			// to 16).
			GUI.DrawTexture(new Rect(110, 250, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_1_Stripe_Side", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 275, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_2_Stripe_Side", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 300, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_3_Stripe_Side", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 325, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_4_Stripe_Side", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 350, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_5_Stripe_Side", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 375, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_6_Stripe_Side", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 400, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_7_Stripe_Side", typeof(Texture2D)));
			// Same rects as the Stripe_Side icons just above. IMGUI paints in call order, so these
			// Stripe_Up images are painted on top of them in the StripeR rows.
			GUI.DrawTexture(new Rect(110, 250, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_1_Stripe_Up", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 275, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_2_Stripe_Up", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 300, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_3_Stripe_Up", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 325, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_4_Stripe_Up", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 350, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_5_Stripe_Up", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 375, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_6_Stripe_Up", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 400, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_7_Stripe_Up", typeof(Texture2D)));
			// Lines up with the Blue to Pink Bomb rows (indices 18 to 24, y 450 to 600).
			GUI.DrawTexture(new Rect(110, 450, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_1_Wrapper", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 475, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_2_Wrapper", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 500, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_3_Wrapper", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 525, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_4_Wrapper", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 550, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_5_Wrapper", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 575, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_6_Wrapper", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 600, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_7_Wrapper", typeof(Texture2D)));
			// Lines up with the Blue to Pink Move rows (indices 26 to 32, y 650 to 800), which
			// also carry Count fields.
			GUI.DrawTexture(new Rect(110, 650, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_1_MoveAdd", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 675, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_2_MoveAdd", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 700, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_3_MoveAdd", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 725, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_4_MoveAdd", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 750, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_5_MoveAdd", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 775, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_6_MoveAdd", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 800, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_7_MoveAdd", typeof(Texture2D)));
			// Lines up with the Blue to Pink HonCom rows (indices 34 to 40, y 850 to 1000).
			GUI.DrawTexture(new Rect(110, 850, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_1_Blast", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 875, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_2_Blast", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 900, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_3_Blast", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 925, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_4_Blast", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 950, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_5_Blast", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 975, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_6_Blast", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1000, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_7_Blast", typeof(Texture2D)));
			// Lines up with the Blue to Pink Gift rows (indices 42 to 48, y 1050 to 1200).
			GUI.DrawTexture(new Rect(110, 1050, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_1_Selected", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1075, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_2_Selected", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1100, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_3_Selected", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1125, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_4_Selected", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1150, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_5_Selected", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1175, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_6_Selected", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1200, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_7_Selected", typeof(Texture2D)));
			// Lines up with the Blue to Pink Key rows (indices 50 to 56, y 1250 to 1400).
			GUI.DrawTexture(new Rect(110, 1250, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_1_key", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1275, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_2_key", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1300, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_3_key", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1325, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_4_key", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1350, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_5_key", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1375, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_6_key", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1400, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_7_key", typeof(Texture2D)));
			// Lines up with the Blue to Pink Time rows (indices 58 to 64, y 1450 to 1600).
			GUI.DrawTexture(new Rect(110, 1450, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_1_TimeAdd", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1475, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_2_TimeAdd", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1500, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_3_TimeAdd", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1525, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_4_TimeAdd", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1550, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_5_TimeAdd", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1575, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_6_TimeAdd", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1600, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_7_TimeAdd", typeof(Texture2D)));
			// Drawn at y 1625, the same y as the single "Dragon Ball" row (index 65). That row has
			// no Normal sibling, so no one-row offset applies here.
			GUI.DrawTexture(new Rect(110, 1625, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/dragon-balloon", typeof(Texture2D)));
			// Lines up with the Blue to Pink Cross rows (indices 67 to 73, y 1675 to 1825).
			GUI.DrawTexture(new Rect(110, 1675, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_1_cross", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1700, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_2_cross", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1725, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_3_cross", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1750, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_4_cross", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1775, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_5_cross", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1800, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_6_cross", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1825, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_7_cross", typeof(Texture2D)));
			// Lines up with the Blue to Pink StripeH rows (indices 75 to 81, y 1875 to 2025).
			GUI.DrawTexture(new Rect(110, 1875, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_1_Stripe_Side", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1900, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_2_Stripe_Side", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1925, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_3_Stripe_Side", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1950, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_4_Stripe_Side", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 1975, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_5_Stripe_Side", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 2000, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_6_Stripe_Side", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 2025, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_7_Stripe_Side", typeof(Texture2D)));
			// Lines up with the Blue to Pink StripeV rows (indices 83 to 89, y 2075 to 2225), the
			// last icons in the content area.
			GUI.DrawTexture(new Rect(110, 2075, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_1_Stripe_Up", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 2100, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_2_Stripe_Up", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 2125, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_3_Stripe_Up", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 2150, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_4_Stripe_Up", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 2175, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_5_Stripe_Up", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 2200, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_6_Stripe_Up", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 2225, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_7_Stripe_Up", typeof(Texture2D)));
			//-----------------------Balloon-----------------------------------------
			abool = GUI.Toggle (new Rect (0, 0, 120, 20), posBugSurprise [0], "Normal Balloon");
			// Storing the toggle result back is what makes the tick stick. Without this line the
			// toggle would draw its old value again on the next pass, and the click would be lost.
			posBugSurprise [0] = abool;
			// The Prob label and field exist only while the entry is ticked. Unticking hides them
			// but keeps the text in posBugSurpriseProb[0], so ticking again shows the old value.
			if(abool){
				GUI.Label (new Rect (130, 0, 30, 20), "Prob");
				// The max length of 3 limits the text to three characters, for example "100" or
				// "5". The text is stored exactly as typed, with no numeric parsing or range check
				// at this point. So a string such as "1a" is kept as is, and an empty string is
				// possible after the field is cleared.
				posBugSurpriseProb [0] = GUI.TextField (new Rect (165, 0, 25, 20), posBugSurpriseProb [0], 3);
			}

			// Every row follows one layout rule: array index i sits at y = 25 * i inside the
			// scroll content. For example, index 1 is at y 25, index 17 at y 425 and index 89 at y
			// 2225. Adding or removing a row means moving the y of every later row, its icon, its
			// array index, and possibly the content height.
			abool = GUI.Toggle (new Rect (0, 25, 120, 20), posBugSurprise [1], "Blue Balloon");
			posBugSurprise [1] = abool;
			if(abool){
				GUI.Label (new Rect (130, 25, 30, 20), "Prob");
				posBugSurpriseProb [1] = GUI.TextField (new Rect (165, 25, 25, 20), posBugSurpriseProb [1], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 50, 120, 20), posBugSurprise [2], "Orange Balloon");
			posBugSurprise [2] = abool;
			if(abool){
				GUI.Label (new Rect (130, 50, 30, 20), "Prob");
				posBugSurpriseProb [2] = GUI.TextField (new Rect (165, 50, 25, 20), posBugSurpriseProb [2], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 75, 120, 20), posBugSurprise [3], "Purple Balloon");
			posBugSurprise [3] = abool;
			if(abool){
				GUI.Label (new Rect (130, 75, 30, 20), "Prob");
				posBugSurpriseProb [3] = GUI.TextField (new Rect (165, 75, 25, 20), posBugSurpriseProb [3], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 100, 120, 20), posBugSurprise [4], "Yellow Balloon");
			posBugSurprise [4] = abool;
			if(abool){
				GUI.Label (new Rect (130, 100, 30, 20), "Prob");
				posBugSurpriseProb [4] = GUI.TextField (new Rect (165, 100, 25, 20), posBugSurpriseProb [4], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 125, 120, 20), posBugSurprise [5], "Green Balloon");
			posBugSurprise [5] = abool;
			if(abool){
				GUI.Label (new Rect (130, 125, 30, 20), "Prob");
				posBugSurpriseProb [5] = GUI.TextField (new Rect (165, 125, 25, 20), posBugSurpriseProb [5], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 150, 120, 20), posBugSurprise [6], "Red Balloon");
			posBugSurprise [6] = abool;
			if(abool){
				GUI.Label (new Rect (130, 150, 30, 20), "Prob");
				posBugSurpriseProb [6] = GUI.TextField (new Rect (165, 150, 25, 20), posBugSurpriseProb [6], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 175, 120, 20), posBugSurprise [7], "Pink Balloon");
			posBugSurprise [7] = abool;
			if(abool){
				GUI.Label (new Rect (130, 175, 30, 20), "Prob");
				posBugSurpriseProb [7] = GUI.TextField (new Rect (165, 175, 25, 20), posBugSurpriseProb [7], 3);
			}

			// Index 8 ends the balloon group. All nine balloon entries (0 to 8) have only a
			// probability, no count.
			abool = GUI.Toggle (new Rect (0, 200, 120, 20), posBugSurprise [8], "Rainbow Balloon");
			posBugSurprise [8] = abool;
			if(abool){
				GUI.Label (new Rect (130, 200, 30, 20), "Prob");
				posBugSurpriseProb [8] = GUI.TextField (new Rect (165, 200, 25, 20), posBugSurpriseProb [8], 3);
			}
			//---------------------------Stripe R---------------------------------------
			abool = GUI.Toggle (new Rect (0, 225, 120, 20), posBugSurprise [9], "Normal StripeR");
			// The StripeR group takes indices 9 to 16 (y 225 to 400) in the same toggle-plus-Prob
			// pattern, Normal first and then the seven colours in the same order as the balloons.
			posBugSurprise [9] = abool;
			if(abool){
				GUI.Label (new Rect (130, 225, 30, 20), "Prob");
				posBugSurpriseProb [9] = GUI.TextField (new Rect (165, 225, 25, 20), posBugSurpriseProb [9], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 250, 120, 20), posBugSurprise [10], "Blue StripeR");
			posBugSurprise [10] = abool;
			if(abool){
				GUI.Label (new Rect (130, 250, 30, 20), "Prob");
				posBugSurpriseProb [10] = GUI.TextField (new Rect (165, 250, 25, 20), posBugSurpriseProb [10], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 275, 120, 20), posBugSurprise [11], "Orange StripeR");
			posBugSurprise [11] = abool;
			if(abool){
				GUI.Label (new Rect (130, 275, 30, 20), "Prob");
				posBugSurpriseProb [11] = GUI.TextField (new Rect (165, 275, 25, 20), posBugSurpriseProb [11], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 300, 120, 20), posBugSurprise [12], "Purple StripeR");
			posBugSurprise [12] = abool;
			if(abool){
				GUI.Label (new Rect (130, 300, 30, 20), "Prob");
				posBugSurpriseProb [12] = GUI.TextField (new Rect (165, 300, 25, 20), posBugSurpriseProb [12], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 325, 120, 20), posBugSurprise [13], "Yellow StripeR");
			posBugSurprise [13] = abool;
			if(abool){
				GUI.Label (new Rect (130, 325, 30, 20), "Prob");
				posBugSurpriseProb [13] = GUI.TextField (new Rect (165, 325, 25, 20), posBugSurpriseProb [13], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 350, 120, 20), posBugSurprise [14], "Green StripeR");
			posBugSurprise [14] = abool;
			if(abool){
				GUI.Label (new Rect (130, 350, 30, 20), "Prob");
				posBugSurpriseProb [14] = GUI.TextField (new Rect (165, 350, 25, 20), posBugSurpriseProb [14], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 375, 120, 20), posBugSurprise [15], "Red StripeR");
			posBugSurprise [15] = abool;
			if(abool){
				GUI.Label (new Rect (130, 375, 30, 20), "Prob");
				posBugSurpriseProb [15] = GUI.TextField (new Rect (165, 375, 25, 20), posBugSurpriseProb [15], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 400, 120, 20), posBugSurprise [16], "Pink StripeR");
			posBugSurprise [16] = abool;
			if(abool){
				GUI.Label (new Rect (130, 400, 30, 20), "Prob");
				posBugSurpriseProb [16] = GUI.TextField (new Rect (165, 400, 25, 20), posBugSurpriseProb [16], 3);
			}
			//-------------Bomb-------------
			abool = GUI.Toggle (new Rect (0, 425, 120, 20), posBugSurprise [17], "Normal Bomb");
			// The Bomb group takes indices 17 to 24 (y 425 to 600), Normal then Blue, Orange,
			// Purple, Yellow, Green, Red, Pink. This is the same colour order every group here
			// uses.
			posBugSurprise [17] = abool;
			if(abool){
				GUI.Label (new Rect (130, 425, 30, 20), "Prob");
				posBugSurpriseProb [17] = GUI.TextField (new Rect (165, 425, 25, 20), posBugSurpriseProb [17], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 450, 120, 20), posBugSurprise [18], "Blue Bomb");
			posBugSurprise [18] = abool;
			if(abool){
				GUI.Label (new Rect (130, 450, 30, 20), "Prob");
				posBugSurpriseProb [18] = GUI.TextField (new Rect (165, 450, 25, 20), posBugSurpriseProb [18], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 475, 120, 20), posBugSurprise [19], "Orange Bomb");
			posBugSurprise [19] = abool;
			if(abool){
				GUI.Label (new Rect (130, 475, 30, 20), "Prob");
				posBugSurpriseProb [19] = GUI.TextField (new Rect (165, 475, 25, 20), posBugSurpriseProb [19], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 500, 120, 20), posBugSurprise [20], "Purple Bomb");
			posBugSurprise [20] = abool;
			if(abool){
				GUI.Label (new Rect (130, 500, 30, 20), "Prob");
				posBugSurpriseProb [20] = GUI.TextField (new Rect (165, 500, 25, 20), posBugSurpriseProb [20], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 525, 120, 20), posBugSurprise [21], "Yellow Bomb");
			posBugSurprise [21] = abool;
			if(abool){
				GUI.Label (new Rect (130, 525, 30, 20), "Prob");
				posBugSurpriseProb [21] = GUI.TextField (new Rect (165, 525, 25, 20), posBugSurpriseProb [21], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 550, 120, 20), posBugSurprise [22], "Green Bomb");
			posBugSurprise [22] = abool;
			if(abool){
				GUI.Label (new Rect (130, 550, 30, 20), "Prob");
				posBugSurpriseProb [22] = GUI.TextField (new Rect (165, 550, 25, 20), posBugSurpriseProb [22], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 575, 120, 20), posBugSurprise [23], "Red Bomb");
			posBugSurprise [23] = abool;
			if(abool){
				GUI.Label (new Rect (130, 575, 30, 20), "Prob");
				posBugSurpriseProb [23] = GUI.TextField (new Rect (165, 575, 25, 20), posBugSurpriseProb [23], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 600, 120, 20), posBugSurprise [24], "Pink Bomb");
			posBugSurprise [24] = abool;
			if(abool){
				GUI.Label (new Rect (130, 600, 30, 20), "Prob");
				posBugSurpriseProb [24] = GUI.TextField (new Rect (165, 600, 25, 20), posBugSurpriseProb [24], 3);
			}
			//----Move----
			abool = GUI.Toggle (new Rect (0, 625, 120, 20), posBugSurprise [25], "Normal Move");
			// The Move group (indices 25 to 32) is the first with a second field. Besides the
			// shared probability array, each colour writes a count into its own named string
			// field.
			posBugSurprise [25] = abool;
			if(abool){
				GUI.Label (new Rect (130, 625, 30, 20), "Prob");
				posBugSurpriseProb [25] = GUI.TextField (new Rect (165, 625, 25, 20), posBugSurpriseProb [25], 3);
				GUI.Label (new Rect (205, 625, 40, 20), "Count");
				// The count goes to a separate per-colour field, not an array, and it is also
				// capped at 3 characters. Like the Prob text, it is only drawn, and so only
				// editable, while the row is ticked.
				normalMoveCount = GUI.TextField (new Rect (250, 625, 25, 20), normalMoveCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 650, 120, 20), posBugSurprise [26], "Blue Move");
			posBugSurprise [26] = abool;
			if(abool){
				GUI.Label (new Rect (130, 650, 30, 20), "Prob");
				posBugSurpriseProb [26] = GUI.TextField (new Rect (165, 650, 25, 20), posBugSurpriseProb [26], 3);
				GUI.Label (new Rect (205, 650, 40, 20), "Count");
				// Each colour's count field is fixed to one row. Blue's count goes only to
				// blueMoveCount, never into an array slot, so readers of these values must use the
				// named fields.
				blueMoveCount = GUI.TextField (new Rect (250, 650, 25, 20), blueMoveCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 675, 120, 20), posBugSurprise [27], "Orange Move");
			posBugSurprise [27] = abool;
			if(abool){
				GUI.Label (new Rect (130, 675, 30, 20), "Prob");
				posBugSurpriseProb [27] = GUI.TextField (new Rect (165, 675, 25, 20), posBugSurpriseProb [27], 3);
				GUI.Label (new Rect (205, 675, 40, 20), "Count");
				orangeMoveCount = GUI.TextField (new Rect (250, 675, 25, 20), orangeMoveCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 700, 120, 20), posBugSurprise [28], "Purple Move");
			posBugSurprise [28] = abool;
			if(abool){
				GUI.Label (new Rect (130, 700, 30, 20), "Prob");
				posBugSurpriseProb [28] = GUI.TextField (new Rect (165, 700, 25, 20), posBugSurpriseProb [28], 3);
				GUI.Label (new Rect (205, 700, 40, 20), "Count");
				purpleMoveCount = GUI.TextField (new Rect (250, 700, 25, 20), purpleMoveCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 725, 120, 20), posBugSurprise [29], "Yellow Move");
			posBugSurprise [29] = abool;
			if(abool){
				GUI.Label (new Rect (130, 725, 30, 20), "Prob");
				posBugSurpriseProb [29] = GUI.TextField (new Rect (165, 725, 25, 20), posBugSurpriseProb [29], 3);
				GUI.Label (new Rect (205, 725, 40, 20), "Count");
				yellowMoveCount = GUI.TextField (new Rect (250, 725, 25, 20), yellowMoveCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 750, 120, 20), posBugSurprise [30], "Green Move");
			posBugSurprise [30] = abool;
			if(abool){
				GUI.Label (new Rect (130, 750, 30, 20), "Prob");
				posBugSurpriseProb [30] = GUI.TextField (new Rect (165, 750, 25, 20), posBugSurpriseProb [30], 3);
				GUI.Label (new Rect (205, 750, 40, 20), "Count");
				greenMoveCount = GUI.TextField (new Rect (250, 750, 25, 20), greenMoveCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 775, 120, 20), posBugSurprise [31], "Red Move");
			posBugSurprise [31] = abool;
			if(abool){
				GUI.Label (new Rect (130, 775, 30, 20), "Prob");
				posBugSurpriseProb [31] = GUI.TextField (new Rect (165, 775, 25, 20), posBugSurpriseProb [31], 3);
				GUI.Label (new Rect (205, 775, 40, 20), "Count");
				redMoveCount = GUI.TextField (new Rect (250, 775, 25, 20), redMoveCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 800, 120, 20), posBugSurprise [32], "Pink Move");
			posBugSurprise [32] = abool;
			if(abool){
				GUI.Label (new Rect (130, 800, 30, 20), "Prob");
				posBugSurpriseProb [32] = GUI.TextField (new Rect (165, 800, 25, 20), posBugSurpriseProb [32], 3);
				GUI.Label (new Rect (205, 800, 40, 20), "Count");
				pinkMoveCount = GUI.TextField (new Rect (250, 800, 25, 20), pinkMoveCount, 3);
			}
			//----HoneyComb----
			abool = GUI.Toggle (new Rect (0, 825, 120, 20), posBugSurprise [33], "Normal HonCom");
			// The HonCom group takes indices 33 to 40 (y 825 to 1000). Like Move, each colour has
			// a probability slot plus a named count field, here the …HcCount fields.
			posBugSurprise [33] = abool;
			if(abool){
				GUI.Label (new Rect (130, 825, 30, 20), "Prob");
				posBugSurpriseProb [33] = GUI.TextField (new Rect (165, 825, 25, 20), posBugSurpriseProb [33], 3);
				GUI.Label (new Rect (205, 825, 40, 20), "Count");
				// The Normal HonCom count is stored in normalHcCount, apart from the probability
				// at posBugSurpriseProb[33].
				normalHcCount = GUI.TextField (new Rect (250, 825, 25, 20), normalHcCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 850, 120, 20), posBugSurprise [34], "Blue HonCom");
			posBugSurprise [34] = abool;
			if(abool){
				GUI.Label (new Rect (130, 850, 30, 20), "Prob");
				posBugSurpriseProb [34] = GUI.TextField (new Rect (165, 850, 25, 20), posBugSurpriseProb [34], 3);
				GUI.Label (new Rect (205, 850, 40, 20), "Count");
				blueHcCount = GUI.TextField (new Rect (250, 850, 25, 20), blueHcCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 875, 120, 20), posBugSurprise [35], "Orange HonCom");
			posBugSurprise [35] = abool;
			if(abool){
				GUI.Label (new Rect (130, 875, 30, 20), "Prob");
				posBugSurpriseProb [35] = GUI.TextField (new Rect (165, 875, 25, 20), posBugSurpriseProb [35], 3);
				GUI.Label (new Rect (205, 875, 40, 20), "Count");
				orangeHcCount = GUI.TextField (new Rect (250, 875, 25, 20), orangeHcCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 900, 120, 20), posBugSurprise [36], "Purple HonCom");
			posBugSurprise [36] = abool;
			if(abool){
				GUI.Label (new Rect (130, 900, 30, 20), "Prob");
				posBugSurpriseProb [36] = GUI.TextField (new Rect (165, 900, 25, 20), posBugSurpriseProb [36], 3);
				GUI.Label (new Rect (205, 900, 40, 20), "Count");
				purpleHcCount = GUI.TextField (new Rect (250, 900, 25, 20), purpleHcCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 925, 120, 20), posBugSurprise [37], "Yellow HonCom");
			posBugSurprise [37] = abool;
			if(abool){
				GUI.Label (new Rect (130, 925, 30, 20), "Prob");
				posBugSurpriseProb [37] = GUI.TextField (new Rect (165, 925, 25, 20), posBugSurpriseProb [37], 3);
				GUI.Label (new Rect (205, 925, 40, 20), "Count");
				yellowHcCount = GUI.TextField (new Rect (250, 925, 25, 20), yellowHcCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 950, 120, 20), posBugSurprise [38], "Green HonCom");
			posBugSurprise [38] = abool;
			if(abool){
				GUI.Label (new Rect (130, 950, 30, 20), "Prob");
				posBugSurpriseProb [38] = GUI.TextField (new Rect (165, 950, 25, 20), posBugSurpriseProb [38], 3);
				GUI.Label (new Rect (205, 950, 40, 20), "Count");
				greenHcCount = GUI.TextField (new Rect (250, 950, 25, 20), greenHcCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 975, 120, 20), posBugSurprise [39], "Red HonCom");
			posBugSurprise [39] = abool;
			if(abool){
				GUI.Label (new Rect (130, 975, 30, 20), "Prob");
				posBugSurpriseProb [39] = GUI.TextField (new Rect (165, 975, 25, 20), posBugSurpriseProb [39], 3);
				GUI.Label (new Rect (205, 975, 40, 20), "Count");
				redHcCount = GUI.TextField (new Rect (250, 975, 25, 20), redHcCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1000, 120, 20), posBugSurprise [40], "Pink HonCom");
			posBugSurprise [40] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1000, 30, 20), "Prob");
				posBugSurpriseProb [40] = GUI.TextField (new Rect (165, 1000, 25, 20), posBugSurpriseProb [40], 3);
				GUI.Label (new Rect (205, 1000, 40, 20), "Count");
				pinkHcCount = GUI.TextField (new Rect (250, 1000, 25, 20), pinkHcCount, 3);
			}
			
			
			//----Gift-----
			abool = GUI.Toggle (new Rect (0, 1025, 120, 20), posBugSurprise [41], "Normal Gift");
			// The Gift group takes indices 41 to 48 (y 1025 to 1200), with probability plus a
			// per-colour …GiftCount field.
			posBugSurprise [41] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1025, 30, 20), "Prob");
				posBugSurpriseProb [41] = GUI.TextField (new Rect (165, 1025, 25, 20), posBugSurpriseProb [41], 3);
				GUI.Label (new Rect (205, 1025, 40, 20), "Count");
				// The count is limited to 3 characters and stored as raw text in normalGiftCount.
				normalGiftCount = GUI.TextField (new Rect (250, 1025, 25, 20), normalGiftCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1050, 120, 20), posBugSurprise [42], "Blue Gift");
			posBugSurprise [42] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1050, 30, 20), "Prob");
				posBugSurpriseProb [42] = GUI.TextField (new Rect (165, 1050, 25, 20), posBugSurpriseProb [42], 3);
				GUI.Label (new Rect (205, 1050, 40, 20), "Count");
				blueGiftCount = GUI.TextField (new Rect (250, 1050, 25, 20), blueGiftCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1075, 120, 20), posBugSurprise [43], "Orange Gift");
			posBugSurprise [43] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1075, 30, 20), "Prob");
				posBugSurpriseProb [43] = GUI.TextField (new Rect (165, 1075, 25, 20), posBugSurpriseProb [43], 3);
				GUI.Label (new Rect (205, 1075, 40, 20), "Count");
				orangeGiftCount = GUI.TextField (new Rect (250, 1075, 25, 20), orangeGiftCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1100, 120, 20), posBugSurprise [44], "Purple Gift");
			posBugSurprise [44] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1100, 30, 20), "Prob");
				posBugSurpriseProb [44] = GUI.TextField (new Rect (165, 1100, 25, 20), posBugSurpriseProb [44], 3);
				GUI.Label (new Rect (205, 1100, 40, 20), "Count");
				purpleGiftCount = GUI.TextField (new Rect (250, 1100, 25, 20), purpleGiftCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1125, 120, 20), posBugSurprise [45], "Yellow Gift");
			posBugSurprise [45] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1125, 30, 20), "Prob");
				posBugSurpriseProb [45] = GUI.TextField (new Rect (165, 1125, 25, 20), posBugSurpriseProb [45], 3);
				GUI.Label (new Rect (205, 1125, 40, 20), "Count");
				yellowGiftCount = GUI.TextField (new Rect (250, 1125, 25, 20), yellowGiftCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1150, 120, 20), posBugSurprise [46], "Green Gift");
			posBugSurprise [46] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1150, 30, 20), "Prob");
				posBugSurpriseProb [46] = GUI.TextField (new Rect (165, 1150, 25, 20), posBugSurpriseProb [46], 3);
				GUI.Label (new Rect (205, 1150, 40, 20), "Count");
				greenGiftCount = GUI.TextField (new Rect (250, 1150, 25, 20), greenGiftCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1175, 120, 20), posBugSurprise [47], "Red Gift");
			posBugSurprise [47] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1175, 30, 20), "Prob");
				posBugSurpriseProb [47] = GUI.TextField (new Rect (165, 1175, 25, 20), posBugSurpriseProb [47], 3);
				GUI.Label (new Rect (205, 1175, 40, 20), "Count");
				redGiftCount = GUI.TextField (new Rect (250, 1175, 25, 20), redGiftCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1200, 120, 20), posBugSurprise [48], "Pink Gift");
			posBugSurprise [48] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1200, 30, 20), "Prob");
				posBugSurpriseProb [48] = GUI.TextField (new Rect (165, 1200, 25, 20), posBugSurpriseProb [48], 3);
				GUI.Label (new Rect (205, 1200, 40, 20), "Count");
				pinkGiftCount = GUI.TextField (new Rect (250, 1200, 25, 20), pinkGiftCount, 3);
			}
			
			//-----Key------
			abool = GUI.Toggle (new Rect (0, 1225, 120, 20), posBugSurprise [49], "Norma Key");
			// The Key group (indices 49 to 56, y 1225 to 1400) has only probabilities, like the
			// balloons. No count fields are drawn for keys.
			posBugSurprise [49] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1225, 30, 20), "Prob");
				posBugSurpriseProb [49] = GUI.TextField (new Rect (165, 1225, 25, 20), posBugSurpriseProb [49], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1250, 120, 20), posBugSurprise [50], "Blue Key");
			posBugSurprise [50] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1250, 30, 20), "Prob");
				posBugSurpriseProb [50] = GUI.TextField (new Rect (165, 1250, 25, 20), posBugSurpriseProb [50], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1275, 120, 20), posBugSurprise [51], "Orange Key");
			posBugSurprise [51] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1275, 30, 20), "Prob");
				posBugSurpriseProb [51] = GUI.TextField (new Rect (165, 1275, 25, 20), posBugSurpriseProb [51], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1300, 120, 20), posBugSurprise [52], "Purple Key");
			posBugSurprise [52] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1300, 30, 20), "Prob");
				posBugSurpriseProb [52] = GUI.TextField (new Rect (165, 1300, 25, 20), posBugSurpriseProb [52], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1325, 120, 20), posBugSurprise [53], "Yellow Key");
			posBugSurprise [53] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1325, 30, 20), "Prob");
				posBugSurpriseProb [53] = GUI.TextField (new Rect (165, 1325, 25, 20), posBugSurpriseProb [53], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1350, 120, 20), posBugSurprise [54], "Green Key");
			posBugSurprise [54] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1350, 30, 20), "Prob");
				posBugSurpriseProb [54] = GUI.TextField (new Rect (165, 1350, 25, 20), posBugSurpriseProb [54], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1375, 120, 20), posBugSurprise [55], "Red Key");
			posBugSurprise [55] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1375, 30, 20), "Prob");
				posBugSurpriseProb [55] = GUI.TextField (new Rect (165, 1375, 25, 20), posBugSurpriseProb [55], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1400, 120, 20), posBugSurprise [56], "Pink Key");
			posBugSurprise [56] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1400, 30, 20), "Prob");
				posBugSurpriseProb [56] = GUI.TextField (new Rect (165, 1400, 25, 20), posBugSurpriseProb [56], 3);
			}
			
			//----Time-----
			abool = GUI.Toggle (new Rect (0, 1425, 120, 20), posBugSurprise [57], "Normal Time");
			// The Time group (indices 57 to 64, y 1425 to 1600) goes back to the
			// probability-plus-count layout, using the …TimeCount fields.
			posBugSurprise [57] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1425, 30, 20), "Prob");
				posBugSurpriseProb [57] = GUI.TextField (new Rect (165, 1425, 25, 20), posBugSurpriseProb [57], 3);
				GUI.Label (new Rect (205, 1425, 40, 20), "Count");
				// The count field sits at x 250, right of the "Count" label at x 205. The row's
				// total width is 275 px, wider than the 240 px visible area, so the designer
				// scrolls right to reach it inside the 400 px content width.
				normalTimeCount = GUI.TextField (new Rect (250, 1425, 25, 20), normalTimeCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1450, 120, 20), posBugSurprise [58], "Blue Time");
			posBugSurprise [58] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1450, 30, 20), "Prob");
				posBugSurpriseProb [58] = GUI.TextField (new Rect (165, 1450, 25, 20), posBugSurpriseProb [58], 3);
				GUI.Label (new Rect (205, 1450, 40, 20), "Count");
				blueTimeCount = GUI.TextField (new Rect (250, 1450, 25, 20), blueTimeCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1475, 120, 20), posBugSurprise [59], "Orange Time");
			posBugSurprise [59] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1475, 30, 20), "Prob");
				posBugSurpriseProb [59] = GUI.TextField (new Rect (165, 1475, 25, 20), posBugSurpriseProb [59], 3);
				GUI.Label (new Rect (205, 1475, 40, 20), "Count");
				orangeTimeCount = GUI.TextField (new Rect (250, 1475, 25, 20), orangeTimeCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1500, 120, 20), posBugSurprise [60], "Purple Time");
			posBugSurprise [60] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1500, 30, 20), "Prob");
				posBugSurpriseProb [60] = GUI.TextField (new Rect (165, 1500, 25, 20), posBugSurpriseProb [60], 3);
				GUI.Label (new Rect (205, 1500, 40, 20), "Count");
				purpleTimeCount = GUI.TextField (new Rect (250, 1500, 25, 20), purpleTimeCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1525, 120, 20), posBugSurprise [61], "Yellow Time");
			posBugSurprise [61] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1525, 30, 20), "Prob");
				posBugSurpriseProb [61] = GUI.TextField (new Rect (165, 1525, 25, 20), posBugSurpriseProb [61], 3);
				GUI.Label (new Rect (205, 1525, 40, 20), "Count");
				yellowTimeCount = GUI.TextField (new Rect (250, 1525, 25, 20), yellowTimeCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1550, 120, 20), posBugSurprise [62], "Green Time");
			posBugSurprise [62] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1550, 30, 20), "Prob");
				posBugSurpriseProb [62] = GUI.TextField (new Rect (165, 1550, 25, 20), posBugSurpriseProb [62], 3);
				GUI.Label (new Rect (205, 1550, 40, 20), "Count");
				greenTimeCount = GUI.TextField (new Rect (250, 1550, 25, 20), greenTimeCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1575, 120, 20), posBugSurprise [63], "Red Time");
			posBugSurprise [63] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1575, 30, 20), "Prob");
				posBugSurpriseProb [63] = GUI.TextField (new Rect (165, 1575, 25, 20), posBugSurpriseProb [63], 3);
				GUI.Label (new Rect (205, 1575, 40, 20), "Count");
				redTimeCount = GUI.TextField (new Rect (250, 1575, 25, 20), redTimeCount, 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1600, 120, 20), posBugSurprise [64], "Pink Time");
			posBugSurprise [64] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1600, 30, 20), "Prob");
				posBugSurpriseProb [64] = GUI.TextField (new Rect (165, 1600, 25, 20), posBugSurpriseProb [64], 3);
				GUI.Label (new Rect (205, 1600, 40, 20), "Count");
				pinkTimeCount = GUI.TextField (new Rect (250, 1600, 25, 20), pinkTimeCount, 3);
			}
			
			
			//---------Dragon Ball------------
			
			abool = GUI.Toggle (new Rect (0, 1625, 120, 20), posBugSurprise [65], "Dragon Ball");
			// A single entry, index 65 at y 1625. It has no colour variants and only a
			// probability.
			posBugSurprise [65] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1625, 30, 20), "Prob");
				posBugSurpriseProb [65] = GUI.TextField (new Rect (165, 1625, 25, 20), posBugSurpriseProb [65], 3);
			}
			
			//---------Cross------------
			abool = GUI.Toggle (new Rect (0, 1650, 120, 20), posBugSurprise [66], "Normal Cross");
			// The Cross group takes indices 66 to 73 (y 1650 to 1825), probability only.
			posBugSurprise [66] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1650, 30, 20), "Prob");
				posBugSurpriseProb [66] = GUI.TextField (new Rect (165, 1650, 25, 20), posBugSurpriseProb [66], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1675, 120, 20), posBugSurprise [67], "Blue Cross");
			posBugSurprise [67] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1675, 30, 20), "Prob");
				posBugSurpriseProb [67] = GUI.TextField (new Rect (165, 1675, 25, 20), posBugSurpriseProb [67], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1700, 120, 20), posBugSurprise [68], "Orange Cross");
			posBugSurprise [68] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1700, 30, 20), "Prob");
				posBugSurpriseProb [68] = GUI.TextField (new Rect (165, 1700, 25, 20), posBugSurpriseProb [68], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1725, 120, 20), posBugSurprise [69], "Purpe Cross");
			posBugSurprise [69] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1725, 30, 20), "Prob");
				posBugSurpriseProb [69] = GUI.TextField (new Rect (165, 1725, 25, 20), posBugSurpriseProb [69], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1750, 120, 20), posBugSurprise [70], "Yellow Cross");
			posBugSurprise [70] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1750, 30, 20), "Prob");
				posBugSurpriseProb [70] = GUI.TextField (new Rect (165, 1750, 25, 20), posBugSurpriseProb [70], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1775, 120, 20), posBugSurprise [71], "Green Cross");
			posBugSurprise [71] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1775, 30, 20), "Prob");
				posBugSurpriseProb [71] = GUI.TextField (new Rect (165, 1775, 25, 20), posBugSurpriseProb [71], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1800, 120, 20), posBugSurprise [72], "Red Cross");
			posBugSurprise [72] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1800, 30, 20), "Prob");
				posBugSurpriseProb [72] = GUI.TextField (new Rect (165, 1800, 25, 20), posBugSurpriseProb [72], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1825, 120, 20), posBugSurprise [73], "Pink Cross");
			posBugSurprise [73] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1825, 30, 20), "Prob");
				posBugSurpriseProb [73] = GUI.TextField (new Rect (165, 1825, 25, 20), posBugSurpriseProb [73], 3);
			}
			
			//---------Stripe H------------
			
			abool = GUI.Toggle (new Rect (0, 1850, 120, 20), posBugSurprise [74], "Normal StripeH");
			// The StripeH group takes indices 74 to 81 (y 1850 to 2025), probability only.
			posBugSurprise [74] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1850, 30, 20), "Prob");
				posBugSurpriseProb [74] = GUI.TextField (new Rect (165, 1850, 25, 20), posBugSurpriseProb [74], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1875, 120, 20), posBugSurprise [75], "Blue StripeH");
			posBugSurprise [75] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1875, 30, 20), "Prob");
				posBugSurpriseProb [75] = GUI.TextField (new Rect (165, 1875, 25, 20), posBugSurpriseProb [75], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1900, 120, 20), posBugSurprise [76], "Orange StripeH");
			posBugSurprise [76] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1900, 30, 20), "Prob");
				posBugSurpriseProb [76] = GUI.TextField (new Rect (165, 1900, 25, 20), posBugSurpriseProb [76], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1925, 120, 20), posBugSurprise [77], "Purple StripeH");
			posBugSurprise [77] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1925, 30, 20), "Prob");
				posBugSurpriseProb [77] = GUI.TextField (new Rect (165, 1925, 25, 20), posBugSurpriseProb [77], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1950, 120, 20), posBugSurprise [78], "Yellow StripeH");
			posBugSurprise [78] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1950, 30, 20), "Prob");
				posBugSurpriseProb [78] = GUI.TextField (new Rect (165, 1950, 25, 20), posBugSurpriseProb [78], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 1975, 120, 20), posBugSurprise [79], "Green StripeH");
			posBugSurprise [79] = abool;
			if(abool){
				GUI.Label (new Rect (130, 1975, 30, 20), "Prob");
				posBugSurpriseProb [79] = GUI.TextField (new Rect (165, 1975, 25, 20), posBugSurpriseProb [79], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 2000, 120, 20), posBugSurprise [80], "Red StripeH");
			posBugSurprise [80] = abool;
			if(abool){
				GUI.Label (new Rect (130, 2000, 30, 20), "Prob");
				posBugSurpriseProb [80] = GUI.TextField (new Rect (165, 2000, 25, 20), posBugSurpriseProb [80], 3);
			}
			abool = GUI.Toggle (new Rect (0, 2025, 120, 20), posBugSurprise [81], "Pink StripeH");
			posBugSurprise [81] = abool;
			if(abool){
				GUI.Label (new Rect (130, 2025, 30, 20), "Prob");
				posBugSurpriseProb [81] = GUI.TextField (new Rect (165, 2025, 25, 20), posBugSurpriseProb [81], 3);
			}
			
			//---------Stripe V------------
			
			abool = GUI.Toggle (new Rect (0, 2050, 120, 20), posBugSurprise [82], "Normal StripeV");
			// The StripeV group takes indices 82 to 89 (y 2050 to 2225). Index 89 is the highest
			// slot written in the posBugSurprise and posBugSurpriseProb arrays.
			posBugSurprise [82] = abool;
			if(abool){
				GUI.Label (new Rect (130, 2050, 30, 20), "Prob");
				posBugSurpriseProb [82] = GUI.TextField (new Rect (165, 2050, 25, 20), posBugSurpriseProb [82], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 2075, 120, 20), posBugSurprise [83], "Blue StripeV");
			posBugSurprise [83] = abool;
			if(abool){
				GUI.Label (new Rect (130, 2075, 30, 20), "Prob");
				posBugSurpriseProb [83] = GUI.TextField (new Rect (165, 2075, 25, 20), posBugSurpriseProb [83], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 2100, 120, 20), posBugSurprise [84], "Orange StripeV");
			posBugSurprise [84] = abool;
			if(abool){
				GUI.Label (new Rect (130, 2100, 30, 20), "Prob");
				posBugSurpriseProb [84] = GUI.TextField (new Rect (165, 2100, 25, 20), posBugSurpriseProb [84], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 2125, 120, 20), posBugSurprise [85], "Purple StripeV");
			posBugSurprise [85] = abool;
			if(abool){
				GUI.Label (new Rect (130, 2125, 30, 20), "Prob");
				posBugSurpriseProb [85] = GUI.TextField (new Rect (165, 2125, 25, 20), posBugSurpriseProb [85], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 2150, 120, 20), posBugSurprise [86], "Yellow StripeV");
			posBugSurprise [86] = abool;
			if(abool){
				GUI.Label (new Rect (130, 2150, 30, 20), "Prob");
				posBugSurpriseProb [86] = GUI.TextField (new Rect (165, 2150, 25, 20), posBugSurpriseProb [86], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 2175, 120, 20), posBugSurprise [87], "Green StripeV");
			posBugSurprise [87] = abool;
			if(abool){
				GUI.Label (new Rect (130, 2175, 30, 20), "Prob");
				posBugSurpriseProb [87] = GUI.TextField (new Rect (165, 2175, 25, 20), posBugSurpriseProb [87], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 2200, 120, 20), posBugSurprise [88], "Red StripeV");
			posBugSurprise [88] = abool;
			if(abool){
				GUI.Label (new Rect (130, 2200, 30, 20), "Prob");
				posBugSurpriseProb [88] = GUI.TextField (new Rect (165, 2200, 25, 20), posBugSurpriseProb [88], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 2225, 120, 20), posBugSurprise [89], "Pink StripeV");
			posBugSurprise [89] = abool;
			if(abool){
				GUI.Label (new Rect (130, 2225, 30, 20), "Prob");
				// This is the last positive row. Its bottom edge at 2245 stays inside the 2300 px
				// content height, so it can be scrolled fully into view.
				posBugSurpriseProb [89] = GUI.TextField (new Rect (165, 2225, 25, 20), posBugSurpriseProb [89], 3);
			}
			
			
			
			

			// Closes the scroll view opened for the positive section. It sits inside the if, so it
			// runs only when the Begin call ran.
			GUI.EndScrollView();

		}
		// Drawn whether or not the positive section is open, at y 151, just below where the 130 px
		// positive scroll view ends (22 + 130 = 152). The toggle writes both spiderProb and abool
		// in one chained assignment.
		spiderProb = abool= GUI.Toggle (new Rect (0, 151,170, 20), spiderProb, "Spider Probablity");
		if (abool) {
			// Visible 240 by 129 at y 173 with a content height of 325. The last spider row ends
			// at 295, so it all fits. It has its own scrollPosition1, so scrolling here does not
			// move the positive list.
			scrollPosition1 = GUI.BeginScrollView (new Rect (0, 173, 240, 129), scrollPosition1, new Rect (0, 0, 400, 325));
			// Spider rows use the same y = 25 * i rule as the positive list, over indices 0 to 11.
			// Each has only a probability kept as text of up to 3 characters.
			abool = GUI.Toggle (new Rect (0, 0, 120, 20), spiderSurprise [0], "W Double 4");
			spiderSurprise [0] = abool;
			if(abool){
				GUI.Label (new Rect (130, 0, 30, 20), "Prob");
				spiderSurpriseProb [0] = GUI.TextField (new Rect (165, 0, 25, 20), spiderSurpriseProb [0], 3);
			}
			
			// Entries come in pairs, Double then Single, for the same shape. This one, index 1, is
			// the Single form of the index 0 row above.
			abool = GUI.Toggle (new Rect (0, 25, 120, 20), spiderSurprise [1], "W Single 4");
			spiderSurprise [1] = abool;
			if(abool){
				GUI.Label (new Rect (130, 25, 30, 20), "Prob");
				spiderSurpriseProb [1] = GUI.TextField (new Rect (165, 25, 25, 20), spiderSurpriseProb [1], 3);
			}
			
			// Indices 2 to 5 repeat the Double/Single pairing for the "2 H" and "2 V" variants,
			// still with the "W" prefix.
			abool = GUI.Toggle (new Rect (0, 50, 120, 20), spiderSurprise [2], "W Double 2 H");
			spiderSurprise [2] = abool;
			if(abool){
				GUI.Label (new Rect (130, 50, 30, 20), "Prob");
				spiderSurpriseProb [2] = GUI.TextField (new Rect (165, 50, 25, 20), spiderSurpriseProb [2], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 75, 120, 20), spiderSurprise [3], "W Single 2 H");
			spiderSurprise [3] = abool;
			if(abool){
				GUI.Label (new Rect (130, 75, 30, 20), "Prob");
				spiderSurpriseProb [3] = GUI.TextField (new Rect (165, 75, 25, 20), spiderSurpriseProb [3], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 100, 120, 20), spiderSurprise [4], "W Double 2 V");
			spiderSurprise [4] = abool;
			if(abool){
				GUI.Label (new Rect (130, 100, 30, 20), "Prob");
				spiderSurpriseProb [4] = GUI.TextField (new Rect (165, 100, 25, 20), spiderSurpriseProb [4], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 125, 120, 20), spiderSurprise [5], "W Single 2 V");
			spiderSurprise [5] = abool;
			if(abool){
				GUI.Label (new Rect (130, 125, 30, 20), "Prob");
				spiderSurpriseProb [5] = GUI.TextField (new Rect (165, 125, 25, 20), spiderSurpriseProb [5], 3);
			}
			
			// Indices 6 to 11 repeat the six W rows above in the same order with a "J" prefix.
			// Index i + 6 is the J form of W row i.
			abool = GUI.Toggle (new Rect (0, 150, 120, 20), spiderSurprise [6], "J Double 4");
			spiderSurprise [6] = abool;
			if(abool){
				GUI.Label (new Rect (130, 150, 30, 20), "Prob");
				spiderSurpriseProb [6] = GUI.TextField (new Rect (165, 150, 25, 20), spiderSurpriseProb [6], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 175, 120, 20), spiderSurprise [7], "J Single 4");
			spiderSurprise [7] = abool;
			if(abool){
				GUI.Label (new Rect (130, 175, 30, 20), "Prob");
				spiderSurpriseProb [7] = GUI.TextField (new Rect (165, 175, 25, 20), spiderSurpriseProb [7], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 200, 120, 20), spiderSurprise [8], "J Double 2 H");
			spiderSurprise [8] = abool;
			if(abool){
				GUI.Label (new Rect (130, 200, 30, 20), "Prob");
				spiderSurpriseProb [8] = GUI.TextField (new Rect (165, 200, 25, 20), spiderSurpriseProb [8], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 225, 120, 20), spiderSurprise [9], "J Single 2 H");
			spiderSurprise [9] = abool;
			if(abool){
				GUI.Label (new Rect (130, 225, 30, 20), "Prob");
				spiderSurpriseProb [9] = GUI.TextField (new Rect (165, 225, 25, 20), spiderSurpriseProb [9], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 250, 120, 20), spiderSurprise [10], "J Double 2 V");
			spiderSurprise [10] = abool;
			if(abool){
				GUI.Label (new Rect (130, 250, 30, 20), "Prob");
				spiderSurpriseProb [10] = GUI.TextField (new Rect (165, 250, 25, 20), spiderSurpriseProb [10], 3);
			}
			
			abool = GUI.Toggle (new Rect (0, 275, 120, 20), spiderSurprise [11], "J Single 2 V");
			spiderSurprise [11] = abool;
			if(abool){
				GUI.Label (new Rect (130, 275, 30, 20), "Prob");
				spiderSurpriseProb [11] = GUI.TextField (new Rect (165, 275, 25, 20), spiderSurpriseProb [11], 3);
			}
			

			// Closes the spider scroll view. It is paired with the Begin call inside the same if.
			GUI.EndScrollView();

		}
		//-------------------------------------Negative Bugs---------------------------------------
		NegBugProb = abool =GUI.Toggle (new Rect (240, 2, 170, 20),NegBugProb, "Negative Bug Probablity");
		// The negative section sits in the right column at x 240, so it is drawn whatever the
		// state of the two left sections. NegBugProb was just set by the chained toggle
		// assignment.
		if (abool) {
			// Visible 240 by 230 at y 22 with a content height of 800. The last row ends at 745
			// (725 + 20). It uses its own scrollPosition2.
			scrollPosition2 = GUI.BeginScrollView (new Rect (240, 22, 240, 230), scrollPosition2, new Rect (0, 0, 400, 800));

			// Same one-row offset as the positive icons, since there is no icon for the "Space"
			// row at y 0. Health_2 marks rows 1 to 3, Health_4 rows 4 to 6, Health_2 again rows 7
			// to 9, Health_4 again rows 10 to 12, and Health_5 rows 13 to 15.
			GUI.DrawTexture(new Rect(110, 25, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_2", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 50, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_2", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 75, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_2", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 100, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_4", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 125, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_4", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 150, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_4", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 175, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_2", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 200, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_2", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 225, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_2", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 250, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_4", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 275, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_4", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 300, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_4", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 325, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_5", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 350, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_5", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 375, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Health_5", typeof(Texture2D)));
			// From y 400 on, each icon lines up with exactly one row: index 16 ("2j-c"), 17
			// ("1j-c"), 18 ("2j-e"), 19 ("1j-e"), 20 ("Shell") and 21 ("Frog") at y 525.
			GUI.DrawTexture(new Rect(110, 400, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/DoubleJelly_Candy", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 425, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Jelly_Candy", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 450, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/StrongJelly", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 475, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Jelly", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 500, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Licorice", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 525, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/SpecialRock", typeof(Texture2D)));
			// No icon is drawn at y 550, the "Normal Lock" row. The lock icons start at y 575,
			// lining up with the Blue to Pink Lock rows (indices 23 to 29).
			GUI.DrawTexture(new Rect(110, 575, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_1_lock", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 600, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_2_lock", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 625, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_3_lock", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 650, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_4_lock", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 675, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_5_lock", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 700, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_6_lock", typeof(Texture2D)));
			GUI.DrawTexture(new Rect(110, 725, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_7_lock", typeof(Texture2D)));

			// Negative rows follow the same y = 25 * i rule and write into negBugSurprise and
			// negBugSurpriseProb. Index 0 is at y 0 and the highest index, 29, is at y 725.
			abool = GUI.Toggle (new Rect (0, 0, 120, 20), negBugSurprise [0], "Space");
			negBugSurprise [0] = abool;
			if(abool){
				GUI.Label(new Rect(130, 0, 30, 20), "Prob");
				negBugSurpriseProb[0] = GUI.TextField(new Rect(165, 0, 25, 20), negBugSurpriseProb[0], 3);
			}

			// Indices 1 to 12 are six "-c" entries followed by six "-e" entries. Each set counts
			// down the first number (2s, then 1s) and within it the jelly number (2j, 1j, 0j).
			abool = GUI.Toggle(new Rect(0, 25, 120, 20), negBugSurprise[1], "2s-2j-c");
			negBugSurprise[1] = abool;
			if(abool){
				GUI.Label(new Rect(130, 25, 30, 20), "Prob");
				negBugSurpriseProb[1] = GUI.TextField(new Rect(165, 25, 25, 20), negBugSurpriseProb[1], 3);
			}

			abool = GUI.Toggle(new Rect(0, 50, 120, 20), negBugSurprise[2], "2s-1j-c");
			negBugSurprise[2] = abool;
			if(abool){
				GUI.Label(new Rect(130, 50, 30, 20), "Prob");
				negBugSurpriseProb[2] = GUI.TextField(new Rect(165, 50, 25, 20), negBugSurpriseProb[2], 3);
			}

			abool = GUI.Toggle(new Rect(0, 75, 120, 20), negBugSurprise[3], "2s-0j-c");
			negBugSurprise[3] = abool;
			if(abool){
				GUI.Label(new Rect(130, 75, 30, 20), "Prob");
				negBugSurpriseProb[3] = GUI.TextField(new Rect(165, 75, 25, 20), negBugSurpriseProb[3], 3);
			}

			abool = GUI.Toggle(new Rect(0, 100, 120, 20), negBugSurprise[4], "1s-2j-c");
			negBugSurprise[4] = abool;
			if(abool){
				GUI.Label(new Rect(130, 100, 30, 20), "Prob");
				negBugSurpriseProb[4] = GUI.TextField(new Rect(165, 100, 25, 20), negBugSurpriseProb[4], 3);
			}

			abool = GUI.Toggle(new Rect(0, 125, 120, 20), negBugSurprise[5], "1s-1j-c");
			negBugSurprise[5] = abool;
			if(abool){
				GUI.Label(new Rect(130, 125, 30, 20), "Prob");
				negBugSurpriseProb[5] = GUI.TextField(new Rect(165, 125, 25, 20), negBugSurpriseProb[5], 3);
			}

			abool = GUI.Toggle(new Rect(0, 150, 120, 20), negBugSurprise[6], "1s-0j-c");
			negBugSurprise[6] = abool;
			if(abool){
				GUI.Label(new Rect(130, 150, 30, 20), "Prob");
				negBugSurpriseProb[6] = GUI.TextField(new Rect(165, 150, 25, 20), negBugSurpriseProb[6], 3);
			}

			// Index 7 starts the "-e" half. Entry i here matches "-c" entry i − 6, for example
			// index 7 "2s-2j-e" and index 1 "2s-2j-c".
			abool = GUI.Toggle(new Rect(0, 175, 120, 20), negBugSurprise[7], "2s-2j-e");
			negBugSurprise[7] = abool;
			if(abool){
				GUI.Label(new Rect(130, 175, 30, 20), "Prob");
				negBugSurpriseProb[7] = GUI.TextField(new Rect(165, 175, 25, 20), negBugSurpriseProb[7], 3);
			}

			abool = GUI.Toggle(new Rect(0, 200, 120, 20), negBugSurprise[8], "2s-1j-e");
			negBugSurprise[8] = abool;
			if(abool){
				GUI.Label(new Rect(130, 200, 30, 20), "Prob");
				negBugSurpriseProb[8] = GUI.TextField(new Rect(165, 200, 25, 20), negBugSurpriseProb[8], 3);
			}

			abool = GUI.Toggle(new Rect(0, 225, 120, 20), negBugSurprise[9], "2s-0j-e");
			negBugSurprise[9] = abool;
			if(abool){
				GUI.Label(new Rect(130, 225, 30, 20), "Prob");
				negBugSurpriseProb[9] = GUI.TextField(new Rect(165, 225, 25, 20), negBugSurpriseProb[9], 3);
			}

			abool = GUI.Toggle(new Rect(0, 250, 120, 20), negBugSurprise[10], "1s-2j-e");
			negBugSurprise[10] = abool;
			if(abool){
				GUI.Label(new Rect(130, 250, 30, 20), "Prob");
				negBugSurpriseProb[10] = GUI.TextField(new Rect(165, 250, 25, 20), negBugSurpriseProb[10], 3);
			}

			abool = GUI.Toggle(new Rect(0, 275, 120, 20), negBugSurprise[11], "1s-1j-e");
			negBugSurprise[11] = abool;
			if(abool){
				GUI.Label(new Rect(130, 275, 30, 20), "Prob");
				negBugSurpriseProb[11] = GUI.TextField(new Rect(165, 275, 25, 20), negBugSurpriseProb[11], 3);
			}

			abool = GUI.Toggle(new Rect(0, 300, 120, 20), negBugSurprise[12], "1s-0j-e");
			negBugSurprise[12] = abool;
			if(abool){
				GUI.Label(new Rect(130, 300, 30, 20), "Prob");
				negBugSurpriseProb[12] = GUI.TextField(new Rect(165, 300, 25, 20), negBugSurpriseProb[12], 3);
			}

			// Indices 13 to 15 count the jelly number down from 2 to 0 for the "W" entries.
			abool = GUI.Toggle(new Rect(0, 325, 120, 20), negBugSurprise[13], "W-2j");
			negBugSurprise[13] = abool;
			if(abool){
				GUI.Label(new Rect(130, 325, 30, 20), "Prob");
				negBugSurpriseProb[13] = GUI.TextField(new Rect(165, 325, 25, 20), negBugSurpriseProb[13], 3);
			}

			abool = GUI.Toggle(new Rect(0, 350, 120, 20), negBugSurprise[14], "W-1j");
			negBugSurprise[14] = abool;
			if(abool){
				GUI.Label(new Rect(130, 350, 30, 20), "Prob");
				negBugSurpriseProb[14] = GUI.TextField(new Rect(165, 350, 25, 20), negBugSurpriseProb[14], 3);
			}

			abool = GUI.Toggle(new Rect(0, 375, 120, 20), negBugSurprise[15], "W-0j");
			negBugSurprise[15] = abool;
			if(abool){
				GUI.Label(new Rect(130, 375, 30, 20), "Prob");
				negBugSurpriseProb[15] = GUI.TextField(new Rect(165, 375, 25, 20), negBugSurpriseProb[15], 3);
			}

			// Indices 16 to 19 pair a jelly level with a c or e ending, in the order 2j-c, 1j-c,
			// 2j-e, 1j-e.
			abool = GUI.Toggle(new Rect(0, 400, 120, 20), negBugSurprise[16], "2j-c");
			negBugSurprise[16] = abool;
			if(abool){
				GUI.Label(new Rect(130, 400, 30, 20), "Prob");
				negBugSurpriseProb[16] = GUI.TextField(new Rect(165, 400, 25, 20), negBugSurpriseProb[16], 3);
			}

			abool = GUI.Toggle(new Rect(0, 425, 120, 20), negBugSurprise[17], "1j-c");
			negBugSurprise[17] = abool;
			if(abool){
				GUI.Label(new Rect(130, 425, 30, 20), "Prob");
				negBugSurpriseProb[17] = GUI.TextField(new Rect(165, 425, 25, 20), negBugSurpriseProb[17], 3);
			}

			abool = GUI.Toggle(new Rect(0, 450, 120, 20), negBugSurprise[18], "2j-e");
			negBugSurprise[18] = abool;
			if(abool){
				GUI.Label(new Rect(130, 450, 30, 20), "Prob");
				negBugSurpriseProb[18] = GUI.TextField(new Rect(165, 450, 25, 20), negBugSurpriseProb[18], 3);
			}

			abool = GUI.Toggle(new Rect(0, 475, 120, 20), negBugSurprise[19], "1j-e");
			negBugSurprise[19] = abool;
			if(abool){
				GUI.Label(new Rect(130, 475, 30, 20), "Prob");
				negBugSurpriseProb[19] = GUI.TextField(new Rect(165, 475, 25, 20), negBugSurpriseProb[19], 3);
			}

			// Indices 20 and 21 are single entries with only a probability, ahead of the lock
			// group.
			abool = GUI.Toggle(new Rect(0, 500, 120, 20), negBugSurprise[20], "Shell");
			negBugSurprise[20] = abool;
			if(abool){
				GUI.Label(new Rect(130, 500, 30, 20), "Prob");
				negBugSurpriseProb[20] = GUI.TextField(new Rect(165, 500, 25, 20), negBugSurpriseProb[20], 3);
			}

			abool = GUI.Toggle(new Rect(0, 525, 120, 20), negBugSurprise[21], "Frog");
			negBugSurprise[21] = abool;
			if(abool){
				GUI.Label(new Rect(130, 525, 30, 20), "Prob");
				negBugSurpriseProb[21] = GUI.TextField(new Rect(165, 525, 25, 20), negBugSurpriseProb[21], 3);
			}

#region Lock
			//---------Locko-----------
			abool = GUI.Toggle(new Rect(0, 550, 120, 20), negBugSurprise[22], "Normal Lock");
			// The lock group takes indices 22 to 29. These are the only negative rows that show a
			// Count field, and each colour writes its own named …LockCount string.
			negBugSurprise[22] = abool;
			if(abool){
				GUI.Label(new Rect(130, 550, 30, 20), "Prob");
				negBugSurpriseProb[22] = GUI.TextField(new Rect(165, 550, 25, 20), negBugSurpriseProb[22], 3);
				GUI.Label (new Rect (205, 550, 40, 20), "Count");
				// Capped at 3 characters and stored as typed. It is drawn only while index 22 is
				// ticked, but it keeps its value when hidden.
				normalLockCount = GUI.TextField (new Rect (250, 550, 25, 20), normalLockCount, 3);
			}

			abool = GUI.Toggle(new Rect(0, 575, 120, 20), negBugSurprise[23], "Blue Lock");
			negBugSurprise[23] = abool;
			if(abool){
				GUI.Label(new Rect(130, 575, 30, 20), "Prob");
				negBugSurpriseProb[23] = GUI.TextField(new Rect(165, 575, 25, 20), negBugSurpriseProb[23], 3);
				GUI.Label (new Rect (205, 575, 40, 20), "Count");
				// Follows the same rule as the other lock rows: probability in the shared array
				// slot, count in the colour's own field.
				blueLockCount = GUI.TextField (new Rect (250, 575, 25, 20), blueLockCount, 3);
			}

			abool = GUI.Toggle(new Rect(0, 600, 120, 20), negBugSurprise[24], "Orange Lock");
			negBugSurprise[24] = abool;
			if(abool){
				GUI.Label(new Rect(130, 600, 30, 20), "Prob");
				negBugSurpriseProb[24] = GUI.TextField(new Rect(165, 600, 25, 20), negBugSurpriseProb[24], 3);
				GUI.Label (new Rect (205, 600, 40, 20), "Count");
				orangeLockCount = GUI.TextField (new Rect (250, 600, 25, 20), orangeLockCount, 3);
			}

			abool = GUI.Toggle(new Rect(0, 625, 120, 20), negBugSurprise[25], "Purple Lock");
			negBugSurprise[25] = abool;
			if(abool){
				GUI.Label(new Rect(130, 625, 30, 20), "Prob");
				negBugSurpriseProb[25] = GUI.TextField(new Rect(165, 625, 25, 20), negBugSurpriseProb[25], 3);
				GUI.Label (new Rect (205, 625, 40, 20), "Count");
				purpleLockCount = GUI.TextField (new Rect (250, 625, 25, 20), purpleLockCount, 3);
			}

			abool = GUI.Toggle(new Rect(0, 650, 120, 20), negBugSurprise[26], "Yellow Lock");
			negBugSurprise[26] = abool;
			if(abool){
				GUI.Label(new Rect(130, 650, 30, 20), "Prob");
				negBugSurpriseProb[26] = GUI.TextField(new Rect(165, 650, 25, 20), negBugSurpriseProb[26], 3);
				GUI.Label (new Rect (205, 650, 40, 20), "Count");
				yellowLockCount = GUI.TextField (new Rect (250, 650, 25, 20), yellowLockCount, 3);
			}

			abool = GUI.Toggle(new Rect(0, 675, 120, 20), negBugSurprise[27], "Green Lock");
			negBugSurprise[27] = abool;
			if(abool){
				GUI.Label(new Rect(130, 675, 30, 20), "Prob");
				negBugSurpriseProb[27] = GUI.TextField(new Rect(165, 675, 25, 20), negBugSurpriseProb[27], 3);
				GUI.Label (new Rect (205, 675, 40, 20), "Count");
				greenLockCount = GUI.TextField (new Rect (250, 675, 25, 20), greenLockCount, 3);
			}

			abool = GUI.Toggle(new Rect(0, 700, 120, 20), negBugSurprise[28], "Red Lock");
			negBugSurprise[28] = abool;
			if(abool){
				GUI.Label(new Rect(130, 700, 30, 20), "Prob");
				negBugSurpriseProb[28] = GUI.TextField(new Rect(165, 700, 25, 20), negBugSurpriseProb[28], 3);
				GUI.Label (new Rect (205, 700, 40, 20), "Count");
				redLockCount = GUI.TextField (new Rect (250, 700, 25, 20), redLockCount, 3);
			}

			abool = GUI.Toggle(new Rect(0, 725, 120, 20), negBugSurprise[29], "Pink Lock");
			negBugSurprise[29] = abool;
			if(abool){
				GUI.Label(new Rect(130, 725, 30, 20), "Prob");
				negBugSurpriseProb[29] = GUI.TextField(new Rect(165, 725, 25, 20), negBugSurpriseProb[29], 3);
				GUI.Label (new Rect (205, 725, 40, 20), "Count");
				// The last negative row. Its bottom at 745 fits inside the 800 px content height.
				pinkLockCount = GUI.TextField (new Rect (250, 725, 25, 20), pinkLockCount, 3);
			}

#endregion
			// Closes the negative scroll view inside the same if that opened it, so Begin and End
			// calls always match in number.
			GUI.EndScrollView();
		}


		//-------------------IDs of the Bugs-------------------

		//positive bug move
		GUI.Label(new Rect(2, 300, 100, 20), "Pos Bug Move:");
		// This row is drawn outside every scroll view and every section toggle, so the three move
		// fields are always visible at y 300. Each is capped at 2 characters, so "99" is the
		// longest value that fits.
		posBugMove = GUI.TextField(new Rect(90, 300, 30, 20), posBugMove,2);

		GUI.Label(new Rect(132, 300, 100, 20), "Neg Bug Move:");
		// Drawn in the same row at x 220, with the same 2-character raw-text limit as the positive
		// field.
		negBugMove = GUI.TextField(new Rect(220, 300, 30, 20), negBugMove,2);

		GUI.Label(new Rect(262, 300, 100, 20), "Spider Move:");
		// The third interval is at x 350. Like the other two, it is kept as text with no numeric
		// parsing here.
		spiderMove = GUI.TextField(new Rect(350, 300, 30, 20), spiderMove,2);

		// GUI.Button returns true only on the pass that handles the click, so this block runs once
		// per click and not on every redraw.
		if (GUI.Button (new Rect (400, 300, 80, 20), "Menu")) {
			BackToBlockScreen();
		}
	}
}
