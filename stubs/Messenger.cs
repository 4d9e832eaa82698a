// Stand-in for the Advanced C# Messenger: keeps listeners by message name.
using System;
using System.Collections.Generic;

public delegate void Callback();

public static class Messenger
{
	static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Callback handler)
	{
		eventTable.TryGetValue(eventType, out Delegate d);
		eventTable[eventType] = Delegate.Combine(d, handler);
	}

	public static void Cleanup()
	{
		eventTable.Clear();
	}
}
