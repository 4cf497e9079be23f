// A stand-in for Unity, not Unity: the part of Unity's editor and player that a host (the start or a test) drives.
// It builds scenes from registered builders, copies prefabs, runs frames (Start, contacts, Update, coroutines,
// Invokes, Destroys), takes input and the contacts that Unity's physics would report. Nothing is integrated or drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal record Timer(Object owner, string key, float at, Action act);

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<(Collider2D a, Collider2D b)> contacts = new List<(Collider2D, Collider2D)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int? sceneToLoad;
        internal static bool loading;

        // set by Application.Quit: the host's loop ends
        public static bool quit;

        // an asset: it and its children are never in the scene
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        // a build scene (Unity's build settings): the builder makes its objects and prefabs
        public static void Register(int index, Action build) => scenes[index] = build;

        public static void Load(int index)
        {
            foreach (var g in objects.ToList()) Kill(g);
            timers.Clear();
            contacts.Clear();
            doomed.Clear();
            sceneToLoad = null;
            loading = true;
            scenes[index]();
            loading = false;
            // Only Awake is called here, unlike Unity, which also calls OnEnable after Awake.
            foreach (var g in Scene().Where(g => g.transform.parent is null)) Wake(g);
        }

        /// <summary>
        /// Unlike Unity, there is no FixedUpdate, LateUpdate, OnEnable or OnDisable. A frame calls
        /// Start, then OnTriggerStay2D for the stored contacts, then Update, then due timers, then
        /// destroys, then any scene load.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            Time.time += seconds;
            var live = Scene().SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            foreach (var b in live)
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var (a, b) in contacts.ToList())
                if (a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Send(a, "OnTriggerStay2D", b);
                    Send(b, "OnTriggerStay2D", a);
                }
            foreach (var b in live) if (Runs(b)) Call(b, "Update");
            foreach (var t in timers.ToList()) if (Time.time > t.at && timers.Remove(t) && t.owner) t.act();
            Input.down.Clear();
            foreach (var g in doomed.ToList()) Kill(g);
            doomed.Clear();
            contacts.RemoveAll(c => !c.a || !c.b);
            if (sceneToLoad is int i) Load(i);
        }

        // a button is down for the next frame; an axis keeps its value
        public static void Press(string button) => Input.down.Add(button);

        public static void Axis(string axis, float value) => Input.axes[axis] = value;

        public static void Touch(Collider2D a, Collider2D b)
        {
            if (contacts.Contains((a, b)) || contacts.Contains((b, a))) return;
            contacts.Add((a, b));
            Send(a, "OnTriggerEnter2D", b);
            Send(b, "OnTriggerEnter2D", a);
        }

        public static void Part(Collider2D a, Collider2D b)
        {
            if (!contacts.Remove((a, b)) && !contacts.Remove((b, a))) return;
            Send(a, "OnTriggerExit2D", b);
            Send(b, "OnTriggerExit2D", a);
        }

        static bool Runs(Behaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static void Send(Collider2D c, string message, Collider2D other)
        {
            if (c.gameObject.activeInHierarchy) c.gameObject.SendMessage(message, other);
        }

        internal static List<GameObject> Scene() => objects.Where(g => g.InScene && g.activeInHierarchy).ToList();

        internal static void Call(Component c, string method, object arg = null)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void After(Object owner, string key, float seconds, Action act) => timers.Add(new Timer(owner, key, Time.time + seconds, act));

        // runs a coroutine to its next yield; WaitForSeconds(t) resumes it t seconds later
        internal static void Step(Object owner, IEnumerator routine)
        {
            // A coroutine here stops only when its owner is destroyed, unlike Unity, which also
            // stops it when the owner's GameObject is deactivated.
            if (routine.MoveNext()) After(owner, null, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => Step(owner, routine));
        }

        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (var b in g.components.OfType<Behaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var c in g.transform.children.ToList()) Wake(c.gameObject);
        }

        /// <summary>
        /// Marks the object, its children and their components destroyed without calling OnDestroy,
        /// unlike Unity, which calls OnDestroy on each destroyed MonoBehaviour.
        /// </summary>
        static void Kill(GameObject g)
        {
            g.transform.parent?.children.Remove(g.transform);
            foreach (var c in g.transform.children.ToList()) Kill(c.gameObject);
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
        }

        // Instantiate: the whole hierarchy with its serialized fields; references into it point at the copies
        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = Clone(original, map);
            copy.name += "(Clone)";
            copy.transform.position = original.transform.position;
            // Only public instance fields are copied, unlike Unity, which also copies private
            // fields marked SerializeField.
            foreach (var (from, to) in map)
                if (from is Component c && c is not Transform)
                    foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                        if (Serialized(f.FieldType)) f.SetValue(to, Value(f.GetValue(c), map));
            Wake(copy);
            return copy;
        }

        static GameObject Clone(GameObject o, Dictionary<object, object> map)
        {
            var g = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
            map[o] = g;
            map[o.transform] = g.transform;
            g.transform.localPosition = o.transform.localPosition;
            g.transform.rotation = o.transform.rotation;
            g.transform.localScale = o.transform.localScale;
            foreach (var c in o.components.Where(c => c is not Transform))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var t in o.transform.children)
            {
                var child = Clone(t.gameObject, map).transform;
                child.parent = g.transform;
                g.transform.children.Add(child);
            }
            return g;
        }

        static bool Serialized(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || t.IsDefined(typeof(SerializableAttribute), false);

        static object Value(object v, Dictionary<object, object> map)
        {
            if (v is null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (v is Array a)
            {
                var array = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) array.SetValue(Value(a.GetValue(i), map), i);
                return array;
            }
            if (v is IList list)
            {
                var l = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) l.Add(Value(e, map));
                return l;
            }
            var n = Activator.CreateInstance(v.GetType());
            foreach (var f in v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) f.SetValue(n, Value(f.GetValue(v), map));
            return n;
        }
    }
}
