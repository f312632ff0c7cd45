/*
 * Plays a looping tutorial of a four-in-a-row match and a striped candy on circle1. The coroutine
 * shows the M4 overlay and a caption and lays out a full 5 by 5 grid of candies. It gives colour c
 * to every candy except the Candy_6 pieces and Candy5, then moves Candy2 and Candy5 past each
 * other under a hand, so four Candy_6 line up in row y = -0.8. These clear into a striped piece,
 * the board is refilled and reset to c2, and a tap clears the whole column x = 0. Everything is
 * then destroyed and the coroutine restarts itself by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class HelpAll : MonoBehaviour
{
	/// <summary>
	/// One pass waits 7.4 s in total, counting every WaitForSeconds from the first 1 s pause to the
	/// final 1 s fade.
	/// </summary>
	IEnumerator startMatch4Animation()
	{


		GameObject s=circle1.transform.FindChild("FrontBox").gameObject;
		iTween.FadeTo(s,iTween.Hash("alpha",0f,"time",1f));
		
		// M4 is reactivated each pass because the previous pass ends with it inactive. The 0.1 s
		// fade brings its alpha back to 1, since it was faded to 0 before being switched off.
		GameObject obj_M4=circle1.transform.FindChild("M4").gameObject;
		obj_M4.SetActive(true);
		iTween.FadeTo(obj_M4,iTween.Hash("alpha",1f,"time",0.1f));
		
		Transform txtObj=helpDialog.transform.FindChild("HelpText");
		TextMesh helpText=txtObj.gameObject.GetComponent<TextMesh>();
		
		// This caption lasts until the striped piece has formed, when the id txt_videoHelpMatch42
		// replaces it.
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_videoHelpMatch41", 4.1f);
		
		// Cells are 0.8 apart: x runs from -1.6 to 1.6 and y from 0.8 to -2.4, all at z -0.02. Row
		// y = -0.8 starts as Candy4, Candy1, Candy5, Candy3 and Candy6, and Candy2 (Candy_6) sits
		// just below Candy5 at (0, -1.6).
		GameObject Candy1=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_6");
		Candy1.transform.parent=circle1.transform;
		Candy1.transform.localPosition=new Vector3(-0.8f,-0.8f,-0.02f);		
		SetLayerRecursively(Candy1,9);
		
		GameObject Candy2=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_6");
		Candy2.transform.parent=circle1.transform;
		Candy2.transform.localPosition=new Vector3(0f,-1.6f,-0.02f);		
		SetLayerRecursively(Candy2,9);
		
		GameObject Candy3=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_6");		
		Candy3.transform.parent=circle1.transform;
		Candy3.transform.localPosition=new Vector3(0.8f,-0.8f,-0.02f);		
		SetLayerRecursively(Candy3,9);
		
		GameObject Candy4=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_6");		
		Candy4.transform.parent=circle1.transform;
		Candy4.transform.localPosition=new Vector3(-1.6f,-0.8f,-0.02f);		
		SetLayerRecursively(Candy4,9);
		
		GameObject Candy5=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_5");		
		Candy5.transform.parent=circle1.transform;
		Candy5.transform.localPosition=new Vector3(0f,-0.8f,-0.02f);		
		SetLayerRecursively(Candy5,9);
		
		GameObject Candy6=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_2");		
		Candy6.transform.parent=circle1.transform;
		Candy6.transform.localPosition=new Vector3(1.6f,-0.8f,-0.02f);		
		SetLayerRecursively(Candy6,9);
		
		GameObject Candy26=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_2");		
		Candy26.transform.parent=circle1.transform;
		Candy26.transform.localPosition=new Vector3(0f,0.8f,-0.02f);		
		SetLayerRecursively(Candy26,9);
		
		GameObject Candy27=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_1");		
		Candy27.transform.parent=circle1.transform;
		Candy27.transform.localPosition=new Vector3(0f,0f,-0.02f);		
		SetLayerRecursively(Candy27,9);
		
		GameObject Candy28=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_1");		
		Candy28.transform.parent=circle1.transform;
		Candy28.transform.localPosition=new Vector3(0f,-2.4f,-0.02f);		
		SetLayerRecursively(Candy28,9);
		
		GameObject Candy29=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_1");		
		Candy29.transform.parent=circle1.transform;
		Candy29.transform.localPosition=new Vector3(-0.8f,0.8f,-0.02f);		
		SetLayerRecursively(Candy29,9);
		
		GameObject Candy7=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_2");		
		Candy7.transform.parent=circle1.transform;
		Candy7.transform.localPosition=new Vector3(-0.8f,0f,-0.02f);		
		SetLayerRecursively(Candy7,9);
		
		GameObject Candy9=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_4");		
		Candy9.transform.parent=circle1.transform;
		Candy9.transform.localPosition=new Vector3(-0.8f,-1.6f,-0.02f);		
		SetLayerRecursively(Candy9,9);
		
		GameObject Candy10=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_5");		
		Candy10.transform.parent=circle1.transform;
		Candy10.transform.localPosition=new Vector3(-0.8f,-2.4f,-0.02f);		
		SetLayerRecursively(Candy10,9);
		
		GameObject Candy11=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_1");		
		Candy11.transform.parent=circle1.transform;
		Candy11.transform.localPosition=new Vector3(0.8f,0.8f,-0.02f);		
		SetLayerRecursively(Candy11,9);
		
		GameObject Candy12=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_2");		
		Candy12.transform.parent=circle1.transform;
		Candy12.transform.localPosition=new Vector3(0.8f,0f,-0.02f);		
		SetLayerRecursively(Candy12,9);		
		
		GameObject Candy14=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_4");		
		Candy14.transform.parent=circle1.transform;
		Candy14.transform.localPosition=new Vector3(0.8f,-1.6f,-0.02f);		
		SetLayerRecursively(Candy14,9);
		
		GameObject Candy15=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_5");		
		Candy15.transform.parent=circle1.transform;
		Candy15.transform.localPosition=new Vector3(0.8f,-2.4f,-0.02f);		
		SetLayerRecursively(Candy15,9);
		
		GameObject Candy16=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_1");		
		Candy16.transform.parent=circle1.transform;
		Candy16.transform.localPosition=new Vector3(1.6f,0.8f,-0.02f);		
		SetLayerRecursively(Candy16,9);
		
		GameObject Candy17=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_2");		
		Candy17.transform.parent=circle1.transform;
		Candy17.transform.localPosition=new Vector3(1.6f,0f,-0.02f);		
		SetLayerRecursively(Candy17,9);		
		
		GameObject Candy19=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_4");		
		Candy19.transform.parent=circle1.transform;
		Candy19.transform.localPosition=new Vector3(1.6f,-1.6f,-0.02f);		
		SetLayerRecursively(Candy19,9);
		
		GameObject Candy20=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_5");		
		Candy20.transform.parent=circle1.transform;
		Candy20.transform.localPosition=new Vector3(1.6f,-2.4f,-0.02f);		
		SetLayerRecursively(Candy20,9);
		
		GameObject Candy21=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_5");		
		Candy21.transform.parent=circle1.transform;
		Candy21.transform.localPosition=new Vector3(-1.6f,-2.4f,-0.02f);		
		SetLayerRecursively(Candy21,9);
		
		GameObject Candy22=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_1");		
		Candy22.transform.parent=circle1.transform;
		Candy22.transform.localPosition=new Vector3(-1.6f,0.8f,-0.02f);		
		SetLayerRecursively(Candy22,9);
		
		GameObject Candy23=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_2");		
		Candy23.transform.parent=circle1.transform;
		Candy23.transform.localPosition=new Vector3(-1.6f,0f,-0.02f);		
		SetLayerRecursively(Candy23,9);		
		
		GameObject Candy25=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_4");		
		Candy25.transform.parent=circle1.transform;
		Candy25.transform.localPosition=new Vector3(-1.6f,-1.6f,-0.02f);		
		SetLayerRecursively(Candy25,9); 
		
		// c and c2 come from fValue applied to 130 and to 255 for every channel, alpha included.
		Color c=new Color(fValue(130f), fValue(130f), fValue(130f), fValue(130f));
		Color c2=new Color(fValue(255f), fValue(255f), fValue(255f), fValue(255f));


		// Only names are tested, so the colouring depends on each piece's name containing its
		// prefab name. Candy_6 pieces keep their colour, and Candy5 is set to c2 afterwards
		// although it is not Candy_6.
		foreach(Transform t in circle1.transform)
		{
			if(t.name.Contains("Candy_"))
			{
				if(!t.name.Contains("Candy_6"))
				{
					t.GetComponent<tk2dSprite>().color=c;	
				}
			}
		}		
		Candy5.transform.GetComponent<tk2dSprite>().color=c2;


		yield return new WaitForSeconds(1);

		// The hand is parented to helpRoot, not circle1, so the Candy_ cleanup loops never reach
		// it, and it is destroyed on its own at the end. It starts 0.25 right of Candy2 at world z
		// -8.1, tilted 45 degrees.
		GameObject hand=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));		
		hand.transform.parent=helpRoot.transform;		
		hand.transform.position=new Vector3(Candy2.transform.position.x+0.25f ,Candy2.transform.position.y,-8.1f);
		hand.transform.eulerAngles=new Vector3(0,0,45);
		SetLayerRecursively(hand,9);
		// The hand and Candy2 both move up to Candy4's world y, which is row -0.8, while Candy5
		// moves down to Candy2's y. Every target is read when its call runs, before any tween has
		// moved, so the two candies trade cells over 0.5 s.
		iTween.MoveTo(hand,iTween.Hash("y",Candy4.transform.position.y,"time",0.5f,
						   		"easeType", iTween.EaseType.linear,
						   		"loopType", iTween.LoopType.none));
		
		iTween.MoveTo(Candy2 ,iTween.Hash("y",Candy4.transform.position.y,"time",0.5f,
						   		"easeType", iTween.EaseType.linear,
						   		"loopType", iTween.LoopType.none));
		

		iTween.MoveTo(Candy5 ,iTween.Hash("y",Candy2.transform.position.y,"time",0.5f,
						   		"easeType", iTween.EaseType.linear,
						   		"loopType", iTween.LoopType.none));
		
		
		// The wait matches the 0.5 s tweens, so the swap is complete before the match is shown.
		yield return new WaitForSeconds(0.5f);//0.5		
		
		
		
		// A particle marks each of the four Candy_6 now in row y = -0.8. Three of them are
		// destroyed, and Candy2, where the swap ended, takes the Candy_6_Stripe_Up sprite.
		Transform wallnutDestroy=ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_6");
		wallnutDestroy.transform.position=new Vector3(Candy1.transform.position.x,Candy1.transform.position.y,Candy1.transform.position.z-0.1f);
		SetLayerRecursively(wallnutDestroy.gameObject,9);
		
		Transform wallnutDestroy1=ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_6");
		wallnutDestroy1.transform.position=new Vector3(Candy2.transform.position.x,Candy2.transform.position.y,Candy2.transform.position.z-0.1f);
		SetLayerRecursively(wallnutDestroy1.gameObject,9);
		
		Transform wallnutDestroy2=ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_6");
		wallnutDestroy2.transform.position=new Vector3(Candy3.transform.position.x,Candy3.transform.position.y,Candy3.transform.position.z-0.1f);
		SetLayerRecursively(wallnutDestroy2.gameObject,9);
		
		Transform wallnutDestroy3=ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_6");
		wallnutDestroy3.transform.position=new Vector3(Candy4.transform.position.x,Candy4.transform.position.y,Candy4.transform.position.z-0.1f);
		SetLayerRecursively(wallnutDestroy3.gameObject,9);
		
		
		Destroy(Candy1);
		Destroy(Candy3);
		Destroy(Candy4);
		// Candy4's sprite can still answer the lookup because Destroy only acts at frame end; a
		// yield placed before this line would leave it gone.
		Candy2.GetComponent<tk2dSprite>().spriteId=Candy4.GetComponent<tk2dSprite>().GetSpriteIdByName("Candy_6_Stripe_Up");
		yield return new WaitForSeconds(1.5f);//1.5
		
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_videoHelpMatch42", 3.8f);
		// M4 fades out over 1 s, and the following 1 s wait lets the fade finish before M4 is
		// deactivated.
		iTween.FadeTo(obj_M4,iTween.Hash("alpha",0f,"time",1f));
		
		yield return new WaitForSeconds(1);//1
		
				
		// Three Candy_3 fill the row cells freed by the match, at x -0.8, 0.8 and -1.6. The
		// variables Candy1 and Candy3 are then reused for two new Candy_1 at the ends of column x
		// = 0.
		GameObject Candy8=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_3");		
		Candy8.transform.parent=circle1.transform;
		Candy8.transform.localPosition=new Vector3(-0.8f,-0.8f,-0.02f);		
		SetLayerRecursively(Candy8,9);
		
		GameObject Candy13=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_3");		
		Candy13.transform.parent=circle1.transform;
		Candy13.transform.localPosition=new Vector3(0.8f,-0.8f,-0.02f);		
		SetLayerRecursively(Candy13,9);
		
		GameObject Candy24=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_3");		
		Candy24.transform.parent=circle1.transform;
		Candy24.transform.localPosition=new Vector3(-1.6f,-0.8f,-0.02f);		
		SetLayerRecursively(Candy24,9);
		

		
		Candy1=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_1");
		Candy1.transform.parent=circle1.transform;
		Candy1.transform.localPosition=new Vector3(0f,0f,-0.02f);		
		SetLayerRecursively(Candy1,9);

		Candy3=GetCandy(circle1.transform,"Prefabs/GamePlay/Candy_1");
		Candy3.transform.parent=circle1.transform;
		Candy3.transform.localPosition=new Vector3(0f,-2.4f,-0.02f);		
		SetLayerRecursively(Candy3,9);

		iTween.FadeTo(s,iTween.Hash("alpha",0f,"time",1f));

		obj_M4.SetActive(false);

		// Every candy, including those given c earlier, is reset to c2 before the tap.
		foreach(Transform t in circle1.transform)
		{
			if(t.name.Contains("Candy_"))
			{
				t.GetComponent<tk2dSprite>().color=c2;	
			}
		}
   		
		yield return new WaitForSeconds(1);//1
		
		// The animator is added to this pass's hand, which is destroyed at the end, so each pass
		// adds exactly one. The "as" cast yields null if SpriteAnimations/HandAnim is missing from
		// Resources or has another type.
		tk2dSpriteAnimator handAnimator=hand.AddComponent<tk2dSpriteAnimator>();
		handAnimator.Library=Resources.Load("SpriteAnimations/HandAnim", typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;
		handAnimator.Play("Hand-single");
		
		yield return new WaitForSeconds(0.2f);
		// Particles mark the tap on Candy5, now at (0, -1.6) after the swap. They also mark the
		// rest of column x = 0: the new Candy1 and Candy3 at its ends, the striped Candy2 and
		// Candy26 at the top.
		Transform redVerticalStripe=ParticleSpawner.ParticlePool.Spawn("rocketV6");
		redVerticalStripe.transform.position=new Vector3(Candy5.transform.position.x,Candy5.transform.position.y,Candy5.transform.position.z-0.1f);
		SetLayerRecursively(redVerticalStripe.gameObject,9);
		
		Transform morphOrange=ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_1");
       	morphOrange.transform.position=new Vector3(Candy1.transform.position.x,Candy1.transform.position.y,Candy1.transform.position.z-0.1f);
		SetLayerRecursively(morphOrange.gameObject,9);
		
		Transform morphBlue=ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_1");
       	morphBlue.transform.position=new Vector3(Candy3.transform.position.x,Candy3.transform.position.y,Candy3.transform.position.z-0.1f);
		SetLayerRecursively(morphBlue.gameObject,9);
		
		Transform morphGreen=ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
       	morphGreen.transform.position=new Vector3(Candy5.transform.position.x,Candy5.transform.position.y,Candy5.transform.position.z-0.1f);
		SetLayerRecursively(morphGreen.gameObject,9);
		
		Transform morphRed=ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_6");
       	morphRed.transform.position=new Vector3(Candy2.transform.position.x,Candy2.transform.position.y,Candy2.transform.position.z-0.1f);
		SetLayerRecursively(morphRed.gameObject,9);
		
		morphRed=ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_2");
       	morphRed.transform.position=new Vector3(Candy26.transform.position.x,Candy26.transform.position.y,Candy26.transform.position.z-0.1f);
		SetLayerRecursively(morphRed.gameObject,9);

		yield return new WaitForSeconds(0.2f);//0.2f		
		
        // After 0.2 s the whole column x = 0, from y 0.8 down to -2.4, is destroyed, including the
        // striped piece.
        Destroy(Candy1);
		Destroy(Candy3);
		Destroy(Candy5);
		Destroy(Candy2);
		Destroy(Candy27);
		Destroy(Candy28);
		Destroy(Candy26);
		
        yield return new WaitForSeconds(1);//1

 		

		// FrontBox fades back in over 1 s while the hand and all remaining candies are destroyed.
		// The last 1 s wait lets the fade finish before the restart.
		iTween.FadeTo(s,iTween.Hash("alpha",1f,"time",1f));
		
		Destroy(hand);
        foreach(Transform t in circle1.transform)
		{
			if(t.name.Contains("Candy_"))
			{
				Destroy(t.gameObject);
			}
		}
        yield return new WaitForSeconds(1);

        // Restarting by name runs the new pass at once, up to its first yield. Its candies are
        // therefore created and coloured while this pass's destroyed ones still exist until frame
        // end.
        StartCoroutine("startMatch4Animation"); 
    }
}
