using UnityEngine;

/// <summary>
/// Moves a slider's value from `from` to `to` over the duration, in unscaled time, while enabled.
/// At the end it disables itself and sends callWhenFinished to eventReceiver.
/// </summary>
public class TweenExtensionSlider : MonoBehaviour
{
	[SerializeField]
	private UIProgressBar slider;
	[SerializeField]
	private float duration = 1f;

	public float from;
	public float to = 1f;

	public GameObject eventReceiver;
	public string callWhenFinished;

	private float elapsed;

	public void SetDuration(float duration)
	{
		this.duration = duration;
	}

	public void ResetToBeginning()
	{
		elapsed = 0f;
		slider.value = from;
	}

	void Update()
	{
		elapsed += GameTime.unscaledDeltaTime;
		float factor = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		slider.value = Mathf.Lerp(from, to, factor);

		if (factor >= 1f)
		{
			enabled = false;

			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}
}
