// Stand-in for Unity's services and plain components: Application, PlayerPrefs, Resources, Physics
// and colliders, Camera, audio, animation, particles, projector, device calls, Debug and Gizmos.
// Nothing is drawn or heard; device and OS calls are printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public static class Application
    {
        static int _targetFrameRate;

        /// <summary>
        /// A fixed folder under the system temp path here. Unity gives a per-application folder
        /// that depends on the platform.
        /// </summary>
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-stand-in");
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        public static int loadedLevel { get; internal set; } = -1;

        /// <summary>At the end of the frame the scene goes and the level's builder runs.</summary>
        public static void LoadLevel(int index) => Engine.RequestLevel(index);
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);

        public static int targetFrameRate
        {
            get { return _targetFrameRate; }
            set { _targetFrameRate = value; Console.WriteLine("Application.targetFrameRate = " + value); }
        }
    }

    public enum SystemLanguage { English = 10, French = 14, German = 15, Russian = 30, Spanish = 34, Unknown = 42 }

    /// <summary>Kept in memory by type, written to persistentDataPath by Save and read back on first use.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Data
        {
            get
            {
                if (data == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    data = new Dictionary<string, object>();
                    if (File.Exists(loadedFrom))
                        foreach (var line in File.ReadAllLines(loadedFrom))
                        {
                            var p = line.Split('\t');
                            string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
                            data[key] = p[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
                                : p[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                        }
                }
                return data;
            }
        }

        internal static void Forget() { data = null; }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value;
        public static void SetFloat(string key, float value) => Data[key] = value;
        public static void SetString(string key, string value) => Data[key] = value;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) => Data.Remove(key);
        public static void DeleteAll() => Data.Clear();

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Data.Select(p =>
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t"
                + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }

    /// <summary>
    /// Reads the Resources folder copied beside the game. A ScriptableObject asset is a folder named
    /// as the asset; its text files fill its TextAsset[] field.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            string full = Path.Combine(Root, path);
            if (Directory.Exists(full)) return typeof(ScriptableObject).IsAssignableFrom(type) ? Asset(full, type) : null;
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            // Only text is read from a file. Asking for any other type, such as a Sprite or an
            // AudioClip, gives null here, where Unity would load that asset.
            return file != null && type.IsAssignableFrom(typeof(TextAsset)) ? Text(file) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string full = Path.Combine(Root, path);
            if (!Directory.Exists(full)) return new T[0];
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
                return Directory.GetDirectories(full).OrderBy(d => d).Select(d => Asset(d, typeof(T))).OfType<T>().ToArray();
            return Directory.GetFiles(full).OrderBy(f => f).Select(Text).OfType<T>().ToArray();
        }

        static Object Text(string file) => Cached(file, () => new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) });

        static Object Asset(string dir, Type type) => Cached(dir, () =>
        {
            var asset = ScriptableObject.CreateInstance(type);
            asset.name = Path.GetFileName(dir);
            var field = type.GetFields().FirstOrDefault(f => f.FieldType == typeof(TextAsset[]));
            field?.SetValue(asset, Directory.GetFiles(dir).OrderBy(f => f).Select(Text).Cast<TextAsset>().ToArray());
            return asset;
        });

        static Object Cached(string key, Func<Object> make) => cache.TryGetValue(key, out var o) ? o : cache[key] = make();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// No Awake or OnEnable is called on the new instance here, unlike Unity's CreateInstance,
        /// which calls both.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Engine.Report(exception);
    }

    public static class Gizmos
    {
        internal static readonly List<(Vector3, Vector3)> lines = new List<(Vector3, Vector3)>();
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to));
    }

    // Physics, plain: spheres and axis-aligned boxes at their objects' positions.
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Vector3 center;
        /// <summary>
        /// The offset is added in world axes, with no rotation or scale. In Unity, center is local
        /// to the transform, and radius and size also grow with its scale.
        /// </summary>
        internal Vector3 Center => transform.position + center;
        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public void Sleep() { }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();

        /// <summary>Whether rays meet trigger colliders: a project setting, on by default.</summary>
        public static bool queriesHitTriggers = true;

        /// <summary>The nearest collider that the ray meets; a ray that starts inside a collider misses it.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (var c in Colliders().Where(c => queriesHitTriggers || !c.isTrigger))
            {
                float t = Hit(c, ray);
                if (t >= 0 && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) };
                }
            }
            return hitInfo.collider != null;
        }

        static float Hit(Collider c, Ray ray)
        {
            Vector3 o = ray.origin - c.Center, d = ray.direction;
            if (c is SphereCollider s)
            {
                float b = Vector3.Dot(o, d), cc = o.sqrMagnitude - s.radius * s.radius, disc = b * b - cc;
                return cc < 0 || disc < 0 ? -1 : -b - Mathf.Sqrt(disc);
            }
            Vector3 half = ((BoxCollider)c).size / 2;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hh = { half.x, half.y, half.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f) { if (Math.Abs(oo[i]) > hh[i]) return -1; continue; }
                float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmax < tmin || tmin < 0 ? -1 : tmin;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is BoxCollider && b is SphereCollider) return Overlap(b, a);
            if (a is SphereCollider sa)
            {
                if (b is SphereCollider sb) return Vector3.Distance(a.Center, b.Center) < sa.radius + sb.radius;
                Vector3 h = ((BoxCollider)b).size / 2, p = a.Center - b.Center;
                var closest = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
                return (p - closest).magnitude < sa.radius;
            }
            Vector3 ha = ((BoxCollider)a).size / 2, hb = ((BoxCollider)b).size / 2, dc = a.Center - b.Center;
            return Math.Abs(dc.x) < ha.x + hb.x && Math.Abs(dc.y) < ha.y + hb.y && Math.Abs(dc.z) < ha.z + hb.z;
        }

        /// <summary>Trigger events for pairs that began or stopped overlapping since the last step.</summary>
        internal static void Step()
        {
            var cols = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if ((cols[i].isTrigger || cols[j].isTrigger) && cols[i].gameObject != cols[j].gameObject && Overlap(cols[i], cols[j]))
                        now.Add((cols[i], cols[j]));
            // Only enter and exit are raised. Unity also sends OnTriggerStay on every physics step
            // while a pair keeps overlapping.
            foreach (var p in now.Where(p => !pairs.Contains(p)).ToList()) Notify(p, "OnTriggerEnter");
            foreach (var p in pairs.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live).ToList()) Notify(p, "OnTriggerExit");
            pairs.Clear();
            pairs.UnionWith(now);
        }

        static void Notify((Collider, Collider) p, string message)
        {
            foreach (var (self, other) in new[] { (p.Item1, p.Item2), (p.Item2, p.Item1) })
                foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (self.Live && !mb.destroyed) Engine.Call(mb, message, other, true);
        }
    }

    /// <summary>Looks straight down; a perspective camera from its position, an orthographic one in parallel rays.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float orthographicSize = 5;
        public bool orthographic;

        public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        public static Camera main => Engine.objects
            .Where(g => !g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Scale => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Ray ScreenPointToRay(Vector3 position)
        {
            float u = (position.x - pixelWidth / 2f) / (pixelHeight / 2f) * Scale;
            float v = (position.y - pixelHeight / 2f) / (pixelHeight / 2f) * Scale;
            Vector3 eye = transform.position;
            return orthographic ? new Ray(new Vector3(eye.x + u, eye.y, eye.z + v), Vector3.down) : new Ray(eye, new Vector3(u, -1, v));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float depth = eye.y - position.y;
            float k = orthographic ? Scale : depth * Scale;
            return new Vector3(pixelWidth / 2f + (position.x - eye.x) / k * (pixelHeight / 2f),
                               pixelHeight / 2f + (position.z - eye.z) / k * (pixelHeight / 2f), depth);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 here, so every camera's pixel size and aspect follow from it. Unity
        /// reports the real size of the screen or window.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { set { Console.WriteLine("Screen.sleepTimeout = " + value); } }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { set { Console.WriteLine("QualitySettings.vSyncCount = " + value); } }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) =>
            Console.WriteLine("Handheld.PlayFullScreenMovie: " + path + " (" + controlMode + ")");
        public static void Vibrate() => Console.WriteLine("Handheld.Vibrate");
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) =>
            Console.WriteLine("Handheld.SetActivityIndicatorStyle: " + style);
        public static void StartActivityIndicator() => Console.WriteLine("Handheld.StartActivityIndicator");
    }

    public static class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    /// <summary>Plays for clip.length seconds of game time.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public int priority = 128;
        public bool loop;
        bool playing;
        float startTime;

        public bool isPlaying => playing && clip != null && (loop || Time.time < startTime + clip.length);
        public void Play() { playing = true; startTime = Time.time; }
        public void Stop() { playing = false; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public enum AnimationPlayMode { Stop = 0, Queue = 1, Mix = 2 }

    /// <summary>Plays a clip for its length in game time; nothing moves.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        string playingName;
        float endTime;

        public bool isPlaying => IsPlaying(playingName);
        public bool IsPlaying(string name) => name != null && name == playingName && Time.time < endTime;

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation, AnimationPlayMode mode) => Play(animation);
        public bool Play(string animation)
        {
            var c = clip != null && clip.name == animation ? clip : clips.FirstOrDefault(x => x != null && x.name == animation);
            if (c == null) return false;
            playingName = animation;
            endTime = Time.time + c.length;
            return true;
        }

        /// <summary>What plays after the current clip; nothing moves, so nothing follows here.</summary>
        public void PlayQueued(string animation) { }
        public void Stop() { playingName = null; }
    }

    public class ParticleSystem : Component
    {
        public float duration;
        public bool playOnAwake;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop is called, whatever duration holds. In Unity, a system
        /// that does not loop stops by itself once its duration has run and its particles are gone.
        /// </summary>
        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop(bool withChildren = true) { isPlaying = false; }
    }

    public class Projector : Behaviour
    {
        public float orthoGraphicSize;
        public Material material;
    }

    public class GUIText : Behaviour
    {
        public string text;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
