/*
 * Envelope point shapes: CurveTypes without Raised, so Log is 3 here.
 */
namespace Fabric.Timeline {
    public enum EnvelopPointTypes {
        Bezier = 0,
        Linear,
        Flat,
        Log
    }
}
