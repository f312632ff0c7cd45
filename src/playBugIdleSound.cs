/*
 * Starts this object's AudioSource each time it is enabled, if sound is on.
 */
using UnityEngine;

public class playBugIdleSound : MonoBehaviour {

	void OnEnable () {
		if(GameController.instance.isSoundEnabled) {
			GetComponent<AudioSource>().Play();
		}
	}
}
