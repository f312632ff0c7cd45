using UnityEngine;
using System.Collections;

/// <summary>
/// Script to delete object after a delay
/// </summary>
public class DestroyObject : MonoBehaviour {

	public float Delay;
	
	void OnEnable()
	{
		StopCoroutine("DespawnObject");
		StartCoroutine("DespawnObject");
	}
	
	IEnumerator DespawnObject()
	{
		yield return 0.01f;  // The wait for for the partiles to go inside pool
		ParticleSpawner.ParticlePool.Despawn(transform,Delay);
		transform.parent = ParticleSpawner.PartiplePoolRoot;
	}
}
