/*
 * Activates each listed object when this component first starts.
 */
using UnityEngine;

public class ActiveOnStart : MonoBehaviour
{
	public GameObject[] gameObjects;

	void Start()
	{
		for (int i = 0; i < gameObjects.Length; i++)
		{
			gameObjects[i].SetActive(true);
		}
	}
}
