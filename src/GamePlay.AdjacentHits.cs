/*
 * Resolves what happens to special pieces hit next to a match. DestroyAdjecent handles each candy
 * once per pass, tracked through destroyedObject, and awards 25 points. It then dispatches on the
 * candy's numeric tag to a handler for shells, angel/devil bugs, eggs, balloon eaters or boss
 * darts. Each handler keeps its hit counters in child TextMesh texts and then either updates
 * visuals or removes the piece. Removal clears b._Candy, remaps block types 42/43/46 to 44/45/47,
 * recycles the object through RecycleThisCandy and records the column in affectedColumns. The rest
 * are timed coroutines for bug fly-outs, idle animations, gift opening and object recycling.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour {
	/// <summary>
	/// Runs after the 0.2s wait. Only the first call while shellDestroySoundPlayed is false plays
	/// the sound. It uses only b._Block, so it still works after case8 has already cleared
	/// b._Candy.
	/// </summary>
	private IEnumerator destroyShell (BlockManager b) {
		yield return new WaitForSeconds(0.2f);
		if (!shellDestroySoundPlayed) {
			shellDestroySoundPlayed = true;
			StartCoroutine(PlayClip(snowman, 0f));
		}

		var objBreakDestroyNew = ParticleSpawner.ParticlePool.Spawn("shell particles");
		objBreakDestroyNew.parent = b._Block;
		if (objBreakDestroyNew != null)
		{
			objBreakDestroyNew.transform.localPosition = new Vector3(0, 0, -1);
		}
	}


	/// <summary>
	/// The remaining health lives as text in the "health" child, and each hit removes one point.
	/// Above zero, frog icons are hidden from "4" down to health+1; for example, health 3 becomes
	/// 2, and icons "4" and "3" are hidden. At zero the piece is removed from the block.
	/// </summary>
	void case24(BlockManager b, GameObject _Candy)
	{
		TextMesh healthText = _Candy.transform.FindChild("health").GetComponent<TextMesh>();
		Transform healthFrog = _Candy.transform.FindChild("balloonEaterHealth");
		
		int health = int.Parse(healthText.text);
		health--;
		if(health > 0){
			
			healthText.text = health.ToString();
			for(int k = 4; k > health; k--){
				healthFrog.FindChild(k.ToString()).gameObject.SetActive(false); 
			}	
		}else{
			// The name must contain a comma here, because Remove(IndexOf(',')) throws when IndexOf
			// returns -1. Cutting at the comma leaves the base name that RecycleThisCandy later
			// uses to pick the sprite.
			_Candy.name = _Candy.name.Remove(_Candy.name.IndexOf(','));
			b._Candy = null;
			// Removing the piece moves block types 42, 43 and 46 to 44, 45 and 47; every other
			// type is left unchanged. The same remap appears in each removal path.
			if(b._BlockType == 42)
			{
				b._BlockType = 44;
			}else if(b._BlockType == 43)
			{
				b._BlockType = 45;
			}else if(b._BlockType == 46)
			{
				b._BlockType = 47;
			}
			if(_Candy != null) StartCoroutine(RecycleThisCandy(_Candy));
			
			if (!affectedColumns.Contains(b._ColumnID))
				affectedColumns.Add(b._ColumnID);
		}
	}

	/// <summary>
	/// The "damage" text counts hits, so the second hit (d = 2) kills the bug and the first only
	/// animates it. dir selects a 0.5-unit nudge: 1 up, 2 right, 3 down, 4 left, and 0 means no
	/// nudge.
	/// </summary>
	void case18(BlockManager b, GameObject _Candy, int dir = 0)
	{
		int d = int.Parse(b._Candy.transform.FindChild("damage").GetComponent<TextMesh>().text);
		d++;
		b._Candy.transform.FindChild("damage").GetComponent<TextMesh>().text = d.ToString();
		int type = int.Parse(b._Candy.transform.FindChild("type").GetComponent<TextMesh>().text);
		
		//If bug need to be killed
		if(d > 1){
			b._Candy.name = b._Candy.name.Remove(b._Candy.name.IndexOf(','));
			b._Candy = null;
			if(b._BlockType == 42)
			{
				b._BlockType = 44;
			}else if(b._BlockType == 43)
			{
				b._BlockType = 45;
			}else if(b._BlockType == 46)
			{
				b._BlockType = 47;
			}
			
			if(_Candy != null){
				StartCoroutine(RecycleThisCandy(_Candy)); 
				StartCoroutine(bugKill(b, type));
			}
			
			if (!affectedColumns.Contains(b._ColumnID))
				affectedColumns.Add(b._ColumnID);
			
			// The factor doubles the kill score when this object was already hit earlier in the
			// same move. For example, a type-2 bug hit twice in one move scores 5000 * 2 = 10000,
			// while a type-1 bug scores 2000.
			int factor = 1;
			if(affectedEggInThisMove.Contains(_Candy)){
				factor = 2;
			}
			if(type == 1){
				AddScore(1000 * factor, b._Block.position, "-1");
				StartCoroutine(PlayClip(goodBugKilled));
				bugPosCounter ++;
			}else{
				AddScore(5000 * factor, b._Block.position, "-1");
				StartCoroutine(PlayClip(badBugKilled));
				bugNegCounter ++;
			}
			bugContainer.Remove(_Candy);
			
		}
		else{
			// A first hit scores 1000 for either type. It flashes the sleep or awake hit sprite,
			// depending on whether the Zzz child is visible, and switches bulb1 off and bulb2 on.
			Transform currentBug = null;
			if(type == 1){
				AddScore(1000, b._Block.position, "-1");
				currentBug = b._Candy.transform.FindChild("Angle").FindChild("positive bug animation");
				
				if(currentBug.FindChild("positive Zzz").gameObject.activeSelf){
					SpriteRenderer render = currentBug.FindChild("sleepHit").GetComponent<SpriteRenderer>();
					render.color = new Color(1f, 1f, 1f, 1f);
					
					// The flash snaps alpha to 1 at once, then fades it to 0 over 0.3s after a
					// 0.21s delay.
					iTween.FadeTo(currentBug.FindChild("sleepHit").gameObject, iTween.Hash("alpha", 1f, "time", 0f, "easeType", iTween.EaseType.linear));
					iTween.FadeTo(currentBug.FindChild("sleepHit").gameObject, iTween.Hash("delay", 0.21f , "alpha", 0f, "time", 0.3f, "easeType", iTween.EaseType.linear));
					
				}else{
					SpriteRenderer render = currentBug.FindChild("awakHit").GetComponent<SpriteRenderer>();
					render.color = new Color(1f, 1f, 1f, 1f);
					
					iTween.FadeTo(currentBug.FindChild("awakHit").gameObject, iTween.Hash("alpha", 1f, "time", 0f, "easeType", iTween.EaseType.linear));
					iTween.FadeTo(currentBug.FindChild("awakHit").gameObject, iTween.Hash("delay", 0.21f , "alpha", 0f, "time", 0.3f, "easeType", iTween.EaseType.linear));
					
				}
				currentBug.FindChild("bulb1").gameObject.SetActive(false);
				currentBug.FindChild("bulb2").gameObject.SetActive(true);
				StartCoroutine(PlayClip(goodBugHitSound));
				
			}else{
				AddScore(1000, b._Block.position, "-1");
				currentBug = b._Candy.transform.FindChild("Devil").FindChild("negative bug animation");
				if(currentBug.FindChild("negative Zzz").gameObject.activeSelf){
					SpriteRenderer render = currentBug.FindChild("sleepHit").GetComponent<SpriteRenderer>();
					render.color = new Color(1f, 1f, 1f, 1f);
					
					iTween.FadeTo(currentBug.FindChild("sleepHit").gameObject, iTween.Hash("alpha", 1f, "time", 0f, "easeType", iTween.EaseType.linear));
					iTween.FadeTo(currentBug.FindChild("sleepHit").gameObject, iTween.Hash("delay", 0.21f, "alpha", 0f, "time", 0.3f, "easeType", iTween.EaseType.linear));
					
				}else{
					SpriteRenderer render = currentBug.FindChild("awakHit").GetComponent<SpriteRenderer>();
					render.color = new Color(1f, 1f, 1f, 1f);
					
					iTween.FadeTo(currentBug.FindChild("awakHit").gameObject, iTween.Hash("alpha", 1f, "time", 0f, "easeType", iTween.EaseType.linear));
					iTween.FadeTo(currentBug.FindChild("awakHit").gameObject, iTween.Hash("delay", 0.21f , "alpha", 0f, "time", 0.3f, "easeType", iTween.EaseType.linear));
					
				}
				currentBug.FindChild("bulb1").gameObject.SetActive(false);
				currentBug.FindChild("bulb2").gameObject.SetActive(true);
				StartCoroutine(PlayClip(badBugHitSound));
			}
			// The return tween is queued first, with the position read before the nudge, so after
			// 0.21s the bug bounces back to where it started. The 0.2s linear nudge then runs in
			// that gap.
			if(dir == 1) {
				iTween.MoveTo(currentBug.gameObject, iTween.Hash("isLocal", true, "delay", 0.21f, "y", currentBug.localPosition.y, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
				iTween.MoveTo(currentBug.gameObject,iTween.Hash("isLocal", true,"y", currentBug.localPosition.y + 0.5f, "time", 0.2f, "easeType", iTween.EaseType.linear));
			}
			else if(dir == 2) {
				iTween.MoveTo(currentBug.gameObject,iTween.Hash("isLocal", true,"delay", 0.21f, "x", currentBug.localPosition.x, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
				iTween.MoveTo(currentBug.gameObject,iTween.Hash("isLocal", true,"x", currentBug.localPosition.x + 0.5f, "time", 0.2f, "easeType", iTween.EaseType.linear));
			}
			else if(dir == 3) {
				iTween.MoveTo(currentBug.gameObject,iTween.Hash("isLocal", true, "delay", 0.21f, "y", currentBug.localPosition.y, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
				iTween.MoveTo(currentBug.gameObject,iTween.Hash("isLocal", true, "y", currentBug.localPosition.y - 0.5f, "time", 0.2f, "easeType", iTween.EaseType.linear));
			}
			else if(dir == 4) {
				iTween.MoveTo(currentBug.gameObject,iTween.Hash("isLocal", true, "delay", 0.21f, "x", currentBug.localPosition.x, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
				iTween.MoveTo(currentBug.gameObject,iTween.Hash("isLocal", true, "x", currentBug.localPosition.x - 0.5f, "time", 0.2f, "easeType", iTween.EaseType.linear));
			}
			bugsNotToReset.Add(_Candy);
		}
		// Both branches record the object here, so any later hit in this move sees it and doubles
		// the score.
		affectedEggInThisMove.Add(_Candy);
	}

	/// <summary>
	/// Shell removal adds 500 points and bumps ObjectBreakCounter. It calls both candy counters
	/// with false, after DestroyAdjecent has already called UpdateCandyCounter with true.
	/// </summary>
	void case8(BlockManager b, GameObject _Candy)
	{
		ObjectBreakCounter ++;
		AddScore(500, b._Block.position, "-1");
		UpdateCandyCounter(b , false);
		UpdateNewCandyCounter(b , false);
		
		b._Candy.name = b._Candy.name.Remove(b._Candy.name.IndexOf(','));
		b._Candy = null;
		if(b._BlockType == 42)
		{
			b._BlockType = 44;
		}else if(b._BlockType == 43)
		{
			b._BlockType = 45;
		}else if(b._BlockType == 46)
		{
			b._BlockType = 47;
		}
		
		if(_Candy != null) StartCoroutine(RecycleThisCandy(_Candy));
		
		if (!affectedColumns.Contains(b._ColumnID))
			affectedColumns.Add(b._ColumnID);
	}

	/// <summary>
	/// The "hide" text holds the remaining dart count, and each hit lowers it by one. At zero or
	/// below, boss health drops by a share of TotalbossHealth and the dart is cleared. Otherwise
	/// the dart pulses and both counter texts show the new value.
	/// </summary>
	void case25(BlockManager b, GameObject _Candy)
	{
		bossHitInMove = true;
		Transform dart = b._Candy.transform.FindChild("dart");
		int counter = int.Parse(dart.FindChild("hide").GetComponent<TextMesh>().text);
		counter --;
		StartCoroutine(PlayClip(JokerSounds.instance.dartCountDecrease));
		if(counter <= 0){
			// The dart is removed from DartContainer before b._Candy is cleared, because b._Candy
			// is the reference being removed.
			DartContainer.Remove(b._Candy);
			b._Candy = null;
			if(b._BlockType == 42)
			{
				b._BlockType = 44;
			}else if(b._BlockType == 43)
			{
				b._BlockType = 45;
			}else if(b._BlockType == 46)
			{
				b._BlockType = 47;
			}
			string id = dart.FindChild("id").GetComponent<TextMesh>().text;
			int off = 0;
			if(id == "1"){
				// Id "1" removes 4% of total boss health. Other ids remove twice half of 7%, using
				// integer division. With TotalbossHealth 1100, off is 7700/100/2 = 38 and 76 is
				// subtracted, so an odd 7% loses one point. off is also what each flying dart
				// carries.
				off = (TotalbossHealth * 4)/100;
				bossHealthCounter = bossHealthCounter - off;
				AddScore(1500);
			}else{
				off = ((TotalbossHealth * 7) /100)/2;
				bossHealthCounter = bossHealthCounter - (off*2);
				AddScore(3000);
			}
			checkForBossObjComplete();
			StartCoroutine(PlayClip(JokerSounds.instance.plasticBagBreak));
			
			var dartParticle = ParticleSpawner.ParticlePool.Spawn("dart-plastic-middle");
			dartParticle.transform.position = new Vector3 (dart.transform.position.x,dart.transform.position.y,dart.transform.position.z-0.01f);
			
			// Flying darts are created only while the joker exists and has not lost. They are
			// placed in camera space by subtracting the board-camera offset, set to z -7.5 and
			// layer 9. Id "1" sends one dart; other ids send two darts 0.5 to the left and right.
			if(joker != null && !joker.GetComponent<jokerScript>().jokerLose){
				Transform hitLoc = joker.FindChild("hitLocation");
				if(id == "1"){
					GameObject dartO = (GameObject)Instantiate(Resources.Load("Particles/Prefabs/new updates - may-2016/dart-single-go"));
					dartO.SetLayerRecursively(9);
					dartO.transform.position =  new Vector3(dart.position.x - gameProcess.boardCamDiffX,  dart.position.y - gameProcess.boardCamDiffY, -7.5f);
					var particle = ParticleSpawner.ParticlePool.Spawn("StripeGeneration");
					particle.position = dartO.transform.position ;
					StartCoroutine(slerpAnim(dartO, hitLoc, true, off));
				}else{
					GameObject dartO = (GameObject)Instantiate(Resources.Load("Particles/Prefabs/new updates - may-2016/dart-single-go"));
					dartO.SetLayerRecursively(9);
					dartO.transform.position =  new Vector3(dart.position.x - gameProcess.boardCamDiffX - 0.5f, dart.position.y - gameProcess.boardCamDiffY, -7.5f);
					var particle = ParticleSpawner.ParticlePool.Spawn("StripeGeneration");
					particle.position = dartO.transform.position ;
					StartCoroutine(slerpAnim(dartO, hitLoc, true,off));
					
					GameObject dartO1 = (GameObject)Instantiate(Resources.Load("Particles/Prefabs/new updates - may-2016/dart-single-go"));
					dartO1.SetLayerRecursively(9);
					dartO1.transform.position =  new Vector3(dart.position.x - gameProcess.boardCamDiffX + 0.5f, dart.position.y - gameProcess.boardCamDiffY, -7.5f);
					var particle1 = ParticleSpawner.ParticlePool.Spawn("StripeGeneration");
					particle1.position = dartO1.transform.position ;
					StartCoroutine(slerpAnim(dartO1, hitLoc,true, off));
				}
			}
			
			if(_Candy != null) StartCoroutine(RecycleThisCandy(_Candy));
			
			if (!affectedColumns.Contains(b._ColumnID))
				affectedColumns.Add(b._ColumnID);
		}else{
			// The dart gets two overlapping punch-scale pulses 0.2s apart, then is forced back to
			// scale 1 at 0.7s, after the punches have had time to run.
			iTween.PunchScale(dart.gameObject, iTween.Hash("x", 0.7f, "y", 0.7f, "easeType", iTween.EaseType.linear, "time", 0.5f, "isLocal", true));
			iTween.PunchScale(dart.gameObject, iTween.Hash("delay", 0.2f, "x", 0.7f, "y", 0.7f, "easeType", iTween.EaseType.linear, "time", 0.5f, "isLocal", true));
			iTween.ScaleTo(dart.gameObject, iTween.Hash("delay", 0.7f, "x", 1f, "y", 1f, "easeType", iTween.EaseType.linear, "time", 0.1f, "isLocal", true));
			
			dart.FindChild("hide").GetComponent<TextMesh>().text = counter.ToString();
			dart.FindChild("main").GetComponent<TextMesh>().text = counter.ToString();
		}
		
		
	}
	
	
	/// <summary>
	/// Eggs also count hits in "damage". The first hit removes the egg from eggContainer and
	/// reveals the shell and body. The second hit destroys every child of the egg and hands the
	/// same object to GenerateBug; b._Candy is not cleared.
	/// </summary>
	void case19(BlockManager b, GameObject _Candy)
	{
		int d = int.Parse(b._Candy.transform.FindChild("damage").GetComponent<TextMesh>().text);
		d++;
		b._Candy.transform.FindChild("damage").GetComponent<TextMesh>().text = d.ToString();
		int type = int.Parse(b._Candy.transform.FindChild("type").GetComponent<TextMesh>().text);
		if(d > 1){
			b._Candy.name = b._Candy.name.Remove(b._Candy.name.IndexOf(','));
			// Destroy is deferred to the end of the frame, so iterating the transform while
			// destroying its children does not skip any of them.
			foreach (Transform child in b._Candy.transform) {
				Destroy(child.gameObject);
			}
			int factor = 1;
			if(affectedEggInThisMove.Contains(_Candy)){
				factor = 2;
			}
			if(type == 1){
				AddScore(500 * factor, b._Block.position, "-1");
				StartCoroutine(PlayClip(goodEggBreakLaugh));
				StartCoroutine(PlayClip(goodEggFullRemove));
				eggPosCounter ++;
			}else{
				AddScore(500 * factor, b._Block.position, "-1");
				StartCoroutine(PlayClip(badEggBreakLaugh));
				StartCoroutine(PlayClip(badEggFullRemove));
				eggNegCounter ++;
			}
			
			GenerateBug(b._Candy, type);		
		}
		else{
			eggContainer.Remove(b._Candy);
			if(type == 1){
				AddScore(500, b._Block.position, "-1");
				StartCoroutine(PlayClip(goodEggUpPartRemove));
				Transform child = b._Candy.transform.FindChild("Angle");
				child.FindChild("egg").gameObject.SetActive(false);
				child.FindChild("positive-egg shell").gameObject.SetActive(true);
				child.FindChild("body").gameObject.SetActive(true);
				// The Animator is started only if the body has one. CallBugAnimation then keeps
				// retriggering it.
				if(child.FindChild("body").GetComponent<Animator>())
				{
					child.FindChild("body").GetComponent<Animator>().enabled = true;
					child.FindChild("body").GetComponent<Animator>().SetTrigger("repeatAnimation");
					StartCoroutine("CallBugAnimation",child.FindChild("body").GetComponent<Animator>());
				}
			}
			else{
				AddScore(500, b._Block.position, "-1");
				StartCoroutine(PlayClip(badEggUpPartRemove));
				Transform child = b._Candy.transform.FindChild("Devil");
				child.FindChild("egg").gameObject.SetActive(false);
				child.FindChild("negative-egg shell").gameObject.SetActive(true);
				child.FindChild("body").gameObject.SetActive(true);
				if(child.FindChild("body").GetComponent<Animator>())
				{
					child.FindChild("body").GetComponent<Animator>().enabled = true;
					child.FindChild("body").GetComponent<Animator>().SetTrigger("repeatAnimation");
					StartCoroutine("CallBugAnimation",child.FindChild("body").GetComponent<Animator>());
				}
			}
		}
		affectedEggInThisMove.Add(_Candy);
	}

	/// <summary>
	/// The guard makes each candy count once until destroyedObject is cleared, so a cell hit again
	/// in the same pass adds no points. dir is passed only to the bug handler. A non-numeric tag
	/// makes int.Parse throw. Numeric tags other than 8, 18, 19, 24 and 25 get only the 25 points
	/// and the counter update.
	/// </summary>
	private void DestroyAdjecent(BlockManager b, int dir = 0)
	{
		if(b != null && b._Candy != null && !destroyedObject.Contains(b._Candy))
		{
			destroyedObject.Add(b._Candy);
			
			AddScore(25);
			
			GameObject _Candy = b._Candy;
			int currentObjectType = int.Parse(b._Candy.name.Substring(6,1));	
			
			if(b._Candy.tag == "8" )
			{
				// The shell effect is started before case8 runs, because case8 clears b._Candy
				// while destroyShell only needs b.
				StartCoroutine (destroyShell (b));
			}
			
			if(b._Candy != null)
			{
				UpdateCandyCounter(b , true);
				switch(int.Parse(b._Candy.tag))
				{
				case 8://shell
					case8(b, _Candy);
					break;
				case 18://Angel & Demon
					case18(b, _Candy, dir);
					break;
				case 19://egg
					case19(b, _Candy);
					break;	
				case 24://balloon eater
					case24(b, _Candy);
					break;	
				case 25://boss
					case25(b, _Candy);
					break;	
				}
			}
			
		}
	}


	IEnumerator makeDevilFaceNormal(Transform devil)
	{
		yield return new WaitForSeconds(1f);
		devil.FindChild("body/UpperPart_normal").gameObject.SetActive(true);
		devil.FindChild("body/UpperPart_laugh").gameObject.SetActive(false);
	}

	
	IEnumerator makeAngleFaceNormal(Transform angle)
	{
		yield return new WaitForSeconds(1f);
		angle.transform.FindChild("body/smile").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The side is chosen from the column. Columns left of TotalColumnCount/2 get side 1 and
	/// columns right of it get side 2. The middle column gets side 1 when the count is even, and
	/// side 1 or 2 at random when it is odd. With 9 columns, 0–3 are side 1, 5–8 are side 2 and
	/// column 4 is random.
	/// </summary>
	IEnumerator bugKill(BlockManager b, int type){
		yield return new WaitForSeconds(0.15f);
		int side = 0;
		if(b._ColumnID < TotalColumnCount / 2){
			side = 1;
		}else if (b._ColumnID > TotalColumnCount / 2){
			side = 2;
		}else{
			if(TotalColumnCount % 2 == 0){
				side = 1;
			}else{
				side = UnityEngine.Random.Range(1, 3);
			}
		}
		
		GameObject candySmall = null;
		if(type == 1){
			candySmall = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/AngleSmall"));
			candySmall.transform.FindChild("positive-angel-fly").gameObject.SetActive(true);
			candySmall.transform.FindChild("body/wings").GetComponent<Animator>().speed = 5f;
			
		}else{
			candySmall = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/DevilSmall"));
			candySmall.transform.FindChild("negative-demon-fly").gameObject.SetActive(true);
			candySmall.transform.FindChild("body/wings").GetComponent<Animator>().speed = 5f;
		}
		candySmall.transform.parent = this.transform;
		
		// Block coordinates are scaled by aspectDiff and placed at z -7.5, the same depth used for
		// the flying darts.
		candySmall.transform.position = new Vector3(b._Block.position.x * aspectDiff , b._Block.position.y * aspectDiff , -7.5f);
		
		
		Vector3 point = Vector3.zero;
		Vector3 target = Vector3.zero;
		
		// Angels rise 3 units, then fly to (10,10) from side 1 or (-10,10) from side 2 over 4s.
		// Devils grow to 1.3, hop up 0.6, then fall to y -10 after 0.4s. Both call destroyBug on
		// this object with the copy as the parameter when done.
		if(type == 1)
		{
			if(side == 1)
			{
				point = new Vector3(candySmall.transform.position.x, candySmall.transform.position.y + 3, candySmall.transform.position.z);
				target = new Vector3(10,10, candySmall.transform.position.z);
				
			}else{
				point = new Vector3(candySmall.transform.position.x, candySmall.transform.position.y + 3f, candySmall.transform.position.z);
				target = new Vector3(-10,10, candySmall.transform.position.z);
				
			}
			iTween.MoveTo(candySmall, iTween.Hash ("path", new Vector3[]{point , target}, 
			                                       	"time", 4f, "easeType",iTween.EaseType.easeOutSine ,"oncompletetarget" ,gameObject, "oncomplete","destroyBug" ,"oncompleteparams" ,candySmall ));
		}else{
			iTween.ScaleTo(candySmall, iTween.Hash("x",1.3f,"y"  ,1.3f, "time", 0.5f, "easeType", iTween.EaseType.linear));
			iTween.MoveTo(candySmall, iTween.Hash ("y", candySmall.transform.position.y + 0.6f,"time", 0.4f, "easetype",iTween.EaseType.linear));
			iTween.MoveTo(candySmall, iTween.Hash ("delay", 0.4f, "y", -10f,"time", 1.5f, "easetype",iTween.EaseType.easeInCubic , "oncompletetarget" ,gameObject, "oncomplete","destroyBug" ,"oncompleteparams" ,candySmall ));
		}
		
	}
	
	
	
	
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so the wait is 6 to 11 whole seconds. The
	/// loop stops once the Animator is destroyed or disabled. It is started by name, which lets a
	/// string-based StopCoroutine end it.
	/// </summary>
	IEnumerator CallBugAnimation(Animator CurrentAnimator)
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(6,12));
		if(CurrentAnimator!= null && CurrentAnimator.enabled)
		{
			CurrentAnimator.SetTrigger("repeatAnimation");
			StartCoroutine("CallBugAnimation",CurrentAnimator);
		}
	}
	
	void destroyBug(GameObject g){
		Destroy(g);
	}

	/// <summary>
	/// The bar is reset to full scale (1). The value is written to PlayerPrefs, read back for the
	/// web store call and then saved to disk.
	/// </summary>
	public void resetDragonBar(){
		dragonBar.localScale = new Vector3(1f,1f,1f);
		scaleVal = 1f;
		dragonBarValue.text = getPercentOfVal(scaleVal)+"%";
		onFireBarFull = false;
		PlayerPrefs.SetFloat("dragonBar", dragonBar.localScale.x);
		WebCallBack.instance.Set_StoreData("dragonBar", PlayerPrefs.GetFloat("dragonBar").ToString());
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// The gift gets tag "0" so the tag dispatch no longer treats it as special. Its number, the
	/// character at index 6 of the name, selects the "gift" particle and labels the score. The
	/// score is 3000 + 1000 * (getFactorial(count) + count), where count comes from the "hide" text
	/// or is 0 when that text is absent.
	/// </summary>
	public IEnumerator tearSurprisePower(BlockManager b){
		GameObject g = b._Candy;
		
		if(g.transform.FindChild("main") != null){
			GameObject counter3 = g.transform.FindChild("main").transform.gameObject;
			Destroy(counter3);
		}
		
		surprisePowerCandyContainer.Remove(g);
		g.tag = "0";
		surprisePowerCandyCounter ++;
		openedGift();
		BlockManager blk = GetBlockFromCandy(g);
		string no = g.name.Substring(6,1);
		int count = 0;
		if(g.transform.FindChild("hide") != null){
			count = int.Parse(g.transform.FindChild("hide").GetComponent<TextMesh>().text);
		}
		int fact = getFactorial(count);
		int final = fact + count;
		AddScore((3000 + (1000 * final)), blk._Block.position, no);
		
		StartCoroutine(PlayClip(surprisePowerTear));
		
		string name = "gift" ;
		
		Transform SurprisePowerBlast = ParticleSpawner.ParticlePool.Spawn(name+no);
		
		Transform SurprisePowerBlastEgg = null;
		
		iTween.Stop(g);
		Destroy(g.GetComponent<surprisePowerAnim>());
		g.transform.localScale =Vector3.one;
		StartCoroutine(BlackBgAnimForSurprise());
		
		SurprisePowerBlast.position = 
			new Vector3(g.transform.position.x , g.transform.position.y , g.transform.position.z - 1.1f);
		if(SurprisePowerBlastEgg != null)
		{
			SurprisePowerBlastEgg.position = 
				new Vector3(g.transform.position.x , g.transform.position.y , g.transform.position.z - 1f);
		}		
		
		// The power is a weighted pick. random is an integer 0–99, and the first index whose
		// running sum of surprisePowersProb exceeds it wins. For example, weights [20,30,50] with
		// random 35 give sums 20 then 50, so index 1 is chosen.
		int powerIndex = -1;
		if(surprisePowersProb.Count > 0)
		{
			float random = UnityEngine.Random.Range(0,100);
			for(int i = 0 ; i < surprisePowersProb.Count ; i ++)
			{
				float val = 0;
				for(int j = i; j >= 0 ; j--)
				{
					val += surprisePowersProb[j];
				}
				if(random < val)
				{
					powerIndex = i;
					break;
				}
			}
		}
		
		int powerType;
		// If the weights sum to less than the roll, or there are none, the pick falls back to a
		// uniform choice from surprisePowersList. If that list is empty, a type from 1 to 4 is
		// used. powerIndex indexes surprisePowersList, so that list must be at least as long as
		// the weights.
		if(powerIndex != -1){
			powerType = surprisePowersList[powerIndex];
		}else{
			if(surprisePowersList.Count > 0){
				powerType = surprisePowersList[UnityEngine.Random.Range(0 , surprisePowersList.Count)];
			}else{
				powerType = UnityEngine.Random.Range(1 , 5);			
			}
		}
		
		if(g.transform.FindChild("extraMove(Clone)") != null){
			Destroy(g.transform.FindChild("extraMove(Clone)").gameObject);
		}
		GameObject fromGiftTear= new GameObject();
		fromGiftTear.name = "fromGiftTear";
		fromGiftTear.transform.parent = g.transform;
		// enablePowers runs alongside and clears isPowerInUse after 1s. The power effect and the
		// column check are awaited in order, and afterMove is started without waiting.
		StartCoroutine(enablePowers());
		yield return StartCoroutine(AddPowerEffectToCandy(blk, powerType , false, true));
		yield return StartCoroutine(CheckAllAffectedColumns());
		StartCoroutine(afterMove(false, true));
	}
	
	private IEnumerator enablePowers() {
		yield return new WaitForSeconds(1f);
		GameController.instance.isPowerInUse = false;
	}
	
	/// <summary>
	/// Recycling happens in timed steps. First the name is cut at the comma, the tag is cleared and
	/// tweens are stopped. After 0.15s all children are destroyed. After another 0.05s the sprite
	/// is reset to the one named like the object, and the object is deactivated and parked under
	/// the garbage root.
	/// </summary>
	IEnumerator RecycleThisCandy(GameObject _Candy, float delay = 0)
	{
		if(delay != 0)
		{
			yield return new WaitForSeconds(delay);
		}
		if(_Candy.name.Contains(",")){
			_Candy.name = _Candy.name.Remove(_Candy.name.IndexOf(','));
		}
		_Candy.tag = "0";
		iTween.Stop(_Candy);
		
		yield return new WaitForSeconds(0.15f);
		
		if(_Candy.transform.childCount > 0){
			// childCount does not shrink inside the loop because Destroy is deferred, so every
			// index stays valid and every child is removed.
			for(int i = 0; i < _Candy.transform.childCount; i ++){
				Destroy(_Candy.transform.GetChild(i).gameObject);
			}
		}
		
		yield return new WaitForSeconds(0.05f);
		
		tk2dSprite CandySprite = _Candy.GetComponent<tk2dSprite>();
		// This requires a tk2dSprite on the object and a sprite whose name matches the object's
		// base name, left after cutting at the comma.
		CandySprite.spriteId = CandySprite.GetSpriteIdByName(_Candy.name);
		_Candy.SetActive(false);
		_Candy.GetComponent<Renderer>().enabled = true;	
		_Candy.tag = "0";
		_Candy.transform.localScale = Vector3.one;
		
		_GarbageList.Add(_Candy);
		_Candy.transform.parent = gameProcess._GarbaseRoot;
		
		_Candy.transform.position = new Vector3(-3.8f, -5.4f, 0);
		_Candy.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
	}
}
