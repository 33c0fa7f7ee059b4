// Stand-in for Unity's object model: GameObject, Component, Behaviour and Transform, with the
// scene's root objects, Find by path, Instantiate (a deep copy of a hierarchy whose references to
// its own objects point at the copy) and Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self,
    }

    /// <summary>A private field that is copied by Instantiate, as Unity serialises it.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class GameObject : Object
    {
        internal static List<GameObject> s_Roots = new List<GameObject>();

        internal List<Component> m_Components = new List<Component>();
        internal bool m_IsAsset;
        bool m_Active = true;
        Transform m_Transform;

        public int layer { get; set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset)
                s_Roots.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_Active || m_IsAsset || m_Destroyed) return false;
                Transform parent = m_Transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// Turning an object on sends only Awake here; Unity also sends OnEnable and OnDisable when
        /// an object becomes active or inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            m_Active = value;
            if (value && activeInHierarchy)
                EngineLoop.AwakeAll(this);
        }

        internal void SetActiveInternal(bool value)
        {
            m_Active = value;
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            if (activeInHierarchy)
                EngineLoop.Awake(component as MonoBehaviour);
            return component;
        }

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in m_Components)
            {
                T t = c as T;
                if (t != null && !c.m_Destroyed) return t;
            }
            return null;
        }

        internal Component GetComponent(Type type)
        {
            return m_Components.Find(c => type.IsInstanceOfType(c) && !c.m_Destroyed);
        }

        public T[] GetComponents<T>() where T : class
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                T t = c as T;
                if (t != null && !c.m_Destroyed) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>The components of this object and its active descendants, depth first.</summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list) where T : class
        {
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (child.gameObject.m_Active)
                    Collect(child.gameObject, list);
            }
        }

        /// <summary>
        /// Here a method name that no component has is silently ignored, while Unity's SendMessage
        /// by default logs an error for it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (!c.m_Destroyed)
                    EngineLoop.CallMessage(c, methodName, value);
            }
        }

        /// <summary>
        /// An active object by name, or by a path from a root object such as "GameApp/Mob".
        /// </summary>
        public static GameObject Find(string path)
        {
            // Leading slashes are trimmed, so "/Name" searches every depth; in Unity a leading
            // slash limits the match to root objects.
            string[] parts = path.Trim('/').Split('/');
            if (parts.Length == 1)
                return FindByName(s_Roots, parts[0]);
            foreach (GameObject root in s_Roots.ToArray())
            {
                GameObject go = root;
                for (int i = 0; go != null && i < parts.Length; i++)
                {
                    if (i == 0)
                    {
                        if (go.name != parts[0]) go = null;
                        continue;
                    }
                    GameObject next = null;
                    foreach (Transform child in go.m_Transform.m_Children)
                    {
                        if (child.gameObject.name == parts[i] && child.gameObject.m_Active)
                        {
                            next = child.gameObject;
                            break;
                        }
                    }
                    go = next;
                }
                if (go != null && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        static GameObject FindByName(IEnumerable<GameObject> objects, string name)
        {
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy) continue;
                if (go.name == name) return go;
                List<GameObject> children = new List<GameObject>();
                foreach (Transform child in go.m_Transform.m_Children) children.Add(child.gameObject);
                GameObject found = FindByName(children, name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public T GetComponent<T>() where T : class { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : class { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : class { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return m_GameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { m_GameObject.SendMessage(methodName, value); }

        internal Component ShallowCopy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            // Setting enabled only stores the flag here; Unity also sends OnEnable or OnDisable.
            set { m_Enabled = value; }
        }
    }

    /// <summary>
    /// Position, scale and z rotation relative to the parent. Setting the parent keeps the world
    /// position, as Unity does.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> m_Children = new List<Transform>();
        Transform m_Parent;
        Vector3 m_LocalPosition;
        Vector3 m_LocalScale = Vector3.one;
        float m_LocalAngle;

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 world = position;
                float angle = eulerAngles.z;
                SetParentLocal(value);
                position = world;
                eulerAngles = new Vector3(0, 0, angle);
                if (m_GameObject.activeInHierarchy)
                    EngineLoop.AwakeAll(m_GameObject);
            }
        }

        internal void SetParentLocal(Transform newParent)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else GameObject.s_Roots.Remove(m_GameObject);
            m_Parent = newParent;
            if (m_Parent != null) m_Parent.m_Children.Add(this);
            else if (!m_GameObject.m_IsAsset) GameObject.s_Roots.Add(m_GameObject);
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(0, 0, m_LocalAngle); }
            set { m_LocalAngle = value.angle; }
        }

        internal Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        float worldAngle
        {
            get { return (m_Parent == null ? 0 : m_Parent.worldAngle) + m_LocalAngle; }
        }

        public Vector3 position
        {
            get
            {
                if (m_Parent == null) return m_LocalPosition;
                return m_Parent.position + Quaternion.Euler(0, 0, m_Parent.worldAngle) * Vector3.Scale(m_Parent.lossyScale, m_LocalPosition);
            }
            set
            {
                if (m_Parent == null)
                {
                    m_LocalPosition = value;
                    return;
                }
                Vector3 d = Quaternion.Euler(0, 0, -m_Parent.worldAngle) * (value - m_Parent.position);
                Vector3 s = m_Parent.lossyScale;
                m_LocalPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat(worldAngle, 360f)); }
            set { m_LocalAngle = value.z - (m_Parent == null ? 0 : m_Parent.worldAngle); }
        }

        /// <summary>
        /// This is always the default struct, whatever the position, scale or rotation, unlike
        /// Unity, which builds the matrix from the transform.
        /// </summary>
        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.identity; } }

        public void Translate(float x, float y, float z)
        {
            Translate(x, y, z, Space.Self);
        }

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            Vector3 move = new Vector3(x, y, z);
            if (relativeTo == Space.Self)
                move = Quaternion.Euler(0, 0, worldAngle) * move;
            position = position + move;
        }

        /// <summary>
        /// Both Rotate overloads apply only the z angle; Unity rotates about all three axes.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            m_LocalAngle += eulers.z;
        }

        public void Rotate(float x, float y, float z)
        {
            m_LocalAngle += z;
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }
    }

    public partial class Object
    {
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject;
            Component component = original as Component;
            if (component != null) source = component.gameObject;
            // Anything that is neither a GameObject nor a Component, such as a ScriptableObject,
            // gives null here; Unity clones it.
            if (source == null) return null;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            }
            if (copy.activeInHierarchy)
                EngineLoop.AwakeAll(copy);
            return component != null ? map[component] : copy;
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name; Unity appends "(Clone)" to the root of an
            // instantiated hierarchy.
            GameObject copy = new GameObject(source.name, parent != null);
            copy.m_IsAsset = false;
            if (parent != null) copy.transform.SetParentLocal(parent);
            copy.SetActiveInternal(source.activeSelf);
            copy.layer = source.layer;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component clone = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.m_Children)
                CopyHierarchy(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Copies the public and [SerializeField] fields, pointing references into the copy.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
                return copy;
            }
            // Lists and plain class instances are shared with the original rather than copied, and
            // Objects held in a List are not pointed at the copy; Unity's serialiser deep-copies
            // these.
            return value;
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
                EngineLoop.s_Destroy.Add(obj);
        }
    }
}
