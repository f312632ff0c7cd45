/*
 * Changes a block's type for board effects and moves monster and stone pieces one step.
 * nagativeGenerations rewrites one BlockManager for a numeric case: it clears or ensures its
 * candy, backs out the jelly it held, sets sprites and counters for the new layer, and updates
 * order text. MoveMonster and MoveRock are coroutines that lock input, collect movers by candy
 * tag, and start a SwipeRock coroutine per mover through moveToDragonBall or moveByDirection. They
 * then run UpdateMatchBlocks and CheckAllAffectedColumns before unlocking. A mover may only enter
 * a block with _BlockType 42–47 whose candy tag is not in the caller's notEatable list, and
 * availableAdjecents applies that test to shuffled neighbours, while setDirectionText stores each
 * chosen step as a code "1"–"8" in the mover's "dir" text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Turns block b into the layer chosen by caseId. Cases 0–19 set stone, wired, jelly or cleared
	/// types. Cases 20 and 21 hand the candy to GenerateObjectBreak or GenerateSpecialRock, 22–29
	/// lock it with colour index 0–7, and 30–35 and 101–102 build layer boxes. fromBoss only
	/// selects which lock-count field is passed. A caseId matching no case still runs the candy and
	/// jelly steps but keeps the old type.
	/// </summary>
	void nagativeGenerations(BlockManager b, int caseId, bool fromBoss = false)
    {
        // Cases in this list (0, the ones marked ice, and 18–19) leave the block without a candy.
        // Every other case needs one, because cases 20–29 pass b._Candy to a generator.
        List<int> exceptions = new List<int> { 0, 7, 8, 9, 10, 11, 12, 18, 19 };
        if (!exceptions.Contains(caseId))
        {
			// Reuses an existing candy; GetNewCandy is called only when the slot is empty.
			if (b._Candy == null)
				{
					b._Candy = GetNewCandy(b._Candy);
				}

				// Places the candy on the block's x and y at z 0, so a reused candy and a new one
				// end up in the same spot.
				b._Candy.transform.localPosition = new Vector3(b._Block.localPosition.x, b._Block.localPosition.y, 0);
            
        }
        else
        {
            if (b._Candy != null)
            {
                // The slot is cleared before the recycle coroutine starts, so code reading
                // b._Candy afterwards no longer sees the candy being recycled.
                GameObject candy = b._Candy;
				b._Candy = null;
                if (candy != null)
                    StartCoroutine(RecycleThisCandy(candy, 0));
				// Queues the column in affectedColumns for later processing; the Contains check
				// keeps each column ID in the list once.
				if (!affectedColumns.Contains(b._ColumnID))
					affectedColumns.Add(b._ColumnID);
            }
        }
		// Hide Rings for Double Jellys
		tk2dSprite _innerSprite = b._BlockInnerSprite;
		tk2dSprite _outerSprite = b._BlockOuterSprite;
		// _InnerSprite and _OuterSprite are sprite names, while the lowercase locals hold the
		// sprites themselves. Double-jelly cases put the "DoubleJelly" name on the inner sprite.
		string _InnerSprite = "Jelly";
		string _OuterSprite = "DoubleJelly";
        // For cases below 20, the block's current jelly is backed out before the new one is
        // counted: types 42 and 44 add two jelly in the switch, and 43 and 45 add one. Example: a
        // type-42 block hit with case 17 drops jellyCounter by 2, then adds 1, a net change of -1.
        if (caseId < 20)
        {
            // The inner sprite is hidden here and shown again only by the cases that set a jelly
            // sprite.
            _innerSprite.gameObject.SetActive(false);
            if(b._BlockType == 42 || b._BlockType == 44)
            {
                jellyCounter-=2;
                updateJellyTxt();
            }else if(b._BlockType == 43 || b._BlockType == 45)
            {
                jellyCounter--;
                updateJellyTxt();
            }
        }
        switch (caseId)
		{
			// Type 47 lies in the 42–47 range that movers accept as a target. The candy is already
			// gone because 0 is in the exceptions list.
			case 0:     //block destroy
				{
					b._BlockType = 47;
					break;
				}
			// Cases 1–12 pair a stone outer sprite with an optional jelly inner sprite. Each adds
			// 2 stone for DoubleStoneBlock or 1 for SingleStoneBlock, adds the jelly it shows, and
			// sets a type. Cases 7–12 repeat 1–6 with types 27–32 instead of 9–14, and their candy
			// is removed.
			case 1:     // double jelly - (SS object)
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("DoubleStoneBlock");
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_OuterSprite);
					jellyCounter += 2;
					stoneCounter += 2;
                    updateJellyTxt();
                    updateStoneTxt();
					b._BlockType = 9;
					break;
				}
			case 2:	//single jelly - double stone
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);
					_innerSprite.gameObject.SetActive(true);
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("DoubleStoneBlock");
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_InnerSprite);
					jellyCounter++;
					stoneCounter += 2;
                    updateJellyTxt();
                    updateStoneTxt();
					b._BlockType = 10;
					break;	
				}	
			case 3:	//Double stone
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("DoubleStoneBlock");
					stoneCounter += 2;
                    updateStoneTxt();
					b._BlockType = 11;
					break;	
				}		
			case 4://double jelly - single stone
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("SingleStoneBlock");
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_OuterSprite);
					jellyCounter += 2;
					stoneCounter++;
                    updateJellyTxt();
                    updateStoneTxt();
					b._BlockType = 12;
					break;	
				}	
			case 5://single jelly - single stone
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("SingleStoneBlock");
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_InnerSprite);
					jellyCounter++;
					stoneCounter++;
                    updateJellyTxt();
                    updateStoneTxt();
					b._BlockType = 13;
					break;
				}
			case 6://single stone
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("SingleStoneBlock");
					stoneCounter++;
                    updateStoneTxt();
					b._BlockType = 14;
					break;	
				}
			case 7:	// double jelly - (SS object) - ice
				{	
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);	
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("DoubleStoneBlock");
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_OuterSprite);
					jellyCounter+=2;
					stoneCounter+=2;
                    updateJellyTxt();
                    updateStoneTxt();
					b._BlockType = 27;
					break;
				}
			case 8:	//single jelly - double stone
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("DoubleStoneBlock");
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_InnerSprite);
					jellyCounter++;
					stoneCounter+=2;
                    updateJellyTxt();
                    updateStoneTxt();
					b._BlockType = 28;
					break;
				}	
			case 9:	//ice - Double stone
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("DoubleStoneBlock");
					stoneCounter+=2;
                    updateStoneTxt();
					b._BlockType = 29;
					break;	
				}
			case 10://double jelly - single stone - ice
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("SingleStoneBlock");
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_OuterSprite);
					jellyCounter+=2;
					stoneCounter++;
                    updateJellyTxt();
                    updateStoneTxt();
					b._BlockType = 30;
					break;	
				}	
			case 11://single jelly - single stone - ice
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("SingleStoneBlock");
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_InnerSprite);
					jellyCounter++;
					stoneCounter++;
                    updateJellyTxt();
                    updateStoneTxt();
					b._BlockType = 31;
					break;
				}
			case 12://ice - single stone
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("SingleStoneBlock");
					stoneCounter++;
                    updateStoneTxt();
					b._BlockType = 32;
					break;	
				}
			// Cases 13–15 use a WiredBlock outer sprite, rotated by gameProcess.RotateWiredBlock
			// after it is activated, and add no stone count. Case 15 shows no jelly, so its inner
			// sprite stays hidden from the step above.
			case 13: // Item Block to Block  Wired - double jelly
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("WiredBlock");
					_outerSprite.gameObject.SetActive(true);
					gameProcess.RotateWiredBlock( _outerSprite.gameObject);
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);
					
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_OuterSprite);
					jellyCounter+=2;
                    updateJellyTxt();
					b._BlockType = 39;
					break;	
				}			
			case 14://wiredBlock - single jelly
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("WiredBlock");
					_outerSprite.gameObject.SetActive(true);	
					gameProcess.RotateWiredBlock( _outerSprite.gameObject);
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_InnerSprite);
					jellyCounter++;
                    updateJellyTxt();
					b._BlockType = 40;
					break;
				}
			case 15://wired ice
				{
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("WiredBlock");
					_outerSprite.gameObject.SetActive(true);
                    gameProcess.RotateWiredBlock( _outerSprite.gameObject);
					b._BlockType = 41;
					break;	
				}
			// Cases 16–19 set only a jelly layer and give types 42–45, which are the types the
			// back-out step above recognises on the next change.
			case 16://double jelly
				{
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_OuterSprite);
					jellyCounter+=2;
                    updateJellyTxt();
					b._BlockType = 42;
					break;
				}
			case 17://single jelly
				{
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_InnerSprite);
					jellyCounter++;
                    updateJellyTxt();
					b._BlockType = 43;
					break;	
				}
			case 18:// double jelly + ice
				{
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_OuterSprite);
					jellyCounter+=2;
                    updateJellyTxt();
					b._BlockType = 44;
					break;
				}
			case 19://single jelly + ice
				{
					_innerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_innerSprite.gameObject.SetActive(true);	
					_innerSprite.spriteId = _innerSprite.GetSpriteIdByName(_InnerSprite);
					jellyCounter++;
                    updateJellyTxt();
					b._BlockType = 45;
					break;	
				}
			// Case 20 skips the jelly back-out. When order 21 is active, its orderCounts entry
			// grows by one and objBreakTxt shows that entry minus ObjectBreakCounter. Example: an
			// entry of 3 becomes 4, and with ObjectBreakCounter at 1 the text reads "3".
			case 20:	// Generate Object Break
				{	
					GenerateObjectBreak(b._Candy);
                    if (orderNo.Contains(21))
                    {
                        int index = orderNo.IndexOf(21);
					    orderCounts[index] += 1;
						int currectObjectBreakCounter = orderCounts[index];
						objBreakTxt.text = (currectObjectBreakCounter - ObjectBreakCounter).ToString();
                    }
					break;
				}
			case 21:	// Generate Special Rock and delayed
				{	
                    // A zero rockInterval is set to 3 before the rock is generated; any other
                    // value is kept.
                    if (rockInterval == 0)
                        rockInterval = 3;
					GenerateSpecialRock(b._Candy);
					break;
				}
			// In cases 22–29, fromBoss picks between the two count fields of the same colour. The
			// index passed runs from 0 for normal through 7 for pink.
			case 22:	// Generate Normal Key Lock
				{		
					if (fromBoss){
						GenerateLock(b._Candy, 0, normalLockCountFromBoss);
					}else{
						GenerateLock(b._Candy, 0, normalLockCount);
					}
					break;
				}
			case 23:	// Generate Blue Key Lock
				{	
					if (fromBoss){
						GenerateLock(b._Candy, 1, blueLockCountFromBoss);
					}else{
						GenerateLock(b._Candy, 1, blueLockCount);
					}
					break;
				}
			case 24:	// Generate Orange Key Lock
				{	
					if (fromBoss){
						GenerateLock(b._Candy, 2, orangeLockCountFromBoss);
					}else{
						GenerateLock(b._Candy, 2, orangeLockCount);
					}
					break;
				}
			case 25: // Generate Purple Key Lock
				{	
					if (fromBoss){
						GenerateLock(b._Candy, 3, purpleLockCountFromBoss);
					}else{
						GenerateLock(b._Candy, 3, purpleLockCount);
					}
					break;
				}
			case 26: // Generate Yellow Key Lock
				{	
					if (fromBoss){
						GenerateLock(b._Candy, 4, yellowLockCountFromBoss);
					}else{
						GenerateLock(b._Candy, 4, yellowLockCount);
					}
					break;
				}
			case 27: // Generate Green Key Lock
				{	
					if (fromBoss){
						GenerateLock(b._Candy, 5, greenLockCountFromBoss);
					}else{
						GenerateLock(b._Candy, 5, greenLockCount);
					}
					break;
				}
			case 28: // Generate Red Key Lock
				{	
					if (fromBoss){
						GenerateLock(b._Candy, 6, redLockCountFromBoss);
					}else{
						GenerateLock(b._Candy, 6, redLockCount);
					}
					break;
				}
			case 29: // Generate Pink Key Lock
				{	
					if (fromBoss){
						GenerateLock(b._Candy, 7, pinkLockCountFromBoss);
					}else{
						GenerateLock(b._Candy, 7, pinkLockCount);
					}
					break;
				}	
			// Layer boxes tag the outer sprite from "5" down to "0" and disable its renderer, so
			// only the child prefab shows. The prefab is parented with a local z offset of -0.01.
			// Tag and prefab run in opposite order: case 30 uses tag "5" with oneLayer, and case
			// 35 uses tag "0" with sixLayer. Every variant names the child "sixLayerObj", and the
			// types set are 15, 16, 17, 33, 34 and 35.
			case 30: // Generate six Layers Box
				{	
					_outerSprite.tag = "5";
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("case1");
					_outerSprite.GetComponent<Renderer>().enabled = false;
                    GameObject _LyingBlock = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/oneLayer"));
					_LyingBlock.name = "sixLayerObj";
					_LyingBlock.transform.parent = _outerSprite.transform;
					_LyingBlock.transform.localPosition = new Vector3(0,0,-0.01f);
					b._BlockType = 15;
					break;
				}
			case 31: // Generate five Layers Box
				{	
					_outerSprite.tag = "4";
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("case1");
					_outerSprite.GetComponent<Renderer>().enabled = false;
					GameObject _LyingBlock = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/twoLayer"));
					_LyingBlock.name = "sixLayerObj";
					_LyingBlock.transform.parent = _outerSprite.transform;
					_LyingBlock.transform.localPosition = new Vector3(0,0,-0.01f);
					b._BlockType = 16;
					break;
				}
			case 32: // Generate four Layers Box
				{		
					_outerSprite.tag = "3";
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("case1");
					_outerSprite.GetComponent<Renderer>().enabled = false;
					GameObject _LyingBlock = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/threeLayer"));
					_LyingBlock.name = "sixLayerObj";
					_LyingBlock.transform.parent = _outerSprite.transform;
					_LyingBlock.transform.localPosition = new Vector3(0,0,-0.01f);
					b._BlockType = 17;
					break;
				}
			case 33: // Generate three Layers Box
				{
					_outerSprite.tag = "2";
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("case1");
					_outerSprite.GetComponent<Renderer>().enabled = false;
					GameObject _LyingBlock = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/fourLayer"));
					_LyingBlock.name = "sixLayerObj";
					_LyingBlock.transform.parent = _outerSprite.transform;
					_LyingBlock.transform.localPosition = new Vector3(0,0,-0.01f);
					b._BlockType = 33;
					break;
				}
			case 34: // Generate two Layers Box
				{	
					_outerSprite.tag = "1";
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("case1");
					_outerSprite.GetComponent<Renderer>().enabled = false;
					GameObject _LyingBlock = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/fiveLayer"));
					_LyingBlock.name = "sixLayerObj";
					_LyingBlock.transform.parent = _outerSprite.transform;
					_LyingBlock.transform.localPosition = new Vector3(0,0,-0.01f);
					b._BlockType = 34;
					break;
				}
			case 35: // Generate one Layers Box
				{
					_outerSprite.tag = "0";
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("case1");
					_outerSprite.GetComponent<Renderer>().enabled = false;
					GameObject _LyingBlock = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/sixLayer"));
					_LyingBlock.name = "sixLayerObj";
					_LyingBlock.transform.parent = _outerSprite.transform;
					_LyingBlock.transform.localPosition = new Vector3(0,0,-0.01f);
					b._BlockType = 35;
					break;
				}
			// Cases 101 and 102 repeat cases 30 and 31 with the ForBossAttack prefabs and the same
			// types 15 and 16. They also spawn a pooled "sticky object splash" at the outer
			// sprite's position with z reduced by 0.01.
			case 101: // Generate six Layers Box for Boss Attack
				{	
					_outerSprite.tag = "5";
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("case1");
					_outerSprite.GetComponent<Renderer>().enabled = false;
					GameObject _LyingBlock = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/oneLayerForBossAttack"));
					_LyingBlock.name = "sixLayerObj";
					_LyingBlock.transform.parent = _outerSprite.transform;
					_LyingBlock.transform.localPosition = new Vector3(0,0,-0.01f);
					Transform newSplash = ParticleSpawner.ParticlePool.Spawn("sticky object splash");
					newSplash.transform.position = new Vector3(_outerSprite.transform.position.x,_outerSprite.transform.position.y, _outerSprite.transform.position.z - 0.01f);
					b._BlockType = 15;
					break;
				}
			case 102: // Generate five Layers Box for Boss Attack
				{	
					_outerSprite.tag = "4";
					_outerSprite.color = new Color(1f, 1f, 1f, 1.0f);
					_outerSprite.gameObject.SetActive(true);	
					_outerSprite.spriteId = _outerSprite.GetSpriteIdByName("case1");
					_outerSprite.GetComponent<Renderer>().enabled = false;
					GameObject _LyingBlock = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/twoLayerForBossAttack"));
					_LyingBlock.name = "sixLayerObj";
					_LyingBlock.transform.parent = _outerSprite.transform;
					_LyingBlock.transform.localPosition = new Vector3(0,0,-0.01f);
					Transform newSplash = ParticleSpawner.ParticlePool.Spawn("sticky object splash");
					newSplash.transform.position = new Vector3(_outerSprite.transform.position.x,_outerSprite.transform.position.y, _outerSprite.transform.position.z - 0.01f);
					b._BlockType = 16;
					break;
				}					
        }
        // Runs after the switch for lock cases 22–29 only. When order 24 is active, its
        // orderCounts entry grows by one and lockTxt shows that entry minus lockCounter. Example:
        // an entry of 5 becomes 6, and with lockCounter at 2 the text reads "4".
        if (caseId > 21 && caseId < 30 && orderNo.Contains(24))
        {
            int index = orderNo.IndexOf(24);
            orderCounts[index] += 1;
			int currectLockCounter = orderCounts[index];
			lockTxt.text = (currectLockCounter - lockCounter).ToString();
        }
    }
	/// <summary>
	/// Moves every candy tagged "24" one step, choosing targets in priority order. Candies tagged
	/// "17" are used when any exist, otherwise those tagged "1" to "4"; when neither exists, each
	/// monster follows its stored direction. Input stays disabled until the match update and the
	/// column check finish.
	/// </summary>
	public IEnumerator MoveMonster()
	{

		DisableGameInput();
		// Monsters may not enter candies with these tags; unlike MoveRock's list, this one
		// includes "8". Tags "24" and "11" are listed, so a monster never chooses a block holding
		// another monster or a stone at the time it picks.
		List<string> notEatable = new List<string> { "8", "10", "11", "12", "13", "14", "15", "16", "18", "19", "21", "22", "23", "24", "25" };
		List<BlockManager> monsterBlocks = new List<BlockManager>();
		List<BlockManager> dragonBallBlocks = new List<BlockManager>();
		List<BlockManager> powerBlocks = new List<BlockManager>();

		//get all Monster Blocks
		for (int i = 0; i < TotalRowCount; i++)
		{
			for (int j = 0; j < TotalColumnCount; j++)
			{
				// The grid is scanned once, and the three lists are fixed before any SwipeRock
				// starts.
				if (_BlockList[i][j]._Candy != null)
				{
					if (_BlockList[i][j]._Candy.tag == "24")
						monsterBlocks.Add(_BlockList[i][j]);
					else if (_BlockList[i][j]._Candy.tag == "17")
						dragonBallBlocks.Add(_BlockList[i][j]);
					else if(_BlockList[i][j]._Candy.tag == "1" || _BlockList[i][j]._Candy.tag == "2" ||
					   _BlockList[i][j]._Candy.tag == "3" || _BlockList[i][j]._Candy.tag == "4")
						powerBlocks.Add(_BlockList[i][j]);
				}
			}
		}
		// Power blocks serve as targets only when no "17" candy exists. Both branches reach
		// SwipeRock with moverKind 1 inside moveToDragonBall.
		if (dragonBallBlocks.Count > 0)
		{
			moveToDragonBall(monsterBlocks, dragonBallBlocks, notEatable);
		}
		else if (powerBlocks.Count > 0)
		{
			moveToDragonBall(monsterBlocks, powerBlocks, notEatable);
		}
		else
		{
			// With no targets at all, monsters walk by their direction code using moverKind 1,
			// where MoveRock uses 0.
			moveByDirection(monsterBlocks, notEatable, 1);
		}

		// The SwipeRock coroutines started by the movers are not awaited. This zero-second wait
		// yields once before UpdateMatchBlocks, and CheckAllAffectedColumns starts only after
		// UpdateMatchBlocks completes.
		yield return new WaitForSeconds(.0f);
		yield return StartCoroutine(UpdateMatchBlocks(0, false));
		yield return StartCoroutine(CheckAllAffectedColumns(true, false));
		EnableGameInput();
	}
	/// <summary>
	/// For each monster, measures every eatable neighbour against every target and keeps the
	/// neighbour closest to any target by local position. Ties keep the earlier neighbour in the
	/// shuffled list, so equal choices are random. Example: neighbours 2.0 and 1.4 from their
	/// nearest targets pick the 1.4 one. A monster with no eatable neighbour does not move, and an
	/// empty target list moves nothing.
	/// </summary>
	void moveToDragonBall(List<BlockManager> monsterBlocks, List<BlockManager> DragonBallBlocks, List<string> notEatable)
	{
		if (DragonBallBlocks.Count > 0)
		{
			foreach (BlockManager b in monsterBlocks)
			{
				// The mover's candy must have a child named "dir" with a TextMesh; its text is
				// both read and rewritten as the direction code.
				TextMesh t = b._Candy.transform.FindChild("dir").GetComponent<TextMesh>();
				List<BlockManager> availableBs = availableAdjecents(b, notEatable);
				BlockManager target = null;
				// 9999 stands for no candidate yet. target stays null only when no neighbour
				// qualifies or every distance is at least 9999.
				float leastDist = 9999f;
				foreach (BlockManager ava in availableBs)
				{
					foreach (BlockManager dragon in DragonBallBlocks)
					{
						float dist = Vector3.Distance(ava._Block.localPosition, dragon._Block.localPosition);
						if (dist < leastDist)
						{
							leastDist = dist;
							target = ava;
						}
					}
				}
				if (target != null)
				{
					setDirectionText(b, target, t);
					StartCoroutine(SwipeRock(b, target, t.text, 1));
				}
			}
		}
	}

	/// <summary>
	/// Moves every candy tagged "11" one step along its stored direction with moverKind 0. It then
	/// runs the same match update and column check as MoveMonster before re-enabling input.
	/// </summary>
	public IEnumerator MoveRock()
	{
		DisableGameInput();
		// This is the monster list without "8", so stones can step onto "8" candies that monsters
		// cannot.
		List<string> notEatable = new List<string> { "10", "11", "12", "13", "14", "15", "16", "18", "19", "21", "22", "23", "24", "25" };
		List<BlockManager> stoneBlocks = new List<BlockManager>();

		//get all Stone Blocks
		for (int i = 0; i < TotalRowCount; i++)
		{
			for (int j = 0; j < TotalColumnCount; j++)
			{
				if (_BlockList[i][j]._Candy != null)
				{
					if (_BlockList[i][j]._Candy.tag == "11")
						stoneBlocks.Add(_BlockList[i][j]);
				}
			}
		}
		moveByDirection(stoneBlocks, notEatable, 0);

		yield return new WaitForSeconds(.0f);
		yield return StartCoroutine(UpdateMatchBlocks(0, false));
		yield return StartCoroutine(CheckAllAffectedColumns(true, false));
		EnableGameInput();
	}
	/// <summary>
	/// Each mover first tries the block one step along its direction code. If that step is off the
	/// board or not eatable, it picks a random eatable neighbour other than the one opposite its
	/// direction and records the new code; a mover with neither option stays put. The codes map to
	/// (row, column) offsets: 1 (+1,0), 2 (-1,0), 3 (0,-1), 4 (0,+1), 5 (-1,-1), 6 (-1,+1), 7
	/// (+1,+1), 8 (+1,-1). Text outside "1"–"8" goes straight to the random choice.
	/// </summary>
	void moveByDirection(List<BlockManager> monsterBlocks, List<string> notEatable, int moverKind = 0)
	{
		foreach (BlockManager b in monsterBlocks)
		{
			TextMesh t = b._Candy.transform.FindChild("dir").GetComponent<TextMesh>();
			BlockManager target = null;
			// Bounds are checked before _BlockList is indexed, so a mover on the edge facing
			// outward falls through to the random choice.
			if (t.text.Equals("1"))
			{
				if (b._RowID < TotalRowCount - 1)
				{
					BlockManager targetB = _BlockList[b._RowID + 1][b._ColumnID];
					// Eatable means type 42–47, a candy present, and a tag not in notEatable;
					// availableAdjecents uses the same test.
					if (targetB._BlockType > 41 && targetB._BlockType < 48 && targetB._Candy != null && !notEatable.Contains(targetB._Candy.tag))
					{
						target = targetB;
					}
				}
			}
			else if (t.text.Equals("2"))
			{
				if (b._RowID > 0)
				{
					BlockManager targetB = _BlockList[b._RowID - 1][b._ColumnID];
					if (targetB._BlockType > 41 && targetB._BlockType < 48 && targetB._Candy != null && !notEatable.Contains(targetB._Candy.tag))
					{
						target = targetB;
					}
				}
			}
			else if (t.text.Equals("3"))
			{
				if (b._ColumnID > 0)
				{
					BlockManager targetB = _BlockList[b._RowID][b._ColumnID - 1];
					if (targetB._BlockType > 41 && targetB._BlockType < 48 && targetB._Candy != null && !notEatable.Contains(targetB._Candy.tag))
					{
						target = targetB;
					}
				}
			}
			else if (t.text.Equals("4"))
			{
				if (b._ColumnID < TotalColumnCount - 1)
				{
					BlockManager targetB = _BlockList[b._RowID][b._ColumnID + 1];
					if (targetB._BlockType > 41 && targetB._BlockType < 48 && targetB._Candy != null && !notEatable.Contains(targetB._Candy.tag))
					{
						target = targetB;
					}
				}
			}
			else if (t.text.Equals("5"))
			{
				if (b._ColumnID > 0 && b._RowID > 0)
				{
					BlockManager targetB = _BlockList[b._RowID - 1][b._ColumnID - 1];
					if (targetB._BlockType > 41 && targetB._BlockType < 48 && targetB._Candy != null && !notEatable.Contains(targetB._Candy.tag))
					{
						target = targetB;
					}
				}
			}
			else if (t.text.Equals("6"))
			{
				if (b._ColumnID < TotalColumnCount - 1 && b._RowID > 0)
				{
					BlockManager targetB = _BlockList[b._RowID - 1][b._ColumnID + 1];
					if (targetB._BlockType > 41 && targetB._BlockType < 48 && targetB._Candy != null && !notEatable.Contains(targetB._Candy.tag))
					{
						target = targetB;
					}
				}
			}
			else if (t.text.Equals("7"))
			{
				if (b._ColumnID < TotalColumnCount - 1 && b._RowID < TotalRowCount - 1)
				{
					BlockManager targetB = _BlockList[b._RowID + 1][b._ColumnID + 1];
					if (targetB._BlockType > 41 && targetB._BlockType < 48 && targetB._Candy != null && !notEatable.Contains(targetB._Candy.tag))
					{
						target = targetB;
					}
				}
			}
			else if (t.text.Equals("8"))
			{
				if (b._ColumnID > 0 && b._RowID < TotalRowCount - 1)
				{
					BlockManager targetB = _BlockList[b._RowID + 1][b._ColumnID - 1];
					if (targetB._BlockType > 41 && targetB._BlockType < 48 && targetB._Candy != null && !notEatable.Contains(targetB._Candy.tag))
					{
						target = targetB;
					}
				}
			}
			if (target == null)
			{
				// Each code removes the neighbour opposite its step, so a blocked mover does not
				// turn straight back. For example, code 1 steps to the down neighbour and removes
				// the up one. Remove does nothing if that neighbour is not in the list.
				List<BlockManager> availableBs = availableAdjecents(b, notEatable);
				if (t.text.Equals("1"))
				{
					availableBs.Remove(b._UpAdjacentBlock);
				}
				else if (t.text.Equals("2"))
				{
					availableBs.Remove(b._DownAdjacentBlock);
				}
				else if (t.text.Equals("3"))
				{
					availableBs.Remove(b._RightAdjacentBlock);
				}
				else if (t.text.Equals("4"))
				{
					availableBs.Remove(b._LeftAdjacentBlock);
				}
				else if (t.text.Equals("5"))
				{
					availableBs.Remove(b._RightDownAdjacentBlock);
				}
				else if (t.text.Equals("6"))
				{
					availableBs.Remove(b._LeftDownAdjacentBlock);
				}
				else if (t.text.Equals("7"))
				{
					availableBs.Remove(b._LeftUpperAdjacentBlock);
				}
				else if (t.text.Equals("8"))
				{
					availableBs.Remove(b._RightUpperAdjacentBlock);
				}
				if (availableBs.Count > 0)
				{
					// The list is shuffled, so index 0 is a random eatable neighbour. The new code
					// is saved so the next call tries that way first.
					target = availableBs[0];
					setDirectionText(b, target, t);
				}
			}
			if (target != null)
			{
				// t.text is read after any update, so SwipeRock gets the direction of the step
				// actually taken.
				StartCoroutine(SwipeRock(b, target, t.text, moverKind));
			}
		}
	}

	/// <summary>
	/// Writes the code for whichever neighbour equals target, checking down, up, left and right,
	/// then the four diagonals. These codes match the row and column offsets read by
	/// moveByDirection. If target is not a neighbour, the text is left unchanged.
	/// </summary>
	void setDirectionText(BlockManager b, BlockManager target, TextMesh dirTxt)
	{
		if (b._DownAdjacentBlock != null && b._DownAdjacentBlock.Equals(target))
		{
			dirTxt.text = "1";
		}
		else if (b._UpAdjacentBlock != null && b._UpAdjacentBlock.Equals(target))
		{
			dirTxt.text = "2";
		}
		else if (b._LeftAdjacentBlock != null && b._LeftAdjacentBlock.Equals(target))
		{
			dirTxt.text = "3";
		}
		else if (b._RightAdjacentBlock != null && b._RightAdjacentBlock.Equals(target))
		{
			dirTxt.text = "4";
		}
		else if (b._LeftUpperAdjacentBlock != null && b._LeftUpperAdjacentBlock.Equals(target))
		{
			dirTxt.text = "5";
		}
		else if (b._RightUpperAdjacentBlock != null && b._RightUpperAdjacentBlock.Equals(target))
		{
			dirTxt.text = "6";
		}
		else if (b._RightDownAdjacentBlock != null && b._RightDownAdjacentBlock.Equals(target))
		{
			dirTxt.text = "7";
		}
		else if (b._LeftDownAdjacentBlock != null && b._LeftDownAdjacentBlock.Equals(target))
		{
			dirTxt.text = "8";
		}
	}
	/// <summary>
	/// Builds the candidate steps from a copy of _AdjacentBlocks, so the block's own list is not
	/// changed, plus each non-null diagonal. The list is shuffled and then filtered by the eatable
	/// test. The shuffle makes the callers' first pick and tie-break random.
	/// </summary>
	List<BlockManager> availableAdjecents(BlockManager b, List<string> notEatable)
	{
		List<BlockManager> directAdjacents = new List<BlockManager>(b._AdjacentBlocks);
		if (b._LeftUpperAdjacentBlock != null)
		{
			directAdjacents.Add(b._LeftUpperAdjacentBlock);
		}
		if (b._RightUpperAdjacentBlock != null)
		{
			directAdjacents.Add(b._RightUpperAdjacentBlock);
		}
		if (b._LeftDownAdjacentBlock != null)
		{
			directAdjacents.Add(b._LeftDownAdjacentBlock);
		}
		if (b._RightDownAdjacentBlock != null)
		{
			directAdjacents.Add(b._RightDownAdjacentBlock);
		}
		ShuffleGenericList<BlockManager>(directAdjacents);
		List<BlockManager> notMonsterAdjecent = new List<BlockManager>();
		foreach (BlockManager adj in directAdjacents)
		{
			if (adj._BlockType > 41 && adj._BlockType < 48 && adj._Candy != null && !notEatable.Contains(adj._Candy.tag))
			{
				notMonsterAdjecent.Add(adj);
			}
		}
		return notMonsterAdjecent;
	}
}
