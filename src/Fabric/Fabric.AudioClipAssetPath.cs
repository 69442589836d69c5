/*
 * Chooses which base path an audio clip asset path refers to.
 */
namespace Fabric {
    public enum AudioClipAssetPath {
        DataPath = 0,
        PersistentDataPath,
        StreamingAssetsPath
    }
}
