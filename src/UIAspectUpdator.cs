/*
 * Repositions a transform so its design-time local position stretches with the screen: X and Y are
 * multiplied by UIAspectManager's per-axis multipliers, optionally keeping an edge of the
 * renderer's bounds fixed instead of its center. UIAspectUpdator records the starting local
 * position in Awake, applies it once, and reapplies it on each OnResolutionChange while enabled.
 * Both extension overloads route to SetAspectPositionTransform, which reads
 * UIAspectManager.instance.
 */
using UnityEngine;

public static class ExtentionMethod
{
	public static void SetAspectPosition(this GameObject thisGameObject, bool createAnchorBasedOnSize, Vector3 basePosition)
	{
		SetAspectPositionTransform(thisGameObject.transform, createAnchorBasedOnSize, basePosition);
	}

	public static void SetAspectPosition(this Transform thisTransform, bool createAnchorBasedOnSize, Vector3 basePosition)
	{
		SetAspectPositionTransform(thisTransform, createAnchorBasedOnSize, basePosition);
	}

	/// <summary>
	/// In anchor mode only the axis along the longer screen side shifts by half the bounds.
	/// Example: landscape, bounds width 2, basePosition.x 4, multiplier 1.2 gives an ancharEffect
	/// of 1 and X = (4 + 1) * 1.2 - 1 = 5, so the outer edge moves from 5 to 6 (5 * 1.2). On a
	/// square screen neither branch runs and the position is left as it was.
	/// </summary>
	public static void SetAspectPositionTransform(Transform thisTransfrom, bool createAnchorBasedOnSize, Vector3 basePosition)
	{
		if (createAnchorBasedOnSize) {
			if (thisTransfrom.GetComponent<Renderer>() != null) {
				if (Screen.width > Screen.height) {
					// Mathf.Sign returns 1 for zero, so an object at X 0 is treated as lying on
					// the right.
					float ancharEffect = thisTransfrom.GetComponent<Renderer>().bounds.size.x / 2 * Mathf.Sign(basePosition.x);
					thisTransfrom.localPosition = new Vector3((basePosition.x + ancharEffect) * UIAspectManager.instance.AspectMultiplier_X - ancharEffect,
					basePosition.y * UIAspectManager.instance.AspectMultiplier_Y, basePosition.z);
				} else if (Screen.height > Screen.width) {
					float ancharEffect = thisTransfrom.GetComponent<Renderer>().bounds.size.y / 2 * Mathf.Sign(basePosition.y);
					thisTransfrom.localPosition = new Vector3(basePosition.x * UIAspectManager.instance.AspectMultiplier_X,
					(basePosition.y + ancharEffect) * UIAspectManager.instance.AspectMultiplier_Y - ancharEffect, basePosition.z);
				}
			} else {
				// Without a Renderer there are no bounds to anchor to, so plain scaling below is
				// used instead.
				createAnchorBasedOnSize = false;
			}
		}
		if (!createAnchorBasedOnSize) {
			thisTransfrom.localPosition = new Vector3(basePosition.x * UIAspectManager.instance.AspectMultiplier_X,
			basePosition.y * UIAspectManager.instance.AspectMultiplier_Y, basePosition.z);
		}
	}
}

public class UIAspectUpdator : MonoBehaviour
{

	public bool createAnchorBasedOnSize = false;
	private Transform thisTransfrom;
	/// <summary>
	/// Captured once in Awake; every update scales from this value, so repeated events do not
	/// compound.
	/// </summary>
	private Vector3 basePosition;

	void OnEnable()
	{
		UIAspectManager.OnResolutionChange += OnResolutionChange;	
	}

	void OnDisable()
	{
		UIAspectManager.OnResolutionChange -= OnResolutionChange;
	}
	
	public void Awake()
	{
		// The base position must be read before the first SetAspectPosition call moves the
		// transform.
		basePosition = transform.localPosition;
		thisTransfrom = transform;

		if (UIAspectManager.instance == null) {
			UIAspectManager.CreateInstance();
		}

		transform.SetAspectPosition(createAnchorBasedOnSize, basePosition);
	}
	
	void OnResolutionChange()
	{
		if (UIAspectManager.instance == null) {
			UIAspectManager.CreateInstance();
		}

		transform.SetAspectPosition(createAnchorBasedOnSize, basePosition);
	}
}
