/*
 * Runs a guided match-3 tutorial on top of the GamePlay component on the same object. It
 * highlights a pair of board cells, animates a hand between them and shows a localized dialog.
 * Start builds the first step under a helpRoot container: a tinted full-screen background, masks
 * and raised z for the highlighted blocks and candies, colliders stripped from nearby cells, the
 * dialog and a HandAnim. A public finish method tears a step down by destroying helpRoot's
 * children, returning z to 0 and re-adding 0.75-unit colliders. It then starts a coroutine that
 * waits until the board can be swiped before building the next step or handing over to HelpMatch4.
 * The last step adds an OK button, and a tap on it, caught through Gesture touch-up events,
 * enables game input.
 */
using UnityEngine;
using System.Collections;

public class HelpMatch3 : MonoBehaviour
{
    /// <summary>
    /// block and candy are scratch references, reassigned for each cell as it is raised, restored
    /// or has its collider changed; only their last values remain between calls.
    /// </summary>
    private Transform block, candy;
    /// <summary>
    /// Holds only the most recently created mask; earlier masks stay reachable as children of
    /// helpRoot, which is how the finish methods destroy them.
    /// </summary>
    private GameObject maskBg;
    /// <summary>
    /// Container for every object the tutorial creates, so one loop over its children, or one
    /// Destroy call, clears a step.
    /// </summary>
    private GameObject helpRoot;
    /// <summary>
    /// Board controller taken from this same GameObject in Start; each _BlockList entry exposes a
    /// _Block transform and a _Candy object.
    /// </summary>
    private GamePlay ccms;
    /// <summary>
    /// block1 and block2 are the pair of cells the hand animates between in the current step.
    /// </summary>
    private Transform block1;
    private Transform block2;
    /// <summary>
    /// Camera used to turn touch positions into rays in OnTouchUpEvent.
    /// </summary>
    private Camera boardCam;
    /// <summary>
    /// Builds the first step. Order matters: ccms must be set before _BlockList is read, and
    /// helpRoot must exist before anything is parented to it.
    /// </summary>
    void Start()
    {
        boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
        ccms = transform.GetComponent<GamePlay>();
        helpRoot = new GameObject("HelpMatch3");
        helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
        // -300 / 1000f is float division and gives -0.3; without the f suffix, integer division
        // would give 0.
        helpRoot.transform.localPosition = new Vector3(0, 0, -300 / 1000f);
        // black background
        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        // Z values used in this step: blocks -2, candies -2.5, masks -5.5, overlay -6, dialog
        // -7.6, hand -8. finish1Start2 puts the raised blocks and candies back to 0.
        blackBg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
        // First highlighted cell, [1][3]; its block and candy move to z -2 and -2.5 while keeping
        // their x and y.
        block1 = ccms._BlockList[1][3]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);
        candy = ccms._BlockList[1][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        // dark background
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        // The mask sits at the same x and y as the raised block; this pattern repeats for each
        // highlighted cell.
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
        // Hand
        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        hand.GetComponent<tk2dSprite>().SetSprite("Hand_ down");
        hand.transform.parent = helpRoot.transform;
        // The hand starts 0.25 to the right of block1 and is tilted 45 degrees.
        hand.transform.localPosition = new Vector3(block1.localPosition.x + 0.25f, block1.localPosition.y, -8);
        hand.transform.eulerAngles = new Vector3(0, 0, 45);
        // Second cell of the pair, [2][3], which differs from [1][3] by one in the first index.
        block2 = ccms._BlockList[2][3]._Block;
        block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2);
        candy = ccms._BlockList[2][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        // dark background
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
        // [2][2] and [2][4] are raised and masked too, but they are not part of the pair the hand
        // moves between.
        block = ccms._BlockList[2][2]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
        candy = ccms._BlockList[2][2]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        // dark background
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
        block = ccms._BlockList[2][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
        candy = ccms._BlockList[2][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        // dark background
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
        // Removes colliders from [1][2], [1][4], [0][3], [2][2], [2][4] and [3][3]. These are
        // every cell that differs from [1][3] or [2][3] by one in a single index, except those two
        // cells. The pair keeps its colliders, and finish1Start2 re-adds exactly these six.
        block = ccms._BlockList[1][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[1][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[0][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[2][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[2][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[3][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(570, 160);
        // The height follows block2's world y, 1.5 below it, but is applied as a local position
        // under helpRoot.
        helpDialog.transform.localPosition = new Vector3(0.37f, block2.transform.position.y - 1.5f, -7.6f);
        TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help1",5);
        helpText.transform.localPosition = new Vector3(0.41f, 0, helpText.transform.localPosition.z);
        Transform girlObj = helpDialog.transform.FindChild("girl");
        girlObj.localPosition = new Vector3(-2.77f, 0.29f, girlObj.localPosition.z);
        girlObj.transform.localScale = Vector3.one * 0.9f;
        // HandAnim is only ever added here; Start2 later fetches this same component with
        // GetComponent, so Start must have run first.
        gameObject.AddComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0.25f, 0f, 0.25f, 0.25f);
        ccms.EnableGameInput();
    }

    /// <summary>
    /// Ends the first step. It clears every child of helpRoot, though the container itself
    /// survives, returns the four raised cells to z 0, and gives the six stripped cells new
    /// colliders. It then starts finishThisHelp, which goes on to HelpMatch4 once the board can be
    /// swiped.
    /// </summary>
    public void finish1Start2()
    {
        // Destroy is deferred to the end of the frame, so removing children while iterating over
        // helpRoot.transform does not disturb the loop.
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }
        block = ccms._BlockList[1][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[1][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[2][2]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][2]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[2][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[2][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[1][2]._Block;
        // A freshly added BoxCollider2D is then fetched and its size overridden to 0.75 by 0.75.
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[1][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[0][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[2][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[2][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[3][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        // Started by name, so renaming finishThisHelp would break this call without a compile
        // error.
        StartCoroutine("finishThisHelp");
    }

    #region second

    /// <summary>
    /// Second step, for cells [6][5] and [6][6]. Input is off while canBeSwiped is polled once per
    /// frame, and stays off for one more second after it returns true. It comes back on before the
    /// overlay is rebuilt under the existing helpRoot.
    /// </summary>
    IEnumerator Start2()
    {
        ccms.DisableGameInput();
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
        blackBg.transform.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
        // Pair for this step: block1 is [6][5] and block2 is [6][6]; [4][6] and [5][6] are raised
        // and masked as well.
        block1 = ccms._BlockList[6][5]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);
        candy = ccms._BlockList[6][5]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        // dark background
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);
        block2 = ccms._BlockList[6][6]._Block;
        block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2);
        candy = ccms._BlockList[6][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        // dark background
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);
        // Hand
        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        // localPosition is set before the hand has a parent, so these values act as world
        // coordinates; assigning the parent afterwards keeps that world position.
        hand.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y - 0.25f, -8);
        hand.transform.parent = helpRoot.transform;
        // The hand is mirrored, tilted -45 degrees, and starts 0.25 below block2.
        hand.GetComponent<tk2dSprite>().FlipX = true;
        hand.transform.eulerAngles = new Vector3(0, 0, -45);
        block = ccms._BlockList[4][6]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
        candy = ccms._BlockList[4][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        // dark background
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
        block = ccms._BlockList[5][6]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);
        candy = ccms._BlockList[5][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        // dark background
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
        // Colliders come off [4][6], [5][6], [5][5], [6][4], [7][5] and [7][6]; the pair keeps its
        // own, and finish2Start3 re-adds exactly these six.
        block = ccms._BlockList[4][6]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[5][6]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[5][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[6][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[7][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[7][6]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
        helpDialog.transform.parent = helpRoot.transform;
        // The dialog is placed 3 above block2's world y, with that world value used as a local y.
        helpDialog.transform.localPosition = new Vector3(0.08f, block2.transform.position.y + 3, -7.6f);
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(620, 180);
        TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help12",5);
        helpText.characterSize = 0.095f;
        helpText.transform.localPosition = new Vector3(0.7f, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
        Transform girlObj = helpDialog.transform.FindChild("girl");
        girlObj.localPosition = new Vector3(-2.6f, 0.3f, girlObj.localPosition.z);
        // Reuses the HandAnim added in Start, this time with block2 passed first and block1
        // second.
        gameObject.GetComponent<HandAnim>().StartHandAnim(block2, block1, hand, 0f, -0.15f, -0.25f, -0.25f);
        ccms.EnableGameInput();
    }

    /// <summary>
    /// Ends the second step the way finish1Start2 ends the first, for the cells Start2 changed,
    /// then starts Start3 by name.
    /// </summary>
    public void finish2Start3()
    {
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }
        block = ccms._BlockList[6][5]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[6][5]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[6][6]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[6][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[4][6]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[4][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[5][6]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[5][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);
        block = ccms._BlockList[4][6]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[5][6]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[5][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[6][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[7][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[7][6]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        StartCoroutine("Start3");
    }

    /// <summary>
    /// Third step. It uses the same wait-for-swipe pattern as Start2, then shows a larger dialog
    /// and an OK button, with no highlighted cells or hand.
    /// </summary>
    IEnumerator Start3()
    {
        ccms.DisableGameInput();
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
        var sr = blackBg.transform.GetComponent<SpriteRenderer>();
        // Keeps the sprite's own RGB and only sets alpha to 0.6, unlike the earlier steps, which
        // set the tint to white.
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
        GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0.28f, 0, -7.6f);
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(560, 285);
        Transform txtObj = helpDialog.transform.FindChild("HelpText");
        txtObj.transform.localPosition = new Vector3(0.35f, 0.04f, txtObj.transform.localPosition.z);
        Transform girl = helpDialog.transform.FindChild("girl");
        girl.localPosition = new Vector3(-2.59f, -0.65f, girl.localPosition.z);
        TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("help13",5.5f);
        // txtObj and helpText.transform are the same transform, so this position replaces the one
        // set a few lines above.
        helpText.transform.localPosition = new Vector3(0.35f, 0.44f, helpText.transform.localPosition.z);
        helpText.characterSize = 0.09f;
        // ok button
        GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
        // Set before parenting, so (0.24, -0.78, -8) is a world position, which is kept when the
        // parent is assigned.
        okBtn.transform.localPosition = new Vector3(0.24f, -0.78f, -8);
        Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
        okBtnTxt.gameObject.AddComponent<LocaleText>();
        okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok", 0f);
        okBtn.transform.parent = helpRoot.transform;
        // The button starts at zero x and y scale.
        okBtn.transform.localScale = new Vector3(0, 0, okBtn.transform.localScale.z);
        // Scaling from 0 to 0 over 1 second acts as a one-second wait that ignores Time.timeScale.
        // On completion, iTween calls EnableOkBtn on this GameObject with okBtn as the argument.
        // Worked: the button is invisible for 1 s and reaches full size at 1.4 s.
        iTween.ScaleTo(okBtn, iTween.Hash("x", 0, "y", 0, "time", 1f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", transform.gameObject, "oncompleteparams", okBtn));
    }

    /// <summary>
    /// Reached only through iTween's oncomplete callback by name; grows the button to scale 1 over
    /// 0.4 s, also ignoring time scale.
    /// </summary>
    private void EnableOkBtn(GameObject okBtn)
    {
        iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
    }

    /// <summary>
    /// Assigns the layer to the object and then, depth first, to every descendant.
    /// </summary>
    void SetLayerRecursively(GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
            SetLayerRecursively(child.gameObject, layer);
    }

    /// <summary>
    /// While the component is enabled, both touch-up and mouse1-up events from Gesture go to
    /// OnTouchUpEvent.
    /// </summary>
    void OnEnable()
    {
        Gesture.onTouchUpE += new Gesture.TouchUpHandler(OnTouchUpEvent);
        Gesture.onMouse1UpE += new Gesture.Mouse1UpHandler(OnTouchUpEvent);
    }

    /// <summary>
    /// Unsubscribes with new delegate instances. This works because C# delegate removal matches on
    /// target and method. OnDisable also runs when finishThisHelp destroys the component.
    /// </summary>
    void OnDisable()
    {
        Gesture.onTouchUpE -= new Gesture.TouchUpHandler(OnTouchUpEvent);
        Gesture.onMouse1UpE -= new Gesture.Mouse1UpHandler(OnTouchUpEvent);
    }

    /// <summary>
    /// Casts a 2D ray from the board camera at the screen position, up to distance 10 and against
    /// layer 8 only. A hit counts only if the object is named btnPurple(Clone), the name
    /// Instantiate gives a copy of the btnPurple prefab.
    /// </summary>
    void OnTouchUpEvent(Vector2 pos)
    {
        Ray ray = boardCam.ScreenPointToRay(pos);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10, 1 << 8);
        if (hit.collider != null && hit.transform.name.Equals("btnPurple(Clone)"))
        {
            // When GameController allows touches, this blocks further touches for 0.6 s, plays the
            // button effect and enables game input; otherwise the tap is ignored.
            if (GameController.instance.isTouchAvailable())
            {
                GameController.instance.DisableTouchForDelay(0.6f);
                GameController.instance.AddButtonTouchEffect(hit.transform, true);
                ccms.EnableGameInput();
            }
        }
    }


    /// <summary>
    /// Final step of this component. It waits as Start2 does, then destroys helpRoot with
    /// everything under it, and destroys this component. Destroy takes effect at the end of the
    /// frame, so the following lines still run. helpMatch4Stage is already 1 when HelpMatch4 is
    /// added.
    /// </summary>
    IEnumerator finishThisHelp()
    {
        ccms.DisableGameInput();
        while (!ccms.canBeSwiped())
        {
            yield return null;
        }
        ccms.DisableGameInput();
        yield return new WaitForSeconds(1);
        ccms.EnableGameInput();
        Destroy(helpRoot);
        Destroy(transform.GetComponent<HelpMatch3>());
        ccms.helpMatch4Stage = 1;
        transform.gameObject.AddComponent<HelpMatch4>();
    }
    #endregion
}
