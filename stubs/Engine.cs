// Stand-in for the Unity engine's core (UnityEngine): objects, components, behaviours and their
// messages, Time, Debug, Invoke and coroutines; plus Engine, the host side that plays the engine's
// part (the scene, the frame loop, layer names, serialized fields). Written for this project's
// scripts; it is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime => fixedDeltaTime * timeScale;
        public static float time => (float)Engine.now;
    }

    /// <summary>The engine's log is standard error; rays are not drawn.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Dead => destroyed;

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) => a is null || a.Dead ? b is null || b.Dead : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Removed at the end of the frame in which the delay has passed.</summary>
        public static void Destroy(GameObject obj, float t = 0f) => Engine.At(Engine.now + t, obj, obj.Remove);

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation);

        /// <summary>Copies the object and its components field by field; the copy starts like a new object.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in original.components.Where(c => c is not Transform))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.started = false;
                copy.components.Add(clone);
            }
            copy.components.ForEach(copy.Awaken);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine.scene.Add(this);
            transform = AddComponent<Transform>();
        }

        internal bool Live => activeSelf && Engine.scene.Contains(this);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(o => o.activeSelf && o.tag == tag);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!required.type.IsAbstract && GetComponent(required.type) == null) AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Awaken(component);
            return component;
        }

        internal void Awaken(Component component)
        {
            if (!Live) return;
            component.Send("Awake");
            if (component is Behaviour { enabled: true }) component.Send("OnEnable");
        }

        Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            if (!value) SendToEnabled("OnDisable");
            activeSelf = value;
            if (value) SendToEnabled("OnEnable");
        }

        void SendToEnabled(string message)
        {
            if (!Live) return;
            foreach (var behaviour in components.OfType<Behaviour>().Where(b => b.enabled).ToList()) behaviour.Send(message);
        }

        internal void Remove()
        {
            SendToEnabled("OnDisable");
            destroyed = true;
            Engine.scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Dead => gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Calls the method of that name, private ones too, as Unity sends its messages.</summary>
        internal void Send(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (gameObject.Live) Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    /// <summary>Invokes and coroutines run on scaled time, go on while disabled and end with the object.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.At(Engine.now + time, this, () => Send(methodName));

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Repeat(methodName, Engine.now + time, repeatRate);

        void Repeat(string methodName, double due, float repeatRate) =>
            Engine.At(due, this, () => { Send(methodName); Repeat(methodName, due + repeatRate, repeatRate); });

        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));

        /// <summary>Runs to the first yield at once; WaitForSeconds resumes after that much time, null next frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            var wait = routine.Current as WaitForSeconds;
            Engine.At(Engine.now + (wait?.seconds ?? 0), this, () => StartCoroutine(routine));
        }
    }

    /// <summary>
    /// The host side. One Step is one frame of 0.02 s: Start of new behaviours, then (unless paused)
    /// FixedUpdate and physics, then key presses, Update, then the clock advances and due calls run.
    /// </summary>
    public static class Engine
    {
        /// <summary>The live objects of the scene.</summary>
        public static readonly List<GameObject> scene = new();
        static readonly List<(double due, int frame, Object owner, Action call)> pending = new();
        internal static double now;
        static int frame;
        /// <summary>Layer names by number, as the project's tag manager holds them.</summary>
        public static readonly string[] layers = new string[32];

        public static void Reset()
        {
            scene.Clear();
            pending.Clear();
            Physics2D.touching.Clear();
            now = 0;
            frame = 0;
            Time.timeScale = 1f;
            Array.Clear(layers);
            InputSystem.Keyboard.Reset();
        }

        /// <summary>An object kept out of the scene, for a serialized field to hand to Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            scene.Remove(prefab);
            return prefab;
        }

        /// <summary>Sets a serialized field, as loading the scene does.</summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>A call that runs in a later frame, once the clock reaches due, while its owner lives.</summary>
        internal static void At(double due, Object owner, Action call) => pending.Add((due, frame, owner, call));

        /// <summary>Runs the frames of that many seconds; at least one.</summary>
        public static void Run(float seconds)
        {
            for (int frames = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime)); frames > 0; frames--) Step();
        }

        public static void Step()
        {
            frame++;
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                Physics2D.Simulate();
            }
            InputSystem.Keyboard.Fire();
            Send("Update");
            now += Math.Round(Time.deltaTime, 6);
            for (int next = Due(); next >= 0; next = Due())
            {
                var call = pending[next];
                pending.RemoveAt(next);
                if (call.owner != null) call.call();
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static void Send(string message)
        {
            foreach (var behaviour in Behaviours().Where(b => b.started && b.enabled && b.gameObject.Live)) behaviour.Send(message);
        }

        static int Due()
        {
            int next = -1;
            for (int i = 0; i < pending.Count; i++)
                if (pending[i].frame < frame && pending[i].due <= now + 1e-6 && (next < 0 || pending[i].due < pending[next].due)) next = i;
            return next;
        }
    }
}
