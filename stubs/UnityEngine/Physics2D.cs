// Stand-in for Unity's 2D physics (not the engine), written from the project's callers: no bodies move by themselves.
// Each frame, circle colliders that overlap, where one side has a Rigidbody2D (on the object or a parent), send
// OnTriggerEnter2D / OnTriggerStay2D / OnTriggerExit2D to the scripts of both objects, each getting the other collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public sealed class Rigidbody2D : Component
    {
    }

    static class Triggers2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step()
        {
            List<CircleCollider2D> cols = GameObject.all.SelectMany(g => g.components).OfType<CircleCollider2D>()
                .Where(c => c.isActiveAndEnabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    CircleCollider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra != null || rb != null) && ra != rb
                        && ((Vector2)(a.transform.position - b.transform.position)).magnitude < Radius(a) + Radius(b))
                        now.Add((a, b));
                }
            foreach (var pair in touching)
                if (!now.Contains(pair)) Send(pair, "OnTriggerExit2D");
            foreach (var pair in now) Send(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            touching = now;
        }

        static float Radius(CircleCollider2D c)
        {
            Vector3 s = c.transform.lossyScale;
            return c.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (MonoBehaviour m in pair.a.GetComponents<MonoBehaviour>()) MonoBehaviour.Send(m, message, pair.b);
            foreach (MonoBehaviour m in pair.b.GetComponents<MonoBehaviour>()) MonoBehaviour.Send(m, message, pair.a);
        }
    }
}
