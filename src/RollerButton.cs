/*
 * Treats a press on this object both as a roller drag and as a possible tap. Every touch down,
 * drag and up is forwarded to the roller. On release, the named method is invoked only if the
 * pointer stayed inside the deadzone and the press lasted under half a second.
 */
using UnityEngine;

public class RollerButton : Touchable
{
    public Roller roller;

    public MonoBehaviour control;
    public string methodToCall;

    private float pressedTime;

    private Vector2 initialInput;
    private float deadzoneLength = 100;
    private bool hasLeftDeadzone;

    private void Awake()
    {
        // Normalize by x/y resolution doesnt work
        deadzoneLength /= Screen.height;
        deadzoneLength *= deadzoneLength;
    }

    public override void OnTouchDown()
    {
        roller.Pressed(Input.mousePosition);

        initialInput = Input.mousePosition;
        pressedTime = Time.time;
        hasLeftDeadzone = false;
    }

    public override void OnTouchDrag()
    {
        if (!hasLeftDeadzone)
        {
            var diff = (Vector2)Input.mousePosition - initialInput;
            // Each axis is normalized by its own screen dimension before comparing against the
            // squared threshold.
            var normalizedDiff = new Vector2(diff.x / Screen.width,
                diff.y / Screen.height);

            var length = Vector2.SqrMagnitude(normalizedDiff);
            if (length > deadzoneLength)
            {
                // Once set, the flag stays set until the next touch down, so returning to the
                // start point does not restore tap handling.
                hasLeftDeadzone = true;
            }
        }

        roller.Dragged(Input.mousePosition);
    }

    public override void OnTouchUp()
    {
        if (!hasLeftDeadzone && Time.time - pressedTime < 0.5f)
        {
            if (control)
            {
                control.Invoke(methodToCall, 0.0f);
            }
        }

        roller.Released();
    }
}
