/*
 * Properties a timeline can control: Volume at 0 and Pitch at 1.
 */
namespace Fabric.Timeline {
    public enum Property {
        Volume = 0,
        Pitch
    }
}
