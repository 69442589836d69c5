/*
 * Random selection, either plain or with RandomNoRepeat.
 */
namespace Fabric {
    public enum RandomComponentPlayMode {
        Random = 0,
        RandomNoRepeat
    }
}
