/*
 * Adds each frame's time to a counter and, once the counter passes the set time, removes this
 * panel from the UI system and destroys its object.
 */
using UnityEngine;

public class DestroyPanelOnTime : MonoBehaviour
{
	public float time;
	float elapsedTime;
	public bool ignoreTimeScale = true;

	void Update()
	{
		// Unscaled time keeps the countdown running even when the time scale is zero.
		elapsedTime += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if(elapsedTime > time)

		{
			UISystem.instance.RemovePanel(transform);
			GameObject.Destroy(gameObject);
		}
	}
}
