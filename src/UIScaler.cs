/*
 * Scales a renderer uniformly by one height-based factor, so its proportions are kept. It runs 0.2
 * s after Awake and on each orientation change. The target is AspectMultiplier_Y × BaseHeight in
 * portrait and AspectMultiplier_Y × BaseWidth in landscape, and FitToScreen applies only in
 * portrait. Both branches log the factor through Debug.LogError.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class UIScaler : MonoBehaviour
{

	public bool FitToScreen;
	public int BaseHeight = 960;
	public int BaseWidth = 640;
	private float currentImageHeight;
	private float currentImageHeight_64;
	private float currentImageWidth;
	private float currentImageWidth_64;


	public Vector3 baseScale = Vector3.one;

	void Awake()
	{
		if (UIAspectManager.instance == null) {
			UIAspectManager.CreateInstance();
		}
		baseScale = transform.localScale;
		Invoke("SetBackgroundScale", 0.2f);
		// Measured once, at base scale, before the delayed Invoke fires, so later renderer changes
		// are not picked up. The 96 and 64 pixels-per-unit factors serve portrait and landscape.
		currentImageHeight = GetComponent<Renderer>().bounds.size.y * 96;
		currentImageWidth = GetComponent<Renderer>().bounds.size.x * 96;
		currentImageHeight_64 = GetComponent<Renderer>().bounds.size.y * 64;
		currentImageWidth_64 = GetComponent<Renderer>().bounds.size.x * 64;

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

		if (Screen.width < Screen.height) {
			transform.localScale = 	baseScale;
			float backGroundHeight = UIAspectManager.instance.AspectMultiplier_Y * BaseHeight; 

			float scaleYnew = 1;

			if (!FitToScreen) {
				// Example: bounds 10 units tall give 960 px; with AspectMultiplier_Y 1.444 the
				// target is 1386, so the factor is 1.444.
				scaleYnew = currentImageHeight < backGroundHeight ? backGroundHeight / currentImageHeight : 1;
			} else {
				scaleYnew = backGroundHeight / currentImageHeight;
			}


			// Multiplying the whole vector scales Z as well as X and Y.
			transform.localScale = baseScale * scaleYnew;
			Debug.LogError("Screen.width < Screen.height "+ scaleYnew);
		} else if (Screen.width > Screen.height) {
			transform.localScale = 	baseScale;
			float backGroundHeight = UIAspectManager.instance.AspectMultiplier_Y * BaseWidth; 

			float scaleYnew = 1;

			scaleYnew = currentImageHeight_64 < backGroundHeight ? backGroundHeight / currentImageHeight_64 : 1;

			Vector3 scaleXYnew = 	baseScale;
			Debug.LogError("Screen.width > Screen.height "+ scaleYnew+" , "+(	scaleXYnew.y * scaleYnew*0.75f));
			transform.localScale = scaleXYnew * scaleYnew;
		}
	}
}
