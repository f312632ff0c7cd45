/*
 * Runs a four-step scripted tutorial on the GamePlay board attached to the same object. Each step
 * dims the board with a translucent backdrop and pulls chosen cells and their candies forward in
 * z, with a mask behind each one. It also removes colliders from nearby cells so only the intended
 * cells respond. Start builds step one; finish1Start2, finish2Start3, finish3Start4 and finish4End
 * expect to run in that order, because each restores exactly the cells the step before it changed
 * and then starts the next coroutine. All overlay objects are children of helpRoot, so a step is
 * cleared by destroying those children. Step two's OK button tap, caught through the gesture
 * events, schedules step three, and finishThisHelp removes everything at the end.
 */
using UnityEngine;

public class HelpMatchPlusPower : MonoBehaviour {
    /// <summary>
    /// Scratch reference reused for whichever cell is being lifted, restored or stripped of its
    /// collider; its value between calls means nothing.
    /// </summary>
    private Transform block;
    /// <summary>
    /// Scratch reference to the candy of the cell being moved, overwritten for each cell in turn.
    /// </summary>
    private Transform candy;
    /// <summary>
    /// Holds only the last mask created; cleanup relies on each mask being parented under helpRoot,
    /// not on this field.
    /// </summary>
    private GameObject maskBg;
    /// <summary>
    /// Parent of every overlay object; the finish methods clear a step by destroying its children,
    /// and finishThisHelp destroys it whole.
    /// </summary>
    private GameObject helpRoot;
    /// <summary>
    /// GamePlay component on this same GameObject, giving access to _BlockList and to the
    /// game-input switches.
    /// </summary>
    private GamePlay ccms;
    /// <summary>
    /// Assigned only in Start2; Start3 and Start4 declare locals of the same name, so this field
    /// keeps step two's dialog.
    /// </summary>
    private GameObject helpDialog;
    /// <summary>
    /// First highlighted cell of the current step, used as the anchor for its mask, the hand
    /// position and HandAnim.
    /// </summary>
    private Transform block1;
    /// <summary>
    /// Second highlighted cell in the two steps that animate the hand between two cells (Start and
    /// Start4).
    /// </summary>
    private Transform block2;

    /// <summary>
    /// Camera that OnTouchUpEvent uses to turn screen positions into rays.
    /// </summary>
    private Camera boardCam;

    // Use this for initialization
    void Start () {
        // Found by name once; if no object has that name, GameObject.Find returns null and this
        // line throws.
        boardCam = GameObject.Find("Camera-Gameplay").GetComponent <Camera>();
        ccms = transform.GetComponent<GamePlay>();

        // The overlay root sits at local z -0.3 under the gameplay root, and every overlay
        // position below is relative to it.
        helpRoot = new GameObject("HelpMatchPlusPower");
        helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
        helpRoot.transform.localPosition = new Vector3(0,0, -0.3f);

        // The backdrop gets a BoxCollider2D sized to its sprite, is tinted to 60% opacity and is
        // placed at local z -6.
        GameObject blackBg = Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg")) as GameObject;
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        blackBg.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);



