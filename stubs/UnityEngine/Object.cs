// Stand-in for the Unity engine: scene objects and components, only as far as the game's scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 660, 661
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        private static bool Dead(Object o) => (object)o == null || o.destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();
        // Active and woken: Awake and OnEnable have been sent.
        internal bool live;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Unlike Unity, which runs Awake and OnEnable inside AddComponent on an active object,
        /// this stub leaves them to the frame loop, which only wakes objects not yet live, so a
        /// part added to a live object gets neither.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            activeSelf = value;
            if (value)
                Engine.Wake(this);
            else if (live)
            {
                live = false;
                foreach (var behaviour in components.OfType<Behaviour>().Where(b => b.enabled).ToList())
                    Engine.Call(behaviour, "OnDisable");
            }
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeSelf && g.name == name);

        /// <summary>
        /// A method that no script has is skipped silently, whereas Unity's SendMessage by default
        /// logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!live)
                return;
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(script, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;
        internal bool awake, started;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (value == m_enabled)
                    return;
                m_enabled = value;
                if (awake && gameObject.live)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Console.WriteLine(message);

        // Runs to its first yield at once; the frame loop resumes it.
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }
}
