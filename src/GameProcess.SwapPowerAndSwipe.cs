/*
 * Handles presses of the swap, on-fire and scissor power buttons, and ordinary candy swipes on the
 * board. Each power trigger first checks shared GameController flags for touch, pause, help and
 * power in use. It then takes one of three paths: a tutorial step, a paid use that lowers a saved
 * count and updates the button badge, or opening a shop. An armed swap power sets swapOnce and
 * canRevertSwapPower, and swipeChecking refuses normal swipes while swapOnce is set.
 * swappingProcess adds one tapped candy to swapList per call, and on the second it passes the pair
 * to ccms.ReplaceThisCandys. Pressing an armed swap or scissor button again before it is spent
 * refunds its charge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GameProcess : MonoBehaviour 
{    
	#region Swap Power Functions

	/// <summary>
	/// Arms the swap power when no power is active; when one is active, the else branch can disarm
	/// it and refund the charge. Power id 2 is used for both the saved count and the shop.
	/// </summary>
	private void TriggerSwapPower()
	{
		if(!GameController.instance.isPowerInUse)
		{
			// Normal use needs touch, a swipeable board, no pause and no help overlay; tutorial
			// stage 1 with help shown skips all of these checks.
			if((GameController.instance.isTouchAvailable() && ccms.canBeSwiped() && !GameController.instance.isGamePaused && !GameController.instance.isHelpOnScreen) || (ccms.helpPowerSwapStage==1 && Constants.showHelp))
			{
				GameController.instance.AddButtonTouchEffect(power7, true);
				GameController.instance.DisableTouchForDelay(0.6f);
				bool powerUsed = false;
				// Tutorial path: moves help to stage 2 and arms the power exactly as a paid use
				// would.
				if(ccms.helpPowerSwapStage==1 && Constants.showHelp)
				{
					ccms.helpPowerSwapStage = 2;
					GetComponent<HelpPowerSwap>().finish1Start2();
					// The tutorial takes a charge only the first time it is completed, tracked by
					// the saved flag, and only if the count is above zero; on later runs the help
					// use is free.
					if(PlayerPrefs.GetInt("swapPowerHelpDone", 0) == 0)
					{
						PlayerPrefs.SetInt("swapPowerHelpDone", 1);
						WebCallBack.instance.Set_StoreData("swapPowerHelpDone",PlayerPrefs.GetInt("swapPowerHelpDone").ToString());
						PlayerPrefs.Save();
						if(GameController.SwapPowerCount>0)
						{
							GameController.SwapPowerCount--;
							GameDataManager.instance.setPowerCount(2, GameController.SwapPowerCount, 1);
							
							// At zero the number label is hidden and the badge shows the add-power
							// sprite; the revert branch below undoes this when the count climbs
							// back to 1.
							if(GameController.SwapPowerCount==0){
								power7.transform.FindChild("count").gameObject.SetActive(false);
								power7.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("add-power");
							}
							else
								power7.transform.FindChild("count").GetComponent<TextMesh>().text = GameController.SwapPowerCount.ToString();
						}
					}
					powerUsed = true;
					GameController.instance.LogFlurryEvent("Power_Used","1_Power_Used","Swap_Power_Help");
					GameController.instance.LogFlurryEvent("Power_Used","3_Swap_Power_Used","Swap_Power_Used_Help");
					
					ccms.startPowerBtnAnim(power7);
					swapOnce = true;
					canRevertSwapPower = true;
					// The multiplier of 5 stays set in ccms until the revert branch below resets
					// it to 1.
					ccms.swapPowerMoveMultiplier = 5;
					ccms.startTapToGeneratePowerAnim(1);
				}
				else if(GameController.SwapPowerCount > 0)
				{
					GameController.SwapPowerCount--;
					GameDataManager.instance.setPowerCount(2, GameController.SwapPowerCount, 1);
					
					if(GameController.SwapPowerCount==0){
						power7.transform.FindChild("count").gameObject.SetActive(false);
						power7.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("add-power");
					}
					else
						power7.transform.FindChild("count").GetComponent<TextMesh>().text = GameController.SwapPowerCount.ToString();
					
					powerUsed = true;
					GameController.instance.LogFlurryEvent("Power_Used","1_Power_Used","Swap_Power_Other");
					ccms.startPowerBtnAnim(power7);
					swapOnce = true;
					canRevertSwapPower = true;
					ccms.swapPowerMoveMultiplier = 5;
					ccms.startTapToGeneratePowerAnim(1);
				}
				else
				{
					// With no charges left, nothing is armed and the shop opens for power id 2.
					showShop(2);	
				}
				if(powerUsed)
				{
					ccms.swapPowerUsedInLevel = true;
					GameController.instance.LogFlurryEvent("Level_Status_After_Power_Used", "7_Power_and_Onfire_Using_In_Level" ,"Swap_Power");

					// The free/coins split in the analytics depends only on the saved
					// swapPowerFreeUsed flag, not on how the charge was obtained.
					if(PlayerPrefs.GetInt("swapPowerFreeUsed", 0) == 0)
					{
						GameController.instance.LogFlurryEvent("Power_Used","3_Swap_Power_Used","Swap_Power_Used_Free");
						if(!s_episodeScreen.IsSpecialMode)
							GameController.instance.LogFlurryEvent("Power_Used","7_Swap_Power_Used_Free",Constants.LevelNo);
					}
					else
					{
						GameController.instance.LogFlurryEvent("Power_Used","3_Swap_Power_Used","Swap_Power_Used_Coins");
						if(!s_episodeScreen.IsSpecialMode)
							GameController.instance.LogFlurryEvent("Power_Used","8_Swap_Power_Used_Coins",Constants.LevelNo);
					}
				}

				// This runs whether or not a charge was used, so opening the shop at zero also
				// sets the flag. Example: count 1, a paid use drops it to 0 and sets the flag, so
				// every later use is logged as coins.
				if(GameController.SwapPowerCount <= 0)
				{
					PlayerPrefs.SetInt("swapPowerFreeUsed", 1);
					WebCallBack.instance.Set_StoreData("swapPowerFreeUsed", PlayerPrefs.GetInt("swapPowerFreeUsed").ToString());
					PlayerPrefs.Save();
				}
			}
		}
		else
		{
			// Revert needs the power armed and no candy picked yet, because swappingProcess clears
			// canRevertSwapPower on the first pick; tutorial stage 2 cannot be reverted.
			if(swapOnce && canRevertSwapPower  && GameController.instance.isTouchAvailable() && ccms.helpPowerSwapStage!=2)
			{
				ccms.endPowerBtnAnim(power7);
				StartCoroutine(ccms.endTapToGeneratePowerAnim());
				StartHint();
				GameController.instance.isPowerInUse = false;
				swapOnce = false;
				canRevertSwapPower = false;
				ccms.swapPowerMoveMultiplier = 1;
				
				// Refunds the one charge taken when arming. Example: 0 becomes 1, so the label and
				// count sprite are restored; 2 becomes 3 and only the text changes.
				GameController.SwapPowerCount++;
				
				GameDataManager.instance.setPowerCount(2, GameController.SwapPowerCount, 1);
				
				if(GameController.SwapPowerCount==1){
					power7.transform.FindChild("count").gameObject.SetActive(true);
					power7.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("count");
				}
				
				power7.transform.FindChild("count").GetComponent<TextMesh>().text = GameController.SwapPowerCount.ToString();
				GameController.instance.DisableTouchForDelay(0.6f);
			}
		}
	}

	#endregion
	
	#region OnFire Power Functions

	/// <summary>
	/// Unlike the other two triggers, this sets isPowerInUse itself and relies on disablePowerInUse
	/// to clear it two seconds later.
	/// </summary>
	private void TriggerOnFirePower()
	{
		// Because && binds tighter than ||, the help side reads: any of the four help stages, and
		// help shown, and no power in use. The normal side needs touch, a swipeable board, no
		// active power, no pause and no help overlay.
		if((GameController.instance.isTouchAvailable() && ccms.canBeSwiped() && !GameController.instance.isPowerInUse && !GameController.instance.isGamePaused && !GameController.instance.isHelpOnScreen) || (ccms.helpDragonStage==3 || ccms.helpDragonStage==7 || ccms.helpPowerOnFireStage==1 || ccms.helpPowerOnFireStage==2) && (Constants.showHelp && !GameController.instance.isPowerInUse))
		{
			GameController.instance.PlayBtnSound();
			GameController.instance.isPowerInUse = true;
			StartCoroutine(disablePowerInUse());
			bool powerUsed = false;
			
			if(ccms.helpDragonStage==3 && Constants.showHelp)
			{
				ccms.helpDragonStage = 4;
				GetComponent<HelpDragon>().finish3Start4();

				// Both tutorial steps and normal use make the same StartOnFire(15f, -1) call, each
				// followed by resetting the dragon bar.
				ccms.StartOnFire(15f,-1);
				powerUsed = true;
				ccms.resetDragonBar();
			}
			else if(ccms.helpDragonStage==7 && Constants.showHelp)
			{
				ccms.helpDragonStage = 8;
				GetComponent<HelpDragon>().finishNewPopUp();
				
				ccms.StartOnFire(15f,-1);
				powerUsed = true;
				ccms.resetDragonBar();
			}
			else if(ccms.helpPowerOnFireStage==1 && Constants.showHelp)
			{
				// This help stage opens the dragon shop flagged as coming from help and does not
				// count as a power use.
				ccms.helpPowerOnFireStage = 2;
				CallDragonShop(true);
				GetComponent<HelpPowerOnFire>().finish1StartNew2();
			}
			else if(ccms.helpPowerOnFireStage==2 && Constants.showHelp)
			{
				StartCoroutine(GetComponent<HelpPowerOnFire>().finishNewStart2());
			}
			else if(ccms.onFireBarFull)
			{
				ccms.StartOnFire(15f,-1);
				powerUsed = true;
				ccms.resetDragonBar();
			}
			else
			{
				CallDragonShop();
			}
			
			if(powerUsed && !s_episodeScreen.IsSpecialMode)
			{
				// Level numbers are compared as strings, so only exactly "9" and "10" get their
				// own events.
				if(Constants.LevelNo == "9")
				{
					GameController.instance.LogFlurryEvent("Onfire_Status","8_Onfire_Help", "Click_Count");
					
				}
				else if(Constants.LevelNo == "10")
				{
					GameController.instance.LogFlurryEvent("Onfire_Status","9_Instant_Onfire_Help", "Click_Count");
					
				}
				else
				{
					GameController.instance.LogFlurryEvent("Onfire_Status","10_Onfire_In_Other_Levels" , "Click_Count");
				}
			}
		}
	}

	#endregion

	#region Scissor Functions

	/// <summary>
	/// Mirrors TriggerSwapPower using power id 4 and the tearSurprisePower flag, except that a paid
	/// use also needs a gift on the board.
	/// </summary>
	private void TriggerScissorPower()
	{
		if(!GameController.instance.isPowerInUse)
		{
			if((GameController.instance.isTouchAvailable() && ccms.canBeSwiped() && !GameController.instance.isGamePaused && !GameController.instance.isHelpOnScreen) || (ccms.helpPowerOpenGiftStage==1 && Constants.showHelp))
			{
				GameController.instance.DisableTouchForDelay(0.6f);
				GameController.instance.AddButtonTouchEffect(power9, true);
				bool powerUsed = false;
				
				if(ccms.helpPowerOpenGiftStage==1 && Constants.showHelp)
				{
					ccms.helpPowerOpenGiftStage = 2;
					GetComponent<HelpPowerOpenGift>().finish1Start2();
					if(PlayerPrefs.GetInt("scissorPowerHelpDone", 0) == 0)
					{
						PlayerPrefs.SetInt("scissorPowerHelpDone", 1);
						WebCallBack.instance.Set_StoreData("scissorPowerHelpDone",PlayerPrefs.GetInt("scissorPowerHelpDone").ToString());
						PlayerPrefs.Save();

						if(GameController.ScissorPowerCount>0)
						{
							GameController.ScissorPowerCount--;
							GameDataManager.instance.setPowerCount(4, GameController.ScissorPowerCount, 1);
							
							if(GameController.ScissorPowerCount==0){
								power9.transform.FindChild("count").gameObject.SetActive(false);
								power9.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("add-power");
							}
							else
								power9.transform.FindChild("count").GetComponent<TextMesh>().text = GameController.ScissorPowerCount.ToString();
						}
					}
					powerUsed = true;
					GameController.instance.LogFlurryEvent("Power_Used","1_Power_Used","Scissor_Power_Help");
					GameController.instance.LogFlurryEvent("Power_Used","4_Scissor_Power_Used","Scissor_Power_Used_Help");
					ccms.startPowerBtnAnim(power9);
					tearSurprisePower = true;
					ccms.startTapToGeneratePowerAnim(2);
				}
				else if(GameController.ScissorPowerCount > 0)
				{
					// Without a gift, no charge is spent and no power is armed; a HelpPowerBtn
					// component is added to this object instead.
					bool giftExist = ccms.checkForGiftOnBoard();
					if(giftExist)
					{
						powerUsed = true;
						GameController.instance.LogFlurryEvent("Power_Used","1_Power_Used","Scissor_Power_Other");
						GameController.ScissorPowerCount--;
						GameDataManager.instance.setPowerCount(4, GameController.ScissorPowerCount, 1);
						
						if(GameController.ScissorPowerCount==0){
							power9.transform.FindChild("count").gameObject.SetActive(false);
							power9.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("add-power");
						}
						else
							power9.transform.FindChild("count").GetComponent<TextMesh>().text = GameController.ScissorPowerCount.ToString();
						
						ccms.startPowerBtnAnim(power9);
						ccms.startTapToGeneratePowerAnim(2);
						tearSurprisePower = true;
					}
					else
					{
						gameObject.AddComponent<HelpPowerBtn>();
					}
				}
				else
				{
					showShop(4);	
				}
				if(powerUsed)
				{
					ccms.scissorPowerUsedInLevel = true;
					GameController.instance.LogFlurryEvent("Level_Status_After_Power_Used", "7_Power_and_Onfire_Using_In_Level" ,"Scissor_Power");

					if(PlayerPrefs.GetInt("scissorPowerFreeUsed", 0) == 0)
					{
						GameController.instance.LogFlurryEvent("Power_Used","4_Scissor_Power_Used","Scissor_Power_Used_Free");
						if(!s_episodeScreen.IsSpecialMode)
							GameController.instance.LogFlurryEvent("Power_Used","9_Scissor_Power_Used_Free",Constants.LevelNo);
					}
					else
					{
						GameController.instance.LogFlurryEvent("Power_Used","4_Scissor_Power_Used","Scissor_Power_Used_Coins");
						if(!s_episodeScreen.IsSpecialMode)
							GameController.instance.LogFlurryEvent("Power_Used","10_Scissor_Power_Used_Coins",Constants.LevelNo);
					}
				}

				// As with the swap power, reaching zero sets the free-used flag even when only the
				// shop was shown.
				if(GameController.ScissorPowerCount <= 0)
				{
					PlayerPrefs.SetInt("scissorPowerFreeUsed", 1);
					WebCallBack.instance.Set_StoreData("scissorPowerFreeUsed", PlayerPrefs.GetInt("scissorPowerFreeUsed").ToString());
					PlayerPrefs.Save();
				}
			}
		}
		else
		{
			// Revert needs tearSurprisePower still set and is blocked in tutorial stage 2; it
			// refunds one charge the same way the swap revert does.
			if(tearSurprisePower && GameController.instance.isTouchAvailable() && ccms.helpPowerOpenGiftStage!=2)
			{
				ccms.endPowerBtnAnim(power9);
				StartCoroutine(ccms.endTapToGeneratePowerAnim());
				StartHint();
				GameController.instance.isPowerInUse = false;
				tearSurprisePower = false;
					
				GameController.ScissorPowerCount++;
				GameDataManager.instance.setPowerCount(4, GameController.ScissorPowerCount, 1);
					
				if(GameController.ScissorPowerCount==1){
					power9.transform.FindChild("count").gameObject.SetActive(true);
					power9.transform.FindChild("countBg").GetComponent<tk2dSprite>().SetSprite("count");
				}
					
				power9.transform.FindChild("count").GetComponent<TextMesh>().text = GameController.ScissorPowerCount.ToString();
				GameController.instance.DisableTouchForDelay(0.6f);
			}
		}
	}

	#endregion

	/// <summary>
	/// Clears the in-use flag two seconds after an on-fire press, then restarts background music if
	/// music is enabled and it is not playing.
	/// </summary>
	IEnumerator disablePowerInUse()
	{
		yield return new WaitForSeconds(2f);
		GameController.instance.isPowerInUse = false;
		if(GameController.instance.isMusicEnabled && !GameController.instance.BackgroundMusic.isPlaying)
			GameController.instance.BackgroundMusic.Play();
	}
	
	/// <summary>
	/// Does nothing when touch is unavailable. Otherwise touch is locked for 1.5 seconds and
	/// disabled, and the gameplay shop is spawned with isFromHelp passed through; if the prefab
	/// comes back null, no window is pushed.
	/// </summary>
	void CallDragonShop(bool isFromHelp = false)
	{
		if(GameController.instance.isTouchAvailable())
		{
			GameController.instance.DisableTouchForDelay(1.5f);
			GameController.instance.DisableTouch();
			GameObject tempHelpShopPopUp = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/ShopScreen_gameplay",false);
			
			if(tempHelpShopPopUp!=null){
				tempHelpShopPopUp.GetComponent<s_ShopScreen_Gameplay>().isFromHelp = isFromHelp;
				GameController.instance.PushWindow(tempHelpShopPopUp);	
			}
		}
	}

	#region Swipe Function

	private void OnDraggingEvent (DragInfo dragInfo)
	{
		// Swipes are ignored while a wrap, plus or scissor placement is pending; the armed swap
		// power is filtered later, in swipeChecking, through swapOnce.
		if(ccms.canBeSwiped() && !GameController.instance.isGamePaused && !makeWrapPower && !makePlusPower && !tearSurprisePower)
		{
			SwipeMovePosition = Input.mousePosition;
			// diff is start minus current, so it points opposite to the finger's motion;
			// GetSwipeDirection receives it unchanged.
			Vector2 diff = SwipeStartPosition - SwipeMovePosition;
			
			// A drag counts once it passes the threshold on either axis, with thresholds scaled by
			// CalculateMinimumSwipe.
			if(Mathf.Abs(diff.x) > DefaultMinimunMoveX || Mathf.Abs(diff.y) > DefaultMinimunMoveY)
			{
				// doCheckMove allows one swap attempt per drag; it is cleared here even when no
				// start block was found.
				if(doCheckMove)
				{
					BlockManager startBlock=null,endBlock=null;
					if(SwipeStartObject!=null)
						startBlock = GetBlockByIndex(SwipeStartObject.tag);
					if(startBlock!=null)
						endBlock = GetSwipeDirection(diff,startBlock);
					swipeChecking(startBlock,endBlock);
					
					doCheckMove = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Starts a swap only when all of these hold: both blocks have type 42 to 47, both hold candies
	/// with a swappable tag, they are orthogonal neighbours, the end block has a BoxCollider2D, no
	/// stick joins them and the swap power is not armed.
	/// </summary>
	void swipeChecking(BlockManager startBlock,BlockManager endBlock)
	{
		if (endBlock != null && startBlock != null && endBlock._BlockType > 41 && endBlock._BlockType < 48 && startBlock._BlockType > 41 && startBlock._BlockType < 48 && endBlock._Candy!=null && startBlock._Candy!=null)
		{
			// tag == Clamp(tag, 12, 14) is true only for 12, 13 or 14. For non-negative tags, this
			// whole test accepts the same set as the swapable list in swappingProcess.
			if(int.Parse(endBlock._Candy.tag) < 10 || int.Parse(endBlock._Candy.tag) == Mathf.Clamp(int.Parse(endBlock._Candy.tag), 12, 14) || int.Parse(endBlock._Candy.tag) == 16 || int.Parse(endBlock._Candy.tag) == 17 || int.Parse(endBlock._Candy.tag) == 20
			   ||
			   int.Parse(endBlock._Candy.tag) == 22 || int.Parse(endBlock._Candy.tag) == 27 || int.Parse(endBlock._Candy.tag) == 19)
			{
				if(int.Parse (startBlock._Candy.tag) < 10 || int.Parse(startBlock._Candy.tag) == Mathf.Clamp(int.Parse(startBlock._Candy.tag), 12, 14) || int.Parse(startBlock._Candy.tag) == 16 || int.Parse(startBlock._Candy.tag) == 17 || int.Parse(startBlock._Candy.tag) == 20
				   ||
				   int.Parse(startBlock._Candy.tag) == 22 || int.Parse(startBlock._Candy.tag) == 27 || int.Parse(startBlock._Candy.tag) == 19)
				{
					// Exactly one step along one axis with the other axis equal: (3,4) to (3,5)
					// passes, while the diagonal (3,4) to (4,5) fails both halves.
					if(Mathf.Abs(endBlock._RowID - startBlock._RowID)==1 && endBlock._ColumnID == startBlock._ColumnID  || Mathf.Abs(endBlock._ColumnID - startBlock._ColumnID)==1  && endBlock._RowID == startBlock._RowID)
					{
						if (startBlock._Candy != null && endBlock._Candy != null && endBlock._Block.GetComponent<BoxCollider2D>())
						{
							bool stickOnSignal = false;
							// A stick joining the two blocks, in either order, blocks the swap.
							if(ccms.isStickUsed)
							{
								foreach(StickManager sm in ccms.groupOfStick)
								{
									if((sm._FirstBlock == startBlock && sm._SecondBlock == endBlock)||(sm._FirstBlock == endBlock && sm._SecondBlock == startBlock))
									{
										stickOnSignal = true;
										break;
									}
								}
							}
							// swapOnce stays true while the swap power is armed, so normal swipes
							// are refused until swappingProcess clears it on the second pick or
							// the power is reverted.
							if(!stickOnSignal &&  !swapOnce)
							{
								StopHint();
								StartCoroutine(ccms.SwipeThisCandys(startBlock, endBlock, true, true));
							}
						}
					}
				}
			}
		}
	}

	#endregion
	
	IEnumerator LoadLevel()
	{
		// initLevel runs to completion before the swipe threshold and the possible-move checker
		// are set up.
		yield return StartCoroutine(initLevel());
		CalculateMinimumSwipe();
		initPossibleMoveChecker();
	}
	
	/// <summary>
	/// Scales one axis, chosen by orientation: landscape scales X against a 320 pixel base width,
	/// portrait scales Y against a 480 pixel base height. Example: an X of 20 on a 960 wide
	/// landscape screen gives 20 * 960 / 320 = 60.
	/// </summary>
	void CalculateMinimumSwipe()
	{
		if(Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
		{
			DefaultMinimunMoveX = DefaultMinimunMoveX * Screen.width / 320;
		}
		else if(Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		{
			DefaultMinimunMoveY = DefaultMinimunMoveY * Screen.height / 480;
		}
	}

	#region Swap Power Made
	/// <summary>
	/// Handles one tap while the swap power is armed. Hat is a field so it survives from the first
	/// call to the second, while Hat2 and Stick are locals set only in the call that adds the
	/// second candy, the same call that reaches the replace step.
	/// </summary>
	IEnumerator swappingProcess()
	{
		Ray ray = boardCam.ScreenPointToRay (Input.mousePosition);
		
		// The ray is 10 units long and tests only layer 8 (mask 1 << 8), so colliders on other
		// layers are skipped.
		RaycastHit2D rayhit = Physics2D.Raycast(ray.origin,ray.direction, 10, 1 << 8);
		GameObject BlockObject = rayhit.collider!=null?rayhit.transform.gameObject:null; 

		Transform Hat2 =null;
		Transform Stick = null;

		if(BlockObject !=null) 
		{
			BlockManager Block = GetBlockByIndex(BlockObject.tag); 
			List<int> swapable = new List<int>(){0,1,2,3,4,5,6,7,8,9,12,13,14,16,17,19,20,22,27};
			// A block already in swapList is rejected, so tapping the first candy again does
			// nothing.
			if(Block !=null && Block._Candy !=null && (Block._BlockType > 41 && Block._BlockType < 48) && swapable.Contains(int.Parse(Block._Candy.tag)) && (!swapList.Contains(Block)))
			{
				Vector3 pos = Block._Candy.transform.position;
				//Set Current Candy In front Separate the selected candy from others.
				if(ccms.helpPowerSwapStage == 3)
					Block._Candy.transform.localPosition = new Vector3(Block._Candy.transform.localPosition.x, Block._Candy.transform.localPosition.y, -2);
				else
					Block._Candy.transform.localPosition = new Vector3(Block._Candy.transform.localPosition.x, Block._Candy.transform.localPosition.y, -1.2f);
				pos = Block._Candy.transform.position;
				
				//Start Animation for first Candy
				if(swapList.Count == 0)
				{
					// Picking the first candy ends the chance to revert and refund the swap power.
					canRevertSwapPower = false;
					iTween.ScaleTo(Block._Candy.gameObject, iTween.Hash("x", 1.3, "y", 1.3f, "time", 0.2f));
					ccms.StartCoroutine(PlayClip(FirstHatsound, 0.0f));

					Transform backLite = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/powerbacklit_swipe", true).transform;
					backLite.transform.parent = transform;
					backLite.name = "backLite";
					
					if(ccms.helpPowerSwapStage == 2)
						backLite.transform.localPosition = new Vector3(pos.x, pos.y, -6f);
					else
						backLite.transform.localPosition = new Vector3(pos.x, pos.y, -6.1f);

					backLite.gameObject.SetActive(true);

					Hat = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/HatAnimation", true).transform;
					Hat.transform.parent = transform;
					Hat.name = "FistHat";
					Hat.transform.localPosition = new Vector3(pos.x, pos.y - 0.55f, -6);
					// The backlight is parented to the first hat, which is how
					// Hat.FindChild("backLite") finds it later to hide it.
					backLite.parent=Hat;
				}
				//Start Animation for second Candy
				else if(swapList.Count == 1)
				{
					// Clearing swapOnce lets normal swipes through swipeChecking again after this
					// swap, and game input is disabled for the animation.
					swapOnce = false;
					ccms.DisableGameInput();
					ccms.StartCoroutine(PlayClip(secondHatsound, 0.3f));
					ccms.StartCoroutine(PlayClip(AbraKaDabra, 0.0f));

					//First Stick Animation
					Stick = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Stick", true).transform;
					Stick.transform.parent = transform;
					Stick.name = "HatStick";
					Stick.transform.localPosition = new Vector3(pos.x, pos.y, -7.2f);
					iTween.RotateTo(Stick.transform.GetChild(0).gameObject, iTween.Hash("z", 355, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack));
					// Stick, particle and second hat are staged 0.3 seconds apart; the particle is
					// destroyed 0.3 seconds after the second hat appears.
					yield return new WaitForSeconds(0.3f);

					//First Hat particle animation
					Transform particle = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/HatParticle",false).transform;
					particle.transform.parent = transform;
					particle.name = "HatParticle";
					particle.transform.localPosition = new Vector3(pos.x, pos.y - 0.75f, -6);
					yield return new WaitForSeconds(0.3f);

					Destroy(particle.gameObject, 0.3f);

					//Second Hat Animation
					Hat2 = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/HatAnimation_red",true).transform;
					Hat2.transform.parent = transform;
					Hat2.name = "SecondHat";
					Hat2.transform.localPosition = new Vector3(pos.x, pos.y - 0.55f, -6);
					Hat2.FindChild("magic swap flash").gameObject.SetActive(true);
					
					if(ccms.helpPowerSwapStage == 3)
						Hat2.transform.localPosition = new Vector3(Hat2.transform.localPosition.x, Hat2.transform.localPosition.y, -7);
					
				}

				swapList.Add(Block);

				if(swapList.Count == 2)
				{
					Hat.FindChild("backLite").gameObject.SetActive(false);
					// Both hats start their animation together only once the pair is complete.
					Hat.GetComponent<Animator>().SetTrigger("StartHatAnimation");
					Hat2.GetComponent<Animator>().SetTrigger("StartHatAnimation");

					if(ccms.helpPowerSwapStage == 3)
					{
						swapList[0]._Candy.transform.localPosition = new Vector3(swapList[0]._Candy.transform.localPosition.x, swapList[0]._Candy.transform.localPosition.y, -2.4f);
						swapList[1]._Candy.transform.localPosition = new Vector3(swapList[1]._Candy.transform.localPosition.x, swapList[1]._Candy.transform.localPosition.y, -2);
					}
					else
					{
						swapList[0]._Candy.transform.localPosition = new Vector3(swapList[0]._Candy.transform.localPosition.x, swapList[0]._Candy.transform.localPosition.y, -0.95f);
						swapList[1]._Candy.transform.localPosition = new Vector3(swapList[1]._Candy.transform.localPosition.x, swapList[1]._Candy.transform.localPosition.y, -0.95f);
					}

					// scaleV is disabled on tag "1" candies before the shrink tween, and a scaleV
					// is added to them again after the pair is replaced below.
					if(swapList[0]._Candy.tag == "1" && swapList[0]._Candy.GetComponent<scaleV>() != null)
						swapList[0]._Candy.GetComponent<scaleV>().enabled=false;
					if(swapList[1]._Candy.tag == "1" && swapList[1]._Candy.GetComponent<scaleV>() != null)
						swapList[1]._Candy.GetComponent<scaleV>().enabled=false;

					// Both candies shrink to zero and sink 0.5 units over 0.7 seconds after a 0.15
					// second delay; the 0.9 second wait covers the 0.85 seconds this takes.
					iTween.ScaleTo(swapList[0]._Candy.gameObject,  iTween.Hash("delay",0.15f,"x", 0, "y", 0f, "time", 0.7f));
					iTween.ScaleTo(swapList[1]._Candy.gameObject,  iTween.Hash("delay",0.15f,"x", 0, "y", 0f, "time", 0.7f));
					
					iTween.MoveTo(swapList[0]._Candy.gameObject,  iTween.Hash("delay",0.15f,"y", swapList[0]._Candy.transform.position.y - 0.5f, "time", 0.7f));
					iTween.MoveTo(swapList[1]._Candy.gameObject,  iTween.Hash("delay",0.15f,"y", swapList[1]._Candy.transform.position.y - 0.5f, "time", 0.7f));
					yield return new WaitForSeconds(0.9f);
					if(GameController.instance.isMusicEnabled)
						GameController.instance.BackgroundMusic.Play();
					AudioPlayer.instance.StopAudio();
				}
				// Each accepted pick moves the tutorial one stage: 2 to 3 on the first candy and 3
				// to 4 on the second.
				if(ccms.helpPowerSwapStage == 2)
				{
					ccms.helpPowerSwapStage = 3;
					GetComponent<HelpPowerSwap>().finish2Start3();
				}
				else if(ccms.helpPowerSwapStage == 3)
				{
					ccms.helpPowerSwapStage = 4;
					GetComponent<HelpPowerSwap>().finish2_5Start3();
				}
			}
		}
		//Replacing two candy's
		if(swapList.Count == 2)
		{
			// Only the call that added the second candy gets here with two entries.
			ccms.endPowerBtnAnim(power7);
			if(swapList[0]._Candy.transform.FindChild("backLite"))
				Destroy(swapList[0]._Candy.transform.FindChild("backLite").transform.gameObject);

			if(swapList[0]._Candy.tag == "1")
				swapList[0]._Candy.AddComponent<scaleV>();
			if(swapList[1]._Candy.tag == "1")
				swapList[1]._Candy.AddComponent<scaleV>();

			//Replace the Candy in GameMode gameController
			StartCoroutine(ccms.ReplaceThisCandys(swapList[0], swapList[1]));
			
			Transform HatVanish = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/hat vanish",false).transform;
			HatVanish.transform.parent = transform;
			
			Transform HatVanish2 = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/hat vanish",false).transform;
			HatVanish2.transform.parent = transform;
			
			HatVanish.transform.position = new Vector3(swapList[0]._Candy.transform.position.x, swapList[0]._Candy.transform.position.y + 0.5f, swapList[0]._Candy.transform.position.z);
			
			HatVanish2.transform.position = new Vector3(swapList[1]._Candy.transform.position.x, swapList[1]._Candy.transform.position.y + 0.5f, swapList[1]._Candy.transform.position.z);
			
			HatVanish.gameObject.SetActive(true);
			HatVanish2.gameObject.SetActive(true);
			
			//After Hat Animation Destroy the Hat Gameobject
			Destroy(Hat.gameObject);
			Destroy(Hat2.gameObject);
			Destroy(Stick.gameObject);
			StartCoroutine(ccms.endTapToGeneratePowerAnim());
			
			// swapList is emptied before the final wait, so the next pick starts a fresh pair, and
			// isPowerInUse is released one second later.
			swapList.Clear();
			Destroy(HatVanish2.gameObject, 0.3f);			
			Destroy(HatVanish.gameObject, 0.3f);
			yield return new WaitForSeconds(1f);
			GameController.instance.isPowerInUse = false;
		}
	}
	#endregion
}
