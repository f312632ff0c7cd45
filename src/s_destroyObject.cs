/*
 * Destroys its object delay seconds after Start runs.
 */
using UnityEngine;

public class s_destroyObject : MonoBehaviour {

	public float delay;
	void Start () {
		Destroy(gameObject,delay);
	}
}
