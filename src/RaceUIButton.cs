/*
 * Tap button that, when pressable, forwards touches to MultiTouchButton and shrinks to 90% while
 * held. When not pressable, touches are ignored, except that a release still clears isPressed.
 */
using UnityEngine;

public class RaceUIButton : MultiTouchButton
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
            base.OnTouchDown(position);

            transform.localScale = initialSize * 0.9f;
            isPressed = true;
        }
    }

    public override void OnTouchUp(Vector2 position)
    {
        if (pressable)
        {
            base.OnTouchUp(position);
            transform.localScale = initialSize;
        }

        isPressed = false;
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