        // Layering used in every step: block z -2, candy -2.5, mask -5.5, backdrop -6, dialog
        // -7.6, hand and OK button -8. Each mask copies its block's local x and y.
        block1 = ccms._BlockList[2][3]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);
        candy = ccms._BlockList[2][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);

        block2 = ccms._BlockList[3][3]._Block;
        block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2);
        candy = ccms._BlockList[3][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);

        // Cells [1][3], [2][2] and [2][4] surround [2][3] together with [3][3]. They are lifted
        // here too, but they lose their colliders at 85.
        block = ccms._BlockList[1][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
        candy = ccms._BlockList[1][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[2][2]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
        candy = ccms._BlockList[2][2]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[2][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
        candy = ccms._BlockList[2][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);


        // The hand is placed 0.25 to the right of block1 and turned 45 degrees about z.
        GameObject hand = Instantiate(Resources.Load("Prefabs/GamePlay/Hand")) as GameObject;
        hand.GetComponent<tk2dSprite>().SetSprite("Hand_ down");
        hand.transform.parent = helpRoot.transform;
        hand.transform.localPosition = new Vector3(block1.localPosition.x + 0.25f, block1.localPosition.y, -8);
        hand.transform.eulerAngles = new Vector3(0, 0, 45);

        // Of the five lifted cells, only [2][3] and [3][3] keep their colliders; finish1Start2
        // re-adds exactly these three.
        block = ccms._BlockList[1][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[2][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[2][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        // This HandAnim stays on the object, and Start3 fetches it with GetComponent, so Start3
        // depends on it having been added here.
        gameObject.AddComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0.25f, 0f , 0.25f, 0.25f);

       

        // Input is enabled only after the whole overlay exists.
        ccms.EnableGameInput();
    }

    public void finish1Start2()
    {
        // Destroy is deferred to the end of the frame, so iterating helpRoot's children while
        // destroying them does not change the collection mid-loop.
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }
        // Sets the five cells lifted in Start back to z 0; this assumes they started at 0.
        block = ccms._BlockList[2][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[3][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[3][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[1][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[1][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[2][2]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][2]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[2][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        
        // Re-added colliders get a fixed 0.75 by 0.75 size rather than the size of the ones Start
        // removed.
        block = ccms._BlockList[1][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
        block = ccms._BlockList[2][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[2][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        // Starting the coroutine by name lets StopCoroutine with the same string stop it.
        StartCoroutine("Start2");
    }

    /// <summary>
    /// Keeps input off until canBeSwiped reports true, polling once per frame, then for one more
    /// second of scaled time. For example, if the board settles after 0.4 s, the overlay appears at
    /// about 1.4 s.
    /// </summary>
    System.Collections.IEnumerator Start2()
    {  
        ccms.DisableGameInput();
        while (!ccms.canBeSwiped())
        {
            yield return null;
        }
        ccms.DisableGameInput();

        yield return new WaitForSeconds(1.0f);

        ccms.EnableGameInput();

        // Rebuilds the backdrop exactly as Start does, since finish1Start2 destroyed the previous
        // one.
        GameObject blackBg = Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg")) as GameObject;
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        blackBg.transform.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);

        // Step two highlights only [2][3], and no hand is shown.
        block1 = ccms._BlockList[2][3]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);
        candy = ccms._BlockList[2][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
        // Removing [2][3]'s collider leaves the OK button as the way to advance from this step;
        // finish2Start3 re-adds the collider.
        block = ccms._BlockList[2][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        helpDialog = Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1")) as GameObject;
        helpDialog.transform.parent = helpRoot.transform;
        // Step two's dialog is stored in the field; its OK button is parented to it, so both go
        // when helpRoot is cleared.
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(620, 180);
        helpBox helpbox = helpDialog.GetComponent<helpBox>();
        helpbox.OverwriteAniamtions = true;
        helpbox.LandscapeScale = new Vector3(0.8f, 0.8f, 1);
        helpbox.UpdatePosition = true;
        helpbox.UpdateToCameraPosition = false;
        helpbox.LandScapePosition = new Vector3(0.4f, -0.8f, -7.6f);
        helpbox.PortraitPosition = new Vector3(0.2f, -0.82f, -7.6f);

        // Only LandscapeRight and Portrait set a position; any other orientation leaves the dialog
        // where the prefab placed it.
        if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeRight)
        {
            helpDialog.transform.localPosition = helpbox.LandScapePosition;
        }
        else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            helpDialog.transform.localPosition = helpbox.PortraitPosition;
        }

        TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_helppluspower1", 5);
        helpText.characterSize = 0.095f;
        helpText.transform.localPosition = new Vector3(0.7f, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
        // The child objects HelpText and girl must exist in the prefab; FindChild returns null
        // otherwise and the next line throws.
        Transform girlObj = helpDialog.transform.FindChild("girl");
        girlObj.localPosition = new Vector3(-2.6f, 0.3f, girlObj.localPosition.z);
        
        GameObject okBtn = Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple")) as GameObject;
        okBtn.transform.parent = helpDialog.transform;
        okBtn.transform.localPosition = new Vector3(0, -1.27f, -8);
        Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
        okBtnTxt.gameObject.AddComponent<LocaleText>();
        okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok", 0);
        // x and y scale start at 0, so the button is invisible and cannot be tapped at first.
        okBtn.transform.localScale = new Vector3(0, 0, okBtn.transform.localScale.z);

        // Scaling from 0 to 0 over 1 second leaves the button hidden and works as a one-second
        // delay that ignores timeScale. On completion iTween calls EnableOkBtn on this GameObject
        // with the button as its argument.
        iTween.ScaleTo(okBtn, iTween.Hash("x", 0, "y", 0, "time", 1, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", transform.gameObject, "oncompleteparams", okBtn));

        ccms.EnableGameInput();
    }

    /// <summary>
    /// Only [2][3] is restored, because Start2 lifted and stripped just that cell.
    /// </summary>
    public void finish2Start3()
    {
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }

        block = ccms._BlockList[2][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[2][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        StartCoroutine("Start3");
    }

    /// <summary>
    /// Unlike Start2 and Start4, this step does not wait for canBeSwiped; it only pauses one second
    /// with input off.
    /// </summary>
    System.Collections.IEnumerator Start3()
    {
        ccms.DisableGameInput();
       
        ccms.DisableGameInput();

        yield return new WaitForSeconds(1.0f);

        ccms.EnableGameInput();

        GameObject blackBg = Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg")) as GameObject;
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        blackBg.transform.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);

        block1 = ccms._BlockList[2][3]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);
        candy = ccms._BlockList[2][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);

        // The hand is mirrored, turned -45 degrees and placed 0.25 below block1.
        GameObject hand = Instantiate(Resources.Load("Prefabs/GamePlay/Hand")) as GameObject;
        hand.transform.parent = helpRoot.transform;
        hand.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y - 0.25f, -8);
        hand.transform.GetComponent<tk2dSprite>().FlipX = true;
        hand.transform.eulerAngles = new Vector3(0, 0, -45);

        // [2][3] keeps the collider finish2Start3 gave it; its neighbours [2][2], [2][4] and
        // [3][3] lose theirs.
        block = ccms._BlockList[2][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[2][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[3][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());



        // This local shadows the helpDialog field, which still points at step two's dialog,
        // already destroyed.
        GameObject helpDialog = Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1")) as GameObject;
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(620, 180);
        helpBox helpbox = helpDialog.GetComponent<helpBox>();
        helpbox.OverwriteAniamtions = true;
        helpbox.LandscapeScale = new Vector3(0.8f, 0.8f, 1);
        helpbox.UpdatePosition = true;
        helpbox.UpdateToCameraPosition = false;
        helpbox.LandScapePosition = new Vector3(0.4f, -0.8f, -7.6f);
        helpbox.PortraitPosition = new Vector3(0.2f, -0.82f, -7.6f);
        if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeRight)
        {
            helpDialog.transform.localPosition = helpbox.LandScapePosition;
        }
        else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            helpDialog.transform.localPosition = helpbox.PortraitPosition;
        }

        TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_helppluspower2", 5);
        helpText.characterSize = 0.095f;
        helpText.transform.localPosition = new Vector3(0.7f, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
        Transform girlObj = helpDialog.transform.FindChild("girl");
        girlObj.localPosition = new Vector3(-2.6f, 0.3f, girlObj.localPosition.z);

        // Reuses the HandAnim added in Start, with block1 as both endpoints and negative offsets,
        // so the gesture stays on a single cell.
        gameObject.GetComponent<HandAnim>().StartHandAnim(block1, block1, hand, 0, -0.15f, -0.25f, -0.25f);

        ccms.EnableGameInput();
    }

    /// <summary>
    /// Restores [2][3] to z 0 and gives back colliders to the three cells Start3 stripped.
    /// </summary>
    public void finish3Start4()
    {
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }

        block = ccms._BlockList[2][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[2][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[2][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[3][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        StartCoroutine("Start4");
    }

    System.Collections.IEnumerator Start4()
    {
        ccms.DisableGameInput();
        // As in Start2, the overlay waits until the board reports it can be swiped, then waits one
        // more second.
        while (!ccms.canBeSwiped())
        {
            yield return null;
        }
        ccms.DisableGameInput();

        yield return new WaitForSeconds(1.0f);

        ccms.EnableGameInput();


        GameObject blackBg = Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg")) as GameObject;
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        blackBg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);



        // Step four highlights [3][3] and [4][3], with the hand animating between them as in step
        // one.
        block1 = ccms._BlockList[3][3]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);
        candy = ccms._BlockList[3][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);

        block2 = ccms._BlockList[4][3]._Block;
        block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2);
        candy = ccms._BlockList[4][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        maskBg = Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask")) as GameObject;
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);



        GameObject hand = Instantiate(Resources.Load("Prefabs/GamePlay/Hand")) as GameObject;
        hand.GetComponent<tk2dSprite>().SetSprite("Hand_ down");
        hand.transform.parent = helpRoot.transform;
        hand.transform.localPosition = new Vector3(block1.localPosition.x + 0.25f, block1.localPosition.y, -8);
        hand.transform.eulerAngles = new Vector3(0, 0, 45);

        // Strips the cells around [3][3] other than [4][3]; finish4End re-adds these three
        // colliders.
        block = ccms._BlockList[2][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[3][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[3][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());


        GameObject helpDialog = Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1")) as GameObject;
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(620, 180);
        helpBox helpbox = helpDialog.GetComponent<helpBox>();
        helpbox.OverwriteAniamtions = true;
        helpbox.LandscapeScale = new Vector3(0.8f, 0.8f, 1);
        helpbox.UpdatePosition = true;
        helpbox.UpdateToCameraPosition = false;
        // This step's dialog sits higher, at y 1.94 instead of about -0.8.
        helpbox.LandScapePosition = new Vector3(0.4f, 1.94f, -7.6f);
        helpbox.PortraitPosition = new Vector3(0.2f, 1.94f, -7.6f);
        if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeRight)
        {
            helpDialog.transform.localPosition = helpbox.LandScapePosition;
        }
        else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            helpDialog.transform.localPosition = helpbox.PortraitPosition;
        }

        TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_helppluspower3", 5);
        helpText.characterSize = 0.095f;
        helpText.transform.localPosition = new Vector3(0.7f, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
        Transform girlObj = helpDialog.transform.FindChild("girl");
        girlObj.localPosition = new Vector3(-2.6f, 0.3f, girlObj.localPosition.z);

        
        // Adds a new HandAnim instead of fetching the one Start added.
        gameObject.AddComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0.25f, 0f, 0.25f, 0.25f);



        ccms.EnableGameInput();
    }


    /// <summary>
    /// Restores the two cells Start4 lifted and the three colliders it removed, then ends the
    /// tutorial 1.5 s later in scaled time. Invoke finds finishThisHelp by its name string.
    /// </summary>
    public void finish4End()
    {
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }

        block = ccms._BlockList[3][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[3][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[4][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[4][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[2][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[3][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[3][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);



        Invoke("finishThisHelp", 1.5f);
    }

    /// <summary>
    /// Called by iTween when the one-second hold in Start2 ends; grows the button to full size in
    /// 0.4 s, ignoring timeScale.
    /// </summary>
    void EnableOkBtn(GameObject okBtn)
    {
        iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
    }

    /// <summary>
    /// Sets the layer on the object and then on every descendant, depth-first.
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
    /// Subscribing here and unsubscribing in OnDisable keeps the static gesture events from calling
    /// this component after it is disabled or destroyed.
    /// </summary>
    private void OnEnable()
    {
        // Touch release and mouse release both go to the same handler.
        Gesture.onTouchUpE += OnTouchUpEvent;
        Gesture.onMouse1UpE += OnTouchUpEvent;
    }

    private void OnDisable()
    {
        Gesture.onTouchUpE -= OnTouchUpEvent;
        Gesture.onMouse1UpE -= OnTouchUpEvent;
    }

    private void OnTouchUpEvent(Vector2 pos)
    {
        Ray ray = boardCam.ScreenPointToRay (pos);
        // 1 << 8 is 256, a mask selecting only layer 8; the ray is checked up to 10 units.
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10.0f, 1 << 8);
        if (hit.collider != null)
        {
            // Unity names instantiated prefab copies with a "(Clone)" suffix, so this matches the
            // OK button from Start2, and only while global touch is available.
            if (hit.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable())
            {
                // Touch is blocked for 0.6 s and game input turned off, and finish2Start3 runs 0.5
                // s later; it destroys the button along with the rest of the overlay.
                GameController.instance.DisableTouchForDelay(0.6f);
                GameController.instance.AddButtonTouchEffect(hit.transform, true);
                ccms.DisableGameInput();

                Invoke("finish2Start3", 0.5f);


            }
        }
    }

    /// <summary>
    /// Destroying helpRoot also destroys every overlay child. Destroying this component triggers
    /// OnDisable, which removes the gesture handlers.
    /// </summary>
    public void finishThisHelp()
    {
        Destroy(helpRoot);
        Destroy(transform.GetComponent<HelpMatchPlusPower>());
    }
}
