/*
 * Runs a scripted help animation over the game board: it dims the screen, opens a help dialog and
 * replays a scripted sequence of candy-grid swaps, with a bug piece and a flying creature, until
 * the player presses OK. Start disables game input on the GamePlay component of the same object
 * and launches StartThisHelp, which builds the overlay and then starts startButterflyHitAnimation
 * by name. That coroutine plays one full pass, creates the OK button once, and then restarts
 * itself. OnTouchUpEvent listens for taps on layer 9, and a tap on the OK button re-enables input,
 * stops the loop and destroys the overlay and this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelpVideoPosBug : MonoBehaviour {

	/// <summary>
	/// Created only on the first pass of the loop. The null check keeps repeats from stacking extra
	/// buttons, and a tap on it ends the help.
	/// </summary>
	private GameObject okBtn;
	private Transform block;
	private Transform candy;
	/// <summary>
	/// Container for every overlay object, named "HelpVideoPosBug". OnTouchUpEvent finds it by that
	/// name to tear the whole overlay down with one Destroy.
	/// </summary>
	private GameObject maskBg, helpRoot;
	/// <summary>
	/// The GamePlay on this same GameObject. Input is disabled in Start and re-enabled only when OK
	/// is tapped.
	/// </summary>
	private GamePlay ccms;
	private Transform block1,block2;
	/// <summary>
	/// UI camera used to turn touch positions into rays for the layer-9 raycast.
	/// </summary>
	private Camera boardCam;
	private GameObject helpDialog;
	/// <summary>
	/// The dialog's "squreParent" child. Every candy is parented directly to it, so the
	/// name-filtered loops over its children can find, tint and destroy them.
	/// </summary>
	private GameObject circle1, btn_next, btn_previous;
	/// <summary>
	/// Stays 0 until the first pass, then becomes 1, so the reactivation and "StartAnimation"
	/// trigger run only once across all repeats.
	/// </summary>
	private int temp;

	/// <summary>
	/// Depth-first walk that puts the object and all descendants on one layer. Everything here uses
	/// layer 9, the only layer OnTouchUpEvent's raycast mask accepts.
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
	/// Maps a 0–255 channel to Unity's 0–1 range, for example 130 gives about 0.51 and 255 gives 1.
	/// </summary>
	private float fValue(float f){
		return f/255;
	}

	/// <summary>
	/// Needs a GamePlay component on the same GameObject; without one ccms is null and the next
	/// call throws.
	/// </summary>
	private void Start() {
		boardCam = GameController.instance.UICamera;
		ccms = gameObject.GetComponent<GamePlay>();
		ccms.helpBugStage = 6;
		ccms.DisableGameInput ();

		helpRoot = new GameObject("HelpVideoPosBug");
		helpRoot.transform.parent = gameObject.transform;
		helpRoot.transform.localPosition = new Vector3(0.0f,0.0f,-0.3f);

		// All visible setup is deferred to the coroutine so it can start with a one-second pause.
		StartCoroutine (StartThisHelp ());
	}

	IEnumerator  StartThisHelp() {

		yield return new WaitForSeconds (1f);

		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		// Gives the dark overlay a 2D collider, and the layer change below places it on layer 9
		// with the rest of the overlay.
		blackBg.AddComponent<BoxCollider2D> ();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer> ();
		// Keeps the prefab's RGB and only sets alpha to 0.6, so the board stays faintly visible.
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

		SetLayerRecursively (blackBg, 9);

		helpDialog = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox5"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0.0f, 0.0f, -7.6f);
		SetLayerRecursively(helpDialog, 9);

		// Moves the text down to y −1.9, below the demo grid area that circle1 occupies at y 1.4.
		Transform txtObj = helpDialog.transform.FindChild("HelpText");
		txtObj.transform.localPosition = new Vector3 (0.0f, -1.9f, txtObj.transform.localPosition.z);
		TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh> ();
		helpText.gameObject.AddComponent<LocaleText> ();
		helpText.fontSize = 20;
		helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("txt_posBugHelpVideo1", 5.2f);
		Transform girl = helpDialog.transform.FindChild ("girl");
		girl.gameObject.SetActive (false);
		circle1 = helpDialog.transform.FindChild("squreParent").gameObject;
		circle1.SetActive (true);
		circle1.transform.parent = helpDialog.transform;
		circle1.transform.localPosition = new Vector3 (0.0f, 1.4f, circle1.transform.localPosition.z);

		yield return new WaitForSeconds (1f);

		// Started by its string name because OnTouchUpEvent stops it with StopCoroutine using the
		// same string.
		StartCoroutine ("startButterflyHitAnimation");
	}
	/// <summary>
	/// iTween completion callback that receives the button through "oncompleteparams" and grows it
	/// from zero to full size in 0.4 s, ignoring time scale.
	/// </summary>
	private void EnableOkBtn(GameObject okBtn){
		iTween.ScaleTo (okBtn, iTween.Hash ("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
	}


	/// <summary>
	/// Because the component is removed with Destroy, OnDisable runs and unsubscribes both
	/// handlers, so taps stop reaching this object.
	/// </summary>
	private void OnEnable(){
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
	}

	private void OnDisable(){
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	/// <summary>
	/// Casts a 2D ray of length 10 against layer 9 only. Only the instantiated OK button, which
	/// Unity names with a "(Clone)" suffix, closes the help, and other layer-9 hits are ignored.
	/// </summary>
	private void OnTouchUpEvent(Vector2 pos){
		Ray r = boardCam.ScreenPointToRay (pos);
		RaycastHit2D hit =  Physics2D.Raycast (r.origin, r.direction, 10.0f, 1 << 9);
		if (hit.collider != null){
			if (hit.transform.name.Equals ("btnPurple(Clone)")) {

				GameController.instance.AddButtonTouchEffect (hit.transform);

				// Input comes back first, then the looping coroutine is stopped so it cannot spawn
				// more objects, then helpRoot with its overlay, dialog, hand and button is
				// destroyed, and finally this component. The flying AngleSmall is parented to this
				// object, not helpRoot, so it is left to destroyBug.
				ccms.EnableGameInput ();
				StopCoroutine ("startButterflyHitAnimation");
				Destroy (transform.FindChild ("HelpVideoPosBug").gameObject);
				Destroy (gameObject.GetComponent<HelpVideoPosBug> ());
			}
		}
	}

	/// <summary>
	/// Plays one pass of the demo, which has a vertical swap that clears three Candy_7 pieces, a
	/// horizontal swap that clears three Candy_6 pieces and a creature flying off. At the end it
	/// restarts itself. It reads circle1 and helpDialog, so it must only run after StartThisHelp
	/// has set them.
	/// </summary>
	IEnumerator startButterflyHitAnimation() {
		GameObject frontBox = circle1.transform.FindChild ("FrontBox").gameObject;
		// Fades the cover out over one second to reveal the grid being built below.
		iTween.FadeTo(frontBox, iTween.Hash("alpha", 0.0f, "time", 1));
		if (temp == 0) {
			temp = 1;
			circle1.SetActive (false);
			circle1.SetActive (true);
			circle1.transform.GetComponent<Animator> ().SetTrigger ("StartAnimation");
			yield return new WaitForSeconds (0.4f);
		}

		// Shows the "F" marker unrotated at (0.4, −1.2), next to the first swap, and fades it in.
		GameObject obj_F = circle1.transform.FindChild("F").gameObject;
		obj_F.SetActive (true);
		obj_F.transform.localPosition = new Vector3 (0.4f, -1.2f, obj_F.transform.localPosition.z);
		obj_F.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
		iTween.FadeTo (obj_F, iTween.Hash ("alpha", 1f, "time", 0.1f));

		// Text is reapplied on every pass, since the loop re-enters here each cycle.
		Transform txtObj = helpDialog.transform.FindChild("HelpText");
		TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh> ();
		helpText.fontSize = 20;
		helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("txt_posBugHelpVideo1", 5.2f);

		// Builds a 5×5 grid under circle1 with columns at x −1.6, −0.8, 0, 0.8, 1.6 and rows at y
		// 0.8, 0, −0.8, −1.6, −2.4, numbered left to right and top to bottom. For example, ball9
		// is row 2 column 4 at (0.8, 0).
		GameObject ball1, ball2, ball3, ball4, ball5, ball6, ball7, ball8, ball9, ball10, ball11, ball12, ball13, ball14, ball15;
		GameObject ball16, ball17, ball18, ball19, ball20, ball21, ball22, ball23, ball24, ball25;

		ball1 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		ball1.transform.parent = circle1.transform;
		ball1.transform.localPosition = new Vector3(-1.6f, 0.8f, -0.02f);
		SetLayerRecursively(ball1, 9);
		ball2 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		ball2.transform.parent = circle1.transform;
		ball2.transform.localPosition = new Vector3(-0.8f, 0.8f, -0.02f);
		SetLayerRecursively(ball2, 9);
		ball3 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_4"));
		ball3.transform.parent = circle1.transform;
		ball3.transform.localPosition = new Vector3(0, 0.8f, -0.02f);
		SetLayerRecursively(ball3, 9);
		ball4 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		ball4.transform.parent = circle1.transform;
		ball4.transform.localPosition = new Vector3(0.8f, 0.8f, -0.02f);
		SetLayerRecursively(ball4, 9);
		ball5 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_3"));
		ball5.transform.parent = circle1.transform;
		ball5.transform.localPosition = new Vector3(1.6f, 0.8f, -0.02f);
		SetLayerRecursively(ball5, 9);

		ball6 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		ball6.transform.parent = circle1.transform;
		ball6.transform.localPosition = new Vector3(-1.6f, 0f, -0.02f);
		SetLayerRecursively(ball6, 9);
		ball7 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_2"));
		ball7.transform.parent = circle1.transform;
		ball7.transform.localPosition = new Vector3(-0.8f, 0f, -0.02f);
		SetLayerRecursively(ball7, 9);
		ball8 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		ball8.transform.parent = circle1.transform;
		ball8.transform.localPosition = new Vector3(0, 0f, -0.02f);
		SetLayerRecursively(ball8, 9);
		ball9 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_7"));
		ball9.transform.parent = circle1.transform;
		ball9.transform.localPosition = new Vector3(0.8f, 0f, -0.02f);
		SetLayerRecursively(ball9, 9);
		ball10 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		ball10.transform.parent = circle1.transform;
		ball10.transform.localPosition = new Vector3(1.6f, 0f, -0.02f);
		SetLayerRecursively(ball10, 9);

		ball11 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_2"));
		ball11.transform.parent = circle1.transform;
		ball11.transform.localPosition = new Vector3(-1.6f, -0.8f, -0.02f);
		SetLayerRecursively(ball11, 9);
		ball12 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		ball12.transform.parent = circle1.transform;
		ball12.transform.localPosition = new Vector3(-0.8f, -0.8f, -0.02f);
		SetLayerRecursively(ball12, 9);
		ball13 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		// ball13, at the centre (0, −0.8), becomes the bug piece. Its candy renderer is hidden, an
		// Angle prefab is attached with some children toggled on or off, and its sprite id is set
		// to "bugPositive".
		tk2dSprite CandySprite = ball13.GetComponent<tk2dSprite> ();
		ball13.GetComponent<Renderer> ().enabled = false;
		GameObject angle = GameController.instance.SpawnPrefabFromResources ("Prefabs/Popups/Angle", true);
		angle.transform.localPosition = new Vector3 (0f, 0f, 0f);
		// Local position is set again after parenting, because reparenting keeps the world
		// position and would undo the earlier assignment.
		angle.transform.parent = ball13.transform;
		angle.transform.localPosition = new Vector3 (0f, 0f, -2f);
		angle.transform.localScale = Vector3.one;
		angle.transform.FindChild ("positive bug animation").gameObject.SetActive (true);
		angle.transform.FindChild ("egg").gameObject.SetActive (false);
		angle.transform.FindChild ("body/eggshell").gameObject.SetActive (false);
		angle.transform.FindChild ("positive-angel-move").gameObject.SetActive (true);
		angle.transform.FindChild ("angel egg break").gameObject.SetActive (true);
		CandySprite.spriteId = CandySprite.GetSpriteIdByName ("bugPositive");
		ball13.transform.parent = circle1.transform;
		ball13.transform.localPosition = new Vector3(0, -0.8f, -0.02f);
		SetLayerRecursively(ball13, 9);
		ball14 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		ball14.transform.parent = circle1.transform;
		ball14.transform.localPosition = new Vector3(0.8f, -0.8f, -0.02f);
		SetLayerRecursively(ball14, 9);
		ball15 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_3"));
		ball15.transform.parent = circle1.transform;
		ball15.transform.localPosition = new Vector3(1.6f, -0.8f, -0.02f);
		SetLayerRecursively(ball15, 9);

		ball16 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		ball16.transform.parent = circle1.transform;
		ball16.transform.localPosition = new Vector3(-1.6f, -1.6f, -0.02f);
		SetLayerRecursively(ball16, 9);
		ball17 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_6"));
		ball17.transform.parent = circle1.transform;
		ball17.transform.localPosition = new Vector3(-0.8f, -1.6f, -0.02f);
		SetLayerRecursively(ball17, 9);
		ball18 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_4"));
		ball18.transform.parent = circle1.transform;
		ball18.transform.localPosition = new Vector3(0, -1.6f, -0.02f);
		SetLayerRecursively(ball18, 9);
		ball19 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_7"));
		ball19.transform.parent = circle1.transform;
		ball19.transform.localPosition = new Vector3(0.8f, -1.6f, -0.02f);
		SetLayerRecursively(ball19, 9);
		ball20 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		ball20.transform.parent = circle1.transform;
		ball20.transform.localPosition = new Vector3(1.6f, -1.6f, -0.02f);
		SetLayerRecursively(ball20, 9);

		ball21 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_1"));
		ball21.transform.parent = circle1.transform;
		ball21.transform.localPosition = new Vector3(-1.6f, -2.4f, -0.02f);
		SetLayerRecursively(ball21, 9);
		ball22 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_5"));
		ball22.transform.parent = circle1.transform;
		ball22.transform.localPosition = new Vector3(-0.8f, -2.4f, -0.02f);
		SetLayerRecursively(ball22, 9);
		ball23 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_7"));
		ball23.transform.parent = circle1.transform;
		ball23.transform.localPosition = new Vector3(0, -2.4f, -0.02f);
		SetLayerRecursively(ball23, 9);
		ball24 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_7"));
		ball24.transform.parent = circle1.transform;
		ball24.transform.localPosition = new Vector3(0.8f, -2.4f, -0.02f);
		SetLayerRecursively(ball24, 9);
		ball25 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_2"));
		ball25.transform.parent = circle1.transform;
		ball25.transform.localPosition = new Vector3(1.6f, -2.4f, -0.02f);
		SetLayerRecursively(ball25, 9);

		// c is about 0.51 gray at 0.51 alpha and c2 is opaque white. All candies are dimmed, then
		// the five pieces in the first move (9, 13, 14, 19, 24) are brought back to full colour.
		Color c = new Color (fValue (130), fValue (130), fValue (130), fValue (130));
		Color c2 = new Color (fValue (255), fValue (255), fValue (255), fValue (255));
		foreach(Transform t in circle1.transform)
		{
			if(t.name.Contains("Candy_"))
			{
				t.GetComponent<tk2dSprite>().color = c;
			}
		}
		ball9.transform.GetComponent<tk2dSprite> ().color = c2;
		ball13.transform.GetComponent<tk2dSprite> ().color = c2;
		ball14.transform.GetComponent<tk2dSprite> ().color = c2;
		ball19.transform.GetComponent<tk2dSprite> ().color = c2;
		ball24.transform.GetComponent<tk2dSprite> ().color = c2;

		yield return new WaitForSeconds (1f);

		// anim here
		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		// Hand starts 0.25 right of ball9, tilted 45° at z −8.1, so it draws over the dialog's
		// −7.6.
		hand.transform.position = new Vector3 (ball9.transform.position.x + 0.25f, ball9.transform.position.y, -8.1f);
		hand.transform.eulerAngles = new Vector3 (0, 0, 45f);
		SetLayerRecursively(hand, 9);

		// Both y targets are read before any tween moves, so ball9 (0.8, 0) and ball14 (0.8, −0.8)
		// trade rows. Afterwards ball9, ball19 and ball24, all Candy_7, sit together in the x 0.8
		// column at y −0.8, −1.6 and −2.4.
		iTween.MoveTo(hand, iTween.Hash("y", ball14.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(ball9, iTween.Hash("y", ball14.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(ball14, iTween.Hash("y", ball9.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));

		yield return new WaitForSeconds (0.5f);

		// bug anim
		Transform bugBody = ball13.transform.FindChild("Angle").FindChild("positive bug animation");
		// The sleepHit sprite is forced opaque, then fades out after 0.21 s over 0.3 s.
		SpriteRenderer sr = bugBody.FindChild("sleepHit").GetComponent<SpriteRenderer> ();
		sr.color = new Color (1f, 1f, 1f, 1f);
		iTween.FadeTo (bugBody.FindChild("sleepHit").gameObject, iTween.Hash ("alpha", 1.0f, "time", 0.0f, "easeType", iTween.EaseType.linear));
		iTween.FadeTo (bugBody.FindChild("sleepHit").gameObject, iTween.Hash ("delay", 0.21f, "alpha", 0.0f, "time", 0.30f, "easeType", iTween.EaseType.linear));

		// bulb
		bugBody.FindChild ("bulb1").gameObject.SetActive (false);
		bugBody.FindChild ("bulb2").gameObject.SetActive (true);

		// butterfly
		iTween.MoveTo(ball13, iTween.Hash("isLocal", true, "delay", 0.21f, "x", ball13.transform.localPosition.x, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
		// The delayed tween's x is read before this second tween moves ball13, so it holds the
		// starting x of 0. The piece is pushed 0.5 left over 0.2 s, with a bounce tween to x 0
		// scheduled after 0.21 s.
		iTween.MoveTo(ball13, iTween.Hash("isLocal", true, "x", ball13.transform.localPosition.x-0.5f, "time", 0.2f, "easeType", iTween.EaseType.linear));

		// particle anim
		Transform wallnutDestroy = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
		// Each burst sits 0.1 nearer in z than its piece and is put on layer 9. The three matched
		// pieces are then hidden.
		wallnutDestroy.position = new Vector3(ball9.transform.position.x, ball9.transform.position.y, ball9.transform.position.z-0.1f);
		SetLayerRecursively(wallnutDestroy.gameObject, 9);
		Transform wallnutDestroy1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
		wallnutDestroy1.position = new Vector3(ball19.transform.position.x, ball19.transform.position.y, ball19.transform.position.z-0.1f);
		SetLayerRecursively(wallnutDestroy1.gameObject, 9);
		Transform wallnutDestroy2 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_7");
		wallnutDestroy2.position = new Vector3(ball24.transform.position.x, ball24.transform.position.y, ball24.transform.position.z-0.1f);
		SetLayerRecursively(wallnutDestroy2.gameObject, 9);

		ball9.SetActive (false);
		ball19.SetActive (false);
		ball24.SetActive (false);

		yield return new WaitForSeconds (1f);

		// text anim
		iTween.FadeTo(frontBox, iTween.Hash("alpha", 1.0f, "time", 1));

		// Restores the cover, fades out the marker and parks the hidden hand by ball19 for the
		// second move.
		helpText.fontSize = 20;
		helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("txt_posBugHelpVideo1", 5.2f);
		iTween.FadeTo (obj_F, iTween.Hash ("alpha", 0f, "time", 1f));

		hand.SetActive (false);
		hand.transform.position = new Vector3 (ball19.transform.position.x+0.25f, ball19.transform.position.y, -8.1f);

		yield return new WaitForSeconds (1f);

		// Only the sprites change. The GameObjects keep their "Candy_…(Clone)" names, so the name
		// filters below still catch them, and the loop then restores every candy to full colour.
		ball9.GetComponent<tk2dSprite>().SetSprite("Candy_4");
		ball19.GetComponent<tk2dSprite>().SetSprite("Candy_6");
		ball24.GetComponent<tk2dSprite>().SetSprite("Candy_1");
		ball9.SetActive (true);
		ball19.SetActive (true);
		ball24.SetActive (true);
		iTween.FadeTo(frontBox, iTween.Hash("alpha", 0.0f, "time", 1));
		iTween.FadeTo (obj_F, iTween.Hash ("alpha", 1f, "time", 1f));
		// Marker moves to (−0.4, −1.15), rotated 270°, beside the second swap.
		obj_F.transform.localPosition = new Vector3 (-0.4f, -1.15f, obj_F.transform.localPosition.z);
		obj_F.transform.localEulerAngles = new Vector3 (0f, 0f, 270f);

		foreach(Transform t in circle1.transform)
		{
			if(t.name.Contains("Candy_"))
			{
				t.GetComponent<tk2dSprite>().color = c2;
			}
		}

		// hand moving
		hand.SetActive (true);
		yield return new WaitForSeconds (0.3f);

		// swap
		iTween.MoveTo(hand, iTween.Hash("x", ball18.transform.position.x, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		// ball19 (0.8, −1.6) slides to ball18's x of 0 and ball18 to ball9's x, which is still
		// 0.8. Row y −1.6 then holds ball16, ball17 and ball19, all showing Candy_6, at x −1.6,
		// −0.8 and 0.
		iTween.MoveTo(ball19, iTween.Hash("x", ball18.transform.position.x, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo(ball18, iTween.Hash("x", ball9.transform.position.x, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));

		yield return new WaitForSeconds (1f);

		// particle anim
		Transform morph = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_6");
		// Bursts mark the three Candy_6 pieces, which are then hidden together with the bug piece
		// and hand.
		morph.position = new Vector3(ball16.transform.position.x, ball16.transform.position.y, ball16.transform.position.z-0.1f);
		SetLayerRecursively(morph.gameObject, 9);
		Transform morph1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_6");
		morph1.position = new Vector3(ball17.transform.position.x, ball17.transform.position.y, ball17.transform.position.z-0.1f);
		SetLayerRecursively(morph1.gameObject, 9);
		Transform morph2 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_6");
		morph2.position = new Vector3(ball19.transform.position.x, ball19.transform.position.y, ball19.transform.position.z-0.1f);
		SetLayerRecursively(morph2.gameObject, 9);

		ball16.SetActive (false);
		ball17.SetActive (false);
		ball19.SetActive (false);
		ball13.SetActive (false);
		hand.SetActive (false);


		//butterfly move
		GameObject candySmall = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/AngleSmall"));
		// ball13 is inactive, but its position is still readable and seeds the flyer's start at z
		// −9. The flyer is parented to this object, so closing the help via helpRoot does not
		// remove it.
		candySmall.transform.FindChild ("positive-angel-fly").gameObject.SetActive (true);
		candySmall.transform.FindChild ("body/wings").GetComponent<Animator> ().speed = 5;
		candySmall.transform.parent = gameObject.transform;
		candySmall.transform.position = new Vector3(ball13.transform.position.x, ball13.transform.position.y, -9f);

		Vector3 point = Vector3.zero, target = Vector3.zero;
		// Path rises 3 units above the start and then heads to (−10, 10) over 4 s. On completion
		// iTween calls destroyBug on this object, passing the flyer.
		point = new Vector3 (candySmall.transform.position.x,  candySmall.transform.position.y+3f, candySmall.transform.position.z);
		target = new Vector3 (-10f,  10f, candySmall.transform.position.z);

		iTween.MoveTo(candySmall, iTween.Hash("path", new Vector3[] {point, target}, "time", 4f, "easeType", iTween.EaseType.easeOutSine,
			"oncompletetarget", gameObject, "oncomplete", "destroyBug", "oncompleteparams", candySmall));

		yield return new WaitForSeconds (1f);

		// Covers the grid again, then removes the hand and all candies from this pass. Destroy
		// takes effect after the current update, so the children stay in place while the loop
		// iterates over them.
		iTween.FadeTo(frontBox, iTween.Hash("alpha", 1, "time", 1));

		Destroy (hand);

		foreach(Transform t in circle1.transform)
		{
			if(t.name.Contains("Candy_"))
			{
				Destroy (t.gameObject);
			}
		}
		obj_F.SetActive (false);

		if (okBtn == null) {
			okBtn = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/btnPurple"));
			SetLayerRecursively (okBtn, 9);
			// The button has no parent yet, so this local position is its world position.
			// Assigning the parent afterwards keeps it there.
			okBtn.transform.localPosition = new Vector3 (0, -2.93f, -10);
			Transform okBtnTxt = okBtn.transform.FindChild ("btnTxt");
			okBtnTxt.gameObject.AddComponent<LocaleText> ();
			okBtnTxt.GetComponent<LocaleText> ().SetLocaleTextID ("ok");
			okBtn.transform.parent = helpRoot.transform;
			okBtn.transform.localScale = new Vector3 (0, 0, okBtn.transform.localScale.z);
			// Scaling from 0 to 0 over 1 s shows nothing and serves as a one-second delay. Its
			// completion then calls EnableOkBtn to grow the button.
			iTween.ScaleTo (okBtn, iTween.Hash ("x", 0, "y", 0, "time", 1f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", gameObject, "oncompleteparams", okBtn));
		}

		yield return new WaitForSeconds (1f);

		// Repeats the whole pass until OK is tapped. Each repeat spawns 25 new candies and a new
		// flyer, while temp skips the one-time trigger.
		StartCoroutine ("startButterflyHitAnimation");
	}
	/// <summary>
	/// iTween completion target for the flyer path. It destroys the object passed through
	/// "oncompleteparams".
	/// </summary>
	private void destroyBug(GameObject g){
		Destroy (g);
	}
}
