/*
 * Holds a touch's position and phase, with no finger ID.
 */
using UnityEngine;
internal struct EditorTouch {
    public Vector2 position;
    public TouchPhase phase;
}
