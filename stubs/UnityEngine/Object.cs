// Stand-in for the Unity engine's Object (not Unity): names, null-when-destroyed, Instantiate, Destroy, DontDestroyOnLoad, FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        static bool IsNull(Object o)
        {
            return o is null || o.destroyed;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = SourceOf(original);
            return Clone(original, null, source.transform.position, source.transform.rotation, false);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, position, rotation, false);
        }

        // Pending until the end of the frame (or t seconds later), as in Unity.
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        // Only a root object is kept across scene loads, as in Unity.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.keepOnLoad = true;
            }
        }

        // Objects and components of active scene objects.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T g)
                {
                    found.Add(g);
                }
                foreach (Component c in go.components)
                {
                    if (c is T t)
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }

        static GameObject SourceOf(Object original)
        {
            // Only a GameObject or a Component can be copied. Any other Object reaches this throw
            // as if it were null, whereas Unity's Instantiate also clones plain assets that are
            // neither.
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return go;
        }

        // Copies the whole hierarchy with MemberwiseClone; component fields pointing into it are pointed at the copies.
        static T Clone<T>(T original, Transform parent, Vector3 position, Quaternion rotation, bool keepLocal) where T : Object
        {
            GameObject source = SourceOf(original);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            if (keepLocal)
            {
                copy.transform.Attach(parent);
            }
            else
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            foreach (object o in new List<object>(map.Values))
            {
                if (o is Component c)
                {
                    Remap(c, map);
                }
            }
            Engine.Activated(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = (GameObject)source.MemberwiseClone();
            copy.components = new List<Component>();
            copy.isPrefab = false;
            copy.keepOnLoad = false;
            map[source] = copy;
            Engine.objects.Add(copy);
            foreach (Component c in source.components)
            {
                Component cc = (Component)c.MemberwiseClone();
                cc.gameObject = copy;
                cc.ResetCopy();
                copy.components.Add(cc);
                map[c] = cc;
                if (c == source.transform)
                {
                    copy.transform = (Transform)cc;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.Attach(copy.transform);
            }
            return copy;
        }

        static readonly HashSet<Type> engineTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

        /// <summary>
        /// Only fields that hold mapped objects, Renderer materials, or arrays and generic lists of
        /// Objects get new values. Every other reference, such as a List&lt;int&gt; or an instance
        /// of a plain class, stays shared between original and copy, and private fields that Unity
        /// would not serialise keep the original's values. Unity's Instantiate copies serialised
        /// data by value and leaves non-serialised fields at their initial values.
        /// </summary>
        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != null && !engineTypes.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v == null || f.IsInitOnly)
                    {
                        continue;
                    }
                    if (map.TryGetValue(v, out object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (v is Material m && c is Renderer)
                    {
                        // Each copied renderer gets its own material.
                        Material mc = new Material(m);
                        map[m] = mc;
                        f.SetValue(c, mc);
                    }
                    else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                    {
                        Array na = (Array)arr.Clone();
                        for (int i = 0; i < na.Length; i++)
                        {
                            object e = na.GetValue(i);
                            if (e != null && map.TryGetValue(e, out object me))
                            {
                                na.SetValue(me, i);
                            }
                        }
                        f.SetValue(c, na);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                    {
                        IList nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list)
                        {
                            nl.Add(e != null && map.TryGetValue(e, out object me) ? me : e);
                        }
                        f.SetValue(c, nl);
                    }
                }
            }
        }
    }
}
