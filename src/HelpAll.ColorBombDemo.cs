/*
 * Plays a looping help animation as a coroutine. It lays out 29 candy sprites on a 5-by-5 grid
 * under circle1, tints most of them, then runs two hand-driven swaps, particle bursts and piece
 * removals with fixed WaitForSeconds pauses between them. The first swap lines up five Candy_7
 * pieces in one row; four are destroyed and the survivor's sprite becomes butterflyMain. The
 * second swap sends Purple butterfly effects from that piece to every Candy_3 piece and then Green
 * ones to every Candy_5 piece, and those pieces are destroyed. It relies on the circle1,
 * helpDialog and helpRoot fields and on GetCandy, SetLayerRecursively, fValue and butterEndAnim,
 * and it finds pieces again by the substring of their names. At the end it clears the board and
 * restarts itself by name, so it repeats until stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class HelpAll : MonoBehaviour
{
	/// <summary>
	/// Each pause is a yield of WaitForSeconds, so the total runtime is the sum of those waits.
	/// Every object the loop creates is destroyed before the restart, except the pooled particles,
	/// which are left to ParticleSpawner.
	/// </summary>
	private IEnumerator startColorAnimation () 
	{
		
		// circle1 must have direct children named FrontBox and M5. If either is missing, the
		// lookup returns null and the .gameObject access throws. FrontBox is faded out here and
		// only faded back to alpha 1 near the end of the loop.
		GameObject frontBox = circle1.transform.FindChild("FrontBox").gameObject;
		iTween.FadeTo (frontBox, iTween.Hash ("alpha", 0f, "time", 1f));
		
		// M5 is switched on and faded in almost at once (0.1s). Later it is faded out over 1s and
		// deactivated after a 1.5s wait, so it is gone before the second stage.
		GameObject M5Candy = circle1.transform.FindChild("M5").gameObject;
		M5Candy.SetActive(true);
		iTween.FadeTo (M5Candy, iTween.Hash ("alpha", 1f, "time", 0.1f));
		
		Transform popup = helpDialog.transform.FindChild ("HelpText");
		TextMesh popupTextMesh = popup.gameObject.GetComponent<TextMesh>();
		// The popup text is set three times in each loop: txt_videoHelpColor1 here, Color2 after
		// the first swap, and Color3 before the second swap.
		popupTextMesh.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_videoHelpColor1",4.1f);
		
		// The pieces form a grid with 0.8 spacing: x runs from -1.6 to 1.6 and local y from 0.8 to
		// -2.4. Four cells on the -0.8 row each get two pieces. For example, candyOb1 (Candy_7)
		// and candyOb18 (Candy_3) both sit at (1.6, -0.8). Every piece goes on layer 9, the same
		// layer as the hand and all spawned effects.
		GameObject candyOb1 = GetCandy("Prefabs/GamePlay/Candy_7");
		candyOb1.transform.parent = circle1.transform;
		candyOb1.transform.localPosition =  new Vector3 (1.6f,-0.8f,-0.020f);
		SetLayerRecursively(candyOb1,9);
		
		GameObject candyOb2 = GetCandy("Prefabs/GamePlay/Candy_7");
		candyOb2.transform.parent = circle1.transform;
		// candyOb2 is the Candy_7 that the hand drags. It is the only piece at z -0.021, and its
		// single cell is (0, -1.6), directly below candyOb5.
		candyOb2.transform.localPosition =  new Vector3 (0f,-1.6f,-0.021f);
		SetLayerRecursively(candyOb2,9);
		
		GameObject candyOb3 = GetCandy("Prefabs/GamePlay/Candy_7");
		candyOb3.transform.parent = circle1.transform;
		candyOb3.transform.localPosition =  new Vector3 (0.8f,-0.8f,-0.020f);
		SetLayerRecursively(candyOb3,9);
		
		GameObject candyOb4 = GetCandy("Prefabs/GamePlay/Candy_7");
		candyOb4.transform.parent = circle1.transform;
		candyOb4.transform.localPosition =  new Vector3 (-0.8f,-0.8f,-0.020f);
		SetLayerRecursively(candyOb4,9);
		
		// candyOb5 is the Candy_5 piece that swaps places with candyOb2. It is the only piece on
		// the -0.8 row without a second piece beneath it.
		GameObject candyOb5 = GetCandy("Prefabs/GamePlay/Candy_5");
		candyOb5.transform.parent = circle1.transform;
		candyOb5.transform.localPosition =  new Vector3 (0f,-0.8f,-0.020f);
		SetLayerRecursively(candyOb5,9);
		
		GameObject candyOb6 = GetCandy("Prefabs/GamePlay/Candy_7");
		candyOb6.transform.parent = circle1.transform;
		candyOb6.transform.localPosition =  new Vector3 (-1.6f,-0.8f,-0.020f);
		SetLayerRecursively(candyOb6,9);
		
		GameObject candyOb26 = GetCandy("Prefabs/GamePlay/Candy_2");
		candyOb26.transform.parent = circle1.transform;
		candyOb26.transform.localPosition =  new Vector3 (0f, 0.8f,-0.020f);
		SetLayerRecursively(candyOb26,9);
		
		GameObject candyOb27 = GetCandy("Prefabs/GamePlay/Candy_1");
		candyOb27.transform.parent = circle1.transform;
		candyOb27.transform.localPosition =  new Vector3 (0f,0f,-0.020f);
		SetLayerRecursively(candyOb27,9);
		
		GameObject candyOb28 = GetCandy("Prefabs/GamePlay/Candy_1");
		candyOb28.transform.parent = circle1.transform;
		candyOb28.transform.localPosition =  new Vector3 (0f,-2.4f,-0.020f);
		SetLayerRecursively(candyOb28,9);
		
		GameObject candyOb29 = GetCandy("Prefabs/GamePlay/Candy_1");
		candyOb29.transform.parent = circle1.transform;
		candyOb29.transform.localPosition =  new Vector3 (-0.8f, 0.8f,-0.020f);
		SetLayerRecursively(candyOb29,9);
		
		GameObject candyOb7 = GetCandy("Prefabs/GamePlay/Candy_2");
		candyOb7.transform.parent = circle1.transform;
		candyOb7.transform.localPosition =  new Vector3 (-0.8f,0f,-0.020f);
		SetLayerRecursively(candyOb7,9);
		
		GameObject candyOb8 = GetCandy("Prefabs/GamePlay/Candy_3");
		candyOb8.transform.parent = circle1.transform;
		candyOb8.transform.localPosition =  new Vector3 (-0.8f,-0.8f,-0.020f);
		SetLayerRecursively(candyOb8,9);
		
		GameObject candyOb9 = GetCandy("Prefabs/GamePlay/Candy_4");
		candyOb9.transform.parent = circle1.transform;
		candyOb9.transform.localPosition =  new Vector3 (-0.8f,-1.6f,-0.020f);
		SetLayerRecursively(candyOb9,9);
		
		GameObject candyOb10 = GetCandy("Prefabs/GamePlay/Candy_5");
		candyOb10.transform.parent = circle1.transform;
		candyOb10.transform.localPosition =  new Vector3 (-0.8f,-2.4f,-0.020f);
		SetLayerRecursively(candyOb10,9);
		
		GameObject candyOb11 = GetCandy("Prefabs/GamePlay/Candy_1");
		candyOb11.transform.parent = circle1.transform;
		candyOb11.transform.localPosition =  new Vector3 (0.8f,0.8f,-0.020f);
		SetLayerRecursively(candyOb11,9);
		
		GameObject candyOb12 = GetCandy("Prefabs/GamePlay/Candy_5");
		candyOb12.transform.parent = circle1.transform;
		candyOb12.transform.localPosition =  new Vector3 (0.8f,0f,-0.020f);
		SetLayerRecursively(candyOb12,9);
		
		GameObject candyOb13 = GetCandy("Prefabs/GamePlay/Candy_3");
		candyOb13.transform.parent = circle1.transform;
		candyOb13.transform.localPosition =  new Vector3 (0.8f,-0.8f,-0.020f);
		SetLayerRecursively(candyOb13,9);
		
		GameObject candyOb14 = GetCandy("Prefabs/GamePlay/Candy_4");
		candyOb14.transform.parent = circle1.transform;
		candyOb14.transform.localPosition =  new Vector3 (0.8f,-1.6f,-0.020f);
		SetLayerRecursively(candyOb14,9);
		
		GameObject candyOb15 = GetCandy("Prefabs/GamePlay/Candy_5");
		candyOb15.transform.parent = circle1.transform;
		candyOb15.transform.localPosition =  new Vector3 (0.8f,-2.4f,-0.020f);
		SetLayerRecursively(candyOb15,9);
		
		GameObject candyOb16 = GetCandy("Prefabs/GamePlay/Candy_1");
		candyOb16.transform.parent = circle1.transform;
		candyOb16.transform.localPosition =  new Vector3 (1.6f,0.8f,-0.020f);
		SetLayerRecursively(candyOb16,9);
		
		GameObject candyOb17 = GetCandy("Prefabs/GamePlay/Candy_2");
		candyOb17.transform.parent = circle1.transform;
		candyOb17.transform.localPosition =  new Vector3 (1.6f,0f,-0.020f);
		SetLayerRecursively(candyOb17,9);
		
		GameObject candyOb18 = GetCandy("Prefabs/GamePlay/Candy_3");
		candyOb18.transform.parent = circle1.transform;
		candyOb18.transform.localPosition =  new Vector3 (1.6f,-0.8f,-0.020f);
		SetLayerRecursively(candyOb18,9);
		
		GameObject candyOb19 = GetCandy("Prefabs/GamePlay/Candy_4");
		candyOb19.transform.parent = circle1.transform;
		candyOb19.transform.localPosition =  new Vector3 (1.6f,-1.6f,-0.020f);
		SetLayerRecursively(candyOb19,9);
		
		GameObject candyOb20 = GetCandy("Prefabs/GamePlay/Candy_3");
		candyOb20.transform.parent = circle1.transform;
		candyOb20.transform.localPosition =  new Vector3 (1.6f,-2.4f,-0.020f);
		SetLayerRecursively(candyOb20,9);
		
		GameObject candyOb21 = GetCandy("Prefabs/GamePlay/Candy_5");
		candyOb21.transform.parent = circle1.transform;
		candyOb21.transform.localPosition =  new Vector3 (-1.6f,-2.4f,-0.020f);
		SetLayerRecursively(candyOb21,9);
		
		GameObject candyOb22 = GetCandy("Prefabs/GamePlay/Candy_5");
		candyOb22.transform.parent = circle1.transform;
		candyOb22.transform.localPosition =  new Vector3 (-1.6f,0.8f,-0.020f);
		SetLayerRecursively(candyOb22,9);
		
		GameObject candyOb23 = GetCandy("Prefabs/GamePlay/Candy_2");
		candyOb23.transform.parent = circle1.transform;
		candyOb23.transform.localPosition =  new Vector3 (-1.6f,0f,-0.020f);
		SetLayerRecursively(candyOb23,9);
		
		GameObject candyOb24 = GetCandy("Prefabs/GamePlay/Candy_5");
		candyOb24.transform.parent = circle1.transform;
		candyOb24.transform.localPosition =  new Vector3 (-1.6f,-0.8f,-0.020f);
		SetLayerRecursively(candyOb24,9);
		
		GameObject candyOb25 = GetCandy("Prefabs/GamePlay/Candy_4");
		candyOb25.transform.parent = circle1.transform;
		candyOb25.transform.localPosition =  new Vector3 (-1.6f,-1.6f,-0.020f);
		SetLayerRecursively(candyOb25,9);
		
		// ccode1 differs from ccode only in its alpha argument, fValue(0) instead of fValue(130).
		// It is used for the pieces that share a cell with a Candy_7.
		Color ccode = new Color(fValue(130),fValue(130),fValue(130),fValue(130));
		Color ccode1 = new Color(fValue(130),fValue(130),fValue(130),fValue(0));
		foreach (Transform child in circle1.transform)
		{
			if(child.name.Contains("Candy_")){
				
				
				// Candy_7 pieces keep their prefab colour. Every other piece gets ccode first, and
				// the checks below then override it for a few pieces.
				if(!child.name.Contains("Candy_7")) child.GetComponent<tk2dSprite>().color = ccode;
				
				if(child.name.Contains("Candy_3"))
				{
					Vector3 angle = child.localPosition;
					// This matches only the Candy_3 pieces on the -0.8 row (candyOb8, candyOb13
					// and candyOb18), the ones sharing a cell with a Candy_7. candyOb20 at y -2.4
					// keeps ccode.
					if(angle.y == -0.8f)
					{
						child.GetComponent<tk2dSprite>().color = ccode1;
					}
				}
			}
		}
		// candyOb24 is the Candy_5 under candyOb6 at (-1.6, -0.8), so it gets the same treatment
		// as the Candy_3 pieces on that row. It is restored to ccode after the Candy_7 pieces
		// above it are destroyed.
		candyOb24.transform.GetComponent<tk2dSprite>().color =ccode1;
		// The three-argument Color constructor sets alpha to 1. This lights candyOb5 at full
		// colour as the piece to be swapped.
		candyOb5.transform.GetComponent<tk2dSprite>().color =new Color(fValue(255),fValue(255),fValue(255));
		
		// This wait covers the 1s FrontBox fade started at the top.
		yield return new WaitForSeconds(1f);
		
		// A new hand is made on every pass and destroyed near the end. It is parented to helpRoot
		// rather than circle1, so the Candy_ loops never see it.
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		Transform camPos = hand.transform;
		// The hand is put at candyOb2's world y, 0.25 to its right and at z -8.1. Because it
		// shares candyOb2's y and moves to the same target, it stays beside the piece during the
		// swap.
		camPos.position = new Vector3 (candyOb2.transform.position.x+0.25f,candyOb2.transform.position.y,-8.1f);

		hand.transform.eulerAngles = new Vector3(0, 0, 45f);
		SetLayerRecursively(hand,9);
		// candyOb0 is only another name for the hand.
		GameObject candyOb0 = hand;
		
		// These three tweens change only y, over 0.5s, with linear easing. The hand and candyOb2
		// go to candyOb5's height, and candyOb5 goes to candyOb2's. In local terms candyOb2 moves
		// from -1.6 to -0.8 and candyOb5 from -0.8 to -1.6, which the 0.5s wait below lets finish.
		iTween.MoveTo (candyOb0, iTween.Hash ("y", candyOb5.transform.position.y, "time", 0.5f,"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.none));
		iTween.MoveTo (candyOb2, iTween.Hash ("y", candyOb5.transform.position.y, "time", 0.5f,"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.none));
		iTween.MoveTo (candyOb5, iTween.Hash ("y", candyOb2.transform.position.y, "time", 0.5f,"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.none));
		
		yield return new WaitForSeconds(0.5f);
		
		
		// After the swap, the -0.8 row holds Candy_7 pieces at x -1.6, -0.8, 0, 0.8 and 1.6
		// (candyOb6, 4, 2, 3, 1). Each of the five gets a morph burst 0.1 in front of it.
		Transform wallnutDestroy = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
		wallnutDestroy.position = new Vector3 (candyOb1.transform.position.x,candyOb1.transform.position.y,candyOb1.transform.position.z-0.1f);
		SetLayerRecursively(wallnutDestroy.gameObject,9);
		
		Transform wallnutDestroy1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
		wallnutDestroy1.position = new Vector3 (candyOb2.transform.position.x,candyOb2.transform.position.y,candyOb2.transform.position.z-0.1f);
		SetLayerRecursively(wallnutDestroy1.gameObject,9);
		
		Transform wallnutDestroy2 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
		wallnutDestroy2.position = new Vector3 (candyOb3.transform.position.x,candyOb3.transform.position.y,candyOb3.transform.position.z-0.1f);
		SetLayerRecursively(wallnutDestroy2.gameObject,9);
		
		Transform wallnutDestroy3 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
		wallnutDestroy3.position = new Vector3 (candyOb4.transform.position.x,candyOb4.transform.position.y,candyOb4.transform.position.z-0.1f);
		SetLayerRecursively(wallnutDestroy3.gameObject,9);
		
		Transform wallnutDestroy4 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
			wallnutDestroy4.position = new Vector3 (candyOb6.transform.position.x,candyOb6.transform.position.y,candyOb6.transform.position.z-0.1f);
		SetLayerRecursively(wallnutDestroy4.gameObject,9);
		
		// candyOb2 is kept and the other four Candy_7 pieces are removed. The Candy_3 pieces and
		// candyOb24 that shared their cells stay in place, still drawn with ccode1.
		Destroy(candyOb1);
		Destroy(candyOb3);
		Destroy(candyOb4);
		Destroy(candyOb6);
		// The sprite is swapped in place on the same GameObject. The name tests below still see
		// candyOb2's original name, not this sprite name.
		candyOb2.GetComponent<tk2dSprite>().spriteId = candyOb2.GetComponent<tk2dSprite>().GetSpriteIdByName("butterflyMain");

		Transform butterblast = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Blast");
		butterblast.position = new Vector3 (candyOb2.transform.position.x,candyOb2.transform.position.y,candyOb2.transform.position.z-0.1f);
		SetLayerRecursively (butterblast.gameObject,9);

		iTween.FadeTo (M5Candy, iTween.Hash ("alpha", 0f, "time", 1f));
	
		
		// The 1.5s wait lets M5's 1s fade-out finish before it is deactivated.
		yield return new WaitForSeconds(1.5f);
		popupTextMesh.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_videoHelpColor2",4.1f);
		
		M5Candy.SetActive(false);
		
		// Now that the Candy_7 pieces are gone, the Candy_3 pieces they covered, and candyOb24
		// below, go back from ccode1 to ccode.
		foreach (Transform child in circle1.transform)
		{
			if(child.name.Contains("Candy_")){
				
				if(child.name.Contains("Candy_3")){
					child.GetComponent<tk2dSprite>().color = ccode;
				}
			}
		}
		candyOb24.transform.GetComponent<tk2dSprite>().color =ccode;
		
		iTween.FadeTo (frontBox, iTween.Hash ("alpha", 0f, "time", 1f));
		
		yield return new WaitForSeconds(1f);
		
		// The animator is added to the existing hand at runtime. The hand-tap animation plays for
		// 0.2s before candyOb2 changes sprite again.
		tk2dSpriteAnimator handAnimator = hand.AddComponent<tk2dSpriteAnimator>();
		handAnimator.Library = Resources.Load("SpriteAnimations/HandAnim", typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;
		handAnimator.Play ("Hand-single");
		
		yield return new WaitForSeconds(0.2f);		
		candyOb2.GetComponent<tk2dSprite>().spriteId = candyOb2.GetComponent<tk2dSprite>().GetSpriteIdByName("Candy_3_Fish_Wrapper");
		
		
		yield return new WaitForSeconds(1f);
		
		popupTextMesh.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_videoHelpColor3",4.1f);
		
		
		// These are aliases of the same hand, candyOb2 and candyOb5 as in the first swap. Since
		// the two pieces have already traded rows, repeating the same tween targets moves them
		// back: candyOb2 from -0.8 to -1.6 and candyOb5 from -1.6 to -0.8.
		GameObject candyOb01 = hand;
		iTween.MoveTo (candyOb01, iTween.Hash ("y", candyOb5.transform.position.y, "time", 0.5f,"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.none));
		
		GameObject candyOb02 = candyOb2;
		iTween.MoveTo (candyOb02, iTween.Hash ("y", candyOb5.transform.position.y, "time", 0.5f,"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.none));
		GameObject candyOb03 = candyOb5;
		iTween.MoveTo (candyOb03, iTween.Hash ("y", candyOb2.transform.position.y, "time", 0.5f,"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.none));
		
		yield return new WaitForSeconds(0.5f);
		
		Transform butterblast1 = ParticleSpawner.ParticlePool.Spawn("rainbow blast");
		butterblast1.position = new Vector3 (candyOb2.transform.position.x,candyOb2.transform.position.y,candyOb2.transform.position.z-0.1f);
		SetLayerRecursively(butterblast1.gameObject,9);
		
		// Only the Candy_5 and Candy_3 pieces, the targets of the coming butterflies, are raised
		// to full white at full alpha. The rest keep ccode.
		Color onecolor = new Color(fValue(255),fValue(255),fValue(255),fValue(255));
		foreach (Transform child in circle1.transform)
		{

			if(child.name.Contains("Candy_")){
				if(child.name.Contains("Candy_5")||child.name.Contains("Candy_3")) {
						child.GetComponent<tk2dSprite>().color = onecolor;
				}
			}
		}
		
		// currentID is fixed at "3", so of the seven branches mapping "1" to "7" to colours, only
		// the Purple one runs. This pass launches four effects, one for each Candy_3 piece
		// (candyOb8, 13, 18 and 20).
		string currentID = "3";
		foreach (Transform child in circle1.transform)
		{
			if(child.name.Contains("Candy_3"))
			{
				Transform butterflyAnim = null;
				if(currentID == "1")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Blue");
				}
				else if(currentID == "2")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Orange");
				}
				else if(currentID == "3")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Purple");
				}
				else if(currentID == "4")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Yellow");
				}
				else if(currentID == "5")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Green");
				}
				else if(currentID == "6")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Red");
				}
				else if(currentID == "7")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Pink");
				}
				
				SetLayerRecursively(butterflyAnim.gameObject,9);
				iTween.Init (butterflyAnim.gameObject);
				
				// Each effect starts at candyOb2. SlerpTest1 is given the target child's x and y
				// but keeps the effect's own z, so the flight stays in one depth plane.
				butterflyAnim.position = new Vector3(candyOb2.transform.position.x,candyOb2.transform.position.y,candyOb2.transform.position.z);
				SlerpTest1 test = butterflyAnim.gameObject.AddComponent<SlerpTest1> ();
				test.startAnimation(butterflyAnim.transform.position, new Vector3(child.position.x,child.position.y,butterflyAnim.transform.position.z));
				// butterEndAnim is started once for each effect and gets the same colour ID.
				StartCoroutine(butterEndAnim(butterflyAnim, currentID));
			}
		}
		
		// One second after launch, each Candy_3 target gets a morph burst and is destroyed.
		yield return new WaitForSeconds(1f);

		Transform morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_3");
		morph1.position = new Vector3 (candyOb8.transform.position.x,candyOb8.transform.position.y,candyOb8.transform.position.z-0.1f);
		SetLayerRecursively(morph1.gameObject,9);		
		
				morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_3");
		morph1.position = new Vector3 (candyOb13.transform.position.x,candyOb13.transform.position.y,candyOb13.transform.position.z-0.1f);
		SetLayerRecursively(morph1.gameObject,9);		
		

		morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_3");
		morph1.position = new Vector3 (candyOb18.transform.position.x,candyOb18.transform.position.y,candyOb18.transform.position.z-0.1f);
		SetLayerRecursively(morph1.gameObject,9);		
		

		morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_3");
		morph1.position = new Vector3 (candyOb20.transform.position.x,candyOb20.transform.position.y,candyOb20.transform.position.z-0.1f);
		SetLayerRecursively(morph1.gameObject,9);		
		
		Destroy(candyOb8);
		Destroy(candyOb13);
		Destroy(candyOb18);
		Destroy(candyOb20);
		
		
		butterblast1 = ParticleSpawner.ParticlePool.Spawn("rainbow blast");
		butterblast1.position = new Vector3 (candyOb2.transform.position.x,candyOb2.transform.position.y,candyOb2.transform.position.z-0.1f);
		SetLayerRecursively(butterblast1.gameObject,9);
		
		// Unity delays Destroy until the end of the frame. That is why the Candy_5 loop below can
		// still read candyOb2's position after this call. Putting a yield between here and that
		// loop would make those reads throw.
		Destroy(candyOb2);
		
		// With currentID "5", the Green branch runs for each Candy_5 piece: candyOb5, 10, 12, 15,
		// 21, 22 and 24, which is seven in all. The Candy_3 pieces destroyed above are still
		// children this frame, but the name test skips them.
		currentID = "5";
		foreach (Transform child in circle1.transform)
		{
			if(child.name.Contains("Candy_5"))
			{
				Transform butterflyAnim = null;
				if(currentID == "1")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Blue");
				}
				else if(currentID == "2")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Orange");
				}
				else if(currentID == "3")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Purple");
				}
				else if(currentID == "4")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Yellow");
				}
				else if(currentID == "5")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Green");
				}
				else if(currentID == "6")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Red");
				}
				else if(currentID == "7")
				{
					butterflyAnim = ParticleSpawner.ParticlePool.Spawn("butterSpriteAnim_Pink");
				}
				
				SetLayerRecursively(butterflyAnim.gameObject,9);
				iTween.Init (butterflyAnim.gameObject);
				
				butterflyAnim.position = new Vector3(candyOb2.transform.position.x,candyOb2.transform.position.y,candyOb2.transform.position.z);
				SlerpTest1 test = butterflyAnim.gameObject.AddComponent<SlerpTest1> ();
				test.startAnimation(butterflyAnim.transform.position, new Vector3(child.position.x,child.position.y,butterflyAnim.transform.position.z));
				StartCoroutine(butterEndAnim(butterflyAnim, currentID));
			}
		}
		
		// After 1s, each of the same seven Candy_5 pieces gets a morph burst and is destroyed.
		yield return new WaitForSeconds(1f);
		
				morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		morph1.position = new Vector3 (candyOb5.transform.position.x,candyOb5.transform.position.y,candyOb5.transform.position.z-0.1f);
		SetLayerRecursively(morph1.gameObject,9);		
		

		
		morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		morph1.position = new Vector3 (candyOb10.transform.position.x,candyOb10.transform.position.y,candyOb10.transform.position.z-0.1f);
		SetLayerRecursively(morph1.gameObject,9);		
		

		morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		morph1.position = new Vector3 (candyOb15.transform.position.x,candyOb15.transform.position.y,candyOb15.transform.position.z-0.1f);
		SetLayerRecursively(morph1.gameObject,9);		
		

				morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		morph1.position = new Vector3 (candyOb24.transform.position.x,candyOb24.transform.position.y,candyOb24.transform.position.z-0.1f);
		SetLayerRecursively(morph1.gameObject,9);		
		

		
		morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		morph1.position = new Vector3 (candyOb21.transform.position.x,candyOb21.transform.position.y,candyOb21.transform.position.z-0.1f);
		SetLayerRecursively(morph1.gameObject,9);		
		

				morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		morph1.position = new Vector3 (candyOb22.transform.position.x,candyOb22.transform.position.y,candyOb22.transform.position.z-0.1f);
		SetLayerRecursively(morph1.gameObject,9);		
		
				
		morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		morph1.position = new Vector3 (candyOb12.transform.position.x,candyOb12.transform.position.y,candyOb12.transform.position.z-0.1f);
		SetLayerRecursively(morph1.gameObject,9);		
		
		Destroy(candyOb5);
		Destroy(candyOb10);
		Destroy(candyOb15);
		Destroy(candyOb24);
		Destroy(candyOb21);
		Destroy(candyOb22);
		Destroy(candyOb12);
		
		// These two waits add up to 1.2s before FrontBox fades back to alpha 1 for the end of the
		// loop.
		yield return new WaitForSeconds(1f);
		
		yield return new WaitForSeconds(0.2f);
		
		iTween.FadeTo (frontBox, iTween.Hash ("alpha", 1f, "time", 1f));
		
		Destroy(hand);
		
		// This removes the remaining Candy_1, Candy_2 and Candy_4 pieces. Destroying children
		// while enumerating circle1.transform works here because destruction is deferred to the
		// end of the frame.
		foreach (Transform child in circle1.transform)
		{
			if(child.name.Contains("Candy_")){
				Destroy (child.gameObject);
			}
		}
		
		yield return new WaitForSeconds(1f);
		
		// The coroutine restarts by its string name after a 1s pause, so the demo loops. Because
		// it is started by name, StopCoroutine with the same string can halt it.
		StartCoroutine("startColorAnimation");
	}
}
