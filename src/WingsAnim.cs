/*
 * Sways four wing children back and forth forever: Start looks them up by name and starts a
 * linear, ping-pong iTween RotateBy on each over 2 seconds.
 */
using UnityEngine;

public class WingsAnim : MonoBehaviour {
	GameObject l1,l2,r1,r2;
	// Use this for initialization
	void Start () {
		l1 = (transform.FindChild("wing1l")).gameObject;
		l2 = (transform.FindChild("wing2l")).gameObject;
		r1 = (transform.FindChild("wing1r")).gameObject;
		r2 = (transform.FindChild("wing2r")).gameObject;
		
		// RotateBy amounts are in full turns, so 0.06 is about 21.6 degrees and 0.04 about 14.4.
		// Left wings get negative values and right wings positive, mirroring the motion, and the
		// wing1 pair swings further than wing2.
		iTween.RotateBy(l1, iTween.Hash("z",-0.06f, "time", 2f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));	
		iTween.RotateBy(r1, iTween.Hash("z",0.06f, "time", 2f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));	
		iTween.RotateBy(l2, iTween.Hash("z",-0.04f, "time", 2f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));	
		iTween.RotateBy(r2, iTween.Hash("z",0.04f, "time", 2f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));	
	}
	
	
}
