/*
 * Scales a renderer-backed background so it reaches at least a target pixel size derived from
 * BaseWidth, BaseHeight and UIAspectManager's multipliers. It runs 0.2 s after Awake and on each
 * orientation change. Bounds convert to pixels at 96 per unit in portrait and 64 per unit in
 * landscape, where BaseWidth and BaseHeight swap axes. Scales are relative to baseScale, captured
 * in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class UIBackgroundUpdator : MonoBehaviour
{

	public bool FitToScreen;
	// 1 : 1.5 ratio
	public int BaseHeight = 960;
	public int BaseWidth = 640;


	public Vector3 baseScale = Vector3.one;

	void Awake()
	{
		if (UIAspectManager.instance == null) {
			UIAspectManager.CreateInstance();
		}
		baseScale = transform.localScale;
		Invoke("SetBackgroundScale", 0.2f);
	}

	void OnEnable()
	{
		OrientationDetector.OnOrientationChanged += OnOrientationChanged;
	}

	void OnDisable()
	{
		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
	}

	void OnOrientationChanged(ScreenOrientation currentOrientation)
	{	
		SetBackgroundScale();
	}

	void SetBackgroundScale()
	{
		// The scale is reset to baseScale first so the bounds are measured at the base size, not
		// at a previous result. Example: bounds 7x10 units give 672x960 px; with multipliers X 1
		// and Y 1.444 the target is 640x1386, so X stays 1 (672 ≥ 640) and Y becomes 1.444. A
		// square screen changes nothing.
		if (Screen.width < Screen.height) {//portrait all size this works only 
			transform.localScale = 	baseScale;
			float ImageHeight = GetComponent<Renderer>().bounds.size.y * 96;
			float ImageWidth = GetComponent<Renderer>().bounds.size.x * 96;

			// 1:1.5 aspect ratio , 960, 640
			float backGroundWidth = UIAspectManager.instance.AspectMultiplier_X * BaseWidth; 
			float backGroundHeight = UIAspectManager.instance.AspectMultiplier_Y * BaseHeight; 

			float scaleXnew = 1;
			float scaleYnew = 1;

			// Without FitToScreen an axis only grows when the image is smaller than the target;
			// with it, each axis matches the target exactly and may shrink.
			if (!FitToScreen) {
				scaleXnew = ImageWidth < backGroundWidth ? backGroundWidth / ImageWidth : 1;
				scaleYnew = ImageHeight < backGroundHeight ? backGroundHeight / ImageHeight : 1;
			} else {
				scaleXnew = backGroundWidth / ImageWidth;
				scaleYnew = backGroundHeight / ImageHeight;
			}

			Vector3 scaleXYnew = 	baseScale;
			Vector3 scaleVnew = new Vector3(scaleXYnew.x * scaleXnew, scaleXYnew.y * scaleYnew,1);
			transform.localScale = 	scaleVnew;
		}
		else if (Screen.width > Screen.height){
			transform.localScale = 	baseScale;
			float ImageHeight = GetComponent<Renderer>().bounds.size.y * 64;
			float ImageWidth = GetComponent<Renderer>().bounds.size.x * 64;

			// 1: 1.5 aspect ratio , 960, 640
			float backGroundHeight = UIAspectManager.instance.AspectMultiplier_Y * BaseWidth; 
			float backGroundWidth = UIAspectManager.instance.AspectMultiplier_X * BaseHeight; 

			float scaleXnew = 1;
			float scaleYnew = 1;

			scaleXnew = ImageWidth < backGroundWidth ? backGroundWidth / ImageWidth : 1;
			scaleYnew = ImageHeight < backGroundHeight ? backGroundHeight / ImageHeight : 1;

			Vector3 scaleXY = 	baseScale;
			Vector3 scaleV = new Vector3(scaleXY.x * scaleXnew, scaleXY.y * scaleYnew,1);
			transform.localScale = 	scaleV;

		}		

	}
}
