using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// Every color shifter will inherit from this base class
    /// Lets see if they perform in out game
    /// </summary>
    public abstract class BaseColorShifter
    {
        /// <summary>
        /// Process
        /// </summary>
        /// <param name="originalLightColor"></param>
        /// <returns></returns>
        public abstract List<LightColor> Shift(LightColor originalLightColor);
    }

    /// <summary>
    /// A color shifter that matches no logic 
    /// </summary>
    public class NoneColorShifter : BaseColorShifter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public NoneColorShifter()
          : base()
        {

        }

        /// <summary>
        /// Process
        /// </summary>
        /// <param name="originalLightColor"></param>
        /// <returns></returns>
        public override List<LightColor> Shift(LightColor originalLightColor)
        {
            // A new single-item list is made on each call, so callers always get exactly one
            // colour: the input.
            List<LightColor> outputColorList = new List<LightColor>();
            outputColorList.Add(originalLightColor);
            return outputColorList;
        }
    }

    /// <summary>
    /// A color shifter that gives back constant number of colors
    /// </summary>
    public class MultipleColorShifter : BaseColorShifter
    {
        /// <summary>
        /// Our constant output containe
        /// </summary>
        private readonly List<LightColor> shiftedColorList;

        /// <summary>
        /// Color shifter configured for particular situations
        /// </summary>
        /// <param name="filterColors"></param>
        public MultipleColorShifter(List<LightColor> filterColors)
        {
            // The list is kept as given, not copied; BaseInteractable passes in a fresh copy of
            // its array.
            shiftedColorList = filterColors;
        }

        /// <summary>
        /// Process
        /// </summary>
        /// <param name="originalLightColor"></param>
        /// <returns></returns>
        public override List<LightColor> Shift(LightColor originalLightColor)
        {
            // The input colour is ignored; every beam leaves with the same configured colours. The
            // same list instance is returned on each call, so callers must not modify it.
            return shiftedColorList;
        }
    }
}
