/*
 * Switches one UI object between a portrait and a landscape scale and position on each orientation
 * event. Awake records the object's own transform as the portrait values, the inspector supplies
 * the landscape ones, and the two flags choose whether scale, position or both follow. A popup
 * animation can run the coroutine afterwards to reapply the layout once the Animator is off.
 */
using UnityEngine;
using System.Collections;

public class OrientaionScaleChanges : MonoBehaviour
{
    public bool UpdatePosition = false;

	[HideInInspector]
	public Vector3 OrigionalScale = Vector3.one;
	private Vector3 OrigionalPosition = Vector3.zero;
	public Vector3 LandscapeScale = Vector3.one;
	public bool UpdateScale = true;
    public Vector3 PositionToUpdate = Vector3.zero;
	void Awake()
	{
		OrigionalScale = transform.localScale;
		OrigionalPosition = transform.localPosition;
	}

	void OnEnable()
	{
		OrientationDetector.OnOrientationChanged += OnOrientationChanged;
		// Applies the current layout at once, so an object enabled in landscape need not wait for
		// a change; the detector instance must already exist.
		OnOrientationChanged(OrientationDetector.instance.currentOrientation);
	}

	void OnDisable()
	{
		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
	}
	

    public void OnOrientationChanged(ScreenOrientation currentOrientation) {
        if (currentOrientation == ScreenOrientation.Portrait) {
            if (UpdateScale) {
                transform.localScale = OrigionalScale;
			}
            if (UpdatePosition) {
                transform.localPosition = OrigionalPosition;
                
            }
        } else if (currentOrientation == ScreenOrientation.LandscapeLeft) {
            if (UpdateScale) {
                transform.localScale = LandscapeScale;
            }
            if (UpdatePosition) {
                transform.localPosition = PositionToUpdate;
                
            }
        }
    }
	
	public IEnumerator OnHelpAnimationCompletes()
	{

		// The Animator is disabled first so it stops writing the transform over the values set
		// below.
		if(GetComponent<Animator>())
			GetComponent<Animator>().enabled = false;
		yield return new WaitForSeconds(0.1f);

		ScreenOrientation currentorientation = OrientationDetector.instance.currentOrientation;
		if (currentorientation == ScreenOrientation.Portrait) {
			if (UpdateScale) {
				transform.localScale = OrigionalScale;
			}
			if (UpdatePosition) {
				transform.localPosition = OrigionalPosition;
			}
		} else if (currentorientation == ScreenOrientation.LandscapeLeft) {
			if (UpdateScale) {
				// Only x and y are tweened, over 0.2 s; z keeps its value.
				iTween.ScaleTo(gameObject, iTween.Hash("x", LandscapeScale.x, "y", LandscapeScale.y, "time", 0.2f));
			}
			if (UpdatePosition) {
				transform.localPosition = PositionToUpdate;
			}
		}
	}
}
