// Stand-in for the Unity engine: camera, renderers, art, sound and the GUI. Nothing is drawn or heard:
// the renderer keeps a record of each frame's GUI draws, and sprites and sounds keep their state, so
// that the host can show what a player would see and hear.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.objects)
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && go.activeInHierarchy) return c;
                }
                return null;
            }
        }

        // Orthographic: the view is orthographicSize world units from the centre to the top edge.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            return new Vector3(transform.position.x + (p.x - Screen.width / 2f) * unit, transform.position.y + (p.y - Screen.height / 2f) * unit, transform.position.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            return new Vector3(Screen.width / 2f + (w.x - transform.position.x) / unit, Screen.height / 2f + (w.y - transform.position.y) / unit, w.z - transform.position.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Texture2D : Object
    {
        public Texture2D(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class AudioClip : Object
    {
        // Seconds of sound; 0 plays until stopped (music).
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        private bool playing;
        private float started;

        public bool isPlaying { get { return playing && clip != null && (clip.length <= 0 || PlayerLoop.realtime - started < clip.length); } }
        public void Play() { playing = true; started = PlayerLoop.realtime; }
        public void Stop() { playing = false; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight = Color.white;
    }

    public static class GUI
    {
        public struct Draw
        {
            public string texture;
            public Rect rect;
            public Color color;
        }

        public static Color color = Color.white;
        // What OnGUI drew in the last frame, in order.
        public static List<Draw> drawn = new List<Draw>();

        public static void DrawTexture(Rect position, Texture2D image)
        {
            drawn.Add(new Draw { texture = image.name, rect = position, color = color });
        }
    }

    public static class ScreenCapture
    {
        // A blank 1x1 PNG: there is no picture to capture.
        private static readonly byte[] BLANK = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), BLANK);
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // The art is not here: an art path gives a blank texture, or a sprite of one, named after
        // the path's last part. A prefab path gives what the host registered.
        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            return Load(path, typeof(Texture2D));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            if (!loaded.TryGetValue(key, out Object o))
            {
                string n = path.Substring(path.LastIndexOf('/') + 1);
                if (systemTypeInstance == typeof(Sprite)) o = new Sprite { name = n, texture = new Texture2D(n) };
                else o = new Texture2D(n);
                loaded[key] = o;
            }
            return o;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
