using System;
using System.Collections.Generic;

public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER,
}

/// <summary>
/// The event table shared by every Messenger arity, and the checks around it. An event name is
/// in the table while it has listeners (Messenger reads the entry before combining, so adding
/// or removing puts the name in first); it leaves when the last one is removed.
/// </summary>
static public class MessengerInternal
{
	static public readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	/// <summary>
	/// A broadcast without a mode throws when nobody listens.
	/// </summary>
	public const MessengerMode DEFAULT_MODE = MessengerMode.REQUIRE_LISTENER;

	static public void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
	{
		Delegate d;
		if (!eventTable.TryGetValue(eventType, out d))
		{
			eventTable.Add(eventType, null);
		}
		else if (d != null && d.GetType() != listenerBeingAdded.GetType())
		{
			throw new InvalidOperationException(string.Format("Messenger: listener of type {0} added to event \"{1}\", whose listeners are of type {2}.", listenerBeingAdded.GetType().Name, eventType, d.GetType().Name));
		}
	}

	/// <summary>
	/// Removing a listener from an event that has none does nothing.
	/// </summary>
	static public void OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
	{
		Delegate d;
		if (!eventTable.TryGetValue(eventType, out d))
		{
			eventTable.Add(eventType, null);
		}
		else if (d != null && d.GetType() != listenerBeingRemoved.GetType())
		{
			throw new InvalidOperationException(string.Format("Messenger: listener of type {0} removed from event \"{1}\", whose listeners are of type {2}.", listenerBeingRemoved.GetType().Name, eventType, d.GetType().Name));
		}
	}

	static public void OnListenerRemoved(string eventType)
	{
		if (eventTable[eventType] == null)
		{
			eventTable.Remove(eventType);
		}
	}

	static public void OnBroadcasting(string eventType, MessengerMode mode)
	{
		if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType))
		{
			throw new InvalidOperationException(string.Format("Messenger: event \"{0}\" broadcast with no listener.", eventType));
		}
	}

	static public Exception CreateBroadcastSignatureException(string eventType)
	{
		return new InvalidOperationException(string.Format("Messenger: event \"{0}\" broadcast with arguments its listeners don't take.", eventType));
	}
}
