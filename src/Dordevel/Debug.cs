using System;

using UnityEngine;

using Dordevel.Network;

namespace Dordevel {
	/// <summary>
	/// Unity logging that is skipped when DordevelSettings.Logging is false.
	/// </summary>
	public static class Debug {
		public static void Log(string message)
		{
			if (DordevelSettings.Logging)
				UnityEngine.Debug.Log (message);
		}
		
		public static void LogError(System.Object message)
		{
			if (DordevelSettings.Logging)
				UnityEngine.Debug.LogError (message);
		}
	}
}
