using System.Collections.Generic;
using UnityEngine;

namespace Interactables
{
    /// <summary>
    /// Every interactable will inherit from this class
    /// </summary>
    public abstract class BaseInteractable : MonoBehaviour
    {
        /// <summary>
        /// Lock state is determining our interactables behaviours
        /// </summary>
        [SerializeField]
        private bool isLocked;

        //Most part of the game is constructed according to these two fields
        [SerializeField]
        private Data.ColorShifterType colorShifterType;
        [SerializeField]
        private LightColor[] shiftedLightColors;
        [SerializeField]
        private Data.ColorFilterType colorFilterType;
        [SerializeField]
        private LightColor[] filterColors;

        [SerializeField]
        private MeshRenderer lockedMeshRenderer;
        [SerializeField]
        private MeshRenderer[] filteredColorMeshRenderers;
        [SerializeField]
        private Material convertedColorMaterial;
        [SerializeField]
        private MeshRenderer[] convertedColorMeshRenderers;
        [SerializeField]
        private Material filterColorMaterial;

        /// <summary>
        /// Configured in the inspector
        /// after a selection of configuration this will be our instance
        /// </summary>
        private Data.BaseColorFilter colorFilter;
        /// <summary>
        /// Configured in the inspector
        /// after a selection of configuration this will be our instance
        /// </summary>
        private Data.BaseColorShifter colorShifter;
        /// <summary>
        /// Configured in the inspector
        /// after a selection of configuration this will be our instance
        /// </summary>
        protected Data.BaseColorFilter ColorFilter { get { return colorFilter; } }
        /// <summary>
        /// Configured in the inspector
        /// after a selection of configuration this will be our instance
        /// </summary>
        protected Data.BaseColorShifter ColorShifter { get { return colorShifter; } }

        /// <summary>
        /// Lock state
        /// </summary>
        public bool IsLocked { get { return isLocked; } }

        /// <summary>
        /// Setup render material
        /// </summary>
        private void Start()
        {
            // The lock mesh is shown only for locked pieces; a locked piece cannot be dragged.
            if (lockedMeshRenderer != null)
            {
                lockedMeshRenderer.enabled = IsLocked;
            }
            for (int i = 0; i < filteredColorMeshRenderers.Length; i++)
            {
                //we render them invisible 
                var meshRenderer = filteredColorMeshRenderers[i];
                var material = Instantiate(filterColorMaterial);
                meshRenderer.material = material;
                meshRenderer.enabled = false;
                // Renderers past the configured colour count, or all of them when the type is
                // None, stay hidden.
                if (i < filterColors.Length && colorFilterType != Data.ColorFilterType.None)
                {
                    filteredColorMeshRenderers[i].material.color = Utilities.GameUtilities.LightColorDatabase[filterColors[i]];
                    filteredColorMeshRenderers[i].enabled = true;
                }
            }
            for (int i = 0; i < convertedColorMeshRenderers.Length; i++)
            {
                //we render them invisible 
                var meshRenderer = convertedColorMeshRenderers[i];
                var material = Instantiate(convertedColorMaterial);
                meshRenderer.material = material;
                meshRenderer.enabled = false;
                // Shows the output colours only when a shifter other than None is set.
                if (i < shiftedLightColors.Length && colorShifterType != Data.ColorShifterType.None)
                {
                    convertedColorMeshRenderers[i].material.color = Utilities.GameUtilities.LightColorDatabase[shiftedLightColors[i]];
                    convertedColorMeshRenderers[i].enabled = true;
                }
            }
            // The filter and shifter are built before the subclass Initialize, so overrides can
            // already use them.
            InitializeColorShiftersAndColorFilters();
            Initialize();
        }

        /// <summary>
        /// After start function will call child initiliaze function
        /// </summary>
        protected virtual void Initialize()
        {

        }

        /// <summary>
        /// build them up in runtime by configuration.
        /// </summary>
        private void InitializeColorShiftersAndColorFilters()
        {
            // The arrays are copied into new lists; the factories return null for an unhandled
            // type, and AcceptColor or ConvertColor would then throw.
            this.colorShifter = Utilities.ColorShifterFactory.CreateColorShifter(colorShifterType, new List<LightColor>(shiftedLightColors));
            this.colorFilter = Utilities.ColorFilterFactory.CreateColorFilter(colorFilterType, new List<LightColor>(filterColors));
        }

        /// <summary>
        /// Let a color pass from filter or not
        /// </summary>
        /// <param name="lightColor"></param>
        /// <returns></returns>
        public bool AcceptColor(LightColor lightColor)
        {
            // Subclasses check this before converting, so a rejected colour gives no output rays.
            return colorFilter.Accept(lightColor);
        }

        /// <summary>
        /// Transform incoming color to others
        /// </summary>
        /// <param name="lightColor"></param>
        /// <returns></returns>
        public List<LightColor> ConvertColor(LightColor lightColor)
        {
            // The size of the returned list sets how many output colours a subclass may read:
            // Reflector and Gate use index 0, Spitter uses indices 0 and 1.
            return colorShifter.Shift(lightColor);
        }

        /// <summary>
        /// This method should tell if a ray is hit this interactable
        /// </summary>
        /// <param name="incomingRay"></param>
        /// <param name="hitInfo"></param>
        /// <returns></returns>
        public abstract bool Raycast(Ray incomingRay, out RaycastHit hitInfo);

        /// <summary>
        /// After hit this method should produce new rays accoding to child behavior
        /// </summary>
        /// <param name="incoming"></param>
        /// <param name="rayHitPosition"></param>
        /// <returns></returns>
        public abstract List<Data.LightRay> RetrieveDirectedRayList(Data.LightRay incoming, Vector3 rayHitPosition);
    }
}
