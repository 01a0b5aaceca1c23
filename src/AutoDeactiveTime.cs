/*
 * Deactivates its own object time seconds after each enable; a time of 0 deactivates it on the
 * first Update.
 */
using UnityEngine;

[AddComponentMenu("Extensions/AutoDeactiveTime")]
public class AutoDeactiveTime : MonoBehaviour
{
	public float time = 0f;

	private float elapsedTime = 0;

	void OnEnable()
	{
		elapsedTime = 0;
	}

	void Update()
	{
		elapsedTime += GameTime.deltaTime;

		if (elapsedTime >= time)
		{
			gameObject.SetActive(false);
		}
	}
}
