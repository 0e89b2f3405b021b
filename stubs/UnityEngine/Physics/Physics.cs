// Stand-in for the Unity engine's Physics: gravity, ray/sphere casts and overlaps against box and sphere colliders, and the per-frame step.
using System.Collections.Generic;
using EngineStub;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        // Colliders this close count as touching for OnCollisionStay (Unity's default contactOffset).
        const float k_contactOffset = 0.01f;

        static Vector3 s_gravity = new Vector3(0f, -9.81f, 0f);

        // Pairs that overlapped in the last step, to tell Enter from Stay and to send Exit.
        static Dictionary<PairKey, bool> s_pairs = new Dictionary<PairKey, bool>();

        public static Vector3 gravity { get { return s_gravity; } set { s_gravity = value; } }

        public static bool queriesHitTriggers { get; set; } = true;

        #region Queries

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        // A ray (radius 0) or swept sphere. Colliders the cast starts inside are not hit, as in Unity.
        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask,
            QueryTriggerInteraction triggers = QueryTriggerInteraction.UseGlobal)
        {
            bool hitTriggers = triggers == QueryTriggerInteraction.UseGlobal ? queriesHitTriggers : triggers == QueryTriggerInteraction.Collide;
            hitInfo = new RaycastHit();
            float len = direction.magnitude;
            if (len < 1e-8f)
                return false;
            Vector3 dir = direction / len;
            float best = maxDistance;
            bool found = false;
            // Against a box, a sphere cast tests the box grown by the radius along each axis. Near
            // edges and corners this reports hits earlier than Unity's true swept sphere, whose
            // corners are rounded.
            Vector3 grow = new Vector3(radius, radius, radius);

            foreach (Collider c in LiveColliders())
            {
                if (!InMask(c, layerMask) || (c.isTrigger && !hitTriggers))
                    continue;
                bool sphere;
                Vector3 center, half;
                c.GetShape(out sphere, out center, out half);

                float t;
                bool hit = sphere
                    ? RaySphere(origin, dir, center, half.x + radius, out t)
                    : RayBox(origin, dir, center, half + grow, out t);
                if (!hit || t > best)
                    continue;

                Vector3 at = origin + dir * t;
                Vector3 point, normal;
                if (sphere)
                {
                    normal = (at - center).normalized;
                    point = center + normal * half.x;
                }
                else
                {
                    point = ClosestOnBox(center, half, at);
                    Vector3 away = at - point;
                    normal = away.magnitude > 1e-5f ? away.normalized : BoxFaceNormal(center, half, at);
                }

                best = t;
                found = true;
                hitInfo.m_Point = point;
                hitInfo.m_Normal = normal;
                hitInfo.m_Distance = t;
                hitInfo.m_Collider = c;
            }
            return found;
        }

        static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
        {
            t = 0f;
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d);
            float cc = Vector3.Dot(oc, oc) - r * r;
            if (cc < 0f)
                return false;
            float disc = b * b - cc;
            if (disc < 0f)
                return false;
            t = -b - Mathf.Sqrt(disc);
            return t >= 0f;
        }

        static bool RayBox(Vector3 o, Vector3 d, Vector3 c, Vector3 h, out float t)
        {
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float lo = c[i] - h[i];
                float hi = c[i] + h[i];
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo || o[i] > hi)
                    {
                        t = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o[i]) / d[i];
                float t2 = (hi - o[i]) / d[i];
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
            }
            t = tMin;
            return tMin <= tMax && tMin >= 0f;
        }

        #endregion

        #region Shapes

        static Vector3 ClosestOnBox(Vector3 c, Vector3 h, Vector3 p)
        {
            return new Vector3(
                Mathf.Clamp(p.x, c.x - h.x, c.x + h.x),
                Mathf.Clamp(p.y, c.y - h.y, c.y + h.y),
                Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
        }

        // The face normal of the box side nearest to p.
        static Vector3 BoxFaceNormal(Vector3 c, Vector3 h, Vector3 p)
        {
            int axis = 0;
            float bestRatio = float.NegativeInfinity;
            for (int i = 0; i < 3; i++)
            {
                float ratio = h[i] > 1e-6f ? Mathf.Abs(p[i] - c[i]) / h[i] : float.PositiveInfinity;
                if (ratio > bestRatio)
                {
                    bestRatio = ratio;
                    axis = i;
                }
            }
            Vector3 n = Vector3.zero;
            n[axis] = p[axis] >= c[axis] ? 1f : -1f;
            return n;
        }

        // Penetration of shape A and shape B: depth > 0 overlaps; normal points from B toward A; point is on the contact.
        static bool Contact(bool sphereA, Vector3 ca, Vector3 ha, bool sphereB, Vector3 cb, Vector3 hb, out Vector3 normal, out float depth, out Vector3 point)
        {
            // Two boxes are compared only by the per-axis overlap of their centers and half sizes,
            // as if both were aligned with the world axes. Unity's physics also handles rotated
            // boxes.
            if (!sphereA && !sphereB)
            {
                int axis = 0;
                depth = float.PositiveInfinity;
                point = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    float overlap = ha[i] + hb[i] - Mathf.Abs(ca[i] - cb[i]);
                    if (overlap < depth)
                    {
                        depth = overlap;
                        axis = i;
                    }
                    float lo = Mathf.Max(ca[i] - ha[i], cb[i] - hb[i]);
                    float hi = Mathf.Min(ca[i] + ha[i], cb[i] + hb[i]);
                    point[i] = (lo + hi) * 0.5f;
                }
                normal = Vector3.zero;
                normal[axis] = ca[axis] >= cb[axis] ? 1f : -1f;
                return true;
            }
            if (sphereA && sphereB)
            {
                Vector3 d = ca - cb;
                float dist = d.magnitude;
                normal = dist > 1e-6f ? d / dist : Vector3.up;
                depth = ha.x + hb.x - dist;
                point = cb + normal * hb.x;
                return true;
            }
            if (!sphereA)
            {
                BoxSphere(ca, ha, cb, hb.x, out normal, out depth, out point);
                normal = -normal;
                return true;
            }
            BoxSphere(cb, hb, ca, ha.x, out normal, out depth, out point);
            return true;
        }

        // normal points from the box toward the sphere.
        static void BoxSphere(Vector3 bc, Vector3 bh, Vector3 sc, float r, out Vector3 normal, out float depth, out Vector3 point)
        {
            point = ClosestOnBox(bc, bh, sc);
            Vector3 d = sc - point;
            float dist = d.magnitude;
            if (dist > 1e-6f)
            {
                normal = d / dist;
                depth = r - dist;
                return;
            }
            // Center inside the box: leave through the nearest face.
            int axis = 0;
            float inside = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float gap = bh[i] - Mathf.Abs(sc[i] - bc[i]);
                if (gap < inside)
                {
                    inside = gap;
                    axis = i;
                }
            }
            normal = Vector3.zero;
            normal[axis] = sc[axis] >= bc[axis] ? 1f : -1f;
            depth = r + inside;
            point = sc + normal * inside;
        }

        #endregion

        #region Step

        struct PairKey
        {
            public readonly Collider a;
            public readonly Collider b;

            public PairKey(Collider first, Collider second)
            {
                bool swap = first.GetInstanceID() > second.GetInstanceID();
                a = swap ? second : first;
                b = swap ? first : second;
            }

            public override int GetHashCode()
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) * 31
                    + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
            }

            public override bool Equals(object obj)
            {
                return obj is PairKey other && ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b);
            }
        }

        struct Message
        {
            public GameObject target;
            public string method;
            public object arg;
        }

        static IEnumerable<Collider> LiveColliders()
        {
            foreach (Collider c in Engine.All<Collider>())
            {
                if (c.enabled)
                    yield return c;
            }
        }

        static bool InMask(Collider c, int mask)
        {
            return (mask & (1 << c.gameObject.layer)) != 0;
        }

        // The engine loop calls this once per frame right after FixedUpdate.
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.All<Rigidbody>())
            {
                // A body with an active NavMeshAgent is moved by the agent.
                NavMeshAgent agent = body.GetComponent<NavMeshAgent>();
                if (body.isKinematic || (agent != null && agent.isActiveAndEnabled))
                    body.ClearPending();
                else
                    body.Integrate(dt);
            }

            List<Collider> cols = new List<Collider>(LiveColliders());
            int n = cols.Count;
            Rigidbody[] bodies = new Rigidbody[n];
            bool[] spheres = new bool[n];
            Vector3[] centers = new Vector3[n];
            Vector3[] halves = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                bodies[i] = cols[i].attachedRigidbody;
                cols[i].GetShape(out spheres[i], out centers[i], out halves[i]);
            }

            Dictionary<PairKey, bool> now = new Dictionary<PairKey, bool>();
            List<Message> messages = new List<Message>();

            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    Rigidbody ra = bodies[i];
                    Rigidbody rb = bodies[j];
                    if (ra == null && rb == null)
                        continue;
                    if (ReferenceEquals(ra, rb))
                        continue;
                    Collider a = cols[i];
                    Collider b = cols[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynA = ra != null && !ra.isKinematic;
                    bool dynB = rb != null && !rb.isKinematic;
                    if (!trigger && !dynA && !dynB)
                        continue;

                    Vector3 normal, point;
                    float depth;
                    Contact(spheres[i], centers[i], halves[i], spheres[j], centers[j], halves[j], out normal, out depth, out point);
                    if (trigger ? depth <= 0f : depth <= -k_contactOffset)
                        continue;

                    PairKey key = new PairKey(a, b);
                    string phase = s_pairs.Remove(key) ? "Stay" : "Enter";
                    now[key] = trigger;

                    if (trigger)
                    {
                        Queue(messages, a, ra, "OnTrigger" + phase, b);
                        Queue(messages, b, rb, "OnTrigger" + phase, a);
                        continue;
                    }

                    Vector3 va = ra != null ? ra.velocity : Vector3.zero;
                    Vector3 vb = rb != null ? rb.velocity : Vector3.zero;
                    Queue(messages, a, ra, "OnCollision" + phase,
                        new Collision(b, rb, new[] { new ContactPoint(point, normal) }, vb - va));
                    Queue(messages, b, rb, "OnCollision" + phase,
                        new Collision(a, ra, new[] { new ContactPoint(point, -normal) }, va - vb));

                    if (depth > 0f)
                    {
                        // Penetration is split evenly, or given all to the single dynamic body,
                        // whatever the masses. PushOut then moves the transform and cancels only
                        // the inward velocity, with no bounce or friction, unlike Unity's solver,
                        // which uses masses and physic materials.
                        float share = dynA && dynB ? 0.5f : 1f;
                        if (dynA)
                            PushOut(ra, normal, depth * share, cols, bodies, spheres, centers, halves);
                        if (dynB)
                            PushOut(rb, -normal, depth * share, cols, bodies, spheres, centers, halves);
                    }
                }
            }

            // Pairs that stopped touching, or whose collider was destroyed or disabled.
            foreach (KeyValuePair<PairKey, bool> gone in s_pairs)
            {
                Collider a = gone.Key.a;
                Collider b = gone.Key.b;
                Rigidbody ra = a != null ? a.attachedRigidbody : null;
                Rigidbody rb = b != null ? b.attachedRigidbody : null;
                if (gone.Value)
                {
                    Queue(messages, a, ra, "OnTriggerExit", b);
                    Queue(messages, b, rb, "OnTriggerExit", a);
                }
                else
                {
                    Queue(messages, a, ra, "OnCollisionExit", new Collision(b, rb, new ContactPoint[0], Vector3.zero));
                    Queue(messages, b, rb, "OnCollisionExit", new Collision(a, ra, new ContactPoint[0], Vector3.zero));
                }
            }
            s_pairs = now;

            foreach (Message m in messages)
            {
                if (m.target != null && m.target.activeInHierarchy)
                    Engine.Send(m.target, m.method, m.arg);
            }
        }

        // Unity sends to the collider's GameObject and to its Rigidbody's GameObject when that differs.
        static void Queue(List<Message> messages, Collider self, Rigidbody body, string method, object arg)
        {
            if (self == null)
                return;
            GameObject go = self.gameObject;
            messages.Add(new Message { target = go, method = method, arg = arg });
            if (body != null && body.gameObject != go)
                messages.Add(new Message { target = body.gameObject, method = method, arg = arg });
        }

        // Moves a dynamic body out of the other collider and removes its velocity into it.
        static void PushOut(Rigidbody body, Vector3 normal, float depth, List<Collider> cols, Rigidbody[] bodies,
            bool[] spheres, Vector3[] centers, Vector3[] halves)
        {
            Vector3 delta = body.ApplyPositionConstraints(normal * depth);
            body.transform.position += delta;
            float into = Vector3.Dot(body.velocity, normal);
            if (into < 0f)
                body.velocity -= normal * into;

            for (int k = 0; k < cols.Count; k++)
            {
                if (ReferenceEquals(bodies[k], body))
                    cols[k].GetShape(out spheres[k], out centers[k], out halves[k]);
            }
        }

        #endregion
    }
}
