// Stand-in for the Unity engine (Unity can't be had here): assets, rendering, physics, sound, input and prefs.
// Art and sound are missing: Resources gives blank placeholders named after their path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
        public Rect rect { get; set; }
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Registers a prefab that Load gives for its path; the object leaves the scene.
        /// </summary>
        public static void AddPrefab(string path, GameObject prefab)
        {
            loaded[path] = Player.MakePrefab(prefab);
        }

        /// <summary>
        /// A registered prefab, else null for a GameObject; any other asset is a blank placeholder, the same one for the same path.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!loaded.ContainsKey(path))
            {
                if (systemTypeInstance == typeof(GameObject))
                {
                    return null;
                }
                Object placeholder = (Object)Activator.CreateInstance(systemTypeInstance);
                placeholder.name = path.Substring(path.LastIndexOf('/') + 1);
                loaded[path] = placeholder;
            }
            return loaded[path];
        }
    }

    public class MeshRenderer : Component
    {
        public Material material { get; set; }

        /// <summary>
        /// A unit cube scaled by lossyScale, at the position.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    public class Collider : Component
    {
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the active collider that the player has under the pointer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            Collider hit = Player.ColliderUnderPointer;
            hitInfo = new RaycastHit();
            if (hit == null || !hit.gameObject.activeInHierarchy)
            {
                return false;
            }
            hitInfo.collider = hit;
            return true;
        }
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();

        public Camera()
        {
            cameras.Add(this);
        }

        /// <summary>
        /// The first active camera.
        /// </summary>
        public static Camera main
        {
            get
            {
                cameras.RemoveAll(camera => camera == null);
                return cameras.Find(camera => camera.enabled && camera.gameObject.activeInHierarchy);
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(transform.position, transform.forward);
        }
    }

    /// <summary>
    /// The speaker is the console: each Play prints the clip's name and the volume.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        /// <summary>
        /// A blank clip has no length: only a looping one goes on playing.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            Console.WriteLine("sound: " + (clip != null ? clip.name : "none") + " at " + volume.ToString("0.##", CultureInfo.InvariantCulture));
            isPlaying = loop;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public Vector2 rawPosition { get; set; }

        public Vector2 deltaPosition { get; set; }
    }

    /// <summary>
    /// Set by the player; button changes, the wheel and touches last one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }

        public static Vector2 mouseScrollDelta { get; set; }

        public static Touch[] touches { get; set; } = new Touch[0];

        public static bool mouseButtonDown { get; set; }

        public static bool mouseButtonUp { get; set; }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseButtonDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseButtonUp;
        }

        internal static void EndFrame()
        {
            mouseButtonDown = false;
            mouseButtonUp = false;
            mouseScrollDelta = new Vector2(0f, 0f);
            touches = new Touch[0];
        }
    }

    /// <summary>
    /// Kept in memory; read at start from the file that UNITY_PLAYERPREFS names (default PlayerPrefs.txt), written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt"; }
        }

        static PlayerPrefs()
        {
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts[1] == "int")
                {
                    values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                }
                else if (parts[1] == "float")
                {
                    values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                }
                else
                {
                    values[parts[0]] = parts[2];
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int found ? found : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out object value) && value is float found ? found : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string found ? found : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                lines.Add(pair.Key + "\t" + type + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }
}
