/*
 * Turns an existing board piece GameObject into a special piece by swapping its tk2d sprite,
 * attaching child objects and setting its tag to a numeric string that tells the piece kinds
 * apart. Several generators pick a random color from gameProcess.ColorComb when given 0, and many
 * store per-piece settings in hidden TextMesh children that are found later by child name ("main",
 * "counter", "type", "damage", "dir", "direction"). Pieces are registered in shared lists
 * (LockContainer, ingList, bugContainer, eggContainer, objAList, FishObjects, FrogObjects), and
 * the first entry added to some of these lists starts a coroutine that restarts itself by name to
 * run idle animations. Dragon collection sends an effect toward the UI and then lowers scaleVal,
 * and a scaleVal of 0 marks the fire bar full.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;


public partial class GamePlay : MonoBehaviour {
	
	//-----------------------------------------------------------
	// Lock
	//-----------------------------------------------------------
	public void GenerateLock(GameObject lockCandy, int candyNo = 0, string counter = "-1"){
		// A candyNo of 0 means "pick any color": Random.Range with ints excludes the upper bound,
		// so every index from 0 to Count - 1 can be chosen. An empty ColorComb makes Range(0,0)
		// return 0, and indexing the empty list then throws.
		if( candyNo == 0 ){
			candyNo = gameProcess.ColorComb[UnityEngine.Random.Range(0, gameProcess.ColorComb.Count)];
		}
		changeCandyColor(lockCandy, candyNo);
		tk2dSprite lockSprite = lockCandy.GetComponent<tk2dSprite>();
		GameObject lockTxt = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
		lockTxt.name = "main";
		lockTxt.transform.parent = lockCandy.transform;
		lockTxt.GetComponent<TextMesh>().fontSize = 23;
		lockTxt.transform.localPosition = new Vector3(0.2f,-0.2f,-0.05f);
		// The counter has three sources, taken in order. An explicit counter other than "-1" wins,
		// then the front of LockCountList, which is removed so the next lock gets the following
		// entry, and finally "5". For example, LockCountList [3,7] with three default locks gives
		// 3, then 7, then 5.
		if( counter != "-1" ){
			lockTxt.GetComponent<TextMesh>().text = counter;
		}else if( LockCountList.Count > 0 ){
			lockTxt.GetComponent<TextMesh>().text = LockCountList[0].ToString();
			LockCountList.RemoveAt(0);
		}else{
			lockTxt.GetComponent<TextMesh>().text = "5";
		}

		GameObject extraM = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/extraMove"));
		extraM.transform.parent = lockCandy.transform;
		extraM.transform.localPosition = new Vector3(0.2f,-0.2f,-0.01f);		
		lockTxt.GetComponent<TextMesh>().color = new Color32(23,11,1,255);
		
		GameObject hideLockTxt = (GameObject)Instantiate(lockTxt);
		hideLockTxt.name = "hide";
		hideLockTxt.transform.parent = lockCandy.transform;		
		hideLockTxt.SetActive(false);
		
		GameObject tempLockTxtTotal = (GameObject)Instantiate(lockTxt);
		tempLockTxtTotal.name = "total";
		// The "total" clone is the only label given a tag ("0"), and it is kept hidden.
		tempLockTxtTotal.tag = "0";
		tempLockTxtTotal.transform.parent = lockCandy.transform;
		tempLockTxtTotal.SetActive(false);		
		// The sprite is looked up from the piece's name as it stands after changeCandyColor, plus
		// "_lock". A name with no matching sprite gives whatever id GetSpriteIdByName returns for
		// a miss.
		lockSprite.spriteId = lockSprite.GetSpriteIdByName(lockCandy.name+"_lock");
		lockCandy.tag = "15";
		LockContainer.Add(lockCandy);
	}	
	//-----------------------------------------------------------
	// Key
	//-----------------------------------------------------------
	public void GenerateKey(GameObject keyCandy, int candyNo = 0){
		// Same color rule as GenerateLock: 0 picks a random ColorComb entry.
		if( candyNo == 0 ){
			candyNo = gameProcess.ColorComb[UnityEngine.Random.Range(0, gameProcess.ColorComb.Count)];
		}
		changeCandyColor(keyCandy, candyNo);
		tk2dSprite keySprite = keyCandy.GetComponent<tk2dSprite>();
		// The sprite id comes from the current name plus "_key", so changeCandyColor must run
		// first, as it does on the line above.
		keySprite.spriteId = keySprite.GetSpriteIdByName(keyCandy.name+"_key");
		keyCandy.tag = "14";
	}
	//-----------------------------------------------------------
	// Cross
	//-----------------------------------------------------------
	public void GenerateCross(GameObject crossCandy, int candyNo = 0){
		if( candyNo == 0 ){
			candyNo = gameProcess.ColorComb[UnityEngine.Random.Range(0, gameProcess.ColorComb.Count)];
		}
		changeCandyColor(crossCandy, candyNo);
		tk2dSprite crossSprite = crossCandy.GetComponent<tk2dSprite>();
		// Built the same way as the key sprite, with the suffix "_cross".
		crossSprite.spriteId = crossSprite.GetSpriteIdByName(crossCandy.name+"_cross");	
		crossCandy.tag = "20";
	}	
	//-----------------------------------------------------------
	// TimeAdd
	//-----------------------------------------------------------
	public void GenerateTimeAddCandy(GameObject Candy, string time = ""){
	    GameObject timeContainer = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
		timeContainer.transform.parent = Candy.transform;
	    timeContainer.transform.localScale = new Vector3(0.5f,0.5f,1);
		timeContainer.transform.localPosition = new Vector3(0.2f,-0.2f,-0.1f);
		// Both an empty string and "-1" fall back to the extraTime field. With the default
		// extraTime "5" the label reads "+5", and time "10" gives "+10".
		if( time != string.Empty && time != "-1"){
			timeContainer.GetComponent<TextMesh>().text = "+"+time;
		}else{
			timeContainer.GetComponent<TextMesh>().text = "+"+extraTime;
		}
		timeContainer.GetComponent<TextMesh>().color = new Color(0.92f,0.17f,0.32f);	   
	    Candy.tag = "6";		
	}	
	//-----------------------------------------------------------
	// MoveAdd
	//-----------------------------------------------------------
	public void GenerateMovesAddCandy(GameObject Candy, string moves = ""){
		// Unlike the lock, key and cross, this method changes no color, so the sprite name relies
		// on the name the piece already has.
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
	    candySprite.spriteId = candySprite.GetSpriteIdByName(Candy.name+"_Fish_Moves");
	    GameObject extraM = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/extraMove"));
		extraM.transform.parent = Candy.transform;
		extraM.transform.localPosition = new Vector3(0.25f,-0.25f,-0.01f);
		GameObject movesContainer = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
		movesContainer.name = "counter";
		movesContainer.transform.parent = Candy.transform;
	    movesContainer.transform.localScale = new Vector3(0.35f,0.35f,1);
		movesContainer.transform.localPosition = new Vector3(0.25f,-0.25f,-0.02f);
		// The same fallback as the time candy: "" or "-1" shows "+" followed by extraMove.
		if( moves != string.Empty && moves != "-1"){
			movesContainer.GetComponent<TextMesh>().text = "+"+moves;
		}else{
			movesContainer.GetComponent<TextMesh>().text = "+"+extraMove;
		}
		movesContainer.GetComponent<TextMesh>().color = new Color32(23,11,1,255);		 
	    Candy.tag = "7";			
	}	
	//-----------------------------------------------------------
	// Rock
	//-----------------------------------------------------------
	public void GenerateRock(GameObject Candy){
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
	    candySprite.spriteId = candySprite.GetSpriteIdByName("Rock");
	    // Component.name is the GameObject's name, so this appends ",Rock" to the piece's own
	    // name.
	    candySprite.name = candySprite.name + ",Rock";
	    Candy.tag = "10";	
	}
	
	
	/// <summary>
	/// The piece's own renderer is hidden, so only the spawned fish child is drawn.
	/// </summary>
	public void GenerateIng(GameObject Candy, BlockManager block=null){		
		Candy.name = Candy.name+",Ing";
		Candy.tag = "16";	
		ingList.Add(Candy);
		Candy.GetComponent<Renderer>().enabled = false;
	// Loader Animation
		GameObject FishLoader = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Fish_Candy");
		// The local position is zeroed again after parenting, because reparenting keeps the world
		// position. The last assignment is what centers the fish on the piece.
		FishLoader.transform.localPosition = Vector3.zero;
		FishLoader.transform.parent = Candy.transform;
		FishLoader.transform.localPosition = Vector3.zero;
		// The check runs before the Add below, so only the fish that arrives when the list is
		// empty starts the animation loop.
		if(FishObjects.Count == 0){
			StartCoroutine("CallFishAnimation");
		}
		FishObjects.Add(FishLoader.GetComponent<FishAnimation>());

		
		
	}

	/// <summary>
	/// Waits 4 to 8 whole seconds, since the int form of Range excludes 9. An empty FishObjects
	/// gives index 0, which fails the bounds check, so the pass just restarts.
	/// </summary>
	public IEnumerator CallFishAnimation()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(4,9));
		int randomNumber = UnityEngine.Random.Range(0,FishObjects.Count);
		if(randomNumber<FishObjects.Count){
			FishAnimation fa = FishObjects[randomNumber];
			// A destroyed fish compares equal to null in Unity, so the null checks guard against
			// pieces removed during the waits.
			if(fa != null){
				fa.FishAnim.SetTrigger("FishAnim1");
				yield return new WaitForSeconds(0.1f);
				if(fa!=null){
			        // soundnumber cycles through 0 to 4 and wraps from 4 to 0. Starting at 0,
			        // successive fish play sounds 1, 2, 3, 4, 0, 1 and so on.
			        if (soundnumber < 4)
			        {
			            soundnumber++;
			        }
			        else
			        {
			            soundnumber = 0;
			        }
			        if(fa.gameObject.activeSelf){
						fa.CallFishLoveSound(soundnumber);
					}
					// Waits for the length of the clip now playing on layer 0, when there is one,
					// before the stop trigger is sent.
					if(fa.FishAnim.GetCurrentAnimatorClipInfo(0).Length>0)
					{
						float timeDelay = fa.FishAnim.GetCurrentAnimatorClipInfo(0)[0].clip.length;
						yield return new WaitForSeconds(timeDelay);
					}
					StopCoroutine("CallFishAnimation");
					if(fa != null)
						fa.FishAnim.SetTrigger("StopFishAnim");
				}
			}
		}
		
		// Each pass ends by starting a new instance by name, which is how the loop repeats.
		// Starting it by string is what lets StopCoroutine with the same name reach it.
		StartCoroutine("CallFishAnimation");
	}

	/// <summary>
	/// Returns on the first piece tagged "12". Empty cells (null _Candy) are skipped, and a board
	/// with no such piece returns false.
	/// </summary>
	public bool checkForGiftOnBoard(){
		foreach (List<BlockManager> BlocksList in _BlockList) {
			foreach (BlockManager block in BlocksList){
				if(block._Candy!=null && block._Candy.tag=="12")
					return true;
			}
		}
		return false;
	}
	//-----------------------------------------------------------
	// Dragon
	//-----------------------------------------------------------
	public void GenerateDragon(GameObject Candy){
		Candy.GetComponent<Renderer>().enabled = false;	
		
		GameObject DiscoBall = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/DiscoBall");
		DiscoBall.transform.localPosition = Vector3.zero;
		DiscoBall.transform.parent = Candy.transform;
		DiscoBall.transform.localPosition = Vector3.zero;
		
		// The name ignores the piece's current color and always uses the first ColorComb entry, so
		// ColorComb needs at least one entry.
		Candy.name = "Candy_" + gameProcess.ColorComb[0] + ",Dragon";
		Candy.tag = "17";
	}
	
	//-----------------------------------------------------------
	// CollectDiscoBalAnim
	//-----------------------------------------------------------
	public void CollectDiscoBallAnim(BlockManager b){
		Transform word = transform.FindChild("GamePlayUI/BottomUI/Dragon");
		
		GameObject DiscoBall = GameController.instance.SpawnPrefabFromResources("Particles/Prefabs/demo particles/dragon icon effects/dragon-ball collection");
		
		DiscoBall.transform.parent = transform;
		// The board position is scaled by aspectDiff, and z is set to -7.5 as for the dart effect.
		DiscoBall.transform.position = new Vector3(b._Block.position.x * aspectDiff, b._Block.position.y * aspectDiff, -7.5f);
		// ball center position
		Vector3 BallCenter = new Vector3 (DiscoBall.transform.position.x, DiscoBall.transform.position.y + 0.5f, DiscoBall.transform.position.z);
		
		Vector3 dragonDisabledBallTransform = word.FindChild("disabledBall").transform.position;
		// The target is the disabledBall marker's world position shifted by the board camera's
		// local x and y.
		Vector3 disblePos = new Vector3(dragonDisabledBallTransform.x + gameProcess.boardCam.transform.localPosition.x, dragonDisabledBallTransform.y + gameProcess.boardCam.transform.localPosition.y, dragonDisabledBallTransform.z );
		
		DiscoBall.AddComponent<SlerpTest2>();
		DiscoBall.GetComponent<SlerpTest2>().startAnimation(BallCenter, disblePos);
	
		// The sound plays only while discoBallSoundDone is false, and this method only ever sets
		// it to true.
		if(!discoBallSoundDone)
		{
			discoBallSoundDone=true;
			if(GameController.instance.isSoundEnabled)
				StartCoroutine(PlayClip(discoBall, 0));
		}
		
		
		// Started by name, with the effect object as its argument, so the bar update runs after
		// the flight effect has been launched.
		StartCoroutine("DragonCollected",DiscoBall);
	}
	
	/// <summary>
	/// Turns a scale into a floored percent remaining: 0.25 gives 75, 1 gives 0 and 0 gives 100.
	/// </summary>
	private int getPercentOfVal(float scaleVal){
		float per = 100.0f - scaleVal * 100.0f;
		return Mathf.FloorToInt(per);
	}
	IEnumerator DragonCollected(GameObject DragonBall){
		// int.Parse throws if the stored field is not a number. A value of 1 makes each ball count
		// 1.5 times, and this method only ever raises extraOnFireFill.
		if(int.Parse(GameDataManager.instance.GetGameDataField("DoubleBalloonsInApp")) == 1){
			extraOnFireFill = 1.5f;			
		}
		// The effect is destroyed and the bar changed only after 1.1 seconds.
		yield return new WaitForSeconds(1.1f);
		Destroy(DragonBall);
		
		// scaleVal falls from 1 toward 0. For example, a fill value of 0.1 with extraOnFireFill
		// 1.5 removes 0.15 per ball, so 7 balls take it from 1 to below 0. In any help stage other
		// than 0 each ball removes a flat 0.25, so 4 balls empty it.
		if(helpDragonStage == 0){
			if(s_episodeScreen.IsSpecialMode ) 
        		scaleVal  = scaleVal - ( Constants.onFireBarFillValue[s_episodeScreen.CurrentSpecialMode]*extraOnFireFill );
    		else
        		scaleVal  = scaleVal - ( Constants.onFireBarFillValue[episodeNo]*extraOnFireFill );
		}else{
		  	scaleVal  = scaleVal - .25f;
		}

		// Values at or below 0 are clamped to 0. The bar is marked full and the dragon's collider
		// is turned off.
		if(scaleVal <=0 ){
			scaleVal = 0;
			onFireBarFull = true;
			Transform Dragon = transform.FindChild("GamePlayUI/BottomUI/Dragon");
			Dragon.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			// The help flow moves from stage 6 to 7 only while the game is neither over nor
			// complete.
			if(helpDragonStage == 6 && !gameOver && !gameComplete){
				helpTouch = false;
				helpDragonStage = 7;
				StartCoroutine(transform.gameObject.GetComponent<HelpDragon>().newLastPopup());
			}
			dragonBar.parent.gameObject.GetComponent<dragonParticles>().OnFireBarFull();
		}
		
		// The particle follows the bar on every collection, not only when the bar becomes full.
		dragonBar.parent.gameObject.GetComponent<dragonParticles>().MoveBarParticle(scaleVal);
		
		transform.FindChild("GamePlayUI/BottomUI/Dragon/ParticleBar").FindChild("bar collect blast").gameObject.SetActive(true);
		
		
	}
	
	/// <summary>
	/// Forces the full state directly and adds 7500 points.
	/// </summary>
	public void barFillCall(bool isFromHelp){
		AddScore(7500,new Vector3(0,0,0));
		scaleVal = 0;
		onFireBarFull = true;
		Transform Dragon = transform.FindChild("GamePlayUI/BottomUI/Dragon");
		Dragon.gameObject.GetComponent<BoxCollider2D>().enabled = false;
		dragonBar.parent.gameObject.GetComponent<dragonParticles>().MoveBarParticle(scaleVal);
		dragonBar.parent.gameObject.GetComponent<dragonParticles>().OnFireBarFull();
		// Only calls not made from the help flow save a bar value of 0. The server receives the
		// string read back from PlayerPrefs, so both copies match.
		if(!isFromHelp){
			PlayerPrefs.SetFloat("dragonBar",0);
		    WebCallBack.instance.Set_StoreData("dragonBar",PlayerPrefs.GetFloat("dragonBar").ToString());
			PlayerPrefs.Save();
		}
	}
	
	//-----------------------------------------------------------
	// SpecialRock
	//-----------------------------------------------------------
	public void GenerateSpecialRock(GameObject Candy){
		Transform frog = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Frog_Spring").transform;
		frog.transform.parent = Candy.transform;
		// The frog sits 0.2 units above the piece's center, and the piece's own renderer is
		// hidden.
		frog.localPosition = new Vector3(0,0.2f,0);
		Candy.name = Candy.name + ",SpecialRock";
		Candy.tag = "11";	
		Candy.GetComponent<Renderer>().enabled = false;
		GameObject direction = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
		direction.name = "dir";
		// Random.Range(1,9) gives a direction from 1 to 8, kept in the hidden "dir" label.
		int dir = UnityEngine.Random.Range(1,9);
	    direction.GetComponent<TextMesh>().text = dir.ToString();
	    direction.transform.parent = Candy.transform;
		direction.transform.localPosition = Vector3.zero;
		direction.SetActive(false);			
		
		// As with fish, only the first frog added to an empty list starts the jump loop.
		if(FrogObjects.Count == 0){
			StartCoroutine("CallFrogAnimation");
		}
		FrogObjects.Add(frog.GetComponent<s_frogAnimation>());
		
	}
	public IEnumerator StartFaceAnimation_Frog(){
		// The flag works as a guard: a second call during the 2.7 s of waiting does nothing.
		if(frogfaceanimationcalled){
			frogfaceanimationcalled = false;
			yield return new WaitForSeconds(1.2f);
			int randomNumber = UnityEngine.Random.Range(0,FrogObjects.Count);
			s_frogAnimation fa = FrogObjects[randomNumber];
			fa.StartFaceAnimation();
			yield return new WaitForSeconds(1.5f);
			frogfaceanimationcalled = true;
		}
		
	}
	/// <summary>
	/// If FrogObjects is empty, the coroutine ends without restarting. GenerateSpecialRock starts
	/// it again when the next frog arrives.
	/// </summary>
	public IEnumerator CallFrogAnimation()
	{
		yield return new WaitForSeconds(0.1f);
		if(FrogObjects.Count > 0){
			int randomNumber = UnityEngine.Random.Range(0,FrogObjects.Count);
			if(randomNumber<FrogObjects.Count){
				s_frogAnimation fa = FrogObjects[randomNumber];
				if(fa != null){
					// A frog that is already jumping is skipped, and a new pass starts after only
					// 0.1 s instead of the usual wait of about 3.1 s.
					if(fa.JumpAnimationRunning){
						StopCoroutine("CallFrogAnimation");
						StartCoroutine("CallFrogAnimation");
						yield break;
					}
					fa.StartJumpContinueAnimation();
					// The spring sound is started with a 0.5 s delay argument, so it follows the
					// jump start.
					StartCoroutine(PlayClip(catSpringSound, 0.5f));
					yield return new WaitForSeconds(0.1f);
					if(fa!=null){
						yield return new WaitForSeconds(3);
						StopCoroutine("CallFrogAnimation");
					}
				}
			}
			StartCoroutine("CallFrogAnimation");
		}
	}

	//-----------------------------------------------------------
	// Bugs
	//-----------------------------------------------------------
	private IEnumerator wakeUp(int id,GameObject g){		
		// After 0.5 s, id 1 wakes the positive animation child and any other id wakes the negative
		// one.
		yield return new WaitForSeconds(0.5f);
		if(id == 1)
			g.transform.FindChild("positive bug animation").GetComponent<Animator>().SetTrigger("ReadytoFly");
		else
			g.transform.FindChild("negative bug animation").GetComponent<Animator>().SetTrigger("ReadytoFly");
	}	
	/// <summary>
	/// Hidden labels hold the state: "type", "moveCounter" and "damage" start at "0", and "counter"
	/// starts at the interval for the type. Types 0 and 2 use the Devil prefab and ",bugN", and
	/// type 1 uses Angle and ",bugP". Any other type skips the prefab and leaves the type and
	/// counter labels at the template text, but the piece is still tagged and registered.
	/// </summary>
	public void GenerateBug(GameObject Candy, int type){
		GameObject types = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
		types.name = "type";
	    types.transform.parent = Candy.transform;
		types.transform.localPosition = Vector3.zero;
		types.SetActive(false);

		GameObject movesC = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
		movesC.name = "moveCounter";
		movesC.GetComponent<TextMesh>().text = "0";
	    movesC.transform.parent = Candy.transform;
		movesC.transform.localPosition = Vector3.zero;
		movesC.SetActive(false);
		
		if(type == 0){
			// Only the first type-0 bug seen at help stage 1 moves the help flow to stage 2 and
			// adds the HelpDevil component.
			if(helpDevilStage == 1){
				helpDevilStage = 2;
				transform.gameObject.AddComponent<HelpDevil>();
			}
			Candy.GetComponent<Renderer>().enabled = false;
			GameObject bug = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Devil", true);
			// After parenting, the bug is placed at local z -2 with unit scale.
			bug.transform.localPosition = new Vector3(0,0,0);
		    bug.transform.parent = Candy.transform;
			bug.transform.localPosition = new Vector3(0,0,-2);
			bug.transform.localScale = Vector3.one;
			
			
			bug.transform.FindChild("negative bug animation").gameObject.SetActive(true);
			
			bug.transform.FindChild("egg").gameObject.SetActive(false);
			bug.transform.FindChild("body/eggshell").gameObject.SetActive(false);
			bug.transform.FindChild("body/UpperPart").gameObject.SetActive(false);
			// The bug is woken up straight away only when its interval is 1.
			if(negBugInterval == 1){
				StartCoroutine(wakeUp(0,bug));
			}
			bug.transform.FindChild("devil egg break").gameObject.SetActive(true);          
	        Candy.name = Candy.name+",bugN";
			types.GetComponent<TextMesh>().text = "0";
		}else if(type == 1){
			Candy.GetComponent<Renderer>().enabled = false;
			GameObject bug = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Angle", true);
			bug.transform.localPosition = new Vector3(0,0,0);
		    bug.transform.parent = Candy.transform;
			bug.transform.localPosition = new Vector3(0,0,-2);
			bug.transform.localScale = Vector3.one;
			

			bug.transform.FindChild("positive bug animation").gameObject.SetActive(true);                
			bug.transform.FindChild("egg").gameObject.SetActive(false);
			bug.transform.FindChild("body/eggshell").gameObject.SetActive(false);
			if(posBugInterval == 1){
				StartCoroutine(wakeUp(1,bug));
			}
			bug.transform.FindChild("angel egg break").gameObject.SetActive(true);
	        Candy.name = Candy.name + ",bugP";
			types.GetComponent<TextMesh>().text = "1";
		}else if(type == 2){
			Candy.GetComponent<Renderer>().enabled = false;
			GameObject bug = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Devil", true);
			bug.transform.localPosition = new Vector3(0,0,0);
		    bug.transform.parent = Candy.transform;
			bug.transform.localPosition = new Vector3(0,0,-2);
			bug.transform.localScale = Vector3.one;			
			bug.transform.FindChild("negative bug animation").gameObject.SetActive(true);
			
			bug.transform.FindChild("egg").gameObject.SetActive(false);
			bug.transform.FindChild("body/eggshell").gameObject.SetActive(false);
			bug.transform.FindChild("body/UpperPart").gameObject.SetActive(false);
			// Type 2 checks spiderInterval but wakes with id 0, which matches the Devil prefab's
			// negative child.
			if(spiderInterval == 1){
				StartCoroutine(wakeUp(0,bug));
			}
		
			bug.transform.FindChild("devil egg break").gameObject.SetActive(true);          
	        Candy.name = Candy.name+",bugN";
			types.GetComponent<TextMesh>().text = "2";
		}
	    // Every bug type shares tag "18".
	    Candy.tag = "18";
		GameObject damage = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
		damage.name = "damage";
		damage.GetComponent<TextMesh>().text = "0";
	    damage.transform.parent = Candy.transform;
		damage.transform.localPosition = Vector3.zero;
		damage.SetActive(false);
		
		GameObject counter = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
		counter.name = "counter";
		if(type == 0){
			counter.GetComponent<TextMesh>().text = negBugInterval.ToString();
		}else if(type == 1){
			counter.GetComponent<TextMesh>().text = posBugInterval.ToString();
		}else if(type == 2){
			counter.GetComponent<TextMesh>().text = spiderInterval.ToString();
		}
	    counter.transform.parent = Candy.transform;
		counter.transform.localPosition = Vector3.zero;
		counter.SetActive(false);		
		bugContainer.Add(Candy);		
	}
	/// <summary>
	/// Lights the feel particle on a random egg, under its Angle child if present and otherwise its
	/// Devil child, then repeats every 8 seconds. With an empty list it ends, and GenerateEgg does
	/// not start it again while IsEggAnimationCalled stays true.
	/// </summary>
	private IEnumerator CallEggAniamation(){
		if(eggContainer.Count>0){
			int randomNumber = UnityEngine.Random.Range(0,eggContainer.Count);
			if(eggContainer[randomNumber].transform.FindChild("Angle")){
					eggContainer[randomNumber].transform.FindChild("Angle").FindChild("feelParticle").gameObject.SetActive(true);
			}else if(eggContainer[randomNumber].transform.FindChild("Devil")){
					eggContainer[randomNumber].transform.FindChild("Devil").FindChild("feelParticle").gameObject.SetActive(true);
			}
			yield return new WaitForSeconds(8);
			StartCoroutine("CallEggAniamation");
		}
	}
	public void GenerateEgg(GameObject Candy, int type){
		GameObject types = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
		types.name = "type";
	    types.transform.parent = Candy.transform;
		types.transform.localPosition = Vector3.zero;
		types.SetActive(false);
		
		// Unlike GenerateBug, any type other than 0 gives an angel egg, with type label "1".
		if(type == 0){
			Candy.GetComponent<Renderer>().enabled = false;
			GameObject bug = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Devil");
			bug.transform.localPosition = new Vector3(0,0,0);
		    bug.transform.parent = Candy.transform;
			bug.transform.localPosition = new Vector3(0,0,0);
	        Candy.name = Candy.name+",eggN";
			types.GetComponent<TextMesh>().text = "0";
		}else{
			Candy.GetComponent<Renderer>().enabled = false;
			GameObject bug = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Angle");
			bug.transform.localPosition = new Vector3(0,0,0);
		    bug.transform.parent = Candy.transform;
			bug.transform.localPosition = new Vector3(0,0,0);
	        Candy.name = Candy.name+",eggP";
			types.GetComponent<TextMesh>().text = "1";
		}	
	    Candy.tag = "19";
		GameObject damage = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
		damage.name = "damage";
		damage.GetComponent<TextMesh>().text = "0";
	    damage.transform.parent = Candy.transform;
		damage.transform.localPosition = Vector3.zero;
		damage.SetActive(false);
		eggContainer.Add(Candy);
		// The flag makes sure only one egg animation loop is started.
		if(!IsEggAnimationCalled){
			IsEggAnimationCalled=true;
			StartCoroutine("CallEggAniamation");
		}

	}	
	
		
	//-----------------------------------------------------------
	// Characters
	//-----------------------------------------------------------
	public void GenerateObjB(GameObject Candy, int candyNo = 0){
		if( candyNo == 0 ){
			candyNo = gameProcess.ColorComb[UnityEngine.Random.Range(0, gameProcess.ColorComb.Count)];
		}
		changeCandyColor(Candy, candyNo);	
		// Lowers the world position by 0.395 on each call, so calling this twice on one piece
		// moves it twice.
		Candy.transform.position = new Vector3(Candy.transform.position.x, Candy.transform.position.y - 0.395f, Candy.transform.position.z);
	    Animator charAnimation = Candy.AddComponent<Animator>();
	    charAnimation.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("blue");
	    tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
	    // The sprite follows the chosen color, so color 3 gives "Candy_3_ObjB". The animator
	    // controller "blue" is used for every color.
	    candySprite.spriteId = candySprite.GetSpriteIdByName("Candy_" + candyNo + "_ObjB");
	    Candy.tag = "21";			
	}	
	
	//-----------------------------------------------------------
	// Teddy
	//-----------------------------------------------------------
	public void GenerateObjA(GameObject Candy){
		// Always picks a random color, because there is no color parameter.
		int candyNo = gameProcess.ColorComb[UnityEngine.Random.Range(0, gameProcess.ColorComb.Count)];
		changeCandyColor(Candy, candyNo);			
		GameObject doneChange = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
		doneChange.name = "doneChange";
	    doneChange.transform.parent = Candy.transform;
		doneChange.transform.localPosition = Vector3.zero;
		doneChange.GetComponent<TextMesh>().text = "0";
		doneChange.SetActive(false);	
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName("teddy");
		// The name uses ColorComb[1], not the color chosen above, so ColorComb needs at least two
		// entries.
		Candy.name = "Candy_" + gameProcess.ColorComb[1] + ",teddy";
		Candy.tag = "22";
		objAList.Add(Candy);
	}
	
	//-----------------------------------------------------------
	// Rocket
	//-----------------------------------------------------------
	public void GenerateObjD(GameObject Candy, int direction = 0){
		GameObject dir = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/TextContainer1"));
		dir.name = "direction";
		dir.transform.parent = Candy.transform;
		dir.GetComponent<TextMesh>().fontSize = 23;
		dir.transform.localPosition = new Vector3(0,0,-0.05f);
		dir.SetActive(false);
		// A direction of 0 takes the front of RocketDirList and removes it, or else a random 1 to
		// 4.
		if(direction == 0){
			if(RocketDirList.Count>0){
				direction = RocketDirList[0];
				RocketDirList.RemoveAt(0);
			}else{
				direction = UnityEngine.Random.Range(1,5);
			}
		}		
		dir.GetComponent<TextMesh>().text = direction.ToString();
		// 1 is 0°, 2 is -90°, 3 is 180° and 4 is 90° about z. Any other explicit value is stored
		// in the label but leaves the rotation unchanged.
		if(direction == 1)
			Candy.transform.localEulerAngles = new Vector3(0,0,0);
		else if(direction == 2)
			Candy.transform.localEulerAngles = new Vector3(0,0,-90);
		else if(direction == 3)
			Candy.transform.localEulerAngles = new Vector3(0,0,180);
		else if(direction == 4)
			Candy.transform.localEulerAngles = new Vector3(0,0,90);
			
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName("rocket");
		// This appends ",objD" to the GameObject's name, since Component.name is the object's
		// name.
		candySprite.name = candySprite.name + ",objD";
		Candy.tag = "23";			
	}	
	
}
