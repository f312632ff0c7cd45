// Stands in for PoolManager's SpawnPool: a named pool that spawns prefab instances under itself and keeps despawned ones for reuse.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		// Resources folder of the prefabs that are not in the list ("Prefabs/Screens" for UIPool, "Particles" for ParticleSpawn when left empty).
		public string prefabFolder = "";
		// Prefab entries set in the scene; found by name before the folder.
		public List<Transform> prefabs = new List<Transform>();

		Dictionary<Transform, string> prefabNames = new Dictionary<Transform, string>();
		List<Transform> despawned = new List<Transform>();

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName))
				poolName = name;
			if (string.IsNullOrEmpty(prefabFolder))
			{
				if (poolName == "UIPool")
					prefabFolder = "Prefabs/Screens";
				else if (poolName == "ParticleSpawn")
					prefabFolder = "Particles";
			}
			PoolManager.Pools.Add(this);
		}

		void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		public Transform Spawn(string prefabName)
		{
			return Spawn(prefabName, transform);
		}

		public Transform Spawn(string prefabName, Transform parent)
		{
			Transform prefab = FindPrefab(prefabName);
			if (prefab == null)
			{
				Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
				return null;
			}
			return SpawnInstance(prefab, parent);
		}

		public T Spawn<T>(T prefab, Vector3 pos, Quaternion rot) where T : Component
		{
			if (!prefabs.Contains(prefab.transform))
				prefabs.Add(prefab.transform);
			Transform inst = SpawnInstance(prefab.transform, transform);
			inst.position = pos;
			inst.rotation = rot;
			return inst.GetComponent<T>();
		}

		public void Despawn(Transform instance)
		{
			if (instance == null)
				return;
			instance.gameObject.SendMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			instance.parent = transform;
			if (!despawned.Contains(instance))
				despawned.Add(instance);
		}

		public void Despawn(Transform instance, float seconds)
		{
			StartCoroutine(DespawnAfter(instance, seconds));
		}

		IEnumerator DespawnAfter(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			if (instance != null && instance.gameObject.activeSelf)
				Despawn(instance);
		}

		Transform FindPrefab(string prefabName)
		{
			foreach (Transform p in prefabs)
			{
				if (p != null && p.name == prefabName)
					return p;
			}
			if (string.IsNullOrEmpty(prefabFolder))
				return null;
			GameObject loaded = Resources.Load(prefabFolder + "/" + prefabName) as GameObject;
			if (loaded == null)
				return null;
			prefabs.Add(loaded.transform);
			return loaded.transform;
		}

		// Reuses a despawned instance of the prefab or makes a new one, named as the prefab, and activates it under the parent.
		Transform SpawnInstance(Transform prefab, Transform parent)
		{
			Transform inst = null;
			for (int i = despawned.Count - 1; i >= 0; i--)
			{
				Transform t = despawned[i];
				if (t == null)
				{
					despawned.RemoveAt(i);
					continue;
				}
				string n;
				if ((prefabNames.TryGetValue(t, out n) ? n : t.name) == prefab.name)
				{
					despawned.RemoveAt(i);
					inst = t;
					break;
				}
			}
			if (inst == null)
			{
				inst = ((GameObject)Object.Instantiate(prefab.gameObject)).transform;
				inst.name = prefab.name;
				prefabNames[inst] = prefab.name;
			}
			inst.parent = parent;
			inst.localPosition = prefab.localPosition;
			inst.localRotation = prefab.localRotation;
			inst.localScale = prefab.localScale;
			inst.gameObject.SetActive(true);
			inst.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return inst;
		}
	}
}
