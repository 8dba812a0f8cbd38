// Stand-in for the game engine (not the engine itself): time, input, the cursor, the application,
// logging, and the parts that hold values for the scripts (animator, audio, particles, renderers,
// materials, meshes, camera). No sound and no pixels; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// Buttons and keys by name, as the host holds them; the edges follow frame by frame.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> _now = new HashSet<string>(), _last = new HashSet<string>();

        internal static void NextFrame()
        {
            _last = _now;
            _now = new HashSet<string>(held);
        }

        internal static void Reset()
        {
            held.Clear();
            axes.Clear();
            _now.Clear();
            _last.Clear();
        }

        public static bool GetButton(string buttonName) => _now.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => _now.Contains(buttonName) && !_last.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => _last.Contains(buttonName) && !_now.Contains(buttonName);
        public static bool GetKey(KeyCode key) => GetButton(key.ToString());
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static bool GetKeyUp(KeyCode key) => GetButtonUp(key.ToString());
        /// <summary>
        /// An axis that is neither set nor a held button reads 0 in this stub, whereas Unity throws
        /// for an axis that is not set up in its input settings; a held button of the same name
        /// reads 1 here.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : GetButton(axisName) ? 1 : 0;
    }

    public enum KeyCode { S, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; } = true;

        /// <summary>
        /// Quitting only clears isPlaying here, whereas Unity closes the player and does not change
        /// isPlaying.
        /// </summary>
        public static void Quit() => isPlaying = false;
    }

    //------------------------------------------------------------------------------
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// Holds the state and triggers; the scene gives it its clips' events, each a message sent
    /// to the object some time after its trigger.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        public string state;
        public float normalizedTime;
        public List<string> triggers = new List<string>();
        public Dictionary<string, (string message, float delay)> clipEvents = new Dictionary<string, (string, float)>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            if (clipEvents.TryGetValue(name, out var clipEvent))
            {
                Engine.StartCoroutine(this, ClipEvent(clipEvent.message, clipEvent.delay));
            }
        }

        IEnumerator ClipEvent(string message, float delay)
        {
            yield return new WaitForSeconds(delay);
            gameObject.SendMessage(message);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            this.normalizedTime = normalizedTime;
        }
    }

    //------------------------------------------------------------------------------
    public sealed class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>
    /// Plays nothing; remembers the last clip and counts as playing for that clip's length.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        [NonSerialized]
        public AudioClip lastPlayed;
        [NonSerialized]
        double _until = -1;

        public bool isPlaying => Engine.now < _until;
        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            lastPlayed = clip;
            _until = Engine.now + (clip?.length ?? 0);
        }
    }

    public sealed class ParticleSystem : Component
    {
        public bool loop = true;
        public float startLifetime = 5;
        public Color startColor = Color.white;
    }

    //------------------------------------------------------------------------------
    public sealed class Shader : Object { }

    public sealed class Material : Object
    {
        public Color color = Color.white;
        public readonly Shader shader;
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source) : this(source.shader)
        {
            color = source.color;
            _floats = new Dictionary<string, float>(source._floats);
        }

        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out float value) ? value : 0;
    }

    /// <summary>
    /// material gives the renderer its own copy of the shared material on first use.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material((Shader)null);
        [NonSerialized]
        bool _ownMaterial;

        public Material material
        {
            get
            {
                if (!_ownMaterial)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    _ownMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh;
    }

    //------------------------------------------------------------------------------
    public sealed class RenderTexture : Object { }

    public static class Graphics
    {
        /// <summary>
        /// The materials blitted so far, for the host to read; nothing is drawn.
        /// </summary>
        public static readonly List<Material> blits = new List<Material>();

        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) => blits.Add(mat);
    }

    //------------------------------------------------------------------------------
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float aspect = 16f / 9;

        /// <summary>
        /// The enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Vector3 ViewportToWorldPoint(Vector3 position) => transform.position + transform.rotation * View(position) * position.z;
        /// <summary>
        /// The ray starts at the camera's position here, whereas Unity starts it on the near
        /// clipping plane.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 pos) => new Ray(transform.position, transform.rotation * View(pos));

        Vector3 View(Vector3 viewport)
        {
            float height = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2) * 2;
            return new Vector3((viewport.x - 0.5f) * height * aspect, (viewport.y - 0.5f) * height, 1);
        }
    }

    public class AsyncOperation
    {
        internal System.Threading.Tasks.Task task;

        public bool isDone => task.IsCompleted;
    }
}
