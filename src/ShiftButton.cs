/*
 * Shift button whose underlay and glow sprites show how good an upshift would be right now.
 * SetShift maps shift types to four states: 0 very early, 1 early or good, 2 perfect, 3 late.
 * These states index the glow, pressed and released sprite arrays, which therefore need at least
 * four entries. When pressable, the touch handlers swap between the pressed and released sprite
 * for the current state, and SetState keeps the pressed look if a state change arrives mid-press.
 */
using UnityEngine;

public class ShiftButton : MultiTouchButton
{
    public bool isPressed;
    public SpriteRenderer underlay;
    public Sprite[] pressedSprites;
    public Sprite[] releasedSprites;
    public SpriteRenderer glowUnderlay;
    public Sprite[] glowSprites;
    /// <summary>
    /// Stays 0 until the first SetShift, so early touches use the state 0 sprites.
    /// </summary>
    private int currentState;

    public bool pressable = true;

    public void SetShift(Car.ShiftType shiftType)
    {
        switch (shiftType)
        {
            case Car.ShiftType.VeryEarly:
                SetState(0);
                break;

            case Car.ShiftType.Early1:
            case Car.ShiftType.Early2:
            case Car.ShiftType.Early3:
            case Car.ShiftType.Good:
                SetState(1);
                break;

            case Car.ShiftType.Perfect:
                SetState(2);
                break;

            case Car.ShiftType.Late:
                SetState(3);
                break;
        }
    }

    void SetState(int state)
    {
        currentState = state;

        glowUnderlay.sprite = glowSprites[currentState];

        if (isPressed)
            underlay.sprite = pressedSprites[currentState];
        else
            underlay.sprite = releasedSprites[currentState];
    }

    public override void OnTouchDown(Vector2 position)
    {
        if (pressable)
        {
            base.OnTouchDown(position);

            underlay.sprite = pressedSprites[currentState];
            isPressed = true;
        }
    }

    public override void OnTouchUp(Vector2 position)
    {
        if (pressable)
        {
            base.OnTouchUp(position);

            underlay.sprite = releasedSprites[currentState];
        }

        isPressed = false;
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
