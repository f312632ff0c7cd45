/*
 * Spawns the audio prefab from the SpawnPool on this same object at once and then every
 * spawnInterval seconds at its position, giving each instance a random pitch between 0.7 and 1.4.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ReallySimpleAudioSpawner : MonoBehaviour
{
	public AudioSource prefab;
	public float spawnInterval = 2f;
	
	private SpawnPool pool;
	
	void Start()
	{
		pool = GetComponent<SpawnPool>();
		StartCoroutine(Spawner());
	}
	
	IEnumerator Spawner()
	{
		while (true)
		{
			AudioSource instance = pool.Spawn(prefab, transform.position, transform.rotation);
			instance.pitch = UnityEngine.Random.Range(0.7f, 1.4f);
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
