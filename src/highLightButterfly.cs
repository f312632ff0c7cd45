/*
 * Spawns a pooled "highlights" particle as a child of this object, offset slightly along negative
 * z, right away and again every six seconds.
 */
using UnityEngine;
using System.Collections;

public class highLightButterfly : MonoBehaviour {

	void Start () {
		StartCoroutine("highLight");
	}
	
	IEnumerator highLight () {
		Transform highlightParticle = ParticleSpawner.ParticlePool.Spawn("highlights");	
		highlightParticle.parent = transform;	
		highlightParticle.localPosition = new Vector3(0, 0, -0.01f);		
		yield return new WaitForSeconds(6f);
		StartCoroutine("highLight");
	}	
	void OnDisable () {
		StopCoroutine("highLight");
		// Once the component is gone, re-enabling the object won't restart the highlight loop.
		Destroy(gameObject.GetComponent<highLightButterfly>());
	}
}
