using UnityEngine;

/// <summary>
/// Turns the pointer's press, hold and release over this object's collider into touch callbacks.
/// The release goes to the object that was pressed, even when the pointer has left it.
/// </summary>
public class Touchable : MonoBehaviour
{
	void OnMouseDown()
	{
		OnTouchDown();
	}

	void OnMouseDrag()
	{
		OnTouchDrag();
	}

	void OnMouseUp()
	{
		OnTouchUp();
	}

	public virtual void OnTouchDown()
	{
	}

	public virtual void OnTouchDrag()
	{
	}

	public virtual void OnTouchUp()
	{
	}
}
