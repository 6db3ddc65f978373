// Part of the stand-in for the Unity engine: ray casts against colliders' world bounds (Physics, Ray, RaycastHit, colliders).
namespace UnityEngine
{
    /// <summary>Ray casts along the view axis.</summary>
    public static class Physics
    {
        /// <summary>
        /// Hits the nearest enabled collider of an active object on a layer in the mask whose world bounds contain the ray's
        /// x, y and lie ahead of its origin (rays run along +z, as the orthographic camera casts them).
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = distance;
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds b = c.bounds;
                Vector3 lo = b.min, hi = b.max;
                float d = Mathf.Max(lo.z - ray.origin.z, 0);
                if (ray.origin.x >= lo.x && ray.origin.x <= hi.x && ray.origin.y >= lo.y && ray.origin.y <= hi.y
                    && hi.z >= ray.origin.z && (d < best || hitInfo.collider == null && d <= best))
                {
                    hitInfo.collider = c;
                    best = d;
                }
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>A ray from origin along the view axis (+z).</summary>
    public struct Ray
    {
        public Vector3 origin;
    }

    /// <summary>What a ray cast hit.</summary>
    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>A shape the ray casts hit: its bounds in world space.</summary>
    public abstract class Collider : Behaviour
    {
        /// <summary>The shape's box in the object's own space.</summary>
        protected abstract Bounds LocalBounds { get; }

        /// <summary>The world-space box around the transformed local box.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds, world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) != 0 ? local.max.x : local.min.x, (i & 2) != 0 ? local.max.y : local.min.y, (i & 4) != 0 ? local.max.z : local.min.z);
                    world.Encapsulate(transform.TransformPoint(corner));
                }
                return world;
            }
        }
    }

    /// <summary>A collider shaped by its mesh.</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        protected override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : new Bounds(); } }
    }

    /// <summary>A box collider.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        protected override Bounds LocalBounds { get { return new Bounds(Vector3.zero, size); } }
    }
}
