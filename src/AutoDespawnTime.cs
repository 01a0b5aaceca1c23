/*
 * Returns this object to the named pool time seconds after it was spawned, counting real or scaled
 * time as ignoreTimeScale chooses.
 */
using UnityEngine;

[AddComponentMenu("Extensions/AutoDespawnTime")]
public class AutoDespawnTime : MonoBehaviour
{
	public string poolName;
	public float  time = 0f;
	public bool   ignoreTimeScale = true;
	
	private float elapsedTime = 0;
	
	void OnSpawned()
	{
		elapsedTime = 0;
	}
	
	void Update()
	{
		elapsedTime += (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
		
		if (elapsedTime >= time)
		{
			PathologicalGames.PoolManager.Pools[poolName].Despawn(transform);
		}
	}
}
