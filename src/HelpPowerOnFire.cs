/*
 * Runs a step-by-step tutorial for the on-fire power on the gameplay board. It builds dim
 * overlays, pointing hands, highlight masks and localized help boxes, all parented to one root
 * object. Start creates that root after a one-second delay, and each finishXStartY method ends a
 * step by destroying the root's children before it starts the next step's coroutine. Most later
 * steps wait until ccms.canBeSwiped() is true, then freeze the game with Time.timeScale = 0 and
 * use tweens that ignore the time scale. The touch handler reads ccms.helpPowerOnFireStage to pick
 * the next step or end the tutorial, and finishThisHelp removes the root and this component.
 */
using UnityEngine;
using System.Collections;

public class HelpPowerOnFire : MonoBehaviour
{
		/// <summary>
		/// Scratch reference reused for every board cell whose depth or collider is changed. Only
		/// the last assignment survives, so it must not be read across steps.
		/// </summary>
		private Transform block;
		/// <summary>
		/// Scratch reference to the candy of the cell currently being lifted or restored,
		/// overwritten for each cell.
		/// </summary>
		private Transform candy;
		/// <summary>
		/// Holds only the most recent highlight mask. Earlier masks are still freed, because every
		/// mask is parented to helpRoot.
		/// </summary>
		private GameObject maskBg;
		/// <summary>
		/// Parent of every spawned tutorial object. Clearing its children ends a step, and
		/// destroying it ends the tutorial. It is null until Start's first second has passed, so
		/// every method that parents to it depends on Start having run.
		/// </summary>
		private GameObject helpRoot;
		/// <summary>
		/// GamePlay component on this same object. It supplies the board cells (_BlockList), the
		/// input toggles, canBeSwiped and the shared helpPowerOnFireStage counter.
		/// </summary>
		private GamePlay ccms;
		/// <summary>
		/// Dragon button found under this transform in Start. OnOrientationChanged always positions
		/// hand_new relative to it, including the hand created in StartNewPopUp.
		/// </summary>
		private GameObject btn4;
		/// <summary>
		/// First cell handed to HandAnim in Start3 and Start5. In Start4 and Start6 it is reused as
		/// the single cell the bobbing hand points at.
		/// </summary>
		private Transform block1;
		/// <summary>
		/// Second cell handed to HandAnim, paired with block1 for the drag demonstration.
		/// </summary>
		private Transform block2;
		/// <summary>
		/// Hand pointing at the Dragon button. OnOrientationChanged acts on it only while it is not
		/// null, and a destroyed object compares equal to null.
		/// </summary>
		private GameObject hand_new;
		private Camera boardCam;
		/// <summary>
		/// Dragon button found by global name in StartNewPopUp. finishNewStart2 checks it for null
		/// before restoring its layer and depth.
		/// </summary>
		private GameObject dragonBtn;

		private IEnumerator Start ()
		{
				// Touches are turned into rays through this camera in OnTouchUpEvent, so it must
				// be found before any touch arrives.
				boardCam = GameObject.Find ("Camera-Gameplay").GetComponent<Camera> ();
				ccms = transform.GetComponent<GamePlay> ();
				// Nothing is built during this first second, so helpRoot stays null until the wait
				// ends.
				yield return new WaitForSeconds (1f);
				helpRoot = new GameObject ("HelpPowerOnFire");
				helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
				// Local z of -0.3 moves the whole tutorial layer slightly toward the front
				// relative to GamePlayRoot.
				helpRoot.transform.localPosition = new Vector3 (0, 0, -0.3f);
				GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
				// This overlay is dimmed to 60% alpha and placed on layer 9 with a collider at z
				// -7.5. Layer 9 is inside the touch raycast mask, so taps on the board area hit
				// the overlay instead.
				blackBg.layer = 9;
				blackBg.transform.parent = helpRoot.transform;
				blackBg.AddComponent<BoxCollider2D> ();
				SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer> ();
				sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
				blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -7.5f);

