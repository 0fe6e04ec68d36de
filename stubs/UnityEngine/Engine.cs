// Stand-in for the Unity engine (the host program, not rebuilt here): the frame loop that the host
// runs, and the clock it keeps.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Unity exposes time, deltaTime and unscaledTime as read-only properties and only
        /// timeScale as writable; here all four are plain fields that Engine.Step and Reset write.
        /// </summary>
        public static float deltaTime, timeScale = 1f, time, unscaledTime;
    }

    /// <summary>
    /// The host's part: Step runs one frame, Run many, Reset clears the scene. Each frame runs
    /// Start (once), Update, coroutines, OnAnimatorIK and LateUpdate on the enabled behaviours of
    /// objects active in the hierarchy.
    /// </summary>
    public static class Engine
    {
        public const float frame = 1f / 64f;
        internal static int frameCount;
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            foreach (GameObject gameObject in s_Objects.ToArray())
                Forget(gameObject);
            Time.time = Time.unscaledTime = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            frameCount = 0;
        }

        public static void Run(float seconds)
        {
            for (; seconds > 0f; seconds -= frame)
                Step(Math.Min(frame, seconds));
        }

        /// <summary>
        /// A frame here sends no FixedUpdate and steps no physics, both of which Unity's loop does.
        /// </summary>
        public static void Step(float seconds)
        {
            frameCount++;
            Time.unscaledTime += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Live())
                if (!behaviour.m_Started && IsLive(behaviour))
                {
                    behaviour.m_Started = true;
                    Send(behaviour, "Start");
                }
            Send("Update");
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
                if (behaviour.gameObject.activeInHierarchy)
                    foreach (Coroutine coroutine in behaviour.m_Coroutines.ToArray())
                        if (coroutine.m_StartFrame < frameCount && !coroutine.done)
                            coroutine.Tick();
            foreach (MonoBehaviour behaviour in s_Behaviours)
                behaviour.m_Coroutines.RemoveAll(coroutine => coroutine.done);
            foreach (MonoBehaviour behaviour in Live())
                if (IsLive(behaviour) && behaviour.GetComponent<Animator>() is Animator animator && animator.enabled)
                    Send(behaviour, "OnAnimatorIK", 0);
            Send("LateUpdate");
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            behaviour.m_Awoken = true;
            Send(behaviour, "Awake");
        }

        internal static void AwakeTree(Transform transform)
        {
            if (!transform.gameObject.activeSelf)
                return;
            foreach (Component component in transform.gameObject.m_Components.ToArray())
                if (component is MonoBehaviour behaviour && !behaviour.m_Awoken)
                    Awake(behaviour);
            for (int i = 0; i < transform.childCount; i++)
                AwakeTree(transform.GetChild(i));
        }

        /// <summary>
        /// Unity sends OnDisable and OnDestroy to an active behaviour it destroys; this sends
        /// neither message.
        /// </summary>
        internal static void Forget(Object obj)
        {
            obj.m_Destroyed = true;
            if (obj is MonoBehaviour behaviour)
            {
                behaviour.StopAllCoroutines();
                s_Behaviours.Remove(behaviour);
            }
            else if (obj is GameObject gameObject)
            {
                s_Objects.Remove(gameObject);
                foreach (Component component in gameObject.m_Components)
                    Forget(component);
                foreach (Transform child in gameObject.transform.m_Children)
                    Forget(child.gameObject);
            }
        }

        static MonoBehaviour[] Live() => s_Behaviours.ToArray();

        static bool IsLive(MonoBehaviour behaviour) =>
            !behaviour.m_Destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Live())
                if (IsLive(behaviour))
                    Send(behaviour, message);
        }

        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!s_Messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                s_Messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
