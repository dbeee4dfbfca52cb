// Stand-in for the game engine's API (UnityEngine): the running application.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        /// <summary>
        /// Fixed at Android in this stub; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static string bundleIdentifier { get { return "com.example.dogfight"; } }

        /// <summary>Russian when LC_ALL (or else LANG) starts with "ru", else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG");
                return lang != null && lang.StartsWith("ru", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Russian : SystemLanguage.English;
            }
        }

        /// <summary>
        /// Only prints the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }

        public static void Quit() { EngineLoop.QuitRequested = true; }
    }
}
