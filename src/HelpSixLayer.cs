/*
 * Runs a two-step in-game tutorial on the board, reaching the board through the GamePlay component
 * on the same GameObject. Start dims the view with a BlackBg overlay under a new helpRoot object,
 * pulls chosen cells and their candies forward in z, puts a BgBoxMask at each, strips colliders
 * from neighbouring cells, shows a help dialog and starts a HandAnim between block1 and block2.
 * finish1Start2 must be called next: it empties helpRoot, returns those cells to z 0, restores the
 * colliders and starts the Start2 coroutine, which builds the second step the same way. finish3End
 * then destroys helpRoot, restores the second step's cells and colliders, and removes this
 * component.
 */
using UnityEngine;
using System.Collections;

public class HelpSixLayer : MonoBehaviour {
    /// <summary>
    /// Scratch references reused for every cell handled (block, candy, maskBg); each method
    /// reassigns them before use, so no value carries meaning between calls.
    /// </summary>
    Transform block;
    Transform candy;
    GameObject maskBg;
    /// <summary>
    /// Parent of every object the tutorial creates, so destroying it in finish3End removes the
    /// overlay, masks, hand and dialog in one call.
    /// </summary>
    GameObject helpRoot;
    /// <summary>
    /// GamePlay on this same GameObject; _BlockList[i][j] gives each cell's _Block transform and
    /// its _Candy.
    /// </summary>
    GamePlay ccms;
    /// <summary>
    /// The two cells handed to HandAnim. Start2 reads block2 before reassigning it, so at that
    /// moment it still holds the cell set in Start.
    /// </summary>
    Transform block1;
    Transform block2;

