/*
 * Scales an orthographic camera's size by UIAspectManager's AspectMultiplier_Y, starting from the
 * size it had in Awake. It applies this at startup and again on each OnResolutionChange. When a
 * lower aspect was detected in portrait, the size stays at the base value. Resolution updates are
 * skipped while Constants.hasSetOrthosizeFor9x9 is true.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UIGameCamera : MonoBehaviour {

	private float baseOrthosize;
	public float landScapeOrthoSize = 4f;
	// Use this for initialization
	void Awake() {
		if(UIAspectManager.instance == null) {
			UIAspectManager.CreateInstance();
		}
		if(this.GetComponent<Camera>().name.Equals("Camera-Gameplay")){
			Constants.hasSetOrthosizeFor9x9 = false;
		}

		baseOrthosize = GetComponent<Camera>().orthographicSize;
		if (GetComponent<Camera>().orthographic) {
			if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait) {
				if (!UIAspectManager.instance.isLowerAspectDetected) {
					GetComponent<Camera>().orthographicSize = baseOrthosize * UIAspectManager.instance.AspectMultiplier_Y;
				}
			}else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
				// A landscape calculation sets AspectMultiplier_Y to 1, so here the size normally
				// stays at its base.
				GetComponent<Camera>().orthographicSize = baseOrthosize * UIAspectManager.instance.AspectMultiplier_Y;

			}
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

	
	void OnResolutionChange()
	{

		// Updates skip the orientation check, so they apply the Y multiplier in any orientation.
		if (GetComponent<Camera>().orthographic && !Constants.hasSetOrthosizeFor9x9) {
			if (!UIAspectManager.instance.isLowerAspectDetected) {
				GetComponent<Camera>().orthographicSize = baseOrthosize * UIAspectManager.instance.AspectMultiplier_Y;
			}
		}
	}
}
