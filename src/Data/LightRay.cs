using UnityEngine;

namespace Data
{
    /// <summary>
    /// Every light ray should have a color
    /// its origin and direction is stored as Ray
    /// </summary>
    public class LightRay
    {
        /// <summary>
        /// directed ray instancen
        /// </summary>
        public Ray ray;

        /// <summary>
        /// color of the light ray
        /// </summary>
        public LightColor lightColor;

        /// <summary>
        /// store this information for render
        /// </summary>
        public Vector3 end;
    }
}
