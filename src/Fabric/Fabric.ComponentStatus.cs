/*
 * Playback status of a component: playing, stopping or stopped.
 */
namespace Fabric {
    public enum ComponentStatus {
        Playing = 0,
        Stopping,
        Stopped
    }
}
