/*
 * Moves its transform to one of nine screen anchors, using the view size from UIAnchorManager,
 * which Awake creates if none exists, plus inspector offsets. The position is recomputed on enable
 * and on each orientation change that OrientationDetector reports.
 */
using UnityEngine;

public class UIAnchorSetter : MonoBehaviour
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
	
	public UIAnchor uiAnchor;
	/// <summary>
	/// heightOffset moves top anchors down and bottom anchors up, and moves the middle row down.
	/// widthOffset moves left and right anchors inward and center anchors to the right. For
	/// TOP_RIGHT with a 6.667 by 10 view and both offsets at 1, the result is about (2.33, 4).
	/// </summary>
	public float heightOffset;
	public float widthOffset;
    /// <summary>
    /// Chooses between world and local position; the existing z is kept either way.
    /// </summary>
    public bool doUseWorldPosition;

	private float positionX;
	private float positionY;
		
	private Transform thisTransform;
	
	void Awake()
	{
		if (UIAnchorManager.instance == null)
		{
			// AddComponent runs the new manager's Awake immediately, so instance is set before it
			// is used.
			UIAnchorManager.CreateInstance();
		}
		thisTransform = transform;
	}
	

	void OnEnable()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable limits orientation callbacks to
		// the time the component is enabled.
		OrientationDetector.OnOrientationChanged += OnOrientationChanged;
		UpdateUIAnchor();
	}

	void OnDisable()
	{
		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
	}

	private void OnOrientationChanged(ScreenOrientation currentOrientation)
	{
		UpdateUIAnchor();
	}
	
	public void UpdateUIAnchor()
	{
		// Any anchor not matched keeps the position values from the previous call.
		switch (uiAnchor)
		{

		case UIAnchor.TOP_LEFT:
			positionX = -(UIAnchorManager.instance.screenWidth / 2f) + widthOffset;
			positionY = (UIAnchorManager.instance.screenHeight / 2f) - heightOffset;
			break;
		case UIAnchor.TOP_CENTER:
			positionX = 0f + widthOffset;
			positionY = UIAnchorManager.instance.screenHeight / 2f - heightOffset;
			break;
		case UIAnchor.TOP_RIGHT:
			positionX = (UIAnchorManager.instance.screenWidth / 2f) - widthOffset;
			positionY = (UIAnchorManager.instance.screenHeight / 2f) - heightOffset;
			break;
		case UIAnchor.MIDDLE_LEFT:
			positionX = -(UIAnchorManager.instance.screenWidth / 2f) + widthOffset;
			positionY = 0f - heightOffset;
			break;
		case UIAnchor.MIDDLE_CENTER:
			positionX = 0f + widthOffset;
			positionY = 0f - heightOffset;
			break;
		case UIAnchor.MIDDLE_RIGHT:
			positionX = (UIAnchorManager.instance.screenWidth / 2f) - widthOffset;
			positionY = 0f - heightOffset;
			break;
		case UIAnchor.BOTTOM_LEFT:
			positionX = -(UIAnchorManager.instance.screenWidth / 2f) + widthOffset;
			positionY = -(UIAnchorManager.instance.screenHeight / 2f) + heightOffset;
			break;
		case UIAnchor.BOTTOM_CENTER:
			positionX = 0f + widthOffset;
			positionY = -(UIAnchorManager.instance.screenHeight / 2f) + heightOffset;
			break;
		case UIAnchor.BOTTOM_RIGHT:
			positionX = (UIAnchorManager.instance.screenWidth / 2f) - widthOffset;
			positionY = -(UIAnchorManager.instance.screenHeight / 2f) + heightOffset;
			break;
		}

        if (doUseWorldPosition)
            thisTransform.position = new Vector3(positionX, positionY, thisTransform.position.z);
        else
            thisTransform.localPosition = new Vector3(positionX, positionY, thisTransform.localPosition.z);
	}
}
