/*
 * Runs a two-stage tutorial overlay for a power-up on the GamePlay component attached to the same
 * GameObject. Start waits one second, then builds a dimming overlay, a bouncing hand pointing at
 * btn3 and a localized dialog, all under a single helpRoot node, and re-enables game input. An
 * external call to finish1Start2 clears that stage and builds the second one around board cell
 * [4][4]. finish2End tears everything down, sets the cell's block and candy back to z 0 and
 * removes this component. While the component is enabled, the first stage's hand follows
 * screen-orientation changes through a static event.
 */
using UnityEngine;
using System.Collections;

public class HelpPowerPlus : MonoBehaviour
{
    private Transform block;
    private Transform candy;
    private GameObject maskBg;
    private GameObject helpRoot;
    /// <summary>
    /// GamePlay component on this same GameObject; it supplies the board grid (_BlockList) and
    /// EnableGameInput.
    /// </summary>
    private GamePlay ccms;
    /// <summary>
    /// Found by name in Start; its z is pulled to -8.5 during stage one and set to -0.1 when stage
    /// two begins.
    /// </summary>
    private GameObject btn3;
    private Transform block1;
    private Transform block2;
    /// <summary>
    /// First-stage pointer, kept as a field so OnOrientationChanged can reposition it.
    /// </summary>
    private GameObject hand_new;

    /// <summary>
    /// Unity runs this Start as a coroutine. helpRoot stays null until the one-second wait ends,
    /// and finish1Start2 and finish2End both use helpRoot.
    /// </summary>
    private IEnumerator Start()
    {
        ccms = transform.GetComponent<GamePlay>();
        yield return new WaitForSeconds(1f);
        helpRoot = new GameObject("HelpPowerPlus");
        // Every overlay object is parented here, so each stage can be cleared by destroying
        // helpRoot's children or helpRoot itself.
        helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
        helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);

