/*
 * Returns this object to the Particle pool once the first ParticleSystem found in it or its
 * children stops playing, checked every frame.
 */
using UnityEngine;

[AddComponentMenu("Extensions/AutoDespawnParticle")]
public class AutoDespawnParticle : MonoBehaviour
{
	private ParticleSystem cachedParticleSystem;

	void Awake()
	{
		cachedParticleSystem = GetComponentInChildren<ParticleSystem>();
	}
	
	void Update()
	{
		if (!cachedParticleSystem.isPlaying)
		{
			PathologicalGames.PoolManager.Pools["Particle"].Despawn(transform);
		}
	}
}
