// Stand-in for the Unity engine: input, screen, application, saved preferences, time, random
// numbers, the log and 2D colliders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode { None, Space, Escape }

    public static class Input
    {
        // Set by the player loop for the current frame.
        internal static bool down, held, up;
        internal static KeyCode keyUp;
        public static Vector3 mousePosition;

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == keyUp; }
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown }

    public static class Screen
    {
        public static int width = 640;
        public static int height = 960;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public enum SystemLanguage { English, Japanese, Spanish, Portuguese }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "alpaka");

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
                {
                    case "ja": return SystemLanguage.Japanese;
                    case "es": return SystemLanguage.Spanish;
                    case "pt": return SystemLanguage.Portuguese;
                    default: return SystemLanguage.English;
                }
            }
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerLoop.quit = true;
        }
    }

    // Kept in a file under persistentDataPath, one "key<TAB>i|s<TAB>value" a line.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] p = line.Split('\t', 3);
                            values[p[0]] = p[1] == "i" ? int.Parse(p[2]) : (object)p[2];
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static string GetString(string key) { return Values.TryGetValue(key, out object v) && v is string s ? s : string.Empty; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new List<string>();
            foreach (var kv in Values) lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get { return PlayerLoop.STEP * timeScale; } }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public static class Physics2D
    {
        // The nearest to the camera (smallest z) of the active colliders at the point whose layer
        // is in layerMask.
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            Collider2D hit = null;
            foreach (GameObject go in PlayerLoop.objects)
            {
                BoxCollider2D c = go.GetComponent<BoxCollider2D>();
                if (c == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                Vector3 p = go.transform.position;
                Vector3 s = go.transform.lossyScale;
                if (Math.Abs(point.x - p.x) <= c.size.x * Math.Abs(s.x) / 2 && Math.Abs(point.y - p.y) <= c.size.y * Math.Abs(s.y) / 2
                    && (hit == null || p.z < hit.transform.position.z)) hit = c;
            }
            return hit;
        }
    }
}
