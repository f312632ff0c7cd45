/*
 * Awake stores the authored local position and applies the aspect-based placement from it.
 * OnEnable subscribes to the orientation event and runs the handler at once. Each handler call
 * reapplies that placement, then overrides it with landscapePosition for landscape when
 * UpdatePosition is set.
 */
using UnityEngine;
public class EpisodeUiOrientationChange : MonoBehaviour {
	[HideInInspector]
	Vector3 OrigionalPosition = new Vector3(-1.0f, -1.0f, -1.0f);
	public bool UpdatePosition = true;
	public bool createAnchorBasedOnSize;
	Transform thisTransfrom;
	Vector3 basePosition;
	[Header("Position Change Values")]
	public Vector3 landscapePosition;
	public float startupDelay;
	// Use this for initialization
	public void Awake() {
		// Captured before SetAspectPosition moves the transform, so every reapply starts from the
		// authored position.
		basePosition = transform.localPosition;
		thisTransfrom = transform;
		if(UIAspectManager.instance == null) {
			UIAspectManager.CreateInstance();
		}
		transform.SetAspectPosition(createAnchorBasedOnSize, basePosition);
	}

	void OnEnable() {
		if (OrigionalPosition == new Vector3(-1.0f, -1.0f, -1.0f)) {
			OrigionalPosition = transform.localPosition;
		}
		OrientationDetector.OnOrientationChanged += OnOrientationChanged;
		callorientaionChange();
	}
	void callorientaionChange() {
		// A square screen counts as portrait.
		if(Screen.width > Screen.height)
		{
			OnOrientationChanged(ScreenOrientation.LandscapeLeft);
		}
		else
		{
			OnOrientationChanged(ScreenOrientation.Portrait);
		}
	}

	void OnDisable() {
		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
	}

	void OnOrientationChanged(ScreenOrientation currentOrientation) {
		if(UIAspectManager.instance == null) {
			UIAspectManager.CreateInstance();
		}
		// Reapplying first lets a portrait turn undo an earlier landscape override.
		transform.SetAspectPosition(createAnchorBasedOnSize, basePosition);
		if (currentOrientation == ScreenOrientation.LandscapeLeft) {
			if (this.UpdatePosition) {
				this.transform.localPosition = landscapePosition;
			}
		}
	}


}
