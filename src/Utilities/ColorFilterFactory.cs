using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Helper class to build up ColorFilters
    /// </summary>
    public static class ColorFilterFactory
    {
        /// <summary>
        /// Build up color filter
        /// </summary>
        /// <param name="colorFilterType"></param>
        /// <param name="filterColors"></param>
        /// <returns></returns>
        public static Data.BaseColorFilter CreateColorFilter(Data.ColorFilterType colorFilterType, List<LightColor> filterColors)
        {
            // Any type other than None or Contraint returns null.
            switch (colorFilterType)
            {
                case Data.ColorFilterType.None:
                    return new Data.NoneColorFilter();
                case Data.ColorFilterType.Contraint:
                    return new Data.ContraintColorFilter(filterColors);
            }
            return null;
        }
    }
}
