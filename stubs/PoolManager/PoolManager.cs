// Stand-in for PathologicalGames' PoolManager (headless): pools by name that spawn by Instantiate (or reuse) and despawn by deactivating.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class PoolManager : MonoBehaviour
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		/// <summary>
		/// A missing name makes a new pool; real PoolManager needs it created first.
		/// </summary>
		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				if (!pools.TryGetValue(poolName, out pool))
				{
					pool = new SpawnPool();
					pools.Add(poolName, pool);
				}
				return pool;
			}
		}
	}

	public class SpawnPool
	{
		readonly Dictionary<Transform, GameObject> prefabOf = new Dictionary<Transform, GameObject>();
		readonly Dictionary<GameObject, List<Transform>> despawned = new Dictionary<GameObject, List<Transform>>();

		public Transform Spawn(GameObject prefab)
		{
			List<Transform> idle;
			Transform instance = null;
			if (despawned.TryGetValue(prefab, out idle))
			{
				// Instances destroyed since (by a scene change) are dropped.
				while (instance == null && idle.Count > 0)
				{
					instance = idle[idle.Count - 1];
					idle.RemoveAt(idle.Count - 1);
				}
			}
			if (instance == null)
			{
				// New instances stay at the root; real PoolManager parents them under the pool's
				// group.
				instance = Object.Instantiate(prefab).transform;
				prefabOf.Add(instance, prefab);
			}
			instance.gameObject.SetActive(true);
			instance.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			if (!instance.gameObject.activeSelf)
			{
				return;
			}
			instance.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			GameObject prefab;
			if (prefabOf.TryGetValue(instance, out prefab))
			{
				if (!despawned.ContainsKey(prefab))
				{
					despawned.Add(prefab, new List<Transform>());
				}
				despawned[prefab].Add(instance);
			}
		}
	}
}
