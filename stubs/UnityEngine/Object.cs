// Stand-in for the Unity engine: objects, game objects, components and transforms, written from
// the game's callers. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string m_name;
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.m_destroyed;
        }

        public static implicit operator bool(Object obj) { return !IsNull(obj); }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Copies a game object's whole hierarchy; the copy keeps the original's local values under
        /// the parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Unity also clones from a component, returning the copy's matching component; here
            // any original that is not a GameObject fails this cast and throws.
            return (T)(Object)Engine.Clone((GameObject)(Object)original, parent);
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                Engine.s_toDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.m_kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_kept;
        Transform m_transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.s_objects.Add(this);
            Type transformType = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            m_transform = (Transform)AddComponent(transformType);
            foreach (Type type in components)
            {
                if (type != transformType)
                    AddComponent(type);
            }
        }

        public Transform transform { get { return m_transform; } }

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get { return m_active && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            m_active = value;
            if (!wasActive && activeInHierarchy)
                Engine.Enable(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.m_gameObject = this;
            m_components.Add(component);
            Engine.s_components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T found)
                    return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T found)
                    result.Add(found);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Searches this object and its active descendants, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> result = new List<T>();
            if (activeInHierarchy)
            {
                result.AddRange(GetComponents<T>());
                foreach (Transform child in m_transform)
                    result.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return result.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>
        /// Finds an active object by name, in the order the objects were made.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.s_objects.Find(go => !go.m_destroyed && go.name == name && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_started;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject.transform; } }

        public string tag { get { return m_gameObject.tag; } }

        /// <summary>
        /// Only the getter is overridden, so setting name on a component writes its own field and
        /// leaves the game object's name alone, whereas Unity renames the game object.
        /// </summary>
        public override string name { get { return m_gameObject.name; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }

        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

        /// <summary>
        /// Called on a copy made by Instantiate once its fields hold the original's values.
        /// </summary>
        internal virtual void OnCopied() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine up to its first yield now, the rest in later frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // There is no check for an inactive game object, so the routine starts anyway; Unity
            // refuses to start a coroutine there and logs an error.
            Coroutine coroutine = new Coroutine(this, routine);
            if (coroutine.Step())
                Engine.s_coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_owner;
        readonly IEnumerator m_routine;
        double m_resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }

        /// <summary>
        /// Returns false once the routine has ended.
        /// </summary>
        internal bool Step()
        {
            if (Time.s_time + 1e-6 < m_resumeTime)
                return true;
            if (!m_routine.MoveNext())
                return false;
            WaitForSeconds wait = m_routine.Current as WaitForSeconds;
            m_resumeTime = wait != null ? Time.s_time + wait.m_seconds : 0;
            return true;
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Only stored; no rotation is applied to positions.
        /// </summary>
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 world = position;
                SetParent(value);
                position = world;
            }
        }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        internal Vector3 lossyScale
        {
            get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            return position + Vector3.Scale(lossyScale, point);
        }

        Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 scale = lossyScale;
            Vector3 d = point - position;
            return new Vector3(scale.x == 0 ? 0 : d.x / scale.x, scale.y == 0 ? 0 : d.y / scale.y, scale.z == 0 ? 0 : d.z / scale.z);
        }

        /// <summary>
        /// Re-parents without keeping the world position.
        /// </summary>
        internal void SetParent(Transform newParent)
        {
            if (!ReferenceEquals(m_parent, null))
                m_parent.m_children.Remove(this);
            m_parent = newParent;
            if (!ReferenceEquals(newParent, null))
                newParent.m_children.Add(this);
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            eulerAngles = other.eulerAngles;
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index) { return m_children[index]; }

        public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }

        /// <summary>
        /// Finds a descendant by a path such as "art/attack_pos", inactive ones included.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.m_children.Find(c => c.name == part);
                if (current == null)
                    return null;
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            anchoredPosition = ((RectTransform)other).anchoredPosition;
        }
    }
}
