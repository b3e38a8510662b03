/*
 * Keeps one shared ColorDatabase, created by the static constructor before first access, and
 * exposes it through a get-only property.
 */
namespace Utilities {
    using UnityEngine;

    public static class GameUtilities {
        static ColorDatabase colorDatabase;
        static GameUtilities() {
            colorDatabase = new ColorDatabase();
        }
        public static ColorDatabase LightColorDatabase { get { return colorDatabase; } } 
    }
}
