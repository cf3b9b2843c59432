// Stand-in for the Unity engine's core (UnityEngine): objects, components, behaviours and their
// coroutines and invokes, time, input, Application and Debug. The frame loop that runs them is
// Engine.cs. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a), Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        static Object Alive(Object o) => o is null || o.destroyed ? null : o;

        // The object goes at the end of the frame.
        public static void Destroy(GameObject obj) => Engine.destroyQueue.Add(obj);

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, Quaternion.identity);

        // Copies the object with its components; the copy is a root object, awake at once.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Only this object and its own components are copied, not its children, and each
            // component is copied field by field, so a field pointing at another object or
            // component still points at the original's; Unity copies the whole hierarchy and
            // points references inside it at the copies.
            GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            clone.transform.localScale = original.transform.localScale;
            clone.transform.position = position;
            foreach (Component c in original.components)
                clone.Attach((Component)c.Copy());
            clone.SetActive(original.activeSelf);
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        /// <summary>
        /// The transform is never put in components, so GetComponent&lt;Transform&gt;() gives null
        /// here, where Unity returns the object's Transform.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public bool CompareTag(string tag) => this.tag == tag;

        // Calls the method on every script of the object, active or not, as a UI button or an
        // animation event does.
        public void SendMessage(string methodName)
        {
            if (!Engine.Broadcast(this, methodName, null))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal object Copy() => MemberwiseClone();
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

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

        // A child's local position is scaled by its parent's x and y scale, so it mirrors with it.
        public Vector3 position
        {
            // Rotation is ignored and z is not scaled, where Unity applies the parent's full
            // rotation and scale.
            get => parent == null ? localPosition : parent.position + new Vector3(localPosition.x * parent.localScale.x, localPosition.y * parent.localScale.y, localPosition.z);
            set
            {
                Vector3 offset = parent == null ? value : value - parent.position;
                localPosition = parent == null ? value : new Vector3(offset.x / parent.localScale.x, offset.y / parent.localScale.y, offset.z);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => position = position + translation;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs the routine up to its first yield now; the frames carry it on.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invocations.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal Func<bool> ready;
        internal int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                done = true;
            }
            if (done)
                return;
            frame = Engine.frameCount;
            switch (routine.Current)
            {
                case WaitForSeconds wait:
                    float until = Time.time + wait.seconds;
                    ready = () => Time.time >= until;
                    break;
                case Coroutine inner:
                    ready = () => inner.done;
                    break;
                case IEnumerator nested:
                    Coroutine started = owner.StartCoroutine(nested);
                    ready = () => started.done;
                    break;
                case AsyncOperation operation:
                    ready = () => operation.isDone;
                    break;
                default:
                    ready = () => true;
                    break;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { A, D, Space, Z, Escape }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool backButtonLeavesApp { get; set; }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // For the host: an axis stays where it is set; a pressed key is down for the next frame.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressKey(KeyCode key) => pressed.Add(key);

        internal static void BeginFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        internal static void EndFrame() => down.Clear();
    }

    public static class Application
    {
        // Set when the game asks to quit; the host ends there.
        public static bool quitRequested { get; set; }
        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
