/*
 * Caches its own Transform each time it is enabled.
 */
using UnityEngine;

public class s_BottomButtonPositions : MonoBehaviour {

	private Transform thisTrasform;
	
	void OnEnable () {
		thisTrasform = transform;
	}
}
