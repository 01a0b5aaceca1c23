using UnityEngine;

/// <summary>
/// Movement stick. Dragging steers the player with the stick direction (the actor turns it
/// relative to the camera); `current` is the most recently enabled stick.
/// </summary>
public class PlayerJoystick : MonoBehaviour
{
	public static PlayerJoystick current = null;

	[SerializeField]
	private float radius = 100f;

	private ClientActor owner;
	private Vector2 offset = Vector2.zero;
	private bool isPressed;
	private bool isMoving;

	void OnEnable()
	{
		current = this;
	}

	void OnDisable()
	{
		if (current == this)
			current = null;
	}

	public void SetupPlayer(ClientActor actor, PlayerCamera camera)
	{
		Release();
		owner = actor;
	}

	public void OnPress(bool pressed)
	{
		if (pressed)
		{
			isPressed = true;
			offset = Vector2.zero;
		}
		else
		{
			Release();
		}
	}

	public void OnDrag(Vector2 delta)
	{
		if (!isPressed || owner == null)
			return;

		offset = offset + delta;
		float length = (float)System.Math.Sqrt(offset.x * offset.x + offset.y * offset.y);
		if (length <= 0f)
			return;

		// The stick stops at its rim; only the direction steers.
		if (length > radius)
			offset = offset * (radius / length);

		owner.moveDirection = new Vector3(offset.x / length, 0f, offset.y / length);

		if (!isMoving)
		{
			isMoving = true;
			owner.ChangeState("run");
		}
	}

	/// <summary>
	/// Recentres the stick; a player it was moving stops in the non-battle idle state.
	/// </summary>
	public void Release()
	{
		isPressed = false;
		offset = Vector2.zero;

		if (isMoving && owner != null)
		{
			owner.moveDirection = Vector3.zero;
			owner.ChangeState("nonbattle_idle");
		}
		isMoving = false;
	}
}
