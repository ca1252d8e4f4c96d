// Stand-in for the Unity engine, not a rebuild: physics, scenes, input, GUI, UI and the device
// services that this project calls. PlayerPrefs are kept in a file beside the running program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// These bounds ignore the transform's rotation and use localScale, not the world scale
        /// that Unity's collider bounds use.
        /// </summary>
        internal Vector3 min => transform.position + Vector3.Scale(center - size / 2, transform.localScale);
        internal Vector3 max => transform.position + Vector3.Scale(center + size / 2, transform.localScale);

        internal bool Overlaps(BoxCollider o) =>
            min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;
    }

    public static class Physics
    {
        /// <summary>
        /// True when an enabled collider on the layer mask comes within radius of the ray's
        /// segment.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, float maxDistance, int layerMask)
        {
            foreach (var c in Host.Colliders().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0))
            {
                // Only the point on the segment nearest the box's centre is tested, not a full
                // sweep as in Unity, so a box touched elsewhere on the segment can be missed.
                var along = Mathf.Clamp(Vector3.Dot((c.min + c.max) / 2 - ray.origin, ray.direction), 0, maxDistance);
                var point = ray.origin + ray.direction * along;
                var closest = new Vector3(Mathf.Clamp(point.x, c.min.x, c.max.x), Mathf.Clamp(point.y, c.min.y, c.max.y), Mathf.Clamp(point.z, c.min.z, c.max.z));
                if ((closest - point).magnitude <= radius)
                    return true;
            }
            return false;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string trigger;

        public void SetTrigger(string name) => trigger = name;
    }

    public class ParticleSystem : Component
    {
        public void Play() => Debug.Log(gameObject.name + " plays");
    }

    public class Camera : Behaviour
    {
    }

    public class RectTransform : Component
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // A missing file throws here, where Unity returns null, and any T other than TextAsset
            // comes back null.
            var file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*")[0];
            return new TextAsset { text = File.ReadAllText(file) } as T;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, string> prefs = File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue) => prefs.TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));

        public static void DeleteAll()
        {
            prefs.Clear();
            Save();
        }

        static void Set(string key, string value)
        {
            prefs[key] = value;
            Save();
        }

        /// <summary>
        /// Every set and every DeleteAll writes the file at once; Unity writes prefs to disk on
        /// quit or on PlayerPrefs.Save.
        /// </summary>
        static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(prefs));
    }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static string identifier => Assembly.GetEntryAssembly()?.GetName().Name;
        public static string version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString();

        public static void Quit() => Host.quit = true;

        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
        {
            // The callback runs before this method returns, not later as in Unity.
            callback(new Guid(MD5.HashData(Encoding.UTF8.GetBytes("advertising " + Environment.MachineName))).ToString(), true, null);
            return true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld vibrates");
    }

    public static class Input
    {
        public static bool GetButtonDown(string buttonName) => Host.pressed == buttonName;
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            Host.drawn.Add(text);
            return Host.click == text;
        }

        public static void Label(Rect position, string text) => Host.drawn.Add(text);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene };
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;

        public RectTransform rectTransform => GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
    }
}