        // First overlay: 60% alpha, layer 9, z -7.5, with a BoxCollider2D added so it takes 2D
        // pointer hits.
        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.layer = 9;
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -7.5f);

        // Second overlay: fully transparent (alpha 0) but still carrying a BoxCollider2D, at z -6;
        // it keeps the prefab's layer.
        blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        sr = blackBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

        // btn3 must exist and be active, since GameObject.Find returns null otherwise. Its
        // collider is enabled and its z set to -8.5, a smaller z than either overlay.
        btn3 = GameObject.Find("btn3");
        btn3.GetComponent<CircleCollider2D>().enabled = true;
        btn3.transform.localPosition = new Vector3(btn3.transform.localPosition.x, btn3.transform.localPosition.y, -8.5f);

        hand_new = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        hand_new.layer = 9;
        hand_new.transform.parent = helpRoot.transform;

        GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
        // The dialog and all of its children go onto layer 9, the same layer as the first overlay
        // and the hand.
        SetLayerRecursively(helpDialog, 9);
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0.5f, -1.3f, -7.6f);
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(475, 150);
        TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
        helpText.transform.localPosition = new Vector3(0.2f, 0f, -0.02f);
        helpText.gameObject.AddComponent<LocaleText>();
        // The dialog text comes from the locale key helpPowerPlus1 through a LocaleText component
        // added at runtime.
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerPlus1", 3f);
        Transform girl = helpDialog.transform.FindChild("girl");
        girl.localPosition = new Vector3(-2.3f, 0.3f, -1f);

        // btn3 and its whole hierarchy join layer 9 alongside the overlay objects.
        SetLayerRecursively(btn3, 9);

        // Only LandscapeLeft and Portrait place and animate the hand; any other orientation leaves
        // it at the prefab's position with no tween. OnOrientationChanged repeats the same two
        // branches, so the two copies must be kept in step.
        if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            // Example: with btn3 at world x 2, the hand starts at x 1, rotated 270 degrees, and
            // ping-pongs between x 1 and x 1.3 every 0.5 s.
            hand_new.transform.position = new Vector3(btn3.transform.position.x - 1f, btn3.transform.position.y, btn3.transform.position.z - 0.1f);
            hand_new.transform.eulerAngles = new Vector3(0, 0, 270);
            iTween.MoveTo(hand_new, iTween.Hash(
                                            "x", hand_new.transform.position.x + 0.3f,
                                            "time", 0.5f,
                                            "easeType", iTween.EaseType.linear,
                                            "loopType", iTween.LoopType.pingPong));
        }
        else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            // Portrait: the hand starts 0.7 above btn3, rotated 180 degrees, and ping-pongs up to
            // 1.0 above it.
            hand_new.transform.position = new Vector3(btn3.transform.position.x, btn3.transform.position.y + 0.7f, btn3.transform.position.z - 0.1f);
            hand_new.transform.eulerAngles = new Vector3(0, 0, 180);
            iTween.MoveTo(hand_new, iTween.Hash(
                "y", hand_new.transform.position.y + 0.3f,
                "time", 0.5f,
                "easeType", iTween.EaseType.linear,
                "loopType", iTween.LoopType.pingPong));
        }

        // Input is turned back on only after the whole first stage exists.
        ccms.EnableGameInput();
    }

    /// <summary>
    /// Depth-first walk that sets the layer on the object and on every descendant.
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
    /// Public entry that ends stage one. Destroy is deferred to the end of the frame, so helpRoot's
    /// children can be enumerated while they are destroyed. Objects that Start2 adds afterwards are
    /// not part of this loop.
    /// </summary>
    public void finish1Start2()
    {
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }

        // Returns btn3 to z -0.1 once its overlay objects are queued for destruction.
        btn3.transform.localPosition = new Vector3(btn3.transform.localPosition.x, btn3.transform.localPosition.y, -0.1f);
        Start2();
    }

    /// <summary>
    /// Builds stage two around the fixed board cell [4][4], so _BlockList must hold that cell and a
    /// candy on it.
    /// </summary>
    void Start2()
    {
        // A single 60% dim overlay at z -6 with a collider; unlike stage one, its layer is not
        // changed.
        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);
        // The block goes to z -2 and its candy to z -2.5; finish2End sets both back to z 0.
        block = ccms._BlockList[4][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
        candy = ccms._BlockList[4][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HandAnim"));
        hand.transform.parent = helpRoot.transform;
        hand.transform.localPosition = new Vector3(block.localPosition.x - 0.25f, block.localPosition.y, -8f);
        hand.transform.GetComponent<tk2dSprite>().FlipX = true;
        hand.transform.eulerAngles = new Vector3(0, 0, -45);

        // The mask is centred on the same cell at z -5.5, between the overlay at -6 and the hand
        // at -8.
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -5.5f);

        GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(630, 350);

        GameObject textObj = helpDialog.transform.FindChild("HelpText").gameObject;
        TextMesh helpText = textObj.GetComponent<TextMesh>();
        helpText.transform.localPosition = new Vector3(0, -0.8f, helpText.transform.localPosition.z);
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerPlus2", 6f);
        helpDialog.transform.FindChild("girl").gameObject.SetActive(false);

        // The title is a copy of the HelpText object and is added only for the EN locale.
        if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
        {
            GameObject title = Instantiate(textObj);
            title.transform.parent = helpDialog.transform;
            TextMesh titleText = title.GetComponent<TextMesh>();
            titleText.transform.localPosition = new Vector3(0.71f, 0.8f, -0.02f);
            titleText.gameObject.AddComponent<LocaleText>();
            titleText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerPlusTitle", 0f);
        }

        GameObject line = helpDialog.transform.FindChild("line").gameObject;
        line.SetActive(true);
        line.transform.localPosition = new Vector3(0f, 0f, line.transform.localPosition.z);
        line.transform.localScale = new Vector3(0.8f, 1f, 1f);
        GameObject circle = helpDialog.transform.FindChild("circle").gameObject;
        circle.SetActive(true);

        // In EN the circle sits at x -1.45, beside the title. In other locales no title exists and
        // the circle is centred at x 0.
        if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
        {
            circle.transform.localPosition = new Vector3(-1.45f, 0.8f, circle.transform.localPosition.z);
        }
        else
        {
            circle.transform.localPosition = new Vector3(0f, 0.8f, circle.transform.localPosition.z);
        }

        GameObject powerImg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/powerImg"));
        tk2dSprite sprite = powerImg.GetComponent<tk2dSprite>();
        // The power image is picked by sprite name from its tk2d collection and then parented to
        // the circle.
        sprite.spriteId = sprite.GetSpriteIdByName("arrow-power");
        powerImg.transform.parent = circle.transform;
        powerImg.transform.localPosition = new Vector3(0, 0, -0.01f);

        // The Animator is disabled first, then the dialog is scaled to 80% and placed at y 1.85.
        helpDialog.GetComponent<Animator>().enabled = false;
        helpDialog.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        helpDialog.transform.localPosition = new Vector3(0, 1.85f, -7.6f);

        ccms.EnableGameInput();
    }

    /// <summary>
    /// Public entry that ends the tutorial. Destroying helpRoot removes every overlay object, and
    /// the cell's block and candy go back to z 0. Removing this component then triggers OnDisable,
    /// which unsubscribes from orientation events.
    /// </summary>
    public void finish2End()
    {
        Destroy(helpRoot);
        block = ccms._BlockList[4][4]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        candy = ccms._BlockList[4][4]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);

        Destroy(transform.GetComponent<HelpPowerPlus>());
    }

    /// <summary>
    /// The static-event subscription lasts only while the component is enabled, so a disabled or
    /// destroyed component is not left on the event.
    /// </summary>
    private void OnEnable()
    {
        OrientationDetector.OnOrientationChanged += OnOrientationChanged;
    }

    private void OnDisable()
    {
        OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
    }

    /// <summary>
    /// Stops the running tween, then repeats Start's placement for the new orientation. After
    /// finish1Start2 destroys hand_new, Unity's overloaded null check makes it compare equal to
    /// null, so later changes are ignored.
    /// </summary>
    private void OnOrientationChanged(ScreenOrientation currentOrientation)
    {
        if (hand_new != null)
        {
            iTween.Stop(hand_new);
            if (currentOrientation == ScreenOrientation.LandscapeLeft)
            {
                hand_new.transform.position = new Vector3(btn3.transform.position.x - 1f, btn3.transform.position.y, btn3.transform.position.z - 0.1f);
                hand_new.transform.eulerAngles = new Vector3(0, 0, 270);
                iTween.MoveTo(hand_new, iTween.Hash(
                                                "x", hand_new.transform.position.x + 0.3f,
                                                "time", 0.5f,
                                                "easeType", iTween.EaseType.linear,
                                                "loopType", iTween.LoopType.pingPong));
            }
            else if (currentOrientation == ScreenOrientation.Portrait)
            {
                hand_new.transform.position = new Vector3(btn3.transform.position.x, btn3.transform.position.y + 0.7f, btn3.transform.position.z - 0.1f);
                hand_new.transform.eulerAngles = new Vector3(0, 0, 180);
                iTween.MoveTo(hand_new, iTween.Hash(
                    "y", hand_new.transform.position.y + 0.3f,
                    "time", 0.5f,
                    "easeType", iTween.EaseType.linear,
                    "loopType", iTween.LoopType.pingPong));
            }
        }
    }
}
