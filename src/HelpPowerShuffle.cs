/*
 * Runs a two-stage tutorial for the shuffle power on top of the gameplay board. Start builds a
 * helpRoot holding two full-screen backgrounds, a bouncing hand above btn3 and a small help box,
 * and lifts btn3 to layer 9 with them. finish1Start2 must come after Start, since it relies on
 * helpRoot and btn3. It clears that first stage and runs Start2, which waits until the board can
 * be swiped and then shows a larger panel with a title, an icon and a purple OK button. A touch-up
 * on that button restores the time scale and, half a second later, destroys helpRoot and this
 * component.
 */
using UnityEngine;
using System.Collections;
using System;

public class HelpPowerShuffle : MonoBehaviour
{

		private Transform block, candy;
		private GameObject maskBg, helpRoot;
		private GamePlay ccms;	
		private GameObject btn3;
		private Transform block1 ;	
		private Transform block2 ;	
		private Camera boardCam;

		void Start ()
		{	
				boardCam = GameObject.Find ("Camera-Gameplay").GetComponent<Camera> ();
				ccms = transform.GetComponent<GamePlay> ();	
				helpRoot = new GameObject ("HelpPowerShuffle");
				helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
				helpRoot.transform.localPosition = new Vector3 (0, 0, -0.3f);

				//background
				GameObject maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
				// Layer 9 is shared by this backing, the hand, the help box, its text and every
				// object under btn3.
				maskBg.layer = 9;
				maskBg.transform.parent = helpRoot.transform;
				maskBg.AddComponent<BoxCollider2D> ();
				SpriteRenderer maskBgSR = maskBg.GetComponent<SpriteRenderer> ();
				maskBgSR.color = new Color (maskBgSR.color.r, maskBgSR.color.g, maskBgSR.color.b, 0.6f);
				// A z of -7.5 places this dimmed copy nearer the camera than the transparent one
				// at -6.
				maskBg.transform.localPosition = new Vector3 (maskBg.transform.localPosition.x, maskBg.transform.localPosition.y, -7.5f);
		
				// The second background has alpha 0, so it is invisible but still carries a
				// BoxCollider2D.
				maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
				maskBg.transform.parent = helpRoot.transform;
				maskBg.AddComponent<BoxCollider2D> ();
				maskBgSR = maskBg.GetComponent<SpriteRenderer> ();
				maskBgSR.color = new Color (maskBgSR.color.r, maskBgSR.color.g, maskBgSR.color.b, 0f);
				maskBg.transform.localPosition = new Vector3 (maskBg.transform.localPosition.x, maskBg.transform.localPosition.y, -6f);

				//shuffle btn **************************
				btn3 = GameObject.Find ("btn3");
				// Pulled forward to z -1.1 while highlighted; finish1Start2 puts it back at -0.1.
				btn3.transform.localPosition = new Vector3 (btn3.transform.localPosition.x, btn3.transform.localPosition.y, -1.1f);		
				GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
				hand.layer = 9;		
				hand.transform.parent = helpRoot.transform;
				hand.transform.localPosition = new Vector3 (btn3.transform.localPosition.x, btn3.transform.localPosition.y + 0.5f, btn3.transform.localPosition.z - 0.1f);
				hand.transform.eulerAngles = new Vector3 (0, 0, 180);

				
				GameObject helpObj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox"));
				helpObj.layer = 9;		
				helpObj.transform.parent = helpRoot.transform;
				helpObj.transform.localPosition = new Vector3 (-1.5f, -2f, -7.6f);
				helpObj.GetComponent<tk2dSlicedSprite> ().dimensions = new Vector2 (300, 150);		
				TextMesh helpText = helpObj.transform.FindChild ("HelpText").GetComponent<TextMesh> ();
				helpText.gameObject.layer = 9;

				helpText.gameObject.AddComponent<LocaleText> ();	
				helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("helpPowerSwap1");
		
				SetLayerRecursively (btn3, 9);
				
				// Moves the hand 0.5 units up over 0.5 s, then back, repeating without end because
				// of the pingPong loop.
				iTween.MoveTo (hand, iTween.Hash (
			"y", hand.transform.localPosition.y + 0.5f,
			"time", 0.5f,
			"easeType", iTween.EaseType.linear,
			"loopType", iTween.LoopType.pingPong));

				ccms.EnableGameInput ();
		}

		/// <summary>
		/// Walks depth-first, so btn3 and all of its descendants end up on the given layer.
		/// </summary>
		void SetLayerRecursively (GameObject gameObject, int layer)
		{		
				gameObject.layer = layer;		
				foreach (Transform child in gameObject.transform) {			
						SetLayerRecursively (child.gameObject, layer);		
				}	
		}

		public void finish1Start2 ()
		{
				// Destroy takes effect at the end of the frame, so iterating the children while
				// destroying them is fine; helpRoot itself is kept for stage two.
				foreach (Transform child in helpRoot.transform)
						Destroy (child.gameObject);		
				btn3.transform.localPosition = new Vector3 (btn3.transform.localPosition.x, btn3.transform.localPosition.y, -0.1f);
				StartCoroutine (Start2 ());
		}

