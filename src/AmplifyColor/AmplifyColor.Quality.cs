/*
 * Selects between mobile and standard quality, with Mobile as zero.
 */
namespace AmplifyColor {
    public enum Quality {
        Mobile = 0,
        Standard
    }
}
