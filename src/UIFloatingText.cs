/*
 * Floats a label over a world-space target by projecting the target through Camera.main into the
 * UI camera each frame, adding a random offset and scale chosen once per Setup. The label shows
 * the localized text for the key when one is set, and the given text otherwise.
 */
using System;
using UnityEngine;

public class UIFloatingText : MonoBehaviour
{
	public UILabel		label;
	public Vector3		offsetMin;
	public Vector3		offsetMax;
	public float		scaleMin = 1;
	public float		scaleMax = 1;

	[HideInInspector]
	public Transform	cachedTransform;

	Transform		target;
	Vector3			addPosition;

	string			localkey;
	string			floatingText;

	void Awake()
	{
 		cachedTransform = transform;
	}

	public void SetupText(Transform tm, string text)
	{
		// Clearing the key makes OnLocalize use floatingText rather than a key left over from an
		// earlier SetupKey.
		localkey = string.Empty;
		floatingText = text;
		Setup(tm);
	}

	public void SetupKey(Transform tm, string key)
	{
		localkey = key;
		Setup(tm);
	}

	void Setup(Transform tm)
	{
		target = tm;
		addPosition = new Vector3(UnityEngine.Random.Range(offsetMin.x, offsetMax.x), UnityEngine.Random.Range(offsetMin.y, offsetMax.y), UnityEngine.Random.Range(offsetMin.z, offsetMax.z));
		var scale = UnityEngine.Random.Range(scaleMin, scaleMax);
		cachedTransform.localScale = new Vector3(scale, scale, 1);
		OnLocalize();
		Update();
	}

	void Update()
	{
		if (target != null && UISystem.instance.mainCamera != null && Camera.main != null)
		{
			var pos = UISystem.instance.mainCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(target.position));
			pos.z = 0f;
			cachedTransform.position = pos;
			// The random offset is added in local space after the label is placed at the projected
			// point with z flattened to 0.
			cachedTransform.localPosition = cachedTransform.localPosition + addPosition;
		}
	}

	void OnLocalize()
	{
		string text;
		if (string.IsNullOrEmpty(localkey)) text = floatingText;
		else text = Localization.Get(localkey);

		label.text = text;
	}
}
