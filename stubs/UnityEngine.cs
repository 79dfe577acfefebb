// A plain stand-in of the Unity engine, which no registry serves and which can't run here: only the
// members that src/ calls, plus the engine's own part (Engine: frame step, plain physics, Invoke),
// which the host in example/ and the tests drive.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2();
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y);
    }

    public class Object
    {
        public static T FindObjectOfType<T>() where T : Object => Engine.All<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Unity's default tag is "Untagged"; here an untagged object has an empty tag.
        /// </summary>
        public string tag = "";
        public Transform transform;
        internal List<Component> components = new();

        public GameObject()
        {
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake and OnEnable on a new script during AddComponent; here no method
            // runs until Engine.Step calls Start.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToList()) c.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Unity calls a script's methods, private ones too, by name; so does the stand-in.
        internal void Call(string methodName, object value = null)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A name no component defines is skipped silently, where Unity's SendMessage by
            // default logs an error for a message with no receiver.
            m?.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.time + time, this, methodName));
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * Time.deltaTime;
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class Collider : Component { }

    public class CapsuleCollider : Collider
    {
        public float height = 1.5f;
        public Vector3 center = new Vector3(0, 0.5f, 0);
    }

    public class Collision
    {
        public Collider collider;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum KeyCode { Escape }

    // Set by the host each frame.
    public static class Input
    {
        public static HashSet<string> keys = new();
        public static bool mouse, lastMouse;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        /// <summary>
        /// A name Unity does not know makes its GetKey throw; here it just gives false.
        /// </summary>
        public static bool GetKey(string name) => keys.Contains(name);
        public static bool GetKey(KeyCode key) => keys.Contains(key.ToString().ToLower());
        /// <summary>
        /// The button number is ignored: every button reads the one mouse flag.
        /// </summary>
        public static bool GetMouseButton(int button) => mouse;
        public static bool GetMouseButtonDown(int button) => mouse && !lastMouse;
        public static bool GetMouseButtonUp(int button) => !mouse && lastMouse;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 for every frame and fixed step, where Unity's varies per frame.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    // The engine's own part.
    public static class Engine
    {
        public static float time;
        public static bool quit;
        public static bool fixedStep = true; // false: frames fall between fixed steps
        public static System.Action<int> buildScene;
        public static List<GameObject> objects = new();
        internal static List<(float due, MonoBehaviour script, string method)> invokes = new();

        internal static List<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

        // One frame: Start on new scripts, FixedUpdate and one physics step if fixedStep, Update, due Invoke calls.
        public static void Step()
        {
            // Start runs here even on a disabled script; Unity waits until it is enabled.
            foreach (var s in All<MonoBehaviour>().Where(s => !s.started))
            {
                s.started = true;
                s.Call("Start");
            }
            if (fixedStep)
            {
                foreach (var s in All<MonoBehaviour>().Where(s => s.enabled)) s.Call("FixedUpdate");
                foreach (var rb in All<Rigidbody>())
                {
                    rb.velocity.y -= 9.81f * Time.deltaTime;
                    rb.position += rb.velocity * Time.deltaTime;
                }
            }
            foreach (var s in All<MonoBehaviour>().Where(s => s.enabled)) s.Call("Update");
            time += Time.deltaTime;
            int i;
            while ((i = invokes.FindIndex(v => v.due <= time + 0.001f)) >= 0)
            {
                var v = invokes[i];
                invokes.RemoveAt(i);
                v.script.Call(v.method);
            }
            Input.lastMouse = Input.mouse;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static int active;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        // Drops every live object and waiting Invoke, then has the host build the scene's objects.
        public static void LoadScene(int sceneBuildIndex)
        {
            // The scene changes at once; Unity finishes the current frame and loads it in the
            // next.
            Engine.objects.Clear();
            Engine.invokes.Clear();
            active = sceneBuildIndex;
            Engine.buildScene(sceneBuildIndex);
        }
    }
}
