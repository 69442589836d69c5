/*
 * Whether a sequence plays once (Single) or loops.
 */
namespace Fabric {
    public enum SequenceComponentPlayMode {
        Single = 0,
        Loop
    }
}
