/*
 * Publishes this object's transform and the "ParticleSpawn" pool in static fields, with the root
 * set in Awake and the pool fetched in Start.
 */
using UnityEngine;
using PathologicalGames;

public class ParticleSpawner : MonoBehaviour {
	
	public static PathologicalGames.SpawnPool ParticlePool;
	public static Transform PartiplePoolRoot;
	
	// Use this for initialization
	void Awake () {
		PartiplePoolRoot = transform;
	}

	void Start () {
		ParticlePool = PathologicalGames.PoolManager.Pools["ParticleSpawn"];
	}
}
