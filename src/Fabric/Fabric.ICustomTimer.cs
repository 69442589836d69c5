/*
 * Lets a caller supply its own time source as a float.
 */
namespace Fabric {
    public interface ICustomTimer {
        float Get();
    }
}
