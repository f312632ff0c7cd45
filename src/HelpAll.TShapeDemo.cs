/*
 * Loops a scripted help animation on the children of circle1: it builds a 5×5 candy grid, swaps
 * two candies with a hand prefab to form a T of Candy_5 pieces, turns that T into one wrapped
 * candy, and then covers every cell with particle effects. The coroutine keeps its progress in
 * local variables and uses timed yields as its only sequencing, so each step relies on the tweens
 * and waits before it having finished. The FrontBox and T children of circle1 and the HelpText
 * under helpDialog must already exist, because FindChild results are used without checks. At the
 * end it destroys what it spawned and restarts itself by name, so one
 * StartCoroutine("startTAnimation") call keeps it cycling about every 5.4 seconds of waits.
 */
using UnityEngine;
using System.Collections;
using System;


public partial class HelpAll : MonoBehaviour
{
    /// <summary>
    /// One cycle: build the board, wait 1 s, swap for 0.5 s, merge and fade the T for 1.5 s, refill
    /// and wait 1 s, tap, then blast after 0.2 s, clear after 0.2 s, and after 1 s restart.
    /// </summary>
    IEnumerator startTAnimation()
    {
        // FrontBox fades out here and fades back in once the board is cleared, so it is
        // transparent only while candies are on circle1.
        GameObject front = circle1.transform.FindChild("FrontBox").gameObject;
        iTween.FadeTo(front, iTween.Hash("alpha", 0f, "time", 1f));
        // The T child is activated before its fade so the fade has a visible object to work on; it
        // is faded out after the merge and deactivated when the second text appears.
        GameObject objT = circle1.transform.FindChild("T").gameObject;
        objT.SetActive(true);
        iTween.FadeTo(objT, iTween.Hash("alpha", 1f, "time", 0.1f));
        // The first localized text stays up until txt_videoHelpLT2 replaces it after the merge.
        Transform txtObj = helpDialog.transform.FindChild("HelpText");
        TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_videoHelpLT1", 4.1f);
     
    
        // Cells sit 0.8 apart, with x in {-1.6, -0.8, 0, 0.8, 1.6} and y in {0.8, 0, -0.8, -1.6,
        // -2.4}. Candy1, Candy3 and Candy4 (Candy_5 pieces at (-0.8,-0.8), (0.8,-0.8) and
        // (0,-1.6)) and Candy6 at (0,-2.4) are the parts of the T that the swap completes. Candy2
        // is laid at -0.021 rather than -0.02, which puts it slightly nearer the camera than its
        // neighbours.
        GameObject Candy1 = GetCandy(circle1.transform, "Prefabs/GamePlay/Candy_5");
        Candy1.transform.parent = circle1.transform;
        Candy1.transform.localPosition = new Vector3(-0.8f, -0.8f, -0.02f);
        SetLayerRecursively(Candy1, 9);

        GameObject Candy2 = GetCandy(circle1.transform, "Prefabs/GamePlay/Candy_5");
        Candy2.transform.parent = circle1.transform;
        Candy2.transform.localPosition = new Vector3(0f, -0f, -0.021f);
        SetLayerRecursively(Candy2, 9);


        GameObject Candy3 = GetCandy(circle1.transform, "Prefabs/GamePlay/Candy_5");
        Candy3.transform.parent = circle1.transform;
        Candy3.transform.localPosition = new Vector3(0.8f, -0.8f, -0.02f);
        SetLayerRecursively(Candy3, 9);

        GameObject Candy4 = GetCandy(circle1.transform, "Prefabs/GamePlay/Candy_5");
        Candy4.transform.parent = circle1.transform;
        Candy4.transform.localPosition = new Vector3(0f, -1.6f, -0.02f);
        SetLayerRecursively(Candy4, 9);

        // Candy5 is the single Candy_7 at (0,-0.8), directly below Candy2. Swapping them drops
        // Candy2 into the middle row, which makes the row Candy1-Candy2-Candy3 and the column
        // Candy2-Candy4-Candy6, a T of five Candy_5.
        GameObject Candy5 = GetCandy(circle1.transform, "Prefabs/GamePlay/Candy_7");
        Candy5.transform.parent = circle1.transform;
        Candy5.transform.localPosition = new Vector3(0f, -0.8f, -0.02f);
        SetLayerRecursively(Candy5, 9);

        GameObject Candy6 = GetCandy(circle1.transform, "Prefabs/GamePlay/Candy_5");
        Candy6.transform.parent = circle1.transform;
        Candy6.transform.localPosition = new Vector3(0f, -2.4f, -0.02f);
        SetLayerRecursively(Candy6, 9);

        GameObject Candy26 = GetCandy(circle1.transform, "Prefabs/GamePlay/Candy_2");
        Candy26.transform.parent = circle1.transform;
        Candy26.transform.localPosition = new Vector3(0f, 0.8f, -0.02f);
        SetLayerRecursively(Candy26, 9);

        GameObject Candy29 = GetCandy(circle1.transform, "Prefabs/GamePlay/Candy_1");
        Candy29.transform.parent = circle1.transform;
        Candy29.transform.localPosition = new Vector3(-0.8f, 0.8f, -0.02f);
        SetLayerRecursively(Candy29, 9);
   
        GameObject Candy7 = GetCandy(circle1.transform, "Prefabs/GamePlay/Candy_2");
        Candy7.transform.parent = circle1.transform;
        Candy7.transform.localPosition = new Vector3(-0.8f, 0f, -0.02f);
        SetLayerRecursively(Candy7, 9);

        
        
        // From here on GetCandy is called with only the prefab path, and each candy is still
        // reparented to circle1 on the next line.
        GameObject Candy9 = GetCandy("Prefabs/GamePlay/Candy_4");
        Candy9.transform.parent = circle1.transform;
        Candy9.transform.localPosition = new Vector3(-0.8f, -1.6f, -0.02f);
        SetLayerRecursively(Candy9, 9);

        GameObject Candy10 = GetCandy("Prefabs/GamePlay/Candy_6");
        Candy10.transform.parent = circle1.transform;
        Candy10.transform.localPosition = new Vector3(-0.8f, -2.4f, -0.02f);
        SetLayerRecursively(Candy10, 9);
        
        GameObject Candy11 = GetCandy("Prefabs/GamePlay/Candy_1");
        Candy11.transform.parent = circle1.transform;
        Candy11.transform.localPosition = new Vector3(0.8f, 0.8f, -0.02f);
        SetLayerRecursively(Candy11, 9);

        GameObject Candy12 = GetCandy("Prefabs/GamePlay/Candy_2");
        Candy12.transform.parent = circle1.transform;
        Candy12.transform.localPosition = new Vector3(0.8f, 0f, -0.02f);
        SetLayerRecursively(Candy12, 9);

        

        GameObject Candy14 = GetCandy("Prefabs/GamePlay/Candy_4");
        Candy14.transform.parent = circle1.transform;
        Candy14.transform.localPosition = new Vector3(0.8f, -1.6f, -0.02f);
        SetLayerRecursively(Candy14, 9);

        GameObject Candy15 = GetCandy("Prefabs/GamePlay/Candy_6");
        Candy15.transform.parent = circle1.transform;
        Candy15.transform.localPosition = new Vector3(0.8f, -2.4f, -0.02f);
        SetLayerRecursively(Candy15, 9);

        GameObject Candy16 = GetCandy("Prefabs/GamePlay/Candy_1");
        Candy16.transform.parent = circle1.transform;
        Candy16.transform.localPosition = new Vector3(1.6f, 0.8f, -0.02f);
        SetLayerRecursively(Candy16, 9);

        GameObject Candy17 = GetCandy("Prefabs/GamePlay/Candy_2");
        Candy17.transform.parent = circle1.transform;
        Candy17.transform.localPosition = new Vector3(1.6f, 0f, -0.02f);
        SetLayerRecursively(Candy17, 9);

        GameObject Candy18 = GetCandy("Prefabs/GamePlay/Candy_3");
        Candy18.transform.parent = circle1.transform;
        Candy18.transform.localPosition = new Vector3(1.6f, -0.8f, -0.02f);
        SetLayerRecursively(Candy18, 9);

        GameObject Candy19 = GetCandy("Prefabs/GamePlay/Candy_4");
        Candy19.transform.parent = circle1.transform;
        Candy19.transform.localPosition = new Vector3(1.6f, -1.6f, -0.02f);
        SetLayerRecursively(Candy19, 9);

        GameObject Candy20 = GetCandy("Prefabs/GamePlay/Candy_5");
        Candy20.transform.parent = circle1.transform;
        Candy20.transform.localPosition = new Vector3(1.6f, -2.4f, -0.02f);
        SetLayerRecursively(Candy20, 9);


        GameObject Candy21 = GetCandy("Prefabs/GamePlay/Candy_5");
        Candy21.transform.parent = circle1.transform;
        Candy21.transform.localPosition = new Vector3(-1.6f, -2.4f, -0.02f);
        SetLayerRecursively(Candy21, 9);

        GameObject Candy22 = GetCandy("Prefabs/GamePlay/Candy_1");
        Candy22.transform.parent = circle1.transform;
        Candy22.transform.localPosition = new Vector3(-1.6f, 0.8f, -0.02f);
        SetLayerRecursively(Candy22, 9);

        GameObject Candy23 = GetCandy("Prefabs/GamePlay/Candy_2");
        Candy23.transform.parent = circle1.transform;
        Candy23.transform.localPosition = new Vector3(-1.6f, 0f, -0.02f);
        SetLayerRecursively(Candy23, 9);

        GameObject Candy24 = GetCandy("Prefabs/GamePlay/Candy_3");
        Candy24.transform.parent = circle1.transform;
        Candy24.transform.localPosition = new Vector3(-1.6f, -0.8f, -0.02f);
        SetLayerRecursively(Candy24, 9);

        GameObject Candy25 = GetCandy("Prefabs/GamePlay/Candy_4");
        Candy25.transform.parent = circle1.transform;
        Candy25.transform.localPosition = new Vector3(-1.6f, -1.6f, -0.02f);
        SetLayerRecursively(Candy25, 9);


        // dark is used to dim the candies outside the move and light to restore them. Both depend
        // on fValue, and the alpha channel gets the same value as the colour channels.
        Color dark = new Color(fValue(130), fValue(130), fValue(130), fValue(130));
        Color light = new Color(fValue(255), fValue(255), fValue(255), fValue(255));

        //change color of all except target candy
        foreach (Transform candy in circle1.transform)
        {
            // Children are recognised only by their names containing "Candy_", which is how
            // FrontBox, T and any other children of circle1 are left untouched.
            if (candy.name.Contains("Candy_"))
            {
                
                // Every candy that is neither a Candy_5 nor a Candy_7 is dimmed, so Candy_1 to
                // Candy_4 and Candy_6 all darken.
                if (!candy.name.Contains("Candy_5") && !candy.name.Contains("Candy_7"))
                    candy.GetComponent<tk2dSprite>().color = dark;
                // The bottom row (y = -2.4) also holds Candy20 at x = 1.6 and Candy21 at x = -1.6,
                // which are Candy_5 but not part of the T. Testing x != 0 dims those two and keeps
                // Candy6 at (0,-2.4) lit. The result is that only the T pieces and Candy5 stay
                // bright.
                if (candy.localPosition.y < -2f)
                {
                    if (candy.localPosition.x != 0 && candy.name.Contains("Candy_5"))
                        candy.GetComponent<tk2dSprite>().color = dark;
                }
            }
        }
       
        // Gives the player a second to look at the highlighted board before the hand appears.
        yield return new WaitForSeconds(1f);

        //hand over t candies-movie
        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        // The hand is parented to helpRoot, not circle1. This keeps it out of the loop that
        // destroys circle1's candy children, so it is removed on its own near the end.
        hand.transform.parent = helpRoot.transform;
        Transform ind = hand.transform;
        // The hand starts 0.25 to the right of Candy2 at z = -8.1, far in front of the candies,
        // and is tilted 45 degrees.
        ind.position = new Vector3(Candy2.transform.position.x + 0.25f, Candy2.transform.position.y, -8.1f);
        hand.transform.eulerAngles = new Vector3(0, 0, 45);
        SetLayerRecursively(hand, 9);
        // The hand, Candy2 and Candy5 all tween for 0.5 s with linear easing, so they arrive
        // together. The hand travels with Candy2 as if dragging it down.
        iTween.MoveTo(hand, iTween.Hash("y", Candy5.transform.position.y, "time", .5f,
      "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        
        iTween.MoveTo(Candy2, iTween.Hash("y", Candy5.transform.position.y , "time", .5f,
      "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));

        
        // No frame passes between these MoveTo calls, so Candy2.transform.position.y is still
        // Candy2's starting height here. The two candies therefore trade rows, with Candy5 ending
        // at local y = 0 and Candy2 at y = -0.8.
        iTween.MoveTo(Candy5, iTween.Hash("y", Candy2.transform.position.y, "time", .5f,
      "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));

        // The wait matches the 0.5 s tween time, so the swap has landed before the match effects
        // appear.
        yield return new WaitForSeconds(.5f);

        // Each effect is placed on one of the five T candies and pulled 0.1 toward the camera so
        // it draws in front of the candy.
        Transform wallnutDestroy = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
        wallnutDestroy.transform.position = new Vector3(Candy1.transform.position.x, Candy1.transform.position.y, Candy1.transform.position.z - .1f);
        SetLayerRecursively(wallnutDestroy.gameObject, 9);

        Transform wallnutDestroy1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
        wallnutDestroy1.transform.position = new Vector3(Candy2.transform.position.x, Candy2.transform.position.y, Candy2.transform.position.z - .1f);
        SetLayerRecursively(wallnutDestroy1.gameObject, 9);

        Transform wallnutDestroy2 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
        wallnutDestroy2.transform.position = new Vector3(Candy3.transform.position.x, Candy3.transform.position.y, Candy3.transform.position.z - .1f);
        SetLayerRecursively(wallnutDestroy2.gameObject, 9);

        Transform wallnutDestroy3 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
        wallnutDestroy3.transform.position = new Vector3(Candy4.transform.position.x, Candy4.transform.position.y, Candy4.transform.position.z - .1f);
        SetLayerRecursively(wallnutDestroy3.gameObject, 9);

        Transform wallnutDestroy4 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
        wallnutDestroy4.transform.position = new Vector3(Candy6.transform.position.x, Candy6.transform.position.y, Candy6.transform.position.z - .1f);
        SetLayerRecursively(wallnutDestroy4.gameObject, 9);

        
        // Four T pieces are removed and Candy2 stays on the board, changing its sprite to
        // Candy_5_Wrapper. The five-candy T thus becomes one wrapped candy at (0,-0.8).
        Destroy(Candy1);
        Destroy(Candy3);
        Destroy(Candy4);
        Destroy(Candy6);
        Candy2.GetComponent<tk2dSprite>().spriteId = Candy2.GetComponent<tk2dSprite>().GetSpriteIdByName("Candy_5_Wrapper");
        
        // The T child fades for 1.5 s, and the coroutine waits exactly that long before it
        // deactivates the T.
        iTween.FadeTo(objT, iTween.Hash("alpha", 0f, "time", 1.5f));
        yield return new WaitForSeconds(1.5f);


        // The help text switches to the second step while the gaps are refilled.
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_videoHelpLT2", 4.1f);
        objT.SetActive(false);

        // Refills the four cells the T emptied: (-0.8,-0.8) and (0.8,-0.8) get Candy_3, and
        // (0,-1.6) and (0,-2.4) get Candy_1. With Candy2 still at (0,-0.8), the grid again has 25
        // candies.
        GameObject Candy8 = GetCandy("Prefabs/GamePlay/Candy_3");
        Candy8.transform.parent = circle1.transform;
        Candy8.transform.localPosition = new Vector3(-0.8f, -0.8f, -0.02f);
        SetLayerRecursively(Candy8, 9);

        GameObject Candy13 = GetCandy("Prefabs/GamePlay/Candy_3");
        Candy13.transform.parent = circle1.transform;
        Candy13.transform.localPosition = new Vector3(0.8f, -0.8f, -0.02f);
        SetLayerRecursively(Candy13, 9);

        GameObject Candy27 = GetCandy("Prefabs/GamePlay/Candy_1");
        Candy27.transform.parent = circle1.transform;
        Candy27.transform.localPosition = new Vector3(0f, -1.6f, -0.02f);
        SetLayerRecursively(Candy27, 9);

        GameObject Candy28 = GetCandy("Prefabs/GamePlay/Candy_1");
        Candy28.transform.parent = circle1.transform;
        Candy28.transform.localPosition = new Vector3(0f, -2.4f, -0.02f);
        SetLayerRecursively(Candy28, 9);

        // Dims every candy child of circle1, the new refills included.
        foreach (Transform candy in circle1.transform)
        {
            if (candy.name.Contains("Candy_"))
            {
                candy.GetComponent<tk2dSprite>().color = dark;
            }
        }
        // The wrapped candy gets an opaque white, since the three-argument Color constructor sets
        // alpha to 1.
        Candy2.transform.GetComponent<tk2dSprite>().color = new Color(fValue(255), fValue(255), fValue(255));


        // Sets every candy, the wrapped one included, to light, so the whole board is shown at
        // full colour before the blast.
        foreach (Transform candy in circle1.transform)
        {
            if (candy.name.Contains("Candy_"))
            {
                candy.GetComponent<tk2dSprite>().color = light;
            }
        }
        yield return new WaitForSeconds(1f);
        
        // The tap animation is attached now rather than at spawn, so during the swap the hand
        // keeps its static prefab sprite. The HandAnim library is loaded from Resources each
        // cycle, and every cycle makes a new hand.
        tk2dSpriteAnimator handAnimator = hand.AddComponent<tk2dSpriteAnimator>();
        handAnimator.Library = Resources.Load("SpriteAnimations/HandAnim", typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;
        handAnimator.Play("Hand-single");


        // Lets the Hand-single clip start before the blast appears under it.
        yield return new WaitForSeconds(0.2f);
        // Blast5 goes on the wrapped candy, and then one morph effect goes on each of the 25
        // cells. Each morph name ends with the prefab of the candy it covers. For example, Candy26
        // was built from Candy_2 and gets morph-final-Candy_2, and Candy5, the Candy_7, gets
        // morph-final-Candy_7.
        Transform redVerticalStripe = ParticleSpawner.ParticlePool.Spawn("Blast5");
        redVerticalStripe.transform.position = new Vector3(Candy2.transform.position.x,Candy2.transform.position.y,Candy2.transform.position.z - .1f);
        SetLayerRecursively(redVerticalStripe.gameObject, 9);

        // Candy26 and Candy5 now fill the top two cells of the middle column (y = 0.8 and 0) above
        // the wrapped candy. Candy27 and Candy28 fill the two below it.
        Transform morphOrange = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_2");
        morphOrange.transform.position = new Vector3(Candy26.transform.position.x, Candy26.transform.position.y, Candy26.transform.position.z - .1f);
        SetLayerRecursively(morphOrange.gameObject, 9);
        
        Transform morphBlue = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_1");
        morphBlue.transform.position = new Vector3(Candy27.transform.position.x , Candy27.transform.position.y, Candy27.transform.position.z - .1f);
        SetLayerRecursively(morphBlue.gameObject, 9);

        Transform morphGreen = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
        morphGreen.transform.position = new Vector3(Candy5.transform.position.x, Candy5.transform.position.y, Candy5.transform.position.z - .1f);
        SetLayerRecursively(morphGreen.gameObject, 9);

        Transform morphRed = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
        morphRed.transform.position = new Vector3(Candy2.transform.position.x, Candy2.transform.position.y, Candy2.transform.position.z - .1f);
        SetLayerRecursively(morphRed.gameObject, 9);

        Transform morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_1");
        morph1.transform.position = new Vector3(Candy28.transform.position.x, Candy28.transform.position.y, Candy28.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        // morph1 is reused for the rest of the cells because each effect only needs its position
        // and layer set once, after which the reference is dropped.
        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_1");
        morph1.transform.position = new Vector3(Candy29.transform.position.x, Candy29.transform.position.y, Candy29.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_2");
        morph1.transform.position = new Vector3(Candy7.transform.position.x, Candy7.transform.position.y, Candy7.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_3");
        morph1.transform.position = new Vector3(Candy8.transform.position.x, Candy8.transform.position.y, Candy8.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_4");
        morph1.transform.position = new Vector3(Candy9.transform.position.x, Candy9.transform.position.y, Candy9.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_6");
        morph1.transform.position = new Vector3(Candy10.transform.position.x, Candy10.transform.position.y, Candy10.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_1");
        morph1.transform.position = new Vector3(Candy11.transform.position.x, Candy11.transform.position.y, Candy11.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_2");
        morph1.transform.position = new Vector3(Candy12.transform.position.x, Candy12.transform.position.y, Candy12.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        
        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_3");
        morph1.transform.position = new Vector3(Candy13.transform.position.x, Candy13.transform.position.y, Candy13.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_4");
        morph1.transform.position = new Vector3(Candy14.transform.position.x, Candy14.transform.position.y, Candy14.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_6");
        morph1.transform.position = new Vector3(Candy15.transform.position.x, Candy15.transform.position.y, Candy15.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_1");
        morph1.transform.position = new Vector3(Candy16.transform.position.x, Candy16.transform.position.y, Candy16.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_2");
        morph1.transform.position = new Vector3(Candy17.transform.position.x, Candy17.transform.position.y, Candy17.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_3");
        morph1.transform.position = new Vector3(Candy18.transform.position.x, Candy18.transform.position.y, Candy18.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_4");
        morph1.transform.position = new Vector3(Candy19.transform.position.x, Candy19.transform.position.y, Candy19.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
        morph1.transform.position = new Vector3(Candy20.transform.position.x, Candy20.transform.position.y, Candy20.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
        morph1.transform.position = new Vector3(Candy21.transform.position.x, Candy21.transform.position.y, Candy21.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_1");
        morph1.transform.position = new Vector3(Candy22.transform.position.x, Candy22.transform.position.y, Candy22.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_2");
        morph1.transform.position = new Vector3(Candy23.transform.position.x, Candy23.transform.position.y, Candy23.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_3");
        morph1.transform.position = new Vector3(Candy24.transform.position.x, Candy24.transform.position.y, Candy24.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_4");
        morph1.transform.position = new Vector3(Candy25.transform.position.x, Candy25.transform.position.y, Candy25.transform.position.z - .1f);
        SetLayerRecursively(morph1.gameObject, 9);

        // The candies are kept for 0.2 s so the effects start on top of them before the board
        // disappears.
        yield return new WaitForSeconds(0.2f);

        Destroy(Candy1);
        Destroy(Candy3);
        Destroy(Candy5);
        Destroy(Candy2);
        // FrontBox fades back to full opacity over 1 s while the board is cleared beneath it.
        iTween.FadeTo(front, iTween.Hash("alpha", 1f, "time", 1f));
        

        // The hand is destroyed by reference because it lives under helpRoot and the loop below
        // only looks at circle1.
        Destroy(hand);
        // Removes every remaining candy child, the refills included, so the next cycle starts on
        // an empty circle1. Unity's Destroy takes effect later in the frame, so the children being
        // enumerated stay in place during the loop.
        foreach (Transform candy in circle1.transform)
        {
            if (candy.name.Contains("Candy_"))
            {
                Destroy(candy.gameObject);
            }
        }

        // The 1 s pause matches the FrontBox fade, so the restart begins once the box is opaque
        // again.
        yield return new WaitForSeconds(1f);
        // Restarting by string name starts a new coroutine instead of looping inside this one.
        // Because the name is a string, StopCoroutine("startTAnimation") can end the cycle from
        // elsewhere.
        StartCoroutine("startTAnimation");


    }
}
