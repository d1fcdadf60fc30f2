// Stand-in for the Unity engine's player loop (not Unity): frames, lifecycle messages, coroutines, destroys and scene loads, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<string> Log = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string activeScene = "";
        internal static bool building;
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> pendingDestroys = new List<(Object, double)>();
        static string pendingScene;
        static double now;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void Print(string line)
        {
            Console.WriteLine(line);
            Log.Add(line);
        }

        // Destroys every object without messages and clears the frame state; builders stay registered.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            routines.Clear();
            pendingDestroys.Clear();
            pendingScene = null;
            activeScene = "";
            building = false;
            now = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.Reset();
            Physics.Reset();
            Log.Clear();
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            Time.time = (float)now;
            Time.frameCount++;
            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.started && mb.awoken && Runs(mb))
                {
                    mb.started = true;
                    if (Call(mb, "Start", null) is IEnumerator routine)
                    {
                        StartRoutine(mb, routine, "Start");
                    }
                }
            }
            // Called once per step whatever deltaTime is, while Unity runs FixedUpdate on its own
            // fixed timestep, so a Unity frame may get none or several.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            foreach (Coroutine c in routines.ToArray())
            {
                if (!c.done && c.yieldFrame < Time.frameCount && !(c.wait is WaitForEndOfFrame) && Ready(c))
                {
                    Advance(c);
                }
            }
            Broadcast("LateUpdate");
            // Trigger messages come after LateUpdate here, while Unity sends them in its physics
            // step, after FixedUpdate and before Update.
            Physics.UpdateTriggers();
            foreach (Coroutine c in routines.ToArray())
            {
                if (!c.done && c.wait is WaitForEndOfFrame)
                {
                    Advance(c);
                }
            }
            // Destroys run after the end-of-frame coroutines, while Unity carries them out before
            // rendering, so in Unity those coroutines would already find the objects gone.
            DestroyDue();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadNow(scene);
            }
            Input.EndFrame();
        }

        // Takes go out of the scene: not found, no messages; Instantiate(go) gives an active scene copy.
        public static void MakePrefab(GameObject go)
        {
            Vector3 wp = go.transform.position, ws = go.transform.lossyScale;
            Quaternion wr = go.transform.rotation;
            bool was = go.activeInHierarchy;
            go.transform.Attach(null);
            go.transform.position = wp;
            go.transform.rotation = wr;
            go.transform.localScale = ws;
            go.isPrefab = true;
            if (was)
            {
                foreach (MonoBehaviour mb in Behaviours(go))
                {
                    StopRoutines(mb, r => true);
                }
            }
        }

        internal static void RequestLoad(string sceneName)
        {
            pendingScene = sceneName;
        }

        // Destroys the scene (not DontDestroyOnLoad roots nor prefabs), runs the builder, then each component's Awake and at once its OnEnable.
        static void LoadNow(string scene)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent is null && !go.keepOnLoad && !go.isPrefab)
                {
                    DestroyNow(go);
                }
            }
            activeScene = scene;
            Print("Scene loaded: " + scene);
            building = true;
            try
            {
                if (builders.TryGetValue(scene, out Action build))
                {
                    build();
                }
            }
            finally
            {
                building = false;
            }
            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
        }

        // MonoBehaviours of the active scene objects, in creation order.
        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour mb)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started && Runs(mb))
                {
                    Call(mb, message, null);
                }
            }
        }

        // The MonoBehaviours of go and all its children.
        static List<MonoBehaviour> Behaviours(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb)
                {
                    list.Add(mb);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                list.AddRange(Behaviours(child.gameObject));
            }
            return list;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (!mb.enableCalled && Runs(mb))
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable", null);
            }
        }

        // Outside a scene build, an object that became active gets Awake (first time) and OnEnable.
        internal static void Activated(GameObject go)
        {
            if (building || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour mb in Behaviours(go))
            {
                if (mb.gameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
        }

        // Called after SetActive or a parent change: OnDisable and stopped coroutines, or Awake/OnEnable.
        internal static void ActivityChanged(GameObject go, bool was)
        {
            bool isActive = go.activeInHierarchy;
            if (was && !isActive)
            {
                foreach (MonoBehaviour mb in Behaviours(go))
                {
                    StopRoutines(mb, r => true);
                    if (mb.enableCalled)
                    {
                        mb.enableCalled = false;
                        Call(mb, "OnDisable", null);
                    }
                }
            }
            else if (!was && isActive)
            {
                Activated(go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.gameObject == null || !mb.awoken || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.enabled && !mb.enableCalled && !building)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable", null);
            }
            else if (!mb.enabled && mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, "OnDisable", null);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            pendingDestroys.Add((obj, now + t));
        }

        static void DestroyDue()
        {
            for (int i = 0; i < pendingDestroys.Count; i++)
            {
                (Object obj, double at) = pendingDestroys[i];
                if (at <= now + 1e-6)
                {
                    pendingDestroys.RemoveAt(i--);
                    if (obj is GameObject go)
                    {
                        DestroyNow(go);
                    }
                    else if (obj is Component c && !(c is Transform))
                    {
                        DestroyComponent(c);
                    }
                    else if (!(obj is Component))
                    {
                        obj.destroyed = true;
                    }
                }
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            List<MonoBehaviour> all = Behaviours(go);
            foreach (MonoBehaviour mb in all)
            {
                StopRoutines(mb, r => true);
                if (mb.enableCalled)
                {
                    mb.enableCalled = false;
                    Call(mb, "OnDisable", null);
                }
            }
            foreach (MonoBehaviour mb in all)
            {
                if (mb.awoken && !mb.destroyed)
                {
                    Call(mb, "OnDestroy", null);
                }
            }
            go.transform.Attach(null);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                StopRoutines(mb, r => true);
                if (mb.enableCalled)
                {
                    mb.enableCalled = false;
                    Call(mb, "OnDisable", null);
                }
                if (mb.awoken)
                {
                    Call(mb, "OnDestroy", null);
                }
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static void Trigger(Collider a, Collider b, string message)
        {
            foreach (Component c in a.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Call(mb, message, b);
                }
            }
            foreach (Component c in b.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Call(mb, message, a);
                }
            }
        }

        // SendMessage: true when mb has the method; an IEnumerator result is started as a coroutine.
        internal static bool Message(MonoBehaviour mb, string name, object value)
        {
            if (Lookup(mb.GetType(), name, value) == null)
            {
                return false;
            }
            if (Call(mb, name, value) is IEnumerator routine)
            {
                StartRoutine(mb, routine, name);
            }
            return true;
        }

        // The method of mb's class (any access, most derived first) taking value (when given) or nothing.
        static MethodInfo Lookup(Type type, string name, object value)
        {
            MethodInfo m = value != null ? Lookup(type, name, 1) : null;
            return m ?? Lookup(type, name, 0) ?? (value == null ? Lookup(type, name, 1) : null);
        }

        static MethodInfo Lookup(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == args && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            methods[(type, name, args)] = found;
            return found;
        }

        // Invokes the message if mb has it. An exception is printed and the frame goes on, as in Unity.
        internal static object Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Lookup(mb.GetType(), name, value);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (Exception e)
            {
                Exception inner = (e as TargetInvocationException)?.InnerException ?? e;
                Print(inner.GetType().Name + ": " + inner.Message + " (in " + mb.GetType().Name + "." + name + ")");
                return null;
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (ReferenceEquals(c.owner, owner) && match(c))
                {
                    c.done = true;
                    routines.Remove(c);
                }
            }
        }

        // Runs the coroutine to its next yield and records what it waits for.
        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Print(e.GetType().Name + ": " + e.Message + " (in coroutine " + c.owner.GetType().Name + "." + (c.methodName ?? "?") + ")");
                more = false;
            }
            if (c.done)
            {
                return;
            }
            if (!more)
            {
                c.done = true;
                routines.Remove(c);
                // A coroutine waiting on this one goes on at once.
                foreach (Coroutine parent in routines.ToArray())
                {
                    if (parent.wait == c && !parent.done)
                    {
                        Advance(parent);
                    }
                }
                return;
            }
            object wait = c.routine.Current;
            if (wait is IEnumerator nested)
            {
                wait = StartRoutine(c.owner, nested, null);
            }
            c.wait = wait;
            c.yieldFrame = Time.frameCount;
            c.yieldTime = now;
        }

        static bool Ready(Coroutine c)
        {
            if (c.owner.destroyed)
            {
                c.done = true;
                routines.Remove(c);
                return false;
            }
            switch (c.wait)
            {
                case null:
                    return true;
                case WaitForSeconds w:
                    return now >= c.yieldTime + w.seconds - 1e-6;
                case Coroutine inner:
                    return inner.done;
                case WWW www:
                    return www.isDone;
                default:
                    // Any other yield value, such as WaitForFixedUpdate, resumes in the next
                    // frame's coroutine pass after Update, while Unity gives those instructions
                    // their own timing.
                    return true;
            }
        }
    }
}
