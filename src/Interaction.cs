/*
 * Gives the player one active interaction target at a time, choosing by squared distance; an
 * interaction becomes a candidate while an object tagged "Player" is inside its trigger. Each
 * candidate checks the shared static current in Update and takes it over when its player is at
 * least as close as the holder's player. Taking over deactivates the previous holder first.
 * Activation and deactivation pass a flag to every element's ChangeMaterial and Play, then raise
 * the matching callback. Start must run before the elements are used, since it initializes them
 * with this GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 상호작용을 위한 오브젝트
/// </summary>
public class Interaction : MonoBehaviour
{
	[HideInInspector]
	public Collider col;

	/// <summary>
	/// 상호작용 이벤트 
	/// </summary>
	public Callback onEvent;

	/// <summary>
	/// 상호작용 활성 이벤트 
	/// </summary>
	public Callback onInteractionActive;

	/// <summary>
	/// 상호작용 비활성 이벤트 
	/// </summary>
	public Callback onInteractionDeActive;

	public InteractionType type;

	public bool showInteractionUI = true;

	public List<InteractionElement> elementList = new List<InteractionElement>();

	public Vector3 iconOffset = Vector3.zero;

	[HideInInspector]
	public float targetDistance;

	[HideInInspector]
	public Transform cachedTransform;

	protected Transform targetTransform;

	/// <summary>
	/// Shared by every instance; holds the interaction that is active now, or null when none is.
	/// </summary>
	public static Interaction current = null ;
	
	public bool isInteraction 
	{
		get
		{ 
			return current == this ; 
		}
	}

	protected virtual void Awake()
	{
		cachedTransform = transform;

	}

	protected virtual void Start()
	{
		// Only the first SphereCollider among this object's colliders is kept in col; if there is
		// none, col keeps its previous value.
		var colliders = GetComponents<Collider>();
		if (colliders != null)
		{
			for (int i = 0; i < colliders.Length; ++i)
			{
				if (colliders[i] is SphereCollider)
				{
					col = colliders[i];
					break;
				}
			}
		}

		for (int i = 0; i < elementList.Count; ++i)
		{
			elementList[i].Initialize(gameObject);
		}
	}

	protected virtual void OnDestroy()
	{
		if (showInteractionUI)
		{
		}
	}

	public virtual void InteractionEvent()
	{
		if (onEvent != null)
		{
			onEvent();
		}
	}

	protected virtual void OnTriggerEnter(Collider collider)
	{
		// Colliders with any other tag are ignored, so only the player sets or clears the target.
		if (collider.tag.CompareTo("Player") == 0)
		{
			targetTransform = collider.transform;
		}
	}

	protected virtual void OnTriggerExit(Collider collider)
	{
		if (collider.tag.CompareTo("Player") == 0)
		{
			targetTransform = null;
		}
	}

	void Update()
	{
		if (targetTransform != null)
		{
			// Squared distance skips a square root and still orders candidates correctly; an
			// offset of (3,0,4) stores 25, not 5.
			targetDistance = (targetTransform.position - cachedTransform.position).sqrMagnitude;

			if(current != this)
			{ 
					// With no holder, this instance claims the slot first, so the comparison below
					// is against itself, passes, and activates it.
					if(current == null)
					{
						current = this;
					}

				// A tie goes to the newcomer. current.targetDistance is the value the holder
				// stored in its own most recent Update.
				if(targetDistance <= current.targetDistance)
				{ 
					if(current != this)
					{
						current.InteractionDeActive();
						current = this;
					}
				
					InteractionActive();
				}
			}
		}
		else if(current == this)
		{
			// The player left the trigger while this one held the slot, so the slot is released
			// before deactivation runs.
			current = null;
			targetTransform = null;
			InteractionDeActive();
		}
	}

	public void InteractionActive()
	{
		ChangeMaterial(true);

		for (int i = 0; i < elementList.Count; ++i)
		{
			elementList[i].Play(true);
		}

		if (onInteractionActive != null)
		{
			onInteractionActive();
		}

		if (showInteractionUI)
		{
		}
	}

	public void InteractionDeActive()
	{
		ChangeMaterial(false);

		for (int i = 0; i < elementList.Count; ++i)
		{
			elementList[i].Play(false);
		}

		if (onInteractionDeActive != null)
		{
			onInteractionDeActive();
		}

		if (showInteractionUI)
		{
		}
	}

	public void ChangeMaterial(bool change)
	{
		for (int i = 0; i < elementList.Count; ++i)
		{
			elementList[i].ChangeMaterial(change);
		}
	}
}
