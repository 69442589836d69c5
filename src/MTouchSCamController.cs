using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Multi-touch input through one camera. While active, each finger that lands on a collider carrying
/// a MultiTouchable sends it OnTouchDown, and the same object gets OnTouchUp when that finger lifts,
/// wherever it is then. With no finger on the screen the mouse acts as one more finger (the editor's
/// stand-in for touches). Turning input off lifts every finger that is down.
/// </summary>
public class MTouchSCamController : MonoBehaviour
{
	const int MouseFingerId = -1;

	public Camera cam;

	bool active = true;
	readonly Dictionary<int, EditorMultiTouch> downTouches = new Dictionary<int, EditorMultiTouch>();
	readonly Dictionary<int, MultiTouchable> touched = new Dictionary<int, MultiTouchable>();

	public bool IsActive()
	{
		return active;
	}

	public void Toggle(bool active)
	{
		this.active = active;
		if (!active)
		{
			foreach (EditorMultiTouch touch in new List<EditorMultiTouch>(downTouches.Values))
			{
				Up(touch);
			}
		}
	}

	void Update()
	{
		if (!active)
		{
			return;
		}
		foreach (EditorMultiTouch touch in GetTouches())
		{
			if (touch.phase == TouchPhase.Began)
			{
				Down(touch);
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				Up(touch);
			}
		}
	}

	List<EditorMultiTouch> GetTouches()
	{
		var touches = new List<EditorMultiTouch>();
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			touches.Add(new EditorMultiTouch { fingerId = touch.fingerId, position = touch.position, phase = touch.phase });
		}
		if (touches.Count == 0 && (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0)))
		{
			TouchPhase phase = Input.GetMouseButtonDown(0) ? TouchPhase.Began : TouchPhase.Ended;
			touches.Add(new EditorMultiTouch { fingerId = MouseFingerId, position = Input.mousePosition, phase = phase });
		}
		return touches;
	}

	void Down(EditorMultiTouch touch)
	{
		RaycastHit hit;
		if (Physics.Raycast(cam.ScreenPointToRay(touch.position), out hit, float.PositiveInfinity))
		{
			MultiTouchable target = hit.collider.GetComponent<MultiTouchable>();
			if (target)
			{
				downTouches[touch.fingerId] = touch;
				touched[touch.fingerId] = target;
				target.OnTouchDown(touch.position);
			}
		}
	}

	void Up(EditorMultiTouch touch)
	{
		MultiTouchable target;
		if (touched.TryGetValue(touch.fingerId, out target))
		{
			touched.Remove(touch.fingerId);
			downTouches.Remove(touch.fingerId);
			if (target)
			{
				target.OnTouchUp(touch.position);
			}
		}
	}
}
