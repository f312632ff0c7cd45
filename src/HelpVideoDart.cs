/*
 * Shows a one-time dart tutorial over the board. Start builds an empty root under the gameplay
 * root. StartWallNutHelp blocks game input, then adds a dimmed backdrop, a help box with localized
 * text and an OK button under that root. startAnimation plays a scripted swap in a loop: three
 * candies line up under three darts, the candies clear and each dart loses one layer. Tapping OK
 * restores input and destroys both the root and this component, which also ends the loop.
 */
using System.Collections;
using UnityEngine;

public class HelpVideoDart : MonoBehaviour {
    private Transform block;
    private Transform candy;
    private GameObject maskBg;
    private GameObject helpRoot;
    /// <summary>
    /// GamePlay component on this same GameObject. Its input is turned off while help is shown and
    /// turned back on by the OK tap.
    /// </summary>
    private GamePlay ccms;
    private Transform block1;
    private Transform block2;
    private Camera boardCam;
    private GameObject helpDialog;
    private GameObject circle1;

    /// <summary>
    /// Runs before the coroutine, so boardCam, ccms and helpRoot are set before anything uses them.
    /// </summary>
    private void Start() {
        boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
        ccms =  transform.GetComponent<GamePlay>();
        helpRoot = new GameObject("HelpVideoDart");
        // Everything the help creates sits under helpRoot, so destroying helpRoot later removes
        // the whole overlay in one call.
        helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
        helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);
        StartCoroutine(StartWallNutHelp());
    }

    /// <summary>
    /// Every step is timed by waits, so the order is fixed: input off, one second, backdrop and
    /// dialog, one second, loop starts, one second, OK button appears.
    /// </summary>
    IEnumerator StartWallNutHelp() {
        ccms.DisableGameInput();
        yield return new WaitForSeconds(1f);
        GameObject blackBg = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        // Keeps the prefab's RGB and sets alpha to 0.6, so the board stays dimly visible.
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        // Each later layer gets a more negative z than the one before it: backdrop -6, dialog
        // -7.6, button -8, hand -8.1. This sets how they stack.
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x,
            blackBg.transform.localPosition.y, -6f);
        helpDialog = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0, 0, -7.6f);
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(400, 570);
        Transform txtObj = helpDialog.transform.FindChild("HelpText");
        txtObj.transform.localPosition = new Vector3(0, -0.74f, txtObj.transform.localPosition.z);
        TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh>();

        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txtSlimeHelpHdr", 4.1f);
        Transform girl = helpDialog.transform.FindChild("girl");
        girl.gameObject.SetActive(true);
        girl.localPosition = new Vector3(-2, -2.15f, girl.localPosition.z);
        // This child becomes the stage for the demo. startAnimation adds its darts and candies
        // here and later clears them by name.
        circle1 = helpDialog.transform.FindChild("squreParent").gameObject;
        circle1.SetActive(true);
        circle1.transform.parent = helpDialog.transform;
        circle1.transform.localPosition = new Vector3(0, 2.0f, circle1.transform.localPosition.z);
        yield return new WaitForSeconds(1f);
        // Started by name so it can restart itself by the same name at its end.
        StartCoroutine("startAnimation");
        yield return new WaitForSeconds(1f);
        GameObject okBtn = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
        okBtn.transform.localPosition = new Vector3(0, -2, -8f);
        Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
        okBtnTxt.gameObject.AddComponent<LocaleText>();
        okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok", 0f);
        okBtn.transform.parent = helpRoot.transform;
        // Starts at zero scale. The first tween also targets zero, so the button stays hidden for
        // one second. Its oncomplete then calls EnableOkBtn on this GameObject, passing the
        // button.
        okBtn.transform.localScale = new Vector3(0, 0, okBtn.transform.localScale.z);
        iTween.ScaleTo(okBtn, iTween.Hash("x", 0, "y", 0, "time", 1f, "ignoretimescale", true,
            "oncomplete", "EnableOkBtn", "oncompletetarget", transform.gameObject, "oncompleteparams", okBtn));
    }

    /// <summary>
    /// Each pass lasts about four seconds (1 + 0.5 + 1.5 + 1) and then starts a new copy of itself.
    /// The loop never stops by itself. It ends only when this component is destroyed.
    /// </summary>
    IEnumerator startAnimation() {
        GameObject s = circle1.transform.FindChild("FrontBox").gameObject;
        // Fades the FrontBox cover out to reveal the demo. It fades back in at the end of the
        // pass, before the pieces are cleared.
        iTween.FadeTo(s, iTween.Hash("alpha", 0f, "time", 1f));
        // The three darts sit at y 0 with x -0.81, 0 and 0.8. Dart1 gets a one-layer overlay and
        // dart2 a two-layer overlay.
        GameObject dart1 = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/dart1"));
        dart1.transform.parent = circle1.transform;
        dart1.transform.localPosition = new Vector3(-0.81f, 0f, -0.03f);
        GameObject oneLayerBossAttack =
            (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/oneLayerForBossAttack"));
        oneLayerBossAttack.transform.parent = dart1.transform;
        oneLayerBossAttack.transform.localPosition = new Vector3(0f, 0, -0.01f);
        GameObject dart2 = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/dart1"));
        dart2.transform.parent = circle1.transform;
        dart2.transform.localPosition = new Vector3(0f, 0f, -0.03f);
        GameObject twoLayerBossAttack =
            (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/twoLayerForBossAttack"));
        twoLayerBossAttack.transform.parent = dart2.transform;
        twoLayerBossAttack.transform.localPosition = new Vector3(0f, 0, -0.01f);
        GameObject dart3 = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/dart1"));
        dart3.transform.parent = circle1.transform;
        dart3.transform.localPosition = new Vector3(0.8f, 0f, -0.03f);
        // The Candy_7 pieces at (-0.8,-0.8) and (0.8,-0.8) leave a gap between them. The Candy_5
        // at (0,-0.8) fills that gap. The third Candy_7 waits below it at y -1.61.
        GameObject Candy1 = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Candy_7"));
        Candy1.transform.parent = circle1.transform;
        Candy1.transform.localPosition = new Vector3(-0.8f, -0.8f, -0.03f);
        GameObject Candy2 = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Candy_7"));
        Candy2.transform.parent = circle1.transform;
        Candy2.transform.localPosition = new Vector3(-0.01f, -1.61f, -0.02f);
        GameObject Candy3 = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Candy_7"));
        Candy3.transform.parent = circle1.transform;
        Candy3.transform.localPosition = new Vector3(0.8f, -0.8f, -0.02f);
        GameObject Candy4 = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
        Candy4.transform.parent = circle1.transform;
        Candy4.transform.localPosition = new Vector3(0f, -0.8f, -0.02f);
        yield return new WaitForSeconds(1f);
        GameObject hand = (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
        hand.transform.parent = helpRoot.transform;
        // The hand uses world position because its parent is helpRoot, not circle1. It starts 0.25
        // to the right of Candy2.
        hand.transform.position = new Vector3(Candy2.transform.position.x + 0.25f,
            Candy2.transform.position.y, -8.1f);
        hand.transform.eulerAngles = new Vector3(0, 0, 45);
        // The target y values are read now, before any tween moves, so Candy2 and Candy4 trade
        // rows. Candy2 rises to -0.8 and completes the row of three Candy_7 under the darts.
        iTween.MoveTo(hand, iTween.Hash("y", Candy4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear,
            "loopType", iTween.LoopType.none));
        iTween.MoveTo(Candy2, iTween.Hash("y", Candy4.transform.position.y, "time", 0.5f,
            "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        iTween.MoveTo(Candy4, iTween.Hash("y", Candy2.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear,
            "loopType", iTween.LoopType.none));

        // Waits exactly the 0.5 second swap time before the match plays out.
        yield return new WaitForSeconds(0.5f);
        Transform x1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
        x1.transform.position = new Vector3(Candy1.transform.position.x, Candy1.transform.position.y, Candy1.transform.position.z - 0.1f);
        Transform x2 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
        x2.transform.position = new Vector3(Candy2.transform.position.x, Candy2.transform.position.y, Candy2.transform.position.z - 0.1f);
        Transform x3 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
        x3.transform.position = new Vector3(Candy3.transform.position.x, Candy3.transform.position.y, Candy3.transform.position.z - 0.1f);
        // Removing the three matched candies and replacing dart2's two-layer overlay with a
        // one-layer one shows each adjacent dart losing a layer. Dart1 ends with no overlay.
        Destroy(Candy1);
        Destroy(Candy2);
        Destroy(Candy3);
        Destroy(oneLayerBossAttack);
        Destroy(twoLayerBossAttack);
        GameObject oneLayerBossAttack2 =
            (GameObject) Instantiate(Resources.Load("Prefabs/GamePlay/oneLayerForBossAttack"));
        oneLayerBossAttack2.transform.parent = dart2.transform;
        oneLayerBossAttack2.transform.localPosition = new Vector3(0f, 0, -0.01f);
        // Dart3 has no overlay. Its layer count is shown through the text of its main child.
        dart3.transform.FindChild("main").GetComponent<TextMesh>().text = "1";
        Transform stickyGenerate1 = ParticleSpawner.ParticlePool.Spawn("sticky object splash break");
        stickyGenerate1.transform.position = new Vector3(dart1.transform.position.x, dart1.transform.position.y,dart1.transform.position.z-0.02f);
        Transform stickyGenerate2 = ParticleSpawner.ParticlePool.Spawn("sticky object splash break");
        stickyGenerate2.transform.position = new Vector3(dart2.transform.position.x, dart2.transform.position.y,dart2.transform.position.z-0.02f);
        yield return new WaitForSeconds(1.5f);
        iTween.FadeTo(s, iTween.Hash("alpha", 1f, "time", 1f));
        yield return new WaitForSeconds(1f);
        Destroy(hand);
        // Clears only the pieces this pass created, by name, so the stage's own children such as
        // FrontBox stay for the next pass.
        foreach (Transform child in circle1.transform) {
            if (child.name.Contains("Candy_") || child.name.Contains("dart") || child.name.Contains("BossAttack")) {
                Destroy(child.gameObject);
            }
        }
        StartCoroutine("startAnimation");
    }

    private void EnableOkBtn(GameObject okBtn) {
        // Grows the button from zero to full size in 0.4 s. ignoretimescale keeps this working
        // even if game time is paused.
        iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
    }

    /// <summary>
    /// Sets the help flag and listens for touch and mouse releases. OnDisable undoes both,
    /// including when the component is destroyed.
    /// </summary>
    private void OnEnable() {
        Gesture.onTouchUpE += OnTouchUpEvent;
        Gesture.onMouse1UpE += OnTouchUpEvent;
        GameController.instance.isHelpOnScreen = true;
    }

    private void OnDisable() {
        Gesture.onTouchUpE -= OnTouchUpEvent;
        Gesture.onMouse1UpE -= OnTouchUpEvent;
        GameController.instance.isHelpOnScreen = false;
    }

    private void OnTouchUpEvent(Vector2 pos) {
        Ray ray = boardCam.ScreenPointToRay(pos);
        // Casts 10 units from the board camera. The mask 256 (1 << 8) only hits colliders on layer
        // index 8.
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10, 256);
        if (hit.collider!=null) {
            // Matches the instantiated button by its clone name. Taps elsewhere, or taps while
            // touch is blocked, are ignored.
            if (hit.transform.name.Equals("btnPurple(Clone)")&& GameController.instance.isTouchAvailable()) {
                // A 0.6 second touch lock stops a second tap from repeating the close.
                GameController.instance.DisableTouchForDelay(0.6f);
                GameController.instance.AddButtonTouchEffect(hit.transform, true);
                ccms.EnableGameInput();
                Destroy(helpRoot);
                // Removing this component stops the startAnimation loop and triggers OnDisable,
                // which unsubscribes and clears isHelpOnScreen.
                Destroy(transform.GetComponent<HelpVideoDart>());
            }
        }
    }
}
