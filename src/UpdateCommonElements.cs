/*
 * Picks one of two uniform scales for this object each time it is enabled, by comparing the
 * screen's long side to its short side.
 */
using UnityEngine;

public class UpdateCommonElements : MonoBehaviour {

	public Vector3 baseScale =Vector3.one;
	public Vector3 lowScale = Vector3.one;

	// Use this for initialization
	void Awake () {
		// Runs before OnEnable and overwrites any Inspector values for both scales.
		baseScale = Vector3.one * 113.6f;
		lowScale = Vector3.one * 96f;
	}

	void OnEnable()
	{
		if (Screen.width > Screen.height) {
			// For example, 1920x1080 gives 1.78, so baseScale; 1024x768 gives 1.33, so lowScale.
			if ((float)Screen.width / Screen.height < 1.5f) {
				transform.localScale = lowScale;
			} else {
				transform.localScale = baseScale;
			}
		} else {
			if ((float)Screen.height / (float)Screen.width < 1.5f) {
				transform.localScale = lowScale;
			} else {
				transform.localScale = baseScale;
			}
		}
	}

	void OnOrientationChanged(ScreenOrientation obj)
	{
	}

	void OnDisable()
	{
	}
}
