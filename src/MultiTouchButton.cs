/*
 * On every touch down, invokes the method named in methodToCall on control at once.
 */
using UnityEngine;

public class MultiTouchButton : MultiTouchable
{
    public MonoBehaviour control;
    public string methodToCall;

    public override void OnTouchDown(Vector2 touchPosition)
    {
        control.Invoke(methodToCall, 0.0f);
    }
}
