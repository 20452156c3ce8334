// Stand-in for the Unity engine: values, assets, audio, settings, resources and the application.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    // Missing art is a blank placeholder.
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        /// <summary>Not part of Unity's API: the clips this source was told to play, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        /// <summary>
        /// Only records the clip and plays no sound, unlike Unity, which plays it.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public static class Application
    {
        private static string dataPath = ".";

        public static string persistentDataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = value;
                PlayerPrefs.values = null;
            }
        }

        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and the process keeps running, unlike Unity, where the application
        /// shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    // Settings kept in a file under persistentDataPath, so they survive a restart.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] kv = line.Split('\t');
                            values[kv[0]] = kv[1];
                        }
                    }
                }
                return values;
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in values)
            {
                lines.Add(kv.Key + "\t" + kv.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }

        private static string Get(string key) => Values.TryGetValue(key, out string v) ? v : "0";

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => int.Parse(Get(key), CultureInfo.InvariantCulture);
        public static float GetFloat(string key) => float.Parse(Get(key), CultureInfo.InvariantCulture);
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static class Resources
    {
        // A prefab is a blank object named after the path's last part; text is the file under the
        // program's Resources folder.
        public static Object Load(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject))
            {
                // A prefab path always gives a new blank object here, even when no such prefab
                // exists, unlike Unity, which returns the stored prefab or null.
                return new GameObject(name, false);
            }
            if (type == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*") : new string[0];
                return files.Length == 0 ? null : new TextAsset { name = name, text = File.ReadAllText(files[0]) };
            }
            return (Object)Activator.CreateInstance(type);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static int Abs(int a) => Math.Abs(a);
    }
}
