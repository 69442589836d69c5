/*
 * Moments that can trigger an event: lifecycle calls, updates, trigger and collision contacts, and
 * mouse input.
 */
namespace Fabric {
    public enum EventTriggerType {
        Start = 0,
        Destroy,
        Update,
        Enable,
        Disable,
        TriggerEnter,
        TriggerExit,
        CollisionEnter,
        CollisionExit,
        MouseUp,
        MouseDown,
        MouseOver,
        MouseEnter,
        MouseExit,
        TriggerOnUpdate
    }
}
