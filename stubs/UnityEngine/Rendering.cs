// Stands in for Unity's 2D rendering types: Renderer, SpriteRenderer, LineRenderer, Material, Shader, Sprite, SortingGroup (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        /// <summary>
        /// This stub stores and returns the reference as given; Unity's getter gives back a
        /// per-renderer copy of the shared material.
        /// </summary>
        public Material material { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        // The sprite's bounds placed at the transform, scaled by lossyScale (rotation ignored).
        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                    return base.bounds;
                var s = transform.lossyScale;
                var b = sprite.bounds;
                return new Bounds(transform.position + Vector3.Scale(b.center, s), Vector3.Scale(b.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public int positionCount
        {
            get => points.Count;
            set
            {
                while (points.Count < value)
                    points.Add(Vector3.zero);
                if (points.Count > value)
                    points.RemoveRange(value, points.Count - value);
            }
        }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < points.Count; i++)
                points[i] = positions[i];
        }
    }

    public class Shader : Object
    {
        Shader() { }
        /// <summary>
        /// This always gives a new named Shader, even for a name that matches nothing, where Unity
        /// returns null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        Material() { } // for blank placeholders made by reflection
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Sprite : Object
    {
        /// <summary>A blank placeholder sprite of 1 x 1 world units.</summary>
        public Sprite() { }
        /// <summary>Stand-in only: the sprite's size in world units, behind bounds.</summary>
        public Vector2 size { get; set; } = Vector2.one;
        /// <summary>
        /// The box is centred on the origin whatever the pivot, unlike Unity, whose sprite bounds
        /// shift with the pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f));
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }
}
