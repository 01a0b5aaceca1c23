/*
 * Copies the world position of the target given to Setup onto this object every frame, and does
 * nothing until a target is set.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour 
{
	private Transform cachedTransform;
	private Transform target;

	void Awake()
	{
		cachedTransform = transform;
	}

	public void Setup(Transform target)
	{
		this.target = target;
	}
	
	void Update()
	{
		if(target != null)
		{
			cachedTransform.position = target.position;
		}
	}
}
