/*
 * Runs a one-time tutorial overlay on the gameplay board. Once the board accepts swipes, it dims
 * the board, lifts the `_BlockList` cells [7][1] and [5][3] and their candies toward the camera
 * behind mask sprites, and shows a help dialog with an animated OK button. Touch-up events arrive
 * through `Gesture`, and a hit on that button starts `FinishThisHelp`. That coroutine runs
 * `ccms.moveBugFromHelp`, sets `ccms.helpDevilStage` to 3, restores the cells' depth and
 * colliders, destroys the overlay, re-enables input and removes this component.
 */
using UnityEngine;
using System.Collections;

public class HelpDevil : MonoBehaviour
{
    private Transform block;
    private Transform candy;
    private GameObject helpRoot;
    private GamePlay ccms;
    private Camera boardCam;
    private Transform block1;
    private Transform block2;
    private GameObject maskBg;

    /// <summary>
    /// Polls once per frame until `canBeSwiped()` is true, so none of the overlay is built before
    /// then.
    /// </summary>
    private IEnumerator Start()
    {
        boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
        ccms = transform.GetComponent<GamePlay>();
        helpRoot = new GameObject("HelpBug");
        // Every overlay object is parented under `helpRoot`, so the single `Destroy(helpRoot)` in
        // `FinishThisHelp` removes all of them together.
        helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
        helpRoot.transform.localPosition = new Vector3(0f, 0f, -0.3f);
        while (!ccms.canBeSwiped())
        {
            yield return null;
        }
        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.name = "blackbg";
        blackBg.transform.parent = helpRoot.transform;
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer blackBgRenderer = blackBg.GetComponent<SpriteRenderer>();
        // Keeps the prefab's RGB and only sets alpha to 0.6.
        blackBgRenderer.color = new Color(blackBgRenderer.color.r, blackBgRenderer.color.g, blackBgRenderer.color.b, 0.6f);
        // The depth layers used here are: cells at -2, candies at -2.5, masks at -5.5, the
        // backdrop at -6 and the dialog at -7.6.
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

        block1 = ccms._BlockList[7][1]._Block;
        // The candy goes 0.5 further in z than its block so it stays layered in front of the cell.
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
        candy = ccms._BlockList[7][1]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        // `maskBg` is reassigned for the second mask below, so the first one is reachable only as
        // a child of `helpRoot`.
        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -5.5f);

        // The z of `block2` is not changed at this point; it is lifted to -2 further down, after
        // the dialog is built.
        block2 = ccms._BlockList[5][3]._Block;
        candy = ccms._BlockList[5][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);

        maskBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
        maskBg.transform.parent = helpRoot.transform;
        maskBg.transform.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -5.5f);

        // Both highlighted cells lose their colliders for the length of the help, and
        // `FinishThisHelp` adds new 0.75 x 0.75 ones at the end.
        block = ccms._BlockList[7][1]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());

        block = ccms._BlockList[5][3]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
        helpDialog.transform.parent = helpRoot.transform;

        helpBox helpbox = helpDialog.GetComponent<helpBox>();
        helpbox.OverwriteAniamtions = true;
        helpbox.LandscapeScale = new Vector3(0.6f, 0.6f, 1f);
        helpbox.UpdatePosition = true;
        helpbox.UpdateToCameraPosition = false;
        helpbox.LandScapePosition = new Vector3(0f, 1.3f, -7.6f);
        helpbox.PortraitPosition = new Vector3(0f, 2.4f, -7.6f);
        // Only `LandscapeLeft` and `Portrait` are handled, and in any other orientation the dialog
        // keeps the prefab's position.
        if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            helpDialog.transform.localPosition = helpbox.LandScapePosition;
        }
        else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            helpDialog.transform.localPosition = helpbox.PortraitPosition;
        }
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(600, 600);
        Transform txtObj = helpDialog.transform.FindChild("HelpText");
        txtObj.transform.localPosition = new Vector3(0, -1.45f, txtObj.transform.localPosition.z);
        TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh>();
        helpText.fontSize = 32;
        helpText.gameObject.AddComponent<LocaleText>();
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_negBugHelp1", 5.5f);
        Transform girl = helpDialog.transform.FindChild("girl");
        // The dialog's `girl` child is hidden, and the devil prefab is shown in its place at y -2.
        girl.gameObject.SetActive(false);
        GameObject devilHelpPrefeb = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/devilHelpPrefeb"));
        devilHelpPrefeb.transform.parent = helpDialog.transform;
        devilHelpPrefeb.transform.localPosition = new Vector3(devilHelpPrefeb.transform.localPosition.x, -2f, -0.5f);
        GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
        Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
        okBtnTxt.gameObject.AddComponent<LocaleText>();
        okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok", 0f);
        okBtn.transform.parent = helpDialog.transform;
        okBtn.transform.localPosition = new Vector3(0f, -2.4f, -8f);
        // The button starts with zero x/y scale, and the `ScaleTo` below also targets 0, so for 1
        // second it stays invisible. At t=1 `EnableOkBtn` grows it to 1 over 0.4 s. At t=1.2
        // `okAnim` snaps it to 1.1 and loops it between 1.1 and 1.
        okBtn.transform.localScale = new Vector3(0f, 0f, okBtn.transform.localScale.z);
        block2 = ccms._BlockList[5][3]._Block;
        block2.localPosition = new Vector3(block2.localPosition.x, block2.localPosition.y, -2f);
        candy = ccms._BlockList[5][3]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        // The timeline uses `ignoretimescale`, so it plays even if `Time.timeScale` is 0, and its
        // completion callback runs on this object with the button as its argument.
        iTween.ScaleTo(okBtn, iTween.Hash("x", 0, "y", 0, "time", 1f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", transform.gameObject, "oncompleteparams", okBtn));
        StartCoroutine("okAnim", okBtn);
    }

    private IEnumerator okAnim(GameObject okBtn)
    {
        yield return new WaitForSeconds(1.2f);
        // This runs after the grow-in has started and jumps the button to 1.1 so the ping-pong
        // pulse runs between 1.1 and 1.
        okBtn.transform.localScale = new Vector3(1.1f, 1.1f, okBtn.transform.localScale.z);
        iTween.ScaleTo(okBtn, iTween.Hash("x", 1f, "y", 1f, "time", 1f, "ignoretimescale", true, "looptype", iTween.LoopType.pingPong));
    }

    private void EnableOkBtn(GameObject okBtn)
    {
        iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
    }

    private void OnEnable()
    {
        // These subscriptions are paired with the removals in `OnDisable`, which also runs when
        // the component is destroyed at the end of `FinishThisHelp`.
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
        Ray ray = boardCam.ScreenPointToRay(pos);
        // Layer mask 256 is 1 << 8, so only colliders on layer 8 within a distance of 10 can be
        // hit.
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f, 256);
        // The button is recognised by the name Unity gives an `Instantiate` copy of the
        // `btnPurple` prefab.
        if (hit.collider != null && hit.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable())
        {
            GameController.instance.AddButtonTouchEffect(hit.transform, true);
            // Removing the button's collider stops a second tap from starting `FinishThisHelp`
            // again, and the 1.5 s touch lock blocks other input meanwhile.
            Destroy(hit.transform.GetComponent<BoxCollider2D>());
            GameController.instance.DisableTouchForDelay(1.5f);
            StartCoroutine(FinishThisHelp());
        }
    }

    private IEnumerator FinishThisHelp()
    {

        // Before the bug moves, cell [7][1] stays lifted while [5][3] drops back to z 0.
        block1 = ccms._BlockList[7][1]._Block;
        block1.localPosition = new Vector3(block1.localPosition.x, block1.localPosition.y, -2f);
        candy = ccms._BlockList[7][1]._Candy.transform;
        candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        block = ccms._BlockList[5][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        block = ccms._BlockList[7][1]._Block;
        Destroy(block.GetComponent<BoxCollider2D>());
        // `moveBugFromHelp` is started on this component, and the steps below follow on fixed 0.5
        // s waits rather than on its completion.
        StartCoroutine(ccms.moveBugFromHelp());
        yield return new WaitForSeconds(0.5f);
        block = ccms._BlockList[5][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, -2f);
        // The candy is null-checked from here on because after the move a cell may no longer hold
        // one.
        if (ccms._BlockList[5][3]._Candy != null)
        {
            candy = ccms._BlockList[5][3]._Candy.transform;
            candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, -2.5f);
        }
        yield return new WaitForSeconds(0.5f);
        // This is set about 1 s after the bug move started, just before the overlay is torn down.
        ccms.helpDevilStage = 3;
        Destroy(helpRoot);
        // All lifted blocks and candies go back to z 0, undoing the depths set in `Start`.
        block = ccms._BlockList[7][1]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        if (ccms._BlockList[7][1]._Candy != null)
        {
            candy = ccms._BlockList[7][1]._Candy.transform;
            candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
        }
        block = ccms._BlockList[5][3]._Block;
        block.localPosition = new Vector3(block.localPosition.x, block.localPosition.y, 0f);
        if (ccms._BlockList[5][3]._Candy != null)
        {
            candy = ccms._BlockList[5][3]._Candy.transform;
            candy.localPosition = new Vector3(candy.localPosition.x, candy.localPosition.y, 0f);
        }
        block = ccms._BlockList[7][1]._Block;
        // New colliders replace the ones destroyed earlier, at a fixed 0.75 x 0.75 size.
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        block = ccms._BlockList[5][3]._Block;
        block.gameObject.AddComponent<BoxCollider2D>();
        block.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
        ccms.EnableGameInput();
        // Removing the component also unsubscribes the touch handlers through `OnDisable`, so the
        // help cannot run again on this object.
        Destroy(transform.GetComponent<HelpDevil>());
    }
}
