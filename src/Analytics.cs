using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Writes each event and its parameters as one log line.
/// </summary>
public static class Analytics
{
	public static void LogEvent(string name, Dictionary<string, object> parameters)
	{
		string values = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
		Debug.Log("Analytics: " + name + " {" + values + "}");
	}
}
