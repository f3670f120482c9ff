// Stand-in for the Flurry analytics plugin: prints the sessions and events it is given.
using System;
using System.Collections.Generic;

/// <summary>
/// Only prints sessions and events and ignores the API key, where Flurry itself sends them to its
/// analytics service.
/// </summary>
public class FlurryAgent
{
	static FlurryAgent instance;

	public static FlurryAgent Instance
	{
		get
		{
			if (instance == null)
				instance = new FlurryAgent();
			return instance;
		}
	}

	public void onStartSession(string apiKey)
	{
		Console.WriteLine("Analytics session started");
	}

	public void onEndSession()
	{
		Console.WriteLine("Analytics session ended");
	}

	public void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> kv in parameters)
			pairs.Add(kv.Key + "=" + kv.Value);
		Console.WriteLine("Analytics event: " + eventName + " " + string.Join(", ", pairs));
	}
}
