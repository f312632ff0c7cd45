using UnityEngine;
using System;
using System.Linq;
public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Picks a random outcome for a bug or spider on block b and applies it. type "1" draws from
	/// the positive tables and applies the result here. "0" draws from the negative tables and
	/// hands the id to nagativeGenerations. "2" draws from the spider tables and hands the id to
	/// spiderGenerations. Any other string does nothing. Each branch uses the same
	/// cumulative-weight scan when its weight list is non-empty, and a uniform fallback otherwise.
	/// </summary>
	private void generateAsPerPro(BlockManager b, string type)
	{
		if (type == "1") {
			// Reuses the block's existing candy, or attaches one from GetNewCandy, so every case
			// below has a candy to recolor or upgrade.
			if (b._Candy == null) {
				b._Candy = GetNewCandy (b._Candy);
			
			}
			
			// Snaps the candy onto the block's local x and y with z at 0, before any effect is
			// applied.
			b._Candy.transform.localPosition = new Vector3 (b._Block.localPosition.x, b._Block.localPosition.y, 0);
			int x = 0;
			int Id=0;
			// posBugSurpriseProb holds weights parallel to the ids in posBugSurprise. They are
			// compared against a draw from 0 to 99, so they behave as percentages.
			if(posBugSurpriseProb.Count>0){
				// With integer arguments Random.Range returns an int from 0 to 99 inclusive, which
				// is stored here as a float.
				float i = UnityEngine.Random.Range (0, 100);
				// For each k the inner loop sums weights 0 through k, and the first k whose
				// running total exceeds the draw wins. Example: weights 20, 30, 50 and a draw of
				// 35 give totals 20 (no) and then 50 (yes), so x is 1. If the weights add up to no
				// more than the draw, nothing matches and x stays 0, the first entry.
				for (int k = 0; k < posBugSurpriseProb.Count; k++) {
					float iTemp = 0;
					for (int j = k; j >= 0; j--) {
						
						iTemp = iTemp + posBugSurpriseProb [j];
					}
					if (i < iTemp) {
						x = k;
						break;
					}
				}
				// Reads the id at the chosen index. posBugSurprise needs at least as many entries
				// as the weight list, or this index throws.
				Id= posBugSurprise[x];
			}
			else{
				// Used when no weights are set: an int from 0 to 65. Id 0 matches no case, so the
				// candy stays as placed. Ids above 65 come only through posBugSurprise.
				Id=UnityEngine.Random.Range (0, 66);//pos bug
			}
			// Ids fall in runs. 1-7 recolor only. 8-24 and 74-89 add a power effect, with or
			// without a recolor. 25-32 make move candies, 33-40 color blast, 41-48 surprise power,
			// 49-56 keys, 57-64 time candies, 65 a dragon and 66-73 a cross. Ids outside 1 to 89
			// match no case.
			switch (Id)
			{
					
			// Cases 1 to 7 only recolor the candy with the matching color index.
			case 1:				
				changeCandyColor (b._Candy, 1); 					
				break;
			case 2:					
				changeCandyColor (b._Candy, 2);					
				break;
			case 3:					
				changeCandyColor (b._Candy, 3); 					
				break;
			case 4:				
				changeCandyColor (b._Candy, 4);
				break;
			case 5:				
				changeCandyColor (b._Candy, 5); 					
				break;
			case 6:					
				changeCandyColor (b._Candy, 6);					
				break;
			case 7:					
				changeCandyColor (b._Candy, 7); 					
				break;
			case 8:				
				// AddPowerEffectToCandy runs as a coroutine, so the effect plays out over later
				// frames after this method returns.
				StartCoroutine (AddPowerEffectToCandy (b, 4, false));
				break;
			case 9:					
				// Random.Range(1, 3) with ints yields 1 or 2, so the effect kind is picked between
				// those two. Cases 10 to 16 do the same after recoloring with indices 1 to 7.
				StartCoroutine (AddPowerEffectToCandy (b, UnityEngine.Random.Range (1, 3), false));					
				break;
			case 10:		
				changeCandyColor (b._Candy, 1); 					
				StartCoroutine (AddPowerEffectToCandy (b, UnityEngine.Random.Range (1, 3), false));					
				break;
			case 11:					
				changeCandyColor (b._Candy, 2);
				StartCoroutine (AddPowerEffectToCandy (b, UnityEngine.Random.Range (1, 3), false));				
				break;
			case 12:	
				changeCandyColor (b._Candy, 3); 
				StartCoroutine (AddPowerEffectToCandy (b, UnityEngine.Random.Range (1, 3), false));					
				break;
			case 13:					
				changeCandyColor (b._Candy, 4);	
				StartCoroutine (AddPowerEffectToCandy (b, UnityEngine.Random.Range (1, 3), false));				
				break;
			case 14:					
				changeCandyColor (b._Candy, 5); 
				StartCoroutine (AddPowerEffectToCandy (b, UnityEngine.Random.Range (1, 3), false));					
				break;
			case 15:					
				changeCandyColor (b._Candy, 6);	
				StartCoroutine (AddPowerEffectToCandy (b, UnityEngine.Random.Range (1, 3), false));				
				break;
			case 16:					
				changeCandyColor (b._Candy, 7); 
				StartCoroutine (AddPowerEffectToCandy (b, UnityEngine.Random.Range (1, 3), false));					
				break;
			case 17:					
				// Cases 17 to 24 add effect 3, and 18 to 24 recolor first with indices 1 to 7.
				StartCoroutine (AddPowerEffectToCandy (b, 3, false));					
				break;
			case 18:			
				changeCandyColor (b._Candy, 1);
				StartCoroutine (AddPowerEffectToCandy (b, 3, false));			
				break;
			case 19:					
				changeCandyColor (b._Candy, 2);
				StartCoroutine (AddPowerEffectToCandy (b, 3, false));		
				break;
			case 20:	
				changeCandyColor (b._Candy, 3);
				StartCoroutine (AddPowerEffectToCandy (b, 3, false));		
				break;
			case 21:					
				changeCandyColor (b._Candy, 4);
				StartCoroutine (AddPowerEffectToCandy (b, 3, false));						
				break;
			case 22:	
				changeCandyColor (b._Candy, 5);
				StartCoroutine (AddPowerEffectToCandy (b, 3, false));			
				break;
			case 23:	
				changeCandyColor (b._Candy, 6);
				StartCoroutine (AddPowerEffectToCandy (b, 3, false));				
				break;
			case 24:	
				changeCandyColor (b._Candy, 7);
				StartCoroutine (AddPowerEffectToCandy (b, 3, false));				
				break;
			case 25:
				// Cases 25 to 32 turn the candy into a move-adding candy, each passing its own
				// color's count field. Cases 26 to 32 recolor first.
				GenerateMovesAddCandy(b._Candy, normalMoveCount);
				break;
			case 26:
				changeCandyColor (b._Candy, 1);		
				GenerateMovesAddCandy(b._Candy, blueMoveCount);
				break;
			case 27:
				changeCandyColor (b._Candy, 2);
				GenerateMovesAddCandy(b._Candy, orangeMoveCount);
				break;
			case 28:	
				changeCandyColor (b._Candy, 3);
				GenerateMovesAddCandy(b._Candy, purpleMoveCount);
				break;
			case 29:	
				changeCandyColor (b._Candy, 4);
				GenerateMovesAddCandy(b._Candy, yellowMoveCount);						
				break;
			case 30:
				changeCandyColor (b._Candy, 5);
				GenerateMovesAddCandy(b._Candy, greenMoveCount);	
				break;
			case 31:	
				changeCandyColor (b._Candy, 6);
				GenerateMovesAddCandy(b._Candy, redMoveCount);
				break;
			case 32:
				changeCandyColor (b._Candy, 7);
				GenerateMovesAddCandy(b._Candy, pinkMoveCount);
				break;
			case 33:
				// Cases 33 to 40 build a color-blast candy with color index 0 to 7 and that
				// color's count. These ids also update the order tallied under id 22 below.
				GenerateColorBlastCandy (b._Candy, 0, false, normalHcCount); 				
				break;
			case 34:					
				GenerateColorBlastCandy (b._Candy, 1, false, blueHcCount);					
				break;
			case 35:					
				GenerateColorBlastCandy (b._Candy, 2, false, orangeHcCount); 				
				break;
			case 36:					
				GenerateColorBlastCandy (b._Candy, 3, false, purpleHcCount);					
				break;
			case 37:					
				GenerateColorBlastCandy (b._Candy, 4, false, yellowHcCount);					
				break;
			case 38:					
				GenerateColorBlastCandy (b._Candy, 5, false, greenHcCount); 					
				break;
			case 39:					
				GenerateColorBlastCandy (b._Candy, 6, false, redHcCount);					
				break;
			case 40:					
				GenerateColorBlastCandy (b._Candy, 7, false, pinkHcCount); 					
				break;
			case 41:					
				// Cases 41 to 48 build a surprise-power candy per color index 0 to 7 with that
				// color's gift count. They feed the order tallied under id 20 below.
				GenerateSurprisePowerCandy (b._Candy, 0, false ,normalGiftCount);					
				break;
			case 42:					
				GenerateSurprisePowerCandy (b._Candy, 1, false,blueGiftCount); 					
				break;
			case 43:					
				GenerateSurprisePowerCandy (b._Candy, 2, false, orangeGiftCount);					
				break;
			case 44:	
				GenerateSurprisePowerCandy (b._Candy, 3, false,purpleGiftCount);					
				break;
			case 45:	
				GenerateSurprisePowerCandy (b._Candy, 4, false,yellowGiftCount);					
				break;
			case 46:					
				GenerateSurprisePowerCandy (b._Candy, 5, false ,greenGiftCount);					
				break;
			case 47:					
				GenerateSurprisePowerCandy (b._Candy, 6, false, redGiftCount); 					
				break;
			case 48:					
				GenerateSurprisePowerCandy (b._Candy, 7, false,pinkGiftCount);					
				break;
			case 49:					
				// Cases 49 to 56 place a key with color index 0 to 7.
				GenerateKey(b._Candy, 0); 					
				break;
			case 50:					
				GenerateKey(b._Candy, 1);					
				break;
			case 51:
				GenerateKey(b._Candy, 2);					
				break;
			case 52:					
				GenerateKey(b._Candy, 3);					
				break;
			case 53:					
				GenerateKey(b._Candy, 4); 					
				break;
			case 54:					
				GenerateKey(b._Candy, 5);					
				break;
			case 55:					
				GenerateKey(b._Candy, 6);					
				break;
			case 56:					
				GenerateKey(b._Candy, 7); 					
				break;
			case 57:
				// Cases 57 to 64 mirror 25 to 32 but build time-adding candies from the per-color
				// time counts.
				GenerateTimeAddCandy(b._Candy, normalTimeCount);
				break;
			case 58:
				changeCandyColor (b._Candy, 1);		
				GenerateTimeAddCandy(b._Candy, blueTimeCount);
				break;
			case 59:
				changeCandyColor (b._Candy, 2);
				GenerateTimeAddCandy(b._Candy, orangeTimeCount);
				break;
			case 60:	
				changeCandyColor (b._Candy, 3);
				GenerateTimeAddCandy(b._Candy, purpleTimeCount);
				break;
			case 61:	
				changeCandyColor (b._Candy, 4);
				GenerateTimeAddCandy(b._Candy, yellowTimeCount);						
				break;
			case 62:
				changeCandyColor (b._Candy, 5);
				GenerateTimeAddCandy(b._Candy, greenTimeCount);	
				break;
			case 63:	
				changeCandyColor (b._Candy, 6);
				GenerateTimeAddCandy(b._Candy, redTimeCount);
				break;
			case 64:
				changeCandyColor (b._Candy, 7);
				GenerateTimeAddCandy(b._Candy, pinkTimeCount);
				break;
			case 65:					
				GenerateDragon(b._Candy);					
				break;
				
			case 66:
				// Cases 66 to 73 place a cross with color index 0 to 7.
				GenerateCross(b._Candy,0);
				break;
			case 67:				
				GenerateCross(b._Candy,1); 					
				break;
			case 68:					
				GenerateCross(b._Candy,2);					
				break;
			case 69:					
				GenerateCross(b._Candy,3); 					
				break;
			case 70:					
				GenerateCross(b._Candy,4);					
				break;
			case 71:					
				GenerateCross(b._Candy,5);					
				break;
			case 72:					
				GenerateCross(b._Candy,6);					
				break;
			case 73:					
				GenerateCross(b._Candy,7); 					
				break;
			case 74:				
				// Cases 74 to 81 add effect 2, and 82 to 89 add effect 1. In each run, every id
				// after the first recolors with 1 to 7 first.
				StartCoroutine (AddPowerEffectToCandy (b, 2, false));
				break;
			case 75:					
				changeCandyColor (b._Candy, 1); 
				StartCoroutine (AddPowerEffectToCandy (b, 2, false));					
				break;
			case 76:					
				changeCandyColor (b._Candy, 2);
				StartCoroutine (AddPowerEffectToCandy (b, 2, false));					
				break;
			case 77:					
				changeCandyColor (b._Candy, 3); 
				StartCoroutine (AddPowerEffectToCandy (b, 2, false));					
				break;
			case 78:					
				changeCandyColor (b._Candy, 4);
				StartCoroutine (AddPowerEffectToCandy (b, 2, false));					
				break;
			case 79:					
				changeCandyColor (b._Candy, 5); 
				StartCoroutine (AddPowerEffectToCandy (b, 2, false));					
				break;
			case 80:					
				changeCandyColor (b._Candy, 6);
				StartCoroutine (AddPowerEffectToCandy (b, 2, false));					
				break;
			case 81:					
				changeCandyColor (b._Candy, 7);
				StartCoroutine (AddPowerEffectToCandy (b, 2, false));					
				break;
			case 82:					
				StartCoroutine (AddPowerEffectToCandy (b, 1, false));					
				break;
			case 83:					
				changeCandyColor (b._Candy, 1);
				StartCoroutine (AddPowerEffectToCandy (b, 1, false));					
				break;
			case 84:					
				changeCandyColor (b._Candy, 2);
				StartCoroutine (AddPowerEffectToCandy (b, 1, false));					
				break;
			case 85:					
				changeCandyColor (b._Candy, 3);
				StartCoroutine (AddPowerEffectToCandy (b, 1, false));					
				break;
			case 86:					
				changeCandyColor (b._Candy, 4);
				StartCoroutine (AddPowerEffectToCandy (b, 1, false));					
				break;
			case 87:					
				changeCandyColor (b._Candy, 5);
				StartCoroutine (AddPowerEffectToCandy (b, 1, false));					
				break;
			case 88:					
				changeCandyColor (b._Candy, 6);
				StartCoroutine (AddPowerEffectToCandy (b, 1, false));					
				break;
			case 89:					
				changeCandyColor (b._Candy, 7);
				StartCoroutine (AddPowerEffectToCandy (b, 1, false));					
				break;
				
			}
			// For a color-blast id (33 to 40), if order 22 is on the level its required count
			// rises by one. The text then shows required minus colorBlastCounter. Example:
			// required 5 and counter 2 become required 6, shown as 4.
			if(Id>32 && Id<41){

			// orderNo and orderCounts are parallel lists, and IndexOf returns the first matching
			// slot.
			if(orderNo.Contains(22)){
					int porderIndex=orderNo.IndexOf(22);
					orderCounts[porderIndex]=orderCounts[porderIndex]+1;
					int j=orderCounts[porderIndex];
					colBlastTxt.text = (j-colorBlastCounter).ToString ();
				}
		}
		// Same bookkeeping for surprise-power ids 41 to 48, against order 20 and
		// surprisePowerCandyCounter.
		if(Id>40 && Id<49){//Gift
				
				if(orderNo.Contains(20)){
					int porderIndex=orderNo.IndexOf(20);
					orderCounts[porderIndex]=orderCounts[porderIndex]+1;
					int j=orderCounts[porderIndex];
					surPowTxt.text = (j-surprisePowerCandyCounter).ToString ();
				}
			}
			
		} else if (type == "0") {
			int x = 0;
			int Id=0;
			// The negative branch uses its own weight and id lists with the same cumulative scan.
			// Unlike the positive branch, it does not place a candy here; that is left to
			// nagativeGenerations.
			if(negBugSurpriseProb.Count>0){
				float i = UnityEngine.Random.Range (0, 100);
				for (int k = 0; k < negBugSurpriseProb.Count; k++) {
					float iTemp = 0;
					for (int j = k; j >= 0; j--) {
						
						iTemp = iTemp + negBugSurpriseProb [j];
					}
					if (i < iTemp) {
						x = k;
						break;
					}
				}
				Id=negBugSurprise[x];
			}
			else{
				// Fallback when no negative weights are set: an int from 0 to 29.
				Id=UnityEngine.Random.Range (0, 30); //negBug
			}

			// When helpDevilStage is 2, the drawn id is discarded: showPowers runs and id 16 is
			// forced.
			if(helpDevilStage==2){
				showPowers();
				Id=16;
			}

			nagativeGenerations(b,Id);			
		
		
		}
		else if (type=="2")
		{
			int x = 0;
			int Id=0;
			// The spider branch runs the same scan over spiderSurpriseProb and spiderSurprise.
			if(spiderSurpriseProb.Count>0){
				float i = UnityEngine.Random.Range (0, 100);
				for (int k = 0; k < spiderSurpriseProb.Count; k++) {
					float iTemp = 0;
					for (int j = k; j >= 0; j--) {
						
						iTemp = iTemp + spiderSurpriseProb [j];
					}
					if (i < iTemp) {
						x = k;
						break;
					}
				}
				Id=spiderSurprise[x];
			}
			else{
				// The fallback gives 0 to 5, so only cases 0 to 5 of spiderGenerations can come
				// from it. Cases 6 to 11 need entries in spiderSurprise.
				Id=UnityEngine.Random.Range (0, 6);	//for spiders
			}

			spiderGenerations(b,Id);
		
		}
	}


	/// <summary>
	/// Applies spider outcome caseId to cells starting at b, moving to higher row and column ids.
	/// Only cells of block types 42 to 47 change. Cases 0 to 5 turn cells into spiders: even cases
	/// use "spider2" and type 49, odd cases "spider1" and type 48. Cases 6 to 11 turn cells into
	/// jelly: even cases make double jelly (type 42), odd cases single jelly (type 43). Cases 0, 1,
	/// 6 and 7 cover a 2x2 square, cases 2, 3, 8 and 9 two cells in b's row, and cases 4, 5, 10 and
	/// 11 two cells in b's column.
	/// </summary>
	void spiderGenerations(BlockManager b,int caseId){
		
		// Candy reuse and placement work as in generateAsPerPro, even though the cases below only
		// edit the cells.
		if (b._Candy == null) {
			b._Candy = GetNewCandy (b._Candy);
		}
		b._Candy.transform.localPosition = new Vector3 (b._Block.localPosition.x, b._Block.localPosition.y, 0);

		// Sprite names used by the jelly cases 6 to 11.
		string NormalJelly = "Jelly";
		string DoubleJelly = "DoubleJelly";
		switch (caseId) {
		// Covers the full 2x2 square with b at its lowest row and column ids. Cells past the last
		// row or column are skipped.
		case 0:			
			
			
			for (int i = 0; i < 2; i++) {
				for (int j = 0; j < 2; j++) {
					// Only upper bounds are checked, so row and column ids are taken as
					// non-negative.
					if (b._RowID + i < TotalRowCount && b._ColumnID + j < TotalColumnCount) {
						BlockManager bTemp = _BlockList [b._RowID + i] [b._ColumnID + j];
						// Only types 42 to 47 are converted. Other cells are left alone, including
						// earlier spider cells of types 48 and 49, so repeated outcomes do not
						// convert them again.
						if (bTemp._BlockType > 41 && bTemp._BlockType < 48) {
							tk2dSprite sInner = bTemp._BlockInnerSprite;
							tk2dSprite sOuter = bTemp._BlockOuterSprite;
							// Jelly already on the cell is removed from jellyCounter before it is
							// overwritten: 2 for types 42 and 44, 1 for 43 and 45, none for 46 and
							// 47. updateJellyTxt refreshes the display after each change.
							if (bTemp._BlockType == 42 || bTemp._BlockType == 44) {
								jellyCounter -= 2;
								updateJellyTxt ();
							} else if (bTemp._BlockType == 43 || bTemp._BlockType == 45) {
								jellyCounter -= 1;
								updateJellyTxt ();
							}
							sInner.gameObject.SetActive (true);
							sInner.color = new Color (1f, 1f, 1f, 1f);							
							sInner.spriteId = sInner.GetSpriteIdByName ("spider2");
							// Type 49 marks the cell as holding the "spider2" sprite.
							bTemp._BlockType = 49;
						}
					}
				}
			}
			
			
			break;
		case 1:			
			
			for (int i = 0; i < 2; i++) {
				for (int j = 0; j < 2; j++) {
					if (b._RowID + i < TotalRowCount && b._ColumnID + j < TotalColumnCount) {
						BlockManager bTemp = _BlockList [b._RowID + i] [b._ColumnID + j];
						if (bTemp._BlockType > 41 && bTemp._BlockType < 48) {
							tk2dSprite sInner = bTemp._BlockInnerSprite;
							tk2dSprite sOuter = bTemp._BlockOuterSprite;
							if (bTemp._BlockType == 42 || bTemp._BlockType == 44) {
								jellyCounter -= 2;
								updateJellyTxt ();
							} else if (bTemp._BlockType == 43 || bTemp._BlockType == 45) {
								jellyCounter -= 1;
								updateJellyTxt ();
							}
							sInner.gameObject.SetActive (true);
							sInner.color = new Color (1f, 1f, 1f, 1f);
							sInner.spriteId = sInner.GetSpriteIdByName ("spider1");
							// Same as case 0, but with "spider1" and type 48.
							bTemp._BlockType = 48;
						}
					}
				}
			}
			
			break;
		case 2:			
			for (int i = 0; i < 2; i++) {
				for (int j = 0; j < 2; j++) {
					if (b._RowID + i < TotalRowCount && b._ColumnID + j < TotalColumnCount) {
						BlockManager bTemp = _BlockList [b._RowID + i] [b._ColumnID + j];
						if (bTemp._BlockType > 41 && bTemp._BlockType < 48) {
							tk2dSprite sInner = bTemp._BlockInnerSprite;
							tk2dSprite sOuter = bTemp._BlockOuterSprite;
							if (bTemp._BlockType == 42 || bTemp._BlockType == 44) {
								jellyCounter -= 2;
								updateJellyTxt ();
							} else if (bTemp._BlockType == 43 || bTemp._BlockType == 45) {
								jellyCounter -= 1;
								updateJellyTxt ();
							}
							sInner.gameObject.SetActive (true);
							sInner.color = new Color (1f, 1f, 1f, 1f);
							
							sInner.spriteId = sInner.GetSpriteIdByName ("spider2");
							bTemp._BlockType = 49;
						}
					}
					
				}
				// This break sits in the outer loop after the inner loop finishes, so only i = 0
				// runs: the two cells in b's row.
				break;
			}
			break;
		case 3:			
			for (int i = 0; i < 2; i++) {
				for (int j = 0; j < 2; j++) {
					if (b._RowID + i < TotalRowCount && b._ColumnID + j < TotalColumnCount) {
						BlockManager bTemp = _BlockList [b._RowID + i] [b._ColumnID + j];
						if (bTemp._BlockType > 41 && bTemp._BlockType < 48) {
							tk2dSprite sInner = bTemp._BlockInnerSprite;
							tk2dSprite sOuter = bTemp._BlockOuterSprite;
							if (bTemp._BlockType == 42 || bTemp._BlockType == 44) {
								jellyCounter -= 2;
								updateJellyTxt ();
							} else if (bTemp._BlockType == 43 || bTemp._BlockType == 45) {
								jellyCounter -= 1;
								updateJellyTxt ();
							}
							sInner.gameObject.SetActive (true);
							sInner.color = new Color (1f, 1f, 1f, 1f);							
							sInner.spriteId = sInner.GetSpriteIdByName ("spider1");
							bTemp._BlockType = 48;
						}
					}
					
				}
				// As in case 2, only b's row is covered, here with "spider1" and type 48.
				break;
			}
			break;
		case 4:			
			for (int i = 0; i < 2; i++) {
				for (int j = 0; j < 2; j++) {
					if (b._RowID + i < TotalRowCount && b._ColumnID + j < TotalColumnCount) {
						BlockManager bTemp = _BlockList [b._RowID + i] [b._ColumnID + j];
						if (bTemp._BlockType > 41 && bTemp._BlockType < 48) {
							tk2dSprite sInner = bTemp._BlockInnerSprite;
							tk2dSprite sOuter = bTemp._BlockOuterSprite;
							if (bTemp._BlockType == 42 || bTemp._BlockType == 44) {
								jellyCounter -= 2;
								updateJellyTxt ();
							} else if (bTemp._BlockType == 43 || bTemp._BlockType == 45) {
								jellyCounter -= 1;
								updateJellyTxt ();
							}
							sInner.gameObject.SetActive (true);
							sInner.color = new Color (1f, 1f, 1f, 1f);
							sInner.spriteId = sInner.GetSpriteIdByName ("spider2");
							bTemp._BlockType = 49;
						}
					}
					// This break ends the inner loop after j = 0, so the outer loop covers b and
					// the cell one row on in the same column.
					break;
					
				}
			}
			break;
		case 5:			
			for (int i = 0; i < 2; i++) {
				for (int j = 0; j < 2; j++) {
					if (b._RowID + i < TotalRowCount && b._ColumnID + j < TotalColumnCount) {
						BlockManager bTemp = _BlockList [b._RowID + i] [b._ColumnID + j];
						if (bTemp._BlockType > 41 && bTemp._BlockType < 48) {
							tk2dSprite sInner = bTemp._BlockInnerSprite;
							tk2dSprite sOuter = bTemp._BlockOuterSprite;
							if (bTemp._BlockType == 42 || bTemp._BlockType == 44) {
								jellyCounter -= 2;
								updateJellyTxt ();
							} else if (bTemp._BlockType == 43 || bTemp._BlockType == 45) {
								jellyCounter -= 1;
								updateJellyTxt ();
							}
							sInner.gameObject.SetActive (true);
							sInner.color = new Color (1f, 1f, 1f, 1f);
							
							sInner.spriteId = sInner.GetSpriteIdByName ("spider1");
							bTemp._BlockType = 48;
						}
					}
					// As in case 4, a single column of two cells, with "spider1" and type 48.
					break;
					
				}
			}
			break;
		case 6:				
			for (int i = 0; i < 2; i++) {
				for (int j = 0; j < 2; j++) {
					if (b._RowID + i < TotalRowCount && b._ColumnID + j < TotalColumnCount) {
						BlockManager bTemp = _BlockList [b._RowID + i] [b._ColumnID + j];
						if (bTemp._BlockType > 41 && bTemp._BlockType < 48) {
							
							tk2dSprite sInner = bTemp._BlockInnerSprite;
							tk2dSprite sOuter = bTemp._BlockOuterSprite;
							if (bTemp._BlockType == 42 || bTemp._BlockType == 44) {
								jellyCounter -= 2;
								updateJellyTxt ();
							} else if (bTemp._BlockType == 43 || bTemp._BlockType == 45) {
								jellyCounter -= 1;
								updateJellyTxt ();
							}
							
							sInner.color = new Color (1f, 1f, 1f, 1f);
							sInner.gameObject.SetActive (true);
							
							// The old jelly count is removed first, then double jelly adds 2 and
							// sets type 42. Example: a type 43 cell goes down 1 and then up 2, a
							// net gain of 1.
							sInner.spriteId = sInner.GetSpriteIdByName (DoubleJelly);
							jellyCounter += 2;							
							updateJellyTxt ();
							bTemp._BlockType = 42;
						}
					}
				}
			}
			
			break;
		case 7:			
			for (int i = 0; i < 2; i++) {
				for (int j = 0; j < 2; j++) {
					if (b._RowID + i < TotalRowCount && b._ColumnID + j < TotalColumnCount) {
						BlockManager bTemp = _BlockList [b._RowID + i] [b._ColumnID + j];
						if (bTemp._BlockType > 41 && bTemp._BlockType < 48) {
							tk2dSprite sInner = bTemp._BlockInnerSprite;
							tk2dSprite sOuter = bTemp._BlockOuterSprite;
							if (bTemp._BlockType == 42 || bTemp._BlockType == 44) {
								jellyCounter -= 2;
								updateJellyTxt ();
							} else if (bTemp._BlockType == 43 || bTemp._BlockType == 45) {
								jellyCounter -= 1;
								updateJellyTxt ();
							}
							
							sInner.color = new Color (1f, 1f, 1f, 1f);
							sInner.gameObject.SetActive (true);
							// Single jelly adds 1 to jellyCounter and sets type 43 across the full
							// 2x2 square.
							sInner.spriteId = sInner.GetSpriteIdByName (NormalJelly);
							jellyCounter += 1;							
							updateJellyTxt ();
							bTemp._BlockType = 43;
							
						}
						
					}
				}	
				
			}
			break;
		case 8:			
			for (int i = 0; i < 2; i++) {
				for (int j = 0; j < 2; j++) {
					if (b._RowID + i < TotalRowCount && b._ColumnID + j < TotalColumnCount) {
						BlockManager bTemp = _BlockList [b._RowID + i] [b._ColumnID + j];
						if (bTemp._BlockType > 41 && bTemp._BlockType < 48) {
							tk2dSprite sInner = bTemp._BlockInnerSprite;
							tk2dSprite sOuter = bTemp._BlockOuterSprite;
							if (bTemp._BlockType == 42 || bTemp._BlockType == 44) {
								jellyCounter -= 2;
								updateJellyTxt ();
							} else if (bTemp._BlockType == 43 || bTemp._BlockType == 45) {
								jellyCounter -= 1;
								updateJellyTxt ();
							}
							
							sInner.color = new Color (1f, 1f, 1f, 1f);
							sInner.gameObject.SetActive (true);
							sInner.spriteId = sInner.GetSpriteIdByName (DoubleJelly);
							jellyCounter += 2;							
							updateJellyTxt ();
							bTemp._BlockType = 42;							
						}
						
					}
				}
				// Row-only coverage as in case 2, with double jelly.
				break;
			}
			break;
		case 9:			
			
			for (int i = 0; i < 2; i++) {
				for (int j = 0; j < 2; j++) {
					if (b._RowID + i < TotalRowCount && b._ColumnID + j < TotalColumnCount) {
						BlockManager bTemp = _BlockList [b._RowID + i] [b._ColumnID + j];
						if (bTemp._BlockType > 41 && bTemp._BlockType < 48) {
							tk2dSprite sInner = bTemp._BlockInnerSprite;
							tk2dSprite sOuter = bTemp._BlockOuterSprite;
							if (bTemp._BlockType == 42 || bTemp._BlockType == 44) {
								jellyCounter -= 2;
								updateJellyTxt ();
							} else if (bTemp._BlockType == 43 || bTemp._BlockType == 45) {
								jellyCounter -= 1;
								updateJellyTxt ();
							}
							sInner.color = new Color (1f, 1f, 1f, 1f);
							sInner.gameObject.SetActive (true);							
							sInner.spriteId = sInner.GetSpriteIdByName (NormalJelly);
							jellyCounter += 1;							
							updateJellyTxt ();
							bTemp._BlockType = 43;							
						}
						
					}
				}
				// Row-only coverage as in case 2, with single jelly.
				break;
			}
			break;
			
		case 10:			
			for (int i = 0; i < 2; i++) {
				for (int j = 0; j < 2; j++) {
					if (b._RowID + i < TotalRowCount && b._ColumnID + j < TotalColumnCount) {
						BlockManager bTemp = _BlockList [b._RowID + i] [b._ColumnID + j];
						if (bTemp._BlockType > 41 && bTemp._BlockType < 48) {
							tk2dSprite sInner = bTemp._BlockInnerSprite;
							tk2dSprite sOuter = bTemp._BlockOuterSprite;
							if (bTemp._BlockType == 42 || bTemp._BlockType == 44) {
								jellyCounter -= 2;
								updateJellyTxt ();
							} else if (bTemp._BlockType == 43 || bTemp._BlockType == 45) {
								jellyCounter -= 1;
								updateJellyTxt ();
							}
							sInner.color = new Color (1f, 1f, 1f, 1f);
							sInner.gameObject.SetActive (true);
							sInner.spriteId = sInner.GetSpriteIdByName (DoubleJelly);
							jellyCounter += 2;							
							updateJellyTxt ();
							bTemp._BlockType = 42;								
						}
						// Either break leaves the inner loop after j = 0, so case 10 covers b and
						// the next row's cell in the same column with double jelly.
						break;
						
					}
					break;
				}
			}			
			break;
			
		case 11:			
			for (int i = 0; i < 2; i++) {
				for (int j = 0; j < 2; j++) {
					if (b._RowID + i < TotalRowCount && b._ColumnID + j < TotalColumnCount) {
						BlockManager bTemp = _BlockList [b._RowID + i] [b._ColumnID + j];
						if (bTemp._BlockType > 41 && bTemp._BlockType < 48) {
							tk2dSprite sInner = bTemp._BlockInnerSprite;
							tk2dSprite sOuter = bTemp._BlockOuterSprite;
							if (bTemp._BlockType == 42 || bTemp._BlockType == 44) {
								jellyCounter -= 2;
								updateJellyTxt ();
							} else if (bTemp._BlockType == 43 || bTemp._BlockType == 45) {
								jellyCounter -= 1;
								updateJellyTxt ();
							}
							
							sInner.color = new Color (1f, 1f, 1f, 1f);
							sInner.gameObject.SetActive (true);
							
							sInner.spriteId = sInner.GetSpriteIdByName (NormalJelly);
							jellyCounter += 1;							
							updateJellyTxt ();
							bTemp._BlockType = 43;
							
						}
						
					}
					// Column-only coverage as in case 4, with single jelly.
					break;
				}	
				
			}	
			break;
		}
	}
}
