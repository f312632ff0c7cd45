/*
 * Handles taps that use board powers and decides how a level ends. Each power method casts a ray
 * from the mouse position through boardCam and maps the hit object's tag to a BlockManager with
 * GetBlockByIndex. It then changes that block or its candy and hands it to the ccms board object,
 * whose UpdateMatchBlocks and CheckAllAffectedColumns coroutines clear and settle the board, in
 * that order. Update polls ccms each frame and starts levelResult, which reports completion,
 * failure or a rescue offer to GamePlayController, at most once while levelResultCalled stays set.
 * OnGUI and its window callbacks draw creator-only controls for level, speed and continue options.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GameProcess : MonoBehaviour {
	/// <summary>
	/// Fires a special candy under the pointer as if it had been matched. Input is disabled for the
	/// whole coroutine and re-enabled at the end, even when the ray hits nothing or the candy does
	/// not qualify.
	/// </summary>
	private IEnumerator TriggerPower()
	{
		ccms.DisableGameInput();
		Ray r = boardCam.ScreenPointToRay(Input.mousePosition) ;
		// The ray is limited to 10 units and to the layers in mask 256, so taps on other colliders
		// count as a miss.
		RaycastHit2D rayhit = Physics2D.Raycast(r.origin, r.direction, 10.0f, 256);
		GameObject BlockObject = (rayhit.collider != null) ? rayhit.transform.gameObject : null;
		if(BlockObject != null){
			BlockManager Block = GetBlockByIndex(BlockObject.tag);
			if(Block._Candy != null){
				int candyTag = int.Parse(Block._Candy.tag);
				// Clamp equals the input only when it is already in range, so this accepts candy
				// tags 1 through 4; for example, tag 5 clamps to 4 and is skipped.
				if(candyTag == Mathf.Clamp(candyTag,1,4))
				{
					ccms.reduceMoveCounter();
					triggerPower = false;
					// The column is recorded once so that CheckAllAffectedColumns refills it after
					// the match is cleared.
					if(!ccms.affectedColumns.Contains(Block._ColumnID)){
						ccms.affectedColumns.Add(Block._ColumnID);
					}
					ccms.addToMatchedBlock(new List<BlockManager>{Block},false,0);
					// Clearing must finish before the affected columns are checked, which is why
					// both coroutines are yielded in sequence.
					yield return StartCoroutine (ccms.UpdateMatchBlocks (0,false));
					yield return StartCoroutine (ccms.CheckAllAffectedColumns (true, false));
				}
			}
		}
		ccms.EnableGameInput();
	}
	
	/// <summary>
	/// Starts the scissor animation on a candy tagged "12". It runs synchronously, disables input
	/// and does not re-enable it within this method. The tapped block is handed to s_sciessorPower
	/// through its b field before the animation trigger fires.
	/// </summary>
	void tearThisSurprisePower(){
		Ray r = boardCam.ScreenPointToRay(Input.mousePosition) ;
		RaycastHit2D rayhit = Physics2D.Raycast(r.origin, r.direction, 10.0f, 256);
		GameObject BlockObject = (rayhit.collider != null) ? rayhit.transform.gameObject : null;
		if(BlockObject != null){
			BlockManager Block = GetBlockByIndex(BlockObject.tag);
			if(Block != null && Block._Candy != null && Block._Candy.tag == "12") {
				ccms.DisableGameInput();
				tearSurprisePower = false;
				ccms.endPowerBtnAnim(power9);
				GameObject occgo = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/sciessorPower",true);
				// The prefab is parented to this object, so it is placed and lifetime-bound with
				// the GameProcess hierarchy.
				occgo.transform.parent = transform;
				Transform SceissorAnimation = occgo.transform.FindChild("SceissorAnimation");
				SceissorAnimation.GetComponent<s_sciessorPower>().b = Block;
				SceissorAnimation.GetComponent<Animator>().SetTrigger("StartSceissorAnimation");
			}
		}
	}
	
	/// <summary>
	/// Places a chosen power on an empty board cell: only a block whose candy tag is "0" and whose
	/// type is 39 through 49 qualifies.
	/// </summary>
	private void MakePower(int type){
		Ray r = boardCam.ScreenPointToRay(Input.mousePosition) ;
		RaycastHit2D rayhit = Physics2D.Raycast(r.origin, r.direction, 10.0f, 256);
		GameObject BlockObject = (rayhit.collider != null) ? rayhit.transform.gameObject : null;
		if(BlockObject != null){
			BlockManager Block = GetBlockByIndex(BlockObject.tag);
			if(Block != null && Block._Candy != null && Block._Candy.tag == "0" && (Block._BlockType > 38 && Block._BlockType < 50)) {
				// A placement sparkle is shown at the tapped block before any power is added.
				Transform OccSparkle = ParticleSpawner.ParticlePool.Spawn("bomb power place") ;
				OccSparkle.position = BlockObject.transform.position;
				// Every make-power flag is cleared and both the power2 and power3 button
				// animations end, whatever type was requested.
				makeStripePower1 = false;
				makeStripePower2 = false;
				makeWrapPower = false;
				makePlusPower = false;
				makeRainbowPower = false;
				ccms.endPowerBtnAnim(power2);
				ccms.endPowerBtnAnim(power3);
				// Types 1 and 2 skip the tap-to-generate animation; types 3, 4 and 6 end it. Types
				// 3 and 6 also pass true as the sixth argument to AddPowerEffectToCandy. Any other
				// type still clears the flags and shows the sparkle but adds no effect.
				if(type==1)
				{
					StartCoroutine(ccms.AddPowerEffectToCandy(Block,1,false,true,false,false,0));
				}
				else if(type==2)
				{
					StartCoroutine(ccms.AddPowerEffectToCandy(Block,2,false,true,false,false,0));
				}
				else if(type==3)
				{	
					StartCoroutine(ccms.endTapToGeneratePowerAnim());
					StartCoroutine(ccms.AddPowerEffectToCandy(Block,3,false,true,false,true,0));
				}
				else if(type==4)
				{
					StartCoroutine(ccms.endTapToGeneratePowerAnim());
					StartCoroutine(ccms.AddPowerEffectToCandy(Block,4,false,true,false,false,0));
				}
				else if(type==6)
				{
					StartCoroutine(ccms.endTapToGeneratePowerAnim());
					StartCoroutine(ccms.AddPowerEffectToCandy(Block,6,false,true,false,true,0));
					
				}
			}
		}
	}
	
	/// <summary>
	/// Breaks the tapped block's obstacles with the hammer power, updating jelly and stone counters
	/// before the board resolves. withCandy decides whether the candy on the block is also cleared
	/// as a match. Input is disabled throughout and re-enabled at the end.
	/// </summary>
	private IEnumerator HammerPower(bool withCandy = false){
		ccms.DisableGameInput();
		Ray r = boardCam.ScreenPointToRay(Input.mousePosition) ;
		RaycastHit2D rayhit = Physics2D.Raycast(r.origin, r.direction, 10.0f, 256);
		GameObject BlockObject = (rayhit.collider != null) ? rayhit.transform.gameObject : null;
		if(BlockObject != null){
			hammerPower = false;
			breakPower = false;
			BlockManager Block = GetBlockByIndex(BlockObject.tag);


			// A block that is not type 2 is removed from InfectedBlocks so it stops being tracked
			// as infected.
			if(Block._BlockType != 2 && ccms.InfectedBlocks.Contains(Block)){
				ccms.InfectedBlocks.Remove(Block);	
		}

		// A type can be in one jelly list and one stone list at once, and both counters then drop.
		// For example, type 4 is single jelly and four-stone, so jelly falls by 1 and stone by 4.
		// Type 30 is double jelly and single stone, giving −2 and −1.
		List<int> doubleJellyBlock = new List<int>{3,6,9,12,15,18,21,24,27,30,33,36,39,42,44};
		List<int> singleJellyBlock = new List<int>{4,7,10,13,16,19,22,25,28,31,34,37,40,43,45};
		List<int> singleStoneBlock = new List<int>{12,13,14,15,16,17,30,31,32,33,34,35};
		List<int> doubleStoneBlock = new List<int>{9,10,11,27,28,29};
		List<int> tripleStoneBlock = new List<int>{6,7,8,24,25,26};
		List<int> fourStoneBlock = new List<int>{3,4,5,21,22,23};

		if(doubleJellyBlock.Contains(Block._BlockType))
		{
			ccms.jellyCounter = ccms.jellyCounter - 2;
			ccms.updateJellyTxt();
		}
		if(singleJellyBlock.Contains(Block._BlockType))
		{
			ccms.jellyCounter = ccms.jellyCounter - 1;
			ccms.updateJellyTxt();
		}

		if(singleStoneBlock.Contains(Block._BlockType))
		{
			ccms.stoneCounter = ccms.stoneCounter - 1;
			ccms.updateStoneTxt();
		}
		if(doubleStoneBlock.Contains(Block._BlockType))
		{
			ccms.stoneCounter = ccms.stoneCounter - 2;
			ccms.updateStoneTxt();
		}
		if(tripleStoneBlock.Contains(Block._BlockType))
		{
			ccms.stoneCounter = ccms.stoneCounter - 3;
			ccms.updateStoneTxt();
		}
		if(fourStoneBlock.Contains(Block._BlockType))
		{
			ccms.stoneCounter = ccms.stoneCounter - 4;
			ccms.updateStoneTxt();
		}

			// Without a candy, only blocks above type 2 are hidden and set to type 47. With a
			// candy the block is always hidden and set to type 46.
			if(Block._Candy == null){
				if(Block._BlockType > 2){
					Block._BlockInnerSprite.color = new Color(0,0,0,0);
					Block._BlockOuterSprite.color = new Color(0,0,0,0);
					Block._BlockType = 47;
				}
			}	
			else{
				// A candy tagged "8" is added straight to matchedBlock, without going through
				// addToMatchedBlock.
				if(Block._Candy.tag == "8"){
					if(!ccms.matchedBlock.Contains(Block)){
						ccms.matchedBlock.Add(Block);
					}
				}
				Block._BlockInnerSprite.color = new Color(0,0,0,0);
				Block._BlockOuterSprite.color = new Color(0,0,0,0);
				Block._BlockType = 46;
			}
			// The block and its column are registered with duplicate checks so later passes
			// process them once.
			if(!ccms.affectedBlockTemp.Contains(Block)){
				ccms.affectedBlockTemp.Add(Block);
			}
			if(!ccms.affectedColumns.Contains(Block._ColumnID)){
				ccms.affectedColumns.Add(Block._ColumnID);
			}
			if(withCandy)
				ccms.addToMatchedBlock(new List<BlockManager>{Block},false,0);
			yield return StartCoroutine(ccms.UpdateMatchBlocks(0,false));
			yield return StartCoroutine(ccms.CheckAllAffectedColumns(true, false));
		}
		ccms.EnableGameInput();
	}
	
	/// <summary>
	/// Hammer-hits the tapped block with an animation, then downgrades its energy or matches it.
	/// countMove controls whether a move is spent. withCandy lets a type 46 block be matched
	/// instead of downgraded.
	/// </summary>
	private IEnumerator reduceEnergy(bool countMove = true, bool withCandy = false){
		ccms.DisableGameInput();
		Ray r = boardCam.ScreenPointToRay(Input.mousePosition) ;
		RaycastHit2D rayhit = Physics2D.Raycast(r.origin, r.direction, 10.0f, 256);
		GameObject BlockObject = (rayhit.collider != null) ? rayhit.transform.gameObject : null;
		if(BlockObject != null){
			GameObject HammerHitter = (GameObject) Instantiate(Resources.Load("prefabs/Hammer-hitter"));
			HammerHitter.transform.parent = BlockObject.transform;
			// The hitter is placed slightly below and in front of the block; the local Z offset
			// puts it in front of the board.
			HammerHitter.transform.localPosition = new Vector3(0f,-0.4f,-0.75f);
			HammerHitter.GetComponent<Animator>().enabled = true;
			// The 0.4 second pause lets the hit animation land before the block changes.
			yield return new WaitForSeconds(0.4f);
			if(countMove)
				ccms.reduceMoveCounter();
			reduceEnergyPower = false;
			ccms.endPowerBtnAnim(power2);
			BlockManager Block = GetBlockByIndex(BlockObject.tag);
			if(withCandy){
				if(Block._BlockType == 46){
					ccms.addToMatchedBlock(new List<BlockManager>{Block},false,0);
				}
				else{
					ccms.DowngradeBlockEnergy(Block,false,true);
				}	
			}
			else	
				ccms.DowngradeBlockEnergy(Block,false,true);	
			// The hitter is destroyed only after both board passes finish, so it stays visible
			// through the clearing.
			yield return StartCoroutine(ccms.UpdateMatchBlocks(0,false));
			yield return StartCoroutine(ccms.CheckAllAffectedColumns(true, false));
			Destroy(HammerHitter);	
			// afterMove is started but not awaited, so input is re-enabled straight away while it
			// runs.
			StartCoroutine(ccms.afterMove(false,true));
		}
		ccms.EnableGameInput();
	}
	
	#region MONOBEHAVIOUR METHODS

    #region GAME SPEED SLIDER

    /// <summary>
    /// Draws the creator-only debug controls. GUI.matrix scales a 320 by 480 layout to the screen;
    /// for example, on 640 by 960 both scale factors are 2. The zero-angle rotation leaves the axes
    /// unchanged.
    /// </summary>
    void OnGUI()
    {   if (GameEditor.withCreator)
    {
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, new Vector3(1.0f, 1.0f, 1.0f)), new Vector3(Screen.width / 320f, Screen.height / 480f, 1));


            // While Constants.toggle is set, the level selector window is shown. Otherwise a small
            // button reopens it. In both states a button labelled with the current score shuffles
            // the board.
            if (Constants.toggle == true)
            {
                windowRect = GUI.Window(0, windowRect, levelSelectorWindow, "Level Selector");

                if (GUI.Button(new Rect(65, 10, 100, 20), "" + (ccms.levelScore)))
                {
                    StartCoroutine(ccms.ShuffleBoard(false));
                }
            }
            else
            {

                if (GUI.Button(new Rect(10, 50, 20, 20), ""))
                {
                    Constants.toggle = !Constants.toggle;
                }


                if (GUI.Button(new Rect(35, 50, 100, 20), "" + (ccms.levelScore)))
                {
                    StartCoroutine(ccms.ShuffleBoard(false));
                }
            }
        }
    }

    /// <summary>
    /// Window callback for the level selector. It edits Constants.LevelNo and restarts play through
    /// GameController by coroutine name.
    /// </summary>
    void levelSelectorWindow(int windowID)
    {
        if (GameEditor.withCreator)
        {
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, new Vector3(1.0f, 1.0f, 1.0f)), new Vector3(Screen.width / 320f, Screen.height / 480f, 1));
            if (GUI.Button(new Rect(130, 5, 20, 20), "X"))
            {
                Constants.toggle = !Constants.toggle;
            }

            // Pre never goes below level 1: at level 1 the number is written back unchanged. Pre,
            // Next and Play all parse LevelNo with int.Parse, so non-numeric text in the field
            // throws FormatException.
            if (GUI.Button(new Rect(5, 30, 50, 20), "Pre"))
            {
                int CurrentLevelNo = int.Parse(Constants.LevelNo);
                if (CurrentLevelNo > 1)
                {

                    CurrentLevelNo = CurrentLevelNo - 1;


                }
                Constants.LevelNo = CurrentLevelNo.ToString();

                // In special mode the special level number is kept in step with LevelNo, because
                // levelResult reports CurrentSpecialLevelNo in that mode.
                if (s_episodeScreen.IsSpecialMode)
                {

                    Constants.CurrentSpecialLevelNo = CurrentLevelNo.ToString();
                }

                GameController.instance.StartCoroutine("restartGamePlay");


            }
            if (GUI.Button(new Rect(100, 30, 50, 20), "Next"))
            {
                int CurrentLevelNo = int.Parse(Constants.LevelNo);

                CurrentLevelNo = CurrentLevelNo + 1;

                Constants.LevelNo = CurrentLevelNo.ToString();
                if (s_episodeScreen.IsSpecialMode)
                {

                    Constants.CurrentSpecialLevelNo = CurrentLevelNo.ToString();
                }
                GameController.instance.StartCoroutine("restartGamePlay");
            }
            // The text field allows at most 4 characters and writes edits straight into
            // Constants.LevelNo on each GUI pass.
            Constants.LevelNo = GUI.TextField(new Rect(55, 30, 45, 20), Constants.LevelNo, 4);

            if (GUI.Button(new Rect(5, 55, 70, 20), "Edit"))
            {


                if (GameEditor.withCreator)
                    Application.LoadLevel("GameEditor");
            }
            if (GUI.Button(new Rect(80, 55, 70, 20), "Play"))
            {
                if (s_episodeScreen.IsSpecialMode)
                {

                    Constants.CurrentSpecialLevelNo = int.Parse(Constants.LevelNo).ToString();
                }
                GameController.instance.StartCoroutine("restartGamePlay");
            }









            GUI.Label(new Rect(10, 80, 80, 40), "Game Speed : ");
            Constants.GameSpeed = GUI.TextField(new Rect(100, 80, 50, 20), Constants.GameSpeed);
            GUI.Label(new Rect(10, 100, 80, 40), "Candy Speed : ");
            Constants.CandyFallSpeed = GUI.TextField(new Rect(100, 100, 50, 20), Constants.CandyFallSpeed);
            Constants.loadAlternative = GUI.Toggle(new Rect(5, 125, 145, 20), Constants.loadAlternative, "Alternate");
            // Apply stores both speeds as strings in PlayerPrefs. It parses them with the
            // invariant culture so that "1.5" reads the same in every locale, then applies them to
            // Time.timeScale and ccms.BlockMoveTime.
            if (GUI.Button(new Rect(5, 150, 145, 20), "Apply"))
            {
                PlayerPrefs.SetString("GameSpeed", Constants.GameSpeed);
                PlayerPrefs.SetString("CandyFallSpeed", Constants.CandyFallSpeed);
                Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
                ccms.BlockMoveTime = float.Parse(Constants.CandyFallSpeed, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
    #endregion
    /// <summary>
    /// Checks for the end of a level each frame, but only while ccms reports that the board can be
    /// swiped, so an ending is not taken mid-cascade. levelResultCalled latches so levelResult
    /// starts once. A game over is ignored after the continue prompt has set askedOnce.
    /// </summary>
    void Update(){
				if(ccms != null){
					if(ccms.canBeSwiped()){
						if(ccms.gameOver && !ccms.askedOnce && !levelResultCalled){
							GameController.instance.isGamePaused = true;
							levelResultCalled = true;
							StartCoroutine(levelResult(0));
						}else if(ccms.sugerCrushComplete && !levelResultCalled){
							GameController.instance.isGamePaused = true;
							levelResultCalled = true;
							StartCoroutine(levelResult(1));
						}
					}
				}
	}
	/// <summary>
	/// Ends the level with result 1 for completion or 0 otherwise. Completion goes to
	/// OnLevelCompleted. Otherwise the remaining objectives are gathered and sent to OnLevelFailed
	/// when ccms.noMatchCase is set, or to OnLevelRescue when it is not.
	/// </summary>
	IEnumerator levelResult(int result){
		
		ccms.saveDragonBar();
		
		ccms.stopOnFireInBetween();
		if(result == 1)
		{
		}
		else
		{
			if(ccms.girlAnim != null)
			{
				ccms.girlAnim.playAudio("LevelFailed", 0);
			}
			
			if(ccms.bossMode)
			{
				ccms.joker.GetComponent<jokerScript>().jokerWin = true;
			}
		}
		  // Completion reports the special level number in special mode and the regular LevelNo
		  // otherwise, along with score, time counter and stars.
		  if(result == 1){

        if (s_episodeScreen.IsSpecialMode)
        {


            GamePlayController.instance.OnLevelCompleted(new LevelCompleteData(int.Parse(Constants.CurrentSpecialLevelNo), ccms.levelScore, ccms.timeCounter, ccms.starsInLevel, 0));

        }
        else
        {
            GamePlayController.instance.OnLevelCompleted(new LevelCompleteData(int.Parse(Constants.LevelNo), ccms.levelScore, ccms.timeCounter, ccms.starsInLevel, 0));

        }





        }
        else {


            // Yielding a bool in a Unity coroutine only waits one frame; it does not wait for the
            // value to become true.
            yield return ccms.canBeSwiped();

            ccms.DisableGameInput();
            yield return new WaitForSeconds(2);
            ccms.stopOnFireInBetween();
            Transform GamePlayUI = gameObject.transform.FindChild("GamePlayUI");
            Transform ObjectiveRootContainer = GamePlayUI.FindChild("ObjectiveContainer");
           
            List<objectiveStatus> objList  = new List<objectiveStatus>();
            string remainingObjString = string.Empty;
            // Only active objective entries count. Each contributes its sprite name and count
            // text, and a count of zero or less marks it done.
            foreach(Transform t in ObjectiveRootContainer){
                if (t.gameObject.activeSelf == true)
                {
                    string name = t.FindChild("img-objective").GetComponent<tk2dSprite>().CurrentSprite.name;
                    string counter = t.FindChild("txt-Count").GetComponent<EasyFontTextMesh>().text;
                    bool status = (int.Parse(counter) <= 0) ? true : false;
                    objList.Add(new objectiveStatus(name, counter, status));
                    remainingObjString += (counter + "_");
                }
            }
            // The trailing underscore is trimmed: counts "3" and "0" build "3_0_", which becomes
            // "3_0".
            if (remainingObjString.Length > 0)
            {
                remainingObjString = remainingObjString.Substring(0, (remainingObjString.Length - 1));
            }


            if (!s_episodeScreen.IsSpecialMode)
            {

                // Episodes hold 15 levels split into parts of 10 and 5. For level 27: episode is
                // ceil(1.8) = 2, position 12, part 2, in-part index 2. For level 30 the position 0
                // becomes 15, giving part 2, index 5. For level 25 the position is 10, giving part
                // 1, and index 0 becomes 10.
                int EpisodeNo = Mathf.CeilToInt(float.Parse(Constants.LevelNo) / 15);
                int levelWiseLevelID = int.Parse(Constants.LevelNo) % 15;
                if (levelWiseLevelID == 0)
                {
                    levelWiseLevelID = 15;
                }
                int part = (levelWiseLevelID <= 10) ? 1 : 2;

                levelWiseLevelID = levelWiseLevelID % 10;

                if (levelWiseLevelID == 0)
                {
                    levelWiseLevelID = 10;
                }

                GameController.instance.LogFlurryEvent("Episode_" + EpisodeNo + "_Remaining_Objective_Part_" + part, levelWiseLevelID + "_Level_" + Constants.LevelNo + "_Remaining_Objective", remainingObjString);
            }

            // The failure reason is "Time" in Time mode and "Move" in every other mode.
            if (ccms.noMatchCase){
                string reason = "Time";
                if (ccms.mode.Equals("Time")){
                    reason = "Time";
                }
                else {
                    reason = "Move";
                }



                if (s_episodeScreen.IsSpecialMode) {

                    //Call End Level Failed function
                    GamePlayController.instance.OnLevelFailed(new LevelFailedData(int.Parse(Constants.CurrentSpecialLevelNo), ccms.levelScore, reason, 0, objList, remainingObjString));

                } else {

                    //Call End Level Failed function
                    GamePlayController.instance.OnLevelFailed(new LevelFailedData(int.Parse(Constants.LevelNo), ccms.levelScore, reason, 0, objList, remainingObjString));
                }



            }
        
            else{



                if (s_episodeScreen.IsSpecialMode)
                {

                    //Call End Level Rescue function
                 GamePlayController.instance.OnLevelRescue(new LevelRescueData(int.Parse(Constants.CurrentSpecialLevelNo), ccms.levelScore, 0, objList, remainingObjString));
                }
                else
                {

                    //Call End Level Rescue function
                 GamePlayController.instance.OnLevelRescue(new LevelRescueData(int.Parse(Constants.LevelNo), ccms.levelScore, 0, objList, remainingObjString));
                }
              
            }
            ccms.stopOnFireInBetween();
		}
	}
	/// <summary>
	/// Handles a plain tap on a candy. Tags 1 to 3, 20 and 27 fire as a match. Tag 4 cycles a
	/// butterfly through ColorComb. Tag 22 cycles a teddy candy once its doneChange text reads "0".
	/// Only block types 42 through 47 qualify.
	/// </summary>
	private IEnumerator triggerThis(GameObject go){	
		BlockManager Block;
		if(go != null)
		{
			Block = GetBlockByIndex(go.tag);
			
			if(Block != null && Block._BlockType > 41 && Block._BlockType <48  && Block._Candy != null){
			
				int candyTag = int.Parse(Block._Candy.tag);
				if(candyTag == Mathf.Clamp(candyTag,1,3) || (candyTag == 20 || candyTag == 27))
				{
                    if (!s_episodeScreen.IsSpecialMode)
                    {


                        // The tap-blast analytics event is logged only on regular levels 1, 2 and
                        // 3.
                        if (Constants.LevelNo == "1" || Constants.LevelNo == "2" || Constants.LevelNo == "3")
                        {


                            GameController.instance.LogFlurryEvent("Game_Play_Rainbow_Power_Behave_Tap", "2_Level_1_2_3_Power_Tap_Blast_Count", "Tap_Power_Blast_count");


                        }



                    }


                    // Move bookkeeping runs before the candy is matched. afterMove is not started
                    // in this branch.
                    ccms.updateMovesCountText(true);
					ccms.setVarBeforeMove();
					yield return new WaitForSeconds (0);
					if(!ccms.affectedColumns.Contains(Block._ColumnID)){
						ccms.affectedColumns.Add(Block._ColumnID);
					}
					ccms.addToMatchedBlock(new List<BlockManager>{Block},false,0);
					yield return StartCoroutine (ccms.UpdateMatchBlocks (0,false));
					yield return StartCoroutine (ccms.CheckAllAffectedColumns (true, false));
				}
				else if(candyTag == 4)
				{
					int status = PlayerPrefs.GetInt("rainbowTapedOnce",0);
					if(status == 0 && GameController.instance.isHelpOnScreen == false)
					{
						PlayerPrefs.SetInt("rainbowTapedOnce",1);
						WebCallBack.instance.Set_StoreData("rainbowTapedOnce",PlayerPrefs.GetInt("rainbowTapedOnce").ToString());
						PlayerPrefs.Save();	
					}
					StartCoroutine(PlayClip(ButterflyChangeClip, 0f));
					tk2dSprite CandySprite =Block._Candy.GetComponent<tk2dSprite>();
					// Candy names start with "Candy_", so character 6 is the colour digit;
					// "Candy_3" gives 3.
					int currentClip = int.Parse(Block._Candy.name.Substring(6,1));
					int no = currentClip;
					// If the digit is not in ColorComb, IndexOf returns −1 and the next branch
					// picks ColorComb[0]. The cycle runs through each colour, then at the last
					// colour shows butterflyMain while keeping that digit, and from butterflyMain
					// returns to the first colour.
					int indexNo = ColorComb.IndexOf(no);
					if(indexNo < (ColorComb.Count - 1))
					{
						if(CandySprite.CurrentSprite.name.Equals("butterflyMain"))
						{
							no = ColorComb[0];
						}
						else
						{
							no = ColorComb[indexNo + 1];
						}
						string candyName = CandySprite.name.Substring(0,6) + no.ToString() + "_Fish_Wrapper";
						CandySprite.spriteId = CandySprite.GetSpriteIdByName(candyName);	
					}
					else
					{
						if(!CandySprite.CurrentSprite.name.Equals("butterflyMain"))
						{
							CandySprite.spriteId = CandySprite.GetSpriteIdByName("butterflyMain");
						}
						else
						{
							no = ColorComb[0];
							string candyName = CandySprite.name.Substring(0,6) + no.ToString() + "_Fish_Wrapper";
							CandySprite.spriteId = CandySprite.GetSpriteIdByName(candyName);
						}
					}
					// After the rename, the object in _GarbageList that already had the new
					// seven-character name takes the old name and its matching sprite, so the
					// candy and that object trade identities.
					string oldName = Block._Candy.name.Substring(0,7);
					Block._Candy.name = Block._Candy.name.Substring(0,6) + no.ToString() + ",Chocolate";
					foreach(GameObject g in ccms._GarbageList)
					{
						if(g.name.Equals(Block._Candy.name.Substring(0,7)))
						{
							g.name = oldName;
							tk2dSprite CandySprite1 = g.GetComponent<tk2dSprite>();
							CandySprite1.spriteId = CandySprite1.GetSpriteIdByName(CandySprite1.name.Substring(0,7));
							break;
						}
					}
				}
				else if(candyTag == 22)
				{

					// The doneChange child's text acts as a gate: the teddy only changes while it
					// reads "0". Input is disabled here and not re-enabled within this method.
					if(((TextMesh)Block._Candy.transform.FindChild("doneChange").GetComponent<TextMesh>()).text == "0")
					{
						
						ccms.DisableGameInput();
						tk2dSprite CandySprite = Block._Candy.GetComponent<tk2dSprite>();
					
						int candyNo = 1;	
						// A teddy sprite becomes the first colour, or colour 7 when
						// helpTeddySecondStage is 1. Otherwise the colour advances through
						// ColorComb and wraps to the first. Stage 3 forces 7 on any step that does
						// not wrap.
						if(CandySprite.CurrentSprite.name.Equals("teddy"))
						{
							StartCoroutine(PlayClip(ccms.slPopBalloon, 0f));
							candyNo = ColorComb[0];
							
							if(ccms.helpTeddySecondStage == 1)
							{
								candyNo = 7;
							}
							CandySprite.spriteId = CandySprite.GetSpriteIdByName(CandySprite.name.Substring(0,6) + candyNo.ToString() + "_ObjA");
							Block._Candy.name = "Candy_"+candyNo;
							Transform particle = ParticleSpawner.ParticlePool.Spawn("6 layer fugga blast");
							particle.transform.position = new Vector3(Block._Candy.transform.position.x,Block._Candy.transform.position.y, Block._Candy.transform.position.z - 0.1f);	
						}
						else
						{
							StartCoroutine(PlayClip(ButterflyChangeClip, 0f));
							
							candyNo = int.Parse(Block._Candy.name.Substring(6,1));
							int indexNo = ColorComb.IndexOf(candyNo);
							
							if(indexNo < (ColorComb.Count - 1))
							{
								candyNo = ColorComb[indexNo + 1];
								if(ccms.helpTeddySecondStage == 3)
								{
									candyNo = 7;
								}
								CandySprite.spriteId = CandySprite.GetSpriteIdByName(CandySprite.name.Substring(0,6) + candyNo.ToString() + "_ObjA");
								Block._Candy.name = "Candy_" + candyNo;	
								
							}
							else
							{
								candyNo = ColorComb[0];
								CandySprite.spriteId = CandySprite.GetSpriteIdByName(CandySprite.name.Substring(0,6) + candyNo.ToString() + "_ObjA");
								Block._Candy.name = "Candy_" + candyNo;	
								
								
							}
							Transform teddyChange = ParticleSpawner.ParticlePool.Spawn("teddyChange" + candyNo);
							teddyChange.transform.position = new Vector3(Block._Candy.transform.position.x,Block._Candy.transform.position.y, Block._Candy.transform.position.z - 0.1f);
						}
						string oldName = Block._Candy.name.Substring(0,7);
						// The name is reset to the bare "Candy_" plus digit before the garbage
						// swap, so the seven-character comparison below matches pooled names.
						Block._Candy.name = Block._Candy.name.Substring(0,6) + candyNo.ToString();
						foreach(GameObject g in ccms._GarbageList)
						{
							if(g.name.Equals(Block._Candy.name.Substring(0,7)))
							{
								g.name = oldName;
								tk2dSprite CandySprite1 =g.GetComponent<tk2dSprite>();
								CandySprite1.spriteId = CandySprite1.GetSpriteIdByName(CandySprite1.name.Substring(0,7));
								break;
							}
						}
						
						if(!ccms.affectedBlockTemp.Contains(Block)){
							ccms.affectedBlockTemp.Add(Block);
						}
						
						// The changed block goes through the column check and afterMove without
						// counting a move, and both are awaited in order.
						yield return StartCoroutine (ccms.CheckAllAffectedColumns (false, true));
						yield return StartCoroutine (ccms.afterMove (false, true));
					}
				
				}
			}
		}
	}

	/// <summary>
	/// Runs the standard resolution order: clear matches, check affected columns, then start
	/// afterMove without waiting for it. countMove is passed through to afterMove.
	/// </summary>
	public IEnumerator callChecking(bool countMove = true){
		yield return StartCoroutine (ccms.UpdateMatchBlocks (0,false));
		yield return StartCoroutine (ccms.CheckAllAffectedColumns (true, false));
		StartCoroutine(ccms.afterMove(countMove,true));
	}
	
	/// <summary>
	/// Window callback for the continue prompt. The timer is stopped on every GUI pass of this
	/// window and restarted only by a button.
	/// </summary>
	void AskForContinue(int windowID)
	{
		ccms.stopTimer();
		if(GUI.Button(new Rect(20,65,110,50), "Continue Play"))
		{
			ccms.gameOver = false;
			ccms.gameComplete = false;
			ccms.askedOnce = true;
			ccms.sugerCrushComplete = false;
			ccms.startTimer();
		}
		if (GUI.Button(new Rect(150,65,60,50), "Edit"))
		{
			Application.LoadLevel("GameEditor");
		}
		if (GUI.Button(new Rect(230,65,60,50), "Replay"))
		{
			Application.LoadLevel("GamePlay");
		}
		if(ccms.mode.Equals("Time"))
		{
			// Extra Time or Extra Move adds 5 to the relevant counter and shows it. It clears
			// askedOnce, so the next game over is handled again.
			if (GUI.Button(new Rect(220,5,90,50), "Extra Time"))
			{
				ccms.timeCounter = ccms.timeCounter + 5;
				moveortimeCounter.GetComponent<TextMesh>().text = ccms.timeCounter.ToString();
				ccms.gameOver = false;
				ccms.gameComplete = false;
				ccms.askedOnce = false;
				ccms.sugerCrushComplete = false;
				ccms.startTimer();
			}
		}
		else
		{
			if (GUI.Button(new Rect(220,5,90,50), "Extra Move"))
			{
				ccms.moveCounter = ccms.moveCounter + 5;
				moveortimeCounter.GetComponent<TextMesh>().text = ccms.moveCounter.ToString();
				ccms.gameOver = false;
				ccms.gameComplete = false;
				ccms.askedOnce = false;
				ccms.sugerCrushComplete = false;
				ccms.startTimer();
			}
		}
	}
    #endregion
}
