/*
 * Applies one hit to a board cell and its surroundings. DowngradeBlockEnergy records the cell in
 * downgradedBlocks, weakens breakable sticks attached to it, hits its four neighbours one level
 * deep, and passes fish-type candies on the cell and its neighbours to DestroyAdjecent. It then
 * steps the cell's _BlockType down one layer, updating counters, score, sprites and effects.
 * Shared lists such as downgradedBlocks, downgradedSticks and doneRingggs stop a cell, stick or
 * ring group from being counted twice while they hold it. Cells that end in 42 to 47, 15 or 16 are
 * recorded in affectedBlockTemp and affectedColumns. wiredFishDowngrade swaps a candy for a fish
 * popup, and ShuffleGenericList reorders a list in place at random.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Shuffles in place by walking n from the end down to 0 and swapping slot n with a random slot
	/// k in [n, Count), so each slot is filled from the elements not yet placed. For a 3-item list:
	/// at n=2 the slot swaps with itself, at n=1 it picks slot 1 or 2, and at n=0 it picks any of
	/// 0..2. An empty list skips the loop.
	/// </summary>
	public void ShuffleGenericList<T>(List<T> list)
	{
		System.Random rand = new System.Random();
		int n = list.Count;
		T temp = default(T);
		while (n >= 1)
		{
			n--;
			// The upper bound of Next is exclusive, so k ranges over n..Count-1 and may equal n,
			// which leaves the element where it is.
			int k = rand.Next(n, list.Count);
			temp = list[k];
			list[k] = list[n];
			list[n] = temp;
		}
	}

	//call downgrade fish candy animation
	private void wiredFishDowngrade(GameObject candy)
	{
		// The candy's renderer is hidden rather than the candy destroyed, so the candy object
		// stays alive as the parent of the fish popup.
		candy.GetComponent<Renderer>().enabled = false;
		GameObject sp = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Fish_Candy", true);
		sp.transform.localPosition = Vector3.zero;
		// Assigning transform.parent keeps the world position, so localPosition is zeroed again
		// after parenting to centre the popup on the candy.
		sp.transform.parent = candy.transform;
		sp.transform.localPosition = Vector3.zero;

		// The emptiness check runs before the Add below, so CallFishAnimation is started only by
		// the first fish queued while FishObjects is empty; later fish just join the list.
		if (FishObjects.Count == 0)
		{
			StartCoroutine("CallFishAnimation");
		}
		FishObjects.Add(sp.GetComponent<FishAnimation>());

	}


	/// <summary>
	/// Applies one hit to Block. With checkForAdjacent, its four neighbours are also hit, but each
	/// is called with checkForAdjacent false, so the spread stops after one ring. A Block already
	/// in downgradedBlocks is ignored, so a cell reached twice while it is listed changes only
	/// once.
	/// </summary>
	public void DowngradeBlockEnergy(BlockManager Block, bool checkForAdjacent, bool fromSwap = true)
	{
		if (!downgradedBlocks.Contains(Block))
		{
			downgradedBlocks.Add(Block);
			// fishNoCandy and pos are parallel lists. Each fish-candy cell is paired with its side
			// relative to Block (0 for Block itself, 1 up, 2 right, 3 down, 4 left), and both go
			// to DestroyAdjecent after the neighbours are handled.
			List<BlockManager> fishNoCandy = new List<
				BlockManager>();
			List<int> pos = new List<int>();
			// When set, the layer switch and the bookkeeping after it are skipped for Block, while
			// sticks, neighbours and fish candies are still handled.
			bool colorCandyFlag = false;

			if (Block._Candy != null)
			{
				// Candies are only inspected on cells whose type is 42 to 47.
				if (Block._BlockType > 41 && Block._BlockType < 48)
				{
					if (Block._Candy.tag == "8")
					{
						fishNoCandy.Add(Block);
						pos.
							Add(0);
					}
					else if (Block._Candy.tag == "18")
					{
						fishNoCandy.Add(Block);
						pos.
							Add(0);
					}
					else
						if (Block._Candy.tag == "19")
					{
						fishNoCandy.Add(Block);
						pos.
							Add(0);
					}
					else
						if (Block._Candy.tag == "24")
					{
						fishNoCandy.Add(Block);
						pos.
							Add(0);
					}
					else
						if (Block._Candy.tag == "25")
					{
						fishNoCandy.Add(Block);
						pos.Add(0);
					}
					else if (Block._Candy.
						tag == "15" || Block._Candy.tag == "10" || Block._Candy.tag == "21" || Block._Candy.tag == "25")
					{
						colorCandyFlag = true;
					}
				}
			}

			//if can downgrade stick
			bool flagStickUpgrade = false;
			// Sticks are weakened in every case except fromSwap true with checkForAdjacent false.
			// That is exactly the shape of the recursive neighbour call below, so hitting a
			// neighbour never weakens sticks.
			if (fromSwap)
			{
				if (checkForAdjacent)
				{
					//downgrade sticks

					flagStickUpgrade = true;
				}
			}
			else
			{
				flagStickUpgrade = true;
			}
			if (flagStickUpgrade && isStickUsed)
			{
				// Broken sticks are collected here and removed from groupOfStick after the loop,
				// because removing from a List while foreach enumerates it throws
				// InvalidOperationException.
				List<StickManager> removeStick = new List<StickManager>();
				foreach (StickManager sticks in groupOfStick)
				{

					// downgradedSticks keeps a stick from losing more than one break count while
					// it holds that stick, even when both of its end blocks are hit.
					if (sticks._Breakable && !downgradedSticks.Contains(sticks))
					{

						if (Block == sticks._FirstBlock || Block == sticks._SecondBlock)
						{
							downgradedSticks.Add(sticks);
							sticks._BreakCount--;
							if (sticks._BreakCount < 1)
							{
								Transform t = ParticleSpawner.ParticlePool.Spawn("bamboo particles");
								// The bamboo particle sits at the stick's position offset by
								// -0.001 on z.
								t.position = new Vector3(sticks._Stick.transform.position.x, sticks._Stick.transform.position.y, sticks._Stick.transform.position.z - 0.001f);
								Destroy(sticks._Stick);
								//update score
								AddScore(500, sticks._FirstBlock._Block.position);
								removeStick.Add(sticks);
							}

						}
					}
				}

				if (removeStick.Count > 0)
				{
					// The break sound plays once per call, however many sticks broke in it.
					StartCoroutine(PlayClip(BambooBreak, 0));
					foreach (StickManager sticks in removeStick)
					{
						groupOfStick.Remove(sticks);
					}
					removeStick.Clear();
				}
			}

			if (checkForAdjacent)
			{
				// Neighbours are copied into a separate list first, so the loop does not enumerate
				// _AdjacentBlocks itself while the recursive calls below run.
				List<BlockManager> AdList = new List<BlockManager>();
				foreach (BlockManager adBlock in Block._AdjacentBlocks)
				{
					AdList.Add(adBlock);
				}

				foreach (BlockManager anAdjacentBlock in AdList)
				{
					//candy
					if (anAdjacentBlock._Candy != null)
					{
						if (anAdjacentBlock._BlockType > 41 && anAdjacentBlock._BlockType < 48)
						{
							// b stays 0 if the neighbour matches none of the four named sides.
							int b = 0;
							//defines the position of the candy
							if (anAdjacentBlock == Block._UpAdjacentBlock)
							{
								b = 1;
							}
							else if (anAdjacentBlock == Block._RightAdjacentBlock)
							{
								b = 2;
							}
							else if (anAdjacentBlock == Block._DownAdjacentBlock)
							{
								b = 3;
							}
							else if (anAdjacentBlock == Block._LeftAdjacentBlock)
							{
								b = 4;
							}

							if (anAdjacentBlock._Candy.tag == "8")
							{
								fishNoCandy.Add(anAdjacentBlock);
								pos.Add(b);
							}
							else if (anAdjacentBlock._Candy.tag == "18")
							{
								fishNoCandy.Add(anAdjacentBlock);
								pos.Add(b);
							}
							else
								if (anAdjacentBlock._Candy.tag == "19")
							{
								fishNoCandy.Add(anAdjacentBlock);
								pos.Add(b);
							}
							else
								if (anAdjacentBlock._Candy.tag == "24")
							{
								fishNoCandy.Add(anAdjacentBlock);
								pos.Add(b);
							}
							else
								if (anAdjacentBlock._Candy.tag == "25")
							{
								fishNoCandy.Add(anAdjacentBlock);
								pos.Add(b);
							}

						}
					}

					// A value equals its own clamp only when it lies in 3..38, so only those types
					// are hit from a neighbour. For example, type 40 clamps to 38 and is skipped,
					// so wires and the 42+ jelly types are never hit this way.
					if (anAdjacentBlock._BlockType == Mathf.Clamp(anAdjacentBlock._BlockType, 3, 38))
					{
						// fromSwap takes its default of true and checkForAdjacent is false, so the
						// neighbour neither weakens sticks nor spreads the hit further.
						DowngradeBlockEnergy(anAdjacentBlock, false);
					}
				}
			}

			//fish no candy downgrade
			if (fishNoCandy.Count > 0)
			{
				foreach (BlockManager candyBlock in fishNoCandy)
				{
					// IndexOf returns the first matching entry, which finds the pos value added
					// alongside this cell.
					DestroyAdjecent(candyBlock, pos[fishNoCandy.IndexOf(candyBlock)]);
				}
				fishNoCandy.Clear();
			}

			//block types start
			int tempVal = 0;
			// These are the sprite names for the double-jelly and jelly layers that several cases
			// reveal under a removed cover.
			string j = "Jelly";
			string dj = "DoubleJelly";

			if (!colorCandyFlag)
			{
				// Each case moves Block one layer down; the range checks after the switch test the
				// new _BlockType. Types 0 to 2 and 46 are left unchanged.
				switch (Block._BlockType)
				{
					case 0:
						break;
					case 1:
						break;
					case 2:
						break;
					//--------------------
					//Stone Logic below
					case 3:
						// Stones come in triples by what lies underneath: the first of each triple
						// shows double jelly, the second jelly, the third nothing. 3/4/5 go to
						// 6/7/8 with the triple-stone sprite, then 9/10/11 with the double-stone
						// sprite, then 12/13/14, and finally 42, 43 or 46. Each hit lowers
						// stoneCounter and scores 1000.
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("TrippleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(dj);
						Block._BlockType = 6;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 4:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("TrippleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(j);
						Block._BlockType = 7;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 5:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("TrippleStoneBlock");
						Block._BlockType = 8;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 6:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(dj);
						Block._BlockType = 9;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 7:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(j);
						Block._BlockType = 10;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 8:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
						Block._BlockType = 11;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 9:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(dj);
						Block._BlockType = 12;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						// From this layer on, each stone hit starts WallNutDestroyCall. It gets
						// false here and true on the final hit, which leaves the cell at 42, 43 or
						// 46.
						StartCoroutine(WallNutDestroyCall(Block, false));
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 10:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(j);
						Block._BlockType = 13;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, false));
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 11:
						Block._BlockType = 14;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, false));
						//update score
						AddScore(1000, Block._Block.position);
						break;

					case 12:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(dj);
						Block._BlockType = 42;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, true));
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 13:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(j);
						Block._BlockType = 43;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, true));
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 14:
						Block._BlockType = 46;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, true));
						//update score
						AddScore(1000, Block._Block.position);
						break;
					//--------------------
					//sixlayer logic below
					case 15:
						// The six-layer hit count is stored as a number in the outer sprite's tag
						// and goes up by one on each hit; int.Parse throws FormatException if the
						// tag is not numeric. At 15, the last layer, the cover is hidden, its tag
						// cleared, its rotation reset and sixLayerCounter raised.
						tempVal = int.Parse(Block._BlockOuterSprite.tag);
						tempVal++;
						sixLayerHitAnim(Block, tempVal);
						Block._BlockOuterSprite.tag = "Untagged";
						Block._BlockOuterSprite.gameObject.SetActive(
							false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockType = 46;
						sixLayerCounter++;
						break;

					case 16:
						// The six-layer chain is 35→34→33→17→16→15→46, and the tag count rises by
						// one at each step. For example, a tag of "3" becomes "4", and 4 is what
						// sixLayerHitAnim receives.
						tempVal = int.Parse(Block._BlockOuterSprite.tag);
						tempVal++;
						sixLayerHitAnim(Block, tempVal);
						Block._BlockType = 15;
						Block._BlockOuterSprite.tag = tempVal.ToString();
						break;

					case 17:
						tempVal = int.Parse(Block._BlockOuterSprite.tag);
						tempVal++;
						sixLayerHitAnim(Block, tempVal);
						Block._BlockType = 16;
						Block._BlockOuterSprite.tag = tempVal.ToString();
						break;

					//for infected blocks
					case 18:
						// Infected cells 18/19/20 (and 36/37/38 below) lose the cover in one hit,
						// keeping double jelly, jelly or nothing underneath. The cell leaves
						// InfectedBlocks and the infect flag is cleared.
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(dj);
						Block._BlockType = 42;
						InfectedBlocks.Remove(Block);
						infect = false;
						break;

					case 19:
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(j);
						Block._BlockType = 43;
						InfectedBlocks.Remove(Block);
						infect = false;
						break;

					case 20:
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockInnerSprite.gameObject.SetActive(false);
						Block._BlockType = 46;
						InfectedBlocks.Remove(Block);
						infect = false;
						break;

					case 21:
						// 21 to 28 follow the same stone steps with their own type numbers:
						// 21/22/23 → 24/25/26 → 27/28/29. Then 27 → 30 → 42 and 28 → 31 → 43,
						// while 29 turns into 32 below.
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("TrippleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(dj);
						Block._BlockType = 24;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						AddScore(1000, Block._Block.position);
						break;
					case 22:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("TrippleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(j);
						Block._BlockType = 25;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 23:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("TrippleStoneBlock");
						Block._BlockType = 26;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 24:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(dj);
						Block._BlockType = 27;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 25:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(j);
						Block._BlockType = 28;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 26:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
						Block._BlockType = 29;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 27:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(dj);
						Block._BlockType = 30;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, false));
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 28:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(j);
						Block._BlockType = 31;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, false));
						//update score
						AddScore(1000, Block._Block.position);
						break;
					//--------------------
					//princess logic
					case 29:
						// The type is set before the princess check, so 32 is reached whether or
						// not the cell belongs to a princess group.
						Block._BlockType = 32;
						bool princessFlag = false;
						// A cell in a princess group only has its glass cracked to half alpha and
						// scores 750. Otherwise the hit counts as a stone break with no score. The
						// search ends at the first group holding the cell.
						foreach (List<BlockManager> princess in princessBlocksList)
						{
							if (princess.Contains(Block))
							{
								//update score
								AddScore(750, Block._Block.position);
								Transform glass = Block._Block.transform.FindChild("princess");
								glass.FindChild("glass").GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.5f);
								// Random.Range with int arguments excludes the upper bound, so no
								// is 0 or 1 and each glass sound has an even chance.
								int no = Random.Range(0, 2);
								if (no == 1)
								{
									StartCoroutine(PlayClip(glassBreak1, 0f));
								}
								else
								{
									StartCoroutine(PlayClip(glassBreak2, 0f));
								}
								Transform t = ParticleSpawner.ParticlePool.Spawn("glass break");
								// The glass particles use a fixed z of -5.25 rather than the
								// glass's own z.
								t.position = new Vector3(glass.position.x, glass.position.y, -5.25f);
								princessFlag = true;
								break;
							}
						}
						if (!princessFlag)
						{
							stoneCounter--;
							stoneBroked();
							updateStoneTxt();
							StartCoroutine(WallNutDestroyCall(Block, false));
						}
						break;
					case 30:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(dj);
						Block._BlockType = 42;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, true));
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 31:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(j);
						Block._BlockType = 43;
						stoneCounter--;
						stoneBroked();
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, true));
						//update score
						AddScore(1000, Block._Block.position);
						break;
					case 32:
						// flagBalloon records whether Block was handled by a ring group or a
						// princess group; if neither, the cell is cleared to 46 as a stone.
						bool flagBalloon = false;
						for (int p = 0; p < ringggBlocksList.Count; p++)
						{
							List<BlockManager> ringgg = ringggBlocksList[p];

							// doneRingggs lets each ring group lose one health point while it
							// holds the group's index, even when several of its cells are hit. A
							// hit on another cell of an already-counted group only sets
							// flagBalloon.
							if (!doneRingggs.Contains(p)
								&& ringgg.Contains(Block))
							{
								doneRingggs.Add(p);
								// The health text and ring visuals live on the group's first cell,
								// so every cell of the group reads and writes the same counter.
								Transform healthText = ringgg[0]._Block.transform.FindChild("health");
								Transform ringggParent = ringgg[0]._Block.transform.FindChild("ring");
								TextMesh healthTextMesh = healthText.GetComponent<TextMesh>();
								int health = int.Parse(healthTextMesh.text) - 1;
								int end = 0;
								string type = healthText.tag;
								// The tag on the health text picks the ring size: type 1 has bombs
								// 1 to 6, type 2 has 1 to 11 and type 3 has 1 to 9.
								if (type == "1")
								{
									end = 6;
								}
								else if (type == "2")
								{
									end = 11;
								}
								else if (type == "3")
								{
									end = 9;
								}

								// Walks the bombs from the highest number down to health+1, so
								// every bomb above the new health is visited. For example, type 1
								// with text "4" gives health 3, so bombs 6, 5 and 4 are visited.
								for (int tt = end; tt > health; tt--)
								{
									GameObject child = null;
									// Type 2 splits its bombs across two groups: 1 to 6 under
									// group and 7 to 11 under group2.
									if (type == "2")
									{
										//No need to check like above for 3 balloon since its independent
										if (tt <= 6)
										{
											child = ringggParent.FindChild("group").FindChild("bomb" + tt).gameObject;
										}
										else
										{
											child = ringggParent.FindChild("group2").FindChild("bomb" + tt).gameObject;
										}
									}
									else
									{
										child = ringggParent.FindChild("group").FindChild("bomb" + tt).gameObject;
									}
									if (child != null)
									{
										// Inactive bombs and bombs not tagged 1 or 2 are skipped.
										if (child.activeSelf)
										{
											if (child.tag == "1" || child.tag == "2")
											{
												// Four chained scale tweens of 0.125s each (1.5,
												// 0.9, 1.3, then 1.0) make a pop. The last one calls
												// destroyBombBalloons on this object with the bomb
												// as its argument, about 0.5s after the hit; each
												// popped bomb also scores 500.
												iTween.ScaleTo(child, iTween.Hash("x", 1.5f, "y", 1.5f, "easeType", iTween.EaseType.linear, "time", 0.125f, "isLocal", true));
												iTween.ScaleTo(child, iTween.Hash("delay", 0.125, "x", 0.9f, "y", 0.9f, "easeType", iTween.EaseType.linear, "time", 0.125f, "isLocal", true));
												iTween.ScaleTo(child, iTween.Hash("delay", 0.25, "x", 1.3f, "y", 1.3f, "easeType", iTween.EaseType.linear, "time", 0.125f, "isLocal", true));
												iTween.ScaleTo(child, iTween.Hash("delay", 0.375f, "x", 1f, "y", 1f, "easeType", iTween.EaseType.linear, "time", 0.125f, "isLocal", true, "oncompletetarget", this.gameObject, "oncomplete", "destroyBombBalloons", "oncompleteparams", child));
												//update score


												AddScore(500, child.transform.position);
											}
										}
									}
								}

								// A ring whose health reaches 0 explodes, with sound and score set
								// by its type (3: 5000, 2: 7500, 1: 2500). The shake animation
								// starts, the health text is hidden, the index joins
								// completedRinggg once and ringggCounter goes up.
								if (health <= 0)
								{
									if (type == "3")
									{
										StartCoroutine(PlayClip(bigBombBlastBig, 0));
										AddScore(5000, ringggParent.position);

									}
									else if (type == "2")
									{
										StartCoroutine(PlayClip(bigBombBlastSmall, 0));
										AddScore(7500, ringggParent.position);

									}
									else if (type == "1")
									{
										StartCoroutine(PlayClip(bigBombBlastSmall, 0));
										AddScore(2500, ringggParent.position);
									}
									//Balloon Logic
									ringggParent.GetComponent<Animator>().SetBool("bombShake", true);
									healthTextMesh.gameObject.SetActive(false);

									if (!completedRinggg.Contains(p))
									{
										completedRinggg.Add(p);
									}
									ringggCounter++;
								}
								else
								{
									// At 1 health left the zoomBomb trigger fires. The text is
									// then rewritten as the old value minus one, which equals
									// health.
									if (health == 1)
									{
										ringggParent.GetComponent<Animator>().SetTrigger("zoomBomb");
									}
									healthTextMesh.text = (int.Parse(healthTextMesh.text) - 1).ToString();
								}
								flagBalloon = true;
							}
							else if (doneRingggs.Contains(p)
							&& ringgg.Contains(Block))
							{
								flagBalloon = true;
							}
						}


						if (!flagBalloon)
						{
							// Block is in no ring group, so the inner layer is removed and the
							// cell becomes plain 46. A princess-group member then loses its glass
							// entirely; otherwise the cell counts as a broken stone.
							Block._BlockInnerSprite.gameObject.
						SetActive(false);
							Block._BlockType = 46;
							foreach (List<BlockManager> princess in princessBlocksList)
							{
								if (princess.Contains(Block))
								{
									// The cell is taken out of its princess group, so a later
									// search won't find it there.
									princess.Remove(Block);
									//update score
									AddScore(750, Block._Block.position);
									Transform glass = Block._Block.transform.FindChild("princess");
									glass.FindChild("glass").GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
									Destroy(glass.FindChild("glass").FindChild("glassObject").gameObject);
									int no = Random.Range(0, 2);
									if (no == 1)
									{
										StartCoroutine(PlayClip(glassBreak1, 0f));
									}
									else
									{
										StartCoroutine(PlayClip(glassBreak2, 0f));
									}
									Transform t = ParticleSpawner.ParticlePool.Spawn("glass break");
									t.position = new Vector3(glass.position.x, glass.position.y, -5.25f);

									flagBalloon = true;
									break;
								}
							}

							if (!flagBalloon)
							{
								stoneCounter--;
								stoneBroked();
								updateStoneTxt();
								StartCoroutine(WallNutDestroyCall(Block, true));
							}
						}
						break;


					case 33:
						tempVal = int.Parse(Block._BlockOuterSprite.tag);
						tempVal++;
						sixLayerHitAnim(Block, tempVal);
						Block._BlockType = 17;
						Block._BlockOuterSprite.tag = tempVal.ToString();
						break;

					case 34:
						tempVal = int.Parse(Block._BlockOuterSprite.tag);
						tempVal++;
						sixLayerHitAnim(Block, tempVal);
						Block._BlockType = 33;
						Block._BlockOuterSprite.tag = tempVal.ToString();
						break;

					case 35:
						// A type-35 cell in a princess group is freed in one hit: its glass is
						// removed, both layers are hidden and the type goes straight to 46 without
						// sixLayerHitAnim. Otherwise it steps to 34 like the other six-layer
						// cells.
						bool found = false;
						foreach (List<BlockManager> princess in princessBlocksList)
						{
							if (princess.Contains(Block))
							{
								princess.Remove(Block);
								//update score
								AddScore(750, Block._Block.position);
								Transform glass = Block._Block.transform.FindChild("princess");
								glass.FindChild("glass").GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
								Destroy(glass.FindChild("glass").FindChild("glassObject").gameObject);
								int no = Random.Range(0, 2);
								if (no == 1)
								{
									StartCoroutine(PlayClip(glassBreak1, 0f));
								}
								else
								{
									StartCoroutine(PlayClip(glassBreak2, 0f));
								}
								Transform t = ParticleSpawner.ParticlePool.Spawn("glass break");
								t.position = new Vector3(glass.position.x, glass.position.y, -5.25f);
								Block._BlockOuterSprite.gameObject.SetActive(false);
								Block._BlockInnerSprite.gameObject.
							SetActive(false);
								Block._BlockType = 46;
								found = true;
								break;
							}
						}

						if (!found)
						{

							tempVal = int.Parse(Block._BlockOuterSprite.tag);
							tempVal++;
							sixLayerHitAnim(Block, tempVal);
							Block._BlockType = 34;
							Block._BlockOuterSprite.tag = tempVal.ToString();
						}
						break;

					case 36:
						// Same steps as 18, 19 and 20, for the second set of infected types.
						Block._BlockOuterSprite.gameObject.SetActive(
							false);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(dj);
						Block._BlockType = 42;
						InfectedBlocks.Remove(Block);
						infect = false;
						break;


					case 37:
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(j);
						Block._BlockType = 43;
						InfectedBlocks.Remove(Block);
						infect = false;
						break;

					case 38:
						Block._BlockOuterSprite.gameObject.SetActive(
							false);
						Block._BlockInnerSprite.gameObject.SetActive(false);
						Block._BlockType = 46;
						InfectedBlocks.Remove(Block);
						infect = false;
						break;

					//--------------------
					//wire logic below
					//normal wire
					case 39:
						// Wires 39/40/41 go to 42/43/46 in one hit. The cover is hidden and its
						// rotation reset, the hit scores 1500, and a wire-candy particle spawns 1
						// unit lower on z than the candy if the cell has one.
						Block._BlockOuterSprite.gameObject.SetActive(
							false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(dj);
						Block._BlockType = 42;
						//update score
						AddScore(1500, Block._Block.position);
						if (Block._Candy != null)
						{
							GameObject candyobjd = ParticleSpawner.ParticlePool.Spawn("wire candy").
								gameObject;
							candyobjd.transform.position = new Vector3(Block._Candy.transform.position.x, Block._Candy.transform.position.y, Block._Candy.transform.position.z - 1f);
						}
						break;
					case 40:
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(j);
						Block._BlockType = 43;
						//update score
						AddScore(1500, Block._Block.position);

						if (Block._Candy != null)
						{
							GameObject candyobjd = ParticleSpawner.ParticlePool.Spawn("wire candy").
								gameObject;
							candyobjd.transform.position = new Vector3(Block._Candy.transform.position.x, Block._Candy.transform.position.y, Block._Candy.transform.position.z - 1f);
						}
						break;
					case 41:
						Block._BlockOuterSprite.gameObject.SetActive(
							false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockType = 46;
						//update score
						AddScore(1500, Block._Block.position);
						if (Block._Candy != null)
						{
							GameObject candyobjd = ParticleSpawner.ParticlePool.Spawn("wire candy").
								gameObject;
							candyobjd.transform.position = new Vector3(Block._Candy.transform.position.x, Block._Candy.transform.position.y, Block._Candy.transform.position.z - 1f);
						}
						break;
					//--------------------
					//normal blocks
					case 42:
						// Jelly steps 42 or 44 → 43 and 43 or 45 → 46. Each hit lowers
						// jellyCounter and scores 500; JellyDestroy receives 2 for the first layer
						// and 1 for the last.
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(j);
						Block._BlockType = 43;
						jellyCounter--;
						updateJellyTxt();
						JellyDestroy(Block, 2);
						//update score
						AddScore(500, Block._Block.position);

						break;
					case 43:

						Block._BlockInnerSprite.gameObject.SetActive(false);
						Block._BlockType = 46;
						jellyCounter--;
						updateJellyTxt();
						JellyDestroy(Block, 1);
						//update score
						AddScore(500, Block._Block.position);
						break;
					case 44:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName(j);
						Block._BlockType = 43;
						jellyCounter--;
						updateJellyTxt();
						JellyDestroy(Block, 2);
						//update score
						AddScore(500, Block._Block.position);

						break;
					case 45:

						Block._BlockInnerSprite.gameObject.SetActive(false);
						Block._BlockType = 46;
						jellyCounter--;
						updateJellyTxt();
						JellyDestroy(Block, 1);
						//update score
						AddScore(500, Block._Block.position);
						break;
					case 46:
						break;
					case 47:
						//sticks
						Block._BlockType = 46;
						break;
					//--------------------
					case 48:
						// 48 loses its inner sprite and becomes 46. 49 first turns into 48 with
						// the spider1 sprite, so it takes two hits to clear.
						Block._BlockInnerSprite.gameObject.
							SetActive(false);
						Block._BlockType = 46;
						break;
					case 49:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("spider1");
						Block._BlockType = 48;
						break;
				}


				// This is tested on the type after the switch: a cell now in 39..49 holding a
				// candy tagged 13 adds that candy to colorBlastContainer once.
				if (Block._BlockType > 38 && Block._BlockType < 50)
				{
					if (Block._Candy != null)
					{
						if (Block._Candy.tag == "13")
						{
							if (!colorBlastContainer.Contains(Block._Candy))
							{
								colorBlastContainer.Add(Block._Candy);
							}
						}
					}
				}

				// && binds tighter than ||, so this matches 42..47, 15 or 16. Matching cells and
				// their columns are recorded once each; for example, a stone going 12 → 42 on this
				// hit is recorded, while one going 9 → 12 is not.
				if (Block._BlockType > 41 && Block._BlockType < 48 || (Block._BlockType == 15 || Block._BlockType == 16))
				{
					if (!affectedBlockTemp.Contains(Block))
					{
						affectedBlockTemp.
							Add(Block);
					}
					if (!affectedColumns.Contains(Block._ColumnID))
					{
						affectedColumns.Add(Block._ColumnID);
					}
				}

			}
		}
	}
}
