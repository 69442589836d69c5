/*
 * Drives a Roller along local X. Each horizontal drag delta is divided by screen width and scaled
 * by speedFactor and camScale. It then adds to both the inertia speed and the coordinate, while Y
 * and Z stay at their initial values.
 */
using UnityEngine;

public class HorizontalRoller : Roller {
    private Vector3 lastWorldPos;

    public float camScale = 1;

    protected override void CalcFactors() {
        normalizeFactor = (1f / Screen.width) * speedFactor;
    }

    public override void Dragged(Vector2 touchPoint) {
        float diff = (touchPoint.x - lastTouchPoint.x) * normalizeFactor;

        if (reverse) {
            speed -= diff * camScale;
        } else {
            speed += diff * camScale;
        }

        // The coordinate moves by twice the scaled delta, and reverse flips only the inertia
        // speed, not this direct move.
        currentCoord += diff * 2 * camScale;

        lastTouchPoint = touchPoint;
    }

    protected override void ApplyMove() {
        tf.localPosition = new Vector3(currentCoord, initialPosition.y, initialPosition.z);
    }
}
