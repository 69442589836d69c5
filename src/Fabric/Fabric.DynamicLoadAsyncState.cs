/*
 * Progress of an asynchronous dynamic load: not loaded, loading, loaded.
 */
namespace Fabric {
    public enum DynamicLoadAsyncState {
        NotLoaded = 0,
        Loading,
        Loaded
    }
}
