// Stands in for the Unity engine: box colliders, rigidbodies, raycasts and the camera.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }

        internal abstract Vector3 min { get; }
        internal abstract Vector3 max { get; }

        internal bool Overlaps(Collider other) =>
            Enumerable.Range(0, 3).All(i => min[i] < other.max[i] && other.min[i] < max[i]);

        /// <summary>Distance along a unit direction to where the ray enters the box; null when it
        /// misses, or starts inside it.</summary>
        internal float? Entry(Vector3 origin, Vector3 direction)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (var i = 0; i < 3; i++)
            {
                if (MathF.Abs(direction[i]) < 1e-6f)
                {
                    if (origin[i] <= min[i] || origin[i] >= max[i]) return null;
                    continue;
                }
                float a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
                near = MathF.Max(near, MathF.Min(a, b));
                far = MathF.Min(far, MathF.Max(a, b));
            }
            return near > 0 && near <= far ? near : null;
        }
    }

    /// <summary>Axis-aligned: the object's rotation does not turn the box.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        internal override Vector3 min => transform.position + center - size * 0.5f;
        internal override Vector3 max => transform.position + center + size * 0.5f;
    }

    /// <summary>
    /// Bodies only move by their velocity here, with no gravity or collision response, whereas a
    /// Unity Rigidbody falls under gravity by default.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
            Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var nearest = maxDistance;
            var unit = direction.normalized;
            foreach (var collider in Engine.Active<Collider>())
            {
                if (collider.Entry(origin, unit) is float distance && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// Field of view and aspect are fixed here; Unity's Camera lets both be set and takes the
        /// aspect from the screen by default.
        /// </summary>
        const float fieldOfView = 60, aspect = 16f / 9;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ViewportPointToRay(Vector3 position)
        {
            var h = MathF.Tan(fieldOfView * MathF.PI / 360);
            return new Ray(transform.position, transform.forward + transform.right * ((2 * position.x - 1) * h * aspect) + transform.up * ((2 * position.y - 1) * h));
        }
    }
}