				// Second overlay with alpha 0 at z -6. It is invisible but still carries a
				// collider.
				blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
				blackBg.transform.parent = helpRoot.transform;
				blackBg.AddComponent<BoxCollider2D> ();
				sr = blackBg.GetComponent<SpriteRenderer> ();
				sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0f);
				blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);

				// The Dragon button's collider is enabled and the button is pulled to z -3 so it
				// stays reachable above the overlays.
				btn4 = transform.FindChild ("GamePlayUI/BottomUI/Dragon").gameObject;
				btn4.GetComponent<BoxCollider2D> ().enabled = true;
				btn4.transform.localPosition = new Vector3 (btn4.transform.localPosition.x, btn4.transform.localPosition.y, -3);
		
				hand_new = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
				hand_new.layer = 9;
				hand_new.transform.parent = helpRoot.transform;
				// Hand is placed one unit above the button and 0.1 nearer in z, then rotated 180
				// degrees to point down. OnOrientationChanged later reapplies exactly this
				// placement.
				hand_new.transform.position = new Vector3 (btn4.transform.position.x, btn4.transform.position.y + 1, btn4.transform.position.z-0.1f);
				hand_new.transform.eulerAngles = new Vector3 (0, 0, 180);

				GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));
				helpDialog.transform.parent = helpRoot.transform;
				// The dialog sits 1.5 units below centre at z -7.6, in front of both overlays at
				// -7.5 and -6.
				helpDialog.transform.localPosition = new Vector3 (0, -1.5f, -7.6f);
				helpDialog.GetComponent<tk2dSlicedSprite> ().dimensions = new Vector2 (545, 180);
				TextMesh helpText = helpDialog.transform.FindChild ("HelpText").GetComponent<TextMesh> ();
				helpText.gameObject.AddComponent<LocaleText> ();
				helpText.transform.localPosition = new Vector3(0.55f, 0f, -0.02f);
				helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("helpPowerOnFire2", 4);
				// Layer 9 puts the dialog and every child it has inside the raycast mask used by
				// OnTouchUpEvent.
				SetLayerRecursively (helpDialog, 9);
				Transform girl = helpDialog.transform.FindChild ("girl");
				girl.localPosition = new Vector3 (-2.22f, 0.16f, girl.localPosition.z);

				// The button's whole hierarchy also goes to layer 9 so a ray can hit it;
				// finish1StartNew2 moves it back to layer 13.
				SetLayerRecursively (btn4, 9);
				// Calls the handler directly so the hand is placed and starts bobbing without
				// waiting for a real orientation event. The handler ignores the LandscapeLeft
				// argument.
				OnOrientationChanged (ScreenOrientation.LandscapeLeft);
				ccms.EnableGameInput ();
		}

		/// <summary>
		/// Sets the layer depth-first on the object and on every descendant. The recursion is as
		/// deep as the hierarchy.
		/// </summary>
		void SetLayerRecursively (GameObject gameObject, int layer)
		{
				gameObject.layer = layer;
				foreach (Transform child in gameObject.transform) {
						SetLayerRecursively (child.gameObject, layer);
				}
		}

		/// <summary>
		/// Ends the first step. It clears helpRoot's children, returns the Dragon button to layer
		/// 13 (outside the 8|9 raycast mask) at z -0.1, and starts NewStart2.
		/// </summary>
		public void finish1StartNew2 ()
		{
				// Destroy is deferred to the end of the frame, so destroying children while
				// iterating helpRoot's transform does not alter the loop.
				foreach (Transform child in helpRoot.transform) {
						Destroy (child.gameObject);
				}
				SetLayerRecursively (btn4, 13);
				btn4.transform.localPosition = new Vector3 (btn4.transform.localPosition.x, btn4.transform.localPosition.y, -0.1f);
				StartCoroutine (NewStart2 ());
		}

		/// <summary>
		/// Only disables game input and waits half a second. Nothing in this coroutine turns input
		/// back on.
		/// </summary>
		IEnumerator NewStart2 ()
		{
				ccms.DisableGameInput ();
				yield return new WaitForSeconds (0.5f);
		}

		/// <summary>
		/// Second step. It waits 4.5 s, then polls once per frame until the board can be swiped,
		/// blocks input for one more second, and then freezes time. WaitForSeconds runs on scaled
		/// time, so all waits must come before timeScale is set to 0.
		/// </summary>
		IEnumerator Start2 ()
		{
				yield return new WaitForSeconds (4.5f);
				while (!ccms.canBeSwiped()) {
						yield return null;
				}
				ccms.DisableGameInput ();
				yield return new WaitForSeconds (1f);
				ccms.EnableGameInput ();
				// From here on only unscaled work advances. The OK press in OnTouchUpEvent
				// restores the time scale.
				Time.timeScale = 0;

				// Dim overlay at z -6 with a collider, so taps behind the dialog land on it.
				GameObject blackBg2 = (GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"))) as GameObject;
				blackBg2.transform.parent = helpRoot.transform;
				blackBg2.AddComponent<BoxCollider2D> ();
				SpriteRenderer sr = blackBg2.GetComponent<SpriteRenderer> ();
				sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
				blackBg2.transform.localPosition = new Vector3 (blackBg2.transform.localPosition.x, blackBg2.transform.localPosition.y, -6f);

				// HelpBox2Time dialog, 600x450 and centred one unit above the middle of the
				// screen.
				GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox2Time"));
				helpDialog.transform.parent = helpRoot.transform;
				helpDialog.transform.localPosition = new Vector3 (0f, 1f, -7.6f);
				helpDialog.GetComponent<tk2dSlicedSprite> ().dimensions = new Vector2 (600, 450);
				GameObject helptextObj = helpDialog.transform.FindChild ("HelpText").gameObject;
				TextMesh helpText = helptextObj.GetComponent<TextMesh> ();
				helpText.transform.localPosition = new Vector3 (0, -0.22f, helpText.transform.localPosition.z);
				helpText.gameObject.AddComponent<LocaleText> ();
				helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID ("helpPowerOnFire1", 5.8f);
				// English only: the HelpText object is cloned to show an extra line at (0.71,
				// 1.38). The clone is kept inactive while it is reparented and set up, and is
				// activated before its text ID is set.
				if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
				{
					GameObject helptxtObj   = Instantiate (helptextObj) as GameObject;
					helptxtObj.gameObject.SetActive(false);
					helptxtObj.transform.parent = helpDialog.transform;
					TextMesh helpTxt = helptxtObj.GetComponent<TextMesh> ();
					helpTxt.transform.localPosition = new Vector3(0.71f, 1.38f, -0.02f);
					// Instantiate copies the LocaleText added to the source object just above, so
					// this check normally finds that component and no second one is added.
					if(helpTxt.GetComponent<LocaleText>() == null)
					{
						helpTxt.gameObject.AddComponent<LocaleText>();
					}
					helptxtObj.gameObject.SetActive(true);
					helpTxt.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_shopExtraTime",0);
					helpTxt.gameObject.GetComponent<MeshRenderer>().enabled=true;

				}

				// The girl image is hidden, and the divider line is shown at y 0.58 at 80% width.
				helpDialog.transform.FindChild ("girl").gameObject.SetActive(false);
				GameObject line = helpDialog.transform.FindChild ("line").gameObject;
				line.SetActive (true);
				line.transform.localPosition = new Vector3 (0, 0.58f, line.transform.localPosition.z);
				line.transform.localScale = new Vector3 (0.8f, 1, 1f);
				GameObject circle = helpDialog.transform.FindChild ("circle").gameObject;
				circle.SetActive (true);
				// In English the circle moves left to x -1.45 to sit beside the extra text line.
				// Otherwise it is centred at x 0. Both use y 1.38.
				if(LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
				{
					circle.transform.localPosition = new Vector3 (-1.45f, 1.38f, circle.transform.localPosition.z);
				}
				else
				{
					circle.transform.localPosition = new Vector3 (0f, 1.38f, circle.transform.localPosition.z);
				}
				// The "on-fire" sprite is placed inside the circle at scale 0.7 and z -0.01, just
				// in front of the circle.
				GameObject Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/powerImg"));
				tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite> ();
				CandySprite.spriteId = CandySprite.GetSpriteIdByName ("on-fire");
				Candy.transform.parent = circle.transform;
				Candy.transform.localPosition = new Vector3 (0, 0, -0.01f);
				Candy.transform.localScale = new Vector3 (0.7f, 0.7f, 1);
	
				// Layer 9 is applied before okBtn exists, so okBtn receives its own layer below.
				SetLayerRecursively (helpDialog, 9);
				GameObject okBtn = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/btnPurpleTime"));
				Transform okBtnTxt = okBtn.transform.FindChild ("btnTxt");
				okBtnTxt.gameObject.AddComponent<LocaleText> ();
				okBtnTxt.GetComponent<LocaleText> ().SetLocaleTextID ("ok");
				okBtn.transform.parent = helpDialog.transform;
				okBtn.transform.localPosition = new Vector3 (0, -1.5f, -8f);
				// Zero x and y scale hides the OK button until the tween below grows it.
				okBtn.transform.localScale = new Vector3 (0, 0, okBtn.transform.localScale.z);
				// In portrait the button goes to layer 8 and lower, at y -2.5. In landscape it
				// stays at y -1.5 on layer 9. Both layers are inside the touch raycast mask.
				if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait || OrientationDetector.instance.currentOrientation == ScreenOrientation.PortraitUpsideDown) {
						SetLayerRecursively (okBtn, 8);
						okBtn.transform.localPosition = new Vector3 (0, -2.5f, -8f);
				} else {
						SetLayerRecursively (okBtn, 9);
				}
				// Scaling from 0 to 0 over 1 s acts as a hidden one-second delay that still runs
				// while time is frozen. On completion iTween calls EnableOkBtn on this object with
				// okBtn, which grows the button to full size.
				iTween.ScaleTo (okBtn, iTween.Hash ("x", 0, "y", 0, "time", 1f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", this.gameObject, "oncompleteparams", okBtn));
				ccms.EnableGameInput ();
		}

		/// <summary>
		/// Ends step two by clearing its objects and starting Start3.
		/// </summary>
		public void finish2Start3 ()
		{
				foreach (Transform child in helpRoot.transform) {
						Destroy (child.gameObject);
				}
				StartCoroutine ("Start3");
		}

		/// <summary>
		/// Third step. It blocks input for 2.5 s, then waits for a swipeable board and a further
		/// second, and then freezes time. It lifts cells [3][1] and [4][1] and their neighbours
		/// [4][0] and [4][2] in front of a dim overlay, and removes colliders from six surrounding
		/// cells.
		/// </summary>
		IEnumerator Start3 ()
		{

				ccms.DisableGameInput ();
				yield return new WaitForSeconds (2.5f);
				ccms.EnableGameInput ();

				while (!ccms.canBeSwiped()) {
						yield return null;
				}
				ccms.DisableGameInput ();
				yield return new WaitForSeconds (1f);
				ccms.EnableGameInput ();
				Time.timeScale = 0;

				GameObject blackBg2 = (GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"))) as GameObject;
				blackBg2.transform.parent = helpRoot.transform;
				blackBg2.AddComponent<BoxCollider2D> ();
				SpriteRenderer sr = blackBg2.GetComponent<SpriteRenderer> ();
				sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
				blackBg2.transform.localPosition = new Vector3 (blackBg2.transform.localPosition.x, blackBg2.transform.localPosition.y, -6f);

				// Each highlighted cell is lifted to z -2 with its candy at -2.5. A mask is placed
				// at the cell's x,y at z -5.5, between the lifted pieces and the -6 overlay.
				// finish3Start4 resets these cells to z 0.
				block1 = ccms._BlockList [3] [1]._Block;
				block1.localPosition = new Vector3 (block1.localPosition.x, block1.localPosition.y, -2f);
				candy = ccms._BlockList [3] [1]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2.5f);

				maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
				maskBg.transform.parent = helpRoot.transform;
				maskBg.transform.localPosition = new Vector3 (block1.localPosition.x, block1.localPosition.y, -5.5f);

				GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
				hand.transform.parent = helpRoot.transform;
				// Hand starts 0.25 left of block1, tilted -45 degrees and mirrored. HandAnim
				// animates it from block1 to block2.
				hand.transform.localPosition = new Vector3 (block1.localPosition.x - 0.25f, block1.localPosition.y, -8f);
				hand.transform.eulerAngles = new Vector3 (0, 0, -45);
				hand.GetComponent<tk2dSprite> ().FlipX = true;


				block2 = ccms._BlockList [4] [1]._Block;
				block2.localPosition = new Vector3 (block2.localPosition.x, block2.localPosition.y, -2f);;
				candy = ccms._BlockList [4] [1]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2.5f);
				maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
				maskBg.transform.parent = helpRoot.transform;
				maskBg.transform.localPosition = new Vector3 (block2.localPosition.x, block2.localPosition.y, -5.5f);

				block = ccms._BlockList [4] [0]._Block;
				block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, -2f);
				candy = ccms._BlockList [4] [0]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2.5f);
				maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
				maskBg.transform.parent = helpRoot.transform;
				maskBg.transform.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, -5.5f);

				block = ccms._BlockList [4] [2]._Block;
				block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, -2f);
				candy = ccms._BlockList [4] [2]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2.5f);
				maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
				maskBg.transform.parent = helpRoot.transform;
				maskBg.transform.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, -5.5f);

				// Removes colliders from [4][0], [4][2], [2][1], [3][0], [3][2] and [5][1], so
				// taps there find nothing. finish3Start4 adds colliders back to exactly this set,
				// so the two lists must be changed together.
				block = ccms._BlockList [4] [0]._Block;
				Destroy (block.GetComponent<BoxCollider2D> ());

				block = ccms._BlockList [4] [2]._Block;
				Destroy (block.GetComponent<BoxCollider2D> ());

				block = ccms._BlockList [2] [1]._Block;
				Destroy (block.GetComponent<BoxCollider2D> ());

				block = ccms._BlockList [3] [0]._Block;
				Destroy (block.GetComponent<BoxCollider2D> ());
				block = ccms._BlockList [3] [2]._Block;
				Destroy (block.GetComponent<BoxCollider2D> ());
				block = ccms._BlockList [5] [1]._Block;
				Destroy (block.GetComponent<BoxCollider2D> ());


				GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));
				helpDialog.transform.parent = helpRoot.transform;
				helpDialog.transform.localPosition = new Vector3 (0, 2f, -7.6f);
				helpDialog.GetComponent<tk2dSlicedSprite> ().dimensions = new Vector2 (550, 230);
				TextMesh helpText = helpDialog.transform.FindChild ("HelpText").GetComponent<TextMesh> ();
				helpText.gameObject.AddComponent<LocaleText> ();
				helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("helpOF2", 5);
				// Adds the HandAnim component that Start5 later fetches with GetComponent. Start3
				// must therefore run before Start5.
				gameObject.AddComponent<HandAnim> ().StartHandAnim (block1, block2, hand, -0.25f, 0, -0.25f, -0.25f);

		}

		/// <summary>
		/// Undoes Start3: the four lifted cells go back to z 0, and the six cells lose their
		/// removal by getting new 0.75 x 0.75 colliders. Then Start4 starts.
		/// </summary>
		public void finish3Start4 ()
		{
				foreach (Transform child in helpRoot.transform) {
						Destroy (child.gameObject);
				}
				block = ccms._BlockList [3] [1]._Block;
				block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, 0);
				candy = ccms._BlockList [3] [1]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, 0);
		
				block = ccms._BlockList [4] [1]._Block;
				block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, 0);
				candy = ccms._BlockList [4] [1]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, 0);
				
				block = ccms._BlockList [4] [0]._Block;
				block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, 0);
				candy = ccms._BlockList [4] [0]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, 0);
				block = ccms._BlockList [4] [2]._Block;
				block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, 0);
				candy = ccms._BlockList [4] [2]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, 0);



				block = ccms._BlockList [4] [0]._Block;
				block.gameObject.AddComponent<BoxCollider2D> ();
				block.gameObject.GetComponent<BoxCollider2D> ().size = new Vector2 (0.75f, 0.75f);
				block = ccms._BlockList [4] [2]._Block;
				block.gameObject.AddComponent<BoxCollider2D> ();
				block.gameObject.GetComponent<BoxCollider2D> ().size = new Vector2 (0.75f, 0.75f);

				block = ccms._BlockList [2] [1]._Block;
				block.gameObject.AddComponent<BoxCollider2D> ();
				block.gameObject.GetComponent<BoxCollider2D> ().size = new Vector2 (0.75f, 0.75f);

				block = ccms._BlockList [3] [0]._Block;
				block.gameObject.AddComponent<BoxCollider2D> ();
				block.gameObject.GetComponent<BoxCollider2D> ().size = new Vector2 (0.75f, 0.75f);
				block = ccms._BlockList [3] [2]._Block;
				block.gameObject.AddComponent<BoxCollider2D> ();
				block.gameObject.GetComponent<BoxCollider2D> ().size = new Vector2 (0.75f, 0.75f);

				block = ccms._BlockList [5] [1]._Block;
				block.gameObject.AddComponent<BoxCollider2D> ();
				block.gameObject.GetComponent<BoxCollider2D> ().size = new Vector2 (0.75f, 0.75f);
				StartCoroutine ("Start4");
		}

		/// <summary>
		/// Fourth step. It disables input, waits until the board can be swiped, waits one more
		/// second and freezes time. Input is not re-enabled here, so it stays off while this
		/// overlay is up.
		/// </summary>
		IEnumerator Start4 ()
		{
				ccms.DisableGameInput ();
				while (!ccms.canBeSwiped()) {
						yield return null;
				}
				ccms.DisableGameInput ();
				yield return new WaitForSeconds (1f);
				Time.timeScale = 0;

				GameObject blackBg3 = (GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"))) as GameObject;
				blackBg3.transform.parent = helpRoot.transform;
				blackBg3.AddComponent<BoxCollider2D> ();
				SpriteRenderer sr = blackBg3.GetComponent<SpriteRenderer> ();
				sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
				blackBg3.transform.localPosition = new Vector3 (blackBg3.transform.localPosition.x, blackBg3.transform.localPosition.y,-6f);

				// Only cell [4][1] is highlighted in this step, using the same z -2, -2.5 and -5.5
				// layering as Start3.
				block1 = ccms._BlockList [4] [1]._Block;
				block1.localPosition = new Vector3 (block1.localPosition.x, block1.localPosition.y, -2f);
				candy = ccms._BlockList [4] [1]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2.5f);

				maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
				maskBg.transform.parent = helpRoot.transform;
				maskBg.transform.localPosition = new Vector3 (block1.localPosition.x, block1.localPosition.y, -5.5f);

				GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
				hand.transform.parent = helpRoot.transform;
				// The hand starts half a unit above the cell, pointing down. The tween below bobs
				// it toward the cell's y + 1.5 and back every 0.5 s, for example between 0.5 and
				// 1.5 when the cell is at y 0.
				hand.transform.localPosition = new Vector3 (block1.localPosition.x, block1.localPosition.y + 0.5f, -8f);
				hand.transform.eulerAngles = new Vector3 (0, 0, 180);

				GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));
				helpDialog.transform.parent = helpRoot.transform;
				helpDialog.transform.localPosition = new Vector3 (0, 2f, -7.6f);
				helpDialog.GetComponent<tk2dSlicedSprite> ().dimensions = new Vector2 (600, 160);
				TextMesh helpText = helpDialog.transform.FindChild ("HelpText").GetComponent<TextMesh> ();
				helpText.gameObject.AddComponent<LocaleText> ();
				helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("hrm", 5.5F);

				// This OK button is parented straight to helpRoot and appears at full size with no
				// grow animation.
				GameObject okBtn = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/btnPurple"));
				okBtn.transform.parent = helpRoot.transform;
				okBtn.transform.localPosition = new Vector3 (0, 0.5f, -8);
				Transform okBtnTxt = okBtn.transform.FindChild ("btnTxt");
				okBtnTxt.gameObject.AddComponent<LocaleText> ();
				okBtnTxt.GetComponent<LocaleText> ().SetLocaleTextID ("ok");

				iTween.MoveTo (hand, iTween.Hash ("y", block1.transform.localPosition.y + 1.5f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "ignoretimescale", true));
		}

		/// <summary>
		/// Ends step four. It is run by the stage-4 OK press half a second after time resumes.
		/// </summary>
		public void finish4Start5 ()
		{
				foreach (Transform child in helpRoot.transform) {
						Destroy (child.gameObject);
				}
				StartCoroutine ("Start5");
		}

		/// <summary>
		/// Fifth step. It has no initial delay and polls until the board can be swiped, then runs
		/// the same one-second pause and freeze as Start3. Input is enabled again just before time
		/// stops.
		/// </summary>
		IEnumerator Start5 ()
		{
				while (!ccms.canBeSwiped()) {
						yield return null;
				}
				ccms.DisableGameInput ();
				yield return new WaitForSeconds (1f);
				ccms.EnableGameInput ();
				Time.timeScale = 0;
				GameObject blackBg3 = (GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"))) as GameObject;
				blackBg3.transform.parent = helpRoot.transform;
				blackBg3.AddComponent<BoxCollider2D> ();
				SpriteRenderer sr = blackBg3.GetComponent<SpriteRenderer> ();
				sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
				blackBg3.transform.localPosition = new Vector3 (blackBg3.transform.localPosition.x, blackBg3.transform.localPosition.y, -6f);

				// Mirrors Start3 on columns 5 to 7. Cells [4][6] and [3][6] are the drag pair, and
				// [4][5] and [4][7] are also lifted.
				block1 = ccms._BlockList [4] [6]._Block;
				block1.localPosition = new Vector3 (block1.localPosition.x, block1.localPosition.y, -2f);
				candy = ccms._BlockList [4] [6]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2.5f);

				maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
				maskBg.transform.parent = helpRoot.transform;
				maskBg.transform.localPosition = new Vector3 (block1.localPosition.x, block1.localPosition.y, -5.5f);

				GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
				hand.transform.parent = helpRoot.transform;
				hand.transform.localPosition = new Vector3 (block1.localPosition.x - 0.25f, block1.localPosition.y, -8f);
				hand.transform.eulerAngles = new Vector3 (0, 0, -45);
				hand.GetComponent<tk2dSprite> ().FlipX = true;


				block2 = ccms._BlockList [3] [6]._Block;
				block2.localPosition = new Vector3 (block2.localPosition.x, block2.localPosition.y, -2f);
				candy = ccms._BlockList [3] [6]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2.5f);

				maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
				maskBg.transform.parent = helpRoot.transform;
				maskBg.transform.localPosition = new Vector3 (block2.localPosition.x, block2.localPosition.y, -5.5f);


				block = ccms._BlockList [4] [5]._Block;
				block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, -2f);
				candy = ccms._BlockList [4] [5]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2.5f);
				maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
				maskBg.transform.parent = helpRoot.transform;
				maskBg.transform.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, -5.5f);

				block = ccms._BlockList [4] [7]._Block;
				block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, -2f);
				candy = ccms._BlockList [4] [7]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2.5f);
				maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
				maskBg.transform.parent = helpRoot.transform;
				maskBg.transform.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, -5.5f);

				// Removes colliders from [4][5], [4][7], [2][6], [3][5], [3][7] and [5][6].
				// finish5Start6 restores exactly these six.
				block = ccms._BlockList [4] [5]._Block;
				Destroy (block.GetComponent<BoxCollider2D> ());

				block = ccms._BlockList [4] [7]._Block;
				Destroy (block.GetComponent<BoxCollider2D> ());

				block = ccms._BlockList [2] [6]._Block;
				Destroy (block.GetComponent<BoxCollider2D> ());

				block = ccms._BlockList [3] [5]._Block;
				Destroy (block.GetComponent<BoxCollider2D> ());
				block = ccms._BlockList [3] [7]._Block;
				Destroy (block.GetComponent<BoxCollider2D> ());
				block = ccms._BlockList [5] [6]._Block;
				Destroy (block.GetComponent<BoxCollider2D> ());


				GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));
				helpDialog.transform.parent = helpRoot.transform;
				helpDialog.transform.localPosition = new Vector3 (0, 2f, -7.6f);
				helpDialog.GetComponent<tk2dSlicedSprite> ().dimensions = new Vector2 (550, 230);
				TextMesh helpText = helpDialog.transform.FindChild ("HelpText").GetComponent<TextMesh> ();
				helpText.gameObject.AddComponent<LocaleText> ();
				helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("helpOF2", 5);
				// Reuses the HandAnim added in Start3. GetComponent returns null here if Start3
				// never ran on this object.
				gameObject.GetComponent<HandAnim> ().StartHandAnim (block1, block2, hand, -0.25f, 0, -0.25f, -0.25f);
		}

		/// <summary>
		/// Undoes Start5: the four lifted cells go back to z 0 and the six cells get 0.75 x 0.75
		/// colliders again. Then Start6 starts.
		/// </summary>
		public void finish5Start6 ()
		{
				foreach (Transform child in helpRoot.transform) {
						Destroy (child.gameObject);
				}
				block = ccms._BlockList [4] [6]._Block;
				block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, 0);
				candy = ccms._BlockList [4] [6]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, 0);
		
				block = ccms._BlockList [3] [6]._Block;
				block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, 0);
				candy = ccms._BlockList [3] [6]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, 0);
				
				block = ccms._BlockList [4] [5]._Block;
				block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, 0);
				candy = ccms._BlockList [4] [5]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, 0);
				block = ccms._BlockList [4] [7]._Block;
				block.localPosition = new Vector3 (block.localPosition.x, block.localPosition.y, 0);
				candy = ccms._BlockList [4] [7]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, 0);




				block = ccms._BlockList [4] [5]._Block;
				block.gameObject.AddComponent<BoxCollider2D> ();
				block.gameObject.GetComponent<BoxCollider2D> ().size = new Vector2 (0.75f, 0.75f);
				block = ccms._BlockList [4] [7]._Block;
				block.gameObject.AddComponent<BoxCollider2D> ();
				block.gameObject.GetComponent<BoxCollider2D> ().size = new Vector2 (0.75f, 0.75f);
		
				block = ccms._BlockList [2] [6]._Block;
				block.gameObject.AddComponent<BoxCollider2D> ();
				block.gameObject.GetComponent<BoxCollider2D> ().size = new Vector2 (0.75f, 0.75f);
		
				block = ccms._BlockList [3] [5]._Block;
				block.gameObject.AddComponent<BoxCollider2D> ();
				block.gameObject.GetComponent<BoxCollider2D> ().size = new Vector2 (0.75f, 0.75f);
				block = ccms._BlockList [3] [7]._Block;
				block.gameObject.AddComponent<BoxCollider2D> ();
				block.gameObject.GetComponent<BoxCollider2D> ().size = new Vector2 (0.75f, 0.75f);

				block = ccms._BlockList [5] [6]._Block;
				block.gameObject.AddComponent<BoxCollider2D> ();
				block.gameObject.GetComponent<BoxCollider2D> ().size = new Vector2 (0.75f, 0.75f);
				StartCoroutine ("Start6");
		}

		/// <summary>
		/// Sixth step, the same as Start4 but pointing at cell [5][5]. Input stays disabled while
		/// the overlay is shown.
		/// </summary>
		IEnumerator Start6 ()
		{
				ccms.DisableGameInput ();
				while (!ccms.canBeSwiped()) {
						yield return null;
				}
				ccms.DisableGameInput ();
				yield return new WaitForSeconds (1f);
				Time.timeScale = 0;
				GameObject blackBg2 = (GameObject.Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"))) as GameObject;
				blackBg2.transform.parent = helpRoot.transform;
				blackBg2.AddComponent<BoxCollider2D> ();
				SpriteRenderer sr = blackBg2.GetComponent<SpriteRenderer> ();
				sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
				blackBg2.transform.localPosition = new Vector3 (blackBg2.transform.localPosition.x, blackBg2.transform.localPosition.y, -6f);

				block1 = ccms._BlockList [5] [5]._Block;
				block1.localPosition = new Vector3 (block1.localPosition.x, block1.localPosition.y, -2f);
				candy = ccms._BlockList [5] [5]._Candy.transform;
				candy.localPosition = new Vector3 (candy.localPosition.x, candy.localPosition.y, -2.5f);

				maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BgBoxMask"));
				maskBg.transform.parent = helpRoot.transform;
				maskBg.transform.localPosition = new Vector3 (block1.localPosition.x, block1.localPosition.y, -5.5f);

				GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
				hand.transform.parent = helpRoot.transform;
				hand.transform.localPosition = new Vector3 (block1.localPosition.x, block1.localPosition.y + 0.5f, -8f);
				hand.transform.eulerAngles = new Vector3 (0, 0, 180);

				GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));
				helpDialog.transform.parent = helpRoot.transform;
				helpDialog.transform.localPosition = new Vector3 (0, 2f, -7.6f);
				helpDialog.GetComponent<tk2dSlicedSprite> ().dimensions = new Vector2 (600, 160);
				TextMesh helpText = helpDialog.transform.FindChild ("HelpText").GetComponent<TextMesh> ();
				helpText.gameObject.AddComponent<LocaleText> ();
				helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("hrm", 5.5F);

				GameObject okBtn = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/btnPurple"));
				okBtn.transform.parent = helpRoot.transform;
				okBtn.transform.localPosition = new Vector3 (0, 0.5f, -8);
				Transform okBtnTxt = okBtn.transform.FindChild ("btnTxt");
				okBtnTxt.gameObject.AddComponent<LocaleText> ();
				
				okBtnTxt.GetComponent<LocaleText> ().SetLocaleTextID ("ok");

				iTween.MoveTo (hand, iTween.Hash ("y", block1.transform.localPosition.y + 1.5f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "ignoretimescale", true));
		}

		/// <summary>
		/// Destroying helpRoot removes every remaining tutorial object. Removing this component
		/// then runs OnDisable, which unsubscribes the touch and orientation handlers.
		/// </summary>
		public void finishThisHelp ()
		{
				Destroy (helpRoot);
				Destroy (transform.GetComponent<HelpPowerOnFire> ());
		}

		/// <summary>
		/// Target of the oncomplete callback set in Start2. It grows the OK button to full size
		/// over 0.4 s, ignoring the frozen time scale.
		/// </summary>
		void EnableOkBtn (GameObject okBtn)
		{
				iTween.ScaleTo (okBtn, iTween.Hash ("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));
		}

		/// EVENT HANDLER
		void OnEnable ()
		{
				// Touch-up and mouse-button-up both go to the same handler. OnDisable removes the
				// same three delegates, so no handler runs after this component is disabled or
				// destroyed.
				Gesture.onTouchUpE += OnTouchUpEvent;
				Gesture.onMouse1UpE += OnTouchUpEvent;
				OrientationDetector.OnOrientationChanged += OnOrientationChanged;
		}

		void OnDisable ()
		{
				Gesture.onTouchUpE -= OnTouchUpEvent;
				Gesture.onMouse1UpE -= OnTouchUpEvent;
				OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
		}

		/// <summary>
		/// Ignores its argument. It stops any tween on hand_new, puts the hand one unit above btn4
		/// and 0.1 nearer in z, and bobs it 0.3 up and back every 0.5 s. This tween does not ignore
		/// the time scale, so it freezes while the game is paused.
		/// </summary>
		void OnOrientationChanged (ScreenOrientation currentOrientation)
		{
				if (hand_new != null) {
						iTween.Stop (hand_new);
						hand_new.transform.position=new Vector3(btn4.transform.position.x,btn4.transform.position.y+1 ,btn4.transform.position.z-0.1f);
						iTween.MoveTo (hand_new, iTween.Hash ("y", hand_new.transform.position.y + 0.3f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
				}
		}


		void OnTouchUpEvent (Vector2 pos)
		{
				// The ray is cast at most 10 units against layers 8 and 9 only, a mask of 256 +
				// 512 = 768. Objects on layer 13, such as the restored Dragon button, are never
				// hit here.
				Ray ray = boardCam.ScreenPointToRay (pos);
				RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 10, (1 << 8 | 1 << 9));
				if (hit.collider != null) {
						// for ui
						//if tapped on button
						if (hit.transform.name.Equals ("btnPurpleTime(Clone)")) {
								// Touch is disabled for 0.6 s after an accepted press, which keeps
								// one tap from being handled twice.
								if (GameController.instance.isTouchAvailable ()) {
										GameController.instance.DisableTouchForDelay (0.6f);
										GameController.instance.AddButtonTouchEffect (hit.transform,true);
										if (ccms.helpPowerOnFireStage == 2) {
												// Time is restored before Invoke because Invoke runs
												// on scaled time and would never fire while
												// timeScale is 0. Parsing with the invariant culture
												// reads a "." decimal in Constants.GameSpeed the
												// same way on every device locale.
												Time.timeScale = float.Parse (Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
												ccms.EnableGameInput ();        
               	 								ccms.helpPowerOnFireStage = 0;
                										Invoke ("finishThisHelp", 0.5f);
										} else if (ccms.helpPowerOnFireStage == 4) {
												Debug.LogError("1111djkfkjsdhdfjkshd");
												Time.timeScale = float.Parse (Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
												ccms.EnableGameInput ();        
                								ccms.helpPowerOnFireStage = 5;
												Invoke ("finish4Start5", 0.5f);
										} else if (ccms.helpPowerOnFireStage == 6) {
												Debug.LogError("djkfkjsdhdfjkshd");
												Time.timeScale = float.Parse (Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
												ccms.EnableGameInput ();        
                								ccms.helpPowerOnFireStage = 0;
												Invoke ("finishThisHelp", 0.5f);
										}
								}
						} else if (hit.transform.name.Equals ("btn-ok")) {
								Debug.LogError("444444djkfkjsdhdfjkshd");
								Destroy(GameObject.Find("onFireHelpPopUpTemp(Clone)"));
						}
				}
		}

	/// <summary>
	/// Public entry to the alternate intro popup. It needs Start to have created helpRoot, and
	/// StartNewPopUp waits 3 s before using it.
	/// </summary>
	public void newOne(){
		StartCoroutine (StartNewPopUp ());
	}
	/// <summary>
	/// Builds the same two overlays, hand and HelpBox1 dialog as Start, but finds the Dragon button
	/// by global name and pulls it to z -8.5, in front of the -7.5 overlay. The hand is never
	/// placed here, so its position comes from OnOrientationChanged, which uses btn4 from Start.
	/// </summary>
	IEnumerator StartNewPopUp(){
		yield return new WaitForSeconds (3f);
		ccms.EnableGameInput ();

		GameObject blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.layer = 9;
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D> ();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer> ();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -7.5f);
		
		blackBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		blackBg.AddComponent<BoxCollider2D> ();
		sr = blackBg.GetComponent<SpriteRenderer> ();
		sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6f);
		
		dragonBtn = GameObject.Find ("Dragon");
		dragonBtn.GetComponent<BoxCollider2D> ().enabled = true;
		dragonBtn.transform.localPosition = new Vector3 (dragonBtn.transform.localPosition.x, dragonBtn.transform.localPosition.y, -8.5f);
		
		hand_new = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand_new.layer = 9;
		hand_new.transform.parent = helpRoot.transform;
		hand_new.transform.eulerAngles = new Vector3 (0, 0, 180);
		
		GameObject helpDialog = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox1"));
		// Layer 9 is set before the dialog is reparented and is set again on HelpText below. Both
		// keep the dialog inside the raycast mask.
		SetLayerRecursively (helpDialog, 9);
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3 (0.5f, 0f, -7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite> ().dimensions = new Vector2 (500, 180);
		TextMesh helpText = helpDialog.transform.FindChild ("HelpText").GetComponent<TextMesh> ();
		helpText.transform.localPosition=new Vector3(0.3f,0f,-0.02f);
		helpText.gameObject.layer=9;
		helpText.gameObject.AddComponent<LocaleText> ();
		helpText.characterSize=0.09f;
		helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("helpPowerOnFire3", 4);
		
		Transform girl = helpDialog.transform.FindChild ("girl");
		girl.localPosition = new Vector3 (-2.5f, 0.2f, girl.localPosition.z);
		SetLayerRecursively (dragonBtn, 9);
		OnOrientationChanged (ScreenOrientation.LandscapeLeft);
		ccms.EnableGameInput ();
		helpDialog.GetComponent <helpBox>().resetIsHelpOnScreen =false;
	}
	
	/// <summary>
	/// Public coroutine: it does nothing unless the caller passes it to StartCoroutine. It clears
	/// the popup, waits 1.5 s, restores the Dragon button to layer 13 at z -0.13, starts the
	/// on-fire effect and then runs Start2. Start2's own 4.5 s wait means at least 7 s pass before
	/// the next dialog.
	/// </summary>
	public IEnumerator finishNewStart2(){
		foreach (Transform child in helpRoot.transform) {
			Destroy (child.gameObject);
		}
		yield return new WaitForSeconds (1.5f);
		
		if (dragonBtn != null) {
			SetLayerRecursively (dragonBtn, 13);
			dragonBtn.transform.localPosition = new Vector3 (dragonBtn.transform.localPosition.x, dragonBtn.transform.localPosition.y, -0.13f);
		}
		
		// The dragon bar is reset after the on-fire effect starts, and Start2 is queued by name
		// only after both calls return.
		ccms.StartOnFire (15, -1);
		ccms.resetDragonBar ();
		StartCoroutine ("Start2");
	}
	
}
