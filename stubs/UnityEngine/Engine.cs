// Stand-in for the Unity engine: the frame loop that the host calls, with input, time and saved preferences.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly List<(MonoBehaviour owner, Stack<IEnumerator> stack)> routines = new List<(MonoBehaviour, Stack<IEnumerator>)>();
        private static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>Holds the key down for the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.time += Time.deltaTime;
            keys.Clear();
            keys.UnionWith(pressed);
            pressed.Clear();
            foreach (var go in objects.Where(g => g.activeSelf && !g.live).ToList())
                Wake(go);
            foreach (var script in Scripts().Where(s => !s.started).ToList())
            {
                script.started = true;
                Call(script, "Start");
            }
            Touch();
            foreach (var script in Scripts().Where(s => s.started).ToList())
                if (script.enabled && script.gameObject.live)
                    Call(script, "Update");
            foreach (var routine in routines.ToList())
                if (!routine.owner || !routine.owner.gameObject.live || !Resume(routine.stack))
                    routines.Remove(routine);
            doomed.ToList().ForEach(Kill);
            doomed.Clear();
        }

        private static void Kill(Object obj)
        {
            if (obj is GameObject go)
            {
                go.SetActive(false);
                objects.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
            }
            else if (obj is Component component)
                component.gameObject.components.Remove(component);
            obj.destroyed = true;
        }

        /// <summary>Empties the world, as loading a scene does.</summary>
        internal static void Clear()
        {
            objects.ToList().ForEach(Kill);
            doomed.Clear();
            routines.Clear();
            contacts.Clear();
            pressed.Clear();
        }

        internal static void Wake(GameObject go)
        {
            go.live = true;
            foreach (var behaviour in go.components.OfType<Behaviour>().ToList())
            {
                if (!behaviour.awake)
                {
                    behaviour.awake = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.enabled)
                    Call(behaviour, "OnEnable");
            }
        }

        private static IEnumerable<MonoBehaviour> Scripts() =>
            objects.Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => s.enabled);

        // 2D trigger contacts between the enabled box colliders of live objects.
        private static void Touch()
        {
            // Contacts are tested once per Step from transform positions and box sizes alone,
            // whereas Unity sends trigger messages from its physics step and only when a collider
            // is a trigger and one side has a Rigidbody2D.
            var colliders = objects.Where(g => g.live).SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now)
                Send(contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair);
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList())
                Send("OnTriggerExit2D", pair);
            contacts = now;
        }

        private static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 p = a.transform.position, q = b.transform.position;
            return Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2;
        }

        private static void Send(string message, (BoxCollider2D a, BoxCollider2D b) pair)
        {
            pair.a.gameObject.SendMessage(message, pair.b);
            pair.b.gameObject.SendMessage(message, pair.a);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            if (Resume(stack))
                routines.Add((owner, stack));
        }

        // Runs to the next yield, entering nested routines; false once the routine is over.
        private static bool Resume(Stack<IEnumerator> stack)
        {
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext())
                    stack.Pop();
                else if (stack.Peek().Current is IEnumerator inner)
                    stack.Push(inner);
                else
                    return true;
            }
            return false;
        }

        internal static void Call(object target, string method, object arg = null)
        {
            var info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(target, info.GetParameters().Length == 0 ? null : new[] { arg });
        }
    }

    /// <summary>
    /// Only the four arrow keys, numbered 0 to 3, whereas Unity's KeyCode has many more keys with
    /// other values.
    /// </summary>
    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class Time
    {
        /// <summary>
        /// A writable field fixed at 0.02 seconds, so each Step advances time by exactly that;
        /// Unity's deltaTime is read-only and measured per frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time;
    }

    // Kept in memory; Save writes them to a file in the working folder that the next run reads back.
    public static class PlayerPrefs
    {
        private const string FilePath = "PlayerPrefs.txt";
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        public static void DeleteAll() => values = new Dictionary<string, int>();
    }
}
