/*
 * Runs a staged tutorial over the match board. Each stage dims the screen with a 60%-alpha
 * backdrop and moves chosen cells forward in z, from 0 to -2 for blocks and -2.5 for candies. It
 * places a mask prefab at each of those cells, strips colliders from the surrounding cells and
 * shows a localized help box, with a hand pointing at the move. The stages must run in order:
 * Start, finish1Start2 (then the Start2 coroutine), finish3Start4 (then Start4), and finish4End.
 * Each finish method deletes the previous stage's objects under helpRoot, puts the lifted cells
 * back at z 0 and restores the colliders it removed, before building the next stage. The fields
 * block, candy and maskBg are scratch references overwritten at every step, while helpRoot, block1
 * and block2 carry state between stages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpMatch5 : MonoBehaviour
{
    /// <summary>
    /// Scratch reference to whichever cell block is being lifted, lowered or having its collider
    /// changed; only the last assignment survives.
    /// </summary>
    Transform block;
    /// <summary>
    /// Scratch reference to the candy transform of the cell currently being moved in z.
    /// </summary>
    Transform candy;
    /// <summary>
    /// Holds only the most recent mask; earlier masks stay reachable only as children of helpRoot,
    /// which is how they get destroyed.
    /// </summary>
    GameObject maskBg;
    /// <summary>
    /// Parent of every overlay object; destroying its children clears one stage, and destroying it
    /// ends the tutorial.
    /// </summary>
    GameObject helpRoot;
    /// <summary>
    /// GamePlay component on this same object; its _BlockList is indexed twice, and each entry
    /// exposes a block transform and a candy.
    /// </summary>
    GamePlay ccms;
    /// <summary>
    /// First cell of the swap pair that the hand animation moves between; reassigned in Start4 for
    /// the second pair.
    /// </summary>
    Transform block1;
    /// <summary>
    /// Second cell of the swap pair; in stage one it is [4][3], in stage four [4][4].
    /// </summary>
    Transform block2;
    /// <summary>
    /// Builds stage one, a swap between [3][3] and [4][3] that completes a run of five in the first
    /// index 4.
    /// </summary>
    void Start()
    {
        ccms = transform.GetComponent<GamePlay>();
        helpRoot = new GameObject("HelpMatch5");
        // Every overlay object is parented here, so the z values set below are relative to a root
        // sitting at -0.3 under GamePlayRoot.
        helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
        helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);
        // The backdrop keeps its prefab colour and only gets alpha 0.6; it is put at z -6, between
        // the masks at -5.5 and the help box at -7.6.
        GameObject AllBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        AllBg.transform.parent = helpRoot.transform;
        AllBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = AllBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        AllBg.transform.localPosition = new Vector3(AllBg.transform.localPosition.x, AllBg.transform.localPosition.y, -6);
        // Lifting pattern used throughout: block to z -2, its candy to -2.5 so the candy stays
        // half a unit in front of its own block, and a mask at the same x,y at z -5.5.
        block1 = ccms._BlockList[3][3]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
        candy = ccms._BlockList[3][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
        // The hand sits 0.25 left of block1 at z -8, in front of everything else, and is mirrored
        // and tilted -45 degrees.
        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        hand.transform.parent = helpRoot.transform;
        hand.transform.localPosition = new Vector3(block1.localPosition.x - 0.25f, block1.localPosition.y, -8f);
        hand.transform.GetComponent<tk2dSprite>().FlipX = true;
        hand.transform.eulerAngles = new Vector3(0, 0, -45);
        // [4][3] differs from [3][3] by one in the first index, so the two lifted cells are
        // neighbours.
        block2 = ccms._BlockList[4][3]._Block;
        block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2f);
        candy = ccms._BlockList[4][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);


        // Cells [4][1], [4][2], [4][4] and [4][5] are lifted as well, so together with [4][3] the
        // highlighted cells are [4][1] to [4][5], five in a row.
        block = ccms._BlockList[4][1]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
        candy = ccms._BlockList[4][1]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[4][2]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
        candy = ccms._BlockList[4][2]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[4][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
        candy = ccms._BlockList[4][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[4][5]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
        candy = ccms._BlockList[4][5]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);



        // Eight colliders are removed: the four run cells, plus [3][2], [3][4], [2][3] and [5][3].
        // Every cell adjacent to [3][3] or [4][3] except the pair itself loses hit testing.
        // finish1Start2 re-adds exactly this set.
        block = ccms._BlockList[4][1]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[4][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[4][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[4][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[3][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[3][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[2][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[5][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        // Help box at a fixed local spot below centre, with its sliced sprite resized to 560 by
        // 180.
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
        go.transform.parent = helpRoot.transform;
        go.transform.localPosition = new Vector3(-0.35f, -2.5f, -7.6f);
        go.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(560, 180);
        // LocaleText is added before GetComponent fetches it, so the lookup on the next lines
        // finds the new component.
        TextMesh text = go.transform.FindChild("HelpText").GetComponent<TextMesh>();
        text.transform.localPosition = new Vector3(-0.4f, text.transform.localPosition.y, text.transform.localPosition.z);
        text.gameObject.AddComponent<LocaleText>();
        text.characterSize = 0.095f;
        text.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help51", 4);
        // The girl sprite is moved to the right side of the box and switched to the "girl-left"
        // frame.
        Transform girl = go.transform.FindChild("girl");
        girl.localPosition = new Vector3(2.62f, 0.27f, girl.localPosition.z);
        var girl_animtion = girl.gameObject.GetComponent<tk2dSprite>();
        girl_animtion.SetSprite("girl-left");
        // HandAnim is added only here; Start4 later fetches it with GetComponent instead of adding
        // another, so this call must have run first.
        gameObject.AddComponent<HandAnim>().StartHandAnim(block1, block2, hand, -0.25f, 0, -0.25f, -0.25f);
        // Each descendant of an objective child is set to UILayer, then the child itself is set
        // back to BackgroundLayer; swapping these two lines would leave everything on UILayer.
        GameObject objectiveContainer = transform.FindChild("GamePlayUI/ObjectiveContainer").gameObject;
        foreach (Transform child in objectiveContainer.transform)
        {
            child.gameObject.SetLayerRecursively(LayerMask.NameToLayer("UILayer"));
            child.gameObject.layer = LayerMask.NameToLayer("BackgroundLayer");
        }
         // Input is enabled only after the overlay and collider changes are in place.
         ccms.EnableGameInput();
    }
    /// <summary>
    /// Ends stage one and starts stage two; it undoes Start's layer, z and collider changes before
    /// handing off to the Start2 coroutine.
    /// </summary>
    public void finish1Start2()
    {
        GameObject objectiveContainer = transform.FindChild("GamePlayUI/ObjectiveContainer").gameObject;
        foreach (Transform child in objectiveContainer.transform)
        {
            // Every descendant goes back to BackgroundLayer, undoing the UILayer assignment made
            // in Start.
            child.gameObject.SetLayerRecursively(LayerMask.NameToLayer("BackgroundLayer"));
        }
        // Destroy is deferred to the end of the frame, so removing children while enumerating
        // helpRoot does not disturb the loop.
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }

        // All six cells lifted in Start return to z 0, level with the rest of the board.
        block = ccms._BlockList[3][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        candy = ccms._BlockList[3][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
        block = ccms._BlockList[4][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        candy = ccms._BlockList[4][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);

        block = ccms._BlockList[4][1]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        candy = ccms._BlockList[4][1]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
        block = ccms._BlockList[4][2]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        candy = ccms._BlockList[4][2]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);

        block = ccms._BlockList[4][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        candy = ccms._BlockList[4][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);

        block = ccms._BlockList[4][5]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        candy = ccms._BlockList[4][5]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);

        // The eight colliders removed in Start come back, each with a fixed size of 0.75 by 0.75.
        block = ccms._BlockList[4][1]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[4][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[4][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[4][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[3][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[3][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[2][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[5][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        // Started by name, so renaming Start2 stops the coroutine from starting.
        StartCoroutine("Start2");
    }
    /// <summary>
    /// Stage two: after waiting for the board to settle, it shows a larger help box and lifts
    /// [4][3] alone, surrounded by cells without colliders.
    /// </summary>
    IEnumerator Start2()
    {
        // Input stays off while polling, so the player cannot act until canBeSwiped reports true
        // and the one-second pause has passed.
        ccms.DisableGameInput();
        // Polls once per frame; if canBeSwiped never returns true, stage two is never built.
        while (!ccms.canBeSwiped())
        {
            yield return null;
        }
        ccms.DisableGameInput();
        yield return new WaitForSeconds(1);
        ccms.EnableGameInput();

        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
        // HelpBox2 is scaled to 0.8 for both orientations and sized 500 by 350, with the main text
        // 0.7 below its centre using key help53.
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
        go.transform.parent = helpRoot.transform;
        go.transform.localPosition = new Vector3(0, 2, -7.6f);
        go.GetComponent<helpBox>().OrigionalScale = new Vector3(0.8f, 0.8f, 1);
        go.GetComponent<helpBox>().LandscapeScale = new Vector3(0.8f, 0.8f, 1);
        go.GetComponent<helpBox>().OverwriteAniamtions = true;
        go.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(500, 350);
        GameObject GoHelpText = go.transform.FindChild("HelpText").gameObject;
        TextMesh text = GoHelpText.GetComponent<TextMesh>();
        text.transform.localPosition = new Vector3(0, -0.7f, text.transform.localPosition.z);
        text.gameObject.AddComponent<LocaleText>();
        text.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help53", 4.5f);


        // The girl is hidden in this box; a line and a circle child are shown instead.
        Transform girl = go.transform.FindChild("girl");
        girl.gameObject.SetActive(false);
        // For the English locale only, the help text object is cloned and the clone gets key
        // help52 near the top right. The circle below moves to x -1.72 only in that locale, so
        // both branches must stay in step.
        if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
        {
            GameObject helpTextObj = GameObject.Instantiate(GoHelpText) as GameObject;
            helpTextObj.transform.parent = go.transform;
            TextMesh helpText = helpTextObj.GetComponent<TextMesh>();
            helpText.transform.localPosition = new Vector3(0.46f, 0.96f, -0.02f);
            helpText.gameObject.AddComponent<LocaleText>();
            helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help52", 0);
        }

        GameObject line = go.transform.FindChild("line").gameObject;
        line.SetActive(true);
        line.transform.localPosition = new Vector3(0, 0.27f, line.transform.localPosition.z);
        line.transform.localScale = new Vector3(0.8f, 1, 1);
        GameObject circle = go.transform.FindChild("circle").gameObject;
        circle.SetActive(true);
        if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
            circle.transform.localPosition = new Vector3(-1.72f, 0.93f, circle.transform.localPosition.z);
        else
            circle.transform.localPosition = new Vector3(0, 0.93f, circle.transform.localPosition.z);

        // A candy prefab showing the "butterflyMain" sprite is placed inside the circle, 0.01 in
        // front of it.
        GameObject Candy = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
        tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>();
        CandySprite.spriteId = CandySprite.GetSpriteIdByName("butterflyMain");
        Candy.transform.parent = circle.transform;
        Candy.transform.localPosition = new Vector3(0, 0f, -0.01f);


        // Only [4][3] is lifted in this stage; the hand uses the HandAnim prefab, not Hand, and no
        // HandAnim component call is made for it.
        block = ccms._BlockList[4][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
        candy = ccms._BlockList[4][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
        hand.transform.parent = helpRoot.transform;
        hand.transform.localPosition = new Vector3(block.localPosition.x - 0.25f, block.localPosition.y, -8f);
        hand.transform.GetComponent<tk2dSprite>().FlipX = true;
        hand.transform.eulerAngles = new Vector3(0, 0, -45);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        // [4][2], [3][3], [4][4] and [5][3] are the four cells adjacent to [4][3]; with their
        // colliders gone, [4][3] is the only one of the five still hit-testable. finish3Start4
        // restores these four.
        block = ccms._BlockList[4][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[3][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[4][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[5][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

    }
    /// <summary>
    /// Ends stage two and starts stage four: clears the overlay, returns [4][3] to z 0 and re-adds
    /// the four colliders removed in Start2.
    /// </summary>
    public void finish3Start4()
    {
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }

        block = ccms._BlockList[4][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        candy = ccms._BlockList[4][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);

        block = ccms._BlockList[4][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[3][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[4][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[5][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        // Started by name, so renaming Start4 stops the coroutine from starting.
        StartCoroutine("Start4");
    }
    /// <summary>
    /// Stage four: highlights a swap between [4][3] and [4][4], which differ by one in the second
    /// index.
    /// </summary>
    IEnumerator Start4()
    {
        // Yielding defers the build to a later frame, after the children destroyed by
        // finish3Start4 have actually been removed.
        yield return new WaitForSeconds(0);


        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
        // HelpBox1 again, now near the top at y 2.15, sized 580 by 180, with key help54 at
        // character size 0.09.
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
        go.transform.parent = helpRoot.transform;
        go.transform.localPosition = new Vector3(0, 2.15f, -7.6f);
        go.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(580, 180);

            TextMesh text = go.transform.FindChild("HelpText").GetComponent<TextMesh>();
        text.gameObject.AddComponent<LocaleText>();
        text.characterSize = 0.09f;
        text.transform.localPosition = new Vector3(0.61f, text.transform.localPosition.y, text.transform.localPosition.z);
            text.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help54", 4.5f);
      
        // The girl moves to the left side here, the opposite side from stage one.
        go.transform.FindChild("girl").localPosition = new Vector3(-2.51f,0.28f, go.transform.FindChild("girl").localPosition.z);


        block1 = ccms._BlockList[4][3]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
        candy = ccms._BlockList[4][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
        // The hand sits 0.25 below block1, tilted +45 degrees and not mirrored, unlike the
        // stage-one hand.
        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        hand.transform.parent = helpRoot.transform;
        hand.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y - 0.25f, -8f);
        hand.transform.eulerAngles = new Vector3(0, 0, 45);
        block2 = ccms._BlockList[4][4]._Block;
        block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2f);
        candy = ccms._BlockList[4][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
        // Six colliders are removed: [3][3], [5][3] and [4][2] next to [4][3], and [3][4], [5][4]
        // and [4][5] next to [4][4]. Only the pair stays hit-testable; finish4End restores exactly
        // these six.
        block = ccms._BlockList[4][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[3][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[3][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[4][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[5][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[5][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        // Reuses the HandAnim added in Start; if that component were gone, GetComponent would
        // return null and this call would throw.
        gameObject.GetComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0, -0.25f, 0.25f, -0.25f);
    }
    /// <summary>
    /// Final step: removes the whole overlay, returns the stage-four pair to z 0, restores the six
    /// colliders and removes this script.
    /// </summary>
    public void finish4End()
    {
        // Destroying helpRoot takes every remaining overlay child with it, so no per-child loop is
        // needed here.
        Destroy(helpRoot);
        block = ccms._BlockList[4][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        candy = ccms._BlockList[4][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);

        block = ccms._BlockList[4][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        candy = ccms._BlockList[4][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);

        block = ccms._BlockList[4][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[3][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[3][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[4][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[5][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[5][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        // Removes this component; every stage method depends on helpRoot, which has just been
        // destroyed, so none of them can run again on this instance.
        Destroy(transform.GetComponent<HelpMatch5>());
    }
}
