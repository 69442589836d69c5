/*
 * Holds one touch's position, phase and finger ID as Unity types.
 */
using UnityEngine;
internal struct EditorMultiTouch {
    public Vector2 position;
    public TouchPhase phase;
    public int fingerId;
}
