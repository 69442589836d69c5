/*
 * One row of the ranking list. Set writes the ordinal position, the name shortened with
 * ShortenTo(12), the car name, an optional trophy and the underlay sprite and tint. RankingWindow
 * also edits the public fields directly when it swaps rows.
 */
using UnityEngine;
using TMPro;

public class RankingWindowItem : MonoBehaviour
{
    public TextMesh positionDisplay;
    public TextMesh nameDisplay;
    public TextMesh carDisplay;
    public SpriteRenderer trophyDisplay;
    public SpriteRenderer underlay;

    public void Set(int position, string name, string carName, Sprite trophySprite, Sprite underlaySprite, Color underlayColor)
    {
        positionDisplay.text = FormatHelper.IntToOrdinal(position);
        nameDisplay.text = name.ShortenTo(12);
        carDisplay.text = carName;
        trophyDisplay.sprite = trophySprite;
        underlay.sprite = underlaySprite;
        underlay.color = underlayColor;
    }
}
