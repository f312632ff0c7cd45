/*
 * Logs the object name and pool name each time this pooled instance is spawned and each time it is
 * despawned.
 */
using UnityEngine;
using PathologicalGames;




public class OnSpawnedExample : MonoBehaviour
{
	void OnSpawned(SpawnPool pool)
	{
		Debug.Log(
			string.Format(
				"OnSpawnedExample | OnSpawned running for '{0}' in pool '{1}'.",
				this.name,
				pool.poolName
			)
		);
	}
	// You can also run this method on a despawn. It works the same as
	// OnSpawned() except that it is run when the instance is despawned.
	void OnDespawned(SpawnPool pool)
	{
		
		Debug.Log(
			string.Format(
				"OnSpawnedExample | OnDespawned unning for '{0}' in pool '{1}'.",
				this.name,
				pool.poolName
			)
		);
		
	}
}
