/*
 * What advances a sequence: play action, advance-sequence action, or music sync.
 */
namespace Fabric {
    public enum SequenceComponentAdvanceMode {
        OnPlayEventAction = 0,
        OnAdvanceSequenceEventAction,
        OnMusicSync
    }
}
