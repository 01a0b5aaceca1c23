/*
 * Each frame places this UI object over a target by projecting its position through the camera
 * captured in Follow into UICamera.mainCamera, flattening z and adding offset in local space;
 * nothing moves until Follow has been called.
 */
using UnityEngine;

public class UIFollowPosition : MonoBehaviour
{
	[HideInInspector]
	public Transform	cachedTransform;

	Transform		target;
	Camera			mainCamera;
	public Vector3		offset;

	void Awake()
	{
		cachedTransform = transform;
	}

	void Update()
	{
		if (target != null && UICamera.mainCamera != null && mainCamera != null)
		{
			var pos = UICamera.mainCamera.ViewportToWorldPoint(mainCamera.WorldToViewportPoint(target.position));
			pos.z = 0f;
			cachedTransform.position = pos;
			cachedTransform.localPosition = cachedTransform.localPosition + offset;
		}
	}

	public void Follow(Transform tm) {
		mainCamera = Camera.main;
		target = tm;
		Update();
	}
}
