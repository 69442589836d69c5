/*
 * Curve shapes Bezier, Linear, Raised, Flat and Log, from 0 to 4.
 */
namespace Fabric.Timeline {
    public enum CurveTypes {
        Bezier = 0,
        Linear,
        Raised,
        Flat,
        Log
    }
}
