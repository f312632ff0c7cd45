/*
 * Plays the board effects for obstacle hits and turns ordinary candies into power candies. Hit
 * handlers for bomb balloons, six-layer balloons, jelly and wallnuts spawn a particle from the
 * shared ParticleSpawner pool a little lower on z than the block and play a clip. Flags such as
 * jellyBlastLowDone, wallnutBreakFullDone and powerGenerated let a clip play only while the flag
 * is still false, so a burst of hits sounds once. AddPowerEffectToCandy is a coroutine that
 * updates counters, then sets a sprite, a tag string and child objects according to PowerType. For
 * the grenade and arrow powers with instantBlast, it then pushes the candy's block through the
 * matching pipeline before clearing GameController.instance.isPowerInUse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour {

	/// <summary>
	/// Pushes every other active sibling away from the blasted object, with a punch that shrinks
	/// with distance. It then hides the object, plays the blast clip and spawns a ring particle.
	/// </summary>
	private void destroyBombBalloons(GameObject objToDisable)
	{
		Transform par = objToDisable.transform.parent;
		Vector2 pos = new Vector2(objToDisable.transform.position.x,objToDisable.transform.position.y);
		Vector2 posNew;
		float distance;
		Vector3 directionValues;
		
		// Only children of the same parent are moved, so balloons under another parent are left
		// alone.
		foreach (Transform child in par)
		{
			if(child != objToDisable.transform && child.gameObject.activeSelf)
			{
				posNew = new Vector2(child.transform.position.x,child.transform.position.y);
				
				distance = Vector2.Distance(pos,posNew);
				
				directionValues = (objToDisable.transform.position - child.transform.position).normalized;
				
				// The direction runs from the child to the blast, and negating it points away from
				// the blast. For example, a child 1 unit to the right gets x = -(-1)/(1*5) = 0.2,
				// so it is punched 0.2 further right. At 2 units away the punch is 0.1.
				iTween.PunchPosition(child.gameObject,iTween.Hash("y",-directionValues.y/(distance*5f),"x",-directionValues.x/(distance*5f),"time",1f));
			}
		}

		objToDisable.SetActive(false);
		StartCoroutine(PlayClip(bigBombBalloonBlast, 0));
		// The pool key is "ringBalloonBlast" plus the object's tag, so each balloon tag needs a
		// matching pool entry.
		var t = ParticleSpawner.ParticlePool.Spawn("ringBalloonBlast"+objToDisable.tag);
		t.position = new Vector3(objToDisable.transform.position.x,objToDisable.transform.position.y,objToDisable.transform.position.z-0.1f);

	}

	/// <summary>
	/// hitCount picks which layer to strip, in this order: pink2, blue2, blue1, then pink1 with
	/// back/top1 hidden and top2 shown, then top2 swapped for top3, and finally the whole object
	/// destroyed. A count outside 1..6 only records the block.
	/// </summary>
	private void sixLayerHitAnim(BlockManager b, int hitCount)
	{
		Transform sixLayerObj = b._BlockOuterSprite.transform.FindChild("sixLayerObj");
		Animator anim = sixLayerObj.GetComponent<Animator>();
		Vector3 pos = sixLayerObj.position;
		// The block is recorded on every call, before the hit count is examined.
		sixLayerDowngraded.Add(b);
		if(hitCount == 1)
		{
			sixLayerObj.FindChild("BalloonPink2").gameObject.SetActive(false);
			Transform t = ParticleSpawner.ParticlePool.Spawn("balloon blast-pink");
			t.transform.position = new Vector3(pos.x,pos.y,pos.z-1f);
			anim.SetTrigger("start1");
			StartCoroutine(PlayClip(slPopBalloon, 0));
		}
		else if(hitCount == 2)
		{
			sixLayerObj.FindChild("BalloonBlue2").gameObject.SetActive(false);
			Transform t = ParticleSpawner.ParticlePool.Spawn("balloon blast-blue");
			t.transform.position = new Vector3(pos.x,pos.y,pos.z-1f);
			anim.SetTrigger("start2");
			StartCoroutine(PlayClip(slPopBalloon, 0));
		}
		else if(hitCount == 3)
		{
			sixLayerObj.FindChild("BalloonBlue1").gameObject.SetActive(false);
			Transform t = ParticleSpawner.ParticlePool.Spawn("balloon blast-blue");
			t.transform.position = new Vector3(pos.x,pos.y,pos.z-1f);
			anim.SetTrigger("start3");
			StartCoroutine(PlayClip(slPopBalloon, 0));
			// The third hit adds a second clip on top of the pop.
			StartCoroutine(PlayClip(slLastBalloonAir, 0));
		}
		else if(hitCount == 4)
		{
			sixLayerObj.FindChild("BalloonPink1").gameObject.SetActive(false);
			sixLayerObj.FindChild("BalloonBack").gameObject.SetActive(false);
			sixLayerObj.FindChild("BalloonTop1").gameObject.SetActive(false);
			sixLayerObj.FindChild("BalloonTop2").gameObject.SetActive(true);

			Transform t = ParticleSpawner.ParticlePool.Spawn("balloon blast-pink");
			t.transform.position = new Vector3(pos.x,pos.y,pos.z-1f);
			StartCoroutine(PlayClip(slPopBalloon, 0));
		}
		else if(hitCount == 5)
		{
			sixLayerObj.FindChild("BalloonTop2").gameObject.SetActive(false);
			sixLayerObj.FindChild("BalloonTop3").gameObject.SetActive(true);
			Transform t = ParticleSpawner.ParticlePool.Spawn("6 layer fugga blast");
			t.transform.position = new Vector3(pos.x,pos.y,pos.z-1f);
			// A tag of "1" on the layered object marks the sticky jelly variant, which gets the
			// splash particle and sticky sound instead of the star pop.
			if(sixLayerObj.tag == "1")
			{
				//Power blast for Sticky Jelly set here
				Transform t1 = ParticleSpawner.ParticlePool.Spawn("sticky object splash break");
				t1.transform.position = new Vector3(sixLayerObj.position.x,sixLayerObj.position.y,sixLayerObj.position.z-0.01f);
				StartCoroutine(PlayClip(JokerSounds.instance.stickyObjectDestroy, 0));
			}
			else
				StartCoroutine(PlayClip(slLastBalloonPopStar, 0));
		}
		else if(hitCount == 6)
		{
			Transform t = ParticleSpawner.ParticlePool.Spawn("6 layer fugga blast");
			t.transform.position = new Vector3(pos.x,pos.y,pos.z-1f);
			// Alpha 0 leaves the parent sprite invisible even though its renderer is switched on.
			sixLayerObj.parent.GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,0f);
			sixLayerObj.parent.GetComponent<Renderer>().enabled = true;
			if(sixLayerObj.tag == "1")
			{
				//Power blast for Sticky Jelly set here
				Transform t1 = ParticleSpawner.ParticlePool.Spawn("sticky object splash break");
				t1.transform.position = new Vector3(sixLayerObj.position.x,sixLayerObj.position.y,sixLayerObj.position.z-0.01f);
				StartCoroutine(PlayClip(JokerSounds.instance.stickyObjectDestroy, 0));
			}
			else
				StartCoroutine(PlayClip(slLastBalloonPopStar, 0));
			// After this the child no longer exists, so the FindChild at the top would find
			// nothing on a later call for this block.
			Destroy(sixLayerObj.gameObject);
		}
	}

	/// <summary>
	/// Layer 2 gets the "double layer" particle and the low clip. Any other layer value gets
	/// "single layer final" and the high clip.
	/// </summary>
	private void JellyDestroy(BlockManager b, int layer)
	{
		Transform t = null;
		if(layer==2)
		{
			//Play clip only once
			if(!jellyBlastLowDone)
			{
				jellyBlastLowDone = true;
				StartCoroutine(PlayClip(webBlastLow, 0));
			}
			t = ParticleSpawner.ParticlePool.Spawn("double layer");
		}
		else 
		{
			//Play clip only once
			if(!jellyBlastHighDone)
			{
				jellyBlastHighDone = true;
				StartCoroutine(PlayClip(webBlastHigh, 0));
			}
			t = ParticleSpawner.ParticlePool.Spawn("single layer final");
		}
		// The particle sits 1 unit lower on z than the block so it layers over it.
		t.position = new Vector3(b._Block.position.x,b._Block.position.y,b._Block.position.z-1f);
	}

	/// <summary>
	/// Shakes the outer sprite for 0.4 s and then resolves the hit. A full break hides the sprite;
	/// a half break swaps it to the single stone sprite. Both cases spawn the wallnut particles.
	/// </summary>
	private IEnumerator WallNutDestroyCall(BlockManager b, bool full)
	{
		Transform wallnutDestroy = null;
		if(full)
		{
			//Play clip only once
			if(!wallnutBreakFullDone)
			{
				wallnutBreakFullDone = true;
				StartCoroutine(PlayClip(wallnutBreakFull, 0));
			}
		}
		else
		{
			//Play clip only once
			if(!wallnutBreakHalfDone)
			{
				wallnutBreakHalfDone = true;
				StartCoroutine(PlayClip(wallnutBreakHalf, 0));
			}
		}

		// iTween.RotateBy counts the amount in whole turns, so -0.04 is about 14.4 degrees, swung
		// back and forth every 0.05 s.
		iTween.RotateBy(b._BlockOuterSprite.gameObject,iTween.Hash("z",-0.04f,"time",0.05f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.pingPong));
		yield return new WaitForSeconds(0.4f);
		// The ping-pong loop never ends by itself, so it must be stopped. The angles are then
		// zeroed because stopping leaves whatever tilt the sprite had at that moment.
		iTween.Stop(b._BlockOuterSprite.gameObject);
		b._BlockOuterSprite.transform.localEulerAngles = new Vector3(0,0,0);
		if(full)
		{
			b._BlockOuterSprite.gameObject.SetActive(false);
			wallnutDestroy = ParticleSpawner.ParticlePool.Spawn("wallnut particles");
		}
		else
		{
			b._BlockOuterSprite.spriteId = b._BlockOuterSprite.GetSpriteIdByName("SingleStoneBlock");
			wallnutDestroy = ParticleSpawner.ParticlePool.Spawn("wallnut particles");
		}
		wallnutDestroy.transform.position = new Vector3(b._Block.position.x,b._Block.position.y,b._Block.position.z-2f);
	}

	/// <summary>
	/// Started after an instant blast: after one second it resumes background music if music is
	/// enabled, and it always stops AudioPlayer.
	/// </summary>
	private IEnumerator playOriginalBgSound()
	{
		yield return new WaitForSeconds(1f);
		if(GameController.instance.isMusicEnabled)
		{
			GameController.instance.BackgroundMusic.Play();
		}
		AudioPlayer.instance.StopAudio();
	}

	/// <summary>
	/// Only PowerType 3 does anything here; other values leave the candy unchanged. It applies the
	/// same wrapper look, sparks, tag "3" and clip as case 3 of AddPowerEffectToCandy, but without
	/// particles or blast.
	/// </summary>
	void AddPowerEffectToObject(GameObject Candy, int PowerType)
	{
		switch(PowerType)
		{
		case 3:
			tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>();
			// The wrapper sprite name is the object name plus "_Wrapper", e.g. "Candy_2" gives
			// "Candy_2_Wrapper".
			CandySprite.spriteId=(CandySprite.GetSpriteIdByName(CandySprite.name+"_Wrapper"));
			Transform granadeSpark = GameController.instance.SpawnPrefabFromResources("Particles/Prefabs/bomb sparks",true).transform;
			granadeSpark.parent = Candy.transform;
			granadeSpark.localPosition = new Vector3(-0.32f,-0.13f,-0.01f);
			Candy.tag = "3";
			if(!powerGenerated)
			{
				powerGenerated = true;
				StartCoroutine(PlayClip(WrapperPowerGenerateClip, 0));
			}
			break;
			
		}
	}

	/// <summary>
	/// A coroutine, so it must be run with StartCoroutine, and the fireball and instant-blast paths
	/// take seconds to finish. downgrade updates counters and block energy. instantBlast, when
	/// downgrade is false, strips outer sprites of block types 39/40/41. A nonzero candyNo
	/// recolours the candy first.
	/// </summary>
	public IEnumerator AddPowerEffectToCandy(BlockManager Block, int PowerType, bool downgrade = false, bool generatedByMove = true, bool onFireEffect = true, bool instantBlast = false, int candyNo=0)
	{
		if(downgrade)
		{
			// The counters are updated before the null check, so they run even when the block has
			// no candy.
			UpdateCandyCounter(Block,true);
			UpdateNewCandyCounter(Block,true);
		}
		if(Block!=null && Block._Candy!=null)
		{
			if(candyNo!=0)
			{
				changeCandyColor(Block._Candy,candyNo);
			}

			Block._Candy.transform.localScale = Vector3.one;

			// Candies tagged 12 through 15 are skipped. For tag "13", Clamp returns 13 and the
			// test is false; for tag "3", Clamp returns 12 and the test is true. The tag must
			// parse as an integer or int.Parse throws a FormatException.
			if(int.Parse(Block._Candy.tag) != Mathf.Clamp(int.Parse(Block._Candy.tag),12,15))
			{
				GameObject Candy = Block._Candy;
				tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>();
				
				// Power blast for balloon and sly logic
				if(downgrade)
				{
					// downgrade and instantBlast are exclusive here, so a downgraded block keeps
					// its outer sprite and type.
					DowngradeBlockEnergy(Block, true,true);
				}
				else if(instantBlast)
				{
					// Type 39 becomes 42, 40 becomes 43, and 41 becomes 46, each with the outer
					// sprite hidden and its rotation reset.
					if(Block._BlockType == 39)
					{
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockType = 42;
					}
					else if(Block._BlockType == 40)
					{
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockType = 43;
					}
					else if(Block._BlockType == 41)
					{
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockType = 46;
					}
				}
				
				// Remove candy type counter if 5 candy type power is used
				if(Candy.tag == "5")
				{
					// The first child is taken as the counter of an existing power. A tag "5"
					// counter is also removed from allBombCounter before destruction; "6" and "7"
					// counters are only destroyed.
					GameObject counter = Candy.transform.GetChild(0).transform.gameObject;
					allBombCounter.Remove(counter);
					Destroy(counter);
				}
				else if(Candy.tag == "6")
				{
					GameObject counter = Candy.transform.GetChild(0).transform.gameObject;
					Destroy(counter);
				}
				else if(Candy.tag == "7")
				{
					GameObject counter = Candy.transform.GetChild(0).transform.gameObject;
					Destroy(counter);
				}
					
				// This stays null unless generatedByMove is true.
				Transform StripeGeneration =null;
				switch(PowerType)
				{
				
				// Vertical stripe: scaleV component, "_Stripe_Up" sprite, tag "1".
				case 1:
					if(generatedByMove)
					{
						// Without the on-fire state, the plain generation particle is used.
						// Otherwise a fireball starts at the dragon, waits 0.4 s, flies for 0.2 s
						// to the candy position scaled by aspectDiff, and is destroyed before the
						// "onfire blast new" particle appears. The candy therefore changes about
						// 0.6 s later.
						if(onFire ==0 || !onFireEffect)
						{
							StripeGeneration = ParticleSpawner.ParticlePool.Spawn("StripeGeneration");
						}
						else{
							Transform fireball = ((GameObject)Instantiate(Resources.Load("Particles/Prefabs/dragon mouth gola"))).transform;
							fireball.transform.parent = transform;
							if(dragonModel!=null)
							{
								dragonModel.GetComponent<Animator>().SetTrigger("dragonFire");
								fireball.position = new Vector3(dragonModel.transform.position.x,dragonModel.transform.position.y,fireball.position.z);
							}
							else
							{
								// With no dragon model, the fireball starts from the fixed point
								// (4,4).
								fireball.position = new Vector3(4,4,fireball.position.z);
							}
							yield return new WaitForSeconds(0.4f);
							// ignoretimescale lets this tween run in real time, while the
							// WaitForSeconds around it still use scaled time.
							iTween.MoveTo(fireball.gameObject,iTween.Hash("time",0.2f,"x",Candy.transform.position.x*aspectDiff,"y",Candy.transform.position.y*aspectDiff,"easeType",iTween.EaseType.linear,"ignoretimescale",true));
							StartCoroutine(PlayClip(dragonThrow, 0));
							yield return new WaitForSeconds(0.2f);
							Destroy(fireball.gameObject);
							StripeGeneration = ParticleSpawner.ParticlePool.Spawn("onfire blast new");
						}
						
						// Parenting keeps the particle on the candy while the candy moves, 1 unit
						// lower on z.
						StripeGeneration.parent = Candy.transform;
						StripeGeneration.localPosition = new Vector3(0,0,-1f);
					}
					Candy.AddComponent<scaleV>();
					CandySprite.spriteId=(CandySprite.GetSpriteIdByName(CandySprite.name+"_Stripe_Up"));
					Candy.tag = "1";
					// powerGenerated is shared by every case, so only the first power creation
					// plays its clip while the flag stays true.
					if(!powerGenerated)
					{
						powerGenerated = true;
						StartCoroutine(PlayClip(StripePowerGenerateClip, 0));
					}
					break;
					
				// Horizontal stripe, the same as case 1 except for scaleH, the "_Stripe_Side"
				// sprite and tag "2".
				case 2:
					if(generatedByMove)
					{
						if(onFire ==0 || !onFireEffect)
						{
							StripeGeneration = ParticleSpawner.ParticlePool.Spawn("StripeGeneration");
						}
						else
						{
							Transform fireball = ((GameObject)Instantiate(Resources.Load("Particles/Prefabs/dragon mouth gola"))).transform;
							fireball.transform.parent = transform;
							if(dragonModel!=null)
							{
								dragonModel.GetComponent<Animator>().SetTrigger("dragonFire");
								fireball.position = new Vector3(dragonModel.transform.position.x,dragonModel.transform.position.y,fireball.position.z);
							}
							else
							{
								fireball.position = new Vector3(4,4,fireball.position.z);
							}
							yield return new WaitForSeconds(0.4f);
							iTween.MoveTo(fireball.gameObject,iTween.Hash("time",0.2f,"x",Candy.transform.position.x*aspectDiff,"y",Candy.transform.position.y*aspectDiff,"easeType",iTween.EaseType.linear,"ignoretimescale",true));
							StartCoroutine(PlayClip(dragonThrow, 0));
							yield return new WaitForSeconds(0.2f);
							Destroy(fireball.gameObject);
							StripeGeneration = ParticleSpawner.ParticlePool.Spawn("onfire blast new");
						}
						
						StripeGeneration.parent = Candy.transform;
						StripeGeneration.localPosition = new Vector3(0,0,-1f);
					}
					Candy.AddComponent<scaleH>();
					CandySprite.spriteId=(CandySprite.GetSpriteIdByName(CandySprite.name+"_Stripe_Side"));
					Candy.tag = "2";
					if(!powerGenerated)
					{
						powerGenerated = true;
						StartCoroutine(PlayClip(StripePowerGenerateClip, 0));
					}
					break;

				case 3:
					if(instantBlast)
					{
						// Input is disabled first, so the player cannot act during the fireball
						// and blast waits that follow.
						DisableGameInput();
					}
					if(generatedByMove)
					{
						if(onFire ==0 || !onFireEffect)
						{
						StripeGeneration = ParticleSpawner.ParticlePool.Spawn("StripeGeneration");
						}
						else
						{
							Transform fireball = ((GameObject)Instantiate(Resources.Load("Particles/Prefabs/dragon mouth gola"))).transform;
							fireball.transform.parent = transform;
							if(dragonModel!=null)
							{
								dragonModel.GetComponent<Animator>().SetTrigger("dragonFire");
								fireball.position = new Vector3(dragonModel.transform.position.x,dragonModel.transform.position.y,fireball.position.z);
							}
							else
							{
								fireball.position = new Vector3(4,4,fireball.position.z);
							}
							yield return new WaitForSeconds(0.4f);
							iTween.MoveTo(fireball.gameObject,iTween.Hash("time",0.2f,"x",Candy.transform.position.x*aspectDiff,"y",Candy.transform.position.y*aspectDiff,"easeType",iTween.EaseType.linear,"ignoretimescale",true));
							StartCoroutine(PlayClip(dragonThrow, 0));
							yield return new WaitForSeconds(0.2f);
							Destroy(fireball.gameObject);
							StripeGeneration = ParticleSpawner.ParticlePool.Spawn("onfire blast new");
						}
					
					StripeGeneration.parent = Candy.transform;
					StripeGeneration.localPosition = new Vector3(0,0,-1f);
					}
						CandySprite.spriteId=(CandySprite.GetSpriteIdByName(CandySprite.name+"_Wrapper"));
					Transform granadeSpark = GameController.instance.SpawnPrefabFromResources("Particles/Prefabs/bomb sparks",true).transform;
					granadeSpark.parent = Candy.transform;
					granadeSpark.localPosition = new Vector3(-0.32f,-0.13f,-0.01f);
					Candy.tag = "3";
					if(!powerGenerated)
					{
						powerGenerated = true;
						StartCoroutine(PlayClip(WrapperPowerGenerateClip, 0));
					}
					//Instant Blast
					if(instantBlast)
					{
						// The score, matched-block entry and two flags are all set before
						// UpdateMatchBlocks runs. After the affected columns are checked and one
						// more second passes, isPowerInUse is cleared.
						yield return new WaitForSeconds(1f);
						// Substring(6,1) takes the character after a "Candy_" prefix, e.g. "3"
						// from "Candy_3". A name shorter than seven characters throws an
						// ArgumentOutOfRangeException.
						AddScore(250,Candy.transform.position,Candy.name.Substring(6,1));
						StartCoroutine(playOriginalBgSound());
						List<BlockManager> block1 = new List<BlockManager>();
						block1.Add(GetBlockFromCandy(Candy));
						addToMatchedBlock(block1,false,0);
						finishMoveCalled = false;
						checkAgainAfterMove = true;
						yield return StartCoroutine(UpdateMatchBlocks(0,false));
						yield return StartCoroutine(CheckAllAffectedColumns(true,false));
						yield return new WaitForSeconds(1f);
						GameController.instance.isPowerInUse = false;
					}
					break;
				// Butterfly power: a fixed sprite regardless of colour, ",Chocolate" appended to
				// the name, membership in rainbowList, tag "4" and a highLightButterfly component.
				case 4:
					if(generatedByMove)
					{
						if(onFire ==0 || !onFireEffect)
						{
							StripeGeneration = ParticleSpawner.ParticlePool.Spawn("StripeGeneration");
						}
						else{
							Transform fireball = ((GameObject)Instantiate(Resources.Load("Particles/Prefabs/dragon mouth gola"))).transform;
							fireball.transform.parent = transform;
							if(dragonModel!=null)
							{
								dragonModel.GetComponent<Animator>().SetTrigger("dragonFire");
								fireball.position = new Vector3(dragonModel.transform.position.x,dragonModel.transform.position.y,fireball.position.z);
							}
							else
							{
								fireball.position = new Vector3(4,4,fireball.position.z);
							}
							yield return new WaitForSeconds(0.4f);
							iTween.MoveTo(fireball.gameObject,iTween.Hash("time",0.2f,"x",Candy.transform.position.x*aspectDiff,"y",Candy.transform.position.y*aspectDiff,"easeType",iTween.EaseType.linear,"ignoretimescale",true));
							StartCoroutine(PlayClip(dragonThrow, 0));
							yield return new WaitForSeconds(0.2f);
							Destroy(fireball.gameObject);
							StripeGeneration = ParticleSpawner.ParticlePool.Spawn("onfire blast new");
						}
						
						StripeGeneration.parent = Candy.transform;
						StripeGeneration.localPosition = new Vector3(0,0,-1f);
					}
						CandySprite.spriteId=(CandySprite.GetSpriteIdByName("butterflyMain"));
					// Appending keeps the "Candy_X" prefix, so Substring(6,1) still reads the
					// colour.
					Candy.name += ",Chocolate";
					rainbowList.Add(Candy);
					
					Candy.tag = "4";
					if(!powerGenerated)
					{
						powerGenerated = true;
						StartCoroutine(PlayClip(ChocolatePowerGenerateClip, 0));
					}
						Candy.AddComponent<highLightButterfly>();
					break;
				// Delegates to GeneratePlusPower, which sets tag "27" and scores directly, with no
				// generation particle or fireball.
				case 5:
					GeneratePlusPower(Candy);
					break;
				case 9:
						CandySprite.spriteId=(CandySprite.GetSpriteIdByName("SpecialCandy"));
						Candy.name += ",Special";
					Candy.tag = "9";
					break;
				// Time fish: a black text child showing extraTime, the "_Fish_Time" sprite and tag
				// "6".
				case 10:
					GameObject MoveContainer = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
					MoveContainer.transform.parent = Candy.transform;
					MoveContainer.transform.localScale = new Vector3(0.5f,0.5f,1);
					MoveContainer.transform.localPosition = new Vector3(0,0,-0.1f);
					MoveContainer.GetComponent<TextMesh>().text = extraTime;
					MoveContainer.GetComponent<TextMesh>().color = new Color(0,0,0,1);
					CandySprite.spriteId = CandySprite.GetSpriteIdByName(CandySprite.name+"_Fish_Time");
					Candy.tag = "6";
					break;
				// Move fish: a badge and a text child named "counter" showing "+" plus extraMove,
				// offset to the lower right, with tag "7".
				case 11:
						CandySprite.spriteId = CandySprite.GetSpriteIdByName(CandySprite.name+"_Fish_Moves");
					GameObject moveBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/extraMove"));
					moveBg.transform.parent = Candy.transform;
					moveBg.transform.localPosition = new Vector3(0.25f,-0.25f,-0.01f);
					GameObject MoveContainer1 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
					MoveContainer1.name = "counter";
					MoveContainer1.transform.parent = Candy.transform;
					MoveContainer1.transform.localScale = new Vector3(0.35f,0.35f,1);
					MoveContainer1.transform.localPosition = new Vector3(0.25f,-0.25f,-0.02f);
					MoveContainer1.GetComponent<TextMesh>().text = "+"+extraMove;
					MoveContainer1.GetComponent<TextMesh>().color = new Color(23f/255f,11f/255f,1f/255f,1);
					Candy.tag = "7";
					break;
				// Arrow power: no fireball path exists here. When on fire with the effect allowed,
				// StripeGeneration stays null, hence the null check below.
				case 6:
					if(instantBlast)
					{
						DisableGameInput();
					}
					if(generatedByMove)
					{
						if(onFire ==0 || !onFireEffect)
						{
						StripeGeneration = ParticleSpawner.ParticlePool.Spawn("StripeGeneration");
						}
						if(StripeGeneration != null)
						{
							StripeGeneration.parent = Candy.transform;
							StripeGeneration.localPosition = new Vector3(0,0,-1f);
						}
					}

					GameObject ArrowPower = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/ArrowPower"));
					ArrowPower.transform.parent = Candy.transform;
					ArrowPower.transform.localPosition = new Vector3(0,0,-0.01f);

					// The candy's own renderer is hidden so only the ArrowPower child shows. Its
					// tag "27" is the same one GeneratePlusPower sets.
					Candy.GetComponent<Renderer>().enabled = false;
					Candy.tag = "27";
					if(!powerGenerated)
					{
						powerGenerated = true;
						StartCoroutine(PlayClip(WrapperPowerGenerateClip, 0));
					}
					// Runs the same instant-blast sequence as case 3.
					if(instantBlast)
					{
						yield return new WaitForSeconds(1f);
						AddScore(250,Candy.transform.position,Candy.name.Substring(6,1));
						StartCoroutine(playOriginalBgSound());
						List<BlockManager> block1 = new List<BlockManager>();
						block1.Add(GetBlockFromCandy(Candy));
						addToMatchedBlock(block1,false,0);
						finishMoveCalled = false;
						checkAgainAfterMove = true;
						yield return StartCoroutine(UpdateMatchBlocks(0,false));
						yield return StartCoroutine(CheckAllAffectedColumns(true,false));
						yield return new WaitForSeconds(1f);
						GameController.instance.isPowerInUse = false;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns a pooled fireball to ParticleSpawner one second after starting.
	/// </summary>
	private IEnumerator destroyFireball(Transform fireball)
	{
		yield return new WaitForSeconds(1f);
		ParticleSpawner.ParticlePool.Despawn(fireball);
	}

	private IEnumerator soundLoopForPowerBlast(bool soundPlayed)
	{
		soundPlayed = true;
		yield return new WaitForSeconds(2);
		soundPlayed = false;
	}

	/// <summary>
	/// Builds the plus power: a tiny "T" text child named "shape" placed 1 unit lower on z in world
	/// space, tag "27", and a sprite such as "Candy_4_Wrapper_Plus" for "Candy_4".
	/// </summary>
	void GeneratePlusPower(GameObject Candy)
	{
		GameObject shape = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
		shape.name = "shape";
		shape.transform.parent = Candy.transform;
		shape.transform.position = new Vector3(Candy.transform.position.x,Candy.transform.position.y,Candy.transform.position.z-1);
		shape.GetComponent<TextMesh>().text = "T";
		shape.GetComponent<TextMesh>().fontSize = 1;
		Candy.tag = "27";
		tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>();
		CandySprite.spriteId=(CandySprite.GetSpriteIdByName("Candy_"+Candy.name.Substring(6,1)+"_Wrapper_Plus"));
		if(!powerGenerated)
		{
			powerGenerated = true;
			StartCoroutine(PlayClip(StripePowerGenerateClip, 0));
		}
		// Passes a zero position and "-1" where the instant-blast paths pass the candy's position
		// and colour character.
		AddScore(200,new Vector3(),"-1");
	}

}
