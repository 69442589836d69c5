/*
 * When a switch takes effect: on play, end, switch, or music sync.
 */
namespace Fabric {
    public enum SwitchComponentSwitchType {
        OnPlay = 0,
        OnEnd,
        OnSwitch,
        OnMusicSync
    }
}
