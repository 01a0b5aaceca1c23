/*
 * Keeps a camera rig following an actor, using one settings entry per view type for the offset
 * from the actor, the Euler rotation, the field of view and the blend speed. Setup or ChangeMode
 * picks the entry and can snap to it at once, and LateUpdate then eases the camera toward it each
 * frame. Awake caches the transform and child cameras, so it must run before ChangeMode.
 */
using UnityEngine;

public class LobbyCamera : MonoBehaviour
{
	public enum CameraViewType
	{
		Character,
		CharacterDetail,
		Inventory,
		Mission,
		Ranking,
		Ability,
		Max,
	}

	[System.Serializable]
	public class CameraSettings
	{
		public float fov;
		public Vector3 position = Vector3.zero;
		public Vector3 rotation = Vector3.zero;
		public float speed = 1;
	}

	[HideInInspector]
	public CameraSettings[] settings = new CameraSettings[(int)CameraViewType.Max];

	private CameraSettings currentSetting;

	private Transform cachedTransform;
	private Camera[] cachedCameras;

	private ClientActor owner;

	public Camera mainCamera { get { return cachedCameras != null ? cachedCameras[0] : null; } }

	void Awake()
	{
		cachedTransform = transform;
		cachedCameras = GetComponentsInChildren<Camera>();
	}

	public void Setup(ClientActor actor, CameraViewType mode, bool immediate = false)
	{
		ChangeOwner(actor);
		ChangeMode(mode, immediate);
	}

	public void ChangeOwner(ClientActor actor)
	{
		owner = actor;
	}

	public void ChangeMode(CameraViewType mode, bool immediate = false)
	{
		// Max, or any mode past the end of the array, hides the owner instead of moving the
		// camera.
		if((int)mode >= settings.Length || settings.Length == 0)
		{
			if(owner != null)
				owner.gameObject.SetActive(false);
		}
		else
		{
			if(owner != null)
				owner.gameObject.SetActive(true);

			currentSetting = settings[(int)mode];

			if(immediate)
			{
				// With no owner only the rotation and field of view are set.
				if(owner != null)
					cachedTransform.position = owner.cachedTransform.position + currentSetting.position;
				cachedTransform.rotation = Quaternion.Euler(currentSetting.rotation);

				for(int i=0; i<cachedCameras.Length; ++i)
					cachedCameras[i].fieldOfView = currentSetting.fov;
			}
		}
		// Runs one blend step at once, so the new mode takes effect in the same frame.
		LateUpdate();
	}

	void LateUpdate()
	{
		if(owner != null && currentSetting != null && cachedCameras.Length > 0)
		{
			// Used as the Lerp fraction: with speed 5 and a 0.02 s frame the camera covers 10% of
			// the remaining gap, and since Lerp clamps the fraction, a product of 1 or more snaps.
			var deltaTime = GameTime.unscaledDeltaTime * currentSetting.speed;
			cachedTransform.position = Vector3.Lerp(cachedTransform.position, owner.cachedTransform.position + currentSetting.position, deltaTime);
			cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Quaternion.Euler(currentSetting.rotation), deltaTime);

			for(int i=0; i<cachedCameras.Length; ++i)
			{
				// Disabled cameras keep their field of view here, though an immediate ChangeMode
				// sets it on all of them.
				if(cachedCameras[i].enabled)
					cachedCameras[i].fieldOfView = Mathf.Lerp(cachedCameras[i].fieldOfView, currentSetting.fov, deltaTime);
			}
		}
	}
}
