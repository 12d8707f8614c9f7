// Stand-in for Unity's physics, as far as the game's scripts use it: box colliders with world
// bounds, trigger messages for overlapping boxes each fixed step, and ray casts against the boxes.
// There is no rigid-body motion and no collision message.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => transform.BoxBounds(center, size);
    }

    public class Collision { }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            var colliders = new List<Collider>();
            foreach (GameObject o in Engine.objects)
                foreach (Component c in o.components)
                    if (c is Collider collider && collider.enabled && o.Live) colliders.Add(collider);
            return colliders;
        }

        internal static void Clear() => touching.Clear();

        // Pairs that overlap, at least one a trigger, get Enter, then Stay each step, then Exit
        // once they stop overlapping. A pair that a disabled or hidden collider leaves gets none.
        internal static void Step()
        {
            List<Collider> colliders = Colliders();
            Bounds[] bounds = colliders.Select(c => c.bounds).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && bounds[i].Intersects(bounds[j]))
                        now.Add((a, b));
                }
            foreach ((Collider a, Collider b) in now)
                Tell(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b)) && colliders.Contains(a) && colliders.Contains(b)) Tell(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Tell(Collider a, Collider b, string message)
        {
            Engine.SendToObject(a.gameObject, message, b);
            Engine.SendToObject(b.gameObject, message, a);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, float.PositiveInfinity);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        // Every box that the ray meets within maxDistance, except one that the ray starts in.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider collider in Colliders())
            {
                Bounds box = collider.bounds;
                if (box.Contains(origin) || !Enter(box, origin, d, out float distance) || distance > maxDistance) continue;
                hits.Add(new RaycastHit { collider = collider, distance = distance });
            }
            return hits.ToArray();
        }

        static bool Enter(Bounds box, Vector3 o, Vector3 d, out float near)
        {
            near = 0;
            float far = float.PositiveInfinity;
            float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, min = { box.min.x, box.min.y, box.min.z }, max = { box.max.x, box.max.y, box.max.z };
            for (int axis = 0; axis < 3; axis++)
            {
                if (System.Math.Abs(dir[axis]) < 1e-7f)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis]) return false;
                    continue;
                }
                float t1 = (min[axis] - origin[axis]) / dir[axis], t2 = (max[axis] - origin[axis]) / dir[axis];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far;
        }
    }
}
