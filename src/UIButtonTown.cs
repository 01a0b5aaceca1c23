/*
 * Loads the Town scene with "Spawn Default" through the SceneLoad singleton when this object is
 * clicked.
 */
using UnityEngine;

public class UIButtonTown : MonoBehaviour 
{
	private void OnClick()
	{
		Util.MonoSingleton<SceneLoad>.Instance.MoveScene("Town", "Spawn Default");
	}
}
