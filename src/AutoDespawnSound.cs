/*
 * Returns this object to the Sound pool once its AudioSource stops playing; without an
 * AudioSource, the component disables itself.
 */
using UnityEngine;

[AddComponentMenu("Extensions/AutoDespawnSound")]
public class AutoDespawnSound : MonoBehaviour
{
	private AudioSource cachedAudio;
	private float		elapsedTime;

	void Awake()
	{
		cachedAudio = GetComponent<AudioSource>();

		if (cachedAudio == null)
		{
			enabled = false;
		}
	}

	void Update()
	{
		elapsedTime += GameTime.deltaTime;

		if (!cachedAudio.isPlaying)
		{
			PathologicalGames.PoolManager.Pools["Sound"].Despawn(transform);
		}
	}
}
