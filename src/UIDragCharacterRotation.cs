/*
 * Forwards each drag delta as a "CharacterRotation" broadcast that needs no listener.
 */
using UnityEngine;

public class UIDragCharacterRotation : MonoBehaviour
{
	void OnDrag(Vector2 delta)
	{
		Messenger<Vector2>.Broadcast("CharacterRotation", delta, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
