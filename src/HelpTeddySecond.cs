/*
 * Runs a scripted tutorial on the board held by the GamePlay component on the same object. Start
 * dims the screen with a semi-transparent background and a dialog, moves cells [0][4], [1][4] and
 * [2][4] and their candies to negative z with a mask over each, and points a hand at [0][4]. It
 * then removes the BoxCollider2D from nearby cells, so [0][4] is the only one of them that keeps
 * its collider. finish1Start2, when called, tears that overlay down, restores z and colliders, and
 * starts Start2, which waits for the board and builds the same overlay pointing at [2][4].
 * finish2Start3 or a tap on the purple button ends the tutorial through finishThisHelp, or the tap
 * moves on by name when helpTeddySecondStage is 4.
 */
using UnityEngine;
using System.Collections;

public class HelpTeddySecond : MonoBehaviour {


    /// <summary>
    /// Scratch reference, reassigned to each cell in turn; after any method it holds only the last
    /// cell handled.
    /// </summary>
    Transform block;
    Transform candy;
    /// <summary>
    /// Overwritten by every new mask, so it refers only to the most recent one; all masks are
    /// children of helpRoot and go away with it.
    /// </summary>
    GameObject maskBg;
    /// <summary>
    /// Parent of every overlay object; clearing its children removes the current overlay, and
    /// destroying it removes the tutorial's visuals entirely.
    /// </summary>
    GameObject helpRoot;
    /// <summary>
    /// Board component read for _BlockList, input control, swipe readiness and
    /// helpTeddySecondStage.
    /// </summary>
    GamePlay ccms;
    Transform block1;
    Transform block2;
    Camera boardCam;
    void Start()
    {
        // GameObject.Find searches only active objects by exact name, so the gameplay camera must
        // be active and named this when Start runs, or the GetComponent call throws.
        boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();

        ccms = transform.GetComponent<GamePlay>();
        helpRoot = new GameObject("HelpTeddySecond");
        // GamePlayController.instance must already be set when Start runs; the overlay lives under
        // the gameplay root, not under this object.
        helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
        helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);

        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        // Gives the dim background a 2D collider so it can be hit by 2D raycasts.
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        // Keeps the prefab's RGB and only sets alpha to 0.6.
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);

        GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0, 0, -7.6f);
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(510, 180);
        GameObject helptextObj = helpDialog.transform.FindChild("HelpText").gameObject;

        TextMesh helpText = helptextObj.GetComponent<TextMesh>();
        helpText.transform.localPosition = new Vector3(0.4f, 0, helpText.transform.localPosition.z);
        helpText.gameObject.AddComponent<LocaleText>();
        // Text id and the 3.5f argument are passed to LocaleText as they stand; Start2 reuses the
        // same id.
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpTeddy1", 3.5f);
        GameObject GirlObj = helpDialog.transform.FindChild("girl").gameObject;
        GirlObj.transform.localPosition = new Vector3(-2.3f, 0.15f, GirlObj.transform.localPosition.z);

        // Each highlighted cell gets block z -2 and candy z -2.5, so the candy sits at a more
        // negative z than its block, with a mask at -5.5 under helpRoot.
        block = ccms._BlockList[0][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
        candy = ccms._BlockList[0][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
        hand.transform.parent = helpRoot.transform;
        // Offset (-0.2, -0.36) from the block's local x and y; z -8 is the most negative z of the
        // overlay pieces.
        hand.transform.localPosition = new Vector3(block.localPosition.x - 0.2f, block.localPosition.y - 0.36f, -8);
        hand.transform.GetComponent<tk2dSprite>().FlipX = true;
        hand.transform.eulerAngles = new Vector3(0, 0,-45);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[1][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
        candy = ccms._BlockList[1][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[2][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
        candy = ccms._BlockList[2][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        // [0][4] is absent from this list, so among these cells only the pointed one keeps its
        // collider.
        block = ccms._BlockList[1][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[2][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[0][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[0][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[1][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[1][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
      
    }

    /// <summary>
    /// Undoes Start: clears the overlay, returns the three cells to z 0, restores the six removed
    /// colliders, then hands over to Start2.
    /// </summary>
    public void finish1Start2()
    {
        // Destroy is deferred to the end of the frame, so destroying while iterating the children
        // is fine; Start2 adds new children only after waiting at least one second.
        foreach (Transform child in helpRoot.transform) {
            Destroy(child.gameObject);
        }

     

        block = ccms._BlockList[0][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[0][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[1][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[1][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[2][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[1][4]._Block;
        // Start destroyed the original collider, so a new one is added with a fixed 0.75 by 0.75
        // size.
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[2][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[0][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[0][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[1][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[1][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        // Started by name, so it can also be stopped with StopCoroutine("Start2").
        StartCoroutine("Start2");


    }
    /// <summary>
    /// Second step: blocks input until the board can be swiped, pauses, then rebuilds the dialog
    /// and masks with the hand on [2][4].
    /// </summary>
    IEnumerator Start2()
    {
        ccms.DisableGameInput();
        // Polls once per frame; if canBeSwiped is already true, no frame is skipped here.
        while(!ccms.canBeSwiped())
        {
            yield return null;
        }
        // Disabled again after the wait, so any enabling during the wait is overridden for the
        // one-second pause, which runs on scaled time.
        ccms.DisableGameInput();
        yield return new WaitForSeconds(1);
        ccms.EnableGameInput();

        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);

        GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0, 0, -7.6f);
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(510, 180);
        GameObject helptextObj = helpDialog.transform.FindChild("HelpText").gameObject;

        TextMesh helpText = helptextObj.GetComponent<TextMesh>();
        helpText.transform.localPosition = new Vector3(0.4f, 0, helpText.transform.localPosition.z);
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpTeddy1", 3.5f);
        GameObject GirlObj = helpDialog.transform.FindChild("girl").gameObject;
        GirlObj.transform.localPosition = new Vector3(-2.3f, 0.15f, GirlObj.transform.localPosition.z);

        // Same layout as Start but pointing at [2][4], with the hand's y offset -0.15 instead of
        // -0.36.
        block = ccms._BlockList[2][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
        candy = ccms._BlockList[2][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
        hand.transform.parent = helpRoot.transform;
        hand.transform.localPosition = new Vector3(block.localPosition.x - 0.2f, block.localPosition.y - 0.15f, -8);
        hand.transform.GetComponent<tk2dSprite>().FlipX = true;
        hand.transform.eulerAngles = new Vector3(0, 0, -45);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[1][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
        candy = ccms._BlockList[1][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[0][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
        candy = ccms._BlockList[0][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        // This time [2][4] is the cell left out, so it is the only one of these that keeps its
        // collider.
        block = ccms._BlockList[1][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[0][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[0][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[0][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[1][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[1][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

    }
    /// <summary>
    /// Undoes Start2 the same way finish1Start2 undoes Start, then ends the tutorial instead of
    /// opening another step.
    /// </summary>
    public void finish2Start3() {
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }




        block = ccms._BlockList[0][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[0][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[1][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[1][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[2][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        // Restores exactly the six colliders Start2 removed; [2][4] kept its own.
        block = ccms._BlockList[1][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[0][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[0][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[0][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[1][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[1][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        // Resets the board's stage to 0 before scheduling the teardown, as the purple button's
        // non-4 branch does.
        ccms.helpTeddySecondStage = 0;
        Invoke("finishThisHelp", 0.5f);
    }

    /// <summary>
    /// Scales the given button to x and y of 1 over 0.4 seconds, ignoring Time.timeScale, so it
    /// animates even while the game is paused.
    /// </summary>
    void EnableOkBtn(GameObject okBtn)
    {

        iTween.ScaleTo(okBtn, iTween.Hash(
            "x", 1,
            "y", 1,
            "time", 0.4f, "ignoretimescale", true));
    }

    void OnEnable()
    {
        // Touch release and mouse release both end in OnTouchUpEvent.
        Gesture.onTouchUpE += new Gesture.TouchUpHandler(OnTouchUpEvent);
        Gesture.onMouse1UpE += new Gesture.Mouse1UpHandler(OnTouchUpEvent);
    }

    void OnDisable()
    {
        // Removing a new delegate works because delegate equality compares target and method, so
        // it matches the one added in OnEnable.
        Gesture.onTouchUpE -= new Gesture.TouchUpHandler(OnTouchUpEvent);
        Gesture.onMouse1UpE -= new Gesture.Mouse1UpHandler(OnTouchUpEvent);
    }
    /// <summary>
    /// Receives the screen position of a release and acts only on the purple button.
    /// </summary>
    void OnTouchUpEvent(Vector2 pos)
    {

        Ray ray = boardCam.ScreenPointToRay(pos);
        // Casts up to distance 10 from the camera ray's origin, counting only colliders on layers
        // in bit mask 256; with no hit, hit2D.collider is null.
        RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 10, 256);

   
            if (hit2D.collider != null)
            {

                // Unity appends "(Clone)" to instantiated objects, so this matches an instantiated
                // copy of btnPurple, not the prefab name itself.
                if (hit2D.transform.name.Equals("btnPurple(Clone)"))
                {

                    // Touch is then locked for 0.6 seconds, so a second tap cannot queue another
                    // Invoke before the 0.5-second one fires.
                    if (GameController.instance.isTouchAvailable())
                    {
                        GameController.instance.DisableTouchForDelay(0.6f);
                        GameController.instance.AddButtonTouchEffect(hit2D.transform, true);
                        // Stage 4 moves on to finish3Start4, looked up by name on this component;
                        // any other stage resets to 0 and closes the tutorial.
                        if (ccms.helpTeddySecondStage == 4)
                        {
                            Invoke("finish3Start4", 0.5f);
                        }
                        else
                        {
                            ccms.helpTeddySecondStage = 0;
                            Invoke("finishThisHelp", 0.5f);
                        }

                    }

                }



            }

        

    }
    /// <summary>
    /// Destroys the overlay root with all its children, then this component; destroying the
    /// component calls OnDisable, which unsubscribes the gesture handlers, and stops its running
    /// coroutines.
    /// </summary>
    public void finishThisHelp()
    {
        Destroy(helpRoot);
        Destroy(transform.GetComponent<HelpTeddySecond>());
    }


}
