/*
 * A string-keyed messenger for the Callback delegates of Delegates.cs: Broadcast runs every handler
 * added under that name. A handler is held once however often it is added. Handlers of a scene
 * that has been left stay added (MapButtonItem never removes its own), so one whose object was
 * destroyed is dropped instead of run.
 */
using System.Collections.Generic;

public static class Messenger
{
	static Dictionary<string, List<Callback>> listeners = new Dictionary<string, List<Callback>>();

	public static void AddListener(string eventType, Callback handler)
	{
		List<Callback> list;
		if (!listeners.TryGetValue(eventType, out list))
		{
			list = new List<Callback>();
			listeners[eventType] = list;
		}
		if (!list.Contains(handler))
		{
			list.Add(handler);
		}
	}

	public static void RemoveListener(string eventType, Callback handler)
	{
		List<Callback> list;
		if (listeners.TryGetValue(eventType, out list))
		{
			list.Remove(handler);
		}
	}

	public static void Broadcast(string eventType)
	{
		List<Callback> list;
		if (!listeners.TryGetValue(eventType, out list))
		{
			return;
		}
		// A copy, as handlers may add or remove listeners while they run.
		foreach (Callback handler in list.ToArray())
		{
			UnityEngine.Object owner = handler.Target as UnityEngine.Object;
			if (handler.Target is UnityEngine.Object && owner == null)
			{
				list.Remove(handler);
				continue;
			}
			handler();
		}
	}
}
