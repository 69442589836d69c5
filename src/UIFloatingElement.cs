/*
 * Shifts a UI element's local X once in Awake for screens wider or narrower than a 4:3 design,
 * then removes itself. Relative mode moves the element outward toward its side by the difference
 * between Device.UIRange and 4/3, scaled by camScale. Proportional mode scales X, and optionally a
 * BoxCollider's width, by UIRange / (4/3).
 */
using DG.Tweening;
using UnityEngine;

public class UIFloatingElement : MonoBehaviour {
	public enum UIFloatSide {
		Left,
		Right
	}

	public enum UIFloatType {
		Relative,
		Proportional
	}

	public UIFloatSide side;
	public UIFloatType type;

	public bool scaleColliders;

	bool adjusted;
    private float designLimit = (4f/3f);

    public float camScale = 384;

    void Awake() {
		AdjustPosition();
	}
	

	public void AdjustPosition() {
        var pos = transform.localPosition;

		if (type == UIFloatType.Relative) {
			int posType = side == UIFloatSide.Left ? -1 : 1;
			float dist = Device.UIRange * (float) posType;
            // On a 1920x1080 screen with side Right, UIRange is 1.778, so X grows by (1.778 -
            // 1.333) * 384, about 171; Left moves it by the same amount the other way.
            pos.x = transform.localPosition.x + (-designLimit * posType + dist) * camScale;
		} else {
            pos.x = transform.localPosition.x / designLimit * Device.UIRange;

			if (scaleColliders) {
                var collider = this.GetComponent<BoxCollider>();
				if (collider) {
					var size = collider.size;
                    size.x *= (Device.UIRange/ designLimit);
                    collider.size = size;
				}
			}
		}

        transform.localPosition = pos;

		// Removing the component prevents the adjustment from being applied twice.
		Destroy(this);
	}
}
