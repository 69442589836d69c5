using UnityEngine;

/// <summary>
/// A ring of three coloured segments drawn with a radial-cutoff material: start is where the ring
/// begins, as a fraction of a turn, and each value is the part of its segment left empty (0 full,
/// 1 empty).
/// </summary>
public class CircularColoredBar : MonoBehaviour
{
	public SpriteRenderer[] segments;

	public void Set(float start, float a, float b, float c)
	{
		float[] cutoffs = { a, b, c };
		for(int i = 0; i < cutoffs.Length; i++)
		{
			Material material = segments[i].material;
			material.SetFloat("_Start", start + i / 3.0f);
			material.SetFloat("_Cutoff", cutoffs[i]);
		}
	}
}
