/*
 * Resolves two kinds of groups inside the GamePlay coroutine flow: princess groups whose blocks
 * are all gone, and ring groups listed in completedRinggg that still hold blocks. A freed princess
 * group has its princess sprites gathered onto one carrier object, which is animated and then
 * flown either off screen or to the princess objective icon; the group's blocks score and go to
 * the matched blocks. A ring group turns each of its blocks into a power candy that is thrown onto
 * a random plain candy cell. If either kind cleared anything, the coroutine then waits for
 * UpdateMatchBlocks and CheckAllAffectedColumns(false) to resolve the board.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GamePlay : MonoBehaviour
{
	IEnumerator checkForPrincessObjectiveCompletion()
	{
		int cleared = 0;

		// Princess groups are checked while objective 4 is still open, or on any level that is not
		// a princess-objective level.
		if((objectives.Length > 4 && objectives[4])||(!gameProcess.isPrincessObjective))
		{
			int count = 0;

			Transform ordObjMain = ObjectiveRootContainer.FindChild("ObjPrincess");

			Transform ordObj = null;

			if(ordObjMain != null)
				ordObj = ordObjMain.FindChild("img-objective");
			
			for (int i = 0; i < princessBlocksList.Count; i++) 
			{
				// A group with blocks left in princessBlocksList still counts toward the
				// objective; completedPrincess keeps an emptied group from being animated again on
				// later calls.
				if(princessBlocksList[i].Count > 0)
				{
					count++;
				}
				else if(!completedPrincess.Contains(i))
				{
					completedPrincess.Add(i);

					List<BlockManager> blocklist = new List<BlockManager>();
					// A copy is needed because princessBlocks[i] is cleared further down, while
					// the copy is still used for scoring and matching.
					blocklist.AddRange(princessBlocks[i]);

					Vector3 centerPoint = birdCenter(blocklist);

					GameObject candySmall = new GameObject();
					candySmall.layer = 8;
					candySmall.transform.parent = transform;
					candySmall.transform.position = centerPoint;

					GameObject candyTrail = null;

					if(!gameProcess.isPrincessObjective)
					{	
						candyTrail = (GameObject) Instantiate(Resources.Load("Particles/Prefabs/count match and rocket/bird trail"));
					}

					else
					{
						candyTrail = (GameObject) Instantiate(Resources.Load("Particles/Prefabs/collectable-1"));
					}

					candyTrail.transform.parent = candySmall.transform;
					candyTrail.transform.localPosition = new Vector3(0, 0, 0.001f);

					foreach(BlockManager b in blocklist)
					{
						Transform princess = b._Block.FindChild("princess");

						princess.parent = candySmall.transform;
						// Zeroing the local z puts each princess in the carrier's plane, with the
						// trail just behind it at z 0.001.
						princess.localPosition = new Vector3(princess.localPosition.x, princess.localPosition.y, 0);
					}

					SetLayerRecursively(candySmall, 9);

					iTween.ScaleTo(candySmall, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.1f, "easeType", iTween.EaseType.linear, "ignoretimescale", true));

					// These waits sit inside the loop, so each emptied group is animated in turn,
					// at least 0.7 seconds apart.
					yield return new WaitForSeconds(0.1f);

					Transform BirdFreeParticle = ParticleSpawner.ParticlePool.Spawn("bird blast effect", transform);

					BirdFreeParticle.transform.position = candySmall.transform.position;

					StartCoroutine(PlayClip(BirdCollect, 0f));

					yield return new WaitForSeconds(0.6f);

					StartCoroutine(PlayClip(BirdGoingUp, 0f));

					if(!gameProcess.isPrincessObjective)
					{
						// Range(1, 3) on ints returns only 1 or 2: the carrier rises 3 units, then
						// flies to x 10 or x -10 at y 10.
						int side = UnityEngine.Random.Range(1, 3);

						Vector3 point = Vector3.zero;
						Vector3 target = Vector3.zero;

						if(side == 1)
						{
							point = new Vector3(candySmall.transform.position.x, candySmall.transform.position.y + 3f, candySmall.transform.position.z);
							target = new Vector3(10, 10, candySmall.transform.position.z);
						}

						else
						{
							point = new Vector3(candySmall.transform.position.x, candySmall.transform.position.y + 3f, candySmall.transform.position.z);
							target = new Vector3(-10, 10, candySmall.transform.position.z);
						}

						iTween.MoveTo(candySmall, iTween.Hash("path", new Vector3[]{point, target}, "time", 2f, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", gameObject, "oncomplete", "destroyBug", "oncompleteparams", candySmall));
						iTween.ScaleTo(candySmall, iTween.Hash("x", 0.9f, "y", 0.9f, "time", 0.5f, "easeType", iTween.EaseType.linear, "ignoretimescale", true));
					}
					else
					{
						iTween.MoveTo(candySmall, iTween.Hash("x", ordObj.position.x, "y", ordObj.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "ignoretimescale", true, "oncompletetarget", gameObject, "oncomplete", "destroyCollectBird", "oncompleteparams", new collectCandyComplete(candySmall, ordObj)));
						iTween.ScaleTo(candySmall, iTween.Hash("x", 0.3f, "y", 0.3f, "time", 0.5f, "easeType", iTween.EaseType.linear, "ignoretimescale", true));
					}

					princessBlocks[i].Clear();
					// For example, a group of 3 blocks adds 1500.
					AddScore(500 * blocklist.Count);
					addToMatchedBlock(blocklist,false,0);
					cleared++;
				}
			}

			// The counter is the number of groups that still have blocks; at zero, objective 4 is
			// cleared and the check mark plays on the sibling img-status.
			princessCounter = count;

			if(princessCounter <= 0)
			{
				objectives[4] = false;

				if(princessTxt != null)
				{
					princessTxt.text = "0";
					princessTxt.gameObject.SetActive(false);

					StartCoroutine(rightMarkAnim(princessTxt.transform.parent.FindChild("img-status").gameObject));
				}
			}
			else if(princessTxt != null)
			{
				princessTxt.text = princessCounter + "" ;
			}
		}

		foreach(int i in completedRinggg)
		{
			// Only rings that still list blocks are handled, and both lists are cleared below, so
			// each ring fires once.
			if(ringggBlocksList[i].Count > 0)
			{				
				List<BlockManager> blocklist = new List<BlockManager>();

				blocklist.AddRange(ringggBlocksList[i]);

				// Thrown candies start from the first block's "health" child if it has one,
				// otherwise from that block itself.
				Transform ringggDesignBlock = blocklist[0]._Block;
				Vector3 centerHealth = Vector3.zero;

				if(ringggDesignBlock != null)
				{
					if(ringggDesignBlock.FindChild("health") != null)
					{
						centerHealth = ringggDesignBlock.FindChild("health").position;
					}

					else
					{
						centerHealth = ringggDesignBlock.position;
					}
				}

				List<BlockManager> swipeableList = new List<BlockManager>();
				
				for(int i1 = 0; i1 < TotalRowCount; i1++)
				{
					for(int j = 0; j < TotalColumnCount; j ++)
					{
						// Targets are plain candies (tag "0") on block types 42 to 47; they are
						// shuffled so the throws land at random.
						if(_BlockList[i1][j]._Candy != null && _BlockList[i1][j]._Candy.tag == "0" && _BlockList[i1][j]._BlockType > 41 && _BlockList[i1][j]._BlockType < 48)
						{
							swipeableList.Add(_BlockList[i1][j]);
						}
					}
				}

				ShuffleGenericList<BlockManager>(swipeableList);

				DisableGameInput();

				for(int j = 0; j < blocklist.Count; j++)
				{
					blocklist[j]._BlockInnerSprite.gameObject.SetActive(false);

					// With the type set to 46 here, the chain below changes it to 47.
					blocklist[j]._BlockType = 46;

					GameObject tempObj = null;

					tempObj = GetNewCandy(tempObj);

					// The new power candy stays hidden while it is placed at z -7 and given its
					// effect, and is shown just before the throw.
					tempObj.GetComponent<Renderer>().enabled = false;

					tempObj.transform.position = new Vector3(centerHealth.x, centerHealth.y, -7);

					AddPowerEffectToObject(tempObj,3);

					BlockManager b = blocklist[j];					
					b._Candy = null;

					Transform ringggBombDestroy1 = ParticleSpawner.ParticlePool.Spawn("cound and match bomb blast");
					
					ringggBombDestroy1.position = new Vector3(centerHealth.x, centerHealth.y, centerHealth.z - 0.5f);

					if(b._BlockType == 42)
					{
						b._BlockType = 44;
					} else if(b._BlockType == 43)
					{
						b._BlockType = 45;
					} else if(b._BlockType == 46)
					{
						b._BlockType = 47;
					}

					tempObj.GetComponent<Renderer>().enabled = true;

					StartCoroutine(PlayClip(bigBombPowerThrow, 0f));

					if(!affectedBlockTemp.Contains(b))
						{	
							affectedBlockTemp.Add(b);
						}

						if(!affectedColumns.Contains(b._ColumnID))
						{
							affectedColumns.Add(b._ColumnID);
						}

						BlockManager finalBlock = null;

						// If there are fewer plain candies than ring blocks, the extra candies
						// land on their own block. For example, with 5 blocks and 3 targets, the
						// throws for j = 3 and 4 land in place.
						if(swipeableList.Count > j)
						{
							finalBlock = swipeableList[j];
						}
						else
						{
							finalBlock = b;
						}

						iTween.MoveTo(tempObj, iTween.Hash("x", finalBlock._Block.position.x, "y", finalBlock._Block.position.y, "time", 0.3f, "easeType", iTween.EaseType.linear));

						if(!affectedBlockTemp.Contains(finalBlock))
						{	
							affectedBlockTemp.Add(finalBlock);
						}

						if(!affectedColumns.Contains(finalBlock._ColumnID))
						{
							affectedColumns.Add(finalBlock._ColumnID);
						}

						// Any candy already on the target is recycled, and the thrown candy takes
						// its place.
						if(finalBlock._Candy != null)
						{
							StartCoroutine(RecycleThisCandy(finalBlock._Candy, 0f));
						}

						finalBlock._Candy = tempObj;

					yield return new WaitForSeconds(0.2f);

					// 0.2 seconds of waiting here plus 0.2 inside resetZForBombFromRinggg is
					// longer than the 0.3-second move, so z is reset after the candy lands.
					StartCoroutine(resetZForBombFromRinggg(finalBlock._Candy));
				}

				Transform ringggBombDestroy = ParticleSpawner.ParticlePool.Spawn("cound and match bomb explosion");

				ringggBombDestroy.position = new Vector3(centerHealth.x, centerHealth.y, centerHealth.z - 0.5f);

				yield return new WaitForSeconds(0.25f);

				ringggBlocksList[i].Clear();

				ringggBlocks[i].Clear();

				AddScore(500 * blocklist.Count);

				cleared++;

				if(ringggDesignBlock != null)
				{
					if(ringggDesignBlock.FindChild("ring") != null)
					{
						Destroy(ringggDesignBlock.FindChild("ring").gameObject);
					}
					
					if(ringggDesignBlock.FindChild("health") != null)
					{
						Destroy(ringggDesignBlock.FindChild("health").gameObject);
					}
				}
			}
		}

		// This counts both princess and ring groups; the resolve step runs only if at least one of
		// them was cleared.
		if(cleared > 0)
		{
			yield return StartCoroutine(UpdateMatchBlocks());

			yield return StartCoroutine(CheckAllAffectedColumns(false));
		}
	}

	IEnumerator resetZForBombFromRinggg(GameObject bomb)
	{
		yield return new WaitForSeconds(0.2f);

		// Only z is reset, bringing the candy from -7 back into the board plane.
		bomb.transform.localPosition = new Vector3(bomb.transform.localPosition.x, bomb.transform.localPosition.y, 0);
	}

	public IEnumerator moveBugFromHelp()
	{
		// The wings are set up only after the bug has finished moving.
		yield return StartCoroutine(MoveBug());

		MoveBugWings();
	}
}
