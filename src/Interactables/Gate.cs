/*
 * Lets a light ray enter one of two paired gate objects and leave from the other. GameLogic first
 * calls Raycast, which picks the entry gate and stores both gates in fields.
 * RetrieveDirectedRayList then reads those fields and builds the outgoing ray from the exit gate's
 * position, so the two calls must run in that order for the same ray.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Interactables
{
    /// <summary>
    /// Gate interactable
    /// </summary>
    public class Gate : BaseInteractable
    {
        [SerializeField]
        private GameObject gate1;
        [SerializeField]
        private GameObject gate2;
        [SerializeField]
        private GameObject gate1Halo;
        [SerializeField]
        private GameObject gate2Halo;
        [SerializeField]
        private Material haloMaterial;
        [SerializeField]
        private Color haloColor;
        
        /// <summary>
        /// Input gate is determined according to raytrace hit
        /// </summary>
        private GameObject inputGate;
        /// <summary>
        /// Input gate is determined according to raytrace hit
        /// Output gate is input gate's pair.
        /// </summary>
        private GameObject outputGate;
        
        protected override void Initialize()
        {
            // Each halo gets its own material copy, so tinting it with haloColor changes neither
            // the shared haloMaterial asset nor the other halo.
            var gate1HaloMeshRenderer = gate1Halo.GetComponent<MeshRenderer>();
            var material = Instantiate(haloMaterial);
            material.color = haloColor;
            gate1HaloMeshRenderer.material = material;
            var gate2HaloMeshRenderer = gate2Halo.GetComponent<MeshRenderer>();
            material = Instantiate(haloMaterial);
            material.color = haloColor;
            gate2HaloMeshRenderer.material = material;
        }

        /// <summary>
        /// Determine which gate is to use. 
        /// </summary>
        /// <param name="incomingRay"></param>
        /// <param name="hitInfo"></param>
        /// <returns></returns>
        public override bool Raycast(Ray incomingRay, out RaycastHit hitInfo)
        {
            var colliders = GetComponentsInChildren<Collider>();
            hitInfo = new RaycastHit();
            float distance = float.PositiveInfinity;
            Collider closestCollider = null;
            RaycastHit tempHitInfo = new RaycastHit();
            foreach (var collider in colliders)
            {
                if (collider.Raycast(incomingRay, out hitInfo, float.PositiveInfinity))
                {
                    // Closeness is measured from the ray origin to the collider's transform
                    // position, not to the hit point, so the gate whose centre is nearer the ray
                    // start is chosen.
                    var tempDistance = Vector3.Distance(incomingRay.origin, collider.transform.position);
                    if (tempDistance < distance)
                    {
                        distance = tempDistance;
                        closestCollider = collider;
                        tempHitInfo = hitInfo;
                    }
                }
            }

            if (closestCollider != null)
            {
                // A hit on gate1's collider makes gate1 the entry and gate2 the exit; a hit on any
                // other child collider makes gate2 the entry.
                inputGate = closestCollider == gate1.GetComponent<Collider>() ? gate1 : gate2;
                outputGate = closestCollider == gate1.GetComponent<Collider>() ? gate2 : gate1;
                hitInfo = tempHitInfo;
                return true;
            }
            return false;
        }

        public override List<Data.LightRay> RetrieveDirectedRayList(Data.LightRay incoming, Vector3 rayHitPosition)
        {
            var directedLightRays = new List<Data.LightRay>();
            var inputGateRight = inputGate.transform.right;
            var dotIncomingWithInputGateRight = Vector3.Dot(incoming.ray.direction, inputGateRight);
            bool colorAccepted = AcceptColor(incoming.lightColor);
            // Only rays moving against the entry gate's right axis pass through. A ray along or
            // across that axis, or one whose color the filter rejects, yields no output.
            if (dotIncomingWithInputGateRight >= 0 || !colorAccepted)
            {
                return directedLightRays;
            }
            var lightColorList = ConvertColor(incoming.lightColor);
            var inputGateUp = inputGate.transform.up;
            var dotIncomingWithInputGateUp = Vector3.Dot(incoming.ray.direction, inputGateUp);
            // The negated right component makes the ray leave along the exit gate's right axis,
            // and the up component is mirrored too. For example, with both gates axis-aligned, an
            // incoming (-0.6, -0.8, 0) gives dR = -0.6 and dU = -0.8, so the output is (0.6, 0.8,
            // 0).
            var directedRay =  -(outputGate.transform.right * dotIncomingWithInputGateRight) - (outputGate.transform.up * dotIncomingWithInputGateUp);

            Data.LightRay lightRay = new Data.LightRay();
            lightRay.ray = new Ray(outputGate.transform.position, directedRay);
            // Only the first color from the shifter is carried on, and GameLogic's trace fills in
            // the ray's end later.
            lightRay.lightColor = lightColorList[0];
            directedLightRays.Add(lightRay);

            return directedLightRays;
        }
    }
}
