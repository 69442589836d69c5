/*
 * Invokes the method named in methodToCall on control at once on touch down, or does nothing if no
 * name is set.
 */
using DG.Tweening;
using UnityEngine;

public class Button : Touchable
{
    public MonoBehaviour control;
    public string methodToCall;

    public override void OnTouchDown()
    {
        if (!string.IsNullOrEmpty(methodToCall))
        {
            control.Invoke(methodToCall, 0.0f);
        }
    }
}
