/*
 * Spins the pivot around its y axis, on its own every frame and by horizontal mouse or touch
 * drags; pressing stops the automatic spin, and a press released within 0.1 seconds turns it back
 * on.
 */
using UnityEngine;

public class TouchRotator : MonoBehaviour {
    public float autoSpeed = 10f;

    public float swipeSpeed = 10f;
    public Transform pivot;
    private float timeHeld;
    private Vector2 lastMousePos;

    private bool autoOn = true;


    private void Update() {
        if (autoOn) {
            // autoSpeed is in degrees per second.
            ChangeRotBy(autoSpeed * Time.deltaTime);
        }
    }

    private void ChangeRotBy(float coord) {
        var curEulerAngles = pivot.localEulerAngles;
        curEulerAngles.y += coord;
        pivot.eulerAngles = curEulerAngles;
    }

    private void OnMouseDown() {
        autoOn = false;
        timeHeld = Time.time;
        lastMousePos = Input.mousePosition;
    }

    private void OnMouseDrag() {
        var curMousePos = (Vector2) Input.mousePosition;
        var delta = curMousePos - lastMousePos;
        // Dividing by screen width makes a drag across the full screen turn swipeSpeed degrees, 10
        // by default.
        ChangeRotBy(delta.x / Screen.width * swipeSpeed);
        lastMousePos = curMousePos;
    }

    private void OnMouseUp() {
        if (Time.time - timeHeld < 0.1f) { // this is a click
            autoOn = true;
        }
    }

}
