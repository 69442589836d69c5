/*
 * Outcome of processing an event: idle, queued, handled, virtualized, not handled, or one of
 * several failure kinds.
 */
namespace Fabric {
    public enum EventStatus {
        Idle = 0,
        InQueue,
        Handled,
        Handled_Virtualized,
        Not_Handled,
        Not_Handled_MinimumPlaybackInterval,
        Failed_Uknown,
        Failed_Invalid_Instance,
        Failed_No_Listeners,
        Failed_Invalid_GameObject,
        Failed_SetProperty
    }
}
