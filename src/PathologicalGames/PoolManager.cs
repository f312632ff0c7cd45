/*
 * One shared dictionary of spawn pools, looked up by pool name.
 */
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// Global access point to all spawn pools
	/// </summary>
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}
}
