using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Helper class to build up ColorShifters
    /// </summary>
    public static class ColorShifterFactory
    {
        /// <summary>
        /// Build up color shifter
        /// </summary>
        /// <param name="colorShifterType"></param>
        /// <param name="filterColors"></param>
        /// <returns></returns>
        public static Data.BaseColorShifter CreateColorShifter(Data.ColorShifterType colorShifterType, List<LightColor> filterColors)
        {
            // Any type other than None or Multiple returns null.
            switch (colorShifterType)
            {
                case Data.ColorShifterType.None:
                    return new Data.NoneColorShifter();
                case Data.ColorShifterType.Multiple:
                    return new Data.MultipleColorShifter(filterColors);
            }
            return null;
        }
    }
}
