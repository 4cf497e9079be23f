// A stand-in for Unity, not Unity: the objects, components and transforms that the game's scripts use.
// No physics and no rendering; the host (example/ or a test) builds scenes and runs frames through Host.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        public HideFlags hideFlags;
        internal bool destroyed;

        // a destroyed Object equals null and is false, as in Unity
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Host.Copy(original);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Host.Copy(original);
            copy.transform.SetPositionAndRotation(position, rotation);
            return copy;
        }

        /// <summary>
        /// Only a GameObject can be destroyed here; Unity's Destroy also takes a component.
        /// </summary>
        public static void Destroy(GameObject obj, float t = 0)
        {
            if (t > 0) Host.After(obj, null, t, () => Host.doomed.Add(obj));
            else Host.doomed.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Host.Scene().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        internal bool prefab;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        // prefabs and everything under them are assets, not scene objects
        internal bool InScene => !destroyed && (transform.parent is null ? !prefab : transform.parent.gameObject.InScene);

        /// <summary>
        /// Awake is not called here. It runs when Host.Wake reaches the object (on Load,
        /// SetActive(true) or Instantiate), unlike Unity, which calls Awake during AddComponent on
        /// an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Calls neither OnEnable nor OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && InScene && !Host.loading) Host.Wake(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy) return null;
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);
        }

        public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToList()) Host.Call(c, methodName, value);
        }

        public static GameObject Find(string name) => Host.Scene().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() where T : Component => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);

        public void Invoke(string methodName, float time) => Host.After(this, methodName, time, () => Host.Call(this, methodName));

        public void CancelInvoke(string methodName) => Host.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.key == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }

        // a child's position follows its parent's
        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity, where a child's world position
            // is rotated and scaled by its parents.
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            var at = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = at;
        }

        public void SetPositionAndRotation(Vector3 p, Quaternion r)
        {
            position = p;
            rotation = r;
        }

        // a child by name, or by a path such as "Body/Hand"
        public Transform Find(string path)
        {
            var t = this;
            foreach (var n in path.Split('/')) t = t?.children.FirstOrDefault(c => c.gameObject.name == n);
            return t;
        }
    }
}
