// Stand-in for the Unity engine, not Unity: objects, components and scripts, with only the members that
// the scripts in src/ call. Host.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        // The object leaves at the end of the frame.
        public static void Destroy(GameObject obj) => Host.destroying.Add(obj);

        // Copies the object with its components' field values (readonly ones keep their new state);
        // references to the original or its components point at the copy's.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            var map = new Dictionary<object, object> { [original] = copy, [original.transform] = copy.transform };
            // Only this object's own components are copied; unlike Unity, child objects are not
            // cloned, and fields that point at them still reach the originals.
            var pairs = original.components.Where(c => c is not Transform).Select(c => (c, copy.AddComponent(c.GetType()))).ToList();
            foreach (var (from, to) in pairs) map[from] = to;
            foreach (var (from, to) in pairs)
            {
                for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Private unserialized fields are copied too, where Unity's copy carries only
                    // serialized fields.
                    foreach (var field in type.GetFields(Host.Fields | System.Reflection.BindingFlags.DeclaredOnly).Where(f => !f.IsInitOnly))
                    {
                        var value = field.GetValue(from);
                        field.SetValue(to, value != null && map.TryGetValue(value, out var mapped) ? mapped : value);
                    }
                }
            }
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            foreach (var type in components) AddComponent(type);
            Host.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Unlike Unity, neither Awake nor OnEnable runs here; a script's first call is Start,
            // at the frame that next reaches it.
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// Only this flag changes: unlike Unity, no OnEnable or OnDisable is sent, and children of
        /// an inactive object still count as active.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine to its first yield now; the frames resume it once its wait is over.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutine.Resume();
            return coroutine;
        }
    }

    public class Coroutine
    {
        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            Host.coroutines.Add(this);
        }

        // Stops with its object's end or deactivation, as Unity's do.
        internal void Resume()
        {
            // Any yield but WaitForSeconds sets no wait, so a routine started from Update goes on
            // later in that same frame; Unity waits a frame, or for a yielded routine to end.
            if (owner.gameObject.destroyed || !owner.gameObject.activeSelf || !routine.MoveNext())
                Host.coroutines.Remove(this);
            else
                resumeAt = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        private Vector3 localPosition;
        private Transform parentTransform;
        public Quaternion rotation = Quaternion.identity;

        // A child keeps its offset from its parent (the parent's rotation is not applied).
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set { var world = position; parentTransform = value; position = world; }
        }

        public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 right => rotation * Vector3.right;

        // Moves in local space: the translation turns with the object.
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
