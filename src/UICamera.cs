/*
 * Sets an orthographic camera's size from the current orientation and UIAspectManager's values,
 * once in Awake and again on each OnResolutionChange while enabled. Afterwards it asks
 * UIAnchorManager, if one exists, to refresh its screen size. In portrait the base size grows by
 * AspectMultiplier_Y, or becomes 5 when a lower aspect was detected. In LandscapeLeft a fixed size
 * is picked from three aspect bands, and other orientations leave the size unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{

	private float baseOrthosize;
	float landScapeOrthoSize = 3.5f;

	// Use this for initialization
	void Awake()
	{
		if (UIAspectManager.instance == null) {
			UIAspectManager.CreateInstance();
		}
		// A camera named Camera-Gameplay clears Constants.hasSetOrthosizeFor9x9, which
		// UIGameCamera checks before resizing.
		if (this.GetComponent<Camera>().name.Equals("Camera-Gameplay")) {
			Constants.hasSetOrthosizeFor9x9 = false;
		}

		// Taken from the inspector value before any change, so later recalculations scale from it
		// instead of compounding.
		baseOrthosize = GetComponent<Camera>().orthographicSize;
		if (GetComponent<Camera>().orthographic) {
			if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait) {
				if (!UIAspectManager.instance.isLowerAspectDetected) {
					if (UIAspectManager.instance.AspectMultiplier_Y >= 1) {
						GetComponent<Camera>().orthographicSize = baseOrthosize * UIAspectManager.instance.AspectMultiplier_Y;
					}
				} else {
					GetComponent<Camera>().orthographicSize = 5f;
				}
			} else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
				CalculateLandscapeOrthoSize();
				GetComponent<Camera>().orthographicSize = landScapeOrthoSize;
			}
		}
		// Only refreshed when an anchor manager already exists; this class never creates one.
		if (UIAnchorManager.instance!=null) {
			UIAnchorManager.instance.getscreenheightwidth();
		}

	}

	void OnEnable()
	{
		UIAspectManager.OnResolutionChange += OnResolutionChange;
	}

	void OnDisable()
	{
		UIAspectManager.OnResolutionChange -= OnResolutionChange;
	}

	/// <summary>
	/// Example: 1024x768 (1.33) gets 4.25, 960x640 (exactly 1.5) gets 4.0, and 1920x1080 (1.78)
	/// gets 3.5.
	/// </summary>
	public void CalculateLandscapeOrthoSize()
	{
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		if (aspectRatio < 1.5f) {
			landScapeOrthoSize = 4.25f;
		} else if (aspectRatio >= 1.5f && aspectRatio <= 1.6f) {
			landScapeOrthoSize = 4.0f;
		} else {
			landScapeOrthoSize = 3.5f;
		}
	}

	public void OnResolutionChange()
	{

		if (GetComponent<Camera>().orthographic) {
			if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait) {
				if (!UIAspectManager.instance.isLowerAspectDetected) {
					if (UIAspectManager.instance.AspectMultiplier_Y >= 1) {
						GetComponent<Camera>().orthographicSize = baseOrthosize * UIAspectManager.instance.AspectMultiplier_Y;
					}
				} else {
					GetComponent<Camera>().orthographicSize = 5f;
				}
			} else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
				CalculateLandscapeOrthoSize();
				GetComponent<Camera>().orthographicSize = landScapeOrthoSize;
			}
		}
		
		if (UIAnchorManager.instance != null) {
			UIAnchorManager.instance.getscreenheightwidth();
		}
	}
}
