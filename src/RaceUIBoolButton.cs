/*
 * Hold-style touch button: a touch shrinks it to 90% and sets isPressed, which polling code reads
 * each frame. A release clears isPressed even when the button is not pressable.
 */
using UnityEngine;

public class RaceUIBoolButton : MultiTouchable
{
    private Vector3 initialSize;
    public bool isPressed;
    public bool pressable = true;

    void Awake()
    {
        initialSize = transform.localScale;
    }

    public override void OnTouchDown(Vector2 position)
    {
        if (pressable)
        {
            transform.localScale = initialSize * 0.9f;
            isPressed = true;
        }
    }

    public override void OnTouchUp(Vector2 position)
    {
        if (pressable)
        {
            transform.localScale = initialSize;
        }

        isPressed = false;
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
