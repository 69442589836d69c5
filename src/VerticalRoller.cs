/*
 * Drives a Roller along local Y. Each vertical drag delta is divided by screen height and scaled
 * by speedFactor and camScale. It then feeds both the inertia speed and the coordinate, while X
 * and Z stay at their initial values.
 */
using UnityEngine;

public class VerticalRoller : Roller {
	private Vector3 lastWorldPos;

	public float camScale = 1;

	protected override void CalcFactors() {
		normalizeFactor = (1f / Screen.height) * speedFactor;
	}

	public override void Dragged(Vector2 touchPoint) {
		float diff = (touchPoint.y - lastTouchPoint.y) * normalizeFactor;

		if (reverse) {
			speed -= diff * camScale;
		} else {
			speed += diff * camScale;
		}

		currentCoord += diff * 2 * camScale;

		lastTouchPoint = touchPoint;
	}

	protected override void ApplyMove() {
		tf.localPosition = new Vector3(initialPosition.x, currentCoord, initialPosition.z);
	}
}
