/*
 * Points where music sync can occur: beat, bar, end or exit cue.
 */
namespace Fabric {
    public enum MusicSyncType {
        OnBeat = 0,
        OnBar,
        OnEnd,
        OnExitCue
    }
}
