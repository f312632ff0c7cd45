/*
 * Runs a two-stage tutorial overlay for the rainbow power on the GamePlay component of the same
 * GameObject. Start builds a dimming overlay, a hand bouncing above btn5 and a localized dialog
 * under one helpRoot node, with no delay, then re-enables input. An external call to finish1Start2
 * clears that stage and builds the second one around board cell [2][6], removing the colliders of
 * three neighbouring cells. finish2End destroys the overlay, sets the cell's block and candy back
 * to z 0, gives those three cells new colliders and removes this component. This class has no
 * orientation handling.
 */
using UnityEngine;

public class HelpPowerRainbow : MonoBehaviour
{
    private Transform block;
    private Transform candy;
    private GameObject maskBg;
    private GameObject helpRoot;
    /// <summary>
    /// GamePlay on this same GameObject; it supplies _BlockList and EnableGameInput.
    /// </summary>
    private GamePlay ccms;
    private GameObject btn5;
    private Transform block1;
    private Transform block2;

    /// <summary>
    /// Runs on the first frame with no wait, so helpRoot exists as soon as Start returns;
    /// finish1Start2 and finish2End depend on it.
    /// </summary>
    private void Start()
    {
        ccms = transform.GetComponent<GamePlay>();
        helpRoot = new GameObject("HelpPowerRainbow");
        helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
        helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);

        // First overlay: 60% alpha, layer 9, z -7.5, with a BoxCollider2D for pointer hits.
        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.layer = 9;
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -7.5f);

        // Second overlay: alpha 0 with a collider at z -6, left on the prefab's layer.
        blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        sr = blackBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

        // btn5 must be active to be found by name; its z becomes -1.1, and its collider is left as
        // it is.
        btn5 = GameObject.Find("btn5");
        btn5.transform.localPosition = new Vector3(btn5.transform.localPosition.x, btn5.transform.localPosition.y, -1.1f);

        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        hand.layer = 9;
        hand.transform.parent = helpRoot.transform;
        // The hand is placed 0.5 above btn5 in world space and rotated 180 degrees.
        hand.transform.position = new Vector3(btn5.transform.position.x, btn5.transform.position.y + 0.5f, btn5.transform.position.z - 0.1f);
        hand.transform.eulerAngles = new Vector3(0, 0, 180);

        GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
        helpDialog.layer = 9;
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0.5f, -2f, -7.6f);
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(300, 150);
        TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
        helpText.gameObject.layer = 9;
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerSwap1", 0f);

        SetLayerRecursively(btn5, 9);

        iTween.MoveTo(hand, iTween.Hash(
                                        "y", hand.transform.localPosition.y + 0.5f,
                                        "time", 0.5f,
                                        "easeType", iTween.EaseType.linear,
                                        "loopType", iTween.LoopType.pingPong));

        ccms.EnableGameInput();
    }

    /// <summary>
    /// Recursive depth-first layer assignment over the whole hierarchy.
    /// </summary>
    private void SetLayerRecursively(GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children can be enumerated while they
    /// are destroyed. btn5 then returns to z -0.1 and stage two is built.
    /// </summary>
    public void finish1Start2()
    {
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }

        btn5.transform.localPosition = new Vector3(btn5.transform.localPosition.x, btn5.transform.localPosition.y, -0.1f);
        Start2();
    }

    void Start2()
    {
        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);
        // Cell [2][6]'s block goes to z -2 and its candy to z -2.5; finish2End sets both back to z
        // 0.
        block = ccms._BlockList[2][6]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
        candy = ccms._BlockList[2][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
        hand.transform.parent = helpRoot.transform;
        hand.transform.localPosition = new Vector3(block.localPosition.x - 0.25f, block.localPosition.y, -8f);
        hand.transform.GetComponent<tk2dSprite>().FlipX = true;
        hand.transform.eulerAngles = new Vector3(0, 0, -45);

        // The mask is centred on the highlighted cell at z -5.5.
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox"));
        helpDialog.transform.parent = helpRoot.transform;
        // The dialog's y follows the cell: a block at world y 1.0 puts the dialog at local y -1.7
        // under helpRoot.
        helpDialog.transform.localPosition = new Vector3(0f, block.transform.position.y - 2.7f, -7.6f);
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(650, 350);

        GameObject textObj = helpDialog.transform.FindChild("HelpText").gameObject;
        TextMesh helpText = textObj.GetComponent<TextMesh>();
        helpText.transform.localPosition = new Vector3(0, -0.8f, helpText.transform.localPosition.z);
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerRainbow1", 6.2f);

        // The title is a copy of HelpText and is added for every locale, so the circle always sits
        // at x -1.45 beside it.
        GameObject title = Instantiate(textObj);
        title.transform.parent = helpDialog.transform;
        TextMesh titleText = title.GetComponent<TextMesh>();
        titleText.transform.localPosition = new Vector3(0.71f, 0.8f, -0.02f);
        titleText.gameObject.AddComponent<LocaleText>();
        titleText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerRainbowTitle", 0f);

        GameObject line = helpDialog.transform.FindChild("line").gameObject;
        line.SetActive(true);
        line.transform.localPosition = new Vector3(0f, 0f, line.transform.localPosition.z);
        line.transform.localScale = new Vector3(0.8f, 1f, 1f);
        GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
        circle.SetActive(true);
        circle.transform.localPosition = new Vector3(-1.45f, 0.8f, circle.transform.localPosition.z);

        GameObject powerImg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/powerImg"));
        tk2dSprite sprite = powerImg.GetComponent<tk2dSprite>();
        // The sprite name raimbow-power is looked up in the sprite's collection exactly as
        // written.
        sprite.spriteId = sprite.GetSpriteIdByName("raimbow-power");
        powerImg.transform.parent = circle.transform;
        powerImg.transform.localPosition = new Vector3(0, 0, -0.01f);

        // Removes the BoxCollider2D from [1][6], [2][5] and [2][7], three of the four cells
        // adjacent by index to [2][6]; [3][6] keeps its collider. The block field is reused here
        // and ends up holding [2][7].
        block = ccms._BlockList[1][6]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[2][5]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        block = ccms._BlockList[2][7]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        ccms.EnableGameInput();
    }

    /// <summary>
    /// After destroying the overlay and resetting [2][6], this adds a fresh 0.75 by 0.75
    /// BoxCollider2D to each of the three cells stripped in Start2. These are new colliders, so
    /// other settings of the removed ones do not carry over.
    /// </summary>
    public void finish2End()
    {
        Destroy(helpRoot);
        block = ccms._BlockList[2][6]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        candy = ccms._BlockList[2][6]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);

        block = ccms._BlockList[1][6]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[2][5]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        block = ccms._BlockList[2][7]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);

        // Removing this component ends the tutorial; this class holds no event subscriptions to
        // clear.
        Destroy(transform.GetComponent<HelpPowerRainbow>());
    }
}
