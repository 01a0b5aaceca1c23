/*
 * Moves its object along its own forward axis by speed units per second, applied on each fixed
 * physics step.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour
{
	public float speed = 1.0f;

	private Transform cachedTransform;

	private void Awake()
	{
		cachedTransform = transform;
	}
	
	private void FixedUpdate()
	{
		cachedTransform.position += cachedTransform.forward * speed * Time.fixedDeltaTime;
	}
}
