/*
 * Every 15.5 seconds while enabled, deactivates and then reactivates each object in ObjectArray,
 * which restarts anything those objects run on enable.
 */
using UnityEngine;

public class PlusObjectParticleForEpisode : MonoBehaviour {
	public Transform[] ObjectArray;
	public float Timer;
	void OnEnable(){
		InvokeRepeating("ActivateAgain",15.5f, 15.5f);

	}

	void OnDisable(){
		CancelInvoke("ActivateAgain");
	}


	void ActivateAgain(){
		foreach(Transform obj in ObjectArray){
			obj.gameObject.SetActive(false);
		}
		foreach(Transform obj in ObjectArray){
			obj.gameObject.SetActive(true);
		}
	}

}
