/*
 * Lazily creates a single Transform on a GameObject that survives scene loads, and returns it. The
 * created flag makes later Create calls do nothing.
 */
using UnityEngine;

public static class PersistentAnchor {
    private static bool created = false;

    private static Transform anchor;

    public static Transform Get() {
        if (!created) {
            Create();
        }

        return anchor;
    }

    public static void Create() {
        if (!created) {
            GameObject anchorGO = new GameObject("PersistentAnchor");
            GameObject.DontDestroyOnLoad(anchorGO);
            anchor = anchorGO.transform;
            created = true;
        }
    }
}
