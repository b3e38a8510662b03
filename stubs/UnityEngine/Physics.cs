// Stand-in for the Unity engine, which can't run here: colliders that a ray can meet.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A shape in the object's local space, moved, turned and scaled with its transform
    /// </summary>
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>
        /// True where the ray enters the shape within maxDistance; a ray starting inside does not hit
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            var origin = transform.InverseTransformPoint(ray.origin);
            var direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
            float distance = enabled ? Enter(origin, direction) : float.PositiveInfinity;
            if (distance > maxDistance || float.IsInfinity(distance))
            {
                return false;
            }
            hitInfo.point = ray.origin + ray.direction * distance;
            hitInfo.distance = distance;
            return true;
        }

        /// <summary>
        /// Where along the local ray it enters the shape, or infinity
        /// </summary>
        internal abstract float Enter(Vector3 origin, Vector3 direction);

        /// <summary>
        /// The first root of a t² + b t + c that is not behind the origin; c below zero is the origin inside
        /// </summary>
        internal static float Entry(float a, float b, float c)
        {
            float discriminant = b * b - 4 * a * c;
            if (a < 1e-12f || c < 0 || discriminant < 0)
            {
                return float.PositiveInfinity;
            }
            float t = (-b - MathF.Sqrt(discriminant)) / (2 * a);
            return t >= 0 ? t : float.PositiveInfinity;
        }

        internal static float SphereEntry(Vector3 origin, Vector3 direction, float radius)
        {
            return Entry(Vector3.Dot(direction, direction), 2 * Vector3.Dot(origin, direction), Vector3.Dot(origin, origin) - radius * radius);
        }
    }

    /// <summary>
    /// A cube of side 1
    /// </summary>
    public sealed class BoxCollider : Collider
    {
        internal override float Enter(Vector3 origin, Vector3 direction)
        {
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x, direction.y, direction.z };
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(d[i]) < 1e-9f)
                {
                    if (MathF.Abs(o[i]) > 0.5f)
                    {
                        return float.PositiveInfinity;
                    }
                    continue;
                }
                float t1 = (-0.5f - o[i]) / d[i];
                float t2 = (0.5f - o[i]) / d[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return near >= 0 && near <= far ? near : float.PositiveInfinity;
        }
    }

    /// <summary>
    /// A sphere of radius 0.5
    /// </summary>
    public sealed class SphereCollider : Collider
    {
        internal override float Enter(Vector3 origin, Vector3 direction)
        {
            return SphereEntry(origin, direction, 0.5f);
        }
    }

    /// <summary>
    /// A capsule of radius 0.5 and height 2 along the local y axis
    /// </summary>
    public sealed class CapsuleCollider : Collider
    {
        private const float Radius = 0.5f;
        private const float HalfSegment = 0.5f;

        internal override float Enter(Vector3 origin, Vector3 direction)
        {
            var axisPoint = new Vector3(0, Math.Clamp(origin.y, -HalfSegment, HalfSegment), 0);
            if (Vector3.Distance(origin, axisPoint) < Radius)
            {
                return float.PositiveInfinity;
            }
            var capOffset = Vector3.up * HalfSegment;
            float t = MathF.Min(SphereEntry(origin - capOffset, direction, Radius), SphereEntry(origin + capOffset, direction, Radius));
            float side = Entry(direction.x * direction.x + direction.z * direction.z, 2 * (origin.x * direction.x + origin.z * direction.z), origin.x * origin.x + origin.z * origin.z - Radius * Radius);
            return MathF.Abs(origin.y + direction.y * side) <= HalfSegment ? MathF.Min(t, side) : t;
        }
    }
}
