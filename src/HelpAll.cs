/*
 * Builds a help overlay of looping demos with next and previous buttons. Start creates a root
 * object under this one, registers it as a window and starts StartWallNutHelp. That coroutine dims
 * the screen, shows the dialog and its demo area (circle1), and runs the first demo, then adds the
 * buttons. Taps are raycast against layer 9. A next or previous hit stops the coroutine named by
 * helpAnimations[counter], clears the pieces it left, moves counter and starts the neighbouring
 * demo by name. Demos are started and stopped by string name, so each entry must match a coroutine
 * method exactly.
 */
using UnityEngine;
using System.Collections;

public partial class HelpAll : MonoBehaviour
{
	private Transform block, candy;
	private GameObject maskBg;
	private GameObject helpRoot;
	private GamePlay ccms;
	private Transform block1, block2;
	private Camera boardCam;
	private GameObject helpDialog;
	/// <summary>
	/// Container for demo pieces, taken from the dialog's "squreParent" child. GetCandy(string)
	/// parents new objects here, and the touch handler clears its children.
	/// </summary>
	private GameObject circle1;
	private GameObject btn_next, btn_previous;
    void Start()
    {
		// OnTouchUpEvent turns screen taps into rays through this camera.
		boardCam = GameController.instance.UICamera;
		ccms = transform.GetComponent<GamePlay> ();
	
		helpRoot = new GameObject ("HelpAll");
		helpRoot.AddComponent<OrientaionScaleChanges>();
		OrientaionScaleChanges mData = helpRoot.GetComponent<OrientaionScaleChanges> ();
		// Only the landscape scale is overridden. Calling OnOrientationChanged straight away
		// applies it to the current orientation rather than waiting for the next change.
		mData.LandscapeScale = new Vector3 (0.85f, 0.85f, 1.0f);
		helpRoot.transform.parent = transform;
		// A z of -0.3 places the whole overlay in front of this object's other children.
		helpRoot.transform.localPosition = new Vector3 (0f, 0f, -0.3f);
		GameController.instance.PushWindow (helpRoot.gameObject);
		mData.OnOrientationChanged (OrientationDetector.instance.currentOrientation);
		StartCoroutine (StartWallNutHelp());
    }
	/// <summary>
	/// Loads the prefab at Path, parents it under circle1 and resets its local scale to 1.
	/// </summary>
	GameObject GetCandy(string Path)
	{
		GameObject temp = (GameObject)Instantiate(Resources.Load(Path));
		temp.transform.parent = circle1.transform;
		temp.transform.localScale = Vector3.one;
		return temp;
	}
	GameObject GetCandy(Transform parentObj, string Path)
	{
		GameObject temp = (GameObject)Instantiate(Resources.Load(Path));
		temp.transform.parent = parentObj;
		temp.transform.localScale = Vector3.one;
		return temp;
	}
	void SetLayerRecursively(GameObject gameObject, int layer)
	{
		ExtenstionMethods.SetLayerRecursively(gameObject, layer);
	}
	/// <summary>
	/// Maps a 0–255 colour channel to Unity's 0–1 range, for example 153 becomes 0.6.
	/// </summary>
	float fValue(float f)
	{
		return f / 255f;
	}

	IEnumerator StartWallNutHelp()
	{
		yield return new WaitForSeconds(0.1f);
		GameObject blackBg = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		blackBg.transform.parent = helpRoot.transform;
		// The collider makes the dimmer hit by layer-9 raycasts. Its name matches neither button,
		// so OnTouchUpEvent returns on it.
		blackBg.AddComponent<BoxCollider2D> ();
		SpriteRenderer sr = blackBg.GetComponent<SpriteRenderer> ();
		// Keeps the prefab's colour but sets alpha to 0.6 so the board shows through dimmed.
		sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.6f);
		blackBg.transform.localPosition = new Vector3 (blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);
		// Layer 9 is the only layer the touch raycast checks, so every interactive or visible help
		// object is moved onto it.
		SetLayerRecursively(blackBg,9);
		helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox4"));
		// The helpBox component is optional on this prefab; its settings are only changed when it
		// is present.
		if(helpDialog.GetComponent<helpBox>()){
			helpDialog.GetComponent<helpBox>().LandscapeScale = new Vector3(0.8f,0.8f,1);
			helpDialog.GetComponent<helpBox>().OverwriteAniamtions = true;
		}
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.transform.localPosition = new Vector3(0, 0, -7.6f);
		SetLayerRecursively(helpDialog,9);
		Transform txtObj = helpDialog.transform.FindChild ("HelpText");
		txtObj.transform.localPosition = new Vector3 (0, -1.9f, txtObj.transform.localPosition.z);
		TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh> ();
		helpText.gameObject.AddComponent<LocaleText> ();
		helpText.gameObject.GetComponent <LocaleText> ().SetLocaleTextID ("txt_videoHelp1", 4.1f);
		Transform girl = helpDialog.transform.FindChild ("girl");
		// The dialog's girl figure is hidden, leaving room for the demo area.
		girl.gameObject.SetActive (false);
		circle1 = helpDialog.transform.FindChild ("squreParent").gameObject;
		circle1.SetActive (true);
		circle1.transform.parent = helpDialog.transform;
		circle1.transform.localPosition = new Vector3 (0, 1.4f, circle1.transform.localPosition.z);
		yield return new WaitForSeconds(1.0f);
		// The demo is started by string so that StopCoroutine with the same name in OnTouchUpEvent
		// can end it.
		StartCoroutine ("startMatch3Animation");

