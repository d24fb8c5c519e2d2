// Stand-in for the Unity engine (UnityEngine): the base of every engine object, with names, instance ids, destroy and clone.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_nextInstanceId = 1;
        int m_instanceId = s_nextInstanceId++;
        internal bool m_destroyed;
        string m_name;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public int GetInstanceID()
        {
            return m_instanceId;
        }

        public override string ToString()
        {
            // Prints only the short type name, as in "Cube (GameObject)", while Unity prints the
            // full one, as in "Cube (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !IsAlive(this);
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        static bool IsAlive(Object o)
        {
            return (object)o != null && !o.m_destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null || (object)b == null || a.m_destroyed || b.m_destroyed)
            {
                return !IsAlive(a) && !IsAlive(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            if (t > 0f)
            {
                StandIn.EngineLoop.Schedule(t, () => DestroyImmediate(obj));
                return;
            }
            StandIn.EngineLoop.EndOfFrame(() => DestroyImmediate(obj));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyHierarchy();
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.RemoveComponent(c);
            }
            else
            {
                // Unlike Unity, a Transform also lands here, so Destroy or DestroyImmediate on it
                // just marks it destroyed; Unity refuses to destroy a Transform component and logs
                // an error instead.
                obj.m_destroyed = true;
            }
        }


        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Clone(original, parent, instantiateInWorldSpace);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = (T)Clone(original, null, false);
            GameObject go = (clone as GameObject) ?? (clone as Component)?.gameObject;
            if (go != null)
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            }
            return clone;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T clone = (T)Clone(original, parent, false);
            GameObject go = (clone as GameObject) ?? (clone as Component)?.gameObject;
            if (go != null)
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            }
            return clone;
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, false);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Clone(original, parent, false);
        }

        static Object Clone(Object original, Transform parent, bool worldSpace)
        {
            if (!IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = (original as GameObject) ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                Object copy = (Object)original.MemberwiseCloneObject();
                copy.m_name = original.name + "(Clone)";
                return copy;
            }
            GameObject cloneGo = GameObject.CloneHierarchy(sourceGo, parent, worldSpace);
            if (original is GameObject)
            {
                return cloneGo;
            }
            int index = sourceGo.m_components.IndexOf((Component)original);
            return cloneGo.m_components[index];
        }

        internal object MemberwiseCloneObject()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_instanceId = s_nextInstanceId++;
            return copy;
        }


    }
}
