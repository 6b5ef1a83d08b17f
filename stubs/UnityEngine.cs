// Stand-in for the Unity engine's scene objects and components (not Unity itself): only the members
// that the scripts and the start program call, written from those callers. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's scene objects in one static world: every GameObject joins a shared list
    /// when built and leaves it when destroyed, components live in a per-object list, and
    /// MonoBehaviour messages such as Awake, SendMessage calls and coroutines go through the Engine
    /// class. A script gets Awake as soon as it is added to an object that is in the world and
    /// active.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>An object tests false when it is null or destroyed.</summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>
        /// Destruction takes effect at once here: the component, or the object with all its
        /// children, tests false immediately. Unity instead defers the actual destruction until
        /// after the current frame's update.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject gameObject)
                gameObject.Remove();
            else if (o is Component component && component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        /// <summary>Clones an object with its components, named "name(Clone)".</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = original.transform.position;
            // Only the position and the non-Transform components are copied, each shallowly
            // through MemberwiseClone. Children are not cloned, unlike Unity, which clones the
            // whole hierarchy.
            foreach (var component in original.components.Where(c => !(c is Transform)))
                clone.Add((Component)component.MemberwiseClone());
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf = true;
        public Transform transform;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            transform = (Transform)AddComponent(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        /// <summary>Only active objects are found: an object is active when it and its parents are.</summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here; no OnEnable or OnDisable message is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) => Add((Component)Activator.CreateInstance(type));

        internal Component Add(Component component)
        {
            component.destroyed = false;
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour script)
            {
                script.started = false;
                if (all.Contains(this) && activeInHierarchy)
                    Engine.Send(script, "Awake");
            }
            return component;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
                Engine.Send(script, methodName, value);
        }

        internal void Remove()
        {
            if (!this)
                return;
            destroyed = true;
            all.Remove(this);
            foreach (var component in components)
                component.destroyed = true;
            foreach (var child in transform.children.ToList())
                child.gameObject.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>Finds a direct child by name, active or not.</summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
    }

    public class RectTransform : Transform { }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>No collisions or gravity: velocity moves the body each fixed step, and the host reports contacts.</summary>
    public class Rigidbody2D : Component
    {
        private Vector2 force;
        public Vector2 velocity;

        /// <summary>
        /// Mass is ignored here, as if it were 1: an impulse adds straight to velocity. Unity
        /// divides both force modes by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse)
                velocity += force;
            else
                this.force += force;
        }

        internal void Step(float deltaTime)
        {
            velocity += force * deltaTime;
            force = default;
            transform.position += velocity * deltaTime;
        }
    }

    public class BoxCollider2D : Component { }

    public class Collision2D { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play() => isPlaying = true;

        public void Pause() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// These are plain writable fields here; in Unity, deltaTime and time are read-only.
        /// </summary>
        public static float deltaTime;
        public static float time;
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return a * (1 - t) + b * t;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => default;
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);

        public static Color Lerp(Color from, Color to, float t)
        {
            return new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));
        }

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }
}
