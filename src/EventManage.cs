/*
 * Keeps one multicast delegate per EventKey, so any number of listeners can receive an object
 * payload when that key is invoked. Awake must run before any listener is added, because the
 * dictionary is created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManage : BaseManage<EventManage>
{
	private Dictionary<EventKey, Action<object>> eventDictionary;
	public void Awake()
	{
		eventDictionary = new Dictionary<EventKey, Action<object>> ();
	}
	
	public void AddEventListener(EventKey key, Action<object> action)
	{
		if (eventDictionary.ContainsKey (key)) {
			// A second listener for the same key is chained onto the first one, not put in its
			// place.
			eventDictionary[key] += action;
		}
		else
		{
			eventDictionary.Add(key, action);
		}
	}

	/// <summary>
	/// Drops every listener registered under the key at once; there is no way to remove a single
	/// listener.
	/// </summary>
	public void clearEventListener(EventKey key)
	{
		if (eventDictionary.ContainsKey (key)) {
			eventDictionary[key] = null;
			eventDictionary.Remove(key);
		}
	}
	
	
	public void InvokeEvent(EventKey key, object obj)
	{
		// Keys with no listeners are silently ignored.
		if (eventDictionary.ContainsKey (key))
		{
			eventDictionary[key](obj);
		}
	}
}
