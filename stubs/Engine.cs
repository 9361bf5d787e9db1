// Stand-in for the Unity engine: its object model, the frame loop with messages and coroutines, and scene
// loading. There is no editor and no scene file: the host registers each scene as a builder method by name
// (SceneManager.scenes) and runs the frames (Engine.Frame, Engine.Run).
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

        internal virtual void Kill() => destroyed = true;

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Engine.time + t));

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().OfType<T>().ToArray();

        // Copies the components with their public and [SerializeField] fields; references to the original's
        // own parts are pointed at the copy's.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(false);
            var map = new Dictionary<Object, Object> { [original] = copy, [original.transform] = copy.transform };
            var parts = original.components.Skip(1).ToList();
            foreach (var c in parts) map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()));
            foreach (var c in parts)
                for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var f in type.GetFields(Engine.All | BindingFlags.DeclaredOnly))
                        if (f.IsPublic && !f.IsInitOnly || f.IsDefined(typeof(SerializeField)))
                        {
                            var value = f.GetValue(c);
                            f.SetValue(map[c], value is Object o && map.TryGetValue(o, out var own) ? own : value);
                        }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // The clone is always made active here. In Unity an inactive original gives an
            // inactive clone.
            copy.SetActive(true);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only Awake is sent, on first activation. Unity also sends OnEnable and OnDisable, which
        /// this stub never calls.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Wake();
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

        /// <summary>
        /// A method that no component has is silently skipped. Unity's SendMessage by default logs
        /// an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToList())
                if (value == null) Engine.Send(c, methodName); else Engine.Send(c, methodName, value);
        }

        internal Component Add(Component c)
        {
            c.go = this;
            components.Add(c);
            Wake();
            return c;
        }

        void Wake()
        {
            foreach (var c in components.ToList())
                if (activeSelf && !c.awoken)
                {
                    c.awoken = true;
                    Engine.Send(c, "Awake");
                }
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (var c in components) c.Kill();
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        internal bool Alive => !destroyed && go.activeSelf;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Quaternion localRotation { get => rotation; set => rotation = value; }
        public Vector3 forward => rotation * Vector3.forward;
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Begin(this, routine, false);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Find(GetType(), methodName, 0).Invoke(this, null));
        public void StopCoroutine(IEnumerator routine) => Engine.Stop(r => r.owner == this && r.routine == routine);
        public void StopAllCoroutines() => Engine.Stop(r => r.owner == this && !r.invoke);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Begin(this, Repeat(methodName, time, repeatRate), true);
        public void CancelInvoke() => Engine.Stop(r => r.owner == this && r.invoke);

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal string scene;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime => Engine.step;
    }

    public static class Engine
    {
        public const float step = 0.02f;
        internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static AsyncOperation loading;
        internal static double time;
        static int frame;
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public bool invoke, stopped;
            public double resume;
            public AsyncOperation wait;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            time = ++frame * (double)step;
            Input.NextFrame();
            for (var fresh = Unstarted(); fresh.Count > 0; fresh = Unstarted())
                foreach (var c in fresh)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            // FixedUpdate is sent exactly once a frame, and Time.deltaTime is always 0.02 s. Unity
            // runs FixedUpdate zero or more times per frame on a fixed clock, and its frame time
            // varies.
            Message("FixedUpdate");
            Triggers();
            // No LateUpdate message is ever sent, unlike Unity, which sends it after Update each
            // frame.
            Message("Update");
            foreach (var r in routines.ToList())
                if (!r.owner.Alive) routines.Remove(r);
                else if (!r.stopped && time >= r.resume && (r.wait == null || r.wait.isDone)) Step(r);
            foreach (var d in destroys.Where(d => d.at <= time + 1e-6).ToList())
            {
                destroys.Remove(d);
                d.obj.Kill();
            }
            if (loading != null && loading.allowSceneActivation)
            {
                var scene = loading;
                loading = null;
                foreach (var o in objects.ToList()) o.Kill();
                routines.Clear();
                contacts.Clear();
                SceneManagement.SceneManager.scenes[scene.scene]();
                scene.isDone = true;
            }
        }

        internal static List<Component> Live() => objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();

        static List<Component> Unstarted() => Live().Where(c => !c.started).ToList();

        static void Message(string message)
        {
            foreach (var c in Live())
                if (c.started) Send(c, message);
        }

        // Box pairs where at least one is a trigger: Enter when they start to overlap, Stay while they do, Exit after.
        static void Triggers()
        {
            // Any overlapping pair that includes a trigger gets the messages, with no Rigidbody
            // needed. Unity sends trigger messages only when at least one of the two has a
            // Rigidbody.
            var boxes = Physics.Boxes();
            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].Overlaps(boxes[j])) touching.Add((boxes[i], boxes[j]));
            foreach (var pair in touching) Touch(pair, contacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in contacts.Except(touching)) Touch(pair, "OnTriggerExit");
            contacts = touching;
        }

        static void Touch((BoxCollider a, BoxCollider b) pair, string message)
        {
            pair.a.gameObject.SendMessage(message, pair.b);
            pair.b.gameObject.SendMessage(message, pair.a);
        }

        internal static void Begin(MonoBehaviour owner, IEnumerator routine, bool invoke)
        {
            var r = new Routine { owner = owner, routine = routine, invoke = invoke };
            routines.Add(r);
            Step(r);
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its time, an AsyncOperation until done.
        static void Step(Routine r)
        {
            if (!r.routine.MoveNext() || r.stopped)
            {
                routines.Remove(r);
                return;
            }
            r.wait = r.routine.Current as AsyncOperation;
            r.resume = time + Math.Max((r.routine.Current as WaitForSeconds)?.seconds ?? 0, step / 2) - 1e-6;
        }

        internal static void Stop(Func<Routine, bool> which)
        {
            foreach (var r in routines.Where(which).ToList())
            {
                r.stopped = true;
                routines.Remove(r);
            }
        }

        // Messages are found by name, private ones too, as Unity does; inactive or destroyed objects get none.
        internal static void Send(Component c, string message, params object[] args)
        {
            var method = c.Alive ? Find(c.GetType(), message, args.Length) : null;
            method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static MethodInfo Find(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var method)) return method;
            for (var t = type; method == null && t != null; t = t.BaseType)
                method = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            return methods[(type, name, argc)] = method;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        // The scene is built at the end of the frame in which its activation is allowed.
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.loading = new AsyncOperation { scene = sceneName };
    }
}
