/*
 * Plays two endless help animations on the circle1 board of HelpAll. Each coroutine fades the
 * FrontBox cover out, sets the HelpText caption through LocaleText and lays out four candies plus
 * overlay sprites. It then shows a Hand prefab swapping two candies so three matching candies line
 * up in the y -0.8 row. After the swap it spawns pooled particle effects, destroys the cleared
 * pieces, fades FrontBox back in, removes the Candy_ children and the hand, and restarts itself by
 * name. Both rely on the shared members circle1, helpDialog and helpRoot and the helpers GetCandy
 * and SetLayerRecursively, and each pass waits 1 + 0.5 + 1.5 + 1 = 4 seconds.
 */
using UnityEngine;
using System.Collections;

public partial class HelpAll : MonoBehaviour {
	
		//for wire candies
	IEnumerator startWireAnimation() {
		
		// FrontBox fades to alpha 0 here and back to 1 before the reset, uncovering the board over
		// 1 s while the pieces are laid out. circle1 must have a child of that name, or FindChild
		// returns null and the next line throws.
		GameObject pass = circle1.transform.FindChild("FrontBox").gameObject;
		
		iTween.FadeTo(pass, iTween.Hash("alpha", 0f, "time", 1f));

		// The caption switches to the helpVideo3 entry on every pass. HelpText must be a child of
		// helpDialog that carries both a TextMesh and a LocaleText.
		Transform t = helpDialog.transform.FindChild("HelpText");
		TextMesh x = t.gameObject.GetComponent<TextMesh>();
		x.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpVideo3", 4.1f);
		
		
		// Positions are local to circle1 on a 0.8 grid. next at x -0.8, next4 at 0 and next3 at
		// 0.8 form the y -0.8 row, and next2 sits below the middle cell at (-0.01, -1.61). The row
		// only holds three Candy_7 once next2 and next4 swap.
		GameObject next = GetCandy("Prefabs/GamePlay/Candy_7");
		next.transform.parent = circle1.transform;
		next.transform.localPosition = new Vector3(-0.8f, -0.8f, -0.02f);
		// Layer 9 is applied to every candy, overlay, hand and effect these coroutines create, so
		// all pieces of the scene share one layer.
		SetLayerRecursively(next, 9);
		GameObject next2 = GetCandy("Prefabs/GamePlay/Candy_7");
		next2.transform.parent = circle1.transform;
		next2.transform.localPosition = new Vector3(-0.01f, -1.61f, -0.02f);
		SetLayerRecursively(next2, 9);
		GameObject next3 = GetCandy("Prefabs/GamePlay/Candy_7");
		next3.transform.parent = circle1.transform;
		next3.transform.localPosition = new Vector3(0.8f, -0.8f, -0.02f);
		SetLayerRecursively(next3, 9);
		
		
		// next4 is the odd candy in the middle of the row and the one the hand pushes down.
		GameObject next4 = GetCandy("Prefabs/GamePlay/Candy_5");
		next4.transform.parent = circle1.transform;
		next4.transform.localPosition = new Vector3(0, -0.8f, -0.02f);
		SetLayerRecursively(next4, 9);
		
		
		// Wire covers reuse the Candy_5 prefab with its sprite swapped for a tinted wire-jelly
		// image. At z -0.03 they are layered 0.01 below the candies' -0.02, over cells
		// (-0.8,-0.8), (-0.8,0), (-0.8,-1.6) and (0.8,-1.6).
		GameObject nut1 = GetCandy("Prefabs/GamePlay/Candy_5");
		tk2dSprite sprite1 = nut1.GetComponent<tk2dSprite>();
        sprite1.spriteId = sprite1.GetSpriteIdByName("wire-jelly-pink");
		nut1.transform.parent = circle1.transform;
		nut1.transform.localPosition = new Vector3(-0.8f, -0.8f, -0.03f);
		SetLayerRecursively(nut1, 9);
		
		GameObject nut2 = GetCandy("Prefabs/GamePlay/Candy_5");
     	tk2dSprite sprite2 = nut2.GetComponent<tk2dSprite>();
        sprite2.spriteId = sprite2.GetSpriteIdByName("wire-jelly-blue");
		nut2.transform.parent = circle1.transform;
		nut2.transform.localPosition = new Vector3(-0.8f, 0, -0.03f);
		SetLayerRecursively(nut2, 9);
		
		GameObject nut3 = GetCandy("Prefabs/GamePlay/Candy_5");
		tk2dSprite sprite3 = nut3.GetComponent<tk2dSprite>();
        sprite3.spriteId = sprite3.GetSpriteIdByName("wire-jelly-green");
		nut3.transform.parent = circle1.transform;
		nut3.transform.localPosition = new Vector3(-0.8f, -1.6f, -0.03f);
		SetLayerRecursively(nut3, 9);
		
		GameObject nut4 = GetCandy("Prefabs/GamePlay/Candy_5");
		tk2dSprite sprite4 = nut4.GetComponent<tk2dSprite>();
        sprite4.spriteId = sprite4.GetSpriteIdByName("wire-jelly-green");
		nut4.transform.parent = circle1.transform;
		nut4.transform.localPosition = new Vector3(0.8f, -1.6f, -0.03f);
		SetLayerRecursively(nut4, 9);



		// Holds the still board for 1 s, the same length as the FrontBox fade, before the hand
		// appears.
		yield return new WaitForSeconds(1f);


		// The hand is parented to helpRoot rather than circle1, so the cleanup loop over circle1
		// never reaches it and it must be destroyed explicitly. It starts 0.25 right of next2 at
		// world z -8.1, tilted 45 degrees.
		GameObject wallnut = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		wallnut.transform.parent = helpRoot.transform;
		wallnut.transform.position = new Vector3(next2.transform.position.x + 0.25f, next2.transform.position.y, -8.1f);	
		wallnut.transform.eulerAngles = new Vector3(0, 0, 45);
		SetLayerRecursively(wallnut, 9);
		
		// All targets are read while the Hash arguments are built, before any tween has moved. The
		// hand and next2 rise to next4's y and next4 drops to next2's original y, so the two
		// candies trade places in 0.5 s.
		iTween.MoveTo(wallnut, iTween.Hash("y", next4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(next2, iTween.Hash("y", next4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(next4, iTween.Hash("y", next2.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));

		// Waiting exactly the tween time means the swap has finished before anything is cleared.
		yield return new WaitForSeconds(0.5f);
		
		sprite1.spriteId = sprite1.GetSpriteIdByName("Candy_3");
		
		// nut1 covers the left cell of the matched row, so it gets a glass break effect and is
		// removed. Every effect is placed 0.1 lower in z than the object it marks.
		Transform wallnutDestroy1 = ParticleSpawner.ParticlePool.Spawn("glass break");
		wallnutDestroy1.transform.position = new Vector3(nut1.transform.position.x, nut1.transform.position.y, nut1.transform.position.z-0.1f);	
		SetLayerRecursively(wallnutDestroy1.gameObject, 9);
		
		Destroy(nut1);
		
		// nut3 and nut4 are not destroyed: their sprites become plain Candy_5 and a glass break
		// plays over them, so they stay as candies until the reset. nut2 keeps its blue wire.
		sprite3.spriteId = sprite3.GetSpriteIdByName("Candy_5");
		
		Transform wallnutDestroy3 = ParticleSpawner.ParticlePool.Spawn("glass break");
		wallnutDestroy3.transform.position = new Vector3(nut3.transform.position.x, nut3.transform.position.y, nut3.transform.position.z-0.1f);	
		SetLayerRecursively(wallnutDestroy3.gameObject, 9);
		
		
		sprite4.spriteId = sprite4.GetSpriteIdByName("Candy_5");
		
		Transform wallnutDestroy4 = ParticleSpawner.ParticlePool.Spawn("glass break");
		wallnutDestroy4.transform.position = new Vector3(nut4.transform.position.x, nut4.transform.position.y, nut4.transform.position.z-0.1f);	
		SetLayerRecursively(wallnutDestroy4.gameObject, 9);
		
		//next candies destroy
		
		
		Transform candy2Destroy = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
		// Morph effects are spawned at next2, next3 and next4 before those three are destroyed.
		// next stays on the board until the reset loop.
		candy2Destroy.transform.position = new Vector3(next2.transform.position.x, next2.transform.position.y, next2.transform.position.z-0.1f);	
		SetLayerRecursively(candy2Destroy.gameObject, 9);
		
		Transform candy3Destroy = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
		candy3Destroy.transform.position = new Vector3(next3.transform.position.x, next3.transform.position.y, next3.transform.position.z-0.1f);	
		SetLayerRecursively(candy3Destroy.gameObject, 9);
		
		Transform candy4Destroy = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		candy4Destroy.transform.position = new Vector3(next4.transform.position.x, next4.transform.position.y, next4.transform.position.z-0.1f);	
		SetLayerRecursively(candy4Destroy.gameObject, 9);
		
		Destroy(next4);
		Destroy(next2);
		Destroy(next3);

		// The 1.5 s wait lets the effects play before the cover fades back in over 1 s.
		yield return new WaitForSeconds(1.5f);
		
		iTween.FadeTo(pass, iTween.Hash("alpha", 1f, "time", 1f));
		
		yield return new WaitForSeconds(1f);

		
		// Only children of circle1 whose name contains Candy_ are removed. Destroying inside the
		// foreach is fine because Unity defers Destroy to the end of the frame, so the child list
		// does not change while the loop runs.
		Destroy(wallnut);
		foreach(Transform child in circle1.transform)
		{
			if(child.name.Contains("Candy_"))
				Destroy(child.gameObject);
		}
		
		// Starting by string name runs the fresh copy at once up to its first yield, so it builds
		// the new board in this same frame after the loop above has finished. The string form also
		// lets a caller end the cycle with StopCoroutine and the same name; otherwise it never
		// stops.
		StartCoroutine("startWireAnimation");
		
	}
	

		//for stick candies
	IEnumerator startStickAnimation() {
		
		// Same cover fade, timing and steps as startWireAnimation, but with the helpVideo5 caption
		// and sticks instead of wire covers.
		GameObject pass = circle1.transform.FindChild("FrontBox").gameObject;
		
		iTween.FadeTo(pass, iTween.Hash("alpha", 0f, "time", 1f));

		Transform t = helpDialog.transform.FindChild("HelpText");
		TextMesh x = t.gameObject.GetComponent<TextMesh>();
		x.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpVideo5", 4.1f);
		
		
		// Candy_4 now fills next, next2 and next3 at the same cells as before, and next4 is again
		// the odd Candy_5 swapped out of the row.
		GameObject next = GetCandy("Prefabs/GamePlay/Candy_4");
		next.transform.parent = circle1.transform;
		next.transform.localPosition = new Vector3(-0.8f, -0.8f, -0.02f);
		SetLayerRecursively(next, 9);
		GameObject next2 = GetCandy("Prefabs/GamePlay/Candy_4");
		next2.transform.parent = circle1.transform;
		next2.transform.localPosition = new Vector3(-0.01f, -1.61f, -0.02f);
		SetLayerRecursively(next2, 9);
		GameObject next3 = GetCandy("Prefabs/GamePlay/Candy_4");
		next3.transform.parent = circle1.transform;
		next3.transform.localPosition = new Vector3(0.8f, -0.8f, -0.02f);
		SetLayerRecursively(next3, 9);
		
		
		GameObject next4 = GetCandy("Prefabs/GamePlay/Candy_5");
		next4.transform.parent = circle1.transform;
		next4.transform.localPosition = new Vector3(0, -0.8f, -0.02f);
		SetLayerRecursively(next4, 9);
		
		
		// Sticks sit at x -0.4 and 0.4, halfway between the candy columns, in each of the three
		// rows. stickBreakable is at z -0.03 and plain stick at -0.015, on opposite sides of the
		// candies' -0.02.
		GameObject nut1 = GetCandy("Prefabs/GamePlay/Candy_5");
		tk2dSprite sprite1 = nut1.GetComponent<tk2dSprite>();
        sprite1.spriteId = sprite1.GetSpriteIdByName("stickBreakable");
		nut1.transform.parent = circle1.transform;
		nut1.transform.localPosition = new Vector3(-0.4f, -0.8f, -0.03f);
		SetLayerRecursively(nut1, 9);
		
		GameObject nut2 = GetCandy("Prefabs/GamePlay/Candy_5");
     	tk2dSprite sprite2 = nut2.GetComponent<tk2dSprite>();
        sprite2.spriteId = sprite2.GetSpriteIdByName("stick");
		nut2.transform.parent = circle1.transform;
		nut2.transform.localPosition = new Vector3(0.4f, -0.8f, -0.015f);
		SetLayerRecursively(nut2, 9);
		
		GameObject nut3 = GetCandy("Prefabs/GamePlay/Candy_5");
		tk2dSprite sprite3 = nut3.GetComponent<tk2dSprite>();
        sprite3.spriteId = sprite3.GetSpriteIdByName("stickBreakable");
		nut3.transform.parent = circle1.transform;
		nut3.transform.localPosition = new Vector3(-0.4f, 0, -0.03f);
		SetLayerRecursively(nut3, 9);
		
		GameObject nut4 = GetCandy("Prefabs/GamePlay/Candy_5");
		tk2dSprite sprite4 = nut4.GetComponent<tk2dSprite>();
        sprite4.spriteId = sprite4.GetSpriteIdByName("stick");
		nut4.transform.parent = circle1.transform;
		nut4.transform.localPosition = new Vector3(0.4f, 0, -0.015f);
		SetLayerRecursively(nut4, 9);
		
		GameObject nut5 = GetCandy("Prefabs/GamePlay/Candy_5");
		tk2dSprite sprite5 = nut5.GetComponent<tk2dSprite>();
        sprite5.spriteId = sprite5.GetSpriteIdByName("stickBreakable");
		nut5.transform.parent = circle1.transform;
		nut5.transform.localPosition = new Vector3(-0.4f, -1.6f, -0.03f);
		SetLayerRecursively(nut5, 9);
		
		GameObject nut6 = GetCandy("Prefabs/GamePlay/Candy_5");
		tk2dSprite sprite6 = nut6.GetComponent<tk2dSprite>();
        sprite6.spriteId = sprite6.GetSpriteIdByName("stick");
		nut6.transform.parent = circle1.transform;
		nut6.transform.localPosition = new Vector3(0.4f, -1.6f, -0.015f);
		SetLayerRecursively(nut6, 9);



		yield return new WaitForSeconds(1f);


		// The hand and the swap repeat the wire version step for step, with the same 0.5 s move.
		GameObject wallnut = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		wallnut.transform.parent = helpRoot.transform;
		wallnut.transform.position = new Vector3(next2.transform.position.x + 0.25f, next2.transform.position.y, -8.1f);	
		wallnut.transform.eulerAngles = new Vector3(0, 0, 45);
		SetLayerRecursively(wallnut, 9);
		
		iTween.MoveTo(wallnut, iTween.Hash("y", next4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(next2, iTween.Hash("y", next4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(next4, iTween.Hash("y", next2.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));

		yield return new WaitForSeconds(0.5f);
		
		sprite1.spriteId = sprite1.GetSpriteIdByName("Candy_3");
		
		// Only nut1, the breakable stick inside the matched row between x -0.8 and 0, bursts with
		// bamboo particles. The plain stick nut2 in that row and the sticks in the other rows
		// stay.
		Transform wallnutDestroy1 = ParticleSpawner.ParticlePool.Spawn("bamboo particles");
		wallnutDestroy1.transform.position = new Vector3(nut1.transform.position.x, nut1.transform.position.y, nut1.transform.position.z-0.1f);	
		SetLayerRecursively(wallnutDestroy1.gameObject, 9);
		
		Destroy(nut1);
		
		// Here the effects and destruction fall on next, next2 and next3, the three Candy_4 now in
		// the row, while next4 stays until the reset.
		Transform candy1Destroy = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_4");
		candy1Destroy.transform.position = new Vector3(next.transform.position.x, next.transform.position.y, next.transform.position.z-0.1f);	
		SetLayerRecursively(candy1Destroy.gameObject, 9);
		
		Transform candy2Destroy = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_4");
		candy2Destroy.transform.position = new Vector3(next2.transform.position.x, next2.transform.position.y, next2.transform.position.z-0.1f);	
		SetLayerRecursively(candy2Destroy.gameObject, 9);
		
		Transform candy3Destroy = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_4");
		candy3Destroy.transform.position = new Vector3(next3.transform.position.x, next3.transform.position.y, next3.transform.position.z-0.1f);	
		SetLayerRecursively(candy3Destroy.gameObject, 9);
		

		Destroy(next);
		Destroy(next2);
		Destroy(next3);

		yield return new WaitForSeconds(1.5f);
		
		iTween.FadeTo(pass, iTween.Hash("alpha", 1f, "time", 1f));

		yield return new WaitForSeconds(1f);


		// Same cleanup as the wire loop: the hand is removed directly, and only children of
		// circle1 with Candy_ in their name go.
		Destroy(wallnut);
		foreach(Transform child in circle1.transform)
		{
			if(child.name.Contains("Candy_"))
				Destroy(child.gameObject);
		}
		
		// Restarts this loop by name. It keeps running until it is stopped by that name or its
		// MonoBehaviour is disabled or destroyed.
		StartCoroutine("startStickAnimation");
		
	}
	
}    
