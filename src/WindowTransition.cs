/*
 * The popup window transition, carried by the root of each popup prefab. When the popup opens,
 * its "PopupBox" grows to its size, the transition sound plays, GameController's window backlay
 * fades in, and the Buttons then pulse to draw the eye. RemoveThisWindow (called once the window
 * has been popped off GameController's window stack, or while it is still on top) shrinks the
 * box away and destroys the popup; with doRemoveBackLayOnDestroy the backlay fades out with it
 * when no other window stays open (a popup that opens another one at once clears the flag so the
 * backlay stays).
 * The transitions run on real time, as popups open and close while the game is paused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowTransition : MonoBehaviour
{
	public bool doAddInitTransition = true;
	public bool doAddRemoveTransition = true;
	public bool doRemoveBackLayOnDestroy = true;
	public List<Transform> Buttons = new List<Transform>();
	public float transitionTime = 0.3f;

	Transform popupBox;
	Vector3 boxScale = Vector3.one;
	Dictionary<Transform, Vector3> buttonScales = new Dictionary<Transform, Vector3>();
	bool isRemoving;

	void Awake()
	{
		popupBox = transform.FindChild("PopupBox");
		if (popupBox == null)
			popupBox = transform;
		if (popupBox.localScale != Vector3.zero)
			boxScale = popupBox.localScale;
	}

	void OnEnable()
	{
		isRemoving = false;
		StartCoroutine("OpenWindow");
	}

	IEnumerator OpenWindow()
	{
		// let the opener finish setting the popup up first
		yield return null;

		if (GameController.instance != null)
		{
			if (GameController.instance.isSoundEnabled && GameController.instance.a_popupTransition != null && GameController.instance.GetComponent<AudioSource>())
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(GameController.instance.a_popupTransition);

			if (GameController.instance.WindowBackLay != null && !GameController.instance.WindowBackLay.gameObject.activeSelf)
				GameController.instance.SendMessage("ActivateWindowBackLay", SendMessageOptions.DontRequireReceiver);
		}

		// an opener that turned the box's own animator off runs its own transition
		Animator boxAnimator = popupBox.GetComponent<Animator>();
		if (doAddInitTransition && (boxAnimator == null || boxAnimator.enabled))
			yield return StartCoroutine(ScaleBox(Vector3.zero, boxScale));

		HighlightButtons();
	}

	IEnumerator ScaleBox(Vector3 from, Vector3 to)
	{
		float startTime = Time.realtimeSinceStartup;
		float t = 0f;
		while (t < 1f)
		{
			t = transitionTime > 0f ? Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / transitionTime) : 1f;
			float eased = 1f - (1f - t) * (1f - t);
			popupBox.localScale = from + (to - from) * eased;
			yield return null;
		}
	}

	void HighlightButtons()
	{
		foreach (Transform button in Buttons)
		{
			if (button == null || !button.gameObject.activeInHierarchy)
				continue;

			if (button.GetComponent<Animator>())
				button.GetComponent<Animator>().enabled = false;

			if (!buttonScales.ContainsKey(button))
				buttonScales[button] = button.localScale;
			Vector3 scale = buttonScales[button];

			button.localScale = new Vector3(scale.x * 1.1f, scale.y * 1.1f, scale.z);
			iTween.ScaleTo(button.gameObject, iTween.Hash("x", scale.x, "y", scale.y, "time", 0.6f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong, "ignoretimescale", true));
		}
	}

	void StopHighlight(Transform button)
	{
		if (button == null)
			return;

		iTween.Stop(button.gameObject);
		if (buttonScales.ContainsKey(button))
		{
			button.localScale = buttonScales[button];
			buttonScales.Remove(button);
		}
	}

	public void RemoveBtnFromHighlightbuttons(GameObject button)
	{
		if (button == null)
			return;

		Buttons.Remove(button.transform);
		StopHighlight(button.transform);
	}

	public void RemoveThisWindow()
	{
		if (isRemoving)
			return;
		isRemoving = true;

		if (GameController.instance != null && GameController.instance.PeekWindow() == gameObject)
			GameController.instance.PopWindow();

		StopAllCoroutines();
		foreach (Transform button in Buttons)
			StopHighlight(button);

		if (doAddRemoveTransition && gameObject.activeInHierarchy)
			StartCoroutine(CloseWindow());
		else
			Destroy(gameObject);
	}

	IEnumerator CloseWindow()
	{
		yield return StartCoroutine(ScaleBox(popupBox.localScale, Vector3.zero));
		Destroy(gameObject);
	}

	// a destroyed (or pooled and despawned) window takes the backlay with it, unless windows stay open below it
	void OnDisable()
	{
		if (doRemoveBackLayOnDestroy && GameController.instance != null && GameController.instance.WindowBackLay != null && GameController.instance.WindowBackLay.gameObject.activeSelf
			&& GameController.instance.PeekWindow() == null)
			GameController.instance.SendMessage("DeactivateWindowBackLay", SendMessageOptions.DontRequireReceiver);
	}
}
