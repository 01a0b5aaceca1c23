using System;
using UnityEngine;

/// <summary>
/// A part of the main panel that is shown only in the scene layers listed in `layers`. Showing it
/// plays its tweens forward from the start unless the tween is skipped.
/// </summary>
public class LayeredPrefab : MonoBehaviour
{
	[SerializeField]
	private SceneLayerType[] layers = new SceneLayerType[0];

	[SerializeField]
	private bool removeOnSceneLoad;

	public void ChangeLayer(SceneLayerType layer, bool skipTween)
	{
		bool visible = Array.IndexOf(layers, layer) >= 0;
		bool wasVisible = gameObject.activeSelf;

		gameObject.SetActive(visible);

		if (visible && !wasVisible && !skipTween)
		{
			UITweener[] tweens = GetComponents<UITweener>();
			for (int i = 0; i < tweens.Length; ++i)
			{
				tweens[i].ResetToBeginning();
				tweens[i].PlayForward();
			}
		}
	}

	public void Deactive()
	{
		gameObject.SetActive(false);
	}

	public void RemoveOnSceneLoad()
	{
		if (removeOnSceneLoad)
			Destroy(gameObject);
	}
}
