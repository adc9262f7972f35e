// Stand-in for the Unity engine's runtime services: time, input, the log, PlayerPrefs kept in a
// file, the application, an orthographic camera with raycasts against colliders, renderers and
// materials, and sound and particles that write what they do to the output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    /// <summary>
    /// The player sets the pointer's state before each frame.
    /// </summary>
    public static class Input
    {
        private static bool _mouseButton;

        public static Vector3 mousePosition { get; set; }

        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>
        /// Only button 0 can read as down here, and only through SetMouseButton, whereas Unity's
        /// GetMouseButton also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && _mouseButton;
        }

        public static void SetMouseButton(bool down)
        {
            _mouseButton = down;
        }
    }

    /// <summary>
    /// Writes the log to the standard error, as the player's log.
    /// </summary>
    public static class Debug
    {
        public static bool isDebugBuild { get; set; }

        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }
    }

    /// <summary>
    /// Values kept as text, written to FilePath by Save and read back on first use.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string _filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "PlayerPrefs.txt");
        private static Dictionary<string, string> _values;

        public static string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                _values = null;
            }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) && int.TryParse(value, out int result) ? result : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        /// <summary>
        /// Only Save writes the file, whereas Unity also writes PlayerPrefs to disk when the
        /// application quits, which Quit here does not do.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static bool IsQuitting { get; private set; }

        /// <summary>
        /// Only sets IsQuitting and prints a line, whereas Unity's Application.Quit shuts the
        /// player down and is ignored in the editor.
        /// </summary>
        public static void Quit()
        {
            IsQuitting = true;
            Console.WriteLine("[application] quit");
        }

        /// <summary>
        /// Prints the address instead of opening it, as Unity's OpenURL does.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[url] " + url);
        }

        /// <summary>
        /// The scene is replaced at the end of the frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.LevelToLoad = name;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>
    /// An orthographic camera looking along z, centred on its position.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 480;
        public int pixelHeight = 800;
        public float farClipPlane = 1000;

        public static Camera main
        {
            get { return Engine.All.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(); }
        }

        private float UnitsPerPixel { get { return orthographicSize * 2 / pixelHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - pixelWidth / 2f) * UnitsPerPixel,
                centre.y + (position.y - pixelHeight / 2f) * UnitsPerPixel, centre.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3((position.x - centre.x) / UnitsPerPixel + pixelWidth / 2f,
                (position.y - centre.y) / UnitsPerPixel + pixelHeight / 2f, position.z - centre.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0)) };
        }
    }

    /// <summary>
    /// A circle of radius 0.5, scaled with its object, seen along z.
    /// </summary>
    public class Collider : Component
    {
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the nearest active collider under the ray's origin.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit
            {
                collider = Engine.Active.Select(g => g.GetComponent<Collider>())
                    .Where(c => c != null && Covers(c, ray.origin)).OrderBy(c => c.transform.position.z).FirstOrDefault(),
            };
            return hitInfo.collider != null;
        }

        private static bool Covers(Collider collider, Vector3 point)
        {
            Vector3 centre = collider.transform.position;
            float radius = 0.5f * collider.transform.localScale.x;
            float dx = point.x - centre.x, dy = point.y - centre.y;
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class CanvasRenderer : Component
    {
        private float _alpha = 1;

        public void SetAlpha(float alpha)
        {
            _alpha = alpha;
        }

        public float GetAlpha()
        {
            return _alpha;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake;

        public bool isPlaying { get; private set; }

        private void Awake()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[music] " + clip.name + " plays");
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Console.WriteLine("[music] " + clip.name + " stops");
            }
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip sound)
        {
            Console.WriteLine("[sound] " + sound.name);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Nothing sets isPlaying back to false here, whereas Unity's ParticleSystem reports false
        /// again once the system stops or finishes.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }
}
