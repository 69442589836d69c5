/*
 * Captures a transform's position, Euler rotation and scale as Vector3 values, copied by value.
 */
using UnityEngine;
public struct TransformSnapshot {
    public Vector3 position;
    public Vector3 eulerRotation;
    public Vector3 scale;
}
