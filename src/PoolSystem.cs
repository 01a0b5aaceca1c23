using UnityEngine;
using PathologicalGames;

/// <summary>
/// Spawns pooled prefabs: UI pieces from Resources/UI/&lt;name&gt; in the pool "UI", placed under the UI
/// root; particles from Resources/Particle/&lt;name&gt; in the pool "Particle", which AutoDespawnParticle
/// returns them to.
/// </summary>
public static class PoolSystem
{
	public static Transform SpawnUI(string name)
	{
		Transform instance = Spawn("UI", "UI/" + name);
		if (instance != null)
		{
			instance.SetParent(UISystem.instance.cachedTransform, false);
		}
		return instance;
	}

	public static void DespawnUI(Transform instance)
	{
		PoolManager.Pools["UI"].Despawn(instance);
	}

	public static Transform SpawnParticle(string name)
	{
		return Spawn("Particle", "Particle/" + name);
	}

	private static Transform Spawn(string pool, string path)
	{
		GameObject prefab = ResourceSystem.Load(path) as GameObject;
		return prefab != null ? PoolManager.Pools[pool].Spawn(prefab) : null;
	}
}
