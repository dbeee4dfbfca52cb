// Stand-in for the game engine's API (UnityEngine): Resources, assets loaded by path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Loads what the host registered under a path, else a text file under the output's Resources folder, else a blank placeholder for art and sound.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> s_Placeholders = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_Assets.TryGetValue(path, out Object asset))
            {
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
                return null;
            }
            // Text is read here from .txt, .bytes or .json files beside the program, not from
            // built assets.
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in new[] { ".txt", ".bytes", ".json" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            if (systemTypeInstance == typeof(Sprite) || systemTypeInstance == typeof(AudioClip) || systemTypeInstance == typeof(Texture2D))
            {
                if (!s_Placeholders.TryGetValue((path, systemTypeInstance), out Object blank))
                {
                    // Unity returns null for a missing asset, but here a blank is made once per
                    // path and type and then reused.
                    blank = (Object)Activator.CreateInstance(systemTypeInstance, true);
                    blank.name = Path.GetFileName(path);
                    s_Placeholders[(path, systemTypeInstance)] = blank;
                }
                return blank;
            }
            return null;
        }

        internal static void Clear() { s_Assets.Clear(); s_Placeholders.Clear(); }
    }
}
