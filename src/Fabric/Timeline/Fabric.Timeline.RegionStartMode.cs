/*
 * When a region starts: on cursor, waiting for previous, or on play.
 */
namespace Fabric.Timeline {
    public enum RegionStartMode {
        OnCursor = 0,
        OnWaitingForPrevious,
        OnPlay
    }
}
