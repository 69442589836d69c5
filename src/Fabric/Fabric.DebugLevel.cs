/*
 * Log severity, from Error at 0 up to Info at 2.
 */
namespace Fabric {
    public enum DebugLevel {
        Error = 0,
        Warning,
        Info
    }
}
