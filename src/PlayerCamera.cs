/*
 * Drives a Unity camera around an owner actor and registers itself into the client Lua state as
 * "Camera". ChangeMode picks a CameraSettings entry by view type and binds one of the Update*
 * methods to updateCamera. LateUpdate builds a tick from unscaled delta time times (settings speed
 * + addSmooth). While an Animation clip plays, LateUpdate only eases rotation; otherwise it runs
 * the bound method. It then applies shake on top. Back mode swings the camera behind the owner and
 * switches itself back to Default once aligned. Setup sets the owner and the first mode.
 */
using UnityEngine;
using System;

public class PlayerCamera : MonoBehaviour
{
	[HideInInspector]
	public Transform cachedTransform;

	[HideInInspector]
	public Animation cachedAnimation;

	[HideInInspector]
	public Camera cachedCamera;

	[HideInInspector]
	public ClientActor owner;

	//게임 내 옵션 설정에서 자동 회전 카메라 사용 유무를 결정하는 변수
	[HideInInspector]
	public float offsetRefreshTime;

	[HideInInspector]
	public bool autoRotationEnable;

	/// <summary>
	/// Indexed by (int)CameraViewType in ChangeMode, so each view type used must map below six;
	/// entry 0 also serves Back mode.
	/// </summary>
	[HideInInspector]
	public CameraSettings[] cameraSettings = new CameraSettings[] { new CameraSettings(), new CameraSettings(), new CameraSettings(), new CameraSettings(), new CameraSettings(), new CameraSettings() };

	[HideInInspector]
	public Vector3 offsetPostionMin = Vector3.zero;

	[HideInInspector]
	public Vector3 offsetPostionMax = Vector3.zero;

	[HideInInspector]
	public float distanceFactor = 1.0f;

	[HideInInspector]
	public Vector3 offsetLookPos = Vector3.zero;

	[HideInInspector]
	public Vector3 offsetLookRot = Vector3.zero;

	[HideInInspector]
	public Vector3 offsetRay = Vector3.zero;

	public float autoMoveSpeed = 1.0f;

	public float autoBackMoveSpeed = 1.0f;

	private CameraSettings currentSettings;

	//Camera method variable
	private Vector3 targetPosition;
	private Quaternion targetRotation;

	private Transform lookAt;

	/// <summary>
	/// Flat reference direction that addRotAngle.y rotates from in Default and Back; Default's
	/// auto-rotation branch overwrites it with the current camera direction.
	/// </summary>
	private Vector3 rotationPivot = Vector3.back;

	/// <summary>
	/// Rotation from the previous animated frame, the start point of the easing in LateUpdate.
	/// </summary>
	private Quaternion lastRotation = Quaternion.identity;

	[HideInInspector]
	public Vector3 addRotAngle = Vector3.zero;

	public Vector3 addPosition = Vector3.zero;

	private Vector3 addAngle = Vector3.zero;
	private float addSmooth;

	private float autoMovingUpdateTime;
	private Vector3 autoMovingPosition = Vector3.zero;

	//Shake variables
	private int shakeLevel;
	private float shakeIntensity;
	private float shakeDecay;

	// Callback 함수
	private Callback<float> updateCamera = null;

	Vector3 camForward = Vector3.zero;
	Vector3 camUp = Vector3.zero;
	Vector3 camRight = Vector3.zero;

	//camera backview rotation
	float rotationY;

	private CameraViewType currentType;

	public bool isBackRotation 
	{
		get
		{
			return currentType == CameraViewType.Back;
		}
	}

