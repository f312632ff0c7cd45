/*
 * Runs the once-a-second level clock, animates the two kinds of candy swap, and updates the score
 * stars, order counters and a few effects. Timer reschedules itself under the string name "Timer",
 * so startTimer and stopTimer control one running chain. Each tick counts down a timed level and,
 * in moving mode, shifts every row and column whose interval divides the tick count.
 * SwipeThisCandys advances at most one tutorial stage and resets move state through
 * setVarBeforeMove. It then animates both candies, swaps the blocks' _Candy references and hands
 * off to match checking or afterMove, while ReplaceThisCandys swaps instantly and rechecks the
 * affected columns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Timers;

public partial class GamePlay : MonoBehaviour {

	/// <summary>
	/// Fades the three dots, the cloud and the black overlay to alpha while girlBlur moves the
	/// opposite way, so alpha 0.25 leaves the blur at 0.75. Each call rebuilds the colour as white,
	/// so any tint these sprites had is replaced.
	/// </summary>
	private void updateCloudOpecity(float alpha){ 
		objectiveInstruction.transform.FindChild ("dot1").GetComponent<tk2dSprite>().color=new Color(1f, 1f, 1f,alpha); 
		objectiveInstruction.transform.FindChild ("dot2").GetComponent<tk2dSprite>().color=new Color(1f, 1f, 1f,alpha);
		objectiveInstruction.transform.FindChild ("dot3").GetComponent<tk2dSprite>().color=new Color(1f, 1f, 1f,alpha);
		objectiveInstruction.transform.FindChild ("cloud").GetComponent<tk2dSprite>().color=new Color(1f, 1f, 1f,alpha);
		objectiveInstruction.transform.FindChild ("black").GetComponent<SpriteRenderer>().color=new Color(1f, 1f, 1f,alpha);
		objectiveInstruction.transform.FindChild ("girl").FindChild("girlBlur").GetComponent<tk2dSprite>().color=new Color(1f, 1f, 1f,1f-alpha);
	}
	
	/// <summary>
	/// One tick of the clock: it waits a second, does that tick's work and then starts itself
	/// again, unless a timed level has just reached zero.
	/// </summary>
	IEnumerator  Timer(){
		yield return new WaitForSeconds(1);
		bool stop=false;
		if(mode.Equals("Time")){
			// In Time mode timeCounter is the seconds left, and it is shown through the same text
			// routine as the move counter.
			timeCounter--;
			updateMovesCountText(timeCounter,false);
			if(timeCounter==0){
				stop=true;
				// Entries 0 to 2 are read unconditionally, so objectives must hold at least three
				// elements; entries 3 to 6 count only when present, and anything past index 6 is
				// ignored. The level is complete only when every flag that is read is false.
				if(!objectives[0] && !objectives[1] && !objectives[2] && (objectives.Length>3?!objectives[3]:true) && (objectives.Length>4?!objectives[4]:true) && (objectives.Length>5?!objectives[5]:true) && (objectives.Length>6?!objectives[6]:true)){gameComplete=true;}else{gameOver=true;}
				// A completed level runs SugerCrush at most once, guarded by askedOnce, with input
				// disabled first. If that cannot happen and the level was not lost, both outcome
				// flags are cleared again.
				if (canBeSwiped() && gameComplete && !askedOnce) {
					DisableGameInput();
					askedOnce = true;
					StartCoroutine(SugerCrush ());
				} else if (!gameOver) {gameOver=false;gameComplete=false;} 
			}	
		}
		// In moving mode moveTimeCounter counts ticks, and a row or column shifts on each tick
		// that is a multiple of its interval: interval 3 moves at ticks 3, 6, 9 and so on.
		if(MovingMode==1){
			moveTimeCounter++;
			if(canBeSwiped()){
				if(swipeRowId.Count>0){
					List<int> Rowlist=new List<int>();
					List<int> Direction=new List<int>();
					// The loop is bounded by the interval list and indexes the id and direction
					// lists with the same i, so those lists must be at least as long as the
					// interval list.
					for(int i=0;i<swipeRowInterval.Count;i++){
						if(moveTimeCounter%swipeRowInterval[i]==0){
							Rowlist.Add(swipeRowId[i]);
							Direction.Add(swipeRowDirection[i]);
						}
					}
					if(Rowlist.Count>0){
						// All rows that fall due on this tick shift in one call, and the coroutine
						// waits for it so the row and column shifts never overlap.
						yield return StartCoroutine(SwipeRows(Rowlist,Direction));
					}
				}//End If
				if(swipeColId.Count>0){
					List<int> Collist=new List<int>();
					List<int> Direction=new List<int>();
					for(int i=0;i<swipeColInterval.Count;i++){
						if(moveTimeCounter%swipeColInterval[i]==0){
							Collist.Add(swipeColId[i]);
							Direction.Add(swipeColDirection[i]);
						}
					}
					if(Collist.Count>0){
						yield return StartCoroutine(SwipeColomns(Collist,Direction));
					}
				}//End If
				// Input is re-enabled on every tick where canBeSwiped holds, even when nothing
				// shifted.
				EnableGameInput();
				GameController.instance.EnableTouch();
			}//End If
		}//End if MovingMode
		// The next tick is scheduled only after any shifts have finished, so a long shift
		// stretches that tick past one second.
		if(!stop){StartCoroutine("Timer");}
	}

	/// <summary>
	/// Stopping before starting keeps a single Timer chain; two chains would each decrement
	/// timeCounter and run the clock twice as fast. Levels that are neither timed nor moving never
	/// start it.
	/// </summary>
	public	void startTimer(){
		if(mode.Equals("Time") || MovingMode == 1){
			StopCoroutine ("Timer");
			StartCoroutine ("Timer");
		}
	}

	public	void stopTimer(){StopCoroutine ("Timer");}

	/// <summary>
	/// Reads t's position only after the one-second wait, so the pooled stars effect appears where
	/// t is at that moment, offset by -2 in z.
	/// </summary>
	IEnumerator butterEndAnim(Transform t, string id){
		yield return new WaitForSeconds(1f);
		Transform butterflyEndAnim = ParticleSpawner.ParticlePool.Spawn("butterColorStars" + id);
		butterflyEndAnim.position = new Vector3(t.position.x, t.position.y, t.position.z - 2f);
	}

	
	/// <summary>
	/// Swaps two candies instantly, with no pop animation, and then rebuilds the board. Both blocks
	/// are queued once each in affectedBlockTemp, and after 0.7 seconds CheckAllAffectedColumns and
	/// afterMove run in sequence. Unlike SwipeThisCandys, it neither calls setVarBeforeMove nor
	/// advances tutorial stages.
	/// </summary>
	public IEnumerator ReplaceThisCandys(BlockManager startBlock, BlockManager endBlock){
		DisableGameInput ();
		startBlock._Candy.transform.position = new Vector3 (startBlock._Candy.transform.position.x, startBlock._Candy.transform.position.y, startBlock._Candy.transform.position.z-0.1f);
		// Stopping any running tweens and waiting a frame discards a half-finished scale, so the
		// 0.05-second ScaleTo calls bring both candies back to size 1.
		iTween.Stop(startBlock._Candy); iTween.Stop(endBlock._Candy); yield return new WaitForEndOfFrame();
		iTween.ScaleTo(startBlock._Candy, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.05f));
		iTween.ScaleTo(endBlock._Candy, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.05f));
		
		MoveObjectToPositionForSwipe (startBlock._Candy, endBlock, 0.0f, 0.0f);
		MoveObjectToPositionForSwipe (endBlock._Candy, startBlock, 0.0f, 0.0f);
		
		// The references are swapped after the move calls start, so each block's _Candy names the
		// object now travelling to it.
		GameObject _TempCandy = startBlock._Candy;
		startBlock._Candy = endBlock._Candy;
		endBlock._Candy = _TempCandy;

		// A zero-second wait still yields until the next frame.
		yield return new WaitForSeconds (0.0f);
		if(!affectedBlockTemp.Contains(startBlock))
			affectedBlockTemp.Add(startBlock);
		if(!affectedBlockTemp.Contains(endBlock))
			affectedBlockTemp.Add(endBlock);

		yield return new WaitForSeconds (0.7f);
		yield return StartCoroutine(CheckAllAffectedColumns (false, false));
		yield return StartCoroutine(afterMove (false,true));
	}
	
	/// <summary>
	/// Handles a player swap. The candies animate and trade places, and after 0.3 seconds the pair
	/// goes to CheckMatchingForSwipedBlocks with doReswipe, or straight to afterMove when matching
	/// is off or a candy is missing.
	/// </summary>
	public IEnumerator SwipeThisCandys(BlockManager startBlock, BlockManager endBlock, bool doCheckForMatch, bool doReswipe){
		// This is an else-if chain, so only the first stage that matches advances on a given swap,
		// and the order of the tests decides which tutorial moves on.
		if(Constants.showHelp){
			if(helpMatch3Stage==1){
				helpMatch3Stage = 2;this.GetComponent<HelpMatch3>().finish1Start2();
			}else if(helpMatchPlusPowerStage==1){
				helpMatchPlusPowerStage = 2;this.GetComponent<HelpMatchPlusPower>().finish1Start2();
			}else if(helpMatchPlusPowerStage==3){
				helpMatchPlusPowerStage = 4;this.GetComponent<HelpMatchPlusPower>().finish4End();
			}else if(helpMatchToyStage==1){
				helpMatchToyStage = 2;this.GetComponent<HelpMatchToy>().finish1Start2();
			}else if(helpMatchToyStage==2){
				helpMatchToyStage = 3;this.GetComponent<HelpMatchToy>().finish2Start3();
			}else if(helpTeddyStage==6){
				helpTeddyStage = 7;this.GetComponent<HelpTeddy>().finish4Start5();
			}else if(helpTeddyStage==7){
				helpTeddyStage = 8;this.GetComponent<HelpTeddy>().finish5Start6();
			}else if(helpMatch4Stage==1){
				helpMatch4Stage = 2;this.GetComponent<HelpMatch4>().finish1Start2();
			}else if(helpMatchStripeWrap==1){
				helpMatchStripeWrap=2;this.GetComponent<HelpMatchStripeWrap>().finish1Start2();
			}else if(helpMatch5Stage==1){
				helpMatch5Stage=2;this.GetComponent<HelpMatch5>().finish1Start2();
			}else if(helpMatch5Stage==4){
				helpMatch5Stage=0;this.GetComponent<HelpMatch5>().finish4End();
			}else if(helpMatchLTStage==1){ 
				helpMatchLTStage=2;this.GetComponent<HelpMatchLT>().finish1Start2();
			}else if(helpSixLayerStage==1){
				helpSixLayerStage = 2;this.GetComponent<HelpSixLayer>().finish1Start2();
			}else if(helpSixLayerStage==2){
				helpSixLayerStage = 0; this.GetComponent<HelpSixLayer>().finish3End();
			}else if(helpColorBlastStage==1){
				helpColorBlastStage = 2;this.GetComponent<HelpColorBlast>().finish1Start2();
			}else if(helpColorBlastStage==2){
				helpColorBlastStage = 3; this.GetComponent<HelpColorBlast>().finish2Start3();
			}else if(helpSurprisePowerStage==1){
				helpSurprisePowerStage=2;this.GetComponent<HelpSurprisePower>().finish1Start2();
			}else if(helpSurprisePowerStage==2){
				helpSurprisePowerStage=3;this.GetComponent<HelpSurprisePower>().finish2Start3();
			}else if(helpBigBombStage==1){
				helpBigBombStage=2;this.GetComponent<HelpBigBomb>().finish1Start2();
			}else if(helpBigBombStage==2){
				helpBigBombStage=3;this.GetComponent<HelpBigBomb>().finish2Start3();
			}else if(helpObjectBreakStage==1){
				helpObjectBreakStage = 0;GetComponent<HelpObjectBreak>().finishThisHelp();
			}else if(helpKeyLockStage==1){
				helpKeyLockStage=2;GetComponent<HelpKeyLock>().finish1Start2();
			}else if(helpKeyLockStage==2){
				helpKeyLockStage=0;GetComponent<HelpKeyLock>().finish2End();
			}else if(helpMatchSpecialWrap==1){
				helpMatchSpecialWrap=2;GetComponent<HelpMatchSpecialWrap>().finish1Start2();
			}else if(helpRainbowMatchStage==1){
				helpRainbowMatchStage=2; GetComponent<HelpRainbowMatch>().finish1Start2();
			}else if(helpRainbowMatchStage==2){
				// These branches restore Time.timeScale from Constants.GameSpeed, parsed with the
				// invariant culture, so a value such as "1.5" reads the same under any device
				// locale.
				Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture); helpRainbowMatchStage=3; GetComponent<HelpRainbowMatch>().finish2Start3();
			}else if(helpRainbowMatchStage==3){
				Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture); helpRainbowMatchStage=4; GetComponent<HelpRainbowMatch>().finish3Start4();
			}else if(helpPowerOnFireStage==3){
				Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture); helpPowerOnFireStage=4; GetComponent<HelpPowerOnFire>().finish3Start4();
			}else if(helpPowerOnFireStage==5){
				Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture); helpPowerOnFireStage=6; GetComponent<HelpPowerOnFire>().finish5Start6();
			}else if(helpGlassBreakStage==1){
				helpGlassBreakStage = 0;GetComponent<HelpGlassBreak>().finishThisHelp();
			}else if(helpApple==4){
				helpApple = 5;GetComponent<HelpApple>().finish4Start5();
			}else if(helpDragonStage==1){
				helpDragonStage = 2;GetComponent<HelpDragon>().finish1Start2();
			}else if(helpDragonStage==4){
				Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture); helpDragonStage = 5;GetComponent<HelpDragon>().finish4Start5();
			}else if(helpDragonStage==5){
				Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);helpDragonStage = 6;GetComponent<HelpDragon>().finishThisHelp();
			}else if(helpBugStage==1){
				helpBugStage = 2;GetComponent<HelpBug>().finish1Start2();
			}else if(helpBugStage==2){
				helpBugStage = 3;GetComponent<HelpBug>().finish2();
			}else if(helpBossStage==1){
				helpBossStage = 2;this.GetComponent<HelpBoss>().finish1Start2();
			}else if(helpBossStage==2){
				helpBossStage = 3;this.GetComponent<HelpBoss>().finish2Start3();
			}else if(helpBossStage==3){
				helpBossStage = 4;this.GetComponent<HelpBoss>().finish3Start4();
			}else if(helpBossAttackStage==2){
				helpBossAttackStage = 3;this.GetComponent<HelpBossAttack>().finish2Start3();
			}else if(helpBossAttackStage==3){
				helpBossAttackStage = 4;this.GetComponent<HelpBossAttack>().finish3EndHelp();
			}		
		}
		
		setVarBeforeMove();
		// The moving candy is offset by 0.1 in z so the two candies are not at the same depth
		// while they cross.
		startBlock._Candy.transform.position = new Vector3 (startBlock._Candy.transform.position.x, startBlock._Candy.transform.position.y, startBlock._Candy.transform.position.z-0.1f);
		// The start candy grows to 1.5 and the end candy shrinks to 0.5 over 0.15 s. After a 0.15
		// s delay both return to 1 over 0.1 s, so the scaling ends at 0.25 s.
		iTween.ScaleTo(startBlock._Candy, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.15f));
		iTween.ScaleTo(endBlock._Candy, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.15f));
		iTween.ScaleTo(startBlock._Candy, iTween.Hash("delay", 0.15f, "x", 1.0f, "y", 1.0f, "time", 0.1f));
		iTween.ScaleTo(endBlock._Candy, iTween.Hash("delay", 0.15f, "x", 1.0f, "y", 1.0f, "time", 0.1f));

		MoveObjectToPositionForSwipe (startBlock._Candy, endBlock, 0.2f, 0.0f);
		MoveObjectToPositionForSwipe (endBlock._Candy, startBlock, 0.2f, 0.0f);
		
		GameObject _TempCandy = startBlock._Candy;
		startBlock._Candy = endBlock._Candy;
		endBlock._Candy = _TempCandy;
		
		// The 0.3-second wait outlasts the 0.25-second scale sequence, so match checks begin after
		// the pop has finished.
		yield return new WaitForSeconds (0.3f);
		if(doCheckForMatch){			
			List<BlockManager> SwipedObjectList = new List<BlockManager>();
			SwipedObjectList.Add(startBlock);
			SwipedObjectList.Add(endBlock);
			if(startBlock!=null && endBlock !=null && startBlock._Candy!=null && endBlock._Candy!=null){
				// The check is started but not awaited, so this coroutine ends while matching is
				// still running.
				StartCoroutine (CheckMatchingForSwipedBlocks (SwipedObjectList, doReswipe));
			}else{StartCoroutine (afterMove (false,true));}
		}else{StartCoroutine (afterMove (false,true));}
	}

	/// <summary>
	/// Clears per-move state before a swap animates, so plusPowerGeneratedBlocks and the boss
	/// damage total cover only the coming move; it also blocks input until the move is resolved.
	/// </summary>
	public void setVarBeforeMove(){ 
		plusPowerGeneratedBlocks.Clear();
		DisableGameInput ();
		finishMoveCalled = false;
		infect=true;//if super candy matches other candy from up than infect(call for regeneratePowers) get called only once.
		TotalReducedBossHealth=0;
	}

	/// <summary>
	/// Reads the order number as the integer after the first 18 characters of the text's parent
	/// name, and uses its position in orderNo to pick the target from orderCounts. The text shows
	/// target minus orderCounter: a target of 10 with 7 collected shows 3. Reaching the target
	/// queues i in orderToRemove, zeroes and hides the text and plays the checkmark. A null text or
	/// an unknown order number does nothing, and txtUpdate false skips only the countdown text.
	/// </summary>
	void UpdateOrderStatus(int i, int orderCounter, EasyFontTextMesh orderTxt, List<int> orderToRemove, bool txtUpdate=true){
		if(orderTxt!=null){
			int v = int.Parse (orderTxt.transform.parent.name.Substring (18));
			int w = orderNo.IndexOf (v);
			if(w > -1 && w<orderCounts.Count){
				int x = orderCounts[w];    
				if(orderCounter<x){
					if(txtUpdate){orderTxt.text = (x-orderCounter).ToString();}
				}else{
					orderToRemove.Add (i);
					orderTxt.text="0";orderTxt.gameObject.SetActive (false);
					StartCoroutine(rightMarkAnim(orderTxt.transform.parent.FindChild ("img-status").gameObject));
				}//End if
			}//End If
		}//End If
	}//End Function
	
	/// <summary>
	/// Hides the second child of the mark's parent, plays the check sound and spawns a checkmark
	/// 0.5 lower in z, then shows mark after half a second. A caller that yields on this coroutine
	/// waits 1.25 seconds in total.
	/// </summary>
	IEnumerator rightMarkAnim(GameObject mark){
		if(mark.transform.parent!=null){
			Transform txtScore = mark.transform.parent.GetChild (1);
			txtScore.gameObject.SetActive (false);
		}
		Transform checkmark = ParticleSpawner.ParticlePool.Spawn("checkmark");
		StartCoroutine(PlayClip (checkedd, 0.0f));
		checkmark.transform.position = new Vector3 (mark.transform.position.x, mark.transform.position.y, mark.transform.position.z-0.5f);
		yield return new WaitForSeconds (0.5f);
		mark.SetActive (true);
		yield return new WaitForSeconds (0.75f);
	}

	/// <summary>
	/// Maps the score onto a 0 to 117 rotation of the star mask, measured against the third
	/// threshold. A score of 3000 against a target of 6000 gives 58.5, or 58 if both values are
	/// integers. Reaching the third target pins the rotation at 117.
	/// </summary>
	void starBarFill(){
		float z = 0; 
		starTarget [2]=starTarget [2]==0 ? 1 : starTarget [2]; // to handle division by zero cause infinity //
		z = (levelScore * 117) / starTarget [2];
		// starsInLevel is never lowered here, because a score below the first target leaves it
		// unchanged.
		if (levelScore >= starTarget [2]){
			starsInLevel = 3; z = 117;
		} else if (levelScore >= starTarget [1]) {
			starsInLevel = 2; 
		} else if (levelScore >= starTarget [0]) {
			starsInLevel = 1;
		}
		scoreProgress.FindChild ("star_mask_container").localEulerAngles=new Vector3(0,0,z);
		// starSet is the number of stars already lit, and x is how many thresholds were crossed
		// since the last call. Every newly crossed star gets the enabled sprite, but only the
		// highest gets the particle, and the sound plays once. Going from 0 to 2 stars switches
		// Star_1 silently and Star_2 with the effect.
		if (starSet < starsInLevel) {
			int x = starsInLevel - starSet;
			starSet = starsInLevel;
			if (x == 1) {
				StartCoroutine(PlayClip (starApear, 0.0f));
				Transform starEnableAnim = scoreProgress.FindChild("Star_" + (starsInLevel) + "/star"+(starsInLevel));
				Transform starActiveAnim = ParticleSpawner.ParticlePool.Spawn("star active");
				starActiveAnim.position = new Vector3 (starEnableAnim.position.x, starEnableAnim.position.y, starEnableAnim.position.z - 0.1f);
				starEnableAnim.GetComponent<tk2dSprite> ().SetSprite ("star-enable");
			} else if (x == 2) {
				StartCoroutine(PlayClip (starApear, 0.0f));
				scoreProgress.FindChild("Star_" + (starsInLevel-1) + "/star"+(starsInLevel-1)).GetComponent<tk2dSprite> ().SetSprite ("star-enable");
				Transform starEnableAnim = scoreProgress.FindChild("Star_" + (starsInLevel) + "/star"+(starsInLevel));
				Transform starActiveAnim = ParticleSpawner.ParticlePool.Spawn("star active");
				starActiveAnim.position = new Vector3 (starEnableAnim.position.x, starEnableAnim.position.y, starEnableAnim.position.z - 0.1f);
				starEnableAnim.GetComponent<tk2dSprite> ().SetSprite ("star-enable");
			} else if (x == 3) {
				StartCoroutine(PlayClip (starApear, 0.0f));
				scoreProgress.FindChild("Star_" + (starsInLevel-2) + "/star"+(starsInLevel-2)).GetComponent<tk2dSprite> ().SetSprite ("star-enable");
				scoreProgress.FindChild("Star_" + (starsInLevel-1) + "/star"+(starsInLevel-1)).GetComponent<tk2dSprite> ().SetSprite ("star-enable");
				Transform starEnableAnim = scoreProgress.FindChild("Star_" + (starsInLevel) + "/star"+(starsInLevel));
				Transform starActiveAnim = ParticleSpawner.ParticlePool.Spawn("star active");
				starActiveAnim.position = new Vector3 (starEnableAnim.position.x, starEnableAnim.position.y, starEnableAnim.position.z - 0.1f);
				starEnableAnim.GetComponent<tk2dSprite> ().SetSprite ("star-enable");
			}
		}
	}

	/// <summary>
	/// Recalculates normals on the mesh of each direct child, so every child needs a MeshFilter. In
	/// Unity, reading .mesh gives that filter its own mesh instance.
	/// </summary>
	void starFillEnd(Transform starProgressBar){
		foreach (Transform t in starProgressBar) {
			t.GetComponent<MeshFilter> ().mesh.RecalculateNormals ();
		}
	}

	/// <summary>
	/// Depth-first: sets the layer on gameObject and then on every descendant, however deep.
	/// </summary>
	void SetLayerRecursively(GameObject gameObject, int layer){
		gameObject.layer = layer;
		foreach (Transform child in gameObject.transform) {
			SetLayerRecursively(child.gameObject, layer);
		}
	}

	/// <summary>
	/// Returns a point chosen by the integer tag of the first block's "princess" child. Each tag
	/// from 1 to 19 picks one block of blocklist, adds an optional 0.395 offset on x and/or y and
	/// sets z to -7.5. Any other tag returns Vector3.zero, and a non-numeric tag throws when
	/// parsed. The list must be long enough for the chosen index; tag 14, for example, needs eight
	/// blocks.
	/// </summary>
	Vector3 birdCenter(List<BlockManager> blocklist){
		int princessHat=System.Int32.Parse(blocklist[0]._Block.FindChild("princess").tag);
		Vector3 princessCenter=Vector3.zero;
		if(princessHat==1){
			princessCenter=new Vector3(blocklist[0]._Block.position.x+0.395f,blocklist[0]._Block.position.y-0.395f,-7.5f);
		}else if(princessHat==2){
			princessCenter=new Vector3(blocklist[2]._Block.position.x,blocklist[2]._Block.position.y,-7.5f);
		}else if(princessHat==3){
			princessCenter=new Vector3(blocklist[2]._Block.position.x,blocklist[2]._Block.position.y,-7.5f);
		}else if(princessHat==4){
			princessCenter=new Vector3(blocklist[1]._Block.position.x,blocklist[1]._Block.position.y,-7.5f);
		}else if(princessHat==5){
			princessCenter=new Vector3(blocklist[1]._Block.position.x,blocklist[1]._Block.position.y,-7.5f);
		}else if(princessHat==6){
			princessCenter=new Vector3(blocklist[1]._Block.position.x,blocklist[1]._Block.position.y-0.395f,-7.5f);
		}else if(princessHat==7){
			princessCenter=new Vector3(blocklist[2]._Block.position.x+0.395f,blocklist[2]._Block.position.y,-7.5f);
		}else if(princessHat==8){
			princessCenter=new Vector3(blocklist[1]._Block.position.x+0.395f,blocklist[1]._Block.position.y-0.395f,-7.5f);
		}else if(princessHat==9){
			princessCenter=new Vector3(blocklist[4]._Block.position.x,blocklist[4]._Block.position.y,-7.5f);
		}else if(princessHat==10){
			princessCenter=new Vector3(blocklist[3]._Block.position.x+0.395f,blocklist[3]._Block.position.y+0.395f,-7.5f);
		}else if(princessHat==11){
			princessCenter=new Vector3(blocklist[0]._Block.position.x+0.395f,blocklist[0]._Block.position.y-0.395f,-7.5f);
		}else if(princessHat==12){
			princessCenter=new Vector3(blocklist[1]._Block.position.x+0.395f,blocklist[1]._Block.position.y+0.395f,-7.5f);
		}else if(princessHat==13){
			princessCenter=new Vector3(blocklist[6]._Block.position.x+0.395f,blocklist[6]._Block.position.y,-7.5f);
		}else if(princessHat==14){
			princessCenter=new Vector3(blocklist[7]._Block.position.x,blocklist[7]._Block.position.y-0.395f,-7.5f);
		}else if(princessHat==15){
			princessCenter=new Vector3(blocklist[1]._Block.position.x,blocklist[1]._Block.position.y-0.395f,-7.5f);
		}else if(princessHat==16){
			princessCenter=new Vector3(blocklist[1]._Block.position.x-0.395f,blocklist[1]._Block.position.y+0.395f,-7.5f);
		}else if(princessHat==17){
			princessCenter=new Vector3(blocklist[0]._Block.position.x+0.395f,blocklist[0]._Block.position.y-0.395f,-7.5f);
		}else if(princessHat==18){
			princessCenter=new Vector3(blocklist[1]._Block.position.x+0.395f,blocklist[1]._Block.position.y-0.395f,-7.5f);
		}else if(princessHat==19){
			princessCenter=new Vector3(blocklist[0]._Block.position.x,blocklist[0]._Block.position.y-0.395f,-7.5f);
		}
		return princessCenter;
	}
}//Class
