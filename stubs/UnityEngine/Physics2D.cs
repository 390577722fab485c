// Stands in for Unity's 2D colliders (bounds only, no physics bodies) and the 3D Collision parameter type.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        /// <summary>World bounds: transform.position + offset, sized by lossyScale (rotation ignored).</summary>
        public virtual Bounds bounds => new Bounds(Center, Vector3.zero);
        internal Vector3 Center
        {
            get
            {
                var s = transform.lossyScale;
                return transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0f);
            }
        }
        public virtual bool OverlapPoint(Vector2 point)
        {
            var b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
        /// <summary>True while both colliders are live and their bounds overlap (in x and y).</summary>
        public bool IsTouching(Collider2D collider) =>
            isActiveAndEnabled && collider != null && collider.isActiveAndEnabled && Overlap(bounds, collider.bounds);

        // 2D: z is ignored.
        internal static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(Center, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
        public override Bounds bounds => new Bounds(Center, new Vector3(2f * WorldRadius, 2f * WorldRadius, 0f));
        public override bool OverlapPoint(Vector2 point) => Vector2.Distance(point, Center) <= WorldRadius;
    }

    /// <summary>3D collision data; only a message parameter type here (there is no 3D physics).</summary>
    public class Collision
    {
        public GameObject gameObject { get; }
    }
}
