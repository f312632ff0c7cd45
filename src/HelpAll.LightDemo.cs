/*
 * Plays a looping, timed tutorial animation on circle1. One coroutine fades out the front cover,
 * sets a help caption and builds a small board of candies, "pet" hook pieces and two light bars,
 * then plays glow waves, light blinks and two candy shifts with iTween and pooled particles. Each
 * object it creates is parented to circle1 and put on layer 9. Timing comes only from the
 * WaitForSeconds yields, so the order of the code is the order on screen. At the end it destroys
 * what it built, fades the cover back in and restarts itself by name, so it repeats until stopped
 * from outside.
 */
using UnityEngine;

public partial class HelpAll : MonoBehaviour {

	/// <summary>
	/// One pass waits 8.3 s in total: 0.9 s for the first glow wave, 1.1 s for the second, 0.9 s of
	/// blinks, then shifts, a 1.5 s hold and a 1 s fade.
	/// </summary>
	private System.Collections.IEnumerator startLightAnimation(){

		// FrontBox must be a direct child of circle1, because Find returns null otherwise and
		// reading .gameObject throws. Fading it to alpha 0 over one second reveals the board built
		// below, and the end of the pass fades the same object back to 1.
		GameObject s = circle1.transform.FindChild("FrontBox").gameObject;
		iTween.FadeTo(s, iTween.Hash("alpha",0f,"time",1f));
		
	    Transform txtObj = helpDialog.transform.FindChild("HelpText");
        TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh>();
        // The caption comes from the LocaleText component on the HelpText child; if that child or
        // component is missing, the chain throws before any board piece is built.
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpVideo4",4.1f);
		
		// Both light bars come from the same prefab. The first lies unrotated at local y 1.25 over
		// the column x = -0.8. The second is turned -90 degrees about z and sits at x 2.05 on the
		// row y = -0.8.
		GameObject lighting = GetCandy("Prefabs/GamePlay/Lighting");
		lighting.transform.parent = circle1.transform;
		lighting.transform.localPosition = new Vector3(-1 * 0.8f, 0.8f * 1.5625f, -0.01f - 0.01f); // 1.25
		SetLayerRecursively(lighting, 9);
		
		GameObject lighting2 = GetCandy("Prefabs/GamePlay/Lighting");
		lighting2.transform.parent = circle1.transform;
		lighting2.transform.localEulerAngles = new Vector3(0, 0, -90);
		lighting2.transform.localPosition = new Vector3(2.05f, 0.8f * -1, -0.01f - 0.01f);
		SetLayerRecursively(lighting2, 9);
		
		// Each child of either bar whose name lacks "light4" gets the "light-enable" sprite. Each
		// of those children must carry a tk2dSprite, or GetComponent returns null and the
		// assignment throws.
		foreach(Transform t in lighting.transform) {
			if(!t.name.Contains("light4")) {
				tk2dSprite sp1 = t.GetComponent<tk2dSprite>();
				sp1.spriteId = sp1.GetSpriteIdByName("light-enable");
			}
		}
		foreach(Transform t in lighting2.transform) {
			if(!t.name.Contains("light4")) {
				tk2dSprite sp1 = t.GetComponent<tk2dSprite>();
				sp1.spriteId = sp1.GetSpriteIdByName("light-enable");
			}
		}
		
		// Ten hook pieces mark two lines of the board with a 0.8 cell step. Pet7, pet1, pet2, pet3
		// and pet8 form the column x = -0.8 from y 0.8 down to -2.4. Pet10, pet6, pet5, pet4 and
		// pet9 form the row y = -0.8 from x 1.6 to -1.6. The first three sit at z -0.012 and the
		// rest at -0.011, while candies and bars use -0.02, so each group has its own depth.
		GameObject pet1 = GetCandy("Prefabs/GamePlay/hook");
		tk2dSprite petSprite1 = pet1.GetComponent<tk2dSprite>();
		petSprite1.spriteId = petSprite1.GetSpriteIdByName("pet");
		pet1.transform.parent = circle1.transform;
		pet1.transform.localPosition = new Vector3(-0.8f * 1, 0.8f * 0, -0.01f - 0.002f);
		SetLayerRecursively(pet1, 9);
		
		GameObject pet2 = GetCandy("Prefabs/GamePlay/hook");
		tk2dSprite petSprite2 = pet2.GetComponent<tk2dSprite>();
		petSprite2.spriteId = petSprite2.GetSpriteIdByName("pet");
		pet2.transform.parent = circle1.transform;
		pet2.transform.localPosition = new Vector3(-0.8f * 1, 0.8f * -1, -0.01f - 0.002f);
		SetLayerRecursively(pet2, 9);
		
		GameObject pet3 = GetCandy("Prefabs/GamePlay/hook");
		tk2dSprite petSprite3 = pet3.GetComponent<tk2dSprite>();
		petSprite3.spriteId = petSprite3.GetSpriteIdByName("pet");
		pet3.transform.parent = circle1.transform;
		pet3.transform.localPosition = new Vector3(-0.8f * 1, 0.8f * -2, -0.01f - 0.002f);
		SetLayerRecursively(pet3, 9);
		
		GameObject pet4 = GetCandy("Prefabs/GamePlay/hook");
		tk2dSprite petSprite4 = pet4.GetComponent<tk2dSprite>();
		petSprite4.spriteId = petSprite4.GetSpriteIdByName("pet");
		pet4.transform.parent = circle1.transform;
		pet4.transform.localPosition = new Vector3(-0.8f * 1, 0.8f * -1, -0.01f - 0.001f);
		SetLayerRecursively(pet4, 9);
		
		GameObject pet5 = GetCandy("Prefabs/GamePlay/hook");
		tk2dSprite petSprite5 = pet5.GetComponent<tk2dSprite>();
		petSprite5.spriteId = petSprite5.GetSpriteIdByName("pet");
		pet5.transform.parent = circle1.transform;
		pet5.transform.localPosition = new Vector3(-0.8f * 0, 0.8f * -1, -0.01f - 0.001f);
		SetLayerRecursively(pet5, 9);
		
		GameObject pet6 = GetCandy("Prefabs/GamePlay/hook");
		tk2dSprite petSprite6 = pet6.GetComponent<tk2dSprite>();
		petSprite6.spriteId = petSprite6.GetSpriteIdByName("pet");
		pet6.transform.parent = circle1.transform;
		pet6.transform.localPosition = new Vector3(-0.8f * -1, 0.8f * -1, -0.01f - 0.001f);
		SetLayerRecursively(pet6, 9);
		
		GameObject pet7 = GetCandy("Prefabs/GamePlay/hook");
		tk2dSprite petSprite7 = pet7.GetComponent<tk2dSprite>();
		petSprite7.spriteId = petSprite7.GetSpriteIdByName("pet");
		pet7.transform.parent = circle1.transform;
		pet7.transform.localPosition = new Vector3(-0.8f * 1, 0.8f * 1, -0.01f - 0.001f);
		SetLayerRecursively(pet7, 9);
		
		GameObject pet8 = GetCandy("Prefabs/GamePlay/hook");
		tk2dSprite petSprite8 = pet8.GetComponent<tk2dSprite>();
		petSprite8.spriteId = petSprite8.GetSpriteIdByName("pet");
		pet8.transform.parent = circle1.transform;
		pet8.transform.localPosition = new Vector3(-0.8f * 1, 0.8f * -3, -0.01f - 0.001f);
		SetLayerRecursively(pet8, 9);
		
		GameObject pet9 = GetCandy("Prefabs/GamePlay/hook");
		tk2dSprite petSprite9 = pet9.GetComponent<tk2dSprite>();
		petSprite9.spriteId = petSprite9.GetSpriteIdByName("pet");
		pet9.transform.parent = circle1.transform;
		pet9.transform.localPosition = new Vector3(-0.8f * 2, 0.8f * -1, -0.01f - 0.001f);
		SetLayerRecursively(pet9, 9);
		
		GameObject pet10 = GetCandy("Prefabs/GamePlay/hook");
		tk2dSprite petSprite10 = pet10.GetComponent<tk2dSprite>();
		petSprite10.spriteId = petSprite10.GetSpriteIdByName("pet");
		pet10.transform.parent = circle1.transform;
		pet10.transform.localPosition = new Vector3(-0.8f * -2, 0.8f * -1, -0.01f - 0.001f);
		SetLayerRecursively(pet10, 9);
		
		// Only the pieces on the row are turned -90 degrees about z, the same angle as the second
		// bar; the column pieces keep their prefab rotation.
		pet4.transform.localEulerAngles = new Vector3(0, 0, -90);
		pet5.transform.localEulerAngles = new Vector3(0, 0, -90);
		pet6.transform.localEulerAngles = new Vector3(0, 0, -90);
		pet9.transform.localEulerAngles = new Vector3(0, 0, -90);
		pet10.transform.localEulerAngles = new Vector3(0, 0, -90);
		
		// Candies fill the same two lines. The column x = -0.8 holds Candy9, Candy4, Candy1,
		// Candy5 and Candy10 from y 0.8 down to -2.4. The row y = -0.8 holds Candy0, Candy1,
		// Candy2, Candy3 and Candy8 from x -1.6 to 1.6, so Candy1 sits where the lines cross.
		GameObject Candy0 = GetCandy("Prefabs/GamePlay/Candy_1");
		Candy0.transform.parent = circle1.transform;
		Candy0.transform.localPosition = new Vector3(-0.8f * 2, 0.8f * -1, -0.01f - 0.01f);
		SetLayerRecursively(Candy0, 9);
		
		GameObject Candy1 = GetCandy("Prefabs/GamePlay/Candy_1");
		Candy1.transform.parent = circle1.transform;
		Candy1.transform.localPosition = new Vector3(-0.8f * 1, 0.8f * -1, -0.01f - 0.01f);
		SetLayerRecursively(Candy1, 9);
		
		GameObject Candy2 = GetCandy("Prefabs/GamePlay/Candy_2");
		Candy2.transform.parent = circle1.transform;
		Candy2.transform.localPosition = new Vector3(-0.01f, 0.8f * -1, -0.01f - 0.01f);
		SetLayerRecursively(Candy2, 9);
		
		GameObject Candy3 = GetCandy("Prefabs/GamePlay/Candy_7");
		Candy3.transform.parent = circle1.transform;
		Candy3.transform.localPosition = new Vector3(-0.8f * -1, 0.8f * -1, -0.01f - 0.01f);
		SetLayerRecursively(Candy3, 9);
		
		GameObject Candy8 = GetCandy("Prefabs/GamePlay/Candy_7");
		Candy8.transform.parent = circle1.transform;
		Candy8.transform.localPosition = new Vector3(-0.8f * -2, 0.8f * -1, -0.01f - 0.01f);
		SetLayerRecursively(Candy8, 9);
		
		GameObject Candy4 = GetCandy("Prefabs/GamePlay/Candy_5");
		Candy4.transform.parent = circle1.transform;
		Candy4.transform.localPosition = new Vector3(-0.8f * 1, 0.8f * 0, -0.01f - 0.01f);
		SetLayerRecursively(Candy4, 9);
		
		GameObject Candy5 = GetCandy("Prefabs/GamePlay/Candy_6");
		Candy5.transform.parent = circle1.transform;
		Candy5.transform.localPosition = new Vector3(-0.8f * 1, 0.8f * -2, -0.01f - 0.01f);
		SetLayerRecursively(Candy5, 9);
		
		GameObject Candy9 = GetCandy("Prefabs/GamePlay/Candy_6");
		Candy9.transform.parent = circle1.transform;
		Candy9.transform.localPosition = new Vector3(-0.8f * 1, 0.8f * 1, -0.01f - 0.01f);
		SetLayerRecursively(Candy9, 9);
		
		GameObject Candy10 = GetCandy("Prefabs/GamePlay/Candy_6");
		Candy10.transform.parent = circle1.transform;
		Candy10.transform.localPosition = new Vector3(-0.8f * 1, 0.8f * -3, -0.01f - 0.01f);
		SetLayerRecursively(Candy10, 9);
		
		// Candy6 and Candy7 start inactive and appear at the free end of a line after its shift.
		// Candy7 appears at (-0.8, 0.8) once the column moves down, and Candy6 at (1.6, -0.8) once
		// the row moves left.
		GameObject Candy6 = GetCandy("Prefabs/GamePlay/Candy_3");
		Candy6.transform.parent = circle1.transform;
		Candy6.transform.localPosition = new Vector3(-0.8f * -2, 0.8f * -1, -0.01f - 0.01f);
		SetLayerRecursively(Candy6, 9);
		Candy6.SetActive(false);
		
		GameObject Candy7 = GetCandy("Prefabs/GamePlay/Candy_3");
		Candy7.transform.parent = circle1.transform;
		Candy7.transform.localPosition = new Vector3(-0.8f * 1, 0.8f * 1, -0.01f - 0.01f);
		SetLayerRecursively(Candy7, 9);
		Candy7.SetActive(false);
		
		// The first glow wave runs down the column in the order pet7, pet1, pet2, pet3, pet8. Each
		// piece shows petGlow1, then petGlow2 0.1 s later, then "pet" again, and the next piece
		// starts one step behind, so two pieces glow at a time.
		yield return new WaitForSeconds(0.3f);
		petSprite7.spriteId = petSprite7.GetSpriteIdByName("petGlow1");
		yield return new WaitForSeconds(0.1f);
		petSprite7.spriteId = petSprite7.GetSpriteIdByName("petGlow2");
		petSprite1.spriteId = petSprite1.GetSpriteIdByName("petGlow1");
		yield return new WaitForSeconds(0.1f);
		petSprite7.spriteId = petSprite7.GetSpriteIdByName("pet");
		petSprite1.spriteId = petSprite1.GetSpriteIdByName("petGlow2");
		petSprite2.spriteId = petSprite2.GetSpriteIdByName("petGlow1");
		yield return new WaitForSeconds(0.1f);
		petSprite1.spriteId = petSprite1.GetSpriteIdByName("pet");
		petSprite2.spriteId = petSprite2.GetSpriteIdByName("petGlow2");
		petSprite3.spriteId = petSprite3.GetSpriteIdByName("petGlow1");
		yield return new WaitForSeconds(0.1f);
		petSprite2.spriteId = petSprite2.GetSpriteIdByName("pet");
		petSprite3.spriteId = petSprite3.GetSpriteIdByName("petGlow2");
		petSprite8.spriteId = petSprite3.GetSpriteIdByName("petGlow1");
		yield return new WaitForSeconds(0.1f);
		petSprite3.spriteId = petSprite3.GetSpriteIdByName("pet");
		petSprite8.spriteId = petSprite3.GetSpriteIdByName("petGlow2");
		yield return new WaitForSeconds(0.1f);
		petSprite8.spriteId = petSprite3.GetSpriteIdByName("pet");
		
		// After a 0.5 s pause the second wave runs along the row from x 1.6 to -1.6 (pet10, pet6,
		// pet5, pet4, pet9) with the same three-frame step.
		yield return new WaitForSeconds(0.5f);
		petSprite10.spriteId = petSprite6.GetSpriteIdByName("petGlow1");
		yield return new WaitForSeconds(0.1f);
		petSprite10.spriteId = petSprite6.GetSpriteIdByName("petGlow2");
		petSprite6.spriteId = petSprite6.GetSpriteIdByName("petGlow1");
		yield return new WaitForSeconds(0.1f);
		petSprite10.spriteId = petSprite6.GetSpriteIdByName("pet");
		petSprite6.spriteId = petSprite6.GetSpriteIdByName("petGlow2");
		petSprite5.spriteId = petSprite5.GetSpriteIdByName("petGlow1");
		yield return new WaitForSeconds(0.1f);
		petSprite6.spriteId = petSprite6.GetSpriteIdByName("pet");
		petSprite5.spriteId = petSprite5.GetSpriteIdByName("petGlow2");
		petSprite4.spriteId = petSprite4.GetSpriteIdByName("petGlow1");
		yield return new WaitForSeconds(0.1f);
		petSprite5.spriteId = petSprite5.GetSpriteIdByName("pet");
		petSprite4.spriteId = petSprite4.GetSpriteIdByName("petGlow2");
		petSprite9.spriteId = petSprite4.GetSpriteIdByName("petGlow1");
		yield return new WaitForSeconds(0.1f);
		petSprite4.spriteId = petSprite4.GetSpriteIdByName("pet");
		petSprite9.spriteId = petSprite4.GetSpriteIdByName("petGlow2");
		yield return new WaitForSeconds(0.1f);
		petSprite9.spriteId = petSprite4.GetSpriteIdByName("pet");
		
		yield return new WaitForSeconds(0.5f);
		// The loop runs i from 1 to 4, putting blink overlays on light1 through light4 of the
		// first bar 0.1 s apart. Each overlay copies the light's parent and rotation and sits
		// 0.001 lower in z than the light. Find only searches direct children, so that parent is
		// the bar itself, which lets a later loop find the overlays by their "lightingAnim" name.
		// A missing light child leaves light null and the next line throws.
		for(int i = 1; i < 5; i++) {
			GameObject lightingAnim = (GameObject) (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/lightBlinkAnim"));
			SetLayerRecursively(lightingAnim, 9);
			lightingAnim.name = "lightingAnim" + i;
			Transform light = lighting.transform.FindChild("light" + i);
			lightingAnim.transform.parent = light.parent;
			lightingAnim.transform.localEulerAngles = light.localEulerAngles;
			lightingAnim.transform.localPosition = new Vector3(light.localPosition.x, light.localPosition.y, light.localPosition.z - 0.001f);
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return new WaitForSeconds(0.5f);
		// Pooled particles are placed 0.4 to the left and right of Candy4 and Candy5 in world
		// space, 0.1 lower in z than the candy.
		Transform machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
		machineAir1.position = new Vector3(Candy4.transform.position.x - 0.4f, Candy4.transform.position.y, Candy4.transform.position.z - 0.1f);
		SetLayerRecursively(machineAir1.gameObject, 9);
		machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
		machineAir1.position = new Vector3(Candy4.transform.position.x + 0.4f, Candy4.transform.position.y, Candy4.transform.position.z - 0.1f);
		SetLayerRecursively(machineAir1.gameObject, 9);

		machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
		machineAir1.position = new Vector3(Candy5.transform.position.x - 0.4f, Candy5.transform.position.y, Candy5.transform.position.z - 0.1f);
		SetLayerRecursively(machineAir1.gameObject, 9);
		
		machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
		machineAir1.position = new Vector3(Candy5.transform.position.x + 0.4f, Candy5.transform.position.y, Candy5.transform.position.z - 0.1f);
		SetLayerRecursively(machineAir1.gameObject, 9);
		
		// The column shifts one cell down: Candy5, Candy4, Candy1 and Candy9 move 0.8 in local y
		// over 0.5 s. Candy5 goes from -1.6 to -2.4, the cell of Candy10, so Candy10 is hidden
		// instead of moved. Each target is computed from the candy's local y when its call runs.
		iTween.MoveTo(Candy5, iTween.Hash("islocal", true, "y", Candy5.transform.localPosition.y - 0.8f, "time",0.5f,"easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(Candy4, iTween.Hash("islocal", true, "y", Candy4.transform.localPosition.y - 0.8f, "time",0.5f,"easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(Candy1, iTween.Hash("islocal", true, "y", Candy1.transform.localPosition.y - 0.8f, "time",0.5f,"easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(Candy9, iTween.Hash("islocal", true, "y", Candy9.transform.localPosition.y - 0.8f, "time",0.5f,"easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		Candy10.SetActive(false);
		
		// The wait equals the tween time, so Candy9 has left (-0.8, 0.8) before Candy7 is shown
		// there. The first bar's overlays are then destroyed.
		yield return new WaitForSeconds(0.5f);

		Candy7.SetActive(true);
		foreach(Transform t in lighting.transform) {
			if(t.name.Contains("lightingAnim")) {
				Destroy(t.gameObject);
			}
		}
		
		yield return new WaitForSeconds(0.5f);
		// This repeats the overlay loop on the second bar, before the row shift.
		for(int i = 1; i < 5; i++) {
			GameObject lightingAnim = (GameObject) (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/lightBlinkAnim"));
			SetLayerRecursively(lightingAnim, 9);
			lightingAnim.name = "lightingAnim" + i;
			Transform light = lighting2.transform.FindChild("light" + i);
			lightingAnim.transform.parent = light.parent;
			lightingAnim.transform.localEulerAngles = light.localEulerAngles;
			lightingAnim.transform.localPosition = new Vector3(light.localPosition.x, light.localPosition.y, light.localPosition.z - 0.001f);
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return new WaitForSeconds(0.5f);
		// For the row shift, the particles go 0.4 below and above Candy2 and Candy3 rather than
		// beside them.
		machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
		machineAir1.position = new Vector3(Candy2.transform.position.x, Candy2.transform.position.y - 0.4f, Candy2.transform.position.z - 0.1f);
		SetLayerRecursively(machineAir1.gameObject, 9);
		
		machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
		machineAir1.position = new Vector3(Candy2.transform.position.x, Candy2.transform.position.y + 0.4f, Candy2.transform.position.z - 0.1f);
		SetLayerRecursively(machineAir1.gameObject, 9);
		
		machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
		machineAir1.position = new Vector3(Candy3.transform.position.x, Candy3.transform.position.y - 0.4f, Candy3.transform.position.z - 0.1f);
		SetLayerRecursively(machineAir1.gameObject, 9);
		
		machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
		machineAir1.position = new Vector3(Candy3.transform.position.x, Candy3.transform.position.y + 0.4f, Candy3.transform.position.z - 0.1f);
		SetLayerRecursively(machineAir1.gameObject, 9);
		
		// After the column shift the row y = -0.8 holds Candy0, Candy4, Candy2, Candy3 and Candy8,
		// because Candy4 came down from y 0 and Candy1 went on to -1.6. Moving the last four 0.8
		// to the left puts Candy4 on x -1.6, so Candy0 is hidden there. Candy6 then appears at
		// 1.6, where Candy8 began.
		iTween.MoveTo(Candy4, iTween.Hash("islocal", true, "x", Candy4.transform.localPosition.x - 0.8f, "time",0.5f,"easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(Candy8, iTween.Hash("islocal", true, "x", Candy8.transform.localPosition.x - 0.8f, "time",0.5f,"easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(Candy2, iTween.Hash("islocal", true, "x", Candy2.transform.localPosition.x - 0.8f, "time",0.5f,"easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(Candy3, iTween.Hash("islocal", true, "x", Candy3.transform.localPosition.x - 0.8f, "time",0.5f,"easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		Candy0.SetActive(false);
		
		yield return new WaitForSeconds(0.5f);

		Candy6.SetActive(true);
		foreach(Transform t in lighting2.transform) {
			if(t.name.Contains("lightingAnim")) {
				Destroy(t.gameObject);
			}
		}

		// The finished board is held for 1.5 s, then FrontBox fades back to alpha 1, and the 1 s
		// wait lets that fade finish before clearing.
		yield return new WaitForSeconds(1.5f);
		iTween.FadeTo(s, iTween.Hash("alpha",1f,"time",1f));
		
		yield return new WaitForSeconds(1f);
		// Cleanup finds pieces by name, so it relies on GetCandy giving names that contain
		// "Candy_" or "hook". The bars and their remaining overlays go with Destroy(lighting) and
		// Destroy(lighting2). Destroy takes effect at the end of the frame, so these loops do not
		// change the child list while iterating. The old objects also still exist while the
		// restarted pass builds its new board in this same frame.
		foreach(Transform t in circle1.transform) {
			if(t.name.Contains("Candy_")) {
				Destroy(t.gameObject);
			}
		}
		foreach(Transform t in circle1.transform) {
			if(t.name.Contains("hook")) {
				Destroy(t.gameObject);
			}
		}
		Destroy(lighting);
		Destroy(lighting2);
		// Restarting by string name runs the new pass at once, inside this call, up to its first
		// yield.
		StartCoroutine("startLightAnimation");
	}
}
