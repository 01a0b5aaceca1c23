/*
 * Plays a list of timed steps on scene objects and then fires a finish callback. On Awake,
 * Sequence sorts its SequenceElement list by time. On enable it resets every element and starts a
 * coroutine that runs each element's Play in order as accumulated GameTime.deltaTime reaches that
 * element's time. SequenceElement holds the settings for every step kind: Play applies the step
 * and Reset puts the object back, with CheckComponent caching the Animation or UITweener
 * components it needs. Particle and Sound steps keep their spawned instance so Reset can despawn
 * it into the same pool.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class Sequence : MonoBehaviour
{
	public bool autoDisableReset = true;

	public List<SequenceElement> list = new List<SequenceElement>();

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	[HideInInspector]
	public bool isPlay;

	[HideInInspector]
	public float finishedCallDelay;

	int index;

	float elapsedTime;

	SequenceElement current;

	void Awake()
	{
		// A negative delay is clamped to zero before WaitForSeconds uses it.
		finishedCallDelay = Mathf.Max(0, finishedCallDelay);

		// The coroutine walks the list by index, so it must be in time order; List.Sort is not
		// stable, so elements with equal times may swap places.
		list.Sort(delegate(SequenceElement a, SequenceElement b) { 
			return a.time.CompareTo(b.time);
		});
	}

	void OnEnable()
	{
		// Every element is reset before playing, so each step starts from its undone state.
		Reset();
		Play();
	}

	void OnDisable() {
		// Clearing the flag lets the next OnEnable start a new coroutine through Play.
		isPlay = false;

		if(autoDisableReset) {
			Reset();
		}
	}

	public List<SequenceElement> FindList(SequenceType type)
	{
		return list.FindAll(delegate (SequenceElement s) { 
			return s.type == type;
		});
	}

	public SequenceElement Find(int index)
	{
		// An index at or past the end returns null.
		if(index < list.Count) {
			return list[index];
		}

		return null;
	}

	public void Reset()
	{
		for(int i = 0; i < list.Count; i++)
		{
			list[i].Reset();
		}
	}

	public void Play()
	{
		// isPlay becomes true only after the coroutine's first yield, one frame later.
		if(!isPlay) {
			StartCoroutine(SequenceUpdate());
		}
	}

	IEnumerator SequenceUpdate()
	{
		yield return null;

		isPlay = true;

		if(list.Count > 0) {
			index = 0;
			elapsedTime = 0;
			current = list[index];

			while(current != null)
			{
				// Times are measured from the start of the run, not from the previous step: for
				// times 0.5 and 1.0, the second fires at 1.0 seconds total, not 1.5.
				elapsedTime += GameTime.deltaTime;
				if(elapsedTime >= current.time)
				{
					// Only one element fires per pass, so several elements with the same time fire
					// on consecutive frames.
					current.Play();

					index++;
					// Running past the end sets current to null, which ends the loop.
					current = index < list.Count ? list[index] : null;
				}
				
				yield return null;
			}
		}
		
		// The delay and onFinished also run when the list is empty.
		yield return new WaitForSeconds(finishedCallDelay);
		EventDelegate.Execute(onFinished);

		isPlay = false;
	}
}

[System.Serializable]
[ExecuteInEditMode]
public class SequenceElement
{
	public enum AnimationType
	{
		Play,
		PlayQueued, 
		CrossFade,
		CrossFadeQueued
	}

	public bool folder;

	//base parameter
	public SequenceType type;
	public float time;

	//target object
	public GameObject targetObject;

	//animation paramter
	public AnimationType animationType = AnimationType.CrossFade;
	public string animationName;
	public bool isForward = true;
	public float crossfadeTime;
	Animation targetAnimation;

	//tween parameter
	UITweener[] targetTweens;
	
	//callback parameter
	public bool callbackFolder;
	public List<EventDelegate> callbackList = new List<EventDelegate>();

	//transform parameter
	public bool isLocal = true;
	public Vector3 postion;
	public Vector3 rotation;
	public Vector3 scale = Vector3.one;

	//particle paramter
	Transform spawnTransform;

	// Talk element
	public int dialogueId;
	public bool showDialog = true;
	public bool showMonologue = true;
	public float autoDeactiveTime = 1.0f;

	// Effect
	public int startSequence;
	public int endSequence;

	public bool startCallbackFolder;
	public bool endCallbackFolder;

	/// <summary>
	/// Components are looked up once and cached, only for Animation and Tween steps.
	/// </summary>
	public void CheckComponent()
	{
		switch(type) {
		case SequenceType.Aniamtion:
			if(targetAnimation == null) {
				targetAnimation = targetObject.GetComponent<Animation>();
			}
			break;
		case SequenceType.Tween:
			if(targetTweens == null) {
				targetTweens = targetObject.GetComponents<UITweener>();
			}
			break;
		}
	}

	public void Play()
	{
		CheckComponent();
		switch(type)
		{
		case SequenceType.ActiveObject:
			targetObject.SetActive(true);
			break;
		case SequenceType.DeactiveObject:
			targetObject.SetActive(false);
			break;
		case SequenceType.Tween:
			for(int i = 0; i < targetTweens.Length; i++)
			{
				targetTweens[i].enabled = true;
				if(isForward) {
					targetTweens[i].PlayForward();
				}
				else {
					targetTweens[i].PlayReverse();
				}
			}
			break;
		case SequenceType.Aniamtion:
			switch(animationType)
			{
			case AnimationType.Play: //stop and play.
				targetAnimation.Stop();
				targetAnimation.Play(animationName);
				break;
			case AnimationType.PlayQueued:
				targetAnimation.PlayQueued(animationName);
				break;
			case AnimationType.CrossFade:
				targetAnimation.CrossFade(animationName, crossfadeTime);
				break;
			case AnimationType.CrossFadeQueued:
				targetAnimation.CrossFadeQueued(animationName, crossfadeTime);
				break;
			}
			break;
		case SequenceType.Callback:
			EventDelegate.Execute(callbackList);
			break;
			
		case SequenceType.Transform:
			if(isLocal)
			{
				targetObject.transform.localPosition = postion;
				targetObject.transform.localRotation = Quaternion.Euler(rotation);
				targetObject.transform.localScale = scale;
			}
			else 
			{
				targetObject.transform.position = postion;
				targetObject.transform.rotation = Quaternion.Euler(rotation);
				// Scale is always set locally, even in world mode.
				targetObject.transform.localScale = scale;
			}
			break;

		case SequenceType.Particle:
			// The spawned instance is kept so Reset can despawn it into the same pool.
			spawnTransform = PoolManager.Pools["Particle"].Spawn(targetObject);
			break;

		case SequenceType.Sound:
			spawnTransform = PoolManager.Pools["Sound"].Spawn(targetObject);
			break;
		}
	}

	/// <summary>
	/// Reset mirrors Play: an ActiveObject step deactivates its target, and a DeactiveObject step
	/// reactivates it.
	/// </summary>
	public void Reset()
	{
		CheckComponent();
		switch(type)
		{
		case SequenceType.ActiveObject:
			if(targetObject != null)
			{
				targetObject.SetActive(false);
			}
			break;
		case SequenceType.DeactiveObject:
			if(targetObject != null)
			{
				targetObject.SetActive(true);
			}
			break;
		case SequenceType.Tween:
			if(targetTweens != null)
			{
				for(int i = 0; i < targetTweens.Length; i++)
				{
					if(targetTweens[i] != null)
					{
						if(isForward) {
							// The factor is set to the tween's start point and the tween is then
							// disabled, so the target rests where Play will begin.
							targetTweens[i].tweenFactor = 0;
							targetTweens[i].PlayReverse();
						}
						else {
							targetTweens[i].tweenFactor = 1;
							targetTweens[i].PlayForward();
						}
						
						targetTweens[i].enabled = false;
					}
				}
			}
			break;
		case SequenceType.Aniamtion:
			// The object returns to its default clip by a crossfade.
			if(targetAnimation.clip != null) {
				targetAnimation.CrossFade(targetAnimation.clip.name);
			}
			break;

		case SequenceType.Particle:
			if(spawnTransform != null)
			{
				PoolManager.Pools["Particle"].Despawn(spawnTransform);
				spawnTransform = null;
			}
			break;

		case SequenceType.Sound:
			if(spawnTransform != null)
			{
				PoolManager.Pools["Sound"].Despawn(spawnTransform);
				spawnTransform = null;
			}
			break;
		}
	}
}
