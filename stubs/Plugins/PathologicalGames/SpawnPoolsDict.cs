// Stands in for PoolManager's SpawnPoolsDict: the spawn pools by name, with delegates waiting for a pool to be created.
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PathologicalGames
{
	public class SpawnPoolsDict
	{
		Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
		Dictionary<string, Action<SpawnPool>> onCreated = new Dictionary<string, Action<SpawnPool>>();

		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				if (!pools.TryGetValue(poolName, out pool))
					Debug.LogError("PoolManager: no pool named " + poolName);
				return pool;
			}
		}

		// Runs the delegate at once if the pool exists, else when it registers.
		public void AddOnCreatedDelegate(string poolName, Action<SpawnPool> createdDelegate)
		{
			SpawnPool pool;
			if (pools.TryGetValue(poolName, out pool))
			{
				createdDelegate(pool);
				return;
			}
			Action<SpawnPool> waiting;
			onCreated.TryGetValue(poolName, out waiting);
			onCreated[poolName] = waiting + createdDelegate;
		}

		internal void Add(SpawnPool pool)
		{
			pools[pool.poolName] = pool;
			Action<SpawnPool> waiting;
			if (onCreated.TryGetValue(pool.poolName, out waiting))
			{
				onCreated.Remove(pool.poolName);
				waiting(pool);
			}
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool registered;
			if (pools.TryGetValue(pool.poolName, out registered) && ReferenceEquals(registered, pool))
				pools.Remove(pool.poolName);
		}
	}
}
