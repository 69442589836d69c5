using UnityEngine;

/// <summary>
/// A bar sprite scaled along x to the progress, a fraction of its original width.
/// </summary>
public class ProgressBar : MonoBehaviour
{
	private bool initialized;
	private Vector3 fullScale;

	/// <summary>
	/// Captures the full width once, so Set scales from it rather than compounding.
	/// </summary>
	public void Init()
	{
		if(!initialized)
		{
			fullScale = transform.localScale;
			initialized = true;
		}
	}

	public void Set(float progress)
	{
		Init();

		Vector3 scale = fullScale;
		scale.x = fullScale.x * Mathf.Clamp01(progress);
		transform.localScale = scale;
	}
}
