/*
 * Stretches the x scale once on Awake by Device.UIRange over the design ratio. A UIRange of 2
 * multiplies it by 1.5.
 */
using Nightingale.Utilities;
using UnityEngine;

public class HorizontalUIScaler : MonoBehaviour
{
    public float designRatio = 4f / 3f;

    void Awake()
    {
        Vector3 scale = transform.localScale;
        scale.x *= Device.UIRange / designRatio;
        transform.localScale = scale;
    }
}
