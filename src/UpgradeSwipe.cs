/*
 * Turns a horizontal drag over this area into upgrade paging on the UpgradePane by comparing the
 * pointer x at touch down and touch up as a fraction of screen width.
 */
using UnityEngine;
 
public class UpgradeSwipe : Touchable 
{
    public UpgradePane control;

    private Vector2 initialPos;
    public float screenPercentThreshold;

    public override void OnTouchDown()
    {
        base.OnTouchDown();
        initialPos = Input.mousePosition;
    }
    public override void OnTouchUp()
    {
        base.OnTouchUp();

        Vector2 final = Input.mousePosition;
        float dragAmount = (final.x - initialPos.x) / Screen.width;

        // With a threshold of 0.1 on a 1000-pixel-wide screen, a drag of more than 100 pixels to
        // the right calls NextUpgradeAction and one to the left calls PrevUpgradeAction; shorter
        // drags do nothing.
        if (Mathf.Abs(dragAmount) > screenPercentThreshold)
        {
            if (dragAmount > 0)
            {
                control.NextUpgradeAction();
            }
            else
            {
                control.PrevUpgradeAction();
            }
        }
    }
}
