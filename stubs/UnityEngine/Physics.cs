// Stand-in for the Unity engine's physics and camera (not Unity): box colliders, raycasts, triggers, a plain orthographic camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // World box: the centre through the transform, the size times |lossyScale| (rotation ignored).
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), size.z * Math.Abs(s.z)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<BoxCollider> ActiveBoxes()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is BoxCollider b && b.enabled && !b.destroyed)
                    {
                        boxes.Add(b);
                    }
                }
            }
            return boxes;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        // Nearest box the ray enters within maxDistance; boxes holding the origin are not hit, as in Unity.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (BoxCollider box in ActiveBoxes())
            {
                Bounds b = box.bounds;
                float enter = Entry(ray, b.min, b.max);
                if (enter >= 0 && enter <= maxDistance && enter < best)
                {
                    best = enter;
                    hitInfo.collider = box;
                    hitInfo.distance = enter;
                    hitInfo.point = ray.GetPoint(enter);
                }
            }
            return !(hitInfo.collider is null);
        }

        // Distance at which the ray enters the box, or -1.
        static float Entry(Ray ray, Vector3 min, Vector3 max)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmin <= tmax && tmin >= 0 ? tmin : -1;
        }

        // Called by Engine.Step: a trigger box and a box whose object has a Rigidbody start or stop overlapping.
        internal static void UpdateTriggers()
        {
            // Only OnTriggerEnter and OnTriggerExit are raised, never OnTriggerStay. The Rigidbody
            // must sit on the other box's object, unlike Unity, where a Rigidbody on either side
            // is enough, so a trigger carrying the Rigidbody that meets a plain box raises nothing
            // here. Two overlapping triggers that both qualify are kept as one pair, in whichever
            // order the loop meets them first.
            List<BoxCollider> boxes = ActiveBoxes();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (BoxCollider trigger in boxes)
            {
                if (!trigger.isTrigger)
                {
                    continue;
                }
                foreach (BoxCollider other in boxes)
                {
                    if (other.gameObject != trigger.gameObject && other.GetComponent<Rigidbody>() != null
                        && !now.Contains((other, trigger)) && trigger.bounds.Intersects(other.bounds))
                    {
                        now.Add((trigger, other));
                    }
                }
            }
            HashSet<Collider> eligible = new HashSet<Collider>(boxes);
            foreach ((Collider a, Collider b) in touching)
            {
                // A pair that left because a collider, object or Rigidbody is gone gets no exit.
                if (!now.Contains((a, b)) && eligible.Contains(a) && eligible.Contains(b) && b.GetComponent<Rigidbody>() != null)
                {
                    Engine.Trigger(a, b, "OnTriggerExit");
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                if (!touching.Contains((a, b)))
                {
                    Engine.Trigger(a, b, "OnTriggerEnter");
                }
            }
            touching = now;
        }

        internal static void Reset()
        {
            touching.Clear();
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        // Plain orthographic camera looking along +z; its rotation is ignored.
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (s.x / Screen.width * 2 - 1) * orthographicSize * aspect, p.y + (s.y / Screen.height * 2 - 1) * orthographicSize, p.z + s.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3(((w.x - p.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width, ((w.y - p.y) / orthographicSize + 1) / 2 * Screen.height, w.z - p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 w = ScreenToWorldPoint(s);
            return new Ray(new Vector3(w.x, w.y, transform.position.z), Vector3.forward);
        }
    }
}
