/*
 * Runs a three-stage tutorial overlay as a component on the same object as GamePlay. Start waits
 * one second, then builds the first stage under a new helpRoot object parented to the gameplay
 * root, with an animated hand pointing at btn9. The public methods finish1Start2 and finish2Start3
 * advance the stages: each destroys every child of helpRoot and rebuilds new content there, the
 * second highlighting the board cell at _BlockList[5][4]. In the last stage, a tap on the OK
 * button is caught through the Gesture events; it resets helpPowerOpenGiftStage on GamePlay,
 * restores the cell's depth and removes both helpRoot and this component.
 */
using UnityEngine;
using System.Collections;

public class HelpPowerOpenGift : MonoBehaviour
{
    
    /// <summary>
    /// block and block1 both end up holding the same transform, _BlockList[5][4]._Block, and are
    /// re-read from the board each time they are used.
    /// </summary>
    private Transform block;
    private Transform candy;
    
    /// <summary>
    /// Holds the latest BgBoxMask instance; it is parented under helpRoot, so clearing helpRoot's
    /// children destroys it.
    /// </summary>
    private GameObject maskBg;
    
    /// <summary>
    /// Container for every object a stage creates, so one loop over its children clears a stage and
    /// one Destroy in finishThisEnd clears everything.
    /// </summary>
    private GameObject helpRoot;
    
    /// <summary>
    /// GamePlay on this same object; it supplies the board cells and the input enable/disable
    /// calls.
    /// </summary>
    private GamePlay ccms;
    
    private GameObject btn9;
    
    private Transform block1;
    private Transform block2;
    
    private Camera boardCam;
    
    /// <summary>
    /// Kept as a field so OnOrientationChanged can reposition it. Once stage 1 is cleared, Unity
    /// reports the destroyed object as null, and the handler then does nothing.
    /// </summary>
    private GameObject hand_new;//help hand for current orientation
    
    /// <summary>
    /// Runs as a coroutine. The camera, GamePlay and btn9 references are taken before the
    /// one-second wait, so the touch handler can use them early. The overlay is built only after
    /// the wait, and game input is enabled at the end.
    /// </summary>
    IEnumerator Start()
    {
        boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
        ccms = transform.GetComponent<GamePlay>();
        btn9 = GameObject.Find("btn9");
        yield return new WaitForSeconds(1f);
        
        helpRoot = new GameObject("HelpPowerOpenGift");
        helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
        helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);
        
