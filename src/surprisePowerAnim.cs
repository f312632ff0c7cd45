/*
 * Makes a surprise-power gift candy pulse while it waits on the board. GamePlay adds it when the
 * gift is made and, when the gift is opened, stops the tween, removes this component and puts the
 * candy back to its normal scale.
 */
using UnityEngine;

public class surprisePowerAnim : MonoBehaviour
{
	public float PulseScale = 1.1f;
	public float PulseTime = 0.6f;

	void Start()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x", PulseScale, "y", PulseScale, "time", PulseTime, "delay", Random.Range(0f, PulseTime),
			"easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));
	}
}
