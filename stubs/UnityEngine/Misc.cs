// Stand-in for the rest of the Unity engine that the game's scripts call: Camera, Screen, Input,
// Time, Debug, Animator, ParticleSystem, Renderer, Material, Sprite, Resources, PlayerPrefs and
// WaitForSeconds. No rendering, sound or device: each keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;
        /// <summary>
        /// Unlike Unity, where Camera.current is set only while a camera renders, this gives the
        /// first live object's camera at any time.
        /// </summary>
        public static Camera current => Engine.objects.Where(o => !o.destroyed && o.Live).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);

        // An orthographic camera: the screen point's place on the plane at depth z.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float height = 2 * orthographicSize, width = height * Screen.width / Screen.height;
            var local = new Vector3((p.x / Screen.width - 0.5f) * width, (p.y / Screen.height - 0.5f) * height, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed here; Unity reports the real display size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Input
    {
        internal static bool tapped;
        public static bool GetMouseButtonDown(int button) => button == 0 && tapped;
        /// <summary>
        /// The pointer never moves from the middle, a third of the way up, unlike Unity's real
        /// pointer position.
        /// </summary>
        public static Vector3 mousePosition => new Vector3(Screen.width / 2f, Screen.height / 3f, 0);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at Unity's default; in Unity this value can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Debug
    {
        // The player log goes to standard error.
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public int playing;
        /// <summary>
        /// Only records the hash and ignores the layer; no state is played, as it would be in
        /// Unity.
        /// </summary>
        public void Play(int stateNameHash, int layer) => playing = stateNameHash;
        public static int StringToHash(string name) => name.Aggregate(17, (hash, c) => hash * 31 + c);
    }

    public class ParticleSystem : Component
    {
        public struct MainModule { public float duration; }
        public MainModule main = new MainModule { duration = 1 };
        public bool enableEmission = true;
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        /// <summary>
        /// A unit cube at the transform, whatever the mesh; Unity's bounds follow the mesh.
        /// </summary>
        public Bounds bounds => transform.BoxBounds(Vector3.zero, Vector3.one);
    }

    public class Material : Object { }
    public class Sprite : Object { }
    public sealed class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // The art is not in the project: each path gives a blank asset holding a T.
        public static T Load<T>(string path) where T : Object
        {
            // Unlike Unity, where a missing path gives null, any path gives an object.
            if (loaded.TryGetValue(path, out Object found) && found is T asset) return asset;
            // The scripts load only components.
            Object made = new GameObject(path.Split('/').Last()) { asset = true }.AddComponent(typeof(T));
            return (T)(loaded[path] = made);
        }
    }

    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.txt";
        static Dictionary<string, object> prefs;

        // The file that Save writes and the next run reads; the host may name another.
        public static string File
        {
            get => file;
            set { file = value; prefs = null; }
        }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (System.IO.File.Exists(file))
                    foreach (string[] p in System.IO.File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                        prefs[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                return prefs;
            }
        }

        static T Get<T>(string key, T defaultValue) => Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void DeleteAll() => Prefs.Clear();

        public static void Save() => System.IO.File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t"
            + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
    }
}
