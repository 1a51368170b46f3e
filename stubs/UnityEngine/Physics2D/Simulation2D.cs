// The stand-in engine's 2D physics step (not a Unity API), run each fixed step: it applies the
// forces to the bodies' velocities, solves the joints and the round colliders' grip on them (see
// Joints.cs and Grip), moves the bodies, pushes dynamic bodies out of the solid colliders they
// entered, and raises the trigger and collision Enter/Stay/Exit messages for the pairs of colliders
// whose world boxes touch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An axis-aligned box in world space.</summary>
    internal struct Box
    {
        internal float xMin, yMin, xMax, yMax;

        internal Box(float xMin, float yMin, float xMax, float yMax)
        {
            this.xMin = xMin; this.yMin = yMin; this.xMax = xMax; this.yMax = yMax;
        }

        internal static Box Empty { get { return new Box(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue); } }
        internal static Box At(Vector2 p) { return new Box(p.x, p.y, p.x, p.y); }
        internal Vector2 Center { get { return new Vector2((xMin + xMax) / 2, (yMin + yMax) / 2); } }

        internal void Add(Vector2 p)
        {
            xMin = Mathf.Min(xMin, p.x); xMax = Mathf.Max(xMax, p.x);
            yMin = Mathf.Min(yMin, p.y); yMax = Mathf.Max(yMax, p.y);
        }

        internal Box Shift(Vector2 d) { return new Box(xMin + d.x, yMin + d.y, xMax + d.x, yMax + d.y); }

        /// <summary>How deep the boxes overlap along x (negative: the gap between them).</summary>
        internal float OverlapX(Box o) { return Mathf.Min(xMax - o.xMin, o.xMax - xMin); }
        internal float OverlapY(Box o) { return Mathf.Min(yMax - o.yMin, o.yMax - yMin); }

        internal bool Contains(Vector2 p) { return p.x >= xMin && p.x <= xMax && p.y >= yMin && p.y <= yMax; }

        /// <summary>Where a ray from outside the box enters it, within maxDistance, and the face's normal.</summary>
        internal bool Cast(Vector2 origin, Vector2 dir, float maxDistance, out float t, out Vector2 normal)
        {
            float tMin = 0f, tMax = maxDistance;
            int axis = -1;
            normal = Vector2.zero;
            t = 0f;
            for (int a = 0; a < 2; a++)
            {
                float o = a == 0 ? origin.x : origin.y, d = a == 0 ? dir.x : dir.y;
                float lo = a == 0 ? xMin : yMin, hi = a == 0 ? xMax : yMax;
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tMin) { tMin = t1; axis = a; }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            if (axis < 0) return false;
            t = tMin;
            normal = axis == 0 ? new Vector2(-Mathf.Sign(dir.x), 0f) : new Vector2(0f, -Mathf.Sign(dir.y));
            return true;
        }
    }

    internal static class Simulation2D
    {
        /// <summary>Shapes this close are in contact (the engine's contact offset).</summary>
        const float Skin = 0.01f;
        /// <summary>Overlaps smaller than this are not pushed apart.</summary>
        const float Slop = 1e-4f;
        const float AngularDrag = 0.05f;
        /// <summary>Rounds of the velocity solve over the joints and grips.</summary>
        const int Iterations = 10;

        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Joint2D> joints = new List<Joint2D>();
        /// <summary>The bodies an enabled joint joins in this step: they do not collide.</summary>
        static readonly HashSet<(Rigidbody2D, Rigidbody2D)> joined = new HashSet<(Rigidbody2D, Rigidbody2D)>();
        static readonly Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
        static readonly Dictionary<Rigidbody2D, Motion> motions = new Dictionary<Rigidbody2D, Motion>();
        /// <summary>The normals this step's pushes used, by pair, as (the collider pushed along it, normal).</summary>
        static readonly Dictionary<long, (Collider2D into, Vector2 normal)> pushed = new Dictionary<long, (Collider2D, Vector2)>();
        static int stepCount;

        /// <summary>One enabled collider in this step.</summary>
        sealed class Shape
        {
            internal Collider2D col;
            internal Rigidbody2D body;
            internal Box box;
            internal bool trigger;
        }

        /// <summary>
        /// A body's move in this step: where it started, its own move and the contacts' push; the
        /// inverse of its mass and of its inertia (zero when kinematic, or for a frozen rotation).
        /// </summary>
        sealed class Motion
        {
            internal Vector2 start, move, push;
            internal bool dynamic;
            internal float inverseMass, inverseInertia;
        }

        /// <summary>
        /// A round collider of a dynamic, turning body touching a surface (a contact of the last
        /// step): the wheel does not sink into the surface and grips it, up to its push on it, so
        /// that a turning wheel rolls its body along and a body moving along the surface turns it.
        /// </summary>
        sealed class Grip
        {
            internal Rigidbody2D wheel, other;
            /// <summary>The normal from the surface into the wheel, and the touch point from each body's position.</summary>
            internal Vector2 normal, r, rOther;
            float normalImpulse, gripImpulse;

            internal void Solve()
            {
                Vector2 tangent = new Vector2(-normal.y, normal.x);
                float old = normalImpulse;
                normalImpulse = Mathf.Max(0f, normalImpulse - Vector2.Dot(Relative(), normal) / Resistance(normal));
                Apply(normal * (normalImpulse - old));
                old = gripImpulse;
                gripImpulse = Mathf.Clamp(gripImpulse - Vector2.Dot(Relative(), tangent) / Resistance(tangent), -normalImpulse, normalImpulse);
                Apply(tangent * (gripImpulse - old));
            }

            Vector2 Relative() { return PointVelocity(wheel, r) - PointVelocity(other, rOther); }

            /// <summary>The inverse of the mass that an impulse along the direction moves at the touch point.</summary>
            float Resistance(Vector2 direction)
            {
                var (m, i) = InverseMass(wheel);
                var (mo, io) = InverseMass(other);
                float c = Cross(r, direction), co = Cross(rOther, direction);
                return m + mo + i * c * c + io * co * co;
            }

            void Apply(Vector2 impulse)
            {
                Push(wheel, impulse, r);
                Push(other, -impulse, rOther);
            }
        }

        /// <summary>A touching pair; normal points from b into a.</summary>
        sealed class Contact
        {
            internal Shape a, b;
            internal Vector2 point, normal;
            internal int seen;
        }

        static Simulation2D() { PlayerLoop.FixedStepHooks += Step; }

        internal static long PairKey(Collider2D a, Collider2D b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? x << 32 | y : y << 32 | x;
        }

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            Rigidbody2D[] live = bodies.Where(b => !b.destroyed).OrderBy(Depth).ToArray();
            motions.Clear();
            pushed.Clear();
            foreach (Rigidbody2D b in live) motions[b] = new Motion { start = b.position, dynamic = !b.isKinematic };
            foreach (Rigidbody2D b in live) Accelerate(b, motions[b], dt);
            SolveVelocities(dt);
            foreach (Rigidbody2D b in live) Move(b, motions[b], dt);

            Shape[] shapes = colliders.Where(c => !c.destroyed).Select(c => new Shape { col = c, body = c.Body, box = c.WorldBox(), trigger = c.isTrigger }).ToArray();
            List<(Shape, Shape)> pairs = Pairs(shapes);
            for (int pass = 0; pass < 2; pass++)
                foreach ((Shape a, Shape b) in pairs)
                    if (!a.trigger && !b.trigger) Separate(a, b);

            foreach (Rigidbody2D b in live)
            {
                Motion m = motions[b];
                if (m.push != Vector2.zero || m.move != Vector2.zero) b.position = m.start + m.move + m.push;
            }
            foreach (Shape s in shapes)
                if (s.body != null) s.box = s.box.Shift(motions[s.body].push);
            Raise(Pairs(shapes));
        }

        static int Depth(Component c)
        {
            int depth = 0;
            for (Transform t = c.transform.parent; t != null; t = t.parent) depth++;
            return depth;
        }

        static void Accelerate(Rigidbody2D b, Motion m, float dt)
        {
            if (m.dynamic)
            {
                float mass = Mathf.Max(b.mass, 1e-4f);
                m.inverseMass = 1f / mass;
                m.inverseInertia = b.freezeRotation ? 0f : 1f / Inertia(b, mass);
                b.velocity += (Physics2D.gravity * b.gravityScale + b.force / mass) * dt;
                b.angularVelocity += (b.torque * dt + b.angularImpulse) * m.inverseInertia * Mathf.Rad2Deg;
                b.angularVelocity /= 1f + dt * AngularDrag;
                b.velocity /= 1f + dt * b.drag;
            }
            b.force = Vector2.zero;
            b.torque = b.angularImpulse = 0f;
            if (b.freezeRotation) b.angularVelocity = 0f;
        }

        static void Move(Rigidbody2D b, Motion m, float dt)
        {
            m.move = b.velocity * dt;
            if (b.angularVelocity != 0f)
            {
                Vector3 e = b.transform.eulerAngles;
                b.transform.eulerAngles = new Vector3(e.x, e.y, e.z + b.angularVelocity * dt);
            }
            if (m.move != Vector2.zero) b.position = m.start + m.move;
        }

        /// <summary>The enabled joints of live bodies and the grips of the last step's contacts, solved together a few rounds.</summary>
        static void SolveVelocities(float dt)
        {
            Joint2D[] active = joints.Where(j => !j.destroyed && j.isActiveAndEnabled && motions.ContainsKey(j.Body)
                && (j.connectedBody == null || motions.ContainsKey(j.connectedBody))).ToArray();
            List<Grip> grips = Grips();
            joined.Clear();
            foreach (Joint2D j in active)
            {
                j.Prepare(dt);
                if (j.connectedBody == null) continue;
                joined.Add((j.Body, j.connectedBody));
                joined.Add((j.connectedBody, j.Body));
            }
            for (int i = 0; i < Iterations; i++)
            {
                foreach (Joint2D j in active) j.Solve();
                foreach (Grip g in grips) g.Solve();
            }
        }

        static List<Grip> Grips()
        {
            var grips = new List<Grip>();
            foreach (Contact c in contacts.Values)
            {
                if (c.a.trigger || c.b.trigger) continue;
                foreach ((Shape wheel, Shape other, Vector2 normal) in new[] { (c.a, c.b, c.normal), (c.b, c.a, -c.normal) })
                {
                    if (!(wheel.col is CircleCollider2D circle) || circle.destroyed || wheel.body == null
                        || !motions.TryGetValue(wheel.body, out Motion m) || m.inverseInertia == 0f
                        || other.body != null && !motions.ContainsKey(other.body)) continue;
                    Box box = circle.WorldBox();
                    Vector2 touch = box.Center - normal * ((box.xMax - box.xMin) / 2);
                    grips.Add(new Grip
                    {
                        wheel = wheel.body, other = other.body, normal = normal,
                        r = touch - wheel.body.position, rOther = other.body != null ? touch - other.body.position : Vector2.zero,
                    });
                }
            }
            return grips;
        }

        internal static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

        /// <summary>The inverse mass and inertia of a body in this step (zero for none, a kinematic body or a frozen rotation).</summary>
        internal static (float mass, float inertia) InverseMass(Rigidbody2D b)
        {
            return b != null && motions.TryGetValue(b, out Motion m) ? (m.inverseMass, m.inverseInertia) : (0f, 0f);
        }

        /// <summary>Radians a second, counter-clockwise.</summary>
        internal static float Spin(Rigidbody2D b) { return b == null ? 0f : b.angularVelocity * Mathf.Deg2Rad; }

        /// <summary>The velocity of the point r from the body's position (zero for no body).</summary>
        internal static Vector2 PointVelocity(Rigidbody2D b, Vector2 r)
        {
            float w = Spin(b);
            return b == null ? Vector2.zero : b.velocity + new Vector2(-w * r.y, w * r.x);
        }

        /// <summary>An impulse at the point r from the body's position changes its velocity and spin.</summary>
        internal static void Push(Rigidbody2D b, Vector2 impulse, Vector2 r)
        {
            float m = InverseMass(b).mass;
            if (m == 0f) return;
            b.velocity += impulse * m;
            Turn(b, Cross(r, impulse));
        }

        internal static void Turn(Rigidbody2D b, float angularImpulse)
        {
            float i = InverseMass(b).inertia;
            if (i != 0f) b.angularVelocity += angularImpulse * i * Mathf.Rad2Deg;
        }

        /// <summary>
        /// The impulse on body a (and its opposite on b) at the points ra and rb that changes their
        /// relative velocity by dv, for a joint as soft as gamma (0: rigid).
        /// </summary>
        internal static Vector2 PointImpulse(Rigidbody2D a, Vector2 ra, Rigidbody2D b, Vector2 rb, Vector2 dv, float gamma)
        {
            var (ma, ia) = InverseMass(a);
            var (mb, ib) = InverseMass(b);
            float k11 = ma + mb + ia * ra.y * ra.y + ib * rb.y * rb.y + gamma;
            float k12 = -ia * ra.x * ra.y - ib * rb.x * rb.y;
            float k22 = ma + mb + ia * ra.x * ra.x + ib * rb.x * rb.x + gamma;
            float det = k11 * k22 - k12 * k12;
            return det == 0f ? Vector2.zero : new Vector2(k22 * dv.x - k12 * dv.y, k11 * dv.y - k12 * dv.x) / det;
        }

        /// <summary>A box's moment of inertia over the body's own colliders (a unit box without any).</summary>
        static float Inertia(Rigidbody2D b, float mass)
        {
            Box box = Box.Empty;
            foreach (Collider2D c in b.GetComponents<Collider2D>())
            {
                Box cb = c.WorldBox();
                box.Add(new Vector2(cb.xMin, cb.yMin));
                box.Add(new Vector2(cb.xMax, cb.yMax));
            }
            float w = box.xMax - box.xMin, h = box.yMax - box.yMin;
            float size = box.xMin > box.xMax ? 2f : w * w + h * h;
            return mass * Mathf.Max(size, 0.01f) / 12f;
        }

        /// <summary>The pairs whose boxes come within Skin and that may touch (a sweep along x).</summary>
        static List<(Shape, Shape)> Pairs(Shape[] shapes)
        {
            var pairs = new List<(Shape, Shape)>();
            var sorted = (Shape[])shapes.Clone();
            Array.Sort(sorted, (p, q) => p.box.xMin.CompareTo(q.box.xMin));
            for (int i = 0; i < sorted.Length; i++)
            {
                Shape a = sorted[i];
                for (int j = i + 1; j < sorted.Length && sorted[j].box.xMin <= a.box.xMax + Skin; j++)
                {
                    Shape b = sorted[j];
                    if (a.box.OverlapY(b.box) > -Skin && a.box.OverlapX(b.box) > -Skin && MayTouch(a, b)) pairs.Add((a, b));
                }
            }
            return pairs;
        }

        /// <summary>
        /// A pair needs a body; a solid pair needs a dynamic one; one body's colliders never touch,
        /// nor do two bodies a joint joins.
        /// </summary>
        static bool MayTouch(Shape a, Shape b)
        {
            if (a.body == null && b.body == null || a.body == b.body || joined.Contains((a.body, b.body))) return false;
            if (!a.trigger && !b.trigger && !IsDynamic(a.body) && !IsDynamic(b.body)) return false;
            return !Physics2D.Ignored(a.col, b.col);
        }

        static bool IsDynamic(Rigidbody2D b) { return b != null && !b.isKinematic; }

        static Box Current(Shape s) { return s.body == null ? s.box : s.box.Shift(motions[s.body].push); }

        /// <summary>
        /// Pushes dynamic bodies out of a solid pair along the axis they entered by (judged from where
        /// they were at the step's start; a pair already deep in contact keeps its last normal), and
        /// removes their velocity into each other.
        /// </summary>
        static void Separate(Shape a, Shape b)
        {
            Box A = Current(a), B = Current(b);
            float px = A.OverlapX(B), py = A.OverlapY(B);
            if (px <= Slop || py <= Slop) return;
            Box A0 = a.body == null ? a.box : a.box.Shift(-motions[a.body].move);
            Box B0 = b.body == null ? b.box : b.box.Shift(-motions[b.body].move);
            float qx = A0.OverlapX(B0), qy = A0.OverlapY(B0);
            long key = PairKey(a.col, b.col);
            Vector2 n;
            if (qx > Slop && qy > Slop && contacts.TryGetValue(key, out Contact last)) n = last.a.col == a.col ? last.normal : -last.normal;
            else n = Normal(A, B, qy > Slop && qx <= Slop || qx > Slop && qy > Slop && px < py);
            pushed[key] = (a.col, n);
            // Pushed out to rest a hair inside, as a solver's allowed slop: a ray as long as the
            // body's half size reaches what it rests on.
            float depth = (n.x < 0f ? A.xMax - B.xMin : n.x > 0f ? B.xMax - A.xMin : n.y < 0f ? A.yMax - B.yMin : B.yMax - A.yMin) - Slop / 2;
            Rigidbody2D ra = a.body, rb = b.body;
            Vector2 va = ra != null ? ra.velocity : Vector2.zero, vb = rb != null ? rb.velocity : Vector2.zero;
            bool da = IsDynamic(ra), db = IsDynamic(rb);
            float share = da && db ? 0.5f : 1f;
            if (da) motions[ra].push += n * (depth * share);
            if (db) motions[rb].push -= n * (depth * share);
            float approach = Vector2.Dot(va - vb, n);
            if (approach >= 0f) return;
            if (da && db)
            {
                float ma = Mathf.Max(ra.mass, 1e-4f), mb = Mathf.Max(rb.mass, 1e-4f);
                float common = (ma * Vector2.Dot(va, n) + mb * Vector2.Dot(vb, n)) / (ma + mb);
                ra.velocity = va + n * (common - Vector2.Dot(va, n));
                rb.velocity = vb + n * (common - Vector2.Dot(vb, n));
            }
            else if (da) ra.velocity = va - n * approach;
            else rb.velocity = vb + n * approach;
        }

        /// <summary>Enter for new touching pairs, Stay for kept ones, Exit for the pairs that ended.</summary>
        static void Raise(List<(Shape, Shape)> touching)
        {
            stepCount++;
            var entered = new List<Contact>();
            var stayed = new List<Contact>();
            foreach ((Shape a, Shape b) in touching)
            {
                long key = PairKey(a.col, b.col);
                bool known = contacts.TryGetValue(key, out Contact c);
                if (!known) contacts[key] = c = new Contact();
                c.a = a;
                c.b = b;
                c.seen = stepCount;
                Place(c);
                (known ? stayed : entered).Add(c);
            }
            List<Contact> exited = contacts.Values.Where(c => c.seen != stepCount).ToList();
            foreach (Contact c in exited) contacts.Remove(PairKey(c.a.col, c.b.col));
            foreach (Contact c in entered) Send(c, "Enter");
            foreach (Contact c in stayed) Send(c, "Stay");
            foreach (Contact c in exited) Send(c, "Exit");
        }

        /// <summary>The contact point (the middle of the overlap) and the normal: the push's, else along the shallower axis.</summary>
        static void Place(Contact c)
        {
            Box A = c.a.box, B = c.b.box;
            c.point = new Vector2((Mathf.Max(A.xMin, B.xMin) + Mathf.Min(A.xMax, B.xMax)) / 2, (Mathf.Max(A.yMin, B.yMin) + Mathf.Min(A.yMax, B.yMax)) / 2);
            if (pushed.TryGetValue(PairKey(c.a.col, c.b.col), out var p)) c.normal = p.into == c.a.col ? p.normal : -p.normal;
            else c.normal = Normal(A, B, A.OverlapX(B) < A.OverlapY(B));
        }

        /// <summary>The normal from B into A along one axis, toward the side A overlaps B less.</summary>
        static Vector2 Normal(Box A, Box B, bool alongX)
        {
            return alongX ? new Vector2(A.xMax - B.xMin < B.xMax - A.xMin ? -1f : 1f, 0f)
                          : new Vector2(0f, A.yMax - B.yMin < B.yMax - A.yMin ? -1f : 1f);
        }

        static void Send(Contact c, string phase)
        {
            bool trigger = c.a.trigger || c.b.trigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Deliver(c.a, c.b, c, c.normal, trigger, message, phase == "Exit");
            Deliver(c.b, c.a, c, -c.normal, trigger, message, phase == "Exit");
        }

        /// <summary>
        /// Sends a message to the receiver's GameObject and, when it differs, its body's GameObject; a
        /// collision carries the other collider and the contact seen from the receiver.
        /// </summary>
        static void Deliver(Shape self, Shape other, Contact c, Vector2 normal, bool trigger, string message, bool exit)
        {
            GameObject own = self.col.gameObject;
            GameObject bodyGo = self.body != null && self.body.gameObject != own ? self.body.gameObject : null;
            object arg = null;
            foreach (GameObject target in new[] { own, bodyGo })
            {
                if (target == null || !Wants(target, message)) continue;
                if (arg == null)
                    arg = trigger ? (object)other.col : new Collision2D
                    {
                        collider = other.col,
                        contacts = exit ? new ContactPoint2D[0] : new[] { new ContactPoint2D { point = c.point, normal = normal, otherCollider = self.col } },
                    };
                PlayerLoop.SendMessage(target, message, arg);
            }
        }

        static bool Wants(GameObject go, string message)
        {
            if (!go.IsLive || !go.activeInHierarchy) return false;
            foreach (Component c in go.components)
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && PlayerLoop.Has(mb, message)) return true;
            return false;
        }
    }
}
