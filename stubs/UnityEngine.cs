// Stand-in for the Unity engine: a plain host that lets the scripts in src/ run. No rendering, no
// physics simulation and no scene files; the start or a test drives frames with Engine.Frame and
// delivers contacts with GameObject.SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        // An object tests true while it exists.
        public static implicit operator bool(Object exists)
        {
            // Only a null reference tests false here. In Unity the test is also false for an
            // object that has been destroyed.
            return !ReferenceEquals(exists, null);
        }

        // Finds the components of type T on the active scene's active objects.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return SceneManager.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        // A blank placeholder copy: only the name and the pose are taken.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        internal List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public bool activeSelf { get; private set; }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes. No OnEnable or OnDisable runs, and a child of an inactive
            // parent still counts as active here, unlike Unity.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake inside AddComponent when the object is active. Here Awake and Start
            // wait for the next Engine.Frame.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                SceneManager.behaviours.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return SceneManager.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
        }

        // Calls the named method on every MonoBehaviour of this object.
        public void SendMessage(string methodName, object value)
        {
            // A message that no behaviour handles passes silently here, whereas Unity by default
            // logs an error.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        Quaternion localRotation = Quaternion.identity;

        // A child follows its parent: rotated, scaled on each axis and moved by it.
        public Vector3 position
        {
            get
            {
                if (parent == null) return localPosition;
                // Only the parent's own localScale is applied, not the scales of the ancestors
                // above it as in Unity.
                Vector3 scale = parent.localScale;
                return parent.position + parent.rotation * new Vector3(scale.x * localPosition.x, scale.y * localPosition.y, scale.z * localPosition.z);
            }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parent.localScale;
                Vector3 local = Inverse(parent.rotation) * (value - parent.position);
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Inverse(parent.rotation) * value; }
        }

        // Moves along this transform's own axes.
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        List<(IEnumerator routine, int frame)> coroutines = new List<(IEnumerator, int)>();

        // Runs the coroutine to its first yield; Engine.Frame resumes it from the next frame on.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // The yielded value is never read, so every yield waits exactly one frame,
                // including waits such as WaitForSeconds that Unity would make longer.
                coroutines.Add((routine, Engine.frameCount));
            }
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        internal void ResumeCoroutines()
        {
            foreach (var coroutine in coroutines.Where(c => c.frame < Engine.frameCount).ToList())
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        // Message methods are found by name whatever their access.
        internal void Call(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
        }
    }

    public static class Engine
    {
        internal static int frameCount;

        // One frame: Awake and Start for behaviours not yet started, then FixedUpdate, Update,
        // coroutines and LateUpdate, behaviours in the order they were added.
        public static void Frame(params KeyCode[] held)
        {
            frameCount++;
            Input.previous = Input.held;
            Input.held = held;
            List<MonoBehaviour> behaviours = SceneManager.behaviours.ToList();
            List<MonoBehaviour> fresh = behaviours.Where(b => !b.started && b.gameObject.activeSelf).ToList();
            fresh.ForEach(b => b.started = true);
            Send(fresh, "Awake");
            Send(fresh, "Start");
            behaviours = behaviours.Where(b => b.started).ToList();
            // FixedUpdate runs exactly once per frame here, whereas Unity may run it several times
            // or not at all, depending on elapsed time.
            Send(behaviours, "FixedUpdate");
            Send(behaviours, "Update");
            behaviours.Where(b => b.gameObject.activeSelf).ToList().ForEach(b => b.ResumeCoroutines());
            Send(behaviours, "LateUpdate");
        }

        static void Send(List<MonoBehaviour> behaviours, string methodName)
        {
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeSelf))
            {
                behaviour.Call(methodName, null);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        None, A, D, S, W, R, Escape, LeftArrow, RightArrow, UpArrow, DownArrow
    }

    public static class Input
    {
        internal static KeyCode[] held = new KeyCode[0];
        internal static KeyCode[] previous = new KeyCode[0];

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        // True only in the first frame the key is held.
        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !previous.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePositionZ = 4,
        FreezeRotation = 8,
        FreezeAll = FreezePositionX | FreezePositionY | FreezePositionZ | FreezeRotation
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing moves the object by this velocity or adds gravity, unlike a Unity Rigidbody. The
        /// constraints are stored but never enforced.
        /// </summary>
        public Vector3 velocity;
        public RigidbodyConstraints constraints;

        // A force over one physics step on a mass of 1.
        public void AddForce(Vector3 force)
        {
            velocity += force * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public ContactPoint[] contacts { get; }

        public Collision(GameObject other, Vector3 normal)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { normal = normal } };
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // The colliders on the mask's layers whose box, a unit cube scaled by localScale, the sphere
        // reaches.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Distance(c.transform, position) <= radius).ToArray();
        }

        static float Distance(Transform box, Vector3 point)
        {
            Vector3 offset = point - box.position;
            Vector3 half = box.localScale * 0.5f;
            float x = Math.Max(Math.Abs(offset.x) - Math.Abs(half.x), 0f);
            float y = Math.Max(Math.Abs(offset.y) - Math.Abs(half.y), 0f);
            float z = Math.Max(Math.Abs(offset.z) - Math.Abs(half.z), 0f);
            return (float)Math.Sqrt(x * x + y * y + z * z);
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true from here on. Unity's turns false when the clip ends, or at
            // once if there is no clip.
            isPlaying = true;
        }
    }

    public class Animator : Component
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out object value) && (bool)value;
        }

        public float GetFloat(string name)
        {
            return parameters.TryGetValue(name, out object value) ? (float)value : 0f;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
    }
}
