/*
 * Two enums for filter and shifter kinds, each defaulting to None.
 */
namespace Data {
    using UnityEngine;

    public enum ColorFilterType {
        None,
        Contraint
    }
    public enum ColorShifterType {
        None,
        Multiple,
    }
}
