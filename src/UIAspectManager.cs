/*
 * Keeps one persistent manager that measures the screen aspect against BaseAspectRatio and exposes
 * per-axis multipliers for other UI components. Awake computes the values immediately. On Start,
 * on regaining focus and on resume, a coroutine waits 0.1 s, then recalculates and raises
 * OnResolutionChange; RecalculateResolution does the same without the delay. Both skip the
 * recalculation entirely when nothing is subscribed.
 */
using UnityEngine;
using System.Collections;

public class UIAspectManager : MonoBehaviour
{

	public bool isLowerAspectDetected;
	public static float CurrentAspectRatio = 1.5f;
	public static event System.Action OnResolutionChange;

	public float AspectMultiplier_X = 1.0f;
	public float AspectMultiplier_Y = 1.0f;
	public static UIAspectManager instance;
	public float BaseAspectRatio = 1.5f;
	bool isOrientationChanged = false;

	public static void CreateInstance()
	{
		GameObject manager = new GameObject("_AspectManager");
		manager.AddComponent<UIAspectManager>();
	}

	private void Awake()
	{

		// A second manager destroys its own GameObject and returns before calculating, so instance
		// keeps pointing at the first one.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
			return;
		}
		CalculateResolution();
	}

	/// <summary>
	/// Only the longer axis gets a multiplier: long side over short side, divided by
	/// BaseAspectRatio, clamped to at least 1, with isLowerAspectDetected set when the clamp
	/// applies. Example: 1080x2340 portrait gives a ratio of 2.167 and AspectMultiplier_Y 1.444. A
	/// square screen matches neither branch and leaves every value unchanged.
	/// </summary>
	public void  CalculateResolution()
	{
		if (Screen.width > Screen.height) {
			CurrentAspectRatio = (float)Screen.width / (float)Screen.height;
			AspectMultiplier_X = CurrentAspectRatio / BaseAspectRatio;
			AspectMultiplier_Y = 1.0f;
			if (AspectMultiplier_X < 1) {
				AspectMultiplier_X = 1;
				isLowerAspectDetected = true;
			} else {
				isLowerAspectDetected = false;
			}
		} else if (Screen.height > Screen.width) {
			CurrentAspectRatio = (float)Screen.height / (float)Screen.width;
			AspectMultiplier_Y = CurrentAspectRatio / BaseAspectRatio;
			AspectMultiplier_X = 1.0f;
			if (AspectMultiplier_Y < 1) {
				AspectMultiplier_Y = 1;
				isLowerAspectDetected = true;
			} else {
				isLowerAspectDetected = false;
			}
		}

	}

	void Start()
	{
		// The string form of StartCoroutine needs the exact method name, including its spelling.
		StartCoroutine("UpdateResoltion");
	}

	public IEnumerator UpdateResoltion()
	{
		yield return new WaitForSeconds(0.1f);
		if (OnResolutionChange != null) {
			CalculateResolution();
			OnResolutionChange();
		}
	}

	public void RecalculateResolution()
	{
		if (OnResolutionChange != null) {
			CalculateResolution();
			OnResolutionChange();
		}
	}

	private void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus) {
			StartCoroutine("UpdateResoltion");
		}
	}

	private void OnApplicationPause(bool pause)
	{
		if (!pause) {
			StartCoroutine("UpdateResoltion");
		}
	}
}
