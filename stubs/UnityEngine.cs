// Stand-in for the Unity engine, which is the host and can't run here: only what the enemy scripts
// call, and what the example and the tests need to set a scene up and read it back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // The objects of the active scene; loading a scene ends them.
        internal static readonly List<GameObject> liveObjects = new List<GameObject>();

        public static T FindObjectOfType<T>() where T : Object
        {
            return liveObjects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public string name;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            liveObjects.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // How the engine delivers a message (Start, FixedUpdate, OnTriggerEnter, Hit) to the scripts
        // on this object: it calls each script's method of that name, private or public.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = script.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
                    method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        Vector3 facing = new Vector3(0, 0, 1);

        public Vector3 position;

        public Vector3 forward
        {
            get { return facing; }
            set { facing = value.normalized; }
        }

        public void LookAt(Transform target)
        {
            forward = target.position - position;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => new Vector3(x / magnitude, y / magnitude, z / magnitude);

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public override string ToString()
        {
            return $"({x:F2}, {y:F2}, {z:F2})";
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Clamp(value, min, max);
        }

        public static float Abs(float value)
        {
            return Math.Abs(value);
        }
    }

    public static class Time
    {
        // The scripts run in FixedUpdate: one physics step at the engine's default rate.
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Rigidbody : Component
    {
    }

    public class Collider : Component
    {
    }

    public class Camera : Component
    {
        public static Camera main =>
            Object.liveObjects.FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent<Camera>();
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        // The playback position in seconds: the engine advances it while the clip plays.
        public float time;

        // Starts the clip from its beginning, also when it is playing.
        public void Play()
        {
            isPlaying = true;
            time = 0;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();

        // The blend toward the value over dampTime is the engine's animation, not played here: the
        // value is taken at once.
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float value) ? value : 0;
        }

        // A trigger stays set until a transition of the animation takes it; none is played here.
        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public bool GetBool(string name)
        {
            return triggers.Contains(name);
        }
    }
}
