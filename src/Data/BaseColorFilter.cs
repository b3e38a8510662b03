using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// Every filter will inherit from this class
    /// lets see how they perform in the game
    /// </summary>
    public abstract class BaseColorFilter
    {
        /// <summary>
        /// Tells if a color can be accepted from our filter
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public abstract bool Accept(LightColor color);
    }

    /// <summary>
    /// Filter that does not filter anything
    /// </summary>
    public class NoneColorFilter : BaseColorFilter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public NoneColorFilter()
          : base()
        {

        }

        /// <summary>
        /// Test case for the filter
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public override bool Accept(LightColor color)
        {
            // Every colour passes, so a piece with this filter reacts to any beam that hits it.
            return true;
        }
    }

    /// <summary>
    /// Filter that uses constraint color mappings
    /// (majority of the game will use this one)
    /// </summary>
    public class ContraintColorFilter : BaseColorFilter
    {
        /// <summary>
        /// Accecpted colors are mapped to itself
        /// </summary>
        private Dictionary<LightColor, LightColor> filterColorMap;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filterColors"></param>
        public ContraintColorFilter(List<LightColor> filterColors)
        {
            // Keys and values are the same colour; only key presence matters to Accept.
            filterColorMap = new Dictionary<LightColor, LightColor>();
            foreach (LightColor color in filterColors)
            {
                // Dictionary.Add throws on a repeated colour, so the configured filter list must
                // not hold duplicates.
                filterColorMap.Add(color, color);
            }
        }

        /// <summary>
        /// Tells if a light color will be accepted by the filter
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public override bool Accept(LightColor color)
        {
            // An empty filter list builds an empty map, which rejects every colour and blocks
            // every beam.
            return filterColorMap.ContainsKey(color);
        }
    }
}
