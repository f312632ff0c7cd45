/*
 * Shows an animated help dialog over the gameplay board and keeps replaying a short demo until the
 * player taps OK. Start finds the gameplay camera and the GamePlay component and creates helpRoot
 * under the gameplay root, then starts StartWallNutHelp. That coroutine blocks game input, builds
 * the dim layer and dialog, starts the looping startAnimation, and later grows in the OK button.
 * startAnimation fills circle1 with pieces, plays one demo pass, clears them and starts itself
 * again. While the component is enabled, touch-up and mouse-up events are checked for a hit on the
 * button, which restores input and removes everything.
 */
using UnityEngine;
using System.Collections;
public class HelpVideo4 : MonoBehaviour 
{
    Transform block;
    Transform candy;

    GameObject maskBg;

    /// <summary>
    /// Parent of every object the help creates (dim layer, dialog, button and, through circle1, the
    /// demo pieces), so one Destroy of it clears the whole screen.
    /// </summary>
    GameObject helpRoot;

    /// <summary>
    /// The GamePlay component on this same GameObject; its input is disabled when the help starts
    /// and enabled again only from the OK handler.
    /// </summary>
    GamePlay ccms;

    Transform block1;
    Transform block2;
    /// <summary>
    /// Used only to turn touch positions into rays in OnTouchUpEvent.
    /// </summary>
    Camera boardCam;
    GameObject helpDialog;
    /// <summary>
    /// The dialog's "squreParent" child; startAnimation parents all demo pieces to it and scans its
    /// children by name to clear them between passes.
    /// </summary>
    GameObject circle1;
	

	void Start ()
	{

        // Looked up by object name, so the gameplay camera must be named exactly "Camera-Gameplay"
        // or GetComponent is called on null.
        boardCam = GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
        ccms  =  transform.GetComponent <GamePlay>();;

        helpRoot = new GameObject("HelpVideo4");
        helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
        // The later local z values of -6, -7.6 and -8 put the dim layer, dialog and button at
        // separate depths in front of this root.
        helpRoot.transform.localPosition = new Vector3(0,0,-0.3f);

        StartCoroutine(StartWallNutHelp());
    }

    IEnumerator StartWallNutHelp()
    {       
        // Input is disabled before the one-second wait, so the player can't act on the board while
        // the help is still appearing.
        ccms.DisableGameInput();
        yield return new WaitForSeconds(1.0f);

        GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
        blackBg.transform.parent = helpRoot.transform;
        // Gives the dim layer a 2D collider so physics raycasts can hit it.
        blackBg.AddComponent<BoxCollider2D>();
        SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer>();
        // Keeps the prefab's RGB and only sets alpha to 0.6, so the board stays partly visible
        // through it.
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.6f);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

        helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2")); // Load 
        helpDialog.transform.parent = helpRoot.transform;
        helpDialog.transform.localPosition = new Vector3(0, 0, -7.6f);
        // Resizes the sliced dialog sprite to 400 by 570 without stretching its borders.
        helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(400, 570);

        Transform txtObj = helpDialog.transform.FindChild("HelpText");
        txtObj.transform.localPosition = new Vector3(0, -0.74f, txtObj.transform.localPosition.z);
        TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh>();
        helpText.gameObject.AddComponent<LocaleText>();
        // The text ID "helpVideo4" picks the localized explanation shown in HelpText.
        helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpVideo4", 4.1f);

        Transform girl = helpDialog.transform.FindChild("girl");
        girl.gameObject.SetActive(true);
        girl.localPosition = new Vector3(-2f, -2.15f, girl.localPosition.z);

        // FindChild searches only direct children of the dialog, so "squreParent" must sit
        // directly under the HelpBox2 prefab root.
        circle1 = helpDialog.transform.FindChild("squreParent").gameObject;
        circle1.SetActive(true);
        circle1.transform.parent = helpDialog.transform;
        circle1.transform.localPosition = new Vector3(0, 2f, circle1.transform.localPosition.z);


        yield return new WaitForSeconds(1f);

        // Started by name, the same way the animation restarts itself, so it runs alongside the
        // rest of this coroutine.
        StartCoroutine("startAnimation");

        // Timeline example: 1 s before the dialog, 1 s before the demo, 2.5 s here, then 1 s
        // hidden and 0.4 s growing, so the button is full size about 5.9 s after Start.
        yield return new WaitForSeconds(2.5f);

