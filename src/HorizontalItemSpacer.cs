/*
 * Refresh spreads the items evenly along local X, from minX for the first item to maxX for the
 * last.
 */
using UnityEngine;
using DG.Tweening;

public class HorizontalItemSpacer : MonoBehaviour
{
    public Transform[] items;
    public float minX;
    public float maxX;

    public void Refresh()
    {
        var range = maxX - minX;
        for (var i = 0; i < items.Length; i++)
        {
            items[i].SetLocalPositionX(minX + range / (items.Length - 1) * i);
        }
    }

}
