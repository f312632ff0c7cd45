/*
 * Spins the object by RotationValue degrees every frame. When DoAnimatePosition is set, it also
 * bobs the object between its starting local y and maxUpValue with a looping linear iTween.
 */
using UnityEngine;

public class RotationSample : MonoBehaviour
{

	public Vector3 RotationValue;

	public bool DoAnimatePosition;

	public float maxUpValue;
	public float animationTime;

	private float maxDownValue;

	void Start ()
	{
		// Captures the starting height before any tween moves the object.
		maxDownValue = transform.localPosition.y;

		AnimationCompleted ();
	}

	private void AnimationCompleted ()
	{
		if (DoAnimatePosition) {
			
			iTween.MoveTo(gameObject,iTween.Hash("islocal",true,"y",maxUpValue,"time",animationTime,
			                                     "loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.linear,
			                                     "oncompletetarget",gameObject,"oncomplete","AnimationCompleted"));
			
			
		}
	}

	void Update ()
	{
		transform.Rotate (RotationValue);
	}
}
