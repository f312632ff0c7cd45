/*
 * Turns a finished touch into game actions and runs the bomb and plus power buttons.
 * onTouchUpCoroutine casts the touch into the background camera. A hit whose tag equals uiTag is
 * treated as a button press and goes through OnPowerTap to a Trigger method. Anything else is a
 * board tap, which applies whichever power flag is armed or starts triggerThis on the block under
 * the pointer, stepping tutorial stages kept on ccms. The bomb and plus triggers arm a power by
 * taking one charge from a shared static count, and pressing the same button again while it is
 * armed cancels it and refunds that charge.
 */
using UnityEngine;
using System.Collections;

public partial class GameProcess : MonoBehaviour
{
	/// <summary>
	/// Returns an IEnumerator, so it has to be driven by StartCoroutine; anything after the
	/// optional one-frame wait runs a frame later. With ccms null the whole body is skipped and
	/// only uiTag is reset.
	/// </summary>
	private IEnumerator onTouchUpCoroutine (Vector2 pos)
	{

		if (ccms != null) {
			Ray ray = GameController.instance.BGCamera.ScreenPointToRay (pos);
			// Layer mask 8704 limits which colliders the 10-unit ray can hit. A hit counts as a
			// button press only when uiTag is not "Untagged", ccms.askedOnce is false and
			// ccms.helpTouch is true. If any of these fails, including a miss, the release falls
			// through to the board path below.
			RaycastHit2D rayhit = Physics2D.Raycast (ray.origin, ray.direction, 10f, 8704);
			if (rayhit.collider != null && uiTag != "Untagged" && !ccms.askedOnce && ccms.helpTouch) {
				// On help levels, when a swipe is possible, game input is disabled for exactly one
				// frame (yield return 0 waits one frame) and then enabled again.
				if (ccms.helpLevel) {
					if (ccms.canBeSwiped ()) {
						ccms.DisableGameInput ();
						yield return 0;
						ccms.EnableGameInput ();
					}
				}
				// A button fires only when the collider hit on release carries the same tag as
				// uiTag, so a release over an object with a different tag does nothing. Tag "0"
				// pauses the game and is checked on its own. The chain below picks at most one
				// power, and tag "8" is ignored while ccms.onFireOn is true.
				if (rayhit.transform.tag.Equals ("0") && uiTag.Equals ("0")) {
					ccms.CallPauseGame (rayhit.transform);
				}
				if (rayhit.transform.tag.Equals ("1") && uiTag.Equals ("1")) {
					OnPowerTap (1);
				} else if (rayhit.transform.tag.Equals ("3") && uiTag.Equals ("3")) {
					OnPowerTap (3);
				} else if (rayhit.transform.tag.Equals ("7") && uiTag.Equals ("7")) {
					OnPowerTap (7);
				} else if (rayhit.transform.tag.Equals ("2") && uiTag.Equals ("2")) {
					OnPowerTap (2);
				} else if (rayhit.transform.tag.Equals ("8") && uiTag.Equals ("8") && !ccms.onFireOn) {
					OnPowerTap (8);
				} else if (rayhit.transform.tag.Equals ("9") && uiTag.Equals ("9")) {
					OnPowerTap (9);
				}
			} else {
				// Board path. doCheckMove is cleared first, so later releases skip this path until
				// it is set again. The first armed flag in this order wins: swapOnce takes
				// precedence over every power, and breakPower reuses HammerPower(true).
				if (ccms.canBeSwiped () && !GameController.instance.isGamePaused && doCheckMove) {
					doCheckMove = false;
					if (swapOnce) {
						// Started by method name, so only a stop by the same name can end it.
						StartCoroutine ("swappingProcess");
					} else if (hammerPower) {
						StartCoroutine (HammerPower (true));
					} else if (triggerPower) {
						StartCoroutine (TriggerPower ());
					} else if (makeStripePower1) {
						MakePower (1);
					} else if (makeStripePower2) {
						MakePower (2);
					} else if (makeWrapPower) {
						// At bomb tutorial stage 2 the power is made only on block "6_4". A tap
						// anywhere else does nothing and makeWrapPower stays set, so the next
						// release tries again. The plus, rainbow, gift and hammer branches below
						// follow the same pattern with their own block names. These raycasts use
						// boardCam and Input.mousePosition rather than pos, with layer mask 256.
						if (ccms.helpPowerWrapStage == 2 && Constants.showHelp) {
							ray = boardCam.ScreenPointToRay (Input.mousePosition);
							RaycastHit2D rayhit1 = Physics2D.Raycast (ray.origin, ray.direction, 10f, 256);
							GameObject BlockObject = rayhit1.collider != null ? rayhit1.transform.gameObject : null;
							if (BlockObject != null && BlockObject.name.Equals ("6_4")) {
								ccms.helpPowerWrapStage = 0;
								transform.GetComponent<HelpPowerWrap> ().finish2End ();
								MakePower (3);
							}
						} else
							MakePower (3);
					} else if (makePlusPower) {
						if (ccms.helpPowerPlusStage == 2 && Constants.showHelp) {
							ray = boardCam.ScreenPointToRay (Input.mousePosition);
							RaycastHit2D rayhit1 = Physics2D.Raycast (ray.origin, ray.direction, 10f, 256);
							GameObject BlockObject = rayhit1.collider != null ? rayhit1.transform.gameObject : null;
							if (BlockObject != null && BlockObject.name.Equals ("4_4")) {
								ccms.helpPowerPlusStage = 0;
								transform.GetComponent<HelpPowerPlus> ().finish2End ();
								MakePower (6);
							}
						} else
							MakePower (6);
					} else if (makeRainbowPower) {
						if (ccms.helpPowerRainbowStage == 2 && Constants.showHelp) {
							ray = boardCam.ScreenPointToRay (Input.mousePosition);
							RaycastHit2D rayhit1 = Physics2D.Raycast (ray.origin, ray.direction, 10f, 256);
							GameObject BlockObject = rayhit1.collider != null ? rayhit1.transform.gameObject : null;
							if (BlockObject != null && BlockObject.name.Equals ("2_6")) {
								ccms.helpPowerRainbowStage = 0;
								transform.GetComponent<HelpPowerRainbow> ().finish2End ();
								MakePower (4);
							}
						} else
							MakePower (4);
					} else if (tearSurprisePower) {
						if (ccms.helpPowerOpenGiftStage == 2 && Constants.showHelp) {
							ray = boardCam.ScreenPointToRay (Input.mousePosition);
							RaycastHit2D rayhit1 = Physics2D.Raycast (ray.origin, ray.direction, 10f, 256);
							GameObject BlockObject = rayhit1.collider != null ? rayhit1.transform.gameObject : null;
							if (BlockObject != null && BlockObject.name.Equals ("5_4")) {
								ccms.helpPowerOpenGiftStage = 0;
								transform.GetComponent<HelpPowerOpenGift> ().finishThisEnd ();
								tearThisSurprisePower ();
							}
						} else
							tearThisSurprisePower ();
					} else if (reduceEnergyPower) {
						if (ccms.helpPowerHammerStage == 2 && Constants.showHelp) {
							ray = boardCam.ScreenPointToRay (Input.mousePosition);
							RaycastHit2D rayhit1 = Physics2D.Raycast (ray.origin, ray.direction, 10f, 256);
							GameObject BlockObject = rayhit1.collider != null ? rayhit1.transform.gameObject : null;
							if (BlockObject != null && BlockObject.name.Equals ("2_6")) {
								ccms.helpPowerHammerStage = 0;
								transform.GetComponent<HelpPowerHammer> ().finish2End ();
								StartCoroutine (reduceEnergy (false, true));
							}
						} else
							StartCoroutine (reduceEnergy (false, true));
					} else if (breakPower) {
						StartCoroutine (HammerPower (true));
					} else {
						// Plain tap: BlockObject is the block under the pointer, or null when the
						// ray hits nothing. It is passed to triggerThis even when null.
						ray = boardCam.ScreenPointToRay (Input.mousePosition);
						RaycastHit2D rayhit1 = Physics2D.Raycast (ray.origin, ray.direction, 10f, 256);
						GameObject BlockObject = rayhit1.collider != null ? rayhit1.transform.gameObject : null;
						// First tutorial chain, checked before triggerThis. Only the first
						// matching stage is considered, and it advances only when the expected
						// block is tapped.
						if (ccms.helpMatch4Stage == 2 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("5_2")) {
								ccms.helpMatch4Stage = 0;
								transform.GetComponent<HelpMatch4> ().finish2Start3 ();
							}
						} else if (ccms.helpMatchLTStage == 2 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("3_8")) {
								ccms.helpMatchLTStage = 3;
								transform.GetComponent<HelpMatchLT> ().finish2Start3 ();
							}
						}  else if (ccms.helpApple == 5 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("5_5")) {
								ccms.helpApple = 6;
								transform.GetComponent<HelpApple> ().finishThisHelp ();
							}
						} else if (ccms.helpDragonStage == 2 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("1_6")) {
								ccms.helpDragonStage = 3;
								transform.GetComponent<HelpDragon> ().finish2Start3 ();
							}
						} 
						else if (ccms.helpRocketStage == 1 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("3_4")) {
								ccms.helpRocketStage = 2;
								transform.GetComponent<HelpRocket> ().finish1Start2 ();
							}
						} else if (ccms.helpMatchToyStage == 3 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("3_5")) {
								ccms.helpMatchToyStage = 0;
								transform.GetComponent<HelpMatchToy> ().finish3Start4 ();
							}
						}
						// With help off, every plain tap reaches triggerThis. With help on, a tap
						// is swallowed while any listed tutorial is at a stage that blocks free
						// taps, for example helpTeddyStage 6 or 7, or helpMatchPlusPowerStage 3.
						if (Constants.showHelp) {
							if (ccms.helpMatchStripeWrap != 1 && ccms.helpMatchLTStage != 4 && ccms.helpMatchSpecialWrap != 1
							    && ccms.helpRainbowMatchStage != 1 
							    && ccms.helpMatch5Stage != 4 && ccms.helpMatchStripeWrap == 0 
							    && ccms.helpTeddyStage != 6 && ccms.helpTeddyStage != 7 && ccms.helpMatchPlusPowerStage != 3) {
								StartCoroutine (triggerThis (BlockObject));
							}
						} else {
							StartCoroutine (triggerThis (BlockObject));
						}
						// This second chain runs after triggerThis has already been started, so
						// the tap that advances a stage here was processed under the old stage.
						// Example: tapping "2_3" at helpMatchPlusPowerStage 2 triggers the block
						// and then sets stage 3, after which free taps are blocked above.
						if (ccms.helpMatch5Stage == 2 && Constants.showHelp) {
							// Match-5 uses block "4_3" twice: stage 2 goes to 3 with no helper
							// call, then a later tap moves 3 to 4 with one. The branches are
							// exclusive, so a single tap advances only one step.
							if (BlockObject != null && BlockObject.name.Equals ("4_3")) {
								ccms.helpMatch5Stage = 3;
							}
						} else if (ccms.helpMatchPlusPowerStage == 2 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("2_3")) {
								ccms.helpMatchPlusPowerStage = 3;
								transform.GetComponent<HelpMatchPlusPower> ().finish3Start4 ();
							}
						} else if (ccms.helpMatch5Stage == 3 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("4_3")) {
								ccms.helpMatch5Stage = 4;
								transform.GetComponent<HelpMatch5> ().finish3Start4 ();
							}
						} else if (ccms.helpMatchStripeWrapBool && ccms.helpMatchStripeWrap == 0 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("1_3")) {
								ccms.helpMatchStripeWrap = 1;
								if (transform.GetComponent<HelpMatchStripeWrap> () != null) {
									transform.GetComponent<HelpMatchStripeWrap> ().startOld ();
								}
							}
						} else if (ccms.helpTeddySecondStage == 1 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("0_4")) {
								ccms.helpTeddySecondStage = 2;
								transform.GetComponent<HelpTeddySecond> ().finish1Start2 ();
							}
						} else if (ccms.helpTeddySecondStage == 2 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("2_4")) {
								ccms.helpTeddySecondStage = 3;
							}
						} else if (ccms.helpTeddySecondStage == 3 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("2_4")) {
								ccms.helpTeddySecondStage = 4;
								transform.GetComponent<HelpTeddySecond> ().finish2Start3 ();
							}
						} else if (ccms.helpTeddyStage == 1 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("2_2")) {
								ccms.helpTeddyStage = 2;
							}
						} else if (ccms.helpTeddyStage == 2 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("2_2")) {
								ccms.helpTeddyStage = 3;
							}
						} else if (ccms.helpTeddyStage == 3 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("2_2")) {
								ccms.helpTeddyStage = 4;
								transform.GetComponent<HelpTeddy> ().finish1Start2 ();
							}
						} else if (ccms.helpTeddyStage == 4 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("2_2")) {
								ccms.helpTeddyStage = 5;
							}
						} else if (ccms.helpTeddyStage == 5 && Constants.showHelp) {
							if (BlockObject != null && BlockObject.name.Equals ("2_2")) {
								ccms.helpTeddyStage = 6;
								transform.GetComponent<HelpTeddy> ().finish2Start3 ();
							}
						} 
					}
				}
			}
		}
		// Reset on every path, including when ccms is null, so the button branch stays closed
		// until uiTag is set again.
		uiTag = "Untagged";
	}

	/// <summary>
	/// Maps a button tag number to its trigger; any id other than 1, 2, 3, 7, 8 and 9 does nothing.
	/// Tag 2 goes to the bomb trigger and tag 3 to the plus trigger.
	/// </summary>
	private void OnPowerTap (int powerID)
	{
		switch (powerID) {
		case 1:
			TriggerDartPower ();
			break;
		case 2:
			TriggerBombPower ();
			break;
		case 3:
			TriggerPlusPower ();
			break;
		case 7:
			TriggerSwapPower ();
			break;
		case 8:
			TriggerOnFirePower ();
			break;
		case 9:
			TriggerScissorPower ();
			break;
		}
	}

	/// <summary>
	/// Acts only when no power is in use, touch is available, a swipe is possible, the game is not
	/// paused and no help is on screen. Touch is then locked for 0.6 seconds.
	/// </summary>
	private void TriggerDartPower ()
	{
		if (!GameController.instance.isPowerInUse && GameController.instance.isTouchAvailable() &&
			ccms.canBeSwiped () && !GameController.instance.isGamePaused && !GameController.instance.isHelpOnScreen) {
			GameController.instance.DisableTouchForDelay (0.6f);
			GameController.instance.AddButtonTouchEffect (power1, true);
			// With stock left, the dart is spent only in boss mode. The count drops by one, and
			// the label shows the new count or, at 0, is hidden while its background becomes
			// "add-power". The count is stored with id 5 and ccms.DartHitPower starts. Outside
			// boss mode a HelpPowerBtn component is added instead, with helpId 1 in the English
			// locale, and nothing is spent.
			if (GameController.DartPowerCount > 0) {
				if (ccms.bossMode) {
					GameController.DartPowerCount--;
					if (GameController.DartPowerCount > 0) {
						power1.transform.FindChild ("count").GetComponent<TextMesh> ().text = GameController.DartPowerCount.ToString ();
					} else {
						power1.transform.FindChild ("count").gameObject.SetActive (false);
						power1.transform.FindChild ("countBg").GetComponent<tk2dSprite> ().SetSprite ("add-power");
					}
					GameDataManager.instance.setPowerCount (5, GameController.DartPowerCount, 1);
					StartCoroutine (ccms.DartHitPower ());
				} else {
					if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
						gameObject.AddComponent<HelpPowerBtn> ().helpId = 1;
					} else {
						gameObject.AddComponent<HelpPowerBtn> ();
					}
				}
			} else {
				// With no stock, the shop opens at entry 5.
				showShop(5);
			}
			// Runs after either branch, so it also fires when the count was already 0 and the shop
			// opened. The flag is written locally, sent through WebCallBack and saved.
			if (GameController.DartPowerCount <= 0) {
				PlayerPrefs.SetInt ("dartPowerFreeUsed", 1);
				WebCallBack.instance.Set_StoreData ("dartPowerFreeUsed", PlayerPrefs.GetInt ("dartPowerFreeUsed").ToString ());
				PlayerPrefs.Save ();
			}
		}
	}

	/// <summary>
	/// Has two roles. With no power in use, a press arms the bomb. With a power in use and the bomb
	/// armed, a press cancels it and gives the charge back.
	/// </summary>
	private void TriggerBombPower ()
	{
		if (!GameController.instance.isPowerInUse) {
			// && binds tighter than ||, so the usual touch, swipe, pause and help checks are
			// bypassed entirely when the bomb tutorial is at stage 1 with help shown.
			if (GameController.instance.isTouchAvailable () && ccms.canBeSwiped ()
				&& !GameController.instance.isGamePaused && !GameController.instance.isHelpOnScreen 
				|| (ccms.helpPowerWrapStage == 1 && Constants.showHelp)) {
				GameController.instance.DisableTouchForDelay (0.6f);
				GameController.instance.AddButtonTouchEffect (power2, true);
				bool powerUsed = false;
				// Tutorial path: the stage moves to 2, and a charge is taken only while the
				// wrapPowerHelpDone preference is still 0. Once it is 1, this path arms the bomb
				// without spending. makeWrapPower is set even when the count is 0.
				if (ccms.helpPowerWrapStage == 1 && Constants.showHelp) {
					ccms.helpPowerWrapStage = 2;
					transform.GetComponent<HelpPowerWrap> ().finish1Start2 ();
					if (PlayerPrefs.GetInt ("wrapPowerHelpDone", 0) == 0) {
						PlayerPrefs.SetInt ("wrapPowerHelpDone", 1);
						WebCallBack.instance.Set_StoreData ("wrapPowerHelpDone", PlayerPrefs.GetInt ("wrapPowerHelpDone").ToString ());
						PlayerPrefs.Save ();
						if (GameController.WrapPowerCount > 0) {
							GameController.WrapPowerCount--;
							GameDataManager.instance.setPowerCount (1, GameController.WrapPowerCount, 1);
							if (GameController.WrapPowerCount > 0) {
								power2.transform.FindChild ("count").GetComponent<TextMesh> ().text = GameController.WrapPowerCount.ToString ();
							} else {
								power2.transform.FindChild ("count").gameObject.SetActive (false);
								power2.transform.FindChild ("countBg").GetComponent<tk2dSprite> ().SetSprite ("add-power");
							}
						}
					}
					powerUsed = true;
					GameController.instance.LogFlurryEvent ("Power_Used", "1_Power_Used", "Bomb_Power_Help");
					GameController.instance.LogFlurryEvent ("Power_Used", "2_Bomb_Power_Used", "Bomb_Power_Used_Help");
					makeWrapPower = true;
					ccms.startPowerBtnAnim (power2);
					ccms.startTapToGeneratePowerAnim (0);
				} else if (GameController.WrapPowerCount > 0) {
					bool isCandyToMakeWrap = false;
					// Arming needs at least one board cell holding a candy tagged "0". The flag
					// plus the outer break leaves both loops at the first one found. If none
					// exists, the charge is kept and a help button is shown instead.
					foreach (System.Collections.Generic.List<BlockManager> _BlocksX in ccms._BlockList) {
						foreach (BlockManager _BlockY in _BlocksX) {
							if (_BlockY._Candy != null && _BlockY._Candy.tag == "0") {
								isCandyToMakeWrap = true;
								break;
							}
						}
						if (isCandyToMakeWrap)
							break;
					}
					if (isCandyToMakeWrap) {
						GameController.WrapPowerCount--;
						if (GameController.WrapPowerCount > 0) {
							power2.transform.FindChild ("count").GetComponent<TextMesh> ().text = GameController.WrapPowerCount.ToString ();
						} else {
							power2.transform.FindChild ("count").gameObject.SetActive (false);
							power2.transform.FindChild ("countBg").GetComponent<tk2dSprite> ().SetSprite ("add-power");
						}
						powerUsed = true;
						GameController.instance.LogFlurryEvent ("Power_Used", "1_Power_Used", "Bomb_Power_Other");
						ccms.startPowerBtnAnim (power2);
						// Stored under id 1, the id this method uses for the bomb count
						// throughout.
						GameDataManager.instance.setPowerCount (1, GameController.WrapPowerCount, 1);
						makeWrapPower = true;
						ccms.startTapToGeneratePowerAnim (0);
					} else {
						if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
							gameObject.AddComponent<HelpPowerBtn> ().helpId = 1;
						} else {
							gameObject.AddComponent<HelpPowerBtn> ();
						}
					}
				} else {
					showShop(1);
				}
				// Analytics read wrapPowerFreeUsed before the block below updates it, so the use
				// that takes the count from 1 to 0 is still logged as free. Only later uses are
				// logged as coin uses. The per-level event is skipped in special mode.
				if (powerUsed) {
					ccms.bombPowerUsedInLevel = true;
					GameController.instance.LogFlurryEvent ("Level_Status_After_Power_Used", "7_Power_and_Onfire_Using_In_Level", "Bomb_Power");
					if (PlayerPrefs.GetInt ("wrapPowerFreeUsed", 0) == 0) {
						GameController.instance.LogFlurryEvent ("Power_Used", "2_Bomb_Power_Used", "Bomb_Power_Used_Free");
						if (!s_episodeScreen.IsSpecialMode) {
							GameController.instance.LogFlurryEvent ("Power_Used", "5_Bomb_Power_Used_Free", Constants.LevelNo);
						}
					} else {
						GameController.instance.LogFlurryEvent ("Power_Used", "2_Bomb_Power_Used", "Bomb_Power_Used_Coins");
						if (!s_episodeScreen.IsSpecialMode) {
							GameController.instance.LogFlurryEvent ("Power_Used", "6_Bomb_Power_Used_Coins", Constants.LevelNo);
						}
					}
				}
				// Once the count is 0 or less, including after the shop opened with none,
				// wrapPowerFreeUsed is set to 1, sent through WebCallBack and saved.
				if (GameController.WrapPowerCount <= 0) {
					PlayerPrefs.SetInt ("wrapPowerFreeUsed", 1);
					WebCallBack.instance.Set_StoreData ("wrapPowerFreeUsed", PlayerPrefs.GetInt ("wrapPowerFreeUsed").ToString ());
					PlayerPrefs.Save ();
				}
			}
		} else if (makeWrapPower && GameController.instance.isTouchAvailable () && ccms.helpPowerWrapStage != 2) {
			ccms.endPowerBtnAnim (power2);
			StartCoroutine (ccms.endTapToGeneratePowerAnim ());
			StartHint ();
			GameController.instance.isPowerInUse = false;
			makeWrapPower = false;
			GameController.WrapPowerCount++;
			GameDataManager.instance.setPowerCount (1, GameController.WrapPowerCount, 1);
			// Going from 0 to 1 restores the count label and its "count" background, which were
			// hidden when the last charge was taken.
			if(GameController.WrapPowerCount == 1){
				power2.transform.FindChild ("count").gameObject.SetActive (true);
				power2.transform.FindChild ("countBg").GetComponent<tk2dSprite> ().SetSprite ("count");
			}
			power2.transform.FindChild ("count").GetComponent<TextMesh> ().text = GameController.WrapPowerCount.ToString ();
			GameController.instance.DisableTouchForDelay (0.6f);
		}
	}

	/// <summary>
	/// Same flow as TriggerBombPower, but for the plus power: button power3, flag makePlusPower,
	/// stored count id 6, stage helpPowerPlusStage and preference plusPowerHelpDone. No analytics
	/// events are logged.
	/// </summary>
	private void TriggerPlusPower ()
	{
		if (!GameController.instance.isPowerInUse) {
			if (GameController.instance.isTouchAvailable () && ccms.canBeSwiped () &&
				!GameController.instance.isGamePaused && !GameController.instance.isHelpOnScreen ||
				(ccms.helpPowerPlusStage == 1 && Constants.showHelp)) {
				GameController.instance.DisableTouchForDelay (0.6f);
				GameController.instance.AddButtonTouchEffect (power3, true);
				bool powerUsed = false;
				if (ccms.helpPowerPlusStage == 1 && Constants.showHelp) {
					ccms.helpPowerPlusStage = 2;
					transform.GetComponent<HelpPowerPlus> ().finish1Start2 ();
					if (PlayerPrefs.GetInt ("plusPowerHelpDone", 0) == 0) {
						PlayerPrefs.SetInt ("plusPowerHelpDone", 1);
						WebCallBack.instance.Set_StoreData ("plusPowerHelpDone", PlayerPrefs.GetInt ("plusPowerHelpDone").ToString ());
						PlayerPrefs.Save ();
						if (GameController.PlusPowerCount > 0) {
							GameController.PlusPowerCount--;
							GameDataManager.instance.setPowerCount (6, GameController.PlusPowerCount, 1);
							if (GameController.PlusPowerCount > 0) {
								power3.transform.FindChild ("count").GetComponent<TextMesh> ().text = GameController.PlusPowerCount.ToString ();
							} else {
								power3.transform.FindChild ("count").gameObject.SetActive (false);
								power3.transform.FindChild ("countBg").GetComponent<tk2dSprite> ().SetSprite ("add-power");
							}
						}
					}
					powerUsed = true;
					makePlusPower = true;
					ccms.startPowerBtnAnim (power3);
					ccms.startTapToGeneratePowerAnim (0);
				} else if (GameController.PlusPowerCount > 0) {
					// As with the bomb, arming needs a board candy tagged "0"; otherwise the
					// charge is kept and a help button is added.
					bool isCandyToMakeWrap = false;
					foreach (System.Collections.Generic.List<BlockManager> _BlocksX in ccms._BlockList) {
						foreach (BlockManager _BlockY in _BlocksX) {
							if (_BlockY._Candy != null && _BlockY._Candy.tag == "0") {
								isCandyToMakeWrap = true;
								break;
							}
						}
						if (isCandyToMakeWrap)
							break;
					}
					if (isCandyToMakeWrap) {
						GameController.PlusPowerCount--;
						if (GameController.PlusPowerCount > 0) {
							power3.transform.FindChild ("count").GetComponent<TextMesh> ().text = GameController.PlusPowerCount.ToString ();
						} else {
							power3.transform.FindChild ("count").gameObject.SetActive (false);
							power3.transform.FindChild ("countBg").GetComponent<tk2dSprite> ().SetSprite ("add-power");
						}
						powerUsed = true;
						ccms.startPowerBtnAnim (power3);
						GameDataManager.instance.setPowerCount (6, GameController.PlusPowerCount, 1);
						makePlusPower = true;
						ccms.startTapToGeneratePowerAnim (0);
					} else {
						if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
							gameObject.AddComponent<HelpPowerBtn> ().helpId = 1;
						} else {
							gameObject.AddComponent<HelpPowerBtn> ();
						}
					}
				} else {
					showShop(6);
				}
				// Sets PlusPowerFreeUsed under the same rule as the bomb's free-use flag, after
				// any branch, including the shop.
				if (GameController.PlusPowerCount <= 0) {
					PlayerPrefs.SetInt ("PlusPowerFreeUsed", 1);
					WebCallBack.instance.Set_StoreData ("PlusPowerFreeUsed", PlayerPrefs.GetInt ("PlusPowerFreeUsed").ToString ());
					PlayerPrefs.Save ();
				}
			}
		} else if (makePlusPower && GameController.instance.isTouchAvailable () && ccms.helpPowerPlusStage != 2) {
			ccms.endPowerBtnAnim (power3);
			StartCoroutine (ccms.endTapToGeneratePowerAnim ());
			StartHint ();
			GameController.instance.isPowerInUse = false;
			makePlusPower = false;
			GameController.PlusPowerCount++;
			GameDataManager.instance.setPowerCount (6, GameController.PlusPowerCount, 1);
			if (GameController.PlusPowerCount == 1) {
				power3.transform.FindChild ("count").gameObject.SetActive (true);
				power3.transform.FindChild ("countBg").GetComponent<tk2dSprite> ().SetSprite ("count");
			}
			power3.transform.FindChild ("count").GetComponent<TextMesh> ().text = GameController.PlusPowerCount.ToString ();
			GameController.instance.DisableTouchForDelay (0.6f);
		}
	}

	public void Reset_Touch ()
	{
	}
}
