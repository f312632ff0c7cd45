/*
 * Fits a sprite to the main camera's orthographic view with the same math as UIBackground, but
 * ScaleOnlyWidth and scaleOnlyHeight choose which axes get the computed fit. An unselected axis
 * keeps its current local scale. It recalculates on enable, on Start and on each orientation
 * change.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class UIBackground_hight_width : MonoBehaviour
{

	public bool ScaleOnlyWidth = false;
	public bool scaleOnlyHeight = false;
	public ImageScaling imageScaling;
	public bool UseWorldScale = false;

	// the background sprite is added on z:10
	// the background plane will determine the aspect ratio of the design

	void OnEnable()
	{
		OrientationDetector.OnOrientationChanged += OnOrientationChanged;
		SetBackgroundScale();
	}

	void OnDisable()
	{
		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
	}

	void Start()
	{	
		SetBackgroundScale();
	}

	void OnOrientationChanged(ScreenOrientation currentOrientation)
	{
		SetBackgroundScale();
	}

	void SetBackgroundScale()
	{
		if (UseWorldScale) {
			transform.localScale  = Vector3.one;
		}
		Vector3 lossyScale = transform.lossyScale;
		Vector3 scaleDivider = UseWorldScale ? new Vector3(1.0f/lossyScale.x, 1.0f/lossyScale.y, 1f) : Vector3.one;

		// NOTE: Scale wrt X is the Focus

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer> ();

		if (spriteRenderer == null) {
			return;
		} 

		// With UseWorldScale the local scale was just set to one, so this makes it 1/parent scale
		// and cancels the parent; without it, the multiply by one leaves the scale unchanged.
		transform.localScale = Vector3.Scale(transform.localScale, scaleDivider);

		float sizeX = spriteRenderer.sprite.bounds.size.x;
		float sizeY = spriteRenderer.sprite.bounds.size.y;
		float screenWidthInUnits = Camera.main.orthographicSize * 2;

		float screenHeightInUnits = screenWidthInUnits / Screen.height * Screen.width;

		float scaleX = screenHeightInUnits / sizeX;
		float scaleY = screenWidthInUnits / sizeY;

		// NOTE: Scale wrt X is the Focus
		float scale = scaleX;

		// Cropped mode picks the larger of the width and height fits for both axes, so the sprite
		// covers the view.
		if (imageScaling == ImageScaling.FIT_TO_SCREEN_CROPPED) {
			scale = scaleY < scaleX ? scaleX : scaleY;
			scaleY = scale;
		}
		// With both flags off, X and Y keep the values set above and only Z is forced to 1.
		transform.localScale = new Vector3 (ScaleOnlyWidth ? scale * scaleDivider.x : transform.localScale.x, scaleOnlyHeight ? scaleY * scaleDivider.y : transform.localScale.y, 1);
	}

	public enum ImageScaling
	{
		FIT_TO_SCREEN,
		FIT_TO_SCREEN_CROPPED,
	}
}
