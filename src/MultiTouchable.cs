using UnityEngine;

/// <summary>
/// An object with a collider that takes part in multi-touch input: MTouchSCamController calls
/// OnTouchDown when a finger lands on it and OnTouchUp when that finger lifts. Both do nothing here.
/// </summary>
public class MultiTouchable : MonoBehaviour
{
	public virtual void OnTouchDown(Vector2 touchPosition)
	{
	}

	public virtual void OnTouchUp(Vector2 position)
	{
	}
}
