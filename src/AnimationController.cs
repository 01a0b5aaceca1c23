/*
 * Wraps a legacy Animation component to play clips, scale their speed and fire callbacks at chosen
 * frames. Update counts the clip's elapsed time at 60 frames per second and compares it with a
 * sorted frame list, calling onAnimationEvent for each frame it reaches. Play, CrossFade and
 * ChangeWeapon reset that list, so events must be set after a clip is started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationController : MonoBehaviour {
	public delegate void OnAnimationEvent(int frame);

	private float animationSpeed = 1.0f;

	private Animation cachedAnimation;
	private AnimationState currentState;

	private float animationTime;

	/// <summary>
	/// Index of the next event in eventFrameList that has not fired; entries before it have already
	/// fired in this pass.
	/// </summary>
	private int	eventIndex;
	/// <summary>
	/// ClearAnimationEvent sets this, so Update can tell that a callback replaced the list.
	/// </summary>
	private bool changedEvent;
	private List<int> eventFrameList = new List<int>();

	public OnAnimationEvent onAnimationEvent;

	public float speed
	{
		set
		{
			animationSpeed = value;
			UpdateAnimationSpeed();
		}
		get
		{
			return animationSpeed;
		}
	}

	public bool isPlaying
	{
		get
		{
			return cachedAnimation.isPlaying;
		}
	}

	public float time
	{
		get
		{
			return animationTime;
		}
	}

	public float frame
	{
		get
		{
			// Elapsed time at 60 frames per second, so 0.5 s gives frame 30.
			return animationTime * 60.0f;
		}
	}

	public float length
	{
		get
		{
			if (currentState != null)
			{
				return currentState.length;
			}
			return 0;
		}
	}

	void Awake()
	{
		cachedAnimation = gameObject.GetComponent<Animation>();
	}

	void Update()
	{
		if (currentState != null)
		{
			if (onAnimationEvent != null)
			{
				while (eventIndex < eventFrameList.Count)
				{
					if (eventFrameList[eventIndex] <= frame)
					{
						changedEvent = false;
						onAnimationEvent(eventFrameList[eventIndex]);

						if (changedEvent)
						{
							// OnAnimationEvent에서 ClearAnimationEvent()를 호출하면 아무것도 하지않는다.
							break;
						}
						else
						{
							eventIndex++;
						}
					}
					else
					{
						break;
					}
				}
			}

			// Time advances after the event check, so an event at frame 0 fires on the first
			// Update after Play.
			animationTime += animationSpeed * GameTime.deltaTime;

			if (currentState.wrapMode == WrapMode.Loop)
			{
				// On wrap, the state's time goes back by one length and the events are rearmed.
				// With length 1.0 and time 1.02, time becomes 0.02, which is frame 1.2.
				if (currentState.time > currentState.length)
				{
					currentState.time -= currentState.length;
					animationTime = currentState.time;
					eventIndex = 0;
				}
			}
		}
	}

	private void UpdateAnimationSpeed()
	{
		System.Collections.IEnumerator ie = cachedAnimation.GetEnumerator();

		while (ie.MoveNext())
		{
			AnimationState state = (AnimationState)ie.Current;
			state.speed = animationSpeed;
		}
	}

	public void Play(string name)
	{
		// Asking for the clip that is already playing leaves it running, with its events and time
		// kept.
		if (isPlaying && currentState != null && currentState.name == name)
		{
			return;
		}

		cachedAnimation.Play(name);
		currentState = cachedAnimation[name];
		animationTime = 0f;
		ClearAnimationEvent();
	}

	public void CrossFade(string name, float fadeLength)
	{
		if (isPlaying && currentState != null && currentState.name == name)
		{
			return;
		}

		cachedAnimation.CrossFade(name, fadeLength);
		currentState = cachedAnimation[name];
		animationTime = 0f;
		ClearAnimationEvent();
	}

	public void Stop()
	{
		cachedAnimation.Stop();
	}

	/// <summary>
	/// This replaces the event frames rather than adding to them. Sorting lets Update stop at the
	/// first frame not yet reached, and duplicate frames fire once each.
	/// </summary>
	public void SetAnimationEvent(params int[] parameters)
	{
		ClearAnimationEvent();

		if (parameters != null)
		{
			for (int i = 0; i < parameters.Length; i++)
			{
				eventFrameList.Add(parameters[i]);
			}
			eventFrameList.Sort();
		}
	}

	public void SetPlayAutomatically(bool auto)
	{
		cachedAnimation.playAutomatically = auto;
	}

	public void ClearAnimationEvent()
	{
		eventFrameList.Clear();
		eventIndex = 0;
		changedEvent = true;
	}

	public void ChangeWeapon(WeaponType weaponType)
	{
		// Replaces the whole Animation component, so clips set earlier are lost; the speed set
		// earlier is applied to the new clips, and no clip is current until the next Play.
		DestroyImmediate(cachedAnimation);
		currentState = null;

		cachedAnimation = gameObject.AddComponent<Animation>();

		// Clips come from the prefab loaded at "Animation/" plus the weapon type name. If that
		// prefab or its Animation is missing, the new component stays empty.
		GameObject obj = ResourceSystem.LoadRef("Animation/" + weaponType.ToString(), gameObject) as GameObject;

		if (obj != null)
		{
			Animation otherAnim = obj.GetComponent<Animation>();

			if (otherAnim != null)
			{
				foreach (AnimationState state in otherAnim)
				{
					cachedAnimation.AddClip(state.clip, state.name);
				}
				UpdateAnimationSpeed();

				cachedAnimation.cullingType			= otherAnim.cullingType;
				cachedAnimation.playAutomatically	= otherAnim.playAutomatically;
				cachedAnimation.animatePhysics		= otherAnim.animatePhysics;

				if (otherAnim.playAutomatically)
				{
					cachedAnimation.clip = cachedAnimation.GetClip(otherAnim.clip.name);
					cachedAnimation.Play();
				}
			}
		}
	}
}
