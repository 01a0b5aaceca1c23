/*
 * Counts remainTime down in unscaled time, resetting to 0.5 seconds; disables itself without a
 * UILabel.
 */
using UnityEngine;

public class UILabelPing : MonoBehaviour {
	
	private UILabel label;
	
	private float remainTime;

	void Awake() {
		label = GetComponent<UILabel>();
		if (label == null) {
			enabled = false;
		}
	}
	
	void Update() {
		remainTime -= Time.unscaledDeltaTime;
		if( remainTime <= 0.0f )
		{
			remainTime = 0.5f;
		}
	}
}
