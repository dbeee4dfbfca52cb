using System;
using UnityEngine;

namespace Dordevel.Network
{
    public static class Logger
    {
        public static void Write(string message)
        {
            Debug.Log(message);
        }

        public static void WriteError(string message)
        {
            Debug.LogError(message);
        }
    }

    public static class Utils
    {
        public static Int64 GameTimeMillis()
        {
            // UTC wall-clock time in milliseconds counted from year 1, so a daylight-saving change
            // does not shift it; each millisecond is 10,000 ticks.
            return DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
        }
    }
}
