/*
 * Declares six light colors and a callback signature that receives a solved Goal.
 */
using UnityEngine;

public enum LightColor {
    Red,
    Orange,
    Yellow,
    Green,
    Blue,
    Violet
}
public delegate void PuzzleSolved(Goal goal);
