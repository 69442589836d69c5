/*
 * Options for which instance to steal: oldest, newest, farthest, or none.
 */
namespace Fabric {
    public enum ComponentStealingBehaviour {
        Oldest = 0,
        Newest,
        Farthest,
        None
    }
}
