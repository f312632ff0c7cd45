/*
 * Publishes the "UIPool" spawn pool in a static field once Start runs.
 */
using UnityEngine;
using PathologicalGames;

public class UISpawner : MonoBehaviour {
	
	public static PathologicalGames.SpawnPool UIPool;

	void Start () {
		UIPool = PathologicalGames.PoolManager.Pools["UIPool"];
	}

}
