/*
 * Whether a sequence plays continuously or only on advance.
 */
namespace Fabric {
    public enum SequenceComponentType {
        PlayContinuous = 0,
        PlayOnAdvance
    }
}
