using System.Collections.Generic;
using UnityEngine;

namespace Interactables
{
    /// <summary>
    /// Reflector Interactable works like a perfect mirror
    /// </summary>
    public class Reflector : BaseInteractable
    {
        [SerializeField]
        private GameObject child;

        public override List<Data.LightRay> RetrieveDirectedRayList(Data.LightRay incoming, Vector3 rayHitPosition)
        {
            //purpose of this method to produce new light ray that based on incoming ray and interactable's shape

            var directedLightRays = new List<Data.LightRay>();

            //Following three lines check if input hits from mirrors reflective aspect
            //if not we return empty light ray list
            var node1Right = child.transform.right;
            var dotIncomingWithNode1Right = Vector3.Dot(incoming.ray.direction, node1Right);
            bool colorAccepted = AcceptColor(incoming.lightColor);
            if (dotIncomingWithNode1Right >= 0 || !colorAccepted)
            {
                return directedLightRays;
            }

            //if our light ray color is accepted by our filter then it is converted
            var lightColorList = ConvertColor(incoming.lightColor);

            //preform rewflection routine
            var node1Up = child.transform.up;
            var dotRayWithUp = Vector3.Dot(incoming.ray.direction, node1Up);
            // Example: a direction of (-1, 1) in the right/up frame leaves as (1, 1); the right
            // part flips and the up part is kept.
            var directedRay = -1 * node1Right * dotIncomingWithNode1Right + node1Up * dotRayWithUp;

            //instance a new ray for our output ray holder
            Data.LightRay lightRay = new Data.LightRay();
            // The reflected ray starts on the mirror surface; GameLogic excludes this mirror on
            // the next trace.
            lightRay.ray = new Ray(rayHitPosition, directedRay);
            lightRay.lightColor = lightColorList[0];
            directedLightRays.Add(lightRay);

            return directedLightRays;
        }

        public override bool Raycast(Ray incomingRay, out RaycastHit hitInfo)
        {
            // The first collider hit is returned, not the nearest one.
            var colliders = GetComponentsInChildren<Collider>();
            hitInfo = new RaycastHit();
            foreach (var collider in colliders)
            {
                if (collider.Raycast(incomingRay, out hitInfo, float.PositiveInfinity))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
