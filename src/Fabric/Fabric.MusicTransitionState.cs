/*
 * Internal phases of a music transition: idle, from component, transition, to component.
 */
namespace Fabric {
    internal enum MusicTransitionState {
        Idle = 0,
        FromComponent,
        Transition,
        ToComponent
    }
}
