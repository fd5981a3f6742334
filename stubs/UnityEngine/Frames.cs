// A plain stand-in for Unity's engine, not Unity itself: the frame loop, time and keyboard input.
// Frames is the stand-in's own and no Unity API: the start and the tests use it in place of the
// Unity player, which runs the frames and reads the keyboard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Frames
    {
        private static readonly List<IEnumerator> s_coroutines = new List<IEnumerator>();
        internal static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();

        /// <summary>
        /// Each frame: Start once before a behaviour's first Update, then Update on each behaviour
        /// whose object is active in the hierarchy, then the coroutines.
        /// </summary>
        public static void Run(int frames = 1)
        {
            for (int f = 0; f < frames; f++)
            {
                List<MonoBehaviour> behaviours = GameObject.s_all.Where(o => o.activeInHierarchy)
                    .SelectMany(o => o.m_components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour b in behaviours.Where(b => !b.m_started))
                {
                    b.m_started = true;
                    Call(b, "Start");
                }
                foreach (MonoBehaviour b in behaviours)
                    Call(b, "Update");
                foreach (IEnumerator routine in s_coroutines.ToList())
                {
                    if (!routine.MoveNext())
                        s_coroutines.Remove(routine);
                }
                s_down.Clear();
            }
        }

        /// <summary>
        /// The key goes down in the next frame and is held until Release.
        /// </summary>
        public static void Press(string key)
        {
            KeyCode code = Code(key);
            s_held.Add(code);
            s_down.Add(code);
        }

        public static void Release(string key)
        {
            s_held.Remove(Code(key));
        }

        /// <summary>
        /// Forgets every object, coroutine and key, as when a new scene is loaded.
        /// </summary>
        public static void Clear()
        {
            GameObject.s_all.Clear();
            s_coroutines.Clear();
            s_held.Clear();
            s_down.Clear();
        }

        internal static void Start(IEnumerator routine)
        {
            if (routine.MoveNext())
                s_coroutines.Add(routine);
        }

        /// <summary>
        /// A parameterless method of that name, public or private, in the class or a base class.
        /// </summary>
        internal static MethodInfo Method(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                    return method;
            }
            return null;
        }

        internal static void Call(Component component, string name)
        {
            Method(component.GetType(), name)?.Invoke(component, null);
        }

        /// <summary>
        /// Unity's key names: "left" and "right" are the arrows, the others name their KeyCode.
        /// </summary>
        internal static KeyCode Code(string name)
        {
            if (name == "left")
                return KeyCode.LeftArrow;
            if (name == "right")
                return KeyCode.RightArrow;
            return Enum.TryParse(name, true, out KeyCode code) ? code : KeyCode.None;
        }
    }

    public enum KeyCode
    {
        None,
        Return,
        LeftArrow,
        RightArrow,
        F1,
        E,
        H,
        I,
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Frames.s_down.Contains(key);
        }

        public static bool GetKeyDown(string name)
        {
            return GetKeyDown(Frames.Code(name));
        }

        public static bool GetKey(KeyCode key)
        {
            return Frames.s_held.Contains(key);
        }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
    }
}
