// Plain stand-in for part of the Unity engine: 2D colliders and point queries, computed from the
// objects' world positions and scales. Nothing is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool OverlapPoint(Vector2 point)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Vector2 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return Contains(local);
        }
        internal virtual bool Contains(Vector2 local) { return false; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;

        internal override bool Contains(Vector2 p) { return System.Math.Abs(p.x) <= m_Size.x / 2f && System.Math.Abs(p.y) <= m_Size.y / 2f; }
    }

    public static class Physics2D
    {
        // The first enabled collider, on an active object, that contains the point.
        public static Collider2D OverlapPoint(Vector2 point)
        {
            var all = OverlapPointAll(point);
            return all.Length > 0 ? all[0] : null;
        }
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            var hits = new List<Collider2D>();
            foreach (var go in Host.s_Objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.GetComponents<Collider2D>()) if (c.OverlapPoint(point)) hits.Add(c);
            return hits.ToArray();
        }
    }
}
