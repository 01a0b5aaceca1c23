/*
 * Rotates a target transform around its vertical axis while the user drags this sprite, and
 * switches the sprite's height between two layouts. ResetRotation returns to the taller layout and
 * restores the rotation captured in Awake.
 */
using UnityEngine;

public class DragCharacterRotation : MonoBehaviour 
{
	public Transform targetTransform;

	private UISprite spriteBackground;

	private Quaternion initRotation;

	private bool isCharacter = false;

	void Awake()
	{
		spriteBackground = GetComponent<UISprite>();
		// Captured once so that ResetRotation can restore it, so targetTransform must be assigned
		// before Awake.
		initRotation = targetTransform.localRotation;

		isCharacter = true;
	}

	void OnDrag (Vector2 delta)
	{
		// A drag to the right gives a positive x delta and a negative yaw, and a drag to the left
		// the reverse.
		if(isCharacter)
			targetTransform.Rotate(0, -delta.x, 0);
	}

	public void SlotRotation()
	{
		isCharacter = true;
		spriteBackground.height = 629;
	}

	public void InfoRotation(bool isCharacter)
	{
		this.isCharacter = isCharacter;
		spriteBackground.height = 317;
	}

	public void ResetRotation()
	{
		SlotRotation();
		targetTransform.localRotation = initRotation;
	}
}