    void Start() {
        // Throws later if no GamePlay sits on this GameObject, since every step reads the board
        // through ccms.
        ccms = transform.GetComponent<GamePlay>();

        helpRoot = new GameObject("HelpSixLayer");
        // helpRoot sits under the gameplay root at local z -0.3, so every child's local z below is
        // offset by that amount.
        helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
        helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);

        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.name = "blackBg";
        blackBg.transform.parent = helpRoot.transform;
        // The overlay gets its own BoxCollider2D; it is destroyed along with helpRoot's other
        // children in finish1Start2.
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        // Keeps the prefab's RGB and forces alpha to 0.6, so the board stays partly visible
        // through the overlay.
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);

        // Cells [1][4] and [1][5] become block1 and block2. Each highlighted cell follows one
        // pattern: block to z -2, candy to -2.5 (0.5 further along -z than its block), then a
        // fresh BgBoxMask at the block's x,y with z -5.5.
        block1 = ccms._BlockList[1][4]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);

        candy = ccms._BlockList[1][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);

        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        hand.transform.parent = helpRoot.transform;
        // The hand starts 0.25 to the right of block1, at z -8, unflipped and turned 45 degrees
        // about z.
        hand.transform.localPosition = new Vector3(block1.localPosition.x + 0.25f, block1.localPosition.y, -8f);
        hand.transform.GetComponent<tk2dSprite>().FlipX = false;
        hand.transform.eulerAngles = new Vector3(0, 0, 45);

        block2 = ccms._BlockList[1][5]._Block;
        block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2);

        candy = ccms._BlockList[1][5]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);

        // The other five cells, [1][2], [1][3], [2][2], [2][3] and [2][4], get the same treatment;
        // finish1Start2 puts all seven back to z 0.
        block = ccms._BlockList[1][2]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);

        candy = ccms._BlockList[1][2]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[1][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);

        candy = ccms._BlockList[1][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[2][2]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);

        candy = ccms._BlockList[2][2]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        // The last three masks are named "maskBg"; the others keep their instantiated names.
        maskBg.name = "maskBg";
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[2][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);

        candy = ccms._BlockList[2][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.name = "maskBg";
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        block = ccms._BlockList[2][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);

        candy = ccms._BlockList[2][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.name = "maskBg";
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);
        // Colliders are removed from six cells: [1][2], [1][3], [0][4], [0][5], [1][6], [2][5].
        // finish1Start2 re-adds a collider to exactly these six. Destroy takes effect at the end
        // of the frame.
        block = ccms._BlockList[1][2]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[1][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[0][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[0][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[1][6]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[2][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());



        // Dialog for the first step. The lookups below need the HelpBox2 prefab to contain
        // children named HelpText, line, circle and girl; if one is missing, FindChild returns
        // null and the .gameObject access throws.
        GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0, -1.4f, -7.6f);
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(580, 330);
        // HelpText is moved to y -0.6 and driven by LocaleText with id "txt_multilayer_help2" and
        // the extra value 5.8.
        GameObject helpTexto = helpDialog.transform.FindChild("HelpText").gameObject;
        TextMesh helpText = helpTexto.GetComponent<TextMesh>();
        helpText.transform.localPosition = new Vector3(0, -0.6f, helpText.transform.localPosition.z);
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_multilayer_help2", 5.8f);

        // The heading is a clone of the HelpText object, made after its position and components
        // were set, then reparented to the dialog and moved to (0.5, 0.77) with its own text id.
        GameObject helpHeadObj = Instantiate(helpTexto);
        helpHeadObj.transform.parent = helpDialog.transform;
        TextMesh helpHead = helpHeadObj.GetComponent<TextMesh>();
        helpHead.transform.localPosition = new Vector3(0.5f, 0.77f, -0.02f);
        helpHead.gameObject.AddComponent<LocaleText>();
        helpHead.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_multilayer_help1");

        GameObject line = helpDialog.transform.FindChild("line").gameObject;
        line.SetActive(true);
        line.transform.localPosition = new Vector3(0, 0.03f, line.transform.localPosition.z);
        line.transform.localScale = new Vector3(0.8f, 1, 1);

        // The circle is shown and gets the sixLayer prefab as a child; the girl figure is hidden
        // in this step but is reused in Start2's HelpBox1.
        GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
        circle.SetActive(true);
        circle.transform.localPosition = new Vector3(-1.89f, 0.78f, circle.transform.localPosition.z);
        GameObject girl = helpDialog.transform.FindChild("girl").gameObject;
        girl.gameObject.SetActive(false);

        GameObject sixLayer = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/sixLayer"));
        sixLayer.transform.parent = circle.transform;
        sixLayer.transform.localPosition = new Vector3(0.01f, -0.04f, -0.01f);

        // HandAnim is added here and only fetched with GetComponent in Start2, so Start must run
        // before Start2.
        this.gameObject.AddComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0.25f, 0, 0.25f, -0.25f);

        // Game input on GamePlay is turned on, while touch on GameController is turned off.
        ccms.EnableGameInput();
        GameController.instance.DisableTouch();
    }

    /// <summary>
    /// Ends the first step. Expects Start to have run, since it uses helpRoot and the cells Start
    /// changed.
    /// </summary>
    public void finish1Start2() {
        foreach(Transform val in helpRoot.transform) {
            if (!val.name.Equals("helpDialog") && !val.name.Equals("maskBg") && !val.name.Equals("blackBg"))
                Destroy(val.gameObject);
        }
        // This loop destroys every child still under helpRoot, including the names the loop above
        // skipped, so the root ends up empty but is kept for Start2. Destroy is deferred, so both
        // loops see the full child list.
        foreach (Transform val in helpRoot.transform) {
            Destroy(val.gameObject);
        }

        // Returns the seven cells highlighted in Start, and their candies, to z 0.
        block = ccms._BlockList[1][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[1][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[1][5]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[1][5]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[1][2]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[1][2]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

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

        // Restores a collider on the six cells Start stripped. Each is set to 0.75 by 0.75,
        // overriding whatever size AddComponent fitted.
        block = ccms._BlockList[1][2]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[1][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[0][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[0][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[1][6]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[2][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        // Started by name, so it can be stopped with StopCoroutine("Start2").
        StartCoroutine("Start2");
    }

    /// <summary>
    /// Second step. Polls canBeSwiped once per frame; if it never becomes true, the step never
    /// appears.
    /// </summary>
    IEnumerator Start2() {
        ccms.DisableGameInput();
        while (!ccms.canBeSwiped()) {
            yield return null;
        }
        // Input is disabled again once the board allows swipes, then kept off for one more second
        // before being re-enabled.
        ccms.DisableGameInput();
        yield return new WaitForSeconds(1);
        ccms.EnableGameInput();

        // New overlay, built like the one in Start but left unnamed.
        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);

        // The new block1 is cell [1][5], the cell that was block2 in Start.
        block1 = ccms._BlockList[1][5]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2);

        candy = ccms._BlockList[1][5]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);

        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        // The hand is created inactive and only shown one second after HandAnim starts.
        hand.SetActive(false);
        hand.transform.parent = helpRoot.transform;
        // block2 still refers to cell [1][5] here, the same transform as the new block1, so the
        // hand starts 0.25 to the right of block1.
        hand.transform.localPosition = new Vector3(block2.localPosition.x + 0.25f, block2.localPosition.y, -8f);
        hand.transform.GetComponent<tk2dSprite>().FlipX = false;
        hand.transform.eulerAngles = new Vector3(0, 0, 45);

        // block2 now moves to cell [2][5].
        block2 = ccms._BlockList[2][5]._Block;
        block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2);

        candy = ccms._BlockList[2][5]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);


        // Cells [2][3] and [2][4] are highlighted too; finish3End returns them to z 0.
        block = ccms._BlockList[2][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);

        candy = ccms._BlockList[2][3]._Candy.transform;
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


        block = ccms._BlockList[2][6]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2);

        // The mask over [2][6] is named "ColorBlast".
        candy = ccms._BlockList[2][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.name = "ColorBlast";
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);


        // Colliders are removed from five cells: [2][6], [1][4], [0][5], [1][6], [3][5].
        // finish3End restores exactly these five.
        block = ccms._BlockList[2][6]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[1][4]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[0][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[1][6]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[3][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        // Dialog for the second step, from HelpBox1, with text id "txt_multilayer_help3" and extra
        // value 5. Its girl child is shifted left, and the text is moved to x 0.45 with character
        // size 0.09.
        GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0.23f, -2.6f, -7.6f);
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(620, 180);
        TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_multilayer_help3", 5);

        Transform GirlObj = helpDialog.transform.FindChild("girl");
        GirlObj.localPosition = new Vector3(-2.77f, 0.27f, GirlObj.localPosition.z);
        helpText.transform.localPosition = new Vector3(0.45f, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
        helpText.characterSize = 0.09f;

        // Reuses the HandAnim added in Start with the same numeric arguments, now between [1][5]
        // and [2][5].
        this.gameObject.GetComponent<HandAnim>().StartHandAnim(block1, block2, hand, 0.25f, 0, 0.25f, -0.25f);

        yield return new WaitForSeconds(1);
        // If helpRoot is destroyed during the wait, the hand is destroyed with it and Unity's null
        // comparison returns true, so SetActive is skipped.
        if(hand != null) {
            hand.SetActive(true);
        }
    }


    /// <summary>
    /// Ends the tutorial. Destroying helpRoot also removes the hand, masks, overlay and dialog.
    /// </summary>
    public void finish3End() {
        Destroy(helpRoot);



        // Returns the five cells highlighted in Start2 ([1][5], [2][5], [2][3], [2][4], [2][6])
        // and their candies to z 0.
        block = ccms._BlockList[1][5]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[1][5]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[2][5]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][5]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[2][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[2][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        block = ccms._BlockList[2][6]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0);
        candy = ccms._BlockList[2][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0);

        // Re-adds the colliders Start2 removed, each sized 0.75 by 0.75 like those in
        // finish1Start2.
        block = ccms._BlockList[2][6]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[1][4]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[0][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[1][6]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[3][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        // Removes this component, so no step can run again unless it is added anew. The HandAnim
        // component added in Start is left in place.
        Destroy(transform.GetComponent<HelpSixLayer>());
    }
}