        GameObject okBtn = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple")); // Load 
        // Set while the button has no parent, so this is a world position; assigning the parent
        // later keeps that world position.
        okBtn.transform.localPosition = new Vector3(0, -2f, -8f);
        Transform okBtnTxt = okBtn.transform.FindChild("btnTxt");
        okBtnTxt.gameObject.AddComponent<LocaleText>();
        okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok", 0f);

        okBtn.transform.parent = helpRoot.transform;

        // Starts invisible so it can grow in.
        okBtn.transform.localScale = new Vector3(0, 0, okBtn.transform.localScale.z);

        // Scaling from 0 to 0 over one second only acts as an unscaled-time delay; on completion
        // iTween calls EnableOkBtn on this GameObject, passing the button.
        iTween.ScaleTo(okBtn, iTween.Hash("x", 0, "y", 0,
                  "time", 1f, "ignoretimescale", true,
                  "oncomplete", "EnableOkBtn", "oncompletetarget",
        gameObject, "oncompleteparams", okBtn));
    }

    /// <summary>
    /// One demo pass, about 9.6 s long: hide the cover, build a cross of hooks and candies with two
    /// power lines, glow and blink the lines, shift a column down and then a row left, cover again,
    /// clear, and restart.
    /// </summary>
    IEnumerator startAnimation()
    {
        // FrontBox is faded to transparent here and back to opaque before the pieces are cleared,
        // so each reset happens behind it.
        GameObject s = circle1.transform.FindChild("FrontBox").gameObject;
        iTween.FadeTo(s, iTween.Hash("alpha", 0f , "time", 1f)); 

        GameObject lighting = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Lighting"));   //power line
        lighting.transform.parent = circle1.transform;
        lighting.transform.localPosition = new Vector3(-0.8f, 0.5f, -0.02f);

        GameObject lighting2 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Lighting"));   //power line
        lighting2.transform.parent = circle1.transform;
        lighting2.transform.localEulerAngles = new Vector3(0, 0, -90);
        lighting2.transform.localPosition = new Vector3(1.3f, -0.8f, -0.02f);

        // Every child of the vertical line except those whose names contain "light4" switches to
        // the "light-enable" sprite.
        foreach (Transform t in lighting.transform)
        {
            if (!t.name.Contains("light4"))
            {
                tk2dSprite sp1 = t.GetComponent<tk2dSprite>();
                sp1.spriteId = sp1.GetSpriteIdByName("light-enable");
            }
        }
        foreach (Transform t in lighting2.transform)
        {
            if (!t.name.Contains("light4"))
            {
                tk2dSprite sp1 = t.GetComponent<tk2dSprite>();
                sp1.spriteId = sp1.GetSpriteIdByName("light-enable");
            }
        }

        // Hooks 1 to 3 form a column at x -0.8 with y 0, -0.8 and -1.6; hooks 4 to 6 are rotated
        // -90° into a row at y -0.8 with x -0.8, 0 and 0.8, so hooks 2 and 4 share the crossing
        // cell.
        GameObject pet1 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/hook"));
        var petSprite1 = pet1.GetComponent<tk2dSprite>();
        petSprite1.spriteId = petSprite1.GetSpriteIdByName("pet");
        pet1.transform.parent = circle1.transform;
        pet1.transform.localPosition = new Vector3(-0.8f, 0.0f, -0.012f);

        GameObject pet2 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/hook"));

        var petSprite2 = pet2.GetComponent<tk2dSprite>();
        petSprite2.spriteId = petSprite2.GetSpriteIdByName("pet");
        pet2.transform.parent = circle1.transform;
        pet2.transform.localPosition = new Vector3(-0.80f, -0.8f, -0.012f);

        GameObject pet3 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/hook"));
        var petSprite3 = pet3.GetComponent<tk2dSprite>();
        petSprite3.spriteId = petSprite3.GetSpriteIdByName("pet");
        pet3.transform.parent = circle1.transform;
        pet3.transform.localPosition = new Vector3(-0.8f, -1.6f, -0.012f);

        GameObject pet4 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/hook"));
        var petSprite4 = pet4.GetComponent<tk2dSprite>();
        petSprite4.spriteId = petSprite4.GetSpriteIdByName("pet");
        pet4.transform.parent = circle1.transform;
        // Slightly different z from hook 2 at the same x and y, so the two overlapping hooks have
        // a fixed draw order.
        pet4.transform.localPosition = new Vector3(-0.8f, -0.8f, -0.011f);

        GameObject pet5 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/hook"));
        var petSprite5 = pet5.GetComponent<tk2dSprite>();
        petSprite5.spriteId = petSprite5.GetSpriteIdByName("pet");
        pet5.transform.parent = circle1.transform;
        pet5.transform.localPosition = new Vector3(0f, -0.8f, -0.011f);

        GameObject pet6 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/hook"));
        var petSprite6 = pet6.GetComponent<tk2dSprite>();
        petSprite6.spriteId = petSprite6.GetSpriteIdByName("pet");
        pet6.transform.parent = circle1.transform;
        pet6.transform.localPosition = new Vector3(0.8f, -0.8f, -0.011f);

        pet4.transform.localEulerAngles = new Vector3(0, 0, -90);
        pet5.transform.localEulerAngles = new Vector3(0, 0, -90);
        pet6.transform.localEulerAngles = new Vector3(0, 0, -90);

        // Candies sit on the same 0.8 grid: 4, 1 and 5 fill the column top to bottom, and 1, 2 and
        // 3 fill the row left to right.
        GameObject Candy1 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
        Candy1.transform.parent = circle1.transform;
        Candy1.transform.localPosition = new Vector3(-0.8f, -0.8f, -0.02f);

        GameObject Candy2 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_2"));
        Candy2.transform.parent = circle1.transform;
        Candy2.transform.localPosition = new Vector3(-0.01f, -0.8f, -0.02f);


        GameObject Candy3 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_7"));
        Candy3.transform.parent = circle1.transform;
        Candy3.transform.localPosition = new Vector3(0.8f, -0.8f, -0.02f);

        GameObject Candy4 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
        Candy4.transform.parent = circle1.transform;
        Candy4.transform.localPosition = new Vector3(-0.8f, 0.0f, -0.02f);

        GameObject Candy5 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
        Candy5.transform.parent = circle1.transform;
        Candy5.transform.localPosition = new Vector3(-0.8f, -1.6f, -0.02f);

        GameObject Candy6 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_3"));
        Candy6.transform.parent = circle1.transform;
        Candy6.transform.localPosition = new Vector3(0.8f, -0.8f, -0.02f);
        // Candy6 and Candy7 start hidden and appear later in the right and top cells as the new
        // pieces that slide in.
        Candy6.SetActive(false);

        GameObject Candy7 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_3"));
        Candy7.transform.parent = circle1.transform;
        Candy7.transform.localPosition = new Vector3(-0.8f, 0.0f, -0.02f);
        Candy7.SetActive(false);

        yield return new WaitForSeconds(0.3f);

        // A glow wave runs down the column: each hook goes petGlow1, then petGlow2, then back to
        // pet, one hook later per 0.1 s step.
        petSprite1.spriteId = petSprite1.GetSpriteIdByName("petGlow1");
        yield return new WaitForSeconds(0.1f);
        petSprite1.spriteId = petSprite1.GetSpriteIdByName("petGlow2");
        petSprite2.spriteId = petSprite2.GetSpriteIdByName("petGlow1");
        yield return new WaitForSeconds(0.1f);
        petSprite1.spriteId = petSprite1.GetSpriteIdByName("pet");
        petSprite2.spriteId = petSprite2.GetSpriteIdByName("petGlow2");
        petSprite3.spriteId = petSprite3.GetSpriteIdByName("petGlow1");
        yield return new WaitForSeconds(0.1f);
        petSprite2.spriteId = petSprite2.GetSpriteIdByName("pet");
        petSprite3.spriteId = petSprite3.GetSpriteIdByName("petGlow2");
        yield return new WaitForSeconds(0.1f);
        petSprite3.spriteId = petSprite3.GetSpriteIdByName("pet");
        yield return new WaitForSeconds(0.5f);

        // The same wave runs along the row from right to left: hook 6, then 5, then 4.
        petSprite6.spriteId = petSprite6.GetSpriteIdByName("petGlow1");
        yield return new WaitForSeconds(0.1f);
        petSprite6.spriteId = petSprite6.GetSpriteIdByName("petGlow2");
        petSprite5.spriteId = petSprite5.GetSpriteIdByName("petGlow1");
        yield return new WaitForSeconds(0.1f);
        petSprite6.spriteId = petSprite6.GetSpriteIdByName("pet");
        petSprite5.spriteId = petSprite5.GetSpriteIdByName("petGlow2");
        petSprite4.spriteId = petSprite4.GetSpriteIdByName("petGlow1");
        yield return new WaitForSeconds(0.1f);
        petSprite5.spriteId = petSprite5.GetSpriteIdByName("pet"); 
        petSprite4.spriteId = petSprite4.GetSpriteIdByName("petGlow2");    
        yield return new WaitForSeconds(0.1f);
        petSprite4.spriteId = petSprite4.GetSpriteIdByName("pet");
        yield return new WaitForSeconds(0.5f);



        // Adds blink effects over light1 to light4 of the vertical line, one every 0.1 s, each
        // 0.001 in front of its light and parented to the line so the later cleanup loop finds
        // them.
        for (int i = 1; i < 5; i++)   //bling light
        {
            GameObject lightingAnim = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/lightBlinkAnim"));
            lightingAnim.name = "lightingAnim" + i;

            Transform light = lighting.transform.FindChild("light" + i);
            lightingAnim.transform.parent = light.parent;
            lightingAnim.transform.localEulerAngles = light.localEulerAngles;
            lightingAnim.transform.localPosition = new Vector3(light.localPosition.x, light.localPosition.y, light.localPosition.z - 0.001f);
            yield return new WaitForSeconds(0.1f);

        }

        yield return new WaitForSeconds(0.5f);

        // Two particles are taken from the pool and placed 0.4 left and right of both the top and
        // bottom column candies, 0.1 nearer in z.
        Transform machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
        machineAir1.position = new Vector3(Candy4.transform.position.x - 0.4f, Candy4.transform.position.y, Candy4.transform.position.z - 0.1f);
        machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
        machineAir1.position = new Vector3(Candy4.transform.position.x + 0.4f, Candy4.transform.position.y, Candy4.transform.position.z - 0.1f);

        machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
        machineAir1.position = new Vector3(Candy5.transform.position.x - 0.4f, Candy5.transform.position.y, Candy5.transform.position.z - 0.1f);
        machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
        machineAir1.position = new Vector3(Candy5.transform.position.x + 0.4f, Candy5.transform.position.y, Candy5.transform.position.z - 0.1f);

        // The target is a world y, so one 0.8 step equals one grid cell only if circle1 and its
        // parents are unscaled.
        iTween.MoveTo(Candy4, iTween.Hash("y", Candy4.transform.position.y - 0.8f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        iTween.MoveTo(Candy1, iTween.Hash("y", Candy1.transform.position.y - 0.8f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));

        // Column shift example: Candy4 moves from y 0 to -0.8 and Candy1 from -0.8 to -1.6, Candy5
        // leaves the bottom, and after 0.5 s Candy7 fills the top cell at y 0.
        Candy5.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        Candy7.SetActive(true);

        // Destroy is deferred to the end of the frame, so removing children while looping over the
        // transform doesn't disturb the loop.
        foreach (Transform t in lighting.transform)
        {
            if (t.name.Contains("lightingAnim"))
            {
                Destroy(t.gameObject);
            }
        }

        yield return new WaitForSeconds(0.5f);
        for (int i = 1; i < 5; i++)   //bling light
        {
            GameObject lightingAnim = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/lightBlinkAnim"));
            lightingAnim.name = "lightingAnim" + i;

            Transform light = lighting2.transform.FindChild("light" + i);
            lightingAnim.transform.parent = light.parent;
            lightingAnim.transform.localEulerAngles = light.localEulerAngles;
            lightingAnim.transform.localPosition = new Vector3(light.localPosition.x, light.localPosition.y, light.localPosition.z - 0.001f);
            yield return new WaitForSeconds(0.1f);

        }

        yield return new WaitForSeconds(0.5f);

        // Particles for the row shift go above and below the middle and right candies instead of
        // to their sides.
        machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
        machineAir1.position = new Vector3(Candy2.transform.position.x, Candy2.transform.position.y - 0.4f, Candy2.transform.position.z - 0.1f);
        machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
        machineAir1.position = new Vector3(Candy2.transform.position.x, Candy2.transform.position.y + 0.4f, Candy2.transform.position.z - 0.1f);

        machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
        machineAir1.position = new Vector3(Candy3.transform.position.x, Candy3.transform.position.y - 0.4f, Candy3.transform.position.z - 0.1f);
        machineAir1 = ParticleSpawner.ParticlePool.Spawn("machine air");
        machineAir1.position = new Vector3(Candy3.transform.position.x, Candy3.transform.position.y + 0.4f, Candy3.transform.position.z - 0.1f);


        iTween.MoveTo(Candy2, iTween.Hash("x", Candy2.transform.position.x - 0.8f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        iTween.MoveTo(Candy3, iTween.Hash("x", Candy3.transform.position.x - 0.8f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));

        // Row shift example: Candy4 is now in the left cell at (-0.8, -0.8) and is hidden, Candy2
        // and Candy3 move one cell left, and Candy6 fills the right cell at x 0.8.
        Candy4.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        Candy6.SetActive(true);

        foreach (Transform t in lighting2.transform)
        {
            if (t.name.Contains("lightingAnim"))
            {
                Destroy(t.gameObject);
            }
        }

        yield return new WaitForSeconds(1.5f);

        iTween.FadeTo(s, iTween.Hash("alpha", 1f, "time", 1f));
        // Waits for the full one-second fade so the cover is opaque before the pieces vanish.
        yield return new WaitForSeconds(1.0f);

        foreach (Transform t in circle1.transform)
        {
            // Clone names keep the prefab name, so "Candy_" matches every candy, including the two
            // made from Candy_3.
            if (t.name.Contains("Candy_"))
            {
                Destroy(t.gameObject);
            }
        }

        foreach (Transform t in circle1.transform)
        {
            if (t.name.Contains("hook"))
            {
                Destroy(t.gameObject);
            }
        }
        Destroy(lighting);
        Destroy(lighting2);
        // Starts a fresh pass while this one ends, so the demo repeats until the component is
        // destroyed and Unity stops its coroutines.
        StartCoroutine("startAnimation");
    }
    /// <summary>
    /// Called only through iTween's oncomplete by name, so renaming this method silently stops the
    /// button from ever growing in.
    /// </summary>
    void EnableOkBtn(GameObject okBtn)
    {
        // Grows the button to full size in 0.4 s of unscaled time.
        iTween.ScaleTo(okBtn, iTween.Hash("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
        
    }

    void OnEnable()
    {
        Gesture.onTouchUpE += OnTouchUpEvent;
        Gesture.onMouse1UpE += OnTouchUpEvent;
        // Both subscriptions and the isHelpOnScreen flag are undone in OnDisable, which Unity also
        // runs when the component is destroyed.
        GameController.instance.isHelpOnScreen = true;
    }

    void OnDisable()
    {
        Gesture.onTouchUpE -= OnTouchUpEvent;
        Gesture.onMouse1UpE -= OnTouchUpEvent;
        GameController.instance.isHelpOnScreen = false;
    }

    void OnTouchUpEvent(Vector2 pos)
    {
        Ray ray = boardCam.ScreenPointToRay(pos);
        // Casts a 2D ray of length 10 from the x and y of the camera ray, limited to the layers
        // selected by the mask 256.
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), new Vector2(ray.direction.x, ray.direction.y), 10, 256);
        // The button is recognized by its default clone name "btnPurple(Clone)", so renaming the
        // prefab or the instance breaks the match.
        if (hit.collider != null && hit.transform.name.Equals("btnPurple(Clone)") && GameController.instance.isTouchAvailable())
        {

            // Blocks further touches for 0.6 s so one tap can't be handled twice.
            GameController.instance.DisableTouchForDelay(0.6f);
            GameController.instance.AddButtonTouchEffect(hit.transform, true);
            ccms.EnableGameInput();    //  Enable Tap

            // Removes the dim layer, dialog, button and demo pieces in one step, since all of them
            // hang under helpRoot.
            Destroy(helpRoot);
            // Destroying the component stops the looping coroutines and, through OnDisable,
            // unsubscribes the handlers and clears isHelpOnScreen.
            Destroy(transform.GetComponent<HelpVideo4>());
        }
    }
}