	/// <summary>
	/// pc -> Lua 오브젝트 등록
	/// </summary>
	void Awake()
	{
		// The catch swallows any exception, so the steps after a throwing one here do not run.
		try
		{
			var lua = LuaSystem.GetClientLua();
			lua["Camera"] = this;

			cachedTransform = transform;
			cachedCamera = GetComponent<Camera>();
			cachedAnimation = GetComponent<Animation>();

			currentSettings = cameraSettings[0];
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// 카메라 사용 준비 작업
	/// </summary>
	/// <param name="actor">피사체</param>
	/// <param name="mode">카메라 모드</param>
	/// <param name="reverse">180도 뒷부분 바라봄</param>
	public void Setup(ClientActor actor, CameraViewType mode, bool reverse = false)
	{
		owner = actor;
		// reverse adds 180 degrees of yaw to every mode rotation that includes rotationY.
		rotationY = reverse ? 180.0f : 0.0f;
		ChangeMode(mode);
	}

	/// <summary>
	/// 카메라 업데이트
	/// </summary>
	void LateUpdate()
	{
		// Used as a Lerp fraction per frame, e.g. delta 0.02 s × (speed 5 + addSmooth 0) = 0.1,
		// covering a tenth of the remaining gap.
		var _tick = GameTime.unscaledDeltaTime * (currentSettings.speed + addSmooth);

		// During a clip the mode method is skipped; rotation eases toward the lookAt target or
		// toward the pose the clip set this frame.
		if (cachedAnimation.isPlaying)
		{
			if (lookAt != null)
			{
				cachedTransform.rotation = Quaternion.Lerp(lastRotation, Quaternion.LookRotation(lookAt.position - cachedTransform.position),
					_tick);
			}
			else
			{
				cachedTransform.rotation = Quaternion.Lerp(lastRotation, cachedTransform.rotation,
					_tick);
			}

			lastRotation = cachedTransform.rotation;
		}
		else
		{
			if (updateCamera != null)
				updateCamera(_tick);
		}

		//camera 흔들림
		UpdateShake();
	}

	/// <summary>
	/// Update Camera Default
	/// </summary>
	/// <param name="deltaTime"></param>
	void UpdateDefault(float deltaTime)
	{
		if (owner != null)
		{
			var _tick = deltaTime;

			RaycastHit _hit;
			Vector3 _dir = Vector3.back;
			bool _enableCheck = false;

			//실시간 카메라 워크 계산

			if (addRotAngle.magnitude <= 0.0f && autoRotationEnable)
			{
				// With no manual rotation and auto rotation on, the direction is the flat
				// owner-to-camera vector, so the camera trails the owner; position then eases at
				// autoMoveSpeed instead of the settings tick.
				_dir = -(owner.cachedTransform.position - cachedTransform.position);
				_dir.y = 0.0f;
				_dir.Normalize();

				rotationPivot = _dir;

				owner.camRotDirection = -_dir;

				_tick = autoMoveSpeed * deltaTime;
			}
			else
			{
				// Manual rotation turns rotationPivot by an angle built from addRotAngle.y through
				// the Utility helpers.
				_dir = Utility.GetVectorRotate2D(Vector3.back, rotationPivot, Utility.GetSphereVector(addRotAngle.y + 90f, -90.0f, 1));
				owner.camRotDirection = -_dir;

				// Turning auto rotation on here also makes this frame snap position and rotation
				// instead of easing.
				if (!autoRotationEnable)
				{
					_enableCheck = true;
					autoRotationEnable = true;
				}
			}


			// distance.x moves sideways (dir × up), distance.y moves up, and distance.z moves
			// along dir.
			Vector3 _pos = owner.cachedTransform.position
			+ Vector3.Cross(_dir, Vector3.up) * currentSettings.distance.x
			+ Vector3.up * currentSettings.distance.y
			+ _dir * currentSettings.distance.z;

			// A hit on the "Camera Collision" layer between owner and desired spot pulls the
			// camera to the hit point horizontally, at owner height plus distance.y.
			if (Physics.Linecast(owner.cachedTransform.position + offsetRay, _pos, out _hit,
				1 << LayerMask.NameToLayer("Camera Collision")))
			{
				_pos = new Vector3(_hit.point.x,
					owner.cachedTransform.position.y + currentSettings.distance.y, _hit.point.z);
			}

			if (_enableCheck == false)
			{
				// Position eases by _tick, which may be autoMoveSpeed-based, while rotation always
				// uses the settings tick.
				cachedTransform.position = Vector3.Lerp(cachedTransform.position, _pos, _tick);
				cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation,
					Quaternion.Euler(Quaternion.LookRotation(-_dir).eulerAngles + currentSettings.rotation + addAngle + new Vector3(0, rotationY, 0)), deltaTime);
			}
			else
			{
				cachedTransform.position = _pos;
				cachedTransform.rotation = Quaternion.Euler(Quaternion.LookRotation(-_dir).eulerAngles + currentSettings.rotation + addAngle + new Vector3(0, rotationY, 0));
			}
		}

		// The field of view eases toward the settings value even when there is no owner.
		cachedCamera.fieldOfView = Mathf.Lerp(cachedCamera.fieldOfView, currentSettings.fov, deltaTime);
	}

	/// <summary>
	/// Update Camera Battle Run
	/// </summary>
	/// <param name="deltaTime"></param>
	void UpdateBattleRun(float deltaTime)
	{
		if (owner != null)
		{
			RaycastHit _hit;

			// Offsets follow the owner's own axes, so the camera turns with the owner's facing.
			var _pos = owner.cachedTransform.position
				+ owner.right * currentSettings.distance.x
				+ owner.up * currentSettings.distance.y
				+ owner.back * currentSettings.distance.z;

			if (Physics.Linecast(owner.cachedTransform.position + offsetRay, _pos, out _hit,
				1 << LayerMask.NameToLayer("Camera Collision")))
			{
				// Unlike Default, a hit keeps the camera's current height.
				_pos = new Vector3(_hit.point.x, cachedTransform.position.y, _hit.point.z);
			}

			var _rot = currentSettings.rotation + addAngle + owner.cachedTransform.rotation.eulerAngles + new Vector3(0, rotationY, 0);

			cachedTransform.position = Vector3.Lerp(cachedTransform.position, _pos, deltaTime);
			cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Quaternion.Euler(_rot), deltaTime);
		}

		cachedCamera.fieldOfView = Mathf.Lerp(cachedCamera.fieldOfView, currentSettings.fov, deltaTime);
	}

