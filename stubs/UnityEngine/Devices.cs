// Stand-in for Unity's time, input, camera, physics components and devices (UnityEngine.Time, Input,
// Screen, Camera, SphereCollider, Rigidbody, Physics, Cursor, AudioSource, Animator, Light, Renderer,
// Material, PlayerPrefs, Application, Debug, Gizmos): state only, no device. One line on standard
// output tells what a player would see or hear.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { A, D, E, Q, S, W, Alpha1, Alpha2, Alpha3, LeftShift, Escape }

    public static class Input
    {
        internal static Vector3 mouse, lastMouse;
        internal static readonly HashSet<int> buttons = new HashSet<int>(), lastButtons = new HashSet<int>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => mouse;

        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button) && !lastButtons.Contains(button);
        public static bool GetMouseButtonUp(int button) => !buttons.Contains(button) && lastButtons.Contains(button);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);

        /// <summary>
        /// Axes here are raw −1, 0 or 1 from A/D and S/W only. Unity's default Horizontal and
        /// Vertical axes also read the arrow keys and ease toward the value.
        /// </summary>
        static float Axis(KeyCode negative, KeyCode positive) => (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);

        /// <summary>Horizontal from A and D, Vertical from S and W, Mouse X and Mouse Y from the mouse's movement this frame.</summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => Axis(KeyCode.A, KeyCode.D),
            "Vertical" => Axis(KeyCode.S, KeyCode.W),
            "Mouse X" => (mouse.x - lastMouse.x) * 0.1f,
            "Mouse Y" => (mouse.y - lastMouse.y) * 0.1f,
            _ => throw new ArgumentException($"Input Axis {axisName} is not setup.")
        };

        internal static void EndFrame()
        {
            lastMouse = mouse;
            lastButtons.Clear();
            lastButtons.UnionWith(buttons);
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
        }

        internal static void Reset()
        {
            mouse = Vector3.zero;
            buttons.Clear();
            keys.Clear();
            EndFrame();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1920 by 1080, unlike Unity, where Screen reports the real window
        /// size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>A perspective view with a vertical field of view, looking along the object's forward.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Host.Active<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera"));

        Vector3 ViewAt(float viewportX, float viewportY, float depth)
        {
            float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3((2 * viewportX - 1) * tan * Screen.width / Screen.height * depth, (2 * viewportY - 1) * tan * depth, depth);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position, transform.rotation * ViewAt(position.x / Screen.width, position.y / Screen.height, 1));

        public Vector3 ViewportToWorldPoint(Vector3 position) => transform.position + transform.rotation * ViewAt(position.x, position.y, position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position), unit = ViewAt(1, 1, view.z);
            return new Vector3((view.x / unit.x + 1) / 2 * Screen.width, (view.y / unit.y + 1) / 2 * Screen.height, view.z);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>The one collider shape: a sphere around the object's position.</summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
    }

    public class Collision
    {
        public Collision(Collider collider) => this.collider = collider;

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public SphereCollider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest collider along the ray; one that the ray starts inside is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Host.Raycast(ray, out hitInfo);
    }

    public enum CursorMode { Auto, ForceSoftware }

    public enum CursorLockMode { None, Locked, Confined }

    /// <summary>What the cursor looks like is told once a frame ends, as a player sees it.</summary>
    public static class Cursor
    {
        static bool shown = true, told = true;
        static Texture2D texture, toldTexture;

        /// <summary>
        /// lockState is only stored: Locked neither hides nor recentres the cursor here, while in
        /// Unity a locked cursor is centred and invisible.
        /// </summary>
        public static CursorLockMode lockState { get; set; }

        public static bool visible
        {
            get => shown;
            set => shown = value;
        }

        /// <summary>
        /// The hotspot and cursor mode are ignored here, while Unity uses them to place and draw
        /// the cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;

        internal static void EndFrame()
        {
            if (texture != toldTexture) Host.Say("[cursor] " + (texture?.name ?? "default"));
            if (shown != told) Host.Say(shown ? "[cursor] shown" : "[cursor] hidden");
            toldTexture = texture;
            told = shown;
        }

        internal static void Reset()
        {
            shown = told = true;
            texture = toldTexture = null;
            lockState = CursorLockMode.None;
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;

        public void Play() => Host.Say(FormattableString.Invariant($"[sound] {gameObject.name} plays {clip?.name ?? "nothing"} at pitch {pitch:F2}"));

        public void Stop() => Host.Say($"[sound] {gameObject.name} stops");

        public void PlayOneShot(AudioClip clip) => Host.Say($"[sound] {gameObject.name} plays {clip?.name ?? "nothing"} once");
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Play(string stateName) => Host.Say($"[animation] {gameObject.name} plays {stateName}");

        /// <summary>
        /// Values are only stored and no state machine reacts, unlike Unity, where parameters drive
        /// transitions.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
        readonly HashSet<string> keywords = new HashSet<string>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void EnableKeyword(string keyword) => keywords.Add(keyword);

        public Color GetColor(string name) => colors.TryGetValue(name, out var color) ? color : default;

        public void SetColor(string name, Color value) => colors[name] = value;
    }

    /// <summary>Values kept in a file, so that they outlive the run.</summary>
    public static class PlayerPrefs
    {
        public static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");

        static Dictionary<string, string> Read() => File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static float GetFloat(string key, float defaultValue) =>
            Read().TryGetValue(key, out var value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetFloat(string key, float value)
        {
            var values = Read();
            values[key] = value.ToString("R", CultureInfo.InvariantCulture);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Host.Say("[quit]");
            Host.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Say("[log] " + message);

        public static void LogWarning(object message) => Host.Say("[warning] " + message);
    }

    /// <summary>The stand-in draws no gizmos.</summary>
    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
