/*
 * Draws up to three progress segments side by side by scaling each bar horizontally from the main
 * bar's initial size. Each segment is placed where the previous one ends. Init records that size
 * and position once, in Awake or on the first Set.
 */
using Nightingale.Utilities;
using UnityEngine;

public class ColoredBar : MonoBehaviour
{
    public Transform mainBar;
    public Transform secondaryBar;
    public Transform tertiaryBar;

    bool initialized;
    Vector3 initialSize;
    Vector3 initialPosition;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (!initialized)
        {
            initialSize = mainBar.localScale;
            initialPosition = mainBar.localPosition;
            initialized = true;
        }
    }

    public void Set(float mainProgress)
    {
        Set(mainProgress, 0, 0);
    }

    /// <summary>
    /// Progress values are fractions of the full width and are not clamped. With initial x scale 2
    /// and position 0, main 0.5 and secondary 0.25 give a main scale of 1, the secondary at x 1
    /// with scale 0.5, and the tertiary at x 1.5.
    /// </summary>
    public void Set(float mainProgress, float secondaryProgress, float tertiaryProgress)
    {
        // Lets Set work before Awake has run.
        Init();

        Vector3 barSize = initialSize;

        barSize.x = mainProgress * initialSize.x;
        mainBar.localScale = barSize;

        secondaryBar.SetLocalPositionX(initialPosition.x + initialSize.x * mainProgress);
        barSize.x = secondaryProgress * initialSize.x;
        secondaryBar.localScale = barSize;

        tertiaryBar.SetLocalPositionX(initialPosition.x + initialSize.x * (mainProgress + secondaryProgress));
        barSize.x = tertiaryProgress * initialSize.x;
        tertiaryBar.localScale = barSize;
    }
}