		yield return new WaitForSeconds(1.0f);
		btn_next = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/btnHelpNext"));
		btn_next.transform.parent = helpRoot.transform;
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			btn_next.transform.localPosition = new Vector3 (1.26f, -2.42f, -8.6f);
		} else {
			btn_next.transform.localPosition = new Vector3 (1.8f, -2.8f, -8.6f);
		}
		// The next button starts at zero size. Scaling to 0 for one second only delays the call,
		// and EnableOkBtn then grows the button.
		btn_next.transform.localScale = new Vector3 (0, 0, btn_next.transform.localScale.z);
		iTween.ScaleTo (btn_next, iTween.Hash("x", 0, "y", 0, "time", 1.0f,"ignoretimescale",true,"oncomplete", "EnableOkBtn", "oncompletetarget", transform.gameObject,"oncompleteparams",btn_next));
		SetLayerRecursively(btn_next,9);

		btn_previous = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/btnHelpPrevious"));
		btn_previous.transform.parent = helpRoot.transform;
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			btn_previous.transform.localPosition = new Vector3 (-1.26f, -2.42f, -8.6f);
			btn_previous.transform.localScale = new Vector3 (0.8f, 0.8f, btn_previous.transform.localScale.z);
		} else {
			btn_previous.transform.localPosition = new Vector3 (-1.8f, -2.8f, -8.6f);
			btn_previous.transform.localScale = new Vector3 (1f, 1f, btn_previous.transform.localScale.z);
		}
		SetLayerRecursively(btn_previous,9);
		// Previous stays hidden because counter starts at the first demo.
		btn_previous.SetActive (false);
	}
	void EnableOkBtn(GameObject okBtn)
	{
		// Takes its target size from btn_previous: 0.8 in LandscapeLeft and 1 otherwise, so both
		// buttons end up the same size.
		iTween.ScaleTo (okBtn, iTween.Hash ("x", btn_previous.transform.localScale.x, "y", btn_previous.transform.localScale.y, "time", 0.4f, "ignoretimescale", true));
	}
	void OnEnable()
	{
		// Mouse release and touch release share one handler, and OnDisable removes both
		// subscriptions.
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
	}
	void OnDisable()
	{
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}
	void OnTouchUpEvent(Vector2 pos)
	{
		Ray ray = boardCam.ScreenPointToRay (pos);
		// The ray reaches 10 units and hits only colliders on layer 9.
		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 10, 1 << 9);
		if (hit.collider == null || !GameController.instance.isTouchAvailable ())
			return;
		// next moves only within the array bounds. With ten names and counter at 9, a next tap
		// fails the bound check and returns with nothing changed.
		int next = counter;
		if (hit.transform.name.Equals ("btnHelpNext(Clone)") && counter < helpAnimations.Length - 1)
			next++;
		else if (hit.transform.name.Equals ("btnHelpPrevious(Clone)") && counter > 0)
			next--;
		else
			return;
		// Touch is locked for 0.6 seconds, which keeps rapid taps from stopping and starting demos
		// over each other.
		GameController.instance.DisableTouchForDelay (0.6f);
		GameController.instance.AddButtonTouchEffect (hit.transform, true);
		StopCoroutine (helpAnimations [counter]);
		// the stopped demo leaves its pieces: clear them as each demo does at its end
		foreach (Transform child in circle1.transform) {
			// Spawned pieces carry "(Clone)" and are destroyed. Built-in children are only hidden,
			// except FrontBox, which every demo reuses.
			if (child.name.Contains ("(Clone)"))
				Destroy (child.gameObject);
			else if (child.name != "FrontBox")
				child.gameObject.SetActive (false);
		}
		// The hand pointer is parented to helpRoot, not circle1, so it is cleared separately.
		foreach (Transform child in helpRoot.transform) {
			if (child.name.Contains ("Hand"))
				Destroy (child.gameObject);
		}
		counter = next;
		btn_previous.SetActive (counter > 0);
		// Each button shows only while there is a demo in its direction.
		btn_next.SetActive (counter < helpAnimations.Length - 1);
		StartCoroutine (helpAnimations [counter]);
	}
	// the demos in file order (HelpAll.cs, HelpAll.Match4Demo.cs ... HelpAll.LightDemo.cs)
	string[] helpAnimations = {"startMatch3Animation", "startMatch4Animation", "startTAnimation", "startLAnimation", "startColorAnimation", "startAnimation", "startJellyAnimation", "startWireAnimation", "startStickAnimation", "startLightAnimation"};
	/// <summary>
	/// temp marks whether the demo area's opening animation has played, and counter indexes
	/// helpAnimations.
	/// </summary>
	int temp=0, counter= 0;
	IEnumerator startMatch3Animation()
	{
		// FrontBox is faded out for the demo and faded back in near its end.
		GameObject selector = circle1.transform.FindChild ("FrontBox").gameObject;
		iTween.FadeTo (selector, iTween.Hash ("alpha", 0f, "time", 1.0f));
		// Only the first run toggles circle1 and fires its Animator trigger. Later loops skip that
		// step and its 0.4-second wait.
		if (temp == 0) {
			temp = 1;
			circle1.SetActive (false);
			circle1.SetActive (true);
			circle1.transform.GetComponent<Animator> ().SetTrigger ("StartAnimation");
			yield return new WaitForSeconds(0.4f);
		}
		Transform txtObj = helpDialog.transform.FindChild ("HelpText");
		TextMesh helpText = txtObj.gameObject.GetComponent<TextMesh> ();
		helpText.gameObject.GetComponent <LocaleText> ().SetLocaleTextID ("txt_videoHelp1", 4.1f);
		// Three Candy_5 pieces form a V at (-0.8,-0.8), (0,0) and (0.8,-0.8), with a Candy_2 at
		// (0,-0.8) filling the gap below the middle one.
		GameObject Candy1 = GetCandy (circle1.transform,"Prefabs/GamePlay/Candy_5");
		Candy1.transform.parent = circle1.transform;
		Candy1.transform.localPosition = new Vector3 (-0.8f, -0.8f, -0.02f);
		SetLayerRecursively(Candy1,9);
		GameObject Candy2 = GetCandy (circle1.transform,"Prefabs/GamePlay/Candy_5");
		Candy2.transform.parent = circle1.transform;
		Candy2.transform.localPosition = new Vector3 (-0.01f, -0, -0.02f);
		SetLayerRecursively(Candy2,9);
		GameObject Candy3 = GetCandy (circle1.transform,"Prefabs/GamePlay/Candy_5");
		Candy3.transform.parent = circle1.transform;
		Candy3.transform.localPosition = new Vector3 (0.8f, -0.8f, -0.02f);
		SetLayerRecursively(Candy3,9);
		GameObject Candy4 = GetCandy (circle1.transform,"Prefabs/GamePlay/Candy_2");
		Candy4.transform.parent = circle1.transform;
		Candy4.transform.localPosition = new Vector3 (0, -0.8f, -0.02f);
		SetLayerRecursively(Candy4,9);
		yield return new WaitForSeconds(1.0f);

		GameObject hand = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/Hand"));
		hand.transform.parent = helpRoot.transform;
		// The hand sits 0.25 right of the middle candy at z -8.1, in front of the dialog, tilted
		// 45 degrees.
		hand.transform.position = new Vector3 (Candy2.transform.position.x + 0.25f, Candy2.transform.position.y, -8.1f);
		hand.transform.eulerAngles = new Vector3 (0f, 0f, 45);

		SetLayerRecursively(hand,9);
		iTween.MoveTo (hand, iTween.Hash ("y", Candy4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		// Swapping Candy2 and Candy4 vertically puts all three Candy_5 pieces on row -0.8,
		// completing the line of three.
		iTween.MoveTo (Candy2, iTween.Hash ("y", Candy4.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		iTween.MoveTo (Candy4, iTween.Hash ("y", Candy2.transform.position.y, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
		yield return new WaitForSeconds(0.5f);
		// A particle effect is spawned 0.1 in front of each of the three matched candies before
		// they are removed.
		Transform wallnutDestroy = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		wallnutDestroy.position = new Vector3(Candy1.transform.position.x,Candy1.transform.position.y,Candy1.transform.position.z -0.1f);
		SetLayerRecursively(wallnutDestroy.gameObject,9); 
		Transform wallnutDestroy1 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		wallnutDestroy1.position = new Vector3(Candy2.transform.position.x,Candy2.transform.position.y,Candy2.transform.position.z -0.1f);
		SetLayerRecursively(wallnutDestroy1.gameObject,9);
		Transform wallnutDestroy2 = ParticleSpawner.ParticlePool.Spawn("morph-final-Candy_5");
		wallnutDestroy2.position = new Vector3(Candy3.transform.position.x,Candy3.transform.position.y,Candy3.transform.position.z -0.1f);
		SetLayerRecursively(wallnutDestroy2.gameObject,9);
		Destroy (Candy1);
		Destroy (Candy2);
		// Candy4 survives the match and is removed by the cleanup loop below.
		Destroy (Candy3);
		yield return new WaitForSeconds(1.5f);
		iTween.FadeTo (selector, iTween.Hash ("alpha", 1f, "time", 1.0f));

		yield return new WaitForSeconds(1.0f);
		Destroy (hand);
		// Clears any remaining candy before the loop restarts, so pieces don't pile up across
		// runs.
		foreach (Transform child in circle1.transform) {
			if (child.name.Contains ("Candy_")) {
				Destroy (child.gameObject);
			}
		}
		// Restarts itself by name, so the demo loops until OnTouchUpEvent stops it.
		StartCoroutine ("startMatch3Animation");
	}
}
