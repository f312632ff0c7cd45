/*
 * Spawns the particle prefab from the named pool at this object's position at once and then every
 * spawnInterval seconds, looking the pool up by name on every spawn.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ReallySimpleParticleSpawner : MonoBehaviour
{
	public string poolName;
	public ParticleSystem prefab;
	public float spawnInterval = 1f;

	
	void Start()
	{
		StartCoroutine(ParticleSpawner());
	}
	
	IEnumerator ParticleSpawner()
	{
		while (true)
		{
			PoolManager.Pools[poolName].Spawn(prefab, transform.position, transform.rotation);
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
