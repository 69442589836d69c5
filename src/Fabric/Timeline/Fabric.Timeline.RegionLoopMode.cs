/*
 * Region looping modes: keep playing, play to end, or cut off.
 */
namespace Fabric.Timeline {
    public enum RegionLoopMode {
        KeepPlaying = 0,
        PlayToEnd,
        Cutoff
    }
}