	/// <summary>
	/// Update Camera Relative
	/// </summary>
	/// <param name="deltaTime"></param>
	void UpdateRelative(float deltaTime)
	{
		if (owner != null)
		{
			// Position eases first; the obstruction test below then casts from the new camera
			// position to the owner.
			cachedTransform.position = Vector3.Lerp(cachedTransform.position,
				owner.cachedTransform.position
				+ owner.right * currentSettings.distance.x
				+ owner.up * currentSettings.distance.y
				+ owner.back * currentSettings.distance.z, deltaTime);

			RaycastHit _hit;
			// When blocked, the camera moves to the hit point and turns toward the owner.
			if (Physics.Linecast(cachedTransform.position + offsetRay, owner.cachedTransform.position, out _hit, 1 << LayerMask.NameToLayer("Camera Collision")))
			{
				cachedTransform.position = new Vector3(_hit.point.x, cachedTransform.position.y, _hit.point.z);

				targetRotation = Quaternion.LookRotation(owner.cachedTransform.position - cachedTransform.position);
				// The pitch and yaw toward the owner are kept and the roll is zeroed, as Euler angles.
				targetRotation = Quaternion.Euler(targetRotation.eulerAngles.x, targetRotation.eulerAngles.y, 0.0f);
				cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, targetRotation, deltaTime);
			}
			else
			{
				// A lookAt target takes precedence; otherwise the fixed settings rotation is used.
				if (lookAt != null)
				{
					cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation,
						Quaternion.LookRotation(lookAt.position - cachedTransform.position), deltaTime);
				}
				else
				{
					cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Quaternion.Euler(currentSettings.rotation + addAngle + new Vector3(0, rotationY, 0)), deltaTime);
				}
			}
		}

		cachedCamera.fieldOfView = Mathf.Lerp(cachedCamera.fieldOfView, currentSettings.fov, deltaTime);
	}

	/// <summary>
	/// Update Camera Back
	/// </summary>
	/// <param name="deltaTime"></param>
	void UpdateBack(float deltaTime)
	{
		bool _enableExit = false;

		if (owner != null)
		{
			RaycastHit _hit;

			var _dir = Utility.GetVectorRotate2D(Vector3.back, rotationPivot, Utility.GetSphereVector(addRotAngle.y + 90f, -90.0f, 1));
			owner.camRotDirection = -_dir;

			var _pos = owner.cachedTransform.position
					+ Vector3.Cross(_dir, Vector3.up) * currentSettings.distance.x
					+ Vector3.up * currentSettings.distance.y
					+ _dir * currentSettings.distance.z;

			//수평면에서 부드럽게 카메라 이동 하는 방식 , 축이동으로는 불빛같은 부자연속 느낌이 발생 

			var _prev = cachedTransform.position - owner.cachedTransform.position;
			// Only the horizontal offsets are slerped, so the camera swings around the owner on a
			// circle instead of cutting straight across; height is set directly.
			var _targetPrev = _pos - owner.cachedTransform.position;

			var _lerp = Vector3.Slerp(new Vector3(_prev.x, 0.0f, _prev.z),
				new Vector3(_targetPrev.x, 0.0f, _targetPrev.z), deltaTime * autoBackMoveSpeed);

			_lerp.y = _targetPrev.y;

			_pos = _lerp + owner.cachedTransform.position;

			if (Physics.Linecast(owner.cachedTransform.position + offsetRay, _pos, out _hit,
				1 << LayerMask.NameToLayer("Camera Collision")))
			{
				_pos = new Vector3(_hit.point.x,
					owner.cachedTransform.position.y + currentSettings.distance.y, _hit.point.z);
			}

			// Flat camera-to-owner direction, used for facing and for the exit test.
			var _dirFix = owner.cachedTransform.position - _pos;
			_dirFix.y = 0.0f;
			_dirFix.Normalize();

			cachedTransform.position = _pos;

			cachedTransform.rotation = Quaternion.Slerp(cachedTransform.rotation,
				Quaternion.Euler(Quaternion.LookRotation(_dirFix).eulerAngles + currentSettings.rotation + addAngle + new Vector3(0, rotationY, 0)), deltaTime);

			// The mode ends once the camera's direction from the owner is within 0.1 units of the target's,
			// measured on the ground plane at the target's distance, so a wall that holds the camera nearer
			// the owner does not keep it in this mode.
			var _targetFlat = new Vector3(_targetPrev.x, 0.0f, _targetPrev.z);
			_enableExit = Vector3.Distance(-_dirFix * _targetFlat.magnitude, _targetFlat) <= 0.1f;
		}
		else
		{
			// With no owner there is nothing to align with, so the mode exits at once.
			_enableExit = true;
		}


		cachedCamera.fieldOfView = Mathf.Lerp(cachedCamera.fieldOfView, currentSettings.fov, deltaTime);

		//Camera Mode 복귀 
		if (_enableExit)
		{
			//완전하게 상대방 시점에 맞춰 뒷바라보고 나서 복귀시킵니다 
			addRotAngle.y = 0.0f;
			// Switching from Back also clears addRotAngle.y inside ChangeMode and runs
			// UpdateDefault once.
			ChangeMode(CameraViewType.Default);
		}
	}

	/// <summary>
	/// Update Camera Battle
	/// </summary>
	/// <param name="deltaTime"></param>
	void UpdateBattle(float deltaTime)
	{
		if (owner != null)
		{
			//자동으로 랜덤 간격 계산
			autoMovingUpdateTime += Time.deltaTime;

			// This timer uses scaled Time.deltaTime; every offsetRefreshTime seconds a new random
			// offset within the min/max box is drawn.
			if (autoMovingUpdateTime >= offsetRefreshTime)
			{
				autoMovingPosition.x = UnityEngine.Random.Range(offsetPostionMin.x, offsetPostionMax.x);
				autoMovingPosition.y = UnityEngine.Random.Range(offsetPostionMin.y, offsetPostionMax.y);
				autoMovingPosition.z = UnityEngine.Random.Range(offsetPostionMin.z, offsetPostionMax.z);
				autoMovingUpdateTime = 0.0f;
			}

			Vector3 _distance = currentSettings.distance;

			if (owner.target != null)
			{
				// Example: target collisionHeight 2 with distanceFactor 1 doubles the distance, so
				// larger targets push the camera out.
				_distance *= owner.target.collisionHeight / distanceFactor;
			}

			var _centerPosition = owner.target != null
				? owner.target.cachedTransform.position + owner.target.characterController.center
				: owner.cachedTransform.position + owner.characterController.center;
			var _playerPosition = owner.cachedTransform.position + owner.characterController.center;

			// Looks at the midpoint of the player and target centers, or at the player alone when
			// there is no target.
			targetPosition = Vector3.Lerp(_playerPosition, _centerPosition, 0.5f) + offsetLookPos;

			// The radius is the scaled distance length; the horizontal angle is offset by the
			// owner's facing angle.
			var _distanceVector = Utility.GetSphereVector(offsetLookRot.x - Utility.VectorAngle(Vector3.forward, owner.forward), offsetLookRot.y, _distance.magnitude);

			if (lookAt != null)
			{
				cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Quaternion.LookRotation(lookAt.position - cachedTransform.position), deltaTime);
			}
			else
			{
				// camForward points from the offset back toward the look point; camRight comes
				// from the current camera; these axes also orient addPosition.
				camForward = (-_distanceVector).normalized;
				camRight = cachedTransform.right;
				camUp = Vector3.Cross(camForward, camRight);

				if (owner.target != null)
				{
					cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Quaternion.LookRotation(camForward), deltaTime);
				}
				else
				{
					cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Quaternion.Euler(currentSettings.rotation + addAngle + new Vector3(0, rotationY, 0)), deltaTime);
				}
			}

			var _p = targetPosition + autoMovingPosition + _distanceVector + camRight * addPosition.x + camUp * addPosition.y + camForward * addPosition.z;
			cachedTransform.position = Vector3.Lerp(cachedTransform.position, _p, deltaTime);
		}

		cachedCamera.fieldOfView = Mathf.Lerp(cachedCamera.fieldOfView, currentSettings.fov, deltaTime);
	}

	/// <summary>
	/// Camera Shake
	/// </summary>
	void UpdateShake()
	{
		// Each frame the camera jitters within a sphere of radius 0.1 × intensity, and intensity
		// falls linearly in unscaled time.
		if (shakeIntensity > 0)
		{
			cachedTransform.position =
				cachedTransform.position + UnityEngine.Random.insideUnitSphere * shakeIntensity * 0.1f;

			shakeIntensity -= shakeDecay * Time.unscaledDeltaTime;

			if (shakeIntensity <= 0)
			{
				// Resetting the level lets a weaker shake start again.
				shakeLevel = 0;
			}
		}
	}

	/// <summary>
	/// Camera Type별 카메라 설정
	/// </summary>
	/// <param name="type"></param>
	public void ChangeMode(CameraViewType type)
	{
		var oldType = currentType;
		currentType = type;
		// Chosen before the switch; Back replaces it with entry 0.
		currentSettings = cameraSettings[(int)type];

		switch (type)
		{
			case CameraViewType.Battle	:
			case CameraViewType.PVP		:
				// Forces a fresh random offset on the first Battle update.
				autoMovingUpdateTime = offsetRefreshTime;
				updateCamera = UpdateBattle;
				break;
			case CameraViewType.BattleRun:
				updateCamera = UpdateBattleRun;
				break;
			case CameraViewType.Relative:
				updateCamera = UpdateRelative;
				break;
			case CameraViewType.Back:
				currentSettings = cameraSettings[0];
				updateCamera = UpdateBack;
				break;
			case CameraViewType.Max		:
				updateCamera = null;
				break;
			default						:

				// Default and any type not listed above land here. Coming from Max turns auto
				// rotation off; coming from Back clears the manual yaw.
				if (oldType == CameraViewType.Max)
					autoRotationEnable = false;

				else if (oldType == CameraViewType.Back)
					addRotAngle.y = 0.0f;

				updateCamera = UpdateDefault;
				break;
		}

		if (updateCamera != null)
		{
			// Runs the new mode once with the current tick, so it takes effect this frame.
			updateCamera(GameTime.unscaledDeltaTime * (currentSettings.speed + addSmooth));
		}
	}
	/// <summary>
	/// 피사체 지정
	/// </summary>
	/// <param name="actor"></param>
	public void SetOwner(ClientActor actor)
	{
		owner = actor;
	}
	/// <summary>
	/// 특정 오브젝트 주시
	/// </summary>
	/// <param name="actor"></param>
	public void LookAt(ClientActor actor)
	{
		if (actor != null)
		{
			lookAt = actor.cachedTransform;
		}
		else
		{
			lookAt = null;
		}
	}

	/// <summary>
	/// 특정 오브젝트의 특정 본 주시
	/// </summary>
	/// <param name="actor"></param>
	/// <param name="boneName"></param>
	public void LookAt(ClientActor actor, string boneName)
	{
		if (actor != null)
		{
			lookAt = Utility.Search(actor.cachedTransform, boneName);
		}
		else
		{
			lookAt = null;
		}
	}
	/// <summary>
	/// Shake Play
	/// </summary>
	/// <param name="level"></param>
	/// <param name="time"></param>
	/// <param name="intensity"></param>
	public void PlayShake(int level, float time, float intensity)
	{
		// A shake of equal or higher level replaces the running one. Intensity 2 over time 0.5
		// decays 4 per second. A time of zero with positive intensity makes the decay infinite, so
		// the shake lasts one frame.
		if (level >= shakeLevel)
		{
			shakeLevel = level;
			shakeIntensity = intensity;
			shakeDecay = intensity / time;
		}
	}

	/// <summary>
	/// Camera 필터링 기능 
	/// </summary>
	/// <param name="layerName"></param>
	public void EnableLayer(string layerName)
	{
		// The & 31 keeps the shift within 0–31; NameToLayer returns -1 for an unknown name, which
		// this mask turns into 31.
		cachedCamera.cullingMask |= 1 << (LayerMask.NameToLayer(layerName) & 31);
	}

	public void DisableLayer(string layerName)
	{
		cachedCamera.cullingMask &= ~(1 << (LayerMask.NameToLayer(layerName) & 31));
	}

	/// <summary>
	///	Camera 위치 지정 
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <param name="z"></param>
	public void SetPosition(float x, float y, float z)
	{
		// UpdateBattle overwrites this value every frame it runs.
		targetPosition = new Vector3(x, y, z);
	}

	public void SetRotation(float x, float y, float z)
	{
		// UpdateRelative overwrites this whenever its line cast hits.
		targetRotation = Quaternion.Euler(new Vector3(x, y, z));
	}

	public void SetSmooth(float x, float y, float z)
	{
	}
	/// <summary>
	/// 설정된 보간값 이동 
	/// </summary>
	/// <param name="vec"></param>
	public void SetAddPosition(Vector3 vec)
	{
		addPosition = vec;
	}

	/// <summary>
	/// 설정된 보간값 이동 
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <param name="z"></param>
	public void SetAddPosition(float x, float y, float z)
	{
		SetAddPosition(new Vector3(x, y, z));
	}

	/// <summary>
	/// 설정된 보간값 이동 
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <param name="z"></param>
	public void SetAddAngle(float x, float y, float z)
	{
		addAngle.x = x;
		addAngle.y = y;
		addAngle.z = z;
	}
	/// <summary>
	/// 카메라 보간 시간
	/// </summary>
	/// <param name="value"></param>
	public void SetAddSmooth(float value)
	{
		// Adds to the settings speed in the tick, so a larger value makes the camera converge
		// faster.
		addSmooth = value;
	}
	/// <summary>
	/// 에니메이션 실행 
	/// </summary>
	/// <param name="name"></param>
	public void PlayAnimation(string name)
	{
		// Clears any parent left by PlayAnimationTarget before the clip plays.
		cachedTransform.parent = null;
		PlayAnimationImpl(name);
	}
	/// <summary>
	/// 특정 오브젝트에 종속되어 애니메이션 실행
	/// </summary>
	/// <param name="actor"></param>
	/// <param name="name"></param>
	public void PlayAnimationTarget(ClientActor actor, string name)
	{
		if (actor != null)
		{
			// A null actor leaves the current parent unchanged.
			cachedTransform.parent = actor.cachedTransform;
		}

		PlayAnimationImpl(name);
	}

	/// <summary>
	/// 전용 에니메이션을 이름으로 찾아서 구동 
	/// </summary>
	/// <param name="name"></param>
	void PlayAnimationImpl(string name)
	{
		//이미 listing 되어 있다 
		if (cachedAnimation.GetClip(name) != null)
		{
			// An already registered clip plays directly. Otherwise it is loaded from
			// "Camera/Animation/" plus the name and added under that name, so later calls find it;
			// if nothing loads, nothing plays.
			cachedAnimation.Play(name);
		}
		else
		{
			var clip = ResourceSystem.LoadRef("Camera/Animation/" + name, this.gameObject) as AnimationClip;

			if (clip)
			{
				cachedAnimation.AddClip(clip, name);
				cachedAnimation.Play(name);
			}
		}
	}

	/// <summary>
	/// 종속시킨 에니메이션 종료 
	/// </summary>
	public void StopAnimation()
	{
		// Stops the clip and detaches from any actor so the mode methods control the camera again.
		cachedAnimation.Stop();
		cachedTransform.parent = null;
	}
}
