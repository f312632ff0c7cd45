/*
 * Reshuffles the board when no move is left or a shuffle power is used, and builds the visuals and
 * bookkeeping for special candies and power-activation effects. ShuffleBoard waits for the board
 * to settle and counts plain candies per colour. It shuffles only when some colour has at least
 * three candies and gameProcess.findBlockPlace offers blocks for them; those three blocks get a
 * guaranteed match, and every other candy spins around the board centre and is dealt back through
 * GetCandyForBlock, which avoids ready-made lines of three. The Generate methods retag a candy
 * GameObject, swap its sprite and attach counters or particles, taking queued counter values from
 * per-type lists. The tap-to-generate and power-button pairs are called start then end, because
 * each end half removes what its start half spawned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// The shared shuffling flag guards this coroutine, so a call made while a shuffle is running
	/// does nothing. PowerUsed only chooses which banner appears; the shuffle that follows is the
	/// same either way.
	/// </summary>
	public IEnumerator ShuffleBoard(bool PowerUsed = false)
	{
		if (!shuffling)
		{
			shuffling = true;
			gameProcess.StopHint();
			// Waits until canBeSwiped reports a settled board and the level has neither ended nor
			// been completed, so the shuffle starts from a board at rest.
			while (!canBeSwiped() || gameOver || gameComplete)
				yield return null;
			DisableGameInput ();
			GameObject shuffleTxt = null;
			if (PowerUsed) {
				shuffleTxt =(GameObject) Instantiate (Resources.Load ("Prefabs/GamePlay/shufflingBoard"));
			} else {
				// English uses a prefab with its text built in. Other locales reuse one prefab
				// whose EasyFontTextMesh text comes from the locale string wrapped by
				// WrapBySpace(…, 2), at size 0.6 for Japanese and 0.7 for the rest.
				if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN) {
					shuffleTxt = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/noPossibleMove_en"));
				} else if (LocaleManager.instance.currentLocale == LocaleManager.Locales.JA) {
					shuffleTxt = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/noPossibleMove"));
					shuffleTxt.GetComponent<EasyFontTextMesh> ().text = LocaleManager.instance.WrapBySpace (LocaleManager.instance.GetLocaleString ("txt_noPossibleMoves"), 2);
					shuffleTxt.GetComponent<EasyFontTextMesh> ().Size = 0.6f;
				} else {
					shuffleTxt = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/noPossibleMove"));
					shuffleTxt.GetComponent<EasyFontTextMesh> ().text = LocaleManager.instance.WrapBySpace (LocaleManager.instance.GetLocaleString ("txt_noPossibleMoves"), 2);
					shuffleTxt.GetComponent<EasyFontTextMesh> ().Size = 0.7f;
					// Hindi also swaps the font and the renderer material, so the mesh draws with
					// the locale's current font.
					if (LocaleManager.instance.currentLocale == LocaleManager.Locales.HIN) {
						shuffleTxt.GetComponent<EasyFontTextMesh> ().FontType = LocaleManager.instance.CurrentFont;
						shuffleTxt.GetComponent<MeshRenderer> ().material = LocaleManager.instance.CurrentFont.material;
					}
				}
			}
			shuffleTxt.transform.parent = transform;
			// Banner timeline: an elastic pop-in over 0.8 s, the objectiveInst clip at 0.5 s, then
			// a 0.3 s shrink starting at 1.0 s.
			iTween.ScaleFrom(shuffleTxt,iTween.Hash("x",0f,"y",0f,"time",0.8f,"easeType",iTween.EaseType.easeOutElastic));
			yield return new WaitForSeconds(0.5f);
			StartCoroutine (PlayClip(objectiveInst,0));
			yield return new WaitForSeconds(0.5f);
			iTween.ScaleTo(shuffleTxt,iTween.Hash("x",0f,"y",0f,"time",0.3f,"easeType",iTween.EaseType.easeInSine));
			yield return new WaitForSeconds(0);
			// Checked again after the banner because the level can end during that second; if it
			// has, the shuffle waits here.
			while (gameOver || gameComplete)
				yield return null;

			List<BlockManager> BlocksInSuffle = new List<BlockManager> ();
			List<GameObject> CandiesInSuffle = new List<GameObject> ();
			// One counter for each colour index 0–7, read from the character at position 6 of each
			// candy's name.
			List<int> colorCounter = new List<int> {0,0,0,0,0,0,0,0};
			bool hasMatch = false;

			foreach (List<BlockManager> BlockList in _BlockList) {
				foreach (BlockManager b in BlockList) {
					// Only plain candies (tag 0) on block types 42–47 take part; specials and
					// other tiles keep their places.
					if (b._Candy != null && b._BlockType > 41 && b._BlockType < 48 && System.Int32.Parse (b._Candy.tag) == 0) {
						BlocksInSuffle.Add (b);
						CandiesInSuffle.Add (b._Candy);
						int tmp = System.Int32.Parse (b._Candy.name.Substring (6, 1));
						colorCounter [tmp] = colorCounter [tmp] + 1;
					}
				}
			}
			// Takes the first colour with three or more candies as the colour for the guaranteed
			// match. If no colour has three, hasMatch stays false and the else branch below ends
			// the level.
			int no = 0;
			foreach (int counter in colorCounter) {
				if (counter > 2) {
					hasMatch = true;
					no = colorCounter.IndexOf (counter);
					break;
				}
			}
			List<BlockManager> blockList = new List<BlockManager> ();
			List<GameObject> candyList = new List<GameObject> ();
			if (hasMatch) {
				// The eligible blocks are shuffled before findBlockPlace sees them, so they reach
				// it in random order.
				this.ShuffleGenericList<BlockManager> (BlocksInSuffle);
				blockList.AddRange (gameProcess.findBlockPlace (BlocksInSuffle));
				if (blockList != null) {
					// Three returned blocks mean a place for the match was found. The first three
					// candies of colour no are reserved for those blocks, and both reserved sets
					// are removed from the general pools so they are not dealt twice.
					if (blockList.Count == 3) {
						foreach (GameObject candy in CandiesInSuffle) {
							if (candy.name.Substring (6, 1).Equals (no.ToString ())) {
								candyList.Add (candy);
							}
						}
						// Keeps only the first three. There are at least three, because the
						// counter for colour no is above 2.
						candyList.RemoveRange (3, candyList.Count - 3);
						foreach (GameObject c in candyList) {
							CandiesInSuffle.Remove (c);
						}
						foreach (BlockManager blk in blockList) {
							BlocksInSuffle.Remove (blk);
						}
					}
				}
			}
			// The shuffle itself runs only when hasMatch holds and findBlockPlace returned more
			// than two blocks.
			if (hasMatch && blockList.Count > 2) {
				this.ShuffleGenericList<GameObject>(CandiesInSuffle);
				this.ShuffleGenericList<BlockManager>(BlocksInSuffle);

				StartCoroutine(PlayClip(ShuffleClip,0));

				List<int> matchedCandy = new List<int>();
				Transform tornedo = ParticleSpawner.ParticlePool.Spawn("tornado");
				// The board centre is the midpoint of row 0's first and last columns in x, and of
				// column 0's last and first rows in y. For example, x from -3 to 3 gives 0, and y
				// from 4 down to -2 gives -2 + 6/2 = 1.
				Vector3 boardCenterPoint = new Vector3 (_BlockList[0][0]._Block.position.x + (_BlockList[0][TotalColumnCount -1]._Block.position.x - _BlockList[0][0]._Block.position.x)/2,_BlockList[TotalRowCount-1][0]._Block.position.y + (_BlockList[0][0]._Block.position.y - _BlockList[TotalRowCount-1][0]._Block.position.y)/2,0);
				// The tornado particle goes to the centre shifted by gameProcess's board-camera
				// offsets, while the candies move to the unshifted centre.
				tornedo.position = new Vector3 (boardCenterPoint.x - gameProcess.boardCamDiffX, boardCenterPoint.y - gameProcess.boardCamDiffY, boardCenterPoint.z);
				// yieldDone adds up the nominal time of the 0.01 s waits below, starting from the
				// 1 s spent on the banner, so the last wait tops the sequence up to 2.25 s.
				// Example: 3 reserved candies and up to 78 others give 3 + 78 waits, yieldDone
				// 1.81 and a last wait of 0.44 s.
				float yieldDone = 1f;
				for(int i =0; i < blockList.Count; i++)
				{
					yield return new WaitForSeconds(0.01f);
					yieldDone += 0.01f;
					// Reserved candies fly straight to the centre without an orbiting parent.
					MoveObjectToPosition(candyList[i], boardCenterPoint, 1f);


				}

				for(int i =0; i < CandiesInSuffle.Count; i++)
				{
					// Each candy gets its own temporary parent at the board centre, keeping the
					// original parent's z. Spinning that parent swings the candy around the centre
					// while MoveObjectToPosition pulls it inward.
					GameObject tempRoot = new GameObject();
					tempRoot.name = "tempRoot";
					tempRoot.transform.parent = CandiesInSuffle [i].transform.parent;
					tempRoot.transform.position = new Vector3(boardCenterPoint.x, boardCenterPoint.y, tempRoot.transform.parent.position.z);
					CandiesInSuffle [i].transform.parent = tempRoot.transform;
					iTween.RotateBy (tempRoot, iTween.Hash ("z", -1f, "time", 2.5f, "easeType", iTween.EaseType.linear));
					yield return new WaitForSeconds(0.01f);
					yieldDone += 0.01f;
					MoveObjectToPosition(CandiesInSuffle[i],new Vector3(boardCenterPoint.x, boardCenterPoint.y, boardCenterPoint.z),1f);

				}
				// Pads the staggered waits to 78 steps, so the total timing does not depend on how
				// many candies are on the board.
				for(int x=0; x < 78 - CandiesInSuffle.Count; x++)
				{
					yield return new WaitForSeconds(0.01f);
					yieldDone += 0.01f;
				}
				yield return new WaitForSeconds(2.25f - yieldDone);

				StartCoroutine (PlayClip (shuffleDone, 0));
				for(int i =0; i < CandiesInSuffle.Count; i++)
				{
					// Undoes the orbit: stop the spin, zero the temporary parent's rotation and
					// scale, and hand the candy back to its original parent. The temporary parent
					// is destroyed only after that; destroying it first would destroy the candy
					// with it.
					Transform tempRoot = CandiesInSuffle [i].transform.parent;
					iTween.Stop(tempRoot.gameObject);
					tempRoot.localEulerAngles = new Vector3 (0, 0, 0);
					tempRoot.localScale = Vector3.one;
					CandiesInSuffle [i].transform.parent = tempRoot.parent;
					Destroy (tempRoot.gameObject);
				}

				for(int i=0; i < blockList.Count; i++)
				{
					// The three reserved candies go to the blocks findBlockPlace chose. Each block
					// is recorded in affectedBlockTemp so the match check after the deal includes
					// it.
					MoveObjectToPosition(candyList[i], blockList[i], BlockMoveTime, 0, true, false);
					blockList[i]._Candy = candyList[i];

					if (!affectedBlockTemp.Contains (blockList [i])) {
						affectedBlockTemp.Add (blockList [i]);
					}
					yield return new WaitForSeconds(0);
				}




				// All other candies are dealt through GetCandyForBlock. It shares matchedCandy
				// across iterations, so each candy index is handed out once. A frame is yielded
				// only every fifth block, spreading the deal over several frames.
				for (int i = 0; i < BlocksInSuffle.Count; i++)
				{
					GameObject candyForBlock = GetCandyForBlock(BlocksInSuffle[i],CandiesInSuffle,matchedCandy);
					MoveObjectToPosition(candyForBlock, BlocksInSuffle[i], BlockMoveTime, 0, true, false);
					BlocksInSuffle[i]._Candy = candyForBlock;

					if (!affectedBlockTemp.Contains (BlocksInSuffle [i])) {
						affectedBlockTemp.Add (BlocksInSuffle [i]);
					}
					if (i % 5 == 0)
						yield return new WaitForSeconds(0);
				}
				// Waits one BlockMoveTime for the last moves to land, then lets
				// CheckMatchingAutoUpdatedBlocks resolve the forced match and any others.
				if (affectedBlockTemp.Count > 0) {
					yield return new WaitForSeconds (BlockMoveTime);
					yield return StartCoroutine (CheckMatchingAutoUpdatedBlocks (true, false));
				}

			} else {
				// No colour has three plain candies, so no match can be arranged; the level ends
				// as lost, with noMatchCase marking the cause.
				noMatchCase = true;
				gameOver = true;
			}
			// Runs on both branches: it removes the banner and re-enables input and hints.
			// shuffling is cleared last, so a new shuffle cannot start until this cleanup is done.
			Destroy(shuffleTxt);
			EnableGameInput ();

			GameController.instance.EnableTouch ();

			gameProcess.StartHint();
			shuffling = false;
		}
	}

	/// <summary>
	/// mode chooses which candies wobble, always on block types 42–47: 0 picks plain candies (tag
	/// 0), 1 picks tags in CaramalColorList, 2 picks tag 12. Pair every call with
	/// endTapToGeneratePowerAnim, which restores the music and removes BlackBgDynamic.
	/// </summary>
	public void startTapToGeneratePowerAnim(int mode)
	{
		gameProcess.StopHint();
		GameController.instance.isPowerInUse = true;
		GameController.instance.BackgroundMusic.Pause ();
		if (GameController.instance.isMusicEnabled)
			AudioPlayer.instance.PlayAudio (powerSound,true);
		// The dimmer is kept in the BlackBgDynamic field, set to 70% alpha, then faded in from
		// zero over 0.2 s.
		BlackBgDynamic =(GameObject) Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		BlackBgDynamic.transform.parent = transform;
		Color bgColor = BlackBgDynamic.GetComponent<SpriteRenderer> ().color;
		bgColor = new Color (bgColor.r, bgColor.g, bgColor.b, 0.7f);
		BlackBgDynamic.GetComponent<SpriteRenderer> ().color = bgColor;
		iTween.FadeFrom(BlackBgDynamic,iTween.Hash("alpha",0f,"time",0.2f,"easeType",iTween.EaseType.linear));
		List<int> CaramalColorList = new List<int>{0,1,2,3,4,5,6,7,8,9,12,13,14,16,17,19,20,21,22,27};
		foreach (List<BlockManager> bList in _BlockList) {
			foreach (BlockManager b in bList) {
				if (b != null && b._Candy != null) {
					if (mode == 0) {
						if (b != null && b._BlockType > 41 && b._BlockType < 48 && b._Candy != null && int.Parse (b._Candy.tag) == 0) {
							// A 9° starting tilt plus a small ping-pong RotateBy makes a wobble
							// that lasts until the end call stops the tween.
							b._Candy.transform.localEulerAngles = new Vector3 (0, 0, 9f);
							iTween.RotateBy (b._Candy, iTween.Hash ("z", -0.05f, "time", 0.2f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
						}
					} else if (mode == 1) {
						if (b != null && b._BlockType > 41 && b._BlockType < 48 && b._Candy != null && CaramalColorList.Contains (int.Parse (b._Candy.tag))) {
							b._Candy.transform.localEulerAngles = new Vector3 (0, 0, 9f);
							iTween.RotateBy (b._Candy, iTween.Hash ("z", -0.05f, "time", 0.2f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));

						}
					} else if (mode == 2) {
						if (b != null && b._BlockType > 41 && b._BlockType < 48 && b._Candy != null && int.Parse (b._Candy.tag) == 12) {
							b._Candy.transform.localEulerAngles = new Vector3 (0, 0, 9f);
							iTween.RotateBy (b._Candy, iTween.Hash ("z", -0.05f, "time", 0.2f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets every candy except tags 23 and 18, not only the ones that wobbled: it stops their
	/// tweens, zeroes their rotation and sets unit scale. The dimmer fades over 0.3 s and is
	/// destroyed after 0.5 s; if it is already null, the coroutine ends at once.
	/// </summary>
	public IEnumerator endTapToGeneratePowerAnim()
	{
		if (GameController.instance.isMusicEnabled)
			GameController.instance.BackgroundMusic.Play ();
		AudioPlayer.instance.StopAudio ();
		foreach (List<BlockManager> bList in _BlockList) {
			foreach (BlockManager b in bList) {
				if (b != null && b._Candy != null && b._Candy.tag != "23" && b._Candy.tag != "18") {
					iTween.Stop (b._Candy);
					b._Candy.transform.localEulerAngles = Vector3.zero;
					b._Candy.transform.localScale = Vector3.one;
				}
			}
		}
		if (BlackBgDynamic != null) {
			iTween.FadeTo (BlackBgDynamic, iTween.Hash ("alpha", 0f, "time", 0.3f, "easeType", iTween.EaseType.linear));
			yield return new WaitForSeconds (0.5f);
			Destroy (BlackBgDynamic);
		}
	}

	public void startPowerBtnAnim(GameObject power)
	{
		// The particle is named backLite because endPowerBtnAnim looks it up by that name.
		Transform backLite = ParticleSpawner.ParticlePool.Spawn ("power backlit",power.transform);
		backLite.name = "backLite";
		backLite.transform.localPosition = new Vector3 (0, 0, 0.001f);
		power.SetLayerRecursively(LayerMask.NameToLayer ("UILayer"));

	}

	public void endPowerBtnAnim(GameObject power)
	{
		if (power.transform.FindChild ("backLite") != null) {
			Transform backLite = power.transform.FindChild ("backLite");
			// Returned to the pool and parented back under the ParticleSpawner object, so it no
			// longer follows the button.
			ParticleSpawner.ParticlePool.Despawn (backLite);
			backLite.parent = GameObject.Find ("ParticleSpawner").transform;
		}
		power.SetLayerRecursively(LayerMask.NameToLayer ("BackgroundLayer"));

	}


	/// <summary>
	/// Returns the first unused candy that would not make a line of three with b's current
	/// neighbours. It checks two above, two below, two left, two right, and pairs straddling b in
	/// both directions. A neighbour counts only on block types 39–49 with a candy whose name equals
	/// the candidate's. If every unused candy would match, the first unused one is returned anyway;
	/// the result is null only when every index is already in matchedCandy. matchedCandy holds
	/// indices into Candies, so the same list must be passed on every call. Example: same-named
	/// candies at rows r-1 and r-2 of b's column reject that candidate.
	/// </summary>
	GameObject GetCandyForBlock(BlockManager b, List<GameObject> Candies, List<int> matchedCandy)
	{
	
		for (int i = 0; i < Candies.Count; i++)
		{
			if (!matchedCandy.Contains (i)) {
				bool match = true;
				// Neighbour _Candy values are read as they are, so during ShuffleBoard a block not
				// yet dealt still shows its pre-shuffle candy.
				if (b._RowID - 1 >= 0 &&
				    _BlockList [b._RowID - 1] [b._ColumnID]._BlockType > 38 &&
				    _BlockList [b._RowID - 1] [b._ColumnID]._BlockType < 50 &&
				    _BlockList [b._RowID - 1] [b._ColumnID]._Candy != null &&
				    _BlockList [b._RowID - 1] [b._ColumnID]._Candy.name == Candies [i].name &&
				    b._RowID - 2 >= 0 &&
				    _BlockList [b._RowID - 2] [b._ColumnID]._BlockType > 38 &&
				    _BlockList [b._RowID - 2] [b._ColumnID]._BlockType < 50 &&
				    _BlockList [b._RowID - 2] [b._ColumnID]._Candy != null &&
				    _BlockList [b._RowID - 2] [b._ColumnID]._Candy.name == Candies [i].name) {
					match = false;
				}
				if (b._RowID + 1 < TotalRowCount &&
				    _BlockList [b._RowID + 1] [b._ColumnID]._BlockType > 38 &&
				    _BlockList [b._RowID + 1] [b._ColumnID]._BlockType < 50 &&
				    _BlockList [b._RowID + 1] [b._ColumnID]._Candy != null &&
				    _BlockList [b._RowID + 1] [b._ColumnID]._Candy.name == Candies [i].name &&
				    b._RowID + 2 < TotalRowCount &&
				    _BlockList [b._RowID + 2] [b._ColumnID]._BlockType > 38 &&
				    _BlockList [b._RowID + 2] [b._ColumnID]._BlockType < 50 &&
				    _BlockList [b._RowID + 2] [b._ColumnID]._Candy != null &&
				    _BlockList [b._RowID + 2] [b._ColumnID]._Candy.name == Candies [i].name) {
					match = false;
				}

				if (b._ColumnID - 1 >= 0 &&
				    _BlockList [b._RowID] [b._ColumnID - 1]._BlockType > 38 &&
				    _BlockList [b._RowID] [b._ColumnID - 1]._BlockType < 50 &&
				    _BlockList [b._RowID] [b._ColumnID - 1]._Candy != null &&
				    _BlockList [b._RowID] [b._ColumnID - 1]._Candy.name == Candies [i].name &&
				    b._ColumnID - 2 >= 0 &&
				    _BlockList [b._RowID] [b._ColumnID - 2]._BlockType > 38 &&
				    _BlockList [b._RowID] [b._ColumnID - 2]._BlockType < 50 &&
				    _BlockList [b._RowID] [b._ColumnID - 2]._Candy != null &&
				    _BlockList [b._RowID] [b._ColumnID - 2]._Candy.name == Candies [i].name) {
					match = false;
				}
				if (b._ColumnID + 1 < TotalColumnCount &&
				    _BlockList [b._RowID] [b._ColumnID + 1]._BlockType > 38 &&
				    _BlockList [b._RowID] [b._ColumnID + 1]._BlockType < 50 &&
				    _BlockList [b._RowID] [b._ColumnID + 1]._Candy != null &&
				    _BlockList [b._RowID] [b._ColumnID + 1]._Candy.name == Candies [i].name &&
				    b._ColumnID + 2 < TotalColumnCount &&
				    _BlockList [b._RowID] [b._ColumnID + 2]._BlockType > 38 &&
				    _BlockList [b._RowID] [b._ColumnID + 2]._BlockType < 50 &&
				    _BlockList [b._RowID] [b._ColumnID + 2]._Candy != null &&
				    _BlockList [b._RowID] [b._ColumnID + 2]._Candy.name == Candies [i].name) {
					match = false;
				}

				if (b._RowID - 1 >= 0 &&
				    _BlockList [b._RowID - 1] [b._ColumnID]._BlockType > 38 &&
				    _BlockList [b._RowID - 1] [b._ColumnID]._BlockType < 50 &&
				    _BlockList [b._RowID - 1] [b._ColumnID]._Candy != null &&
				    _BlockList [b._RowID - 1] [b._ColumnID]._Candy.name == Candies [i].name &&
				    b._RowID + 1 < TotalRowCount &&
				    _BlockList [b._RowID + 1] [b._ColumnID]._BlockType > 38 &&
				    _BlockList [b._RowID + 1] [b._ColumnID]._BlockType < 50 &&
				    _BlockList [b._RowID + 1] [b._ColumnID]._Candy != null &&
				    _BlockList [b._RowID + 1] [b._ColumnID]._Candy.name == Candies [i].name) {
					match = false;
				}

				if (b._ColumnID - 1 >= 0 &&
				    _BlockList [b._RowID] [b._ColumnID - 1]._BlockType > 38 &&
				    _BlockList [b._RowID] [b._ColumnID - 1]._BlockType < 50 &&
				    _BlockList [b._RowID] [b._ColumnID - 1]._Candy != null &&
				    _BlockList [b._RowID] [b._ColumnID - 1]._Candy.name == Candies [i].name &&
				    b._ColumnID + 1 < TotalColumnCount &&
				    _BlockList [b._RowID] [b._ColumnID + 1]._BlockType > 38 &&
				    _BlockList [b._RowID] [b._ColumnID + 1]._BlockType < 50 &&
				    _BlockList [b._RowID] [b._ColumnID + 1]._Candy != null &&
				    _BlockList [b._RowID] [b._ColumnID + 1]._Candy.name == Candies [i].name) {
					match = false;
				}
				if (match) {
					matchedCandy.Add (i);
					return Candies [i];
				}
			} 
		}
		// Fallback used when no candidate avoids a match.
		for (int j = 0; j < Candies.Count; j++) {
			if (!matchedCandy.Contains (j)) {
				matchedCandy.Add (j);
				return Candies [j];
			}
		}

		return null;
	}

	/// <summary>
	/// Turns a candy into the special candy: sprite SpecialCandy, tag 9, and ",Special" appended to
	/// the GameObject's name, because a component's name is its GameObject's name. Name comparisons
	/// such as those in GetCandyForBlock then no longer treat it as equal to the candy it was. A
	/// balloon particle is attached just below it.
	/// </summary>
	public void GenerateSpecialCandy(GameObject Candy)
	{
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName("SpecialCandy");
		candySprite.name += ",Special";
		Candy.tag = "9";
		Transform popUp = GameController.instance.SpawnPrefabFromResources("Particles/Prefabs/special balloon",true).transform;
		popUp.parent = Candy.transform;
		popUp.localPosition = new Vector3(0,-0.35f,-0.01f);

	}

	/// <summary>
	/// Makes a timed bomb: a black counter showing bombMoves is added under the candy and tracked
	/// in allBombCounter. The sprite becomes "&lt;name&gt;_Timer" and the tag becomes 5. The lookup
	/// uses the candy's current name, so a matching "_Timer" sprite has to exist.
	/// </summary>
	public void GenerateBomb(GameObject Candy)
	{
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();


		GameObject bombCounter = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/TextContainer1"));
		bombCounter.transform.parent = Candy.transform;
		bombCounter.transform.localScale=new Vector3(0.5f,0.5f,1f);
		bombCounter.transform.localPosition = new Vector3 (-0.206f, -0.065f, -0.1f);
		bombCounter.GetComponent<TextMesh> ().text = bombMoves.ToString ();
		bombCounter.GetComponent<TextMesh> ().color =new Color(0f, 0f, 0f, 1f);
		allBombCounter.Add (bombCounter);

		candySprite.spriteId = candySprite.GetSpriteIdByName(candySprite.name+"_Timer");
		Candy.tag = "5";
	}

	/// <summary>
	/// candyNo 0 means a random colour from gameProcess.ColorComb. The counter text is chosen in
	/// this order. With fromTop, it reads topCounter at the position of id 18 + candyNo in
	/// topCounterId (colour 3 looks up 21), or uses 5 if that id is absent. Otherwise it uses an
	/// explicit counter other than "-1". Otherwise it takes and removes the front of
	/// surprisePowerCountList. Otherwise it uses 5.
	/// </summary>
	public void GenerateSurprisePowerCandy(GameObject Candy,int candyNo = 0,bool fromTop = false, string counter = "-1")
	{
		if (candyNo == 0) {
			candyNo = gameProcess.ColorComb [Random.Range (0, gameProcess.ColorComb.Count)];
		}
		changeCandyColor (Candy, candyNo, false);
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		GameObject bombCounter = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/TextContainer1"));
		bombCounter.name = "main";
		bombCounter.transform.parent = Candy.transform;
		bombCounter.transform.localScale=new Vector3(0.5f,0.5f,1f);
		bombCounter.GetComponent<TextMesh> ().fontSize = 40;
		bombCounter.transform.localPosition = new Vector3 (0.2f, -0.2f, -0.05f);
		GameObject extraMove = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/extraMove"));
		extraMove.transform.parent = Candy.transform;
		extraMove.transform.localPosition = new Vector3 (0.2f, -0.2f, -0.01f);

		if (fromTop) {
			if (topCounterId.Contains (18 + candyNo)) {
				int counterno = topCounterId.IndexOf (18 + candyNo);
				bombCounter.GetComponent<TextMesh> ().text = topCounter [counterno].ToString ();
			} else {
				bombCounter.GetComponent<TextMesh> ().text = "5";
			}
		} else if (counter != "-1") {
			bombCounter.GetComponent<TextMesh> ().text = counter;
		}else if (surprisePowerCountList.Count > 0) {
			bombCounter.GetComponent<TextMesh> ().text = surprisePowerCountList [0].ToString ();
			surprisePowerCountList.RemoveAt (0);
		} else {
			bombCounter.GetComponent<TextMesh> ().text = "5";
		}
		bombCounter.GetComponent<TextMesh> ().color =new Color(0.09019608f, 0.043137256f, 0.003921569f);
		candySprite.spriteId = candySprite.GetSpriteIdByName(candySprite.name+"_Selected");
		Candy.tag = "12";
		surprisePowerCandyContainer.Add (Candy);
		// The copy is made after the text and colour are set, so the inactive "hide" child carries
		// the same value as "main".
		GameObject hideText = (GameObject)Instantiate (bombCounter);
		hideText.name = "hide";
		hideText.transform.parent = Candy.transform;
		hideText.SetActive (false);
		Candy.AddComponent<surprisePowerAnim> ();
		Candy.transform.localScale = new Vector3 (1, 1, 1);
		Candy.transform.localEulerAngles = new Vector3 (0, 0, 0);
	}

	/// <summary>
	/// Maps a 0–255 colour channel to Unity's 0–1 range; for example, 51 becomes 0.2.
	/// </summary>
	float fValue(float f)
	{
		return f / 255;
	}
	/// <summary>
	/// Uses the same colour and counter-choice rules as GenerateSurprisePowerCandy, but the fromTop
	/// lookup id is 11 + candyNo and the queue is ColorBlastCountList. The glow and bubble prefabs
	/// are loaded by colour number, so one of each must exist for every colour used. The tag
	/// becomes 13; with addInContainer false the candy is left out of colorBlastContainer.
	/// </summary>
	public void GenerateColorBlastCandy(GameObject Candy,int candyNo = 0,bool fromTop = false, string counter = "-1",bool addInContainer=true)
	{
		if (candyNo == 0) {
			candyNo = gameProcess.ColorComb [Random.Range (0, gameProcess.ColorComb.Count)];
		}
		changeCandyColor (Candy, candyNo, false);
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		GameObject bombCounter = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/TextContainer1"));
		bombCounter.name = "main";
		bombCounter.transform.parent = Candy.transform;

		bombCounter.GetComponent<TextMesh> ().fontSize = 20;
		bombCounter.transform.localPosition = new Vector3 (0.0009f, -0.04f, -0.1f);
		Transform popUp = GameController.instance.SpawnPrefabFromResources("Particles/Prefabs/lanternGlow"+candyNo,true).transform;
		popUp.parent = Candy.transform;
		popUp.localPosition = new Vector3(0,0,0.001f);
		Transform popUp1 = GameController.instance.SpawnPrefabFromResources("Particles/Prefabs/Bubbles/bubbles"+candyNo,true).transform;
		popUp1.parent = Candy.transform;
		popUp1.localPosition = new Vector3(0,-0.3f,-0.001f);

		if (fromTop) {
			if (topCounterId.Contains (11 + candyNo)) {
				int counterno = topCounterId.IndexOf (11 + candyNo);
				bombCounter.GetComponent<TextMesh> ().text = topCounter [counterno].ToString ();
			} else {
				bombCounter.GetComponent<TextMesh> ().text = "5";
			}
		} else if (counter != "-1") {
			bombCounter.GetComponent<TextMesh> ().text = counter;
		}else if (ColorBlastCountList.Count > 0) {
			bombCounter.GetComponent<TextMesh> ().text = ColorBlastCountList [0].ToString ();
			ColorBlastCountList.RemoveAt (0);
		} else {
			bombCounter.GetComponent<TextMesh> ().text = "5";
		}
		bombCounter.GetComponent<TextMesh> ().color =new Color(1f, 1f, 1f);
		GameObject hideText = (GameObject)Instantiate (bombCounter);
		hideText.name = "hide";
		hideText.transform.parent = Candy.transform;
		hideText.SetActive (false);
		// Three text children share the chosen value: the visible "main", an inactive "hide", and
		// an inactive "total" tagged 0.
		GameObject bombCounter1 = (GameObject)Instantiate (bombCounter);
		bombCounter1.name = "total";
		bombCounter1.tag = "0";
		bombCounter1.transform.parent = Candy.transform;
		bombCounter1.SetActive (false);
		candySprite.spriteId = candySprite.GetSpriteIdByName(candySprite.name+"_Blast");
		Candy.tag = "13";

		if (addInContainer) {
			colorBlastContainer.Add (Candy);
		}
	}

	/// <summary>
	/// Hides the candy's own renderer and shows the prefab dart&lt;dartId&gt; in its place. The
	/// counter is 3 unless DartCountList has a queued value, which is taken and removed. The prefab
	/// must have children named main, hide and total, and each gets that value. The tag becomes 25
	/// and the candy is added to DartContainer.
	/// </summary>
	public void GenerateDart(GameObject dartCandy, int dartId = 1)
	{
		dartCandy.GetComponent<Renderer> ().enabled = false;
		GameObject dart = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/dart" + dartId));
		dart.name = "dart";
		// With worldPositionStays false, the prefab keeps its own local transform relative to the
		// candy.
		dart.transform.SetParent (dartCandy.transform, false);
		dart.transform.localPosition = new Vector3 (0, 0, -0.5f);
		string counter = "3";
		if (DartCountList.Count > 0) {
			counter = DartCountList [0].ToString ();
			DartCountList.RemoveAt (0);
		} else {
			counter = "3";
		}
		dart.transform.FindChild("main").GetComponent<TextMesh> ().text = counter;
		dart.transform.FindChild("hide").GetComponent<TextMesh> ().text = counter;
		dart.transform.FindChild("total").GetComponent<TextMesh> ().text = counter;

		dartCandy.tag = "25";
		DartContainer.Add (dartCandy);
	}
}
