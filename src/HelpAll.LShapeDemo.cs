/*
 * Plays one pass of a looping help tutorial inside circle1. It builds a 5 by 5 board of candy
 * sprites, dims every piece not involved, and tweens a hand that swaps two pieces so five Candy_5
 * candies form an L. Effects then spawn on the L, four of its pieces are destroyed, and the moved
 * piece switches to the Candy_5_Wrapper sprite. After the caption changes, the hand taps that
 * piece, an effect plays on all 25 cells, and every candy is destroyed before the coroutine starts
 * itself again. The WaitForSeconds yields in one pass add up to 5.4 seconds (1 + 0.5 + 1.5 + 1 +
 * 0.2 + 0.2 + 1).
 */
using UnityEngine;
using System.Collections;

public partial class HelpAll : MonoBehaviour {

	/// <summary>
	/// Must be started with StartCoroutine because it is an iterator. It restarts itself by name at
	/// the end, so one start keeps it looping, and StopCoroutine with the same string can end that
	/// loop.
	/// </summary>
	IEnumerator startLAnimation() {

		// FrontBox fades out over 1 second here and fades back in near the end of the pass, so
		// each pass starts with it opaque.
		GameObject front = circle1.transform.FindChild ("FrontBox").gameObject;
		iTween.FadeTo(front, iTween.Hash("alpha", 0f, "time", 1f));
		// The L overlay is switched on and reaches full alpha in 0.1 seconds, so it is visible
		// while the L forms. It is faded out after the burst and deactivated once the caption
		// changes.
		GameObject obj_L = circle1.transform.FindChild ("L").gameObject;
		obj_L.SetActive (true);
		iTween.FadeTo (obj_L, iTween.Hash ("alpha", 1f, "time", 0.1f));

		// The same LocaleText gets the first caption now and the second one after the wrapper
		// sprite appears.
		Transform txtObj = helpDialog.transform.FindChild ("HelpText");
		TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh> ();
		helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("txt_videoHelpLT1", 4.1f);
		// The board has columns at x = -1.6, -0.8, 0, 0.8, 1.6 and rows at y = 0.8, 0, -0.8, -1.6,
		// -2.4, a step of 0.8 in circle1's local space. Candy1 at (1.6, -0.8) and Candy3 at (0.8,
		// -0.8) form the arm of the L, and Candy4 and Candy6 above column 0 form its stem.
		GameObject Candy1 = GetCandy ("Prefabs/GamePlay/Candy_5");
		// Parenting to circle1 before setting localPosition makes the position relative to
		// circle1, and it is what lets the later name-based loops over circle1's children find
		// this candy.
		Candy1.transform.parent = circle1.transform;
		Candy1.transform.localPosition = new Vector3 (1.6f, -0.8f, -0.02f);			
		// Every object built in this coroutine is given layer 9 the same way, including the hand
		// and the spawned effects.
		SetLayerRecursively (Candy1, 9);

		GameObject Candy2 = GetCandy ("Prefabs/GamePlay/Candy_5");
		Candy2.transform.parent = circle1.transform;
		// Candy2 is the piece the hand drags. Its z of -0.021 differs from the -0.02 used for
		// every other candy, so it and Candy5 are not at the same depth while they cross.
		Candy2.transform.localPosition = new Vector3 (0f, -1.6f, -0.021f);			
		SetLayerRecursively (Candy2, 9);

		GameObject Candy3 = GetCandy ("Prefabs/GamePlay/Candy_5");
		Candy3.transform.parent = circle1.transform;
		Candy3.transform.localPosition = new Vector3 (0.8f, -0.8f, -0.02f);			
		SetLayerRecursively (Candy3, 9);

		GameObject Candy4 = GetCandy ("Prefabs/GamePlay/Candy_5");
		Candy4.transform.parent = circle1.transform;
		Candy4.transform.localPosition = new Vector3 (0f, 0f, -0.02f);			
		SetLayerRecursively (Candy4, 9);

		// Candy5 is the only Candy_7 and sits at (0, -0.8), the corner cell of the L. Swapping it
		// down with Candy2 puts a third Candy_5 under Candy4 and Candy6 and beside Candy3 and
		// Candy1.
		GameObject Candy5 = GetCandy ("Prefabs/GamePlay/Candy_7");
		Candy5.transform.parent = circle1.transform;
		Candy5.transform.localPosition = new Vector3 (0f, -0.8f, -0.02f);			
		SetLayerRecursively (Candy5, 9);

		GameObject Candy6 = GetCandy ("Prefabs/GamePlay/Candy_5");
		Candy6.transform.parent = circle1.transform;
		Candy6.transform.localPosition = new Vector3 (0f, 0.8f, -0.02f);			
		SetLayerRecursively (Candy6, 9);

		// The remaining candies fill the other cells, and their variable numbers do not follow
		// grid order. Candy13, Candy18, Candy26 and Candy27 are created only later, as refills.
		GameObject Candy28 = GetCandy ("Prefabs/GamePlay/Candy_1");
		Candy28.transform.parent = circle1.transform;
		Candy28.transform.localPosition = new Vector3 (0f, -2.4f, -0.02f);			
		SetLayerRecursively (Candy28, 9);

		GameObject Candy29 = GetCandy ("Prefabs/GamePlay/Candy_1");
		Candy29.transform.parent = circle1.transform;
		Candy29.transform.localPosition = new Vector3 (-0.8f, 0.8f, -0.02f);			
		SetLayerRecursively (Candy29, 9);

		GameObject Candy7 = GetCandy ("Prefabs/GamePlay/Candy_2");
		Candy7.transform.parent = circle1.transform;
		Candy7.transform.localPosition = new Vector3 (-0.8f, 0f, -0.02f);			
		SetLayerRecursively (Candy7, 9);

		GameObject Candy8 = GetCandy ("Prefabs/GamePlay/Candy_3");
		Candy8.transform.parent = circle1.transform;
		Candy8.transform.localPosition = new Vector3 (-0.8f, -0.8f, -0.02f);			
		SetLayerRecursively (Candy8, 9);

		GameObject Candy9 = GetCandy ("Prefabs/GamePlay/Candy_4");
		Candy9.transform.parent = circle1.transform;
		Candy9.transform.localPosition = new Vector3 (-0.8f, -1.6f, -0.02f);			
		SetLayerRecursively (Candy9, 9);

		GameObject Candy10 = GetCandy ("Prefabs/GamePlay/Candy_5");
		Candy10.transform.parent = circle1.transform;
		Candy10.transform.localPosition = new Vector3 (-0.8f, -2.4f, -0.02f);			
		SetLayerRecursively (Candy10, 9);

		GameObject Candy11 = GetCandy ("Prefabs/GamePlay/Candy_1");
		Candy11.transform.parent = circle1.transform;
		Candy11.transform.localPosition = new Vector3 (0.8f, 0.8f, -0.02f);			
		SetLayerRecursively (Candy11, 9);

		GameObject Candy12 = GetCandy ("Prefabs/GamePlay/Candy_2");
		Candy12.transform.parent = circle1.transform;
		Candy12.transform.localPosition = new Vector3 (0.8f, 0f, -0.02f);			
		SetLayerRecursively (Candy12, 9);				

		GameObject Candy14 = GetCandy ("Prefabs/GamePlay/Candy_4");
		Candy14.transform.parent = circle1.transform;
		Candy14.transform.localPosition = new Vector3 (0.8f, -1.6f, -0.02f);			
		SetLayerRecursively (Candy14, 9);			

		GameObject Candy15 = GetCandy ("Prefabs/GamePlay/Candy_5");
		Candy15.transform.parent = circle1.transform;
		Candy15.transform.localPosition = new Vector3 (0.8f, -2.4f, -0.02f);			
		SetLayerRecursively (Candy15, 9);			

		GameObject Candy16 = GetCandy ("Prefabs/GamePlay/Candy_1");
		Candy16.transform.parent = circle1.transform;
		Candy16.transform.localPosition = new Vector3 (1.6f, 0.8f, -0.02f);			
		SetLayerRecursively (Candy16, 9);			

		GameObject Candy17 = GetCandy ("Prefabs/GamePlay/Candy_2");
		Candy17.transform.parent = circle1.transform;
		Candy17.transform.localPosition = new Vector3 (1.6f, 0f, -0.02f);			
		SetLayerRecursively (Candy17, 9);			

		GameObject Candy19 = GetCandy ("Prefabs/GamePlay/Candy_4");
		Candy19.transform.parent = circle1.transform;
		Candy19.transform.localPosition = new Vector3 (1.6f, -1.6f, -0.02f);			
		SetLayerRecursively (Candy19, 9);			

		GameObject Candy20 = GetCandy ("Prefabs/GamePlay/Candy_5");
		Candy20.transform.parent = circle1.transform;
		Candy20.transform.localPosition = new Vector3 (1.6f, -2.4f, -0.02f);			
		SetLayerRecursively (Candy20, 9);			

		GameObject Candy21 = GetCandy ("Prefabs/GamePlay/Candy_5");
		Candy21.transform.parent = circle1.transform;
		Candy21.transform.localPosition = new Vector3 (-1.6f, -2.4f, -0.02f);			
		SetLayerRecursively (Candy21, 9);			

		GameObject Candy22 = GetCandy ("Prefabs/GamePlay/Candy_1");
		Candy22.transform.parent = circle1.transform;
		Candy22.transform.localPosition = new Vector3 (-1.6f, 0.8f, -0.02f);			
		SetLayerRecursively (Candy22, 9);			

		GameObject Candy23 = GetCandy ("Prefabs/GamePlay/Candy_2");
		Candy23.transform.parent = circle1.transform;
		Candy23.transform.localPosition = new Vector3 (-1.6f, 0f, -0.02f);			
		SetLayerRecursively (Candy23, 9);			

		GameObject Candy24 = GetCandy ("Prefabs/GamePlay/Candy_3");
		Candy24.transform.parent = circle1.transform;
		Candy24.transform.localPosition = new Vector3 (-1.6f, -0.8f, -0.02f);			
		SetLayerRecursively (Candy24, 9);			

		GameObject Candy25 = GetCandy ("Prefabs/GamePlay/Candy_4");
		Candy25.transform.parent = circle1.transform;
		Candy25.transform.localPosition = new Vector3 (-1.6f, -1.6f, -0.02f);			
		SetLayerRecursively (Candy25, 9);			

		// c, built from 130 on all four channels, is the dimming colour. c2, built from 255,
		// restores full colour later. Both values pass through fValue.
		Color c = new Color (fValue(130f), fValue(130f), fValue(130f), fValue(130f));
		Color c2 = new Color (fValue(255f), fValue(255f), fValue(255f), fValue(255f));
		// Candies are recognised only by a child name containing "Candy_", so this relies on each
		// created candy's name carrying its prefab name. FrontBox and L are skipped.
		foreach (Transform t in circle1.transform) {
			if (t.name.Contains ("Candy_")) {
				// Dims every candy except Candy_5 and Candy_7 pieces, which leaves the five L
				// pieces and Candy5 bright.
				if (!t.name.Contains ("Candy_5") && !t.name.Contains ("Candy_7")) {
					t.GetComponent<tk2dSprite> ().color = c;
				}
				// The Candy_5 pieces in the bottom row at y = -2.4 (Candy10, Candy15, Candy20,
				// Candy21) take no part in the move, so the y < -2 test dims them as well. Candy2
				// at y = -1.6 fails that test and stays bright.
				if (t.localPosition.y < -2 && t.name.Contains("Candy_5")) {
					t.GetComponent<tk2dSprite> ().color = c;
				}
			}
		}
		// Shows the dimmed board for one second before the hand appears.
		yield return new WaitForSeconds(1f);
		// The hand is parented to helpRoot, not circle1, so the name loops and the final candy
		// cleanup never reach it. It is destroyed separately.
		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;		
		// Placed in world space 0.25 to the right of Candy2 at z -8.1 and tilted 45 degrees.
		hand.transform.position = new Vector3(Candy2.transform.position.x + 0.25f, Candy2.transform.position.y, -8.1f);
		hand.transform.eulerAngles = new Vector3 (0f, 0f, 45f);

		SetLayerRecursively(hand, 9);
		// The three tweens are created with no yield between them, so Candy5's target reads
		// Candy2's y before either piece has moved. In local terms, Candy2 rises from -1.6 to
		// -0.8, Candy5 drops from -0.8 to -1.6, and the hand follows Candy2 up.
		iTween.MoveTo (hand, iTween.Hash ("y", Candy5.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo (Candy2, iTween.Hash ("y", Candy5.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo (Candy5, iTween.Hash ("y", Candy2.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));

		// Matches the 0.5-second tween time, so the swap has finished before the candy positions
		// are read for the effects.
		yield return new WaitForSeconds (0.5f);

		// Spawns one effect per L piece, each at its candy's position with z lowered by 0.1.
		// Candy2 now sits at the corner cell (0, -0.8).
		Transform wallnutDestroy1 = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_5");
		wallnutDestroy1.transform.position = new Vector3 (Candy1.transform.position.x, Candy1.transform.position.y, Candy1.transform.position.z - 0.1f);
		SetLayerRecursively (wallnutDestroy1.gameObject, 9);

		Transform wallnutDestroy2 = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_5");
		wallnutDestroy2.transform.position = new Vector3 (Candy2.transform.position.x, Candy2.transform.position.y, Candy2.transform.position.z - 0.1f);
		SetLayerRecursively (wallnutDestroy2.gameObject, 9);

		Transform wallnutDestroy3 = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_5");
		wallnutDestroy3.transform.position = new Vector3 (Candy3.transform.position.x, Candy3.transform.position.y, Candy3.transform.position.z - 0.1f);
		SetLayerRecursively (wallnutDestroy3.gameObject, 9);

		Transform wallnutDestroy4 = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_5");
		wallnutDestroy4.transform.position = new Vector3 (Candy4.transform.position.x, Candy4.transform.position.y, Candy4.transform.position.z - 0.1f);
		SetLayerRecursively (wallnutDestroy4.gameObject, 9);

		Transform wallnutDestroy6 = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_5");
		wallnutDestroy6.transform.position = new Vector3 (Candy6.transform.position.x, Candy6.transform.position.y, Candy6.transform.position.z - 0.1f);
		SetLayerRecursively (wallnutDestroy6.gameObject, 9);

		// Candy2 is kept as the wrapped piece. The other four L pieces are removed, leaving holes
		// at (1.6, -0.8), (0.8, -0.8), (0, 0) and (0, 0.8).
		Destroy (Candy1);
		Destroy (Candy3);
		Destroy (Candy4);
		Destroy (Candy6);

		// Candy4 has just been passed to Destroy, but Unity defers destruction to the end of the
		// frame. Its sprite component can therefore still look up the wrapper's sprite id here,
		// and placing this step after a yield would break that lookup.
		Candy2.GetComponent<tk2dSprite> ().spriteId = Candy4.GetComponent<tk2dSprite> ().GetSpriteIdByName ("Candy_5_Wrapper");

		// The overlay fades over 1 second, and the 1.5-second wait covers that fade before the
		// overlay is deactivated.
		iTween.FadeTo (obj_L, iTween.Hash ("alpha", 0f, "time", 1f));
		yield return new WaitForSeconds(1.5f);

		// The second caption stays up while the board is refilled and the wrapped piece is
		// triggered.
		helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("txt_videoHelpLT2", 4.1f);
		obj_L.SetActive (false);
		// Refills the four holes with pieces that are not Candy_5. Candy13 and Candy18 take the
		// arm cells, and Candy27 and Candy26 take the stem cells at (0, 0) and (0, 0.8).
		GameObject Candy13 = GetCandy ("Prefabs/GamePlay/Candy_3");
		Candy13.transform.parent = circle1.transform;
		Candy13.transform.localPosition = new Vector3 (0.8f, -0.8f, -0.02f);			
		SetLayerRecursively (Candy13, 9);				

		GameObject Candy18 = GetCandy ("Prefabs/GamePlay/Candy_3");
		Candy18.transform.parent = circle1.transform;
		Candy18.transform.localPosition = new Vector3 (1.6f, -0.8f, -0.02f);			
		SetLayerRecursively (Candy18, 9);			

		GameObject Candy27 = GetCandy ("Prefabs/GamePlay/Candy_1");
		Candy27.transform.parent = circle1.transform;
		Candy27.transform.localPosition = new Vector3 (0f, 0f, -0.02f);			
		SetLayerRecursively (Candy27, 9);					

		GameObject Candy26 = GetCandy ("Prefabs/GamePlay/Candy_2");
		Candy26.transform.parent = circle1.transform;
		Candy26.transform.localPosition = new Vector3 (0f, 0.8f, -0.02f);			
		SetLayerRecursively (Candy26, 9);					

		// Frames have passed since Candy1, Candy3, Candy4 and Candy6 were destroyed, so this loop
		// covers only the 21 remaining candies and the four refills.
		foreach (Transform t in circle1.transform) {
			if (t.name.Contains ("Candy_")) {
				t.GetComponent<tk2dSprite> ().color = c;
			}
		}			
		//Candy2

		Candy2.transform.GetComponent<tk2dSprite> ().color = new Color (fValue(255f), fValue(255f), fValue(255f));
		// These colour steps all run in one frame with no yield, so the board is displayed with
		// every candy, Candy2 included, at full c2 colour.
		foreach (Transform t in circle1.transform) {
			if (t.name.Contains ("Candy_")) {
				t.GetComponent<tk2dSprite> ().color = c2;
			}
		}
		yield return new WaitForSeconds(1f);
		// The sprite animator is added to a hand created in this pass, so each hand gets exactly
		// one.
		tk2dSpriteAnimator handAnimator = hand.AddComponent<tk2dSpriteAnimator> ();

		handAnimator.Library = Resources.Load ("SpriteAnimations/HandAnim", typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;
		// Plays the Hand-single clip from the HandAnim library loaded from Resources. The
		// 0.2-second wait lets the tap start before the blast appears.
		handAnimator.Play("Hand-single");
		yield return new WaitForSeconds(0.2f);

		// Blast5 plays on the wrapped piece at (0, -0.8).
		Transform redVerticalStripe = ParticleSpawner.ParticlePool.Spawn("Blast5");
		redVerticalStripe.transform.position = new Vector3(Candy2.transform.position.x, Candy2.transform.position.y, Candy2.transform.position.z - 0.1f);
		SetLayerRecursively(redVerticalStripe.gameObject, 9);

		// Each cell gets the morph-final effect whose suffix matches that cell's candy prefab:
		// Candy26 is Candy_2, Candy27 is Candy_1, Candy5 (now at (0, -1.6)) is Candy_7, and Candy2
		// is Candy_5. If a candy's prefab changes above, its effect name here must change with it.
		Transform morphOrange = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_2");
		morphOrange.transform.position = new Vector3 (Candy26.transform.position.x, Candy26.transform.position.y, Candy26.transform.position.z - 0.1f);
		SetLayerRecursively (morphOrange.gameObject, 9);

		Transform morphBlue = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_1");
		morphBlue.transform.position = new Vector3 (Candy27.transform.position.x, Candy27.transform.position.y, Candy27.transform.position.z - 0.1f);
		SetLayerRecursively (morphBlue.gameObject, 9);

		Transform morphGreen = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_7");
		morphGreen.transform.position = new Vector3 (Candy5.transform.position.x, Candy5.transform.position.y, Candy5.transform.position.z - 0.1f);
		SetLayerRecursively (morphGreen.gameObject, 9);

		Transform morphRed = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_5");
		morphRed.transform.position = new Vector3 (Candy2.transform.position.x, Candy2.transform.position.y, Candy2.transform.position.z - 0.1f);
		SetLayerRecursively (morphRed.gameObject, 9);

		// The rest of the board follows, with morph reused for each spawn. Together with the four
		// effects above, this covers all 25 cells.
		Transform morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_1");
		morph.transform.position = new Vector3 (Candy28.transform.position.x, Candy28.transform.position.y, Candy28.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_1");
		morph.transform.position = new Vector3 (Candy29.transform.position.x, Candy29.transform.position.y, Candy29.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_2");
		morph.transform.position = new Vector3 (Candy7.transform.position.x, Candy7.transform.position.y, Candy7.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_3");
		morph.transform.position = new Vector3 (Candy8.transform.position.x, Candy8.transform.position.y, Candy8.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_4");
		morph.transform.position = new Vector3 (Candy9.transform.position.x, Candy9.transform.position.y, Candy9.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_5");
		morph.transform.position = new Vector3 (Candy10.transform.position.x, Candy10.transform.position.y, Candy10.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_1");
		morph.transform.position = new Vector3 (Candy11.transform.position.x, Candy11.transform.position.y, Candy11.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_2");
		morph.transform.position = new Vector3 (Candy12.transform.position.x, Candy12.transform.position.y, Candy12.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_3");
		morph.transform.position = new Vector3 (Candy13.transform.position.x, Candy13.transform.position.y, Candy13.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_4");
		morph.transform.position = new Vector3 (Candy14.transform.position.x, Candy14.transform.position.y, Candy14.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_5");
		morph.transform.position = new Vector3 (Candy15.transform.position.x, Candy15.transform.position.y, Candy15.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_1");
		morph.transform.position = new Vector3 (Candy16.transform.position.x, Candy16.transform.position.y, Candy16.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_2");
		morph.transform.position = new Vector3 (Candy17.transform.position.x, Candy17.transform.position.y, Candy17.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_3");
		morph.transform.position = new Vector3 (Candy18.transform.position.x, Candy18.transform.position.y, Candy18.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_4");
		morph.transform.position = new Vector3 (Candy19.transform.position.x, Candy19.transform.position.y, Candy19.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_5");
		morph.transform.position = new Vector3 (Candy20.transform.position.x, Candy20.transform.position.y, Candy20.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_5");
		morph.transform.position = new Vector3 (Candy21.transform.position.x, Candy21.transform.position.y, Candy21.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_1");
		morph.transform.position = new Vector3 (Candy22.transform.position.x, Candy22.transform.position.y, Candy22.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_2");
		morph.transform.position = new Vector3 (Candy23.transform.position.x, Candy23.transform.position.y, Candy23.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_3");
		morph.transform.position = new Vector3 (Candy24.transform.position.x, Candy24.transform.position.y, Candy24.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		morph = ParticleSpawner.ParticlePool.Spawn ("morph-final-Candy_4");
		morph.transform.position = new Vector3 (Candy25.transform.position.x, Candy25.transform.position.y, Candy25.transform.position.z - 0.1f);
		SetLayerRecursively (morph.gameObject, 9);					

		// After 0.2 seconds the candies under the effects are removed.
		yield return new WaitForSeconds(0.2f);
		Destroy(Candy26);
		Destroy(Candy27);
		Destroy (Candy5);
		Destroy (Candy2);
		// Fades FrontBox back to full alpha over 1 second, which undoes the fade at the start of
		// the pass.
		iTween.FadeTo (front, iTween.Hash ("alpha", 1f, "time", 1f));
		Destroy (hand);
		// Removes every remaining candy so the next pass starts from an empty circle1. The four
		// candies destroyed just above are still children during this frame, so this loop matches
		// them again.
		foreach (Transform t in circle1.transform) {
			if (t.name.Contains ("Candy_")) {
				Destroy (t.gameObject);
			}
		}
		// Lets the FrontBox fade-in finish before the restart fades it out again.
		yield return new WaitForSeconds(1f);
		// Nothing follows this call, so the current run ends here and the new run rebuilds the
		// board from scratch.
		StartCoroutine("startLAnimation");



	}
}
