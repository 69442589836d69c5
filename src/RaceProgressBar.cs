using UnityEngine;

/// <summary>
/// A racer's progress along the track: the fill grows from nothing at the start to the bar's full
/// length at the finish, in the racer's colour.
/// </summary>
public class RaceProgressBar : MonoBehaviour
{
	public SpriteRenderer fill;

	public void Set(float progress)
	{
		Vector3 scale = fill.transform.localScale;
		scale.x = progress;
		fill.transform.localScale = scale;
	}

	public void SetBarColor(Color color)
	{
		fill.color = color;
	}
}
