// Stand-in for Unity's 2D physics, kept plain: bodies move by their velocity and gravity and land
// on top of solid boxes; overlapping boxes, one of them a trigger, send the trigger messages;
// raycasts test boxes by layer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        /// <summary>A body of mass 1: the force acts for one step.</summary>
        public void AddForce(Vector2 force) => velocity += force * Engine.step;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// Ignores the transform's scale, so a fighter scaled 5 keeps a 1.2 by 2 box; Unity scales
        /// the box by the transform.
        /// </summary>
        internal Vector2 min => (Vector2)transform.position + size * -0.5f;
        internal Vector2 max => (Vector2)transform.position + size * 0.5f;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit2D
    {
        internal Collider2D hit;

        public static implicit operator bool(RaycastHit2D h) => h.hit != null;
    }

    public static class Physics2D
    {
        const float gravity = 9.81f;
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static BoxCollider2D[] Boxes() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>()).ToArray();

        internal static void Simulate()
        {
            BoxCollider2D[] boxes = Boxes();
            foreach (Rigidbody2D body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToArray())
            {
                Vector2 v = body.velocity;
                v.y -= body.gravityScale * gravity * Engine.step;
                Vector3 from = body.transform.position;
                Vector3 to = from + (Vector3)(v * Engine.step);
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                // Solid boxes only stop a falling body from above; Unity also blocks sideways and
                // upward movement.
                foreach (BoxCollider2D solid in boxes.Where(b => !b.isTrigger && b.gameObject != body.gameObject && own != null && v.y < 0))
                {
                    float half = own.size.y / 2;
                    if (to.x + own.size.x / 2 > solid.min.x && to.x - own.size.x / 2 < solid.max.x && from.y - half >= solid.max.y - 1e-4f && to.y - half < solid.max.y)
                    {
                        to.y = solid.max.y + half;
                        v.y = 0;
                    }
                }
                body.velocity = v;
                body.transform.position = to;
            }

            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && Overlap(boxes[i], boxes[j]))
                        now.Add((boxes[i], boxes[j]));
            foreach (var (a, b) in now)
                Send(a, b, contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var (a, b) in contacts.Except(now))
                Send(a, b, "OnTriggerExit2D");
            contacts = now;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b) => a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        /// <summary>Each object's scripts get the message with the other's collider.</summary>
        static void Send(BoxCollider2D a, BoxCollider2D b, string message)
        {
            if (a.destroyed || b.destroyed)
                return;
            foreach (MonoBehaviour s in a.gameObject.components.OfType<MonoBehaviour>().Where(s => s.started).ToArray())
                s.Send(message, b);
            foreach (MonoBehaviour s in b.gameObject.components.OfType<MonoBehaviour>().Where(s => s.started).ToArray())
                s.Send(message, a);
        }

        /// <summary>Tests the segment against the boxes on the mask's layers.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // Gives the first matching box in object order, not the nearest hit as Unity does.
            foreach (BoxCollider2D box in Boxes().Where(b => (layerMask & (1 << b.gameObject.layer)) != 0))
            {
                float t0 = 0, t1 = distance;
                if (Clip(origin.x, direction.x, box.min.x, box.max.x, ref t0, ref t1) && Clip(origin.y, direction.y, box.min.y, box.max.y, ref t0, ref t1))
                    return new RaycastHit2D { hit = box };
            }
            return new RaycastHit2D();
        }

        static bool Clip(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (d == 0)
                return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }
    }
}
