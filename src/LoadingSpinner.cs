using DG.Tweening;
using UnityEngine;

/// <summary>
/// Spins the down transform without end, one relative full turn every 0.3 seconds at constant
/// speed.
/// </summary>
public class LoadingSpinner : MonoBehaviour
{
	public Transform down;

	void Start()
	{
		down.DOLocalRotate(new Vector3(0.0f, 0.0f, 360.0f), 0.3f, RotateMode.FastBeyond360)
		    .SetRelative()
		    .SetEase(Ease.Linear)
		    .SetLoops(-1);
	}
}
