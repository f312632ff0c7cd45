/*
 * Pins a transform to one of nine screen anchors, with one anchor and offset set for LandscapeLeft
 * and another set for every other orientation. Screen extents come from
 * UIAnchorManager.instance.screenWidth and screenHeight, treated as centered on the origin, so
 * half of each is an edge. The position is applied when the component is enabled and again
 * whenever OrientationDetector raises OnOrientationChanged; OnDisable removes the subscription.
 * Only X and Y are written, and Z keeps its current value.
 */
using UnityEngine;

public class UIAnchorSetter_new : MonoBehaviour
{

	public enum UIAnchor
	{
		TOP_LEFT,
		TOP_CENTER,
		TOP_RIGHT,
		MIDDLE_LEFT,
		MIDDLE_RIGHT,
		MIDDLE_CENTER,
		BOTTOM_LEFT,
		BOTTOM_CENTER,
		BOTTOM_RIGHT
	}

	/// <summary>
	/// Portrait settings; offsets are in the same units as the anchor manager's screen sizes.
	/// </summary>
	public UIAnchor uiAnchor_P;
	public float heightOffset_P;
	public float widthOffset_P;

	/// <summary>
	/// Landscape settings, used only while the orientation is LandscapeLeft.
	/// </summary>
	public UIAnchor uiAnchor_L;
	public float heightOffset_L;
	public float widthOffset_L;

	private float positionX;
	private float positionY;

	private Transform  thisTransform;
	public bool doUseWorldPosition;

	// Use this for initialization
	void Awake()
	{
		// Creates the anchor manager if there is none, because UpdateUIAnchor reads its screen
		// sizes; the cached transform is ready before OnEnable runs.
		if (UIAnchorManager.instance == null) {
			UIAnchorManager.CreateInstance();
		}
		thisTransform = transform;
	}

	void OnEnable()
	{
		OrientationDetector.OnOrientationChanged += OnOrientationChanged;

		// Any orientation other than LandscapeLeft, including LandscapeRight, falls back to the
		// portrait settings.
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			UpdateUIAnchor (uiAnchor_L, heightOffset_L, widthOffset_L);
		} else {
			UpdateUIAnchor(uiAnchor_P, heightOffset_P, widthOffset_P);
		}
	}

	private void CallUpdateUI()
	{
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			UpdateUIAnchor (uiAnchor_L, heightOffset_L, widthOffset_L);
		} else {
			UpdateUIAnchor(uiAnchor_P, heightOffset_P, widthOffset_P);
		}
	}

	void  OnDisable()
	{
		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
	}

	void OnOrientationChanged(ScreenOrientation currentOrientation)
	{
		if (currentOrientation == ScreenOrientation.LandscapeLeft) {
			UpdateUIAnchor (uiAnchor_L, heightOffset_L, widthOffset_L);
		} else {
			UpdateUIAnchor (uiAnchor_P, heightOffset_P, widthOffset_P);
		}
	}

	/// <summary>
	/// Offsets push the point inward from the chosen edge. On the left X adds widthOffset, on the
	/// right it subtracts it; at the top Y subtracts heightOffset, at the bottom it adds it. The
	/// middle row uses Y = -heightOffset and the center column uses X = widthOffset. Example:
	/// screenWidth 10, screenHeight 6, TOP_RIGHT with widthOffset 1 and heightOffset 0.5 gives X =
	/// 5 - 1 = 4 and Y = 3 - 0.5 = 2.5.
	/// </summary>
	void  UpdateUIAnchor( UIAnchor uiAnchor, float heightOffset, float widthOffset)
	{
		switch (uiAnchor) {
		case UIAnchor.TOP_LEFT:
			positionX = -(UIAnchorManager.instance.screenWidth / 2) + widthOffset;
			positionY = UIAnchorManager.instance.screenHeight / 2 - heightOffset;
			break;
		case UIAnchor.TOP_CENTER:
			positionX = 0 + widthOffset;
			positionY = UIAnchorManager.instance.screenHeight / 2 - heightOffset;
			break;
		case UIAnchor.TOP_RIGHT:
			positionX = UIAnchorManager.instance.screenWidth / 2 - widthOffset;
			positionY = UIAnchorManager.instance.screenHeight / 2 - heightOffset;
			break;


		case UIAnchor.MIDDLE_LEFT:
			positionX = -( UIAnchorManager.instance.screenWidth / 2) + widthOffset;
			positionY = 0 - heightOffset;
			break;
		case UIAnchor.MIDDLE_CENTER:
			positionX = 0 + widthOffset;
			positionY = 0 - heightOffset;
			break;
		case UIAnchor.MIDDLE_RIGHT:
			positionX = UIAnchorManager.instance.screenWidth / 2 - widthOffset;
			positionY = 0 - heightOffset;
			break;


		case UIAnchor.BOTTOM_LEFT:
			positionX = -(UIAnchorManager.instance.screenWidth / 2) + widthOffset;
			positionY = -(UIAnchorManager.instance.screenHeight / 2) + heightOffset;
			break;
		case UIAnchor.BOTTOM_CENTER:
			positionX = 0 + widthOffset;
			positionY = -(UIAnchorManager.instance.screenHeight / 2) + heightOffset;
			break;
		case UIAnchor.BOTTOM_RIGHT:
			positionX = UIAnchorManager.instance.screenWidth / 2 - widthOffset;
			positionY = -(UIAnchorManager.instance.screenHeight / 2) + heightOffset;
			break;

		}

		// When doUseWorldPosition is set, the values are world coordinates; otherwise they are
		// relative to the parent.
		if (doUseWorldPosition) {
			thisTransform.position =  new Vector3 (positionX, positionY, thisTransform.position.z);
		} else {
			thisTransform.localPosition =  new Vector3 (positionX, positionY, thisTransform.localPosition.z);
		}
	}
}
