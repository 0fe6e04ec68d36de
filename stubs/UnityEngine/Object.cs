// Stand-in for the Unity engine (the host program, not rebuilt here): objects, components and
// coroutines, plain and in memory, run by Engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool m_Destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_Destroyed, bNull = b is null || b.m_Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Takes effect at once, detaching a game object from its parent or dropping a component
        /// from its list, whereas Unity waits until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParent(null);
                Engine.Forget(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.m_Components.Remove(component);
                Engine.Forget(component);
            }
        }

        /// <summary>
        /// Copies only the name, the given pose and the active state into a bare object with a
        /// Transform; Unity's Instantiate clones every component and child of the original.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.transform.SetPositionAndRotation(position, rotation);
            clone.SetActive(original.activeSelf);
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        bool m_Active = true;

        /// <summary>
        /// Any string is taken here; Unity rejects a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Engine.s_Objects.Add(this);
            AddComponent<Transform>();
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)m_Components[0];
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Sends only Awake, to behaviours not yet awoken; Unity also sends OnEnable and OnDisable
        /// when activation changes.
        /// </summary>
        public void SetActive(bool value)
        {
            m_Active = value;
            if (activeInHierarchy)
                Engine.AwakeTree(transform);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name) => Engine.s_Objects.Find(o => o.name == name && o.activeInHierarchy);

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in m_Components)
                if (component is T found)
                    return found;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.m_GameObject = this;
            m_Components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.s_Behaviours.Add(behaviour);
                if (activeInHierarchy)
                    Engine.Awake(behaviour);
            }
            return component;
        }

        public T GetComponentInChildren<T>(bool includeInactive) where T : class
        {
            if (!includeInactive && !activeInHierarchy)
                return null;
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>(includeInactive);
            return found;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public T GetComponent<T>() where T : class => m_GameObject.GetComponent<T>();
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: switching it sends no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal bool m_Awoken, m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            m_Coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (m_Coroutines.Remove(coroutine))
                coroutine.m_Stack.Clear();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in m_Coroutines)
                coroutine.m_Stack.Clear();
            m_Coroutines.Clear();
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>
    /// A running IEnumerator: yield null waits a frame, WaitForSeconds waits scaled time, and a
    /// yielded IEnumerator runs to its end first.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal readonly int m_StartFrame = Engine.frameCount;
        float m_Wait;

        internal Coroutine(IEnumerator routine)
        {
            m_Stack.Push(routine);
        }

        internal bool done => m_Stack.Count == 0;

        internal void Tick()
        {
            m_Wait -= Time.deltaTime;
            if (m_Wait <= 0f)
                Resume();
        }

        internal void Resume()
        {
            m_Wait = 0f;
            try
            {
                while (m_Stack.Count > 0)
                {
                    IEnumerator top = m_Stack.Peek();
                    bool more = top.MoveNext();
                    if (m_Stack.Count == 0)
                        return;
                    if (!more)
                    {
                        m_Stack.Pop();
                        continue;
                    }
                    if (top.Current is IEnumerator nested)
                    {
                        m_Stack.Push(nested);
                        continue;
                    }
                    if (top.Current is WaitForSeconds wait)
                        m_Wait = wait.m_Seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                m_Stack.Clear();
                Debug.LogError(e);
            }
        }
    }
}
