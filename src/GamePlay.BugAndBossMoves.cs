/*
 * Turns board cells into special pieces (plus blocks, the balloon-eater monster, licorice) and
 * runs the timed moves of bug pieces and the boss attack for the partial GamePlay class. Each bug
 * candy keeps its state as text in child TextMesh objects named "type", "counter" and
 * "moveCounter", which this code parses and rewrites as strings. MoveBug and MoveSpider count down
 * the bug types they handle, pair each due bug with a randomly chosen core piece on a moving
 * block, and start one SwipeBug per pair. They then wait and run UpdateMatchBlocks followed by
 * CheckAllAffectedColumns. SwipeBug swaps the grid references at once, while its tween and
 * animation cleanup play out over about 2.8 seconds. bossAttack picks one target cell, shows the
 * lightning effect on it and hands it to nagativeGenerations with a randomly drawn case id.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq; //For Linq

using UnityEngine;
using Object = UnityEngine.Object;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Turns an existing block into a plus block in place: both block sprites are made opaque white
	/// and switched to the plus art, six particle prefabs are parented under the block's _Block
	/// transform, and the block is registered in PlusPowerBlocks.
	/// </summary>
	public void GeneratePlusBlock(BlockManager currentBlock) //We pass the currentblock we got by finding 
	{
		//generate plus block
		tk2dSprite BlockOuterSprite = currentBlock._BlockOuterSprite;
		
		// Resets the tint to opaque white so that an earlier colour or fade on the sprite does not
		// carry over into the plus art.
		BlockOuterSprite.color = new Color(1,1,1,1);
		BlockOuterSprite.gameObject.SetActive(true);
		BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("PlusArrowBlock1");

		tk2dSprite BlockInnerSprite = currentBlock._BlockInnerSprite;
		BlockInnerSprite.color = new Color(1,1,1,1);
		BlockInnerSprite.gameObject.SetActive(true);
		// The inner sprite's id is looked up through the outer sprite's GetSpriteIdByName, so both
		// names have to be found there.
		BlockInnerSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("PlusArrowBlock2");

		//Generating Particle rings showing plus
		var blockGlow = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/PlusParticles/glow-for-power"));
		// Every effect is parented to _Block and then placed with localPosition, so the offsets
		// are relative to the block and follow it when it moves.
		blockGlow.transform.SetParent(currentBlock._Block);
		blockGlow.transform.localPosition = new Vector3(-0.01f, 0.66f, -0.01f);

		var blockGlow2 = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/PlusParticles/glow-for-power (bottom)"));
		blockGlow2.transform.SetParent(currentBlock._Block);
		blockGlow2.transform.localPosition = new Vector3(-0.01f, -0.59f, -0.01f);

      	
      	var PowerSmoke = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/PlusParticles/plus_smoke (bottom)"));
      	PowerSmoke.transform.SetParent(currentBlock._Block);
		PowerSmoke.transform.localPosition = new Vector3(0.01f, -0.31f, -0.01f);

      	var PowerSmoke2 = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/PlusParticles/plus_smoke(top)"));
      	PowerSmoke2.transform.SetParent(currentBlock._Block);
		PowerSmoke2.transform.localPosition = new Vector3(0.01f, 0.61f, -0.01f);
		// The top smoke uses the same kind of offset as the bottom one but is turned 180 degrees
		// about z so that it points the other way.
		PowerSmoke2.transform.eulerAngles = new Vector3(0f, 0f, -180f);

		
		var bottomBlast = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/PlusParticles/plus_blast_bottom"));
		// Instantiate names the copy with a "(Clone)" suffix; the two blasts are given fixed names
		// instead.
		bottomBlast.name = "plus_blast_bottom";
		bottomBlast.transform.SetParent(currentBlock._Block);
		bottomBlast.transform.localPosition = new Vector3(0.01f, -0.57f, -1f);
		
		var topBlast = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/PlusParticles/plus_blast_top"));
		topBlast.name = "plus_blast_top";
		topBlast.transform.SetParent(currentBlock._Block);
		topBlast.transform.localPosition = new Vector3(0.01f, 0.43f, -1f); 

		PlusPowerBlocks.Add(currentBlock);
		// The block type is set to 0 after the block is added to PlusPowerBlocks; the fill and
		// match code elsewhere in this class tests _BlockType ranges.
		currentBlock._BlockType = 0;
		
		// The candy is only hidden, not removed, so the block keeps its _Candy reference.
		if (currentBlock._Candy != null)
			currentBlock._Candy.GetComponent<Renderer>().enabled = false;
	}

	/// <summary>
	/// Marks a candy as the balloon-eater monster: the candy's own renderer is hidden, the monster
	/// and its health display are parented under it, and its direction and health are kept in
	/// hidden TextMesh children named "dir" and "health".
	/// </summary>
	public void GenerateObjC(GameObject Candy, int direction=0) //generate monster
	{

		Candy.GetComponent<Renderer> ().enabled = false;
		
		var monster = GameController.instance.SpawnPrefabFromResources ("Prefabs/GamePlay/balloonEater", true);
		// The local position is set again after parenting, because assigning transform.parent
		// keeps the world position; the second assignment is the one that centres the monster on
		// the candy.
		monster.transform.localPosition = Vector3.zero;
		monster.transform.parent = Candy.transform; //if I dont parent then monster wall move, if I parent then my block can move when monster is there
		monster.transform.localPosition = Vector3.zero;
		// The suffix is appended to whatever name the candy already has; the tag is what switches
		// the candy to OBJECT_C.
		Candy.name = Candy.name + ",ObjC";
		Candy.tag = "" + (int)TYPES.OBJECT_C;

		//add the direction logic here
		GameObject dir = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));  
		dir.name = "dir";
		if(direction == 0){
			// Random.Range with ints excludes the upper bound, so a direction of 0 becomes a value
			// from 1 to 8.
			direction = UnityEngine.Random.Range(1,9);
		}
		dir.GetComponent<TextMesh>().text = direction+"";
		dir.transform.parent = Candy.transform;
		dir.transform.localPosition = Vector3.zero;

		// The direction is stored as hidden text on the candy, not in a field; later code reads it
		// back from the "dir" child.
		dir.SetActive(false);

		GameObject health = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));  
		health.name = "health";
		// Every new monster starts with the health text "4".
		health.GetComponent<TextMesh>().text = "4";
		health.transform.parent = Candy.transform;
		health.transform.localPosition = Vector3.zero;
		health.SetActive(false);
		
		var monster_health = GameController.instance.SpawnPrefabFromResources("Prefabs/GamePlay/balloonEaterHealth", true);
		monster_health.transform.localPosition = Vector3.zero;
		monster_health.transform.parent = Candy.transform;
		monster_health.transform.localPosition = new Vector3(-0.333f,0.207f, -0.5f);

		// Set on every call and never cleared in this file.
		monsterOnBoard = true;
	}
	
	/// <summary>
	/// Turns a candy into licorice by changing its sprite, name and tag in place; nothing else
	/// about the candy is changed.
	/// </summary>
	public void GenerateObjectBreak(GameObject Candy) //generate licorice
	{
		//generate licorice
		tk2dSprite Candysprite = Candy.GetComponent<tk2dSprite>();

		Candysprite.spriteId = Candysprite.GetSpriteIdByName ("Licorice");
		// Component.name is the GameObject's name, so this appends ",Licorice" to the candy's own
		// name.
		Candysprite.name = Candysprite.name + ",Licorice";

		Candy.tag = "" + (int)TYPES.LIQUORICE;
	}

	/// <summary>
	/// Shows the ready-to-fly state on bugs that will move on the next countdown, meaning those
	/// whose counter text is exactly "1". Mode -1 covers both type "1" and type "0", mode 1 covers
	/// only type "1", and mode 0 covers only type "0".
	/// </summary>
	private void MoveBugWings(int mode = -1){
		
		foreach(GameObject bug in bugContainer){

			string bugType = bug.transform.FindChild("type").GetComponent<TextMesh>().text;
			string moveCounter = bug.transform.FindChild("counter").GetComponent<TextMesh>().text;
			
			// MoveBug decrements the counter before it checks it, so "1" here means the bug moves
			// on its next turn.
			if (moveCounter == "1"){

				if(bugType == "1"){

					if(mode == -1 || mode == 1){
						bug.transform.FindChild("Angle").FindChild("positive bug animation").GetComponent<Animator>().SetTrigger("ReadytoFly");
						bug.transform.FindChild("Angle").FindChild("positive-angel-move").gameObject.SetActive(true);
					}
				}
				else if(bugType == "0"){

					if(mode == -1 || mode == 0){
						bug.transform.FindChild("Devil").FindChild("negative bug animation").GetComponent<Animator>().SetTrigger("ReadytoFly");
						bug.transform.FindChild("Devil").FindChild("negative-demon-move").gameObject.SetActive(true);
					}
				}
			}
		}

	}


	/// <summary>
	/// Does the same as MoveBugWings for type "2" bugs. These use the "Devil" child hierarchy as
	/// well.
	/// </summary>
	private void MoveSpiderWings(){
			
		foreach(GameObject bug in bugContainer){

			string bugType = bug.transform.FindChild("type").GetComponent<TextMesh>().text;
			string moveCounter = bug.transform.FindChild("counter").GetComponent<TextMesh>().text;
			
			if (moveCounter == "1" && bugType == "2"){
						bug.transform.FindChild("Devil").FindChild("negative bug animation").GetComponent<Animator>().SetTrigger("ReadytoFly");
						bug.transform.FindChild("Devil").FindChild("negative-demon-move").gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Runs a bug move limited to type "1" bugs (mode 1).
	/// </summary>
	public void callMoveBugFromHelp(){
		StartCoroutine(MoveBug(1));
	}
	/// <summary>
	/// Decrements the counters of type "1" and type "0" bugs on every call, whatever the mode. The
	/// mode only chooses which of the due bugs actually move.
	/// </summary>
	IEnumerator MoveBug(int mode = -1){ // mode -1 is default move both Angle and Devil, mode 1 is for Angle and mode 0 is for devil Bug

		// Input is switched off for the whole move. Only the branch where nothing moves switches
		// it back on here.
		DisableGameInput();
		
		List<BlockManager> bugBalloon = new List<BlockManager>();

		List<BlockManager> posBugBalloon = new List<BlockManager>();

		List<BlockManager> negBugBalloon = new List<BlockManager>();

		List<BlockManager> finalList = new List<BlockManager>();

		List<BlockManager> normalBalloon = new List<BlockManager>();

		bool movePossible = false;

		// Selecting bug that are read to move
		for(int i=0;i<TotalRowCount;i++ )
			for(int j=0;j<TotalColumnCount;j++){


				if(_BlockList[i][j]._Candy != null){

					if(_BlockList[i][j]._Candy.tag == "" + (int)TYPES.BUG){

						string bugType = _BlockList[i][j]._Candy.transform.FindChild("type").GetComponent<TextMesh>().text;
						TextMesh bmcText = _BlockList[i][j]._Candy.transform.FindChild("counter").GetComponent<TextMesh>();

						// The counter is kept as text on the bug and must parse as an int. For
						// example, "3" becomes 2 and is written back, while "1" becomes 0, so the
						// bug is selected and its counter is reset to the interval for its type.
						int bugMoveCounter = int.Parse(bmcText.text);

						if(bugType == "1"){
							bugMoveCounter--;
							if(bugMoveCounter <= 0){
								posBugBalloon.Add(_BlockList[i][j]);

								bmcText.text = posBugInterval.ToString();
							}
							else{
								bmcText.text = bugMoveCounter.ToString();
							}
						}
						else if(bugType == "0"){
							
							bugMoveCounter--;
							
							if(bugMoveCounter <= 0){
								negBugBalloon.Add(_BlockList[i][j]);
								
								bmcText.text = negBugInterval.ToString();
							}
							else{
								bmcText.text = bugMoveCounter.ToString();
							}
						}

						// This list takes any bug whose counter is at or below zero at this point.
						// It is the set used in mode -1.
						if(bugMoveCounter <= 0){
							bugBalloon.Add(_BlockList[i][j]);
						}
					}

					//selecting the moving candies for bug movement
					if(_BlockList[i][j]._Candy.tag ==  "" + (int)TYPES.CORE_PIECE){
						
						// Only core pieces that sit on a moving block can be swapped with a bug.
						if(_BlockList[i][j]._BlockType == (int)TYPES.MOVING_BLOCK){
							normalBalloon.Add(_BlockList[i][j]);
						}
					}
				}
			}

		// A mode other than -1, 1 or 0 leaves finalList empty. No bug moves then, but the move
		// still counts as possible.
		if(mode == -1){
			finalList = bugBalloon;
		}
		else if(mode == 1){
			finalList = posBugBalloon;
		}
		else if(mode == 0){
			finalList = negBugBalloon;
		}

		//Possible to move those bug
		if(normalBalloon.Count >= finalList.Count){
			// All the due bugs move, or none do. There must be at least as many target pieces as
			// moving bugs, so that finalList[i] can pair with normalBalloon[i]. Both lists are
			// shuffled so that the pairs are random.
			movePossible = true;

			ShuffleGenericList (finalList);
			ShuffleGenericList (normalBalloon); 
		}

		// Moving the bugs 

		if(movePossible){	

			// Perform Hard coded Swipe bug move
			if(helpBugStage == 3){
				// At help stage 3 the move only moves the help sequence to stage 4 and calls
				// Finish2Start3; no bug is swiped.
				helpBugStage = 4;
				gameObject.GetComponent<HelpBug>().Finish2Start3();
			}
			
			else if(helpBugStage == 4){ // help3 is glowing
				// While help stage 4 or devil help stage 2 is active, every due bug is sent to the
				// fixed cell _BlockList[7][1] and not to a random piece.
				for(int i=0;i < finalList.Count;i++){
						StartCoroutine(SwipeBug(finalList[i], _BlockList[7][1])); 
				}
			}
			
			else if(helpDevilStage == 2){ // help4 is glowing
				for(int i=0;i < finalList.Count;i++){
						StartCoroutine(SwipeBug(finalList[i], _BlockList[7][1])); 
				}
			}


			else{
				for(int i=0;i < finalList.Count;i++){
					StartCoroutine(SwipeBug(finalList[i], normalBalloon[i])); 
				}
			}

			// The 0.74 s wait is shorter than the 2 s tween in SwipeBug. Matching starts while the
			// bugs are still moving, which works because the grid references were already swapped.
			yield return new WaitForSeconds(0.74f);

			// SwipeBug lets only the first bug of each type in a batch play the move sound.
			// Clearing the flags here lets the next batch play it again.
			angelMoveSoundPlayed = false;
			devilMoveSoundPlayed = false;

			// Matching runs before the column checks, and each coroutine is awaited in turn.
			yield return StartCoroutine(UpdateMatchBlocks(0));
			yield return StartCoroutine(CheckAllAffectedColumns());
		}
		else{
			EnableGameInput();
		}
	}

	/// <summary>
	/// Works like MoveBug, but only for type "2" bugs, whose counters are reset to spiderInterval.
	/// All the due spiders must find a target piece, or none of them moves.
	/// </summary>
	IEnumerator MoveSpider(){ 
		
		DisableGameInput();
		
		List<BlockManager> spiderBalloon = new List<BlockManager>();

		List<BlockManager> finalList = new List<BlockManager>();

		List<BlockManager> normalBalloon = new List<BlockManager>();

		bool movePossible = false;

		// Selecting bug that are read to move
		for(int i=0;i<TotalRowCount;i++ )
		for(int j=0;j<TotalColumnCount;j++){

				if(_BlockList[i][j]._Candy != null){
					
				if(_BlockList[i][j]._Candy.tag == "" + (int)TYPES.BUG){
					
					string bugType = _BlockList[i][j]._Candy.transform.FindChild("type").GetComponent<TextMesh>().text;
					TextMesh bmcText = _BlockList[i][j]._Candy.transform.FindChild("counter").GetComponent<TextMesh>();
					
					int bugMoveCounter = int.Parse(bmcText.text);

					// Type "0" and type "1" bug counters are left as they are here. Only type "2"
					// counters are decremented.
					if(bugType == "2"){
						
						bugMoveCounter--;
						
						if(bugMoveCounter <= 0){
							
							spiderBalloon.Add(_BlockList[i][j]);
							
							bmcText.text = spiderInterval.ToString();
						}
						else{
							bmcText.text = bugMoveCounter.ToString();
						}
					}
				}

				//selecting the moving candies for bug movement
				if(_BlockList[i][j]._Candy.tag ==  "" + (int)TYPES.CORE_PIECE){
						
						if(_BlockList[i][j]._BlockType == (int)TYPES.MOVING_BLOCK){
							normalBalloon.Add(_BlockList[i][j]);
						}
					}
			}
		}
		finalList = spiderBalloon;

		//Possible to move those bug
		if(normalBalloon.Count >= finalList.Count){
			movePossible = true;

			ShuffleGenericList (finalList);
			ShuffleGenericList (normalBalloon); 
		}

		// Moving the bugs 
		if(movePossible){

			// Each spider is paired with the shuffled piece at the same index. The count check
			// above guarantees that normalBalloon has enough entries.
			for(int i=0;i<finalList.Count;i++){
				StartCoroutine(SwipeBug(finalList[i], normalBalloon[i])); 
			}

			yield return new WaitForSeconds(0.74f);
		
			// Only the devil flag is cleared, because type "2" bugs share the devil sound in
			// SwipeBug.
			devilMoveSoundPlayed = false;
			
			yield return StartCoroutine(UpdateMatchBlocks(0));
			yield return StartCoroutine(CheckAllAffectedColumns());
		}
		else{
			EnableGameInput();
		}
	}


	/// <summary>
	/// Moves the bug on startBlock onto endBlock. The piece that was on endBlock is recycled once
	/// the visuals end. The grid references swap at once, so startBlock is left empty and endBlock
	/// holds the bug, while the tween, particles and animation resets play out over about 2.8 s.
	/// </summary>
	public IEnumerator SwipeBug (BlockManager startBlock, BlockManager endBlock){

		DisableGameInput();

		// Pushes the bug slightly forward on z for the flight, keeping its x and y.
		startBlock._Candy.transform.localPosition = new Vector3(startBlock._Candy.transform.localPosition.x,startBlock._Candy.transform.localPosition.y,-0.0002f);

		Vector3 particlePos = startBlock._Candy.transform.position;

		GameObject bug = startBlock._Candy;

		// The target is endBlock's local block position, which matches the "isLocal" flag in the
		// tween below.
		Vector3 moveToPosition = endBlock._Block.localPosition;

		iTween.MoveTo(startBlock._Candy,iTween.Hash("position",moveToPosition,"easeType",iTween.EaseType.easeInOutSine,"time",2.0f,"isLocal",true));
		
		// The displaced piece is kept so it can be recycled after the animation. The column is
		// marked as affected so it gets refilled.
		GameObject _Candy = endBlock._Candy;
		
		if(endBlock._Candy != null){
			
			endBlock._Candy = null;
			
			if(!affectedColumns.Contains(endBlock._ColumnID))
				affectedColumns.Add(endBlock._ColumnID);
		}
		
		GameObject _TempCandy = startBlock._Candy;

		// endBlock._Candy was set to null above when it held a piece, so startBlock is always left
		// empty after this swap.
		startBlock._Candy = endBlock._Candy;

		endBlock._Candy = _TempCandy;

		string bugType = endBlock._Candy.transform.FindChild("type").GetComponent<TextMesh>().text;
		
		bool playLaughSound = false;

		// A move counter that is separate from the "counter" countdown. A laugh plays when the
		// value before the increment is a nonzero multiple of 4: values 4 and 8 laugh, values 0
		// and 5 do not.
		int moveCounter = int.Parse (endBlock._Candy.transform.FindChild ("moveCounter").GetComponent<TextMesh> ().text);

		if(moveCounter != 0 && moveCounter % 4 == 0)
			playLaughSound = true;
		
		moveCounter++;
		
		endBlock._Candy.transform.FindChild ("moveCounter").GetComponent<TextMesh> ().text = moveCounter.ToString();

		generateAsPerPro(startBlock, bugType);

		//particle
		GameObject moveParticle = null;

		if(bugType == "1"){
			if(!angelMoveSoundPlayed){
				angelMoveSoundPlayed = true;
				StartCoroutine(PlayClip(goodBugMoving, 0));

				if(playLaughSound){
					StartCoroutine(PlayClip(goodEggBreakLaugh, 0));
				
					bug.transform.FindChild("Angle").FindChild("positive bug animation/smile").gameObject.SetActive(true);

				}
			}
			// Sounds are played once per batch, but a move particle is spawned for every bug.
			moveParticle = ParticleSpawner.ParticlePool.Spawn("angel move").gameObject;

			bug.transform.FindChild("Angle").FindChild("body/wings").GetComponent<Animator>().speed = 5;
			bug.transform.FindChild("Angle").FindChild("positive-angel-fly").gameObject.SetActive(true);
		}
		else if(bugType == "0" || bugType == "2"){
			if(!devilMoveSoundPlayed){
				devilMoveSoundPlayed = true;
				StartCoroutine(PlayClip(badBugMoving, 0));

				if(playLaughSound){
					StartCoroutine(PlayClip(badEggBreakLaugh, 0));
		
					bug.transform.FindChild("Devil").FindChild("negative bug animation/had-11").gameObject.SetActive(false);
					bug.transform.FindChild("Devil").FindChild("negative bug animation/UpperPart_laugh").gameObject.SetActive(true);

				}
			}

			moveParticle = ParticleSpawner.ParticlePool.Spawn("devil move").gameObject;

			bug.transform.FindChild("Devil").FindChild("negative-demon-fly").gameObject.SetActive(true);
		}
		

		// The particle goes to the bug's world position from before the tween, at z -6.
		moveParticle.transform.position = new Vector3(particlePos.x, particlePos.y, -6f);

		// Every swipe adds 250 points at the start block's position.
		AddScore(250, startBlock._Block.position);

		yield return new WaitForSeconds(0.5f);

		// Both blocks are registered once after half a second, while the bug is still moving.
		if(!affectedBlockTemp.Contains(startBlock))
			affectedBlockTemp.Add(startBlock);
		
		if(!affectedBlockTemp.Contains(endBlock))
			affectedBlockTemp.Add(endBlock);	
		

		
		if(bug != null){
			// After 0.5 s plus 1.3 s the tween is almost over. Only then is the displaced piece
			// recycled, so it is not removed before the bug covers it.
			yield return new WaitForSeconds(1.3f);



			if(_Candy != null){
				StartCoroutine(RecycleThisCandy(_Candy));
			}
						
			if(bugType == "1"){
				Transform Angel = bug.transform.FindChild("Angle");

				if(Angel != null){

					// When the interval is 1 the bug is due again on the next turn, so its move
					// pose is kept and it is not sent back to idle.
					if(posBugInterval != 1){

						Angel.FindChild("positive-angel-move").gameObject.SetActive(false);
						Angel.FindChild("positive bug animation").GetComponent<Animator>().SetTrigger("TransitToIdle");
					}

					Angel.FindChild("positive bug animation/smile").gameObject.SetActive(false);
				}
			}
			else if(bugType == "0"){
				Transform Devil = bug.transform.FindChild("Devil");
				
				if(Devil != null){

					if(negBugInterval != 1){

						Devil.FindChild("negative-demon-move").gameObject.SetActive(false);
						Devil.FindChild("negative bug animation").GetComponent<Animator>().SetTrigger("TransitToIdle");
					}
					
					Devil.FindChild("negative bug animation/had-11").gameObject.SetActive(true);
					Devil.FindChild("negative bug animation/UpperPart_laugh").gameObject.SetActive(false);
				}
			}
			else if(bugType == "2"){
				Transform Devil = bug.transform.FindChild("Devil");
				
				if(Devil != null){
					
					if(spiderInterval != 1){

						Devil.FindChild("negative-demon-move").gameObject.SetActive(false);
						Devil.FindChild("negative bug animation").GetComponent<Animator>().SetTrigger("TransitToIdle");
					}
					
					Devil.FindChild("negative bug animation/had-11").gameObject.SetActive(true);
					Devil.FindChild("negative bug animation/UpperPart_laugh").gameObject.SetActive(false);
				}
			}


			// The fly effects are switched off 1 s after the idle reset, about 2.8 s after the
			// swipe began.
			yield return new WaitForSeconds(1.0f);

			if(bugType == "1"){
				Transform Angel = bug.transform.FindChild("Angle");
				
				if(Angel != null){
					
					Angel.FindChild("positive-angel-fly").gameObject.SetActive(false);
				}
			}
			else if(bugType == "0" || bugType == "2"){
				Transform Devil = bug.transform.FindChild("Devil");
				
				if(Devil != null){
					bug.transform.FindChild("Devil").FindChild("negative-demon-fly").gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the boss throw animation and, unless stunnedMove is set, picks a target cell, shows
	/// the lightning and hands the cell to nagativeGenerations. Dart cells (tag ADS) on moving
	/// blocks take priority over plain core pieces on block types 42 to 47.
	/// </summary>
	public IEnumerator bossAttack(bool stunnedMove = false){

		
		joker.GetComponent<jokerScript>().jokerPowerThrow(stunnedMove);

		// The else branch at the end pairs with this check: a stunned throw only hides the
		// "clown_power" child and never picks a target.
		if(!stunnedMove){

		yield return new WaitForSeconds(0.5f);
		
		List<BlockManager> validBlockList = new List<BlockManager>();

		List<BlockManager> dartBlockList = new List<BlockManager>();
		
		// _BlockList is walked row by row and null blocks are skipped. Darts are collected first,
		// whatever their block type.
		foreach(List<BlockManager> blist in _BlockList){
			foreach(BlockManager b in blist){
				if(b != null && b._Candy != null && b._Candy.tag == "" + (int)TYPES.ADS){
					dartBlockList.Add(b);
				}
			}
		}

		foreach(List<BlockManager> blist in _BlockList){
			foreach(BlockManager b in blist){
				if(b!= null && b._BlockType > 41 && b._BlockType < 48 && b._Candy != null && b._Candy.tag == "" + (int)TYPES.CORE_PIECE){
					
					validBlockList.Add(b);
				}
			}
		}

		// The attack goes ahead if there is a plain target or a dart on a moving block. Darts on
		// other block types can never be chosen.
		if(validBlockList.Count > 0 || dartBlockList.Exists(d => d._BlockType == (int)TYPES.MOVING_BLOCK))
		{
			// prioritize Dart
			bool foundValidDartBlock = false;

			if(dartBlockList.Count > 0){

				List<BlockManager> dartValidBlockList = new List<BlockManager>();

				foreach(BlockManager dart in dartBlockList){

					if(dart._BlockType == (int)TYPES.MOVING_BLOCK){
						
						dartValidBlockList.Add(dart);
						foundValidDartBlock = true;
					}
				}

				// When a dart on a moving block exists, the plain candidates are discarded and
				// only those darts are used.
				if(dartValidBlockList.Count > 0){
					validBlockList.Clear();
					validBlockList = new List<BlockManager>(dartValidBlockList);
				}
			}

			// Particle 1 for Show
			if(joker != null){
				Transform clownPower = joker.FindChild("clown_power");
				clownPower.gameObject.SetActive(false);

				Transform clownPowerRelease = null;

				// The green release effect, and the green shock wave further down, mark a hit on a
				// dart.
				if(foundValidDartBlock){
					clownPowerRelease =	ParticleSpawner.ParticlePool.Spawn("clown_power_release_blast_green");
				}
				else{
					clownPowerRelease =	ParticleSpawner.ParticlePool.Spawn("clown_power_release_blast");
				}

				clownPowerRelease.transform.position = joker.FindChild("clown_power").position;
			}


			// After the shuffle the target is validBlockList[0]. Help stage 1 overwrites it with
			// the fixed cell _BlockList[5][1].
			ShuffleGenericList<BlockManager> (validBlockList); 

			if(helpBossAttackStage == 1){
				validBlockList[0] = _BlockList[5][1];
			}

			//Probabilty logic for generating Objects
			int objIndex = 0;
			int caseId = 0;

			if(foundValidDartBlock){
				// The int overload excludes the upper bound, so a dart hit gives case 101 or 102.
				// Help stage 1 always uses 102.
				caseId = UnityEngine.Random.Range(101, 103);

				if(helpBossAttackStage == 1)
					caseId = 102;
			}

			else if(bossSurpriseProb.Count > 0){

				// Both arguments are ints, so r is a whole number from 0 to 99. The loop adds up
				// bossSurpriseProb to a running total and picks the first index where r falls
				// under it. For example, with weights [20, 30, 50] and r = 35, index 0 gives 20
				// and index 1 gives 50, so index 1 is chosen. If r is at or above the full total,
				// objIndex stays 0.
				float r = UnityEngine.Random.Range(0,100);
				for(int i = 0; i< bossSurpriseProb.Count; i++){
					float value = 0f;

					for(int i1 = i; i1 >= 0; i1--){
						value += bossSurpriseProb[i1];
					}

					if(r < value){
						objIndex = i;
						break;
					}
				}

				// The chosen index is mapped through bossSurprise to the case id. With no weights
				// set, a case from 0 to 35 is drawn.
				caseId = bossSurprise[objIndex];
			}
			else
				caseId =UnityEngine.Random.Range(0,36);
			
			
			//Shock sound
			StartCoroutine(PlayClip(shockSound, 0));
			

			// Lightning generation

			GameObject shockWave = null;

			if(foundValidDartBlock){
				shockWave = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/ShockWaveGreen"));

			}else
				shockWave = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/ShockWave"));
			
			// In LandscapeLeft the bolt starts above the target column, at the height of the pause
			// button. Otherwise it is parented to the joker's "hitLocation" and starts there.
			if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft) 
				{	
					float yPos = gamePlayUI.FindChild("btn-Pause").position.y;
					shockWave.transform.position = new Vector3(validBlockList[0]._Block.position.x, yPos,-0.001f);
				}
			else {
				if(joker != null){
					shockWave.transform.parent = joker.FindChild("hitLocation");
					shockWave.transform.localPosition = new Vector3(0,0,-0.001f);
				}
			}

			LightningBolt lb = shockWave.GetComponent<LightningBolt>();
			lb.target = validBlockList[0]._Block; //Target parameter has to be set as it's the reference for shock
			
			// The end point is the target's world position shifted by the board and camera offsets
			// from gameProcess. The blast particle below uses the same shift so that both line up.
			lb.targetPosition = new Vector3(validBlockList[0]._Block.position.x-gameProcess.boardCamDiffX, validBlockList[0]._Block.position.y-gameProcess.boardCamDiffY, validBlockList[0]._Block.position.z);
			lb.enabled=true;

			// play throw shock sound
			StartCoroutine(PlayClip(JokerSounds.instance.throwShock, 0));

			// backgroung dim

			StartCoroutine(BlackBgAnimForBossAttack());

			// The wait lets the bolt reach the target before the hit particle and the change to
			// the board.
			yield return new WaitForSeconds(0.6f);

			// Particle 2 for Hit
			Transform clownPowerBlast = ParticleSpawner.ParticlePool.Spawn("clown_power_blast");
			clownPowerBlast.transform.position = new Vector3(validBlockList[0]._Block.position.x-gameProcess.boardCamDiffX, validBlockList[0]._Block.position.y-gameProcess.boardCamDiffY, validBlockList[0]._Block.position.z);
			
			//Other Sound
			StartCoroutine(PlayClip(JokerSounds.instance.makeHurdle, 0));

			// The change to the board happens only after the effects. Matching and the column
			// checks then run on the result.
			nagativeGenerations(validBlockList[0], caseId, true);
			
			yield return StartCoroutine(UpdateMatchBlocks(0));
			yield return StartCoroutine(CheckAllAffectedColumns());

			// Help stage 1 moves on only after the attack has fully resolved.
			if(helpBossAttackStage == 1){
				helpBossAttackStage = 2;
				gameObject.GetComponent<HelpBossAttack>().finish1Start2();
			}
		}
		}
		else{
			// Runs only for a stunned throw.
			if(joker != null){
				Transform clownPower = joker.FindChild("clown_power");
				clownPower.gameObject.SetActive(false);
			}
		}
	}
}