		IEnumerator Start2 ()
		{	
				// Waits 1.5 s, then polls every frame until the board can be swiped.
				yield return new WaitForSeconds (1.5f);
				while (ccms.canBeSwiped () == false)
						yield return null;
				// Input stays off for one second before it is turned back on.
				ccms.DisableGameInput ();

				yield return new WaitForSeconds (1f);
				ccms.EnableGameInput ();

				GameObject maskBg = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/BlackBg"));
				maskBg.transform.parent = helpRoot.transform;
				maskBg.AddComponent<BoxCollider2D> ();
				SpriteRenderer maskBgSR = maskBg.GetComponent<SpriteRenderer> ();
				maskBgSR.color = new Color (maskBgSR.color.r, maskBgSR.color.g, maskBgSR.color.b, 0.6f);
				maskBg.transform.localPosition = new Vector3 (maskBg.transform.localPosition.x, maskBg.transform.localPosition.y, -6f);
		
				GameObject helpObj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/HelpBox"));
				helpObj.transform.parent = helpRoot.transform;
				helpObj.transform.localPosition = new Vector3 (0, 1.5f, -7.6f);			
				helpObj.GetComponent<tk2dSlicedSprite> ().dimensions = new Vector2 (650, 350);
				GameObject helptextObj = (GameObject)(helpObj.transform.FindChild ("HelpText").gameObject);
				TextMesh helpText = helptextObj.GetComponent<TextMesh> ();
				helpText.transform.localPosition = new Vector3 (0f, -0.8f, helpText.transform.localPosition.z);

				helpText.gameObject.AddComponent<LocaleText> ();	
				helpText.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("helpPowerShuffle1", 5.8f);
		
				// The copy is made after the body text's LocaleText was added, and is reused as
				// the panel title, moved to the upper right.
				GameObject helptxtObj = Instantiate (helptextObj) as GameObject;
				helptxtObj.transform.parent = helpObj.transform;
				TextMesh helpTxt = helptxtObj.GetComponent<TextMesh> ();
				helpTxt.transform.localPosition = new Vector3 (0.71f, 0.8f, -0.02f);
				helpTxt.gameObject.AddComponent<LocaleText> ();		
				helpTxt.gameObject.GetComponent<LocaleText> ().SetLocaleTextID ("helpPowerShuffleTitle");
		
				GameObject line = helpObj.transform.FindChild ("line").gameObject;
				line.SetActive (true);
				line.transform.localPosition = new Vector3 (0, 0, line.transform.localPosition.z);
				line.transform.localScale = new Vector3 (0.8f, 1f, 1f);

				GameObject circle = helpObj.transform.FindChild ("circle").gameObject;
				circle.SetActive (true);
				circle.transform.localPosition = new Vector3 (-1.45f, 0.8f, circle.transform.localPosition.z);

				// The shuffle power icon sits inside the circle, 0.01 units in front of it.
				GameObject Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/powerImg"));
				tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite> ();
				CandySprite.spriteId = CandySprite.GetSpriteIdByName ("shuffle-power(tornedo)");
				Candy.transform.parent = circle.transform;			
				Candy.transform.localPosition = new Vector3 (0, 0, -0.01f);
				//btn
				GameObject okBtn = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/btnPurple"));
				okBtn.transform.localPosition = new Vector3 (0, -1.3f, -8f);
				Transform okBtnTxt = okBtn.transform.FindChild ("btnTxt");			
				okBtnTxt.gameObject.AddComponent<LocaleText> ();	
				okBtnTxt.GetComponent<LocaleText> ().SetLocaleTextID ("ok");
				okBtn.transform.parent = helpRoot.transform;			

				// The button starts at zero scale; scaling from 0 to 0 over 1 s acts only as a
				// one-second delay before EnableOkBtn runs.
				okBtn.transform.localScale = new Vector3 (0, 0, okBtn.transform.localScale.z);
				iTween.ScaleTo (okBtn, iTween.Hash ("x", 0, "y", 0, "time", 1.0f, "ignoretimescale", true, "oncomplete", "EnableOkBtn", "oncompletetarget", transform.gameObject, "oncompleteparams", okBtn));
				ccms.EnableGameInput ();
		}

		/// <summary>
		/// Grows the OK button to full size in 0.4 s; ignoretimescale keeps it animating whatever
		/// Time.timeScale is.
		/// </summary>
		void EnableOkBtn (GameObject okBtn)
		{		
				iTween.ScaleTo (okBtn, iTween.Hash ("x", 1, "y", 1, "time", 0.4f, "ignoretimescale", true));		
				
		}
	
		/// <summary>
		/// Subscribes to both touch and mouse release; OnDisable removes the same handlers, so no
		/// events arrive after disabling.
		/// </summary>
		void OnEnable ()
		{
				Gesture.onTouchUpE += OnTouchUpEvent;
				Gesture.onMouse1UpE += OnTouchUpEvent;	
		}

		void OnDisable ()
		{
				Gesture.onTouchUpE -= OnTouchUpEvent;
				Gesture.onMouse1UpE -= OnTouchUpEvent;	
				
		}

		void OnTouchUpEvent (Vector2 pos)
		{
				Ray ray = boardCam.ScreenPointToRay (new Vector3 (pos.x, pos.y));
				// Only colliders on layer 8 within 10 units of the board camera ray are hit.
				RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 10f, 1 << 8);
				// Unity names instantiated prefabs with a "(Clone)" suffix, so this matches the OK
				// button made in Start2.
				if (hit.collider != null && hit.transform.name.Equals ("btnPurple(Clone)") && GameController.instance.isTouchAvailable ()) {
						// Touch is blocked for 0.6 s, which is longer than the 0.5 s before
						// finishThisHelp runs.
						GameController.instance.DisableTouchForDelay (0.6f);
						GameController.instance.AddButtonTouchEffect (hit.transform, true);
						// The invariant culture parses a value such as "1.5" as 1.5 even where the
						// locale uses a decimal comma.
						Time.timeScale=float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
						Invoke ("finishThisHelp", 0.5f);						
				}
		}

		public void finishThisHelp ()
		{
				// Removing helpRoot removes every remaining tutorial object; destroying the
				// component then triggers OnDisable, which unsubscribes the touch handlers.
				Destroy (helpRoot);
				Destroy (transform.GetComponent<HelpPowerShuffle> ());
		}
}
