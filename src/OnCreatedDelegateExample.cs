/*
 * Registers a callback with the pool manager for the pool named "Audio"; the callback only logs
 * that pool's name.
 */
using UnityEngine;
using PathologicalGames;  // Required to use the PoolManager class

public class OnCreatedDelegateExample : MonoBehaviour
{
	void Awake()
	{
		// DelegateExample
		// 	a. Add the DelegateExample.RunMe delegate as an onCreated
		//	   method to the pool named Audio and ...
		PoolManager.Pools.AddOnCreatedDelegate("Audio", RunMe);
		// 		 ... now everytime the Audio pool runs it's Awake phase it will
		// 	   call DelegateExample.RunMe, passing a reference itself.
	}
	
	// b. DelegateExample.RunMe is the function that will be passed into the
	//    AddOnCreatedDelegate and matches the OnCreatedDelegate delegate type
	//    definition.
	public void RunMe(SpawnPool pool)
	{
		// RunMe receives the created pool itself, so one method can serve several pools by reading
		// poolName.
		Debug.Log("Delegate ran for pool " + pool.poolName);
	}
}
