using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Multi-touch input through one camera. While active, each finger that lands on a collider carrying
/// a MultiTouchable sends it OnTouchDown, and the same object gets OnTouchUp when that finger lifts,
/// wherever it is then. Turning input off lifts every finger that is down.
/// </summary>
public class MTouchSCamController : MonoBehaviour
{
	public Camera cam;

	bool active = true;
	readonly Dictionary<int, Touch> downTouches = new Dictionary<int, Touch>();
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
			foreach (Touch touch in new List<Touch>(downTouches.Values))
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
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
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

	void Down(Touch touch)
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

	void Up(Touch touch)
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
