/*
 * Places this object at one of nine points measured from the centre of a screen-sized area, taking
 * the width and height from UIAnchorManager.instance. Enabling the object, or an orientation
 * change reported by OrientationDetector, schedules CallUpdateUI after delay seconds. CallUpdateUI
 * picks the landscape or portrait settings and passes them to UpdateUIAnchor.
 */
using UnityEngine;

public class UIAnchorSetter_Episode : MonoBehaviour
{
	/// <summary>
	/// Unity stores enum fields by index, so reordering these members changes the anchor chosen in
	/// existing scenes.
	/// </summary>
	public enum UIAnchor {
		TOP_LEFT,
		TOP_CENTER,
		TOP_RIGHT,
		MIDDLE_LEFT,
		MIDDLE_RIGHT,
		MIDDLE_CENTER,
		BOTTOM_LEFT,
		BOTTOM_CENTER,
		BOTTOM_RIGHT,
	}

	public UIAnchor uiAnchor_P;
	public float heightOffset_P;
	public float widthOffset_P; 

	public UIAnchor uiAnchor_L;
	public float heightOffset_L;
	public float widthOffset_L; 
	private float positionX;
	private float positionY;

	private Transform thisTransform;

	[Space]
	public float delay = 0.3f;

	public bool  doUseWorldPosition;

	void Awake ()
	{
		// The instance is created here so UpdateUIAnchor, which reads screenWidth and screenHeight
		// from it, always has one to read.
		if (UIAnchorManager.instance == null) {
			UIAnchorManager.CreateInstance ();
		}

		thisTransform = transform;
	}

	void OnEnable ()
	{
		OrientationDetector.OnOrientationChanged += OnOrientationChanged;
		Invoke ("CallUpdateUI", delay);
	}

	public void CallUpdateUI ()
	{
		// Only LandscapeLeft selects the landscape settings; every other orientation,
		// LandscapeRight included, uses the portrait ones.
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			UpdateUIAnchor (uiAnchor_L, heightOffset_L, widthOffset_L);
		} else {
			UpdateUIAnchor (uiAnchor_P, heightOffset_P, widthOffset_P);
		}
	}

	void OnDisable ()
	{
		// Removing the handler keeps a disabled or destroyed object off the static event's list.
		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
	}

	void OnOrientationChanged (ScreenOrientation currentOrientation)
	{		
		Invoke ("CallUpdateUI", delay);
	}

	
	public void UpdateUIAnchor (UIAnchor uiAnchor, float heightOffset, float widthOffset)
	{
		// Offsets push inward from the chosen edge. For example, screenWidth 800 with widthOffset
		// 50 gives TOP_LEFT x = -400 + 50 = -350 and TOP_RIGHT x = 400 - 50 = 350.
		switch (uiAnchor) {
		case UIAnchor.TOP_LEFT:
			positionX = -(UIAnchorManager.instance.screenWidth / 2f) + widthOffset;
			positionY = UIAnchorManager.instance.screenHeight / 2f - heightOffset;
			break;
		
		case UIAnchor.TOP_CENTER:
			positionX = (0f + widthOffset);
			positionY = UIAnchorManager.instance.screenHeight / 2f - heightOffset;
			break;
		
		case UIAnchor.TOP_RIGHT:
			
			positionX = (UIAnchorManager.instance.screenWidth / 2f - widthOffset);
			positionY = UIAnchorManager.instance.screenHeight / 2f - heightOffset;
			break;
		
		case UIAnchor.MIDDLE_LEFT:
			
			positionX = -(UIAnchorManager.instance.screenWidth / 2f) + widthOffset;
			positionY = (0f - heightOffset);
			break;

		case UIAnchor.MIDDLE_CENTER:
			
			positionX = (0f + widthOffset);
			positionY = (0f - heightOffset);
			break;

		case UIAnchor.MIDDLE_RIGHT:
			
			positionX = (UIAnchorManager.instance.screenWidth / 2f - widthOffset);
			positionY = (0f - heightOffset);
			break;

		case UIAnchor.BOTTOM_LEFT:
			
			positionX = -(UIAnchorManager.instance.screenWidth / 2f) + widthOffset;
			positionY = -(UIAnchorManager.instance.screenHeight / 2f - heightOffset);
			break;
		
		case UIAnchor.BOTTOM_CENTER:
			
			positionX = (0f + widthOffset);
			positionY = -(UIAnchorManager.instance.screenHeight / 2f - heightOffset);
			break;
		
		case UIAnchor.BOTTOM_RIGHT:
			
			positionX = (UIAnchorManager.instance.screenWidth / 2f - widthOffset);
			positionY = -(UIAnchorManager.instance.screenHeight / 2f - heightOffset);
			break;
		}
		// The current z is kept, so only x and y move.
		if (doUseWorldPosition) {
			thisTransform.position = new Vector3 (positionX, positionY, thisTransform.position.z);
		} else {
			thisTransform.localPosition = new Vector3 (positionX, positionY, thisTransform.localPosition.z);
		}
				
	}
}
