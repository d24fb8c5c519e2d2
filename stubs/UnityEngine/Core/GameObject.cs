// Stand-in for the Unity engine (UnityEngine): a scene object holding a transform and components, with activation and lookup.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal List<Component> m_components = new List<Component>();
        bool m_activeSelf = true;

        public Transform transform { get; private set; }
        public int layer { get; set; }
        /// <summary>
        /// Any string is taken here, and FindGameObjectWithTag just finds no match for an unknown
        /// one; Unity throws when a tag that is not defined in its tag list is set or searched for.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            s_all.Add(this);
            transform = (Transform)AttachComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
            {
                AddComponent(type);
            }
        }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get { return !m_destroyed && m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            List<Behaviour> before = AllBehaviours().Where(b => b.isActiveAndEnabled).ToList();
            m_activeSelf = value;
            foreach (Behaviour behaviour in AllBehaviours())
            {
                behaviour.OnActivationChanged(before.Contains(behaviour));
            }
        }

        IEnumerable<Behaviour> AllBehaviours()
        {
            return GetComponentsInChildren<Behaviour>(true);
        }


        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = AttachComponent(componentType);
            (component as Behaviour)?.OnAttached();
            return component;
        }

        Component AttachComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.Attach(this);
            m_components.Add(component);
            return component;
        }

        internal void RemoveComponent(Component component)
        {
            (component as Behaviour)?.OnRemoved();
            component.m_destroyed = true;
            m_components.Remove(component);
        }

        public T GetComponent<T>()
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return m_components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return m_components.OfType<T>().ToArray();
        }


        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(m_components.OfType<T>());
            foreach (Transform child in transform.m_children)
            {
                child.gameObject.CollectInChildren(found, includeInactive);
            }
        }

        /// <summary>
        /// Without the flag this stub searches inactive parents too, unlike Unity, where the
        /// overload without includeInactive skips inactive GameObjects as passing false does.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default(T);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                T component = t.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default(T);
        }


        public static GameObject Find(string name)
        {
            // Only each object's own name is compared; Unity's Find also takes a slash-separated
            // path and walks the hierarchy along it, which this stub does not.
            return s_all.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return s_all.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
        }

        internal void DestroyHierarchy()
        {
            foreach (Transform child in transform.m_children.ToArray())
            {
                child.gameObject.DestroyHierarchy();
            }
            foreach (Component component in m_components.ToArray().Reverse())
            {
                RemoveComponent(component);
            }
            transform.m_parent?.m_children.Remove(transform);
            m_destroyed = true;
            s_all.Remove(this);
        }

        internal static GameObject CloneHierarchy(GameObject source, Transform parent, bool worldSpace)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CopyObjects(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
            {
                CopyScriptFields(pair.Key, pair.Value, Activator.CreateInstance(pair.Key.GetType(), true), map);
            }
            foreach (Object copy in map.Values)
            {
                RemapReferences(copy, map);
            }
            if (parent != null)
            {
                clone.transform.SetParent(parent, worldSpace);
            }
            foreach (GameObject go in map.Values.OfType<GameObject>())
            {
                s_all.Add(go);
            }
            foreach (Behaviour behaviour in clone.GetComponentsInChildren<Behaviour>(true))
            {
                behaviour.OnAttached();
            }
            return clone;
        }

        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = (GameObject)source.MemberwiseCloneObject();
            copy.m_components = new List<Component>();
            map[source] = copy;
            foreach (Component component in source.m_components)
            {
                Component componentCopy = (Component)component.MemberwiseCloneObject();
                componentCopy.ResetForClone();
                map[component] = componentCopy;
                copy.m_components.Add(componentCopy);
                componentCopy.Attach(copy);
            }
            copy.transform = (Transform)map[source.transform];
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childCopy = CopyObjects(child.gameObject, map);
                childCopy.transform.m_parent = copy.transform;
                copy.transform.m_children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Unity builds a copied script anew, so its field initializers run, and copies its serialized fields (public, not
        /// readonly or [NonSerialized], of a type Unity serializes) by value: a list, an array or a [Serializable] class is
        /// the copy's own, an object in the copied hierarchy is its copy, and a UnityEvent keeps its persistent calls (a
        /// stand-in has none), not the listeners added at runtime. The fields of the engine's own classes (the stand-ins)
        /// are its state, copied whole, save their readonly runtime lists (a scroller's cells), which are the copy's own.
        /// </summary>
        static void CopyScriptFields(object source, object copy, object fresh, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (type.Assembly == typeof(Object).Assembly)
                    {
                        if (field.IsInitOnly)
                        {
                            field.SetValue(copy, field.GetValue(fresh));
                        }
                        continue;
                    }
                    // Only public fields count as serialized here; Unity also copies private
                    // fields marked [SerializeField], which in this stub take their fresh
                    // initializer value instead.
                    bool serialized = field.IsPublic && !field.IsInitOnly && !field.IsNotSerialized && IsSerializedType(field.FieldType);
                    field.SetValue(copy, serialized ? CopyValue(field.GetValue(source), map) : field.GetValue(fresh));
                }
            }
        }

        static bool IsSerializedType(Type type)
        {
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                return !item.IsArray && !(item.IsGenericType && item.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializedType(item);
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || typeof(Events.UnityEventBase).IsAssignableFrom(type))
            {
                return true;
            }
            return !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && (type.Namespace == null || !type.Namespace.StartsWith("System"))
                && (type.IsValueType && type.Assembly == typeof(Object).Assembly || type.IsDefined(typeof(SerializableAttribute), false));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (value is Events.UnityEventBase)
            {
                return Activator.CreateInstance(value.GetType(), true);
            }
            if (value is Array array)
            {
                Array copied = (Array)array.Clone();
                for (int i = 0; i < copied.Length; i++)
                {
                    copied.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copied;
            }
            if (value is System.Collections.IList list)
            {
                System.Collections.IList copied = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copied.Add(CopyValue(item, map));
                }
                return copied;
            }
            // A null value stays null; Unity's serializer has no null for a [Serializable] class,
            // so there the copy of such a field, or of such an array or list item, holds a new
            // default instance.
            if (value == null || value is string || value.GetType().IsValueType || value.GetType().Assembly == typeof(Object).Assembly)
            {
                return value;
            }
            // The copy is built from the value's own runtime type; Unity serializes by the field's
            // declared type, so a derived instance in a plain serialized field comes back as the
            // base type in Unity's copy.
            object fresh = Activator.CreateInstance(value.GetType(), true);
            CopyScriptFields(value, fresh, fresh, map);
            return fresh;
        }

        static void RemapReferences(Object copy, Dictionary<Object, Object> map)
        {
            for (Type type = copy.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly && field.DeclaringType.Assembly == typeof(Object).Assembly)
                    {
                        continue;
                    }
                    if (typeof(Object).IsAssignableFrom(field.FieldType) && field.GetValue(copy) is Object value && map.TryGetValue(value, out Object mapped))
                    {
                        field.SetValue(copy, mapped);
                    }
                    else if (field.FieldType.IsArray && typeof(Object).IsAssignableFrom(field.FieldType.GetElementType()) && field.GetValue(copy) is Array array)
                    {
                        // A copy's array of objects is its own, pointing at the copied objects as Unity's is.
                        Array copied = (Array)array.Clone();
                        for (int i = 0; i < copied.Length; i++)
                        {
                            if (copied.GetValue(i) is Object item && map.TryGetValue(item, out Object mappedItem))
                            {
                                copied.SetValue(mappedItem, i);
                            }
                        }
                        field.SetValue(copy, copied);
                    }
                }
            }
        }
    }
}
