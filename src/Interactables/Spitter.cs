/*
 * Splits an accepted light ray into two rays that start at the hit point and fan out by a set
 * angle around the world Z axis, each with its own shifted color.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Interactables
{
    /// <summary>
    /// Spitter class will spit volumes of light rays
    /// </summary>
    public class Spitter : BaseInteractable
    {
        [SerializeField]
        private GameObject child;
        [SerializeField]
        private float angle = 30;

        public override List<Data.LightRay> RetrieveDirectedRayList(Data.LightRay incoming, Vector3 rayHitPosition)
        {
            var directedLightRays = new List<Data.LightRay>();

            // Unlike the mirror and the gate, no facing check is made here, so a ray arriving from
            // any side is split.
            bool colorAccepted = AcceptColor(incoming.lightColor);
            if (!colorAccepted)
            {
                return directedLightRays;
            }

            var lightColorList = ConvertColor(incoming.lightColor);
            // With angle 30 and direction (1, 0, 0), the two outputs are about (0.87, -0.5, 0) and
            // (0.87, 0.5, 0).
            var direction = incoming.ray.direction;
            //Create two new rays that have equal distance to origial one.
            var newDirection1 = Quaternion.AngleAxis(-angle ,Vector3.forward) * direction;
            var newDirection2 = Quaternion.AngleAxis(angle, Vector3.forward) * direction;

            //instances
            Data.LightRay lightRay1 = new Data.LightRay();
            lightRay1.ray = new Ray(rayHitPosition, newDirection1);
            lightRay1.lightColor = lightColorList[0];
            directedLightRays.Add(lightRay1);

            Data.LightRay lightRay2 = new Data.LightRay();
            lightRay2.ray = new Ray(rayHitPosition, newDirection2);
            // The second ray takes the shifter's second color, so the two branches can differ in
            // color.
            lightRay2.lightColor = lightColorList[1];
            directedLightRays.Add(lightRay2);
            return directedLightRays;
        }

        public override bool Raycast(Ray incomingRay, out RaycastHit hitInfo)
        {
            var colliders = GetComponentsInChildren<Collider>();
            hitInfo = new RaycastHit();
            foreach (var collider in colliders)
            {
                // The first child collider that reports a hit is returned, not the nearest one,
                // and the ray's distance is unlimited.
                if (collider.Raycast(incomingRay, out hitInfo, float.PositiveInfinity))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