        // First of two full-screen BlackBg layers: tinted to 60% alpha, moved to layer 9 and set
        // at z -7.5. AddComponent<BoxCollider2D> on an object with a sprite sizes the box to the
        // sprite's bounds.
        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.layer = 9;
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y,  -7.5f);
        
       
        // The second layer is fully transparent (alpha 0), stays on the prefab's layer and sits at
        // z -6, so it adds a collider without darkening anything.
        blackBg =  (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        sr = blackBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y,  -6f);
        btn9 = GameObject.Find("btn9");
        // btn9's collider is switched on, and the button moves to z -8.5, more negative than
        // either layer at -7.5 and -6.
        btn9.GetComponent<CircleCollider2D>().enabled = true;
        btn9.transform.localPosition = new Vector3(btn9.transform.localPosition.x, btn9.transform.localPosition.y, - 8.5f);
        hand_new = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));

        hand_new.layer = 9;
        hand_new.transform.parent = helpRoot.transform;
        
        GameObject helpDialog =  (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
        SetLayerRecursively(helpDialog, 9);
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0.5f, -1.3f, -7.6f);
        // The dialog sits at (0.5, -1.3) under helpRoot, sized 500 by 200. Its text gets a
        // LocaleText with id helpPowerOpenGift2.
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(500, 200);
        TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerOpenGift2", 4f);
        helpText.transform.localPosition = new Vector3(0.2f, 0, -0.02f);
        Transform girl = helpDialog.transform.FindChild("girl");
        girl.localPosition = new Vector3(-2.6f, 0.13f, -1);
        //help dialog end
        
        SetLayerRecursively(btn9, 9);
        // The hand is placed from btn9's world position. In landscape it goes 1 unit left, rotated
        // 270 degrees, sliding +0.3 in x. In portrait it goes 0.7 above, rotated 180, sliding +0.3
        // in y. Each tween ping-pongs every 0.5 s. Any other orientation leaves the hand where it
        // spawned, with no tween. OnOrientationChanged repeats this same placement.
        if(OrientationDetector.instance.currentOrientation == ScreenOrientation.Landscape)
        {
            hand_new.transform.position = new Vector3(btn9.transform.position.x - 1, btn9.transform.position.y, btn9.transform.position.z - 0.1f);
            hand_new.transform.eulerAngles = new Vector3(0, 0, 270f);
            iTween.MoveTo(hand_new, iTween.Hash("x", hand_new.transform.position.x + 0.3f, "time",0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
        }
        else if(OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            hand_new.transform.position = new Vector3(btn9.transform.position.x, btn9.transform.position.y + 0.7f, btn9.transform.position.z - 0.1f);
            hand_new.transform.eulerAngles = new Vector3(0, 0, 180f);
            iTween.MoveTo(hand_new, iTween.Hash("y", hand_new.transform.position.y + 0.3f, "time",0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
        }
        ccms.EnableGameInput();
    }
    
    /// <summary>
    /// Depth-first: sets the layer on the object and on every descendant present at call time.
    /// Children added later keep their own layer.
    /// </summary>
    void SetLayerRecursively(GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
  
        foreach (Transform child in gameObject.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }
    
    /// <summary>
    /// Destroy is deferred to the end of the frame, so the loop walks helpRoot's children
    /// unchanged. The objects Start2 adds afterward are not in that loop and survive. btn9 goes
    /// back to z -0.1, behind the new overlay.
    /// </summary>
    public void finish1Start2()
    {
        foreach(Transform child in helpRoot.transform)
            Destroy(child.gameObject);
        
        btn9.transform.localPosition = new Vector3(btn9.transform.localPosition.x, btn9.transform.localPosition.y, - 0.1f);

        Start2();
    }
    
    /// <summary>
    /// Builds stage 2 at once, without the delay used by stages 1 and 3, then re-enables input.
    /// </summary>
    void Start2()
    {
        // Dim layer at 60% alpha and z -6. Unlike stage 1's layers, it keeps the prefab's layer.
        GameObject blackBg1 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg1.transform.parent = helpRoot.transform;
        blackBg1.AddComponent<BoxCollider2D>();
        SpriteRenderer sr1 = blackBg1.GetComponent<SpriteRenderer>();
        sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 0.6f);
        blackBg1.transform.localPosition = new Vector3(blackBg1.transform.localPosition.x, blackBg1.transform.localPosition.y,  -6f);
        
        // Raises the cell's block to z -2 and its candy to -2.5, from a resting z of 0.
        // finish2Start3 and finishThisEnd put both back to 0.
        block = ccms._BlockList[5][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, - 2);
        candy = ccms._BlockList[5][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, - 2.5f);
        
        // HandAnim is flipped horizontally, tilted -45 degrees and placed 0.25 left of the cell at
        // z -8.
        GameObject hand1 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
        hand1.transform.parent = helpRoot.transform;
        hand1.transform.localPosition = new Vector3(block.localPosition.x - 0.25f, block.localPosition.y, - 8);
        hand1.transform.GetComponent<tk2dSprite>().FlipX = true;
        hand1.transform.eulerAngles = new Vector3(0, 0, -45f);
        // The mask is centred on the cell's local x and y at z -5.5.
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, - 5.5f);

        // HelpBox2 at (0, 1.7), sized 630 by 350. Its text moves down to y -0.8 and uses id
        // helpPowerOpenGift1.
        GameObject helpDialog =  (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0, 1.7f, -7.6f);
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(630, 350);
        GameObject helpText = helpDialog.transform.FindChild("HelpText").gameObject;
        TextMesh helpTextMesh = helpText.GetComponent<TextMesh>();
        helpTextMesh.transform.localPosition = new Vector3(0,-0.8f, helpTextMesh.transform.localPosition.z);
        helpTextMesh.gameObject.AddComponent<LocaleText>();
        helpTextMesh.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerOpenGift1", 6.2f);
        //create another title for EN
        if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
        {
            GameObject newTitle = GameObject.Instantiate(helpText) as GameObject;
            newTitle.transform.parent = helpDialog.transform;
            TextMesh newTitleMesh = newTitle.GetComponent<TextMesh>();
            newTitleMesh.transform.localPosition = new Vector3(0.71f, 0.8f, -0.02f);
            newTitleMesh.gameObject.AddComponent<LocaleText>();
            newTitleMesh.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerOpenGiftTitle", 0);
        }
        // The girl is hidden. The divider line is shown, centred, at 80% width.
        helpDialog.transform.FindChild("girl").gameObject.SetActive(false);
        GameObject FindLine = helpDialog.transform.FindChild("line").gameObject;
        FindLine.SetActive(true);
        FindLine.transform.localPosition = new Vector3(0, 0, FindLine.transform.localPosition.z);
        FindLine.transform.localScale = new Vector3(0.8f, 1, 1);
        GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
        circle.SetActive(true);
        // The circle sits at x -1.8 when an EN title is present, and at x 0 otherwise.
        if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
        {
            circle.transform.localPosition = new Vector3(-1.8f, 0.8f, circle.transform.localPosition.z);
        }
        else
        {
            circle.transform.localPosition = new Vector3(0f, 0.8f, circle.transform.localPosition.z);
        }
        // The icon sprite is chosen by the name seassorIcon. It is nested in the circle, 0.01 in
        // front of it.
        GameObject powerObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/powerImg"));
        tk2dSprite sprite = powerObj.GetComponent<tk2dSprite>();
        sprite.spriteId = sprite.GetSpriteIdByName("seassorIcon");
        powerObj.transform.parent = circle.transform;
        powerObj.transform.localPosition = new Vector3(0, 0, -0.01f);
        
        ccms.EnableGameInput();
    }
    
    /// <summary>
    /// Clears stage 2 and returns the cell to z 0 before Start3 runs, which raises it again after
    /// its own one-second wait.
    /// </summary>
    public void finish2Start3()
    {
        foreach(Transform child in helpRoot.transform)
            Destroy(child.gameObject);
        block = ccms._BlockList[5][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        candy = ccms._BlockList[5][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
        StartCoroutine(Start3());
    }

    /// <summary>
    /// Input is disabled for the wait and stays off through this stage. Only the OK tap in
    /// OnTouchUpEvent enables it again.
    /// </summary>
    IEnumerator Start3()
    {
        ccms.DisableGameInput();
        yield return new WaitForSeconds(1f);
        GameObject blackBg =  (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y,  -6f);
        
        // The same cell as stage 2: the block goes to -2 and the candy to -2.5, with the mask at
        // -5.5 on the cell's x and y.
        block1 = ccms._BlockList[5][4]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, - 2);
        candy = ccms._BlockList[5][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, - 2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, - 5.5f);
        
        // A plain Hand, rotated 90 degrees and placed 0.5 right of the cell. Its tween is started
        // at the end of this method.
        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        hand.transform.parent = helpRoot.transform;
        hand.transform.localPosition = new Vector3(block1.localPosition.x + 0.5f, block1.localPosition.y, - 8);
        hand.transform.eulerAngles = new Vector3(0, 0, 90f);
        
        // HelpBox2 at (0, 2), sized 600 by 400, with text id helpSU2. The girl is hidden and the
        // circle moves to (-2.1, 1.17).
        GameObject helpDialog =  (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0, 2, -7.6f);
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600, 400);
        Transform txtObj = helpDialog.transform.FindChild("HelpText");
        txtObj.transform.localPosition = new Vector3(0, -0.1f, txtObj.transform.localPosition.z);
        TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpSU2", 5.5f);
        Transform girl = helpDialog.transform.FindChild("girl");
        girl.gameObject.SetActive(false);
        GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
        circle.SetActive(true);
        circle.transform.parent = helpDialog.transform;
        circle.transform.localPosition = new Vector3(-2.1f, 1.17f, circle.transform.localPosition.z);
        // A candy is put in the first circle, and the circle is then cloned three times.
        // Instantiate appends "(Clone)" only to the new root's name, so each copy's child keeps
        // the name Candy_1(Clone), and FindChild uses that to swap its sprite. The circles end up
        // at x -2.1, -0.7, 0.7 and 2.1, a spacing of 1.4.
        GameObject Candy =  (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
        tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite>();
        CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_6_Stripe_Side");
        Candy.transform.parent = circle.transform;
        Candy.transform.localPosition = new Vector3(0, 0, -0.01f);
        GameObject circle1 = GameObject.Instantiate(circle) as GameObject;
        circle1.transform.parent = helpDialog.transform;
        circle1.transform.localPosition = new Vector3(-0.7f, 1.17f, -0.01f);    
        Candy = circle1.transform.FindChild("Candy_1(Clone)").gameObject;
        CandySprite = Candy.GetComponent<tk2dSprite>();
        CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_6_Wrapper");
        GameObject circle2 = GameObject.Instantiate(circle) as GameObject;
        circle2.transform.parent = helpDialog.transform;
        circle2.transform.localPosition = new Vector3(0.7f, 1.17f, -0.01f);    
        Candy = circle2.transform.FindChild("Candy_1(Clone)").gameObject;
        CandySprite = Candy.GetComponent<tk2dSprite>();
        CandySprite.spriteId = CandySprite.GetSpriteIdByName("butterflyMain");
        GameObject circle3 = GameObject.Instantiate(circle) as GameObject;
        circle3.transform.parent = helpDialog.transform;
        circle3.transform.localPosition = new Vector3(2.1f, 1.17f, -0.01f);    
        Candy = circle3.transform.FindChild("Candy_1(Clone)").gameObject;
        CandySprite = Candy.GetComponent<tk2dSprite>();
        CandySprite.spriteId = CandySprite.GetSpriteIdByName("Candy_6_Fish_Moves");
        // The OK button is the object OnTouchUpEvent looks for by the name btnPurple(Clone). Its
        // position is set while it has no parent, and assigning transform.parent afterwards keeps
        // that world position.
        GameObject okBtn =  (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
        okBtn.transform.localPosition = new Vector3(0, 0.68f, -8);
        Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
        okBtnTxt.gameObject.AddComponent<LocaleText>();
        okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok", 0);
        okBtn.transform.parent = helpRoot.transform;
        
        // The hand ping-pongs toward the cell's local x plus 1.5 every 0.5 s.
        iTween.MoveTo(hand, iTween.Hash("x", block1.transform.localPosition.x + 1.5f, "time",0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
   
        
    }//start3
    
    /// <summary>
    /// Each subscription is paired with a removal in OnDisable. Destroying this component runs
    /// OnDisable, so finishThisEnd also unsubscribes.
    /// </summary>
    void OnEnable()
    {
        Gesture.onTouchUpE += OnTouchUpEvent;
        Gesture.onMouse1UpE += OnTouchUpEvent;
        OrientationDetector.OnOrientationChanged += OnOrientationChanged;
    }

    void OnDisable()
    {
        Gesture.onTouchUpE -= OnTouchUpEvent;
        Gesture.onMouse1UpE -= OnTouchUpEvent;
        OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
    }
    
    /// <summary>
    /// Re-runs Start's landscape and portrait placement from btn9's current position. It stops the
    /// running tween first, so the new one starts from the new spot.
    /// </summary>
    void OnOrientationChanged(ScreenOrientation currentOrientation)
    {
        if(hand_new != null)
        {
            iTween.Stop(hand_new);
            if(currentOrientation == ScreenOrientation.Landscape)
            {
                hand_new.transform.position = new Vector3(btn9.transform.position.x - 1, btn9.transform.position.y, btn9.transform.position.z - 0.1f);
                hand_new.transform.eulerAngles = new Vector3(0, 0, 270f);
                iTween.MoveTo(hand_new, iTween.Hash("x", hand_new.transform.position.x + 0.3f, "time",0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
            }
            else if(currentOrientation == ScreenOrientation.Portrait)
            {
                hand_new.transform.position = new Vector3(btn9.transform.position.x, btn9.transform.position.y + 0.7f, btn9.transform.position.z - 0.1f);
                hand_new.transform.eulerAngles = new Vector3(0, 0, 180f);
                iTween.MoveTo(hand_new, iTween.Hash("y", hand_new.transform.position.y + 0.3f, "time",0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
            }
        }
    }
    
    /// <summary>
    /// Both touch-up and mouse-button-1-up events arrive here with a screen position, turned into a
    /// ray through boardCam.
    /// </summary>
    void OnTouchUpEvent(Vector2 pos)
    {
        Ray touchRay = boardCam.ScreenPointToRay((Vector3)pos);
        // The mask 256 is 1 << 8, so only colliders on layer 8 within 10 units count. The hit must
        // also be named btnPurple(Clone), the name Instantiate gives the OK button.
        RaycastHit2D hit = Physics2D.Raycast(touchRay.origin, touchRay.direction, 10, 256);
        if(hit.collider != null && hit.transform.name.Equals("btnPurple(Clone)"))
        {
            // Only acts when GameController allows touches. It then blocks touches for 0.6 s,
            // plays the button effect, enables game input and zeroes helpPowerOpenGiftStage.
            if(GameController.instance.isTouchAvailable())
            {
                ccms.EnableGameInput();
                GameController.instance.DisableTouchForDelay(0.6f);
                GameController.instance.AddButtonTouchEffect(hit.transform, true);
                ccms.helpPowerOpenGiftStage = 0;
                // Invoke looks the method up by its string name after 0.5 s, so renaming
                // finishThisEnd stops it from running.
                Invoke("finishThisEnd", 0.5f);
            }
        }
    }
    
    /// <summary>
    /// Destroys helpRoot with all its descendants and returns the cell's block and candy to z 0. It
    /// then destroys this component, which runs OnDisable.
    /// </summary>
    public void finishThisEnd()
    {
        Object.Destroy(helpRoot);
        block = ccms._BlockList[5][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        candy = ccms._BlockList[5][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
        Object.Destroy(transform.GetComponent<HelpPowerOpenGift>());
    }

}//end of class
