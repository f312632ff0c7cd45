/*
 * Plays two looping help-screen demos inside circle1, each built from freshly spawned candy pieces
 * whose tk2d sprites are switched to stone or jelly images. Each demo coroutine fades the FrontBox
 * cover out, sets the localized caption, lays out a small board, and then animates a hand swapping
 * two candies to complete a row of three. It then shows the blockers next to or under that row
 * breaking through sprite swaps and pooled particles. It fades the cover back in, destroys its
 * pieces and starts itself again by name. Everything is put on layer 9 so one camera setup draws
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System;

public partial class HelpAll : MonoBehaviour {

    /*--------------------------------------------------------------------------------------------------------------
    Double Stone sample video
    
    --------------------------------------------------------------------------------------------------------------*/

    IEnumerator butterEndAnim(Transform t, string id)
    {
        // After a one-second delay, spawns the pooled "butterColorStars" effect whose name ends
        // with id. It goes on layer 9, 2 units lower in z than t so it is offset toward the near
        // side of t.
        yield return new WaitForSeconds(1f);
        Transform butterflyEndAnim = ParticleSpawner.ParticlePool.Spawn("butterColorStars"+id);
        SetLayerRecursively(butterflyEndAnim.gameObject, 9);
        butterflyEndAnim.position = new Vector3(t.position.x, t.position.y, t.position.z - 2f);
    }

    /// <summary>
    /// Stone demo, which loops forever. Because it restarts itself with the string overload of
    /// StartCoroutine, StopCoroutine("startAnimation") can halt it, though only at a yield.
    /// </summary>
    IEnumerator startAnimation()
    {
        GameObject s = circle1.transform.FindChild("FrontBox").gameObject;
        // Fades the cover box out over one second while the board is built underneath, and fades
        // it back in near the end to hide the teardown.
        iTween.FadeTo(s, iTween.Hash("alpha", 0.0f, "time", 1f));
        Transform txtObj = helpDialog.transform.FindChild("HelpText");
        TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh> ();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpVideo1",4.1f);

        // Layout in circle1's local units, one cell being 0.8: Candy1 and Candy3 flank Candy4 on
        // row -0.8. Candy2 sits one row below Candy4, at x -0.01 and y -1.61, so the swap will
        // complete a row of three Candy_5.
        GameObject Candy1 = GetCandy("Prefabs/GamePlay/Candy_5");
        Candy1.transform.parent = circle1.transform;
        Candy1.transform.localPosition = new Vector3(-0.8f, -0.8f, -0.02f);
        SetLayerRecursively(Candy1, 9);

        GameObject Candy2 = GetCandy("Prefabs/GamePlay/Candy_5");
        Candy2.transform.parent = circle1.transform;
        Candy2.transform.localPosition = new Vector3(-0.01f, -1.61f, -0.02f);
        SetLayerRecursively(Candy2, 9);

        GameObject Candy3 = GetCandy("Prefabs/GamePlay/Candy_5");
        Candy3.transform.parent = circle1.transform;
        Candy3.transform.localPosition = new Vector3(0.8f, -0.8f, -0.02f);
        SetLayerRecursively(Candy3, 9);

        GameObject Candy4 = GetCandy("Prefabs/GamePlay/Candy_6");
        Candy4.transform.parent = circle1.transform;
        Candy4.transform.localPosition = new Vector3(0.0f, -0.8f, -0.02f);
        SetLayerRecursively(Candy4, 9);

        // Stones use the candy prefab with its sprite replaced. The double stone sits above the
        // match at x 0, single stones at x ±0.8 and ±1.6 on row 0. Only the three over the matched
        // cells are touched later, so the two outer ones stay as they are.
        GameObject CandyNut = GetCandy("Prefabs/GamePlay/Candy_5");
        tk2dSprite CandySprite = CandyNut.GetComponent<tk2dSprite>();
        CandySprite.spriteId = CandySprite.GetSpriteIdByName("DoubleStoneBlock");
        CandyNut.transform.parent = circle1.transform;
        CandyNut.transform.localPosition = new Vector3(0f, 0f, -0.02f);
        SetLayerRecursively(CandyNut, 9);

        GameObject CandyNut1 = GetCandy("Prefabs/GamePlay/Candy_5");
        tk2dSprite CandySprite1 = CandyNut1.GetComponent<tk2dSprite>();
        CandySprite1.spriteId = CandySprite1.GetSpriteIdByName("SingleStoneBlock");
        CandyNut1.transform.parent = circle1.transform;
        CandyNut1.transform.localPosition = new Vector3(-0.8f, 0f, -0.02f);
        SetLayerRecursively(CandyNut1, 9);

        GameObject CandyNut2 = GetCandy("Prefabs/GamePlay/Candy_5");
        tk2dSprite CandySprite2 = CandyNut2.GetComponent<tk2dSprite>();
        CandySprite2.spriteId = CandySprite2.GetSpriteIdByName("SingleStoneBlock");
        CandyNut2.transform.parent = circle1.transform;
        CandyNut2.transform.localPosition = new Vector3(0.8f, 0f, -0.02f);
        SetLayerRecursively(CandyNut2, 9);

        GameObject CandyNut3 = GetCandy("Prefabs/GamePlay/Candy_5");
        tk2dSprite CandySprite3 = CandyNut3.GetComponent<tk2dSprite>();
        CandySprite3.spriteId = CandySprite3.GetSpriteIdByName("SingleStoneBlock");
        CandyNut3.transform.parent = circle1.transform;
        CandyNut3.transform.localPosition = new Vector3(1.6f, 0f, -0.02f);
        SetLayerRecursively(CandyNut3, 9);

        GameObject CandyNut4 = GetCandy("Prefabs/GamePlay/Candy_5");
        tk2dSprite CandySprite4 = CandyNut4.GetComponent<tk2dSprite>();
        CandySprite4.spriteId = CandySprite4.GetSpriteIdByName("SingleStoneBlock");
        CandyNut4.transform.parent = circle1.transform;
        CandyNut4.transform.localPosition = new Vector3(-1.6f, 0f, -0.02f);
        SetLayerRecursively(CandyNut4, 9);

        yield return new WaitForSeconds(1f);

        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand")); 
        hand.transform.parent = helpRoot.transform;
        // The hand starts 0.25 to the right of Candy2 at a fixed world z of -8.1, tilted 45
        // degrees, and then slides up with Candy2.
        hand.transform.position = new Vector3(Candy2.transform.position.x + 0.25f, Candy2.transform.position.y, -8.1f);
        hand.transform.eulerAngles = new Vector3(0, 0, 45);
        SetLayerRecursively(hand, 9);
        iTween.MoveTo(hand, iTween.Hash("y", Candy4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        // Both targets are read in this same frame, before either tween has moved anything, so
        // Candy2 goes to row -0.8 and Candy4 drops to Candy2's old row. The 0.5 s tween time
        // matches the wait that follows.
        iTween.MoveTo(Candy2, iTween.Hash("y", Candy4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        iTween.MoveTo(Candy4, iTween.Hash("y", Candy2.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none)); 

        yield return new WaitForSeconds(0.5f);
        // Stone reaction once the swap lands: the double stone loses a layer and becomes a single
        // stone. The singles at x -0.8 and 0.8 turn into Candy_3 and Candy_4 sprites, looked up
        // through CandySprite. Each spot gets a "wallnut particles" burst 0.1 lower in z.
        CandySprite.spriteId = CandySprite.GetSpriteIdByName("SingleStoneBlock");
        Transform wallnutDestroy = ParticleSpawner.ParticlePool.Spawn("wallnut particles");
        wallnutDestroy.transform.position = new Vector3(CandyNut.transform.position.x , CandyNut.transform.position.y, 
            CandyNut.transform.position.z-0.1f);
        SetLayerRecursively(wallnutDestroy.gameObject, 9);

        CandySprite1.spriteId = CandySprite.GetSpriteIdByName("Candy_3");
        Transform wallnutDestroy1 = ParticleSpawner.ParticlePool.Spawn("wallnut particles");
        wallnutDestroy1.transform.position = new Vector3(CandyNut1.transform.position.x, CandyNut1.transform.position.y,
            CandyNut1.transform.position.z - 0.1f);
        SetLayerRecursively(wallnutDestroy1.gameObject, 9);

        CandySprite2.spriteId = CandySprite.GetSpriteIdByName("Candy_4");
        Transform wallnutDestroy2 = ParticleSpawner.ParticlePool.Spawn("wallnut particles");
        wallnutDestroy2.transform.position = new Vector3(CandyNut2.transform.position.x, CandyNut2.transform.position.y,
            CandyNut2.transform.position.z - 0.1f);
        SetLayerRecursively(wallnutDestroy2.gameObject, 9);

        // A morph burst is placed on each of the three matched candies before they are destroyed,
        // so the effect appears where the pieces vanish.
        Transform x1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
        x1.transform.position = new Vector3(Candy1.transform.position.x, Candy1.transform.position.y,
            Candy1.transform.position.z - 0.1f);
        SetLayerRecursively(x1.gameObject, 9);

        Transform x2 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
        x2.transform.position = new Vector3(Candy2.transform.position.x, Candy2.transform.position.y, Candy2.transform.position.z - 0.1f);
        SetLayerRecursively(x2.gameObject, 9);

        Transform x3 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
        x3.transform.position = new Vector3(Candy3.transform.position.x, Candy3.transform.position.y,Candy3.transform.position.z - 0.1f);
        SetLayerRecursively(x3.gameObject, 9);

        // Destroy takes effect at the end of the frame, so the particle positions read above are
        // already fixed.
        Destroy(Candy1);
        Destroy(Candy2);
        Destroy(Candy3);
        yield return new WaitForSeconds(1.5f);
        iTween.FadeTo(s, iTween.Hash("alpha", 1.0f, "time", 1f));
        yield return new WaitForSeconds(1f);
        Destroy(hand);
        // Removing children while enumerating circle1 works because Destroy is deferred to the end
        // of the frame. Candy1 to Candy3 were already destroyed, so the names matching "Candy_"
        // here are the remaining pieces.
        foreach (Transform t in circle1.transform)
        {
            if (t.name.Contains("Candy_"))
            {
                Destroy(t.gameObject);
            }
        }
        // Restart comes after the cover has finished fading in. The new run executes synchronously
        // up to its first wait, so the cover starts fading out again in this same frame.
        StartCoroutine("startAnimation");
    }
    /// <summary>
    /// Jelly demo, looping the same way and with the same timing as the stone demo. It uses Candy_6
    /// for the match and jelly sprites under the row instead of stones beside it.
    /// </summary>
    IEnumerator startJellyAnimation()
    {
        string Jelly = "Jelly";
        string DoubleJelly = "DoubleJelly";
        // When s_episodeScreen reports special mode, the "C" variants of both jelly sprite names
        // are used for the whole run, including the reset steps below.
        if (s_episodeScreen.IsSpecialMode)
        {
            Jelly = "JellyC";
            DoubleJelly = "DoubleJellyC";
        }

        GameObject s = circle1.transform.FindChild("FrontBox").gameObject;
        iTween.FadeTo(s, iTween.Hash("alpha", 0.0f, "time", 1f));
        Transform txtObj = helpDialog.transform.FindChild("HelpText");
        TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh> ();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpVideo2",4.1f);

        // Same cell layout as the stone demo, but the three matching candies are Candy_6 and the
        // piece swapped away is Candy_5.
        GameObject Candy1 = GetCandy("Prefabs/GamePlay/Candy_6");
        Candy1.transform.parent = circle1.transform;
        Candy1.transform.localPosition = new Vector3(-0.8f, -0.8f, -0.02f);
        SetLayerRecursively(Candy1, 9);

        GameObject Candy2 = GetCandy("Prefabs/GamePlay/Candy_6");
        Candy2.transform.parent = circle1.transform;
        Candy2.transform.localPosition = new Vector3(-0.01f, -1.61f, -0.02f);
        SetLayerRecursively(Candy2, 9);

        GameObject Candy3 = GetCandy("Prefabs/GamePlay/Candy_6");
        Candy3.transform.parent = circle1.transform;
        Candy3.transform.localPosition = new Vector3(0.8f, -0.8f, -0.02f);
        SetLayerRecursively(Candy3, 9);

        GameObject Candy4 = GetCandy("Prefabs/GamePlay/Candy_5");
        Candy4.transform.parent = circle1.transform;
        Candy4.transform.localPosition = new Vector3(0.0f, -0.8f, -0.02f);
        SetLayerRecursively(Candy4, 9);

        GameObject CandyNut = GetCandy("Prefabs/GamePlay/Candy_5");
        tk2dSprite CandySprite = CandyNut.GetComponent<tk2dSprite>();
        CandySprite.spriteId = CandySprite.GetSpriteIdByName(Jelly);
        CandyNut.transform.parent = circle1.transform;
        // Jelly tiles share row -0.8 with the candies but use z -0.015 against the candies' -0.02,
        // so the two layers never sit at the same depth. A single jelly lies under the centre
        // cell, doubles under x ±0.8.
        CandyNut.transform.localPosition = new Vector3(0f, -0.8f, -0.015f);
        SetLayerRecursively(CandyNut, 9);

        GameObject CandyNut1 = GetCandy("Prefabs/GamePlay/Candy_5");
        tk2dSprite CandySprite1 = CandyNut1.GetComponent<tk2dSprite>();
        CandySprite1.spriteId = CandySprite1.GetSpriteIdByName(DoubleJelly);
        CandyNut1.transform.parent = circle1.transform;
        CandyNut1.transform.localPosition = new Vector3(-0.8f, -0.8f, -0.015f);
        SetLayerRecursively(CandyNut1, 9);

        GameObject CandyNut2 = GetCandy("Prefabs/GamePlay/Candy_5");
        tk2dSprite CandySprite2 = CandyNut2.GetComponent<tk2dSprite>();
        CandySprite2.spriteId = CandySprite2.GetSpriteIdByName(DoubleJelly);
        CandyNut2.transform.parent = circle1.transform;
        CandyNut2.transform.localPosition = new Vector3(0.8f, -0.8f, -0.015f);
        SetLayerRecursively(CandyNut2, 9);

        yield return new WaitForSeconds(1f);

        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        hand.transform.parent = helpRoot.transform;
        hand.transform.position = new Vector3(Candy2.transform.position.x + 0.25f, Candy2.transform.position.y, -8.1f);
        hand.transform.eulerAngles = new Vector3(0, 0, 45);
        SetLayerRecursively(hand, 9);
        iTween.MoveTo(hand, iTween.Hash("y", Candy4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        iTween.MoveTo(Candy2, iTween.Hash("y", Candy4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        iTween.MoveTo(Candy4, iTween.Hash("y", Candy2.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));

        yield return new WaitForSeconds(0.5f);
        // Jelly reaction: the centre tile is already single jelly and is destroyed below. The two
        // double tiles are set to single jelly, looked up through CandySprite, which leaves one
        // layer showing. Each spot gets a "glass break" burst 0.1 lower in z.
        CandySprite.spriteId = CandySprite.GetSpriteIdByName(Jelly);
        Transform wallnutDestroy = ParticleSpawner.ParticlePool.Spawn("glass break");
        wallnutDestroy.transform.position = new Vector3(CandyNut.transform.position.x, CandyNut.transform.position.y,
            CandyNut.transform.position.z - 0.1f);
        SetLayerRecursively(wallnutDestroy.gameObject, 9);

        CandySprite1.spriteId = CandySprite.GetSpriteIdByName(Jelly);
        Transform wallnutDestroy1 = ParticleSpawner.ParticlePool.Spawn("glass break");
        wallnutDestroy1.transform.position = new Vector3(CandyNut1.transform.position.x,CandyNut1.transform.position.y,
            CandyNut1.transform.position.z - 0.1f);
        SetLayerRecursively(wallnutDestroy1.gameObject, 9);

        CandySprite2.spriteId = CandySprite.GetSpriteIdByName(Jelly);
        Transform wallnutDestroy2 = ParticleSpawner.ParticlePool.Spawn("glass break");
        wallnutDestroy2.transform.position = new Vector3(CandyNut2.transform.position.x, CandyNut2.transform.position.y,
            CandyNut2.transform.position.z - 0.1f);
        SetLayerRecursively(wallnutDestroy2.gameObject, 9);

        // Only the centre jelly is removed; the side tiles stay as single jelly until the cleanup
        // loop. Candy4 also stays in Candy2's old slot until then.
        Destroy(CandyNut);
        Destroy(Candy1);
        Destroy(Candy2);
        Destroy(Candy3);
        yield return new WaitForSeconds(1.5f);
        iTween.FadeTo(s, iTween.Hash("alpha", 1.0f, "time", 1f));
        yield return new WaitForSeconds(1f);
        Destroy(hand);
        foreach (Transform t in circle1.transform)
        {
            if (t.name.Contains("Candy_"))
            {
                Destroy(t.gameObject);
            }
        }

        // Restarts this demo by name after the cover is back at full alpha, giving the same
        // endless loop as the stone demo.
        StartCoroutine("startJellyAnimation");

    }
}
