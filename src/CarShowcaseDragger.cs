/*
 * Turns pointer drags on this touch area into rotation input for a CarShowcase. Touch down records
 * the pointer and calls Pressed, each drag sends the movement since the last event, and touch up
 * calls Released.
 */
using Nightingale.Utilities;
using UnityEngine;

public class CarShowcaseDragger : Touchable
{
    public CarShowcase carShowcase;

    private Vector2 lastTouchPos;
    private Vector2 normalizationFactor;
    private void Awake()
    {
        // Scales pixels to a 1024x768 reference so the drag speed is alike on all screens. On a
        // 2048-wide screen a 100-pixel drag counts as 50.
        normalizationFactor = new Vector2(1024f / Screen.width, 768f / Screen.height);

        // Falls back to 1 if a factor is close to zero.
        if (Mathf.Approximately(normalizationFactor.x, 0))
            normalizationFactor.x = 1;
        if (Mathf.Approximately(normalizationFactor.y, 0))
            normalizationFactor.y = 1;
    }

    public override void OnTouchDown()
    {
        base.OnTouchDown();

        lastTouchPos = Input.mousePosition;
        carShowcase.Pressed();
    }

    public override void OnTouchUp()
    {
        base.OnTouchUp();

        carShowcase.Released();
    }

    public override void OnTouchDrag()
    {
        base.OnTouchDrag();

        Vector2 delta = (Vector2)Input.mousePosition - lastTouchPos;

        delta.x *= normalizationFactor.x;
        delta.y *= normalizationFactor.y;

        carShowcase.Dragged(delta);

        // Updated after sending, so each delta covers only the movement since the previous drag
        // event.
        lastTouchPos = Input.mousePosition;
    }
}
