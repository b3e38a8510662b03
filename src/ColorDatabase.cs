using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Database custom color mappings for particular gameplay
/// </summary>
public class ColorDatabase
{
    /// <summary>
    /// Mappings of individual colors
    /// </summary>
    private Dictionary<LightColor, Color> colorMappings;

    /// <summary>
    /// Constructor
    /// </summary>
    public ColorDatabase()
    {
        // Each LightColor is added once; Add throws on a duplicate key, and a colour left out here
        // makes the indexer throw KeyNotFoundException wherever that colour is drawn.
        colorMappings = new Dictionary<LightColor, Color>();
        colorMappings.Add(LightColor.Red, Color.red);
        colorMappings.Add(LightColor.Orange, new Color(1f, 0.65f, 0f));
        colorMappings.Add(LightColor.Yellow, Color.yellow);
        colorMappings.Add(LightColor.Green, Color.green);
        colorMappings.Add(LightColor.Blue, Color.blue);
        colorMappings.Add(LightColor.Violet, new Color(0.93f, 0.51f, 0.93f));
    }

    /// <summary>
    /// Indexer
    /// </summary>
    /// <param name="lc"></param>
    /// <returns></returns>
    public Color this[LightColor lc]
    {
        // Throws for any LightColor without an entry in the constructor; there is no fallback
        // colour.
        get { return colorMappings[lc]; }
    }
}
