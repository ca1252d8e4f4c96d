// Stand-in for the Unity engine, not a rebuild: objects, components and the messages Unity sends
// them, run one frame at a time by Host, which the example and the tests drive in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a || b ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Takes effect at once and sends no OnDestroy; Unity delays destruction to the end of the
        /// frame, calls OnDestroy, and also destroys the object's children, which this stub leaves
        /// in Host.objects.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject go)
            {
                go.components.ToList().ForEach(Destroy);
                Host.objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && Host.Live(b))
                    Host.Send(b, "OnDisable");
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? ((Component)o).gameObject;
            go.transform.root.gameObject.kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b && Host.loading)
                Host.awaking.Add(b);
            else if (c is MonoBehaviour m)
                Host.Awake(m);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            // Only this object's own components get OnEnable or OnDisable here; Unity also sends
            // them to the components of active children.
            foreach (var b in components.OfType<MonoBehaviour>().Where(b => b.awake && b.enabled).ToList())
                Host.Send(b, value ? "OnEnable" : "OnDisable");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.Step(c);
            return c;
        }

        public void StopCoroutine(Coroutine c) => Host.coroutines.Remove(c);

        public void Invoke(string method, float time) => InvokeRepeating(method, time, 0);

        public void InvokeRepeating(string method, float time, float repeatRate)
        {
            Host.invokes.Add(new Invocation { owner = this, method = method, at = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke(string method) => Host.invokes.RemoveAll(i => i.owner == this && i.method == method);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int frame;
    }

    class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal float at, repeat;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field: assigning it keeps localPosition, so the world position moves with the
        /// new parent, while Unity's parent setter keeps the world position.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform root => parent == null ? this : parent.root;

        public Vector3 position
        {
            // Parent scale is left out here, unlike Unity, whose world position also applies each
            // parent's scale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : rotation * translation;
    }

    public enum Space { World, Self }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s, unlike Unity, where it is the real time the last frame took.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// Does nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    /// <summary>
    /// The host's side, for the example and the tests alone: what each scene index holds, frames,
    /// buttons pressed and GUI captions clicked.
    /// </summary>
    public static class Host
    {
        public static Action<int> buildScene;
        public static bool quit;
        public static readonly List<string> drawn = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> awaking = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static bool loading;
        internal static int activeScene, pendingScene = -1;
        internal static string pressed, click;
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static int frameCount;

        public static void Launch()
        {
            objects.ToList().ForEach(Object.Destroy);
            coroutines.Clear();
            invokes.Clear();
            touching.Clear();
            Time.time = 0;
            quit = false;
            Load(0);
        }

        public static void Press(string button) => pressed = button;

        public static void Click(string caption) => click = caption;

        public static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            Triggers();
            Message("Update");
            foreach (var c in coroutines.ToList())
            {
                if (!(c.wait is WaitForEndOfFrame) && c.frame < frameCount && Time.time >= c.resumeAt && coroutines.Contains(c) && Live(c.owner))
                    Step(c);
            }
            foreach (var i in invokes.ToList().Where(i => invokes.Contains(i) && Time.time >= i.at && i.owner))
            {
                if (i.repeat > 0)
                    i.at += i.repeat;
                else
                    invokes.Remove(i);
                Send(i.owner, i.method);
            }
            Message("LateUpdate");
            drawn.Clear();
            // OnGUI runs once a frame here; Unity may call it several times a frame, once per GUI
            // event.
            Message("OnGUI");
            click = null;
            coroutines.Where(c => c.wait is WaitForEndOfFrame).ToList().ForEach(Step);
            if (pendingScene >= 0)
                Load(pendingScene);
            pressed = null;
        }

        static void Load(int index)
        {
            pendingScene = -1;
            objects.Where(o => !o.transform.root.gameObject.kept).ToList().ForEach(Object.Destroy);
            activeScene = index;
            loading = true;
            buildScene(index);
            loading = false;
            var built = awaking.ToList();
            awaking.Clear();
            built.ForEach(Awake);
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Message(string message)
        {
            foreach (var b in Behaviours().Where(b => b.started))
            {
                if (Live(b))
                    Send(b, message);
            }
        }

        internal static bool Live(MonoBehaviour b) => b && b.awake && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Awake(MonoBehaviour b)
        {
            Send(b, "Awake");
            b.awake = true;
            if (Live(b))
                Send(b, "OnEnable");
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            var method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Step(Coroutine c)
        {
            coroutines.Remove(c);
            if (!c.routine.MoveNext())
                return;
            c.wait = c.routine.Current;
            c.frame = frameCount;
            c.resumeAt = Time.time + ((c.wait as WaitForSeconds)?.seconds ?? 0);
            coroutines.Add(c);
        }

        internal static IEnumerable<BoxCollider> Colliders() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => c.enabled);

        /// <summary>
        /// Pairs of colliders, one a trigger, that start or stop overlapping get OnTriggerEnter or
        /// OnTriggerExit on both sides.
        /// </summary>
        static void Triggers()
        {
            var live = Colliders().ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    // Here one side only needs to be a trigger, while Unity also needs a Rigidbody
                    // on one of the two; this stub also never sends OnTriggerStay, which Unity
                    // sends while they overlap.
                    if ((live[i].isTrigger || live[j].isTrigger) && live[i].Overlaps(live[j]))
                        now.Add((live[i], live[j]));
                }
            }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)))
                Touch(a, b, "OnTriggerEnter");
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2)))
                Touch(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Touch(BoxCollider a, BoxCollider b, string message)
        {
            // Only live behaviours get the message here, while Unity also sends trigger messages
            // to disabled ones.
            foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().Where(Live).ToList())
                Send(m, message, b);
            foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().Where(Live).ToList())
                Send(m, message, a);
        }
    }
}
