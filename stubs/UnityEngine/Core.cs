// Stand-in for Unity's static services as the game calls them: Time, Input, Screen, Debug,
// PlayerPrefs (kept in a file), Resources, Application, LayerMask, AsyncOperation and the
// inspector attributes, which are declarations only.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Time advances only when Engine.Step runs, by a fixed frame length each time. Input holds at
    /// most one key down and one key up per frame, where Unity tracks every key. PlayerPrefs live
    /// in a tab-separated text file named by Engine.PrefsFile, instead of Unity's per-platform
    /// store.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Return, Escape,
    }

    public static class Input
    {
        internal static KeyCode down, up;

        public static bool GetKeyDown(KeyCode key)
        {
            return key == down;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return key == up;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1280 by 720, where Unity reports the real window or display size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Ints and strings in memory, read from Engine.PrefsFile on first use and written back by
    /// Save and on quit.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (Engine.PrefsFile != null && File.Exists(Engine.PrefsFile))
                    {
                        foreach (var line in File.ReadAllLines(Engine.PrefsFile))
                        {
                            var parts = line.Split('\t');
                            if (parts.Length == 3)
                            {
                                values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : (object)parts[2];
                            }
                        }
                    }
                }
                return values;
            }
        }

        internal static void Forget()
        {
            values = null;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void Save()
        {
            if (Engine.PrefsFile == null)
            {
                return;
            }
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "string") + "\t" + pair.Value);
            }
            File.WriteAllLines(Engine.PrefsFile, lines);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The assets registered under the folder; for a component type, that component of each.
        /// </summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var found = new List<Object>();
            List<Object> assets;
            if (Engine.resources.TryGetValue(path, out assets))
            {
                foreach (var asset in assets)
                {
                    var go = asset as GameObject;
                    Object match = go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)
                        ? go.components.Find(systemTypeInstance.IsInstanceOfType)
                        : systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
                    if (match != null)
                    {
                        found.Add(match);
                    }
                }
            }
            return found.ToArray();
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Quit();
        }
    }

    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "MapTarget" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layers, layerName);
        }
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        internal int sceneIndex;
    }

    public class PropertyAttribute : Attribute
    {
    }

    public class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// Min and max are dropped here; Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
