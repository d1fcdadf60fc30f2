// Stand-in for the Unity engine's GameObject (not Unity): components, activity, tags, Find, primitives, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isPrefab;
        internal bool keepOnLoad;
        bool active = true;

        public Transform transform { get; internal set; }
        /// <summary>
        /// Any string is taken here, while Unity throws when the tag is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !isPrefab && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            Engine.ActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Outside a scene build the new behaviour gets Awake and OnEnable at once (when the object is active).
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return transform;
            }
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform))
                {
                    RectTransform rt = new RectTransform();
                    rt.gameObject = this;
                    rt.ReplaceTransform(transform);
                    components[components.IndexOf(transform)] = rt;
                    transform.destroyed = true;
                    transform = rt;
                }
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !Engine.building && activeInHierarchy)
            {
                Engine.Wake(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        // Calls the method on every MonoBehaviour that has it (any access); an IEnumerator result runs as a coroutine.
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    received |= Engine.Message(mb, methodName, value);
                }
            }
            if (!received)
            {
                Engine.Print("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// Matches the name only; Unity's Find also takes a slash-separated path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag not defined in the project makes Unity throw; this stub gives an empty array.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }

        // A MeshRenderer and a BoxCollider of the mesh's size (a Plane is 10 x 0 x 10).
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Unlike Unity, no MeshFilter is added, and every shape, not only the Cube, gets a
            // BoxCollider.
            GameObject go = new GameObject(type.ToString());
            Vector3 size = type == PrimitiveType.Plane ? new Vector3(10, 0, 10) : Vector3.one;
            go.AddComponent<MeshRenderer>().meshSize = size;
            go.AddComponent<BoxCollider>().size = size;
            return go;
        }
    }
}
