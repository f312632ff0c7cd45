/*
 * Runs a looping tutorial overlay on the same GameObject as GamePlay: Start blocks board input and
 * creates a helpRoot container, and StartThisHelp builds a dimmed background and dialog under it.
 * startButterflyHitAnimation then plays a scripted 5x5 candy demo inside the dialog's circle1
 * panel, and it restarts itself by name at the end of every pass. The first pass also spawns an OK
 * button, which grows in after a delay. OnTouchUpEvent raycasts taps against layer 9, and a hit on
 * that button re-enables input, stops the loop and destroys helpRoot and this component. circle1,
 * helpDialog, okBtn and temp are shared between the coroutines and the touch handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelpVideoNegBug : MonoBehaviour
{
    /// <summary>
    /// Created only on the first pass of the demo loop; the null check there keeps later passes
    /// from spawning a second button.
    /// </summary>
    private GameObject okBtn;
    private Transform block;
    private Transform candy;
    private GameObject maskBg;
    private GameObject helpRoot;
    private GamePlay ccms;
    private Transform block1;
    private Transform block2;
    private Camera boardCam;
    private GameObject helpDialog;
    private GameObject circle1;
    private GameObject btn_next;
    private GameObject btn_previous;
    /// <summary>
    /// Stays 0 until the first pass of startButterflyHitAnimation sets it to 1, so the panel's
    /// Animator trigger fires once rather than on every loop.
    /// </summary>
    private int temp = 0;


    /// <summary>
    /// Applies the layer to the object and every descendant. Every overlay piece is put on layer 9
    /// because OnTouchUpEvent's raycast mask 1 &lt;&lt; 9 only sees that layer.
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
    /// Maps a 0–255 channel value to the 0–1 range Color expects, e.g. 130 gives about 0.51 and 255
    /// gives 1.
    /// </summary>
    private float fValue(float f)
    {
        return f / 255f;
    }
    void Start()
    {

        // Taps are later converted to rays through this camera, so it must be the camera that
        // shows the overlay.
        boardCam = GameController.instance.UICamera;
        ccms = this.transform.GetComponent<GamePlay>();
        ccms.helpDevilStage = 4;
        // Board input stays off until the OK button is tapped in OnTouchUpEvent.
        ccms.DisableGameInput();
        // The name matters: OnTouchUpEvent finds this container again by the name
        // "HelpVideoNegBug" to destroy the whole overlay in one call.
        helpRoot = new GameObject("HelpVideoNegBug");
        helpRoot.transform.parent = transform;
        helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);

        // The setup runs as a coroutine so it can wait between steps; it begins after a 0.1 second
        // delay.
        StartCoroutine(StartThisHelp());
    }

    IEnumerator StartThisHelp()
    {
        yield return new WaitForSeconds(0.1f);

        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        // The collider gives taps on the dimmed area a layer-9 surface to hit. OnTouchUpEvent only
        // acts when the hit object is named as the OK button.
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        // Keeps the prefab's RGB and sets alpha to 0.6, so the board shows through darkened.
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        // z of -6 puts the background in front of the board, and the dialog at -7.6 sits in front
        // of it.
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);
        SetLayerRecursively(blackBg, 9);


        helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox5"));
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0, 0, -7.6f);
        SetLayerRecursively(helpDialog, 9);

        Transform txtObj = helpDialog.transform.FindChild("HelpText");
        txtObj.transform.localPosition = new Vector3(0f, -1.9f, txtObj.transform.localPosition.z);
        TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        // The same text ID is set again at the start of each loop pass and midway through it.
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_negBugHelpVideo1", 5.2f);

        Transform girl = helpDialog.transform.FindChild("girl");
        girl.gameObject.SetActive(false);

        // circle1 is the panel that will hold the demo grid; the loop parents every demo candy to
        // it and clears them at the end of each pass.
        circle1 = helpDialog.transform.FindChild("squreParent").gameObject;
        circle1.SetActive(true);
        circle1.transform.parent = helpDialog.transform;
        circle1.transform.localPosition = new Vector3(0f, 1.4f, circle1.transform.localPosition.z);

        yield return new WaitForSeconds(1f);

        // Started by string name so the StopCoroutine call with the same string in OnTouchUpEvent
        // can stop it; the loop also restarts itself this way.
        StartCoroutine("startButterflyHitAnimation");
    }

    /// <summary>
    /// iTween oncomplete callback for the OK button. The first ScaleTo holds the button at scale 0
    /// for 1 second, so this call acts as the delayed grow-in to full size over 0.4 seconds.
    /// ignoretimescale lets it run even when time scale is changed.
    /// </summary>
    void EnableOkBtn(GameObject okBtn)
    {
        iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
    }

    /// <summary>
    /// Touch release and mouse-button release both go to the same handler.
    /// </summary>
    void OnEnable()
    {
        Gesture.onTouchUpE += OnTouchUpEvent;
        Gesture.onMouse1UpE += OnTouchUpEvent;
    }

    /// <summary>
    /// Unsubscribes the same handlers so a disabled or destroyed component stops receiving gesture
    /// events.
    /// </summary>
    void OnDisable()
    {
        Gesture.onTouchUpE -= OnTouchUpEvent;
        Gesture.onMouse1UpE -= OnTouchUpEvent;
    }

    void OnTouchUpEvent(Vector2 pos)
    {
        Ray ray = boardCam.ScreenPointToRay(pos);
        // Casts up to 10 units and only against layer 9, where SetLayerRecursively puts every
        // overlay object.
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10, 1 << 9);

        if (hit.collider != null)
        {

            // Instantiate adds "(Clone)" to the prefab name, so this matches the btnPurple
            // instance spawned as okBtn.
            if (hit.transform.name.Equals("btnPurple(Clone)"))
            {
                GameController.instance.AddButtonTouchEffect(hit.transform, true);

                ccms.EnableGameInput();
                // Stops the loop before teardown so it does not keep spawning candies into a
                // destroyed panel.
                StopCoroutine("startButterflyHitAnimation");
                // Destroying helpRoot removes the background, dialog, hand and button together,
                // because they are all parented under it.
                Destroy(transform.FindChild("HelpVideoNegBug").gameObject);
                Destroy(this.transform.GetComponent<HelpVideoNegBug>());
            }
        }
    }

    /// <summary>
    /// One pass of the demo. It shows a swap that clears three matching candies beside the bug
    /// tile, then a second swap that clears three more and cracks the stone. After that it clears
    /// the grid, shows the OK button on the first pass only, and restarts itself after about 6.8
    /// seconds of waits (7.2 on the first pass).
    /// </summary>
    IEnumerator startButterflyHitAnimation()
    {
        GameObject s = circle1.transform.FindChild("FrontBox").gameObject;
        // Fading FrontBox to 0 over 1 second reveals the panel; later steps fade it back to 1 to
        // cover it while candies change.
        iTween.FadeTo(s, iTween.Hash("alpha", 0f, "time", 1f));

        if (temp == 0)
        {
            temp = 1;

            // Toggling the panel off and on makes its Animator start over before the trigger is
            // sent. temp keeps this to the first pass.
            circle1.SetActive(false);
            circle1.SetActive(true);
            circle1.transform.GetComponent<Animator>().SetTrigger("StartAnimation");

            yield return new WaitForSeconds(0.4f);
        }

        GameObject obj_F = circle1.transform.FindChild("F").gameObject;

        obj_F.SetActive(true);
        // obj_F is placed at (0.4, -1.2) with no rotation. The second half of the pass moves it to
        // (-0.35, -2.01) and turns it 90 degrees.
        obj_F.transform.localPosition = new Vector3(0.4f, -1.2f, obj_F.transform.localPosition.z);
        obj_F.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        iTween.FadeTo(obj_F, iTween.Hash("alpha", 1f, "time", 0.1f));

        Transform txtObj = helpDialog.transform.FindChild("HelpText");
        TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_negBugHelpVideo1", 5.2f);

        // The 25 candies form a 5x5 grid with 0.8 spacing: x runs -1.6, -0.8, 0, 0.8, 1.6 across
        // each row, and rows sit at y 0.8, 0, -0.8, -1.6, -2.4. z of -0.02 keeps them just in
        // front of the panel. ball1 to ball5 form the top row.
        GameObject ball1 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
        ball1.transform.parent = circle1.transform;
        ball1.transform.localPosition = new Vector3(-1.6f, 0.8f, -0.02f);
        SetLayerRecursively(ball1, 9);

        GameObject ball2 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
        ball2.transform.parent = circle1.transform;
        ball2.transform.localPosition = new Vector3(-0.8f, 0.8f, -0.02f);
        SetLayerRecursively(ball2, 9);

        GameObject ball3 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_4"));
        ball3.transform.parent = circle1.transform;
        ball3.transform.localPosition = new Vector3(0f, 0.8f, -0.02f);
        SetLayerRecursively(ball3, 9);

        GameObject ball4 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
        ball4.transform.parent = circle1.transform;
        ball4.transform.localPosition = new Vector3(0.8f, 0.8f, -0.02f);
        SetLayerRecursively(ball4, 9);

        GameObject ball5 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_3"));
        ball5.transform.parent = circle1.transform;
        ball5.transform.localPosition = new Vector3(1.6f, 0.8f, -0.02f);
        SetLayerRecursively(ball5, 9);

        GameObject ball6 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
        ball6.transform.parent = circle1.transform;
        ball6.transform.localPosition = new Vector3(-1.6f, 0f, -0.02f);
        SetLayerRecursively(ball6, 9);

        GameObject ball7 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_2"));
        ball7.transform.parent = circle1.transform;
        ball7.transform.localPosition = new Vector3(-0.8f, 0f, -0.02f);
        SetLayerRecursively(ball7, 9);

        GameObject ball8 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
        ball8.transform.parent = circle1.transform;
        ball8.transform.localPosition = new Vector3(0f, 0f, -0.02f);
        SetLayerRecursively(ball8, 9);

        GameObject ball9 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_7"));
        ball9.transform.parent = circle1.transform;
        ball9.transform.localPosition = new Vector3(0.8f, 0f, -0.02f);
        SetLayerRecursively(ball9, 9);

        GameObject ball10 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
        ball10.transform.parent = circle1.transform;
        ball10.transform.localPosition = new Vector3(1.6f, 0f, -0.02f);
        SetLayerRecursively(ball10, 9);

        GameObject ball11 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_2"));
        ball11.transform.parent = circle1.transform;
        ball11.transform.localPosition = new Vector3(-1.6f, -0.8f, -0.02f);
        SetLayerRecursively(ball11, 9);

        GameObject ball12 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
        ball12.transform.parent = circle1.transform;
        ball12.transform.localPosition = new Vector3(-0.8f, -0.8f, -0.02f);
        SetLayerRecursively(ball12, 9);

        // ball13 is the centre of the third row (0, -0.8) and serves as the bug tile. Its own
        // renderer is hidden, so only the Devil prefab attached to it is visible.
        GameObject ball13 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
        tk2dSprite CandySprite = ball13.GetComponent<tk2dSprite>();

        ball13.GetComponent<Renderer>().enabled = false;

        GameObject devil = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Devil", true);
        // The first position is set before reparenting. The second, set after, is relative to
        // ball13 and puts the devil 2 units in front of it.
        devil.transform.localPosition = new Vector3(0, 0, 0);
        devil.transform.parent = ball13.transform;
        devil.transform.localPosition = new Vector3(0, 0, -2f);
        devil.transform.localScale = Vector3.one;

        devil.transform.FindChild("negative bug animation").gameObject.SetActive(true);
        devil.transform.FindChild("egg").gameObject.SetActive(false);
        devil.transform.FindChild("body/eggshell").gameObject.SetActive(false);
        devil.transform.FindChild("negative-demon-move").gameObject.SetActive(true);
        devil.transform.FindChild("devil egg break").gameObject.SetActive(true);
        CandySprite.spriteId = CandySprite.GetSpriteIdByName("bugNagative");
        devil.transform.FindChild("negative bug animation").GetComponent<Animator>().SetTrigger("ReadytoFly");


        ball13.transform.parent = circle1.transform;
        ball13.transform.localPosition = new Vector3(0f, -0.8f, -0.02f);
        SetLayerRecursively(ball13, 9);

        GameObject ball14 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
        ball14.transform.parent = circle1.transform;
        ball14.transform.localPosition = new Vector3(0.8f, -0.8f, -0.02f);
        SetLayerRecursively(ball14, 9);

        GameObject ball15 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_3"));
        ball15.transform.parent = circle1.transform;
        ball15.transform.localPosition = new Vector3(1.6f, -0.8f, -0.02f);
        SetLayerRecursively(ball15, 9);

        GameObject ball16 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
        ball16.transform.parent = circle1.transform;
        ball16.transform.localPosition = new Vector3(-1.6f, -1.6f, -0.02f);
        SetLayerRecursively(ball16, 9);

        GameObject ball17 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
        ball17.transform.parent = circle1.transform;
        ball17.transform.localPosition = new Vector3(-0.8f, -1.6f, -0.02f);
        SetLayerRecursively(ball17, 9);

        GameObject ball18 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_4"));
        ball18.transform.parent = circle1.transform;
        ball18.transform.localPosition = new Vector3(0f, -1.6f, -0.02f);
        SetLayerRecursively(ball18, 9);

        GameObject ball19 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_7"));
        ball19.transform.parent = circle1.transform;
        ball19.transform.localPosition = new Vector3(0.8f, -1.6f, -0.02f);
        SetLayerRecursively(ball19, 9);

        GameObject ball20 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
        ball20.transform.parent = circle1.transform;
        ball20.transform.localPosition = new Vector3(1.6f, -1.6f, -0.02f);
        SetLayerRecursively(ball20, 9);

        GameObject ball21 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
        ball21.transform.parent = circle1.transform;
        ball21.transform.localPosition = new Vector3(-1.6f, -2.4f, -0.02f);
        SetLayerRecursively(ball21, 9);

        GameObject ball22 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
        ball22.transform.parent = circle1.transform;
        ball22.transform.localPosition = new Vector3(-0.8f, -2.4f, -0.02f);
        SetLayerRecursively(ball22, 9);

        GameObject ball23 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_7"));
        ball23.transform.parent = circle1.transform;
        ball23.transform.localPosition = new Vector3(0f, -2.4f, -0.02f);
        SetLayerRecursively(ball23, 9);

        GameObject ball24 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_7"));
        ball24.transform.parent = circle1.transform;
        ball24.transform.localPosition = new Vector3(0.8f, -2.4f, -0.02f);
        SetLayerRecursively(ball24, 9);

        GameObject ball25 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_2"));
        ball25.transform.parent = circle1.transform;
        ball25.transform.localPosition = new Vector3(1.6f, -2.4f, -0.02f);
        SetLayerRecursively(ball25, 9);

        // The foreach only visits direct children of circle1. Each instantiated candy's name
        // contains "Candy_" (e.g. "Candy_6(Clone)"), so all 25 are dimmed to 130/255 grey at about
        // half alpha.
        Color c = new Color(fValue(130), fValue(130), fValue(130), fValue(130));
        Color c2 = new Color(fValue(255), fValue(255), fValue(255), fValue(255));
        foreach (Transform candy in circle1.transform)
        {
            if (candy.name.Contains("Candy_"))
            {
                candy.GetComponent<tk2dSprite>().color = c;
            }
        }
        // These five stay full white to highlight the move. They are the x = 0.8 column from y 0
        // down, except ball13, the bug tile at (0, -0.8).
        ball9.transform.GetComponent<tk2dSprite>().color = c2;
        ball13.transform.GetComponent<tk2dSprite>().color = c2;
        ball14.transform.GetComponent<tk2dSprite>().color = c2;
        ball19.transform.GetComponent<tk2dSprite>().color = c2;
        ball24.transform.GetComponent<tk2dSprite>().color = c2;


        yield return new WaitForSeconds(1f);
        GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        hand.transform.parent = helpRoot.transform;
        // The hand starts 0.25 right of ball9 at z -8.1, in front of the dialog at -7.6, and is
        // tilted 45 degrees.
        hand.transform.position = new Vector3(ball9.transform.position.x + 0.25f, ball9.transform.position.y, -8.1f);
        hand.transform.eulerAngles = new Vector3(0f, 0f, 45f);
        SetLayerRecursively(hand, 9);
        // Both target y values are read before any tween moves, so ball9 (y 0) and ball14 (y -0.8)
        // trade places. ball9 is Candy_7 and now sits above ball19 and ball24, also Candy_7,
        // giving a column of three. The hand follows ball9 down.
        iTween.MoveTo(hand, iTween.Hash("y", ball14.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        iTween.MoveTo(ball9, iTween.Hash("y", ball14.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        iTween.MoveTo(ball14, iTween.Hash("y", ball9.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        yield return new WaitForSeconds(0.5f);

        Transform bugBody = ball13.transform.FindChild("Devil").FindChild("negative bug animation");

        SpriteRenderer sr = bugBody.FindChild("awakHit").GetComponent<SpriteRenderer>();

        sr.color = new Color(1, 1, 1, 1);
        // The flash is set fully opaque at once; after 0.21 seconds it fades out over 0.3 seconds.
        iTween.FadeTo(bugBody.FindChild("awakHit").gameObject, iTween.Hash("alpha", 1f, "time", 0, "easeType", iTween.EaseType.linear));
        iTween.FadeTo(bugBody.FindChild("awakHit").gameObject, iTween.Hash("delay", 0.21f, "alpha", 0f, "time", 0.3f, "easeType", iTween.EaseType.linear));

        bugBody.FindChild("bulb1").gameObject.SetActive(false);
        bugBody.FindChild("bulb2").gameObject.SetActive(true);
        // Both tweens capture ball13's local x of 0 when called. The second pushes it to x = -0.5
        // over 0.2 seconds. The first starts after 0.21 seconds and moves it back to 0 with a
        // bounce, so the bug jolts left and springs back.
        iTween.MoveTo(ball13, iTween.Hash("isLocal", true, "delay", 0.21f, "x", ball13.transform.localPosition.x, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
        iTween.MoveTo(ball13, iTween.Hash("isLocal", true, "x", ball13.transform.localPosition.x - 0.5f, "time", 0.2f, "easeType", iTween.EaseType.linear));

        Transform wallnutDestroy = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
        // Each burst is placed on a matched Candy_7 and 0.1 closer to the camera so it draws over
        // the candy. The three candies are then hidden rather than destroyed, so they can be
        // reused below.
        wallnutDestroy.position = new Vector3(ball9.transform.position.x, ball9.transform.position.y, ball9.transform.position.z - 0.1f);
        SetLayerRecursively(wallnutDestroy.gameObject, 9);
        Transform wallnutDestroy1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
        wallnutDestroy1.position = new Vector3(ball19.transform.position.x, ball19.transform.position.y, ball19.transform.position.z - 0.1f);
        SetLayerRecursively(wallnutDestroy1.gameObject, 9);
        Transform wallnutDestroy2 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
        wallnutDestroy2.position = new Vector3(ball24.transform.position.x, ball24.transform.position.y, ball24.transform.position.z - 0.1f);
        SetLayerRecursively(wallnutDestroy2.gameObject, 9);
        ball9.SetActive(false);
        ball19.SetActive(false);
        ball24.SetActive(false);

        yield return new WaitForSeconds(1f);
        // The panel is covered again while the next grid state is set up.
        iTween.FadeTo(s, iTween.Hash("alpha", 1f, "time", 1f));

        ball22.SetActive(false);
        GameObject ball13New = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
        // The stone block takes the bug tile's grid slot (0, -0.8), and ball13 slides away to
        // ball22's former spot at (-0.8, -2.4). Destroy only takes effect at the end of the frame,
        // and ball22's position has already been read for the tween.
        ball13New.GetComponent<tk2dSprite>().SetSprite("DoubleStoneBlock");
        ball13New.transform.parent = circle1.transform;
        ball13New.transform.localPosition = new Vector3(0f, -0.8f, -0.02f);
        SetLayerRecursively(ball13New, 9);
        iTween.MoveTo(ball13, iTween.Hash("x", ball22.transform.position.x, "y", ball22.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        Destroy(ball22);
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_negBugHelpVideo1", 5.2f);
        iTween.FadeTo(obj_F, iTween.Hash("alpha", 0f, "time", 1f));
        hand.SetActive(false);
        // The hand is hidden and moved next to ball19's slot at (0.8, -1.6) for the second swap.
        hand.transform.position = new Vector3(ball19.transform.position.x + 0.25f, ball19.transform.position.y, -8.1f);

        yield return new WaitForSeconds(1f);
        // The three hidden Candy_7 objects reappear in their slots with new sprites, which refills
        // the cleared column.
        ball9.GetComponent<tk2dSprite>().SetSprite("Candy_4");
        ball19.GetComponent<tk2dSprite>().SetSprite("Candy_6");
        ball24.GetComponent<tk2dSprite>().SetSprite("Candy_1");

        ball9.SetActive(true);
        ball19.SetActive(true);
        ball24.SetActive(true);

        iTween.FadeTo(s, iTween.Hash("alpha", 0f, "time", 1f));
        iTween.FadeTo(obj_F, iTween.Hash("alpha", 1f, "time", 1f));
        obj_F.transform.localPosition = new Vector3(-0.35f, -2.01f, obj_F.transform.localPosition.z);
        obj_F.transform.localEulerAngles = new Vector3(0f, 0f, 90f);


        // All candies go back to full white because the second swap is shown undimmed.
        foreach (Transform candy in circle1.transform)
        {
            if (candy.name.Contains("Candy_"))
            {
                candy.GetComponent<tk2dSprite>().color = c2;
            }
        }

        hand.SetActive(true);

        yield return new WaitForSeconds(0.3f);
        // Here ball19, now Candy_6, moves to ball18's x of 0 and ball18 moves to x 0.8. Row y =
        // -1.6 then holds Candy_6 at x -1.6, -0.8 and 0 (ball16, ball17, ball19), a match of
        // three.
        iTween.MoveTo(hand, iTween.Hash("x", ball18.transform.position.x, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        iTween.MoveTo(ball19, iTween.Hash("x", ball18.transform.position.x, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        iTween.MoveTo(ball18, iTween.Hash("x", ball9.transform.position.x, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));


        yield return new WaitForSeconds(1f);
        Transform morph = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_6");
        morph.position = new Vector3(ball16.transform.position.x, ball16.transform.position.y, ball16.transform.position.z - 0.1f);
        SetLayerRecursively(morph.gameObject, 9);
        Transform morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_6");
        morph1.position = new Vector3(ball17.transform.position.x, ball17.transform.position.y, ball17.transform.position.z - 0.1f);
        SetLayerRecursively(morph1.gameObject, 9);
        Transform morph2 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_6");
        morph2.position = new Vector3(ball19.transform.position.x, ball19.transform.position.y, ball19.transform.position.z - 0.1f);
        SetLayerRecursively(morph2.gameObject, 9);
        // The match next to the stone downgrades it from DoubleStoneBlock to SingleStoneBlock,
        // with a particle burst on the block.
        ball13New.GetComponent<tk2dSprite>().SetSprite("SingleStoneBlock");

        Transform wallnutDestroy3 = ParticleSpawner.ParticlePool.Spawn("wallnut particles");
        wallnutDestroy3.position = new Vector3(ball13New.transform.position.x, ball13New.transform.position.y, ball13New.transform.position.z - 0.1f);
        SetLayerRecursively(wallnutDestroy3.gameObject, 9);
        ball16.SetActive(false);
        ball17.SetActive(false);
        ball19.SetActive(false);
        ball13.SetActive(false);
        hand.SetActive(false);
        // The small flying devil is parented to this object, not helpRoot. It is therefore not
        // removed when the overlay is torn down and is cleaned up only by destroyBug.
        GameObject candySmall = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/DevilSmall"));
        candySmall.transform.FindChild("negative-demon-fly").gameObject.SetActive(true);
        candySmall.transform.FindChild("body/wings").GetComponent<Animator>().speed = 5;
        candySmall.transform.parent = transform;
        // Its start position is taken from ball13, which is inactive but keeps its transform. z of
        // -10 puts it in front of the overlay.
        candySmall.transform.position = new Vector3(ball13.transform.position.x, ball13.transform.position.y, -10f);
        Vector3 point = Vector3.zero;
        Vector3 target = Vector3.zero;
        point = new Vector3(candySmall.transform.position.x, candySmall.transform.position.y + 3, candySmall.transform.position.z);
        target = new Vector3(-10, 10, candySmall.transform.position.z);
        iTween.ScaleTo(candySmall, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.5f, "easeType", iTween.EaseType.linear));
        iTween.MoveTo(candySmall, iTween.Hash("y", candySmall.transform.position.y + 0.6f, "time", 0.4f, "easetype", iTween.EaseType.linear));
        // After rising 0.6 over 0.4 seconds, it falls to y = -10 over 1.5 seconds. When the fall
        // ends, iTween calls destroyBug on this GameObject with the devil as the argument.
        iTween.MoveTo(candySmall, iTween.Hash("delay", 0.4f, "y", -10f, "time", 1.5f, "easetype", iTween.EaseType.easeInCubic, "oncompletetarget", this.gameObject, "oncomplete", "destroyBug", "oncompleteparams", candySmall));
        yield return new WaitForSeconds(1f);

        iTween.FadeTo(s, iTween.Hash("alpha", 1f, "time", 1f));
        Destroy(hand);

        // Every candy of this pass is removed, including hidden ones and ball13 with its devil
        // child, so the next pass starts from an empty panel. Destroy is deferred to the end of
        // the frame, so the children being iterated are not removed mid-loop.
        foreach (Transform candy in circle1.transform)
        {
            if (candy.name.Contains("Candy_"))
            {
                Destroy(candy.gameObject);
            }
        }
        obj_F.SetActive(false);

        if (okBtn == null)
        {
            okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
            SetLayerRecursively(okBtn, 9);
            // localPosition is set before parenting. Assigning transform.parent keeps the world
            // position, so the button stays at (0, -2.93, -10).
            okBtn.transform.localPosition = new Vector3(0, -2.93f, -10);
            Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
            okBtnTxt.gameObject.AddComponent<LocaleText>();
            okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok", 0);

            okBtn.transform.parent = helpRoot.transform;
            okBtn.transform.localScale = new Vector3(0f, 0f, okBtn.transform.localScale.z);
            // Scaling from 0 to 0 over 1 second changes nothing visible; it only delays the
            // EnableOkBtn callback, which then grows the button in.
            iTween.ScaleTo(okBtn, iTween.Hash("x", 0, "y", 0, "time", 1f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", this.transform.gameObject, "oncompleteparams", okBtn));

        }
        yield return new WaitForSeconds(1f);
        // Restarts the pass by string name so the StopCoroutine call in OnTouchUpEvent can still
        // stop it. temp is now 1, so the next pass skips the Animator reset.
        StartCoroutine("startButterflyHitAnimation");

    }

    /// <summary>
    /// iTween oncomplete target for the falling devil; it removes the object passed through
    /// oncompleteparams.
    /// </summary>
    private void destroyBug(GameObject g)
    {
        Destroy(g);

    }

}
