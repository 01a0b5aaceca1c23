/*
 * On click, broadcasts the configured message even when nothing listens for it.
 */
using UnityEngine;

public class BroadcastMessageOnClick : MonoBehaviour
{
	public string message;

	void OnClick()
	{
		Messenger.Broadcast(message, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
